/*
 * Fires an arcing projectile for a ranged attack. It overrides the FireProjectile hook and passes
 * GetAttackDamage, the damage type, the lifetime, the arc height and the splash radius to
 * ArcProjectile.FireProjectile. It then sets this behaviour's camera shake on the projectile that
 * is returned.
 */
using UnityEngine;

public class ArcRangedCombat : RangedCombat
{
    public int projectile_lifetime = 0;
    public float projectile_arc_height = 0.0f;
    public bool projectile_homing = false;
    public int projectile_splash_radius = 0;
    /// <summary>
    /// Null by default; it is assigned as is to every projectile fired.
    /// </summary>
    public CameraShakeData impact_camera_shake = (CameraShakeData)null;

    public ArcRangedCombat()
    {
    }

    public ArcRangedCombat(ArcRangedCombat other)
        : base((RangedCombat)other)
    {
        this.projectile_lifetime = other.projectile_lifetime;
        this.projectile_arc_height = other.projectile_arc_height;
        this.projectile_homing = other.projectile_homing;
        this.projectile_splash_radius = other.projectile_splash_radius;
        this.impact_camera_shake = other.impact_camera_shake;
    }

    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new ArcRangedCombat(this);
    }

    protected override void FireProjectile(Creature owner, int turnDeltaMS)
    {
        Projectile arcProjectile;
        // The homing call passes the target object itself, while the other passes only the tile
        // the target occupies at the moment of firing.
        if (this.projectile_homing)
            arcProjectile = ArcProjectile.FireProjectile((IDungeonObject)owner, owner.Target, this.GetAttackDamage(owner), (DamageType)this.damage_type, this.projectile_lifetime, this.projectile_arc_height, this.projectile_splash_radius, turnDeltaMS, owner.Team);
        else
            arcProjectile = ArcProjectile.FireProjectile((IDungeonObject)owner, owner.Target.Tile, this.GetAttackDamage(owner), (DamageType)this.damage_type, this.projectile_lifetime, this.projectile_arc_height, this.projectile_splash_radius, turnDeltaMS, owner.Team);
        arcProjectile.ImpactCameraShake = this.impact_camera_shake;
    }
}
