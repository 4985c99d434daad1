/*
 * Turns a trap trigger into one projectile per affected creature instead of dealing damage
 * directly. It fires an anti-air projectile when anti_air_delay is positive, and otherwise a
 * regular projectile when projectile_speed is positive. The copy constructor and Clone add the
 * projectile settings on top of Trap's fields. After firing, the trigger is reported to the replay
 * recorder when one exists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class Projectile_Trap : Trap
{
    public int projectile_speed;
    public int projectile_size;
    public int anti_air_delay;
    public CameraShakeData impact_camera_shake;

    public Projectile_Trap()
    {
    }

    public Projectile_Trap(Projectile_Trap other) : base(other)
    {
        projectile_speed = other.projectile_speed;
        projectile_size = other.projectile_size;
        anti_air_delay = other.anti_air_delay;
        // CameraShakeData is a class, so the clone shares the same shake object rather than
        // holding a copy.
        impact_camera_shake = other.impact_camera_shake;
    }

    public override BehaviorBase Clone()
    {
        return new Projectile_Trap(this);
    }

    public override UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
    {
        UpdateResult result = UpdateResult.NoOp;

        // Unlike Trap.Trigger, this has no once-per-turn check. An empty list leaves the result
        // NoOp.
        foreach (var creature in affectedCreatures)
        {
            result = UpdateResult.Exec;
            Projectile projectile = null;
            // Only trigger the projectile if it's configured correctly
            if (anti_air_delay > 0)
            {
                projectile = AntiAirProjectile.FireProjectile(owner, creature, (uint)damage, (DamageType)damage_type, anti_air_delay, turnDeltaMS);
            }
            else if (projectile_speed > 0)
            {
                projectile = Projectile.FireProjectile(owner, creature, projectile_speed, projectile_size, (uint)damage, (DamageType)damage_type, turnDeltaMS);
            }
            // When neither setting is positive, no projectile is fired, yet the result for that
            // creature is still Exec.
            if (projectile != null)
            {
                projectile.ImpactCameraShake = impact_camera_shake;
            }
        }

        // The trigger is recorded even when no creature was affected.
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordProjectileTrapTriggered(owner, affectedCreatures);
        }

        return result;
    }
}
