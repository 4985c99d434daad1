/*
 * Sensor that fires only once the owning building's BuildStartTime is zero and it is revealed,
 * then calls ReceiveDamage with zero damage, normal type and the building as source on each
 * affected creature.
 */
using System.Collections.Generic;

public class AggroOnly : Sensor
{
	public AggroOnly()
	{
	}
	
	public AggroOnly(AggroOnly other) : base(other)
	{
	
	}
	
	public override BehaviorBase Clone()
	{
		return new AggroOnly(this);
	}

	public override bool CanTrigger(Building owner)
	{
		//if we're still being built

		if(owner.BuildStartTime != 0)
		{
			return false;
		}

		return owner.IsRevealed;
	}

	public override BehaviorBase.UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
	{
		foreach(Creature creature in affectedCreatures)
		{
			creature.ReceiveDamage(0, owner, DamageType.DMG_NORMAL, string.Empty);
		}

		return UpdateResult.Exec;
	}
}
