/*
 * Trap that, when triggered, fires one arcing defensive projectile per affected creature, either
 * homing on the creature or aimed at its tile. Each projectile gets the trap's camera shake and
 * linger data. A replay entry is recorded if a recorder exists. The copy constructor copies every
 * tuning field, so Clone yields a behaviour with the same settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class Arc_Projectile_Trap : Trap
{
	public int projectile_lifetime;
	/// <summary>
	/// When above zero, each projectile's lifetime is computed from the horizontal distance to its
	/// target, and projectile_lifetime is ignored.
	/// </summary>
	public int projectile_speed = 0;
	public float projectile_arc_height;
	public bool projectile_homing = false;
	public int projectile_splash_radius = 0;
	public CameraShakeData impact_camera_shake;
	public ProjectileLingerData projectile_linger_data;

	public Arc_Projectile_Trap()
	{
	}

	public Arc_Projectile_Trap(Arc_Projectile_Trap other) : base(other)
	{
		projectile_lifetime = other.projectile_lifetime;
		projectile_speed = other.projectile_speed;
		projectile_arc_height = other.projectile_arc_height;
		projectile_homing = other.projectile_homing;
		projectile_splash_radius = other.projectile_splash_radius;
		impact_camera_shake = other.impact_camera_shake;
		projectile_linger_data = other.projectile_linger_data;
	}

	public override BehaviorBase Clone()
	{
		return new Arc_Projectile_Trap(this);
	}

	public override BehaviorBase.UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
	{
		// Stays NoOp for an empty list; any affected creature makes the result Exec.
		UpdateResult result = UpdateResult.NoOp;

		foreach(Creature affectedCreature in affectedCreatures)
		{
			result = UpdateResult.Exec;

			int projectileLifetime = projectile_lifetime;
			if (projectile_speed > 0)
			{
				Vector3 delta = affectedCreature.Position.ToVector3() - owner.Position.ToVector3();
				// Height difference is dropped, so only ground distance sets the flight time.
				delta.y = 0f;
				float deltaMag = delta.magnitude;
				float transitTimeSeconds = deltaMag / projectile_speed;
				float transitTimeMs = transitTimeSeconds * 1000f;
				//round to tick rate
				projectileLifetime = Mathf.RoundToInt(transitTimeMs / 250f) * 250;
				// Example: 5 units at speed 4 is 1250 ms, already a multiple of 250. A distance of
				// 0.3 units gives 75 ms, which rounds to 0 and is raised to 250 here.
				projectileLifetime = Mathf.Max(250, projectileLifetime);

			}

			Projectile newProjectile;
			if (projectile_homing)
			{
				newProjectile = ArcProjectile.FireProjectile(owner, affectedCreature, (uint)damage, (DamageType)damage_type, projectileLifetime, projectile_arc_height, projectile_splash_radius, turnDeltaMS, Creature.TeamType.Defensive);
			}
			else
			{
				newProjectile = ArcProjectile.FireProjectile(owner, affectedCreature.Tile, (uint)damage, (DamageType)damage_type, projectileLifetime, projectile_arc_height, projectile_splash_radius, turnDeltaMS, Creature.TeamType.Defensive);
			}
			newProjectile.ImpactCameraShake = impact_camera_shake;
			newProjectile.LingerData = projectile_linger_data;
		}

		// Recording happens once per trigger, even when no creature was affected.
		if(ReplayRecorder.Instance != null)
		{
			ReplayRecorder.Instance.RecordArcProjectileTrapTriggered(owner, affectedCreatures);
		}

		return result;
	}
}
