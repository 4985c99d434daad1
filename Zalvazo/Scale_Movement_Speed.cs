using UnityEngine;

public class Scale_Movement_Speed : StatusBehavior
{
	public int percent = 0;

	public Scale_Movement_Speed()
	{
	}

	public Scale_Movement_Speed(Scale_Movement_Speed other) : base(other)
	{
		percent = other.percent;
	}

	public override BehaviorBase Clone()
	{
		return new Scale_Movement_Speed(this);
	}

	public override void ApplyToTarget(Status owner, IStatusObject statusTarget)
	{
		var creature = statusTarget as Creature;
		if (creature != null)
		{
			int moveSpeed = creature.CreatureStats.MovementUnitsPerSecond;
			// Example: percent 50 on 90 gives 45; 45 % 4 is 1, so the result becomes 48.
			int newValue = Mathf.RoundToInt((percent / 100.0f) * moveSpeed);
			//nudge values that are not a multiple of 4. Needed so combat logs don't bork.
			if (newValue % 4 != 0)
			{
				newValue += 4 - (newValue % 4);
			}
			creature.CreatureStats.MovementUnitsPerSecond = newValue;
		}
	}
}
