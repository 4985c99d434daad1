/*
 * Status behaviour that multiplies a creature's attack damage modifier by percent/100 and rounds
 * the result. Example: percent 150 on a modifier of 40 gives 60. Targets that are not creatures
 * are left unchanged.
 */
using UnityEngine;

public class Scale_Attack_Damage : StatusBehavior
{
	public int percent = 0;

	public Scale_Attack_Damage()
	{
	}

	public Scale_Attack_Damage(Scale_Attack_Damage other) : base(other)
	{
		percent = other.percent;
	}

	public override BehaviorBase Clone()
	{
		return new Scale_Attack_Damage(this);
	}

	public override void ApplyToTarget(Status owner, IStatusObject statusTarget)
	{
		var creature = statusTarget as Creature;
		if (creature != null)
		{
			int currentDamageModifier = creature.CreatureStats.AttackDamageModifier;
			int newDamageModifier = Mathf.RoundToInt(percent * currentDamageModifier / 100.0f);
			creature.CreatureStats.AttackDamageModifier = newDamageModifier;
		}
	}

}
