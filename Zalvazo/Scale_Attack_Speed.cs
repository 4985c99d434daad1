/*
 * Status behaviour that multiplies a creature's attack speed modifier by percent/100 and rounds
 * the result. Example: percent 50 on a modifier of 30 gives 15. Targets that are not creatures are
 * left unchanged.
 */
using UnityEngine;

public class Scale_Attack_Speed : StatusBehavior
{
	public int percent = 0;

	public Scale_Attack_Speed()
	{
	}

	public Scale_Attack_Speed(Scale_Attack_Speed other) : base(other)
	{
		percent = other.percent;
	}

	public override BehaviorBase Clone()
	{
		return new Scale_Attack_Speed(this);
	}

	public override void ApplyToTarget(Status owner, IStatusObject statusTarget)
	{
		var creature = statusTarget as Creature;
		if (creature != null)
		{
			int attackSpeed = creature.CreatureStats.AttackSpeedModifier;
			int newValue = Mathf.RoundToInt(percent * attackSpeed / 100.0f);
			creature.CreatureStats.AttackSpeedModifier = newValue;
		}
	}
}
