/*
 * Status behaviour that overwrites a creature target's movement units per second with the fixed
 * speed value, whatever it was before; other targets are ignored.
 */
using UnityEngine;

public class Set_Movement_Speed : StatusBehavior
{
	public int speed = 0;

	public Set_Movement_Speed()
	{
	}
	
	public Set_Movement_Speed(Set_Movement_Speed other) : base(other)
	{
		speed = other.speed;
	}
	
	public override BehaviorBase Clone()
	{
		return new Set_Movement_Speed(this);
	}

	public override void ApplyToTarget(Status owner, IStatusObject statusTarget)
	{
		var creature = statusTarget as Creature;
		if(creature != null)
		{
			creature.CreatureStats.MovementUnitsPerSecond = speed;
		}
	}
}
