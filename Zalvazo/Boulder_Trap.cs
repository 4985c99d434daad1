/*
 * Projectile trap that rolls one boulder toward the first affected creature whose stripped type is
 * not in the ignore list. The boulder moves along a single horizontal axis and is limited by
 * max_projectile_dist. The trigger is recorded for replays whether or not a boulder was fired.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Boulder_Trap : Projectile_Trap
{
	public int max_projectile_dist = 0;

	public Boulder_Trap()
	{
	}
	
	public Boulder_Trap(Boulder_Trap other) : base(other)
	{
		max_projectile_dist = other.max_projectile_dist;
	}
	
	public override BehaviorBase Clone()
	{
		return new Boulder_Trap(this);
	}
	
	public override BehaviorBase.UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
	{
		UpdateResult result = UpdateResult.NoOp;
		Creature target = null;
		foreach(Creature creature in affectedCreatures)
		{
			if(!ignore.Contains(creature.StrippedType))
			{
				target = creature;
				break;
			}
		}

		if(target != null)
		{
			//calculate direction towards target
			IntVector3 dir = target.Position - owner.Position;

			//only horizontal, on the axis the target is farthest from
			if(Mathf.Abs(dir.x) > Mathf.Abs(dir.z))
			{
				// Example: dir (3,0,-5) has the larger z, so it becomes (0,0,-5). When x and z are
				// equal in size, the z axis wins.
				dir = new IntVector3(dir.x, 0, 0);
			}
			else
			{
				dir = new IntVector3(0, 0, dir.z);
			}

			BoulderProjectile.FireProjectile(owner, dir, projectile_speed, projectile_size, (uint)damage, turnDeltaMS, max_projectile_dist, Creature.TeamType.Defensive);
			result = UpdateResult.Exec;
		}

		if(ReplayRecorder.Instance != null)
		{
			// The target passed here is null when every creature was ignored.
			ReplayRecorder.Instance.RecordBoulderTrapTriggered(owner, target);
		}

		return result;
	}
}
