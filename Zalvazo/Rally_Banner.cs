/*
 * Behaviour with no fields whose upkeep and combat updates do nothing and always report NoOp;
 * Clone returns a new instance through the copy constructor.
 */
using UnityEngine;

class Rally_Banner : BehaviorBase
{

	public Rally_Banner()
	{
	}
	
	public Rally_Banner(Rally_Banner other) : base(other)
	{
	
	}
	
	public override BehaviorBase Clone()
	{
		return new Rally_Banner(this);
	}
	
	public override UpdateResult UpkeepUpdate(Spell owner, int turnDeltaMS)
	{
		return UpdateResult.NoOp;
	}
	
	public override UpdateResult CombatUpdate(Spell owner, int turnDeltaMS)
	{
		return UpdateResult.NoOp;
	}
}//class Rally_Banner
