/*
 * Runs a minion's ranged attack on each combat tick. CombatUpdate counts down the attack cooldown
 * and the end-of-attack timer. It fires only when the windup has passed, both cooldowns are zero,
 * the creature is standing still, and a living target is in range. TriggerAttack then reports the
 * attack to the ReplayRecorder when an instance exists, launches a projectile through the
 * overridable FireProjectile, and restarts both timers.
 */
using System;
using UnityEngine;

/// <summary>
/// This behalvior makes minions perform ranged attacks such as lobbing skulls (i.e. Vlaada Chasti) and throwing axes (i.e. Narg the Ogre).
/// </summary>
public class RangedCombat : AttackBehavior
{
    public int base_projectile_speed;               // Base projectile speed

    // update members
    private int m_cooldown;                         // Attack cooldown in milliseconds
    /// <summary>
    /// Counts down the global cooldown after a shot; if it reaches zero while the creature is still
    /// in the Attack state, the creature is put back to Idle.
    /// </summary>
    private int m_endAttackTimer;

    public RangedCombat()
        : base()
    {
    }

    public RangedCombat( RangedCombat other )
        : base( other )
    {
        this.base_projectile_speed = other.base_projectile_speed;
    }

    #region Callbacks (need to override if inherited)

    public override BehaviorBase Clone()
    {
        return new RangedCombat( this );
    }

    /// <summary>
    /// Triggered during the Combat
    /// </summary>
    public override UpdateResult CombatUpdate( Creature owner, int turnDeltaMS )
    {
        UpdateResult result = UpdateResult.NoOp;

        if (m_endAttackTimer > 0)
        {
            // Both timers are reduced by the value from GetModifiedTurnDeltaMS rather than the raw
            // delta, and are clamped at zero.
            m_endAttackTimer = Math.Max( 0, m_endAttackTimer - GetModifiedTurnDeltaMS( owner, turnDeltaMS ) );
            if (m_endAttackTimer == 0 && owner.CreatureState == CreatureState.Attack)
            {
                owner.CreatureState = CreatureState.Idle;
            }
        }
        m_cooldown = Math.Max( 0, m_cooldown - GetModifiedTurnDeltaMS( owner, turnDeltaMS ) );

        // A windup of 0 passes at once; otherwise the creature must have stood still that long,
        // e.g. windup 500 needs StationaryTimer of at least 500.
        bool windupPassed = this.windup == 0 || (owner.StationaryTimer >= this.windup);
        if (windupPassed && m_cooldown == 0 && owner.GlobalCooldown == 0 && !owner.Moving && owner.Target != null && !owner.Target.Dead && InRange( owner, owner.Target ))
        {
            this.TriggerAttack( owner, turnDeltaMS );

            result = UpdateResult.Exec;
        }

        return result;
    }

    #endregion

    /// <summary>
    /// Virtual so subclasses can change what is launched; damage is taken from GetAttackDamage at
    /// the moment of firing, together with this behavior's damage type and status effect.
    /// </summary>
    protected virtual void FireProjectile(Creature owner, int turnDeltaMS)
    {
        Projectile.FireProjectile( owner, owner.Target, this.base_projectile_speed, 0, this.GetAttackDamage( owner ),
                                       (DamageType)this.damage_type, turnDeltaMS, owner.Team, (StatusFlag)this.status, this.status_duration );
    }

    public void TriggerAttack( Creature owner, int turnDeltaMS )
    {
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordMinionRangedAttack( owner );
        }

        this.FireProjectile( owner, turnDeltaMS );

        m_cooldown = this.base_cooldown;

        // Update creature's state and attack cooldown
        owner.GlobalCooldown = this.global_cooldown;
        owner.SetCreatureState( CreatureState.Attack, this.AnimNum );
        // With no global cooldown the creature returns to Idle in the same tick, so the Attack
        // state lasts only while m_endAttackTimer runs.
        if (this.global_cooldown > 0)
        {
            m_endAttackTimer = this.global_cooldown;
        }
        else
        {
            owner.CreatureState = CreatureState.Idle;
        }
    }
}
