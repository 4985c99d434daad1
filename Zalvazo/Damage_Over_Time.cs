/*
 * Status behaviour that accumulates elapsed turn time and, each time rate milliseconds pass, deals
 * amount damage of damage_type with no source to the status target, if that target is a living
 * dungeon object.
 */
using UnityEngine;

public class Damage_Over_Time : StatusBehavior
{
	public uint rate;
	public uint amount;
	public int damage_type;

	uint m_timer = 0;

	public Damage_Over_Time()
	{
	}

	public Damage_Over_Time(Damage_Over_Time other) : base(other)
	{
		rate = other.rate;
		amount = other.amount;
		damage_type = other.damage_type;
	}

	public override BehaviorBase Clone()
	{
		return new Damage_Over_Time(this);
	}
	
	public override UpdateResult CombatUpdate(Status owner, int turnDeltaMS)
	{
		m_timer += (uint)turnDeltaMS;
		if (m_timer >= rate)
		{
			// Subtracting rather than resetting keeps leftover time. At most one hit lands per
			// update, so a large delta is paid off over the following updates.
			m_timer -= rate;
			var dungObj = owner.Target as IDungeonObject;
			if (dungObj != null && dungObj.Dead == false)
			{
				dungObj.ReceiveDamage(amount, null, (DamageType)damage_type, "damage_over_time");
			}
		}
		return UpdateResult.Exec;
	}
}
