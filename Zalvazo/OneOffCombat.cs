using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This behavior makes a monster able to do an instant, one off, special attack such as Mancuso's stomp
/// </summary>
public class OneOffCombat : AttackBehavior
{
    /// <summary>
    /// Zero means no splash: only the current target is hit and any life stolen from it is healed
    /// directly.
    /// </summary>
    public int base_splash_radius = 0;
    /// <summary>
    /// Zero means no cap on splash targets; otherwise the count includes the primary target, so 3
    /// means the primary plus at most two others.
    /// </summary>
    public int base_splash_num_targets = 0;
    /// <summary>
    /// Whole percent of damage dealt that heals the owner, rounded to nearest: 25 percent of 10
    /// damage heals 3.
    /// </summary>
    public uint life_steal_percent = 0;
    /// <summary>
    /// Zero disables the self-kill check. The check is strictly greater-than, so dealing exactly
    /// this much is still allowed.
    /// </summary>
    public uint max_lifetime_damage = 0;                    // Mancuso dies if he does more than this amount of damage in his life to the player
    /// <summary>
    /// Cap on how many victims this behavior marks for conversion; targets already marked or
    /// flagged as unconvertible do not use up the count.
    /// </summary>
    public uint num_to_convert_on_death = 0;                // Number of creature victims turned to zombies by this one-off combat

    /// <summary>
    /// Written to the owner on every movement update until the attack fires, then reset to -1.
    /// </summary>
    public int override_desired_distance = -1;              // Allows the creature to be at a different distance than normal when it uses the ability
    public int weapon_bone = -1;                            // Bone to hide on the creature while the ability is being used. this makes it look like the weapon is being thrown.

    // Update related members
    private int m_cooldown;                                       // Attack cooldown in milliseconds
    /// <summary>
    /// Counts down after the attack and returns the owner from Attack to Idle when it reaches zero,
    /// so the animation lasts for the global cooldown.
    /// </summary>
    private int m_endAttackTimer;
    private bool m_isAttacking;
    /// <summary>
    /// Incremented from the return value of ReceiveDamage, so only damage the target actually took
    /// is counted, splash hits included.
    /// </summary>
    private uint m_lifetimeDamage;                                // Number of points of damage this creature has dealt to the player in its lifetime
    private uint m_numConvertedOnDeath;						      // Number of creatures this one-off combat behavior has marked to convert to undead (zombie) on its death

    // Helps track when we invoke a single special attack use for this creature
    private bool m_executed;

    public OneOffCombat()
        : base()
    {
    }

    /// <summary>
    /// Copies the one-shot flag but not the runtime timers, lifetime damage or conversion count, so
    /// a clone starts those from zero while inheriting whether the attack already fired.
    /// </summary>
    public OneOffCombat(OneOffCombat other)
        : base(other)
    {
        this.base_splash_radius = other.base_splash_radius;
        this.base_splash_num_targets = other.base_splash_num_targets;
        this.life_steal_percent = other.life_steal_percent;
        this.max_lifetime_damage = other.max_lifetime_damage;
        this.num_to_convert_on_death = other.num_to_convert_on_death;

        this.m_executed = other.m_executed;
        this.override_desired_distance = other.override_desired_distance;
        this.weapon_bone = other.weapon_bone;
    }

    public override BehaviorBase Clone()
    {
        return new OneOffCombat( this );
    }

    #region Callbacks (need to override if inherited)

    /// <summary>
    /// Alter this creature's desired distance if we haven't done a special attack yet
    /// </summary>
    public override UpdateResult MovementUpdate( Creature owner, int turnDeltaMS )
    {
        // Only before the one-off attack fires; afterwards the owner keeps whatever desired
        // distance CombatUpdate reset it to.
        if (!m_executed)
        {
            owner.OverrideDesiredDistance = this.override_desired_distance;
        }

        return UpdateResult.NoOp;
    }

    public override UpdateResult CombatUpdate( Creature owner, int turnDeltaMS )
    {
        UpdateResult result = UpdateResult.NoOp;

        // check to see if this creature has dealt more damage to the player than this creature is allowed and is not in a middle of an action
        if (this.max_lifetime_damage > 0 && owner.GlobalCooldown == 0 && m_lifetimeDamage > this.max_lifetime_damage)
        {
            // Waits for GlobalCooldown to reach zero so the creature is not killed partway through
            // an action.
            owner.Kill( owner, DamageType.DMG_NORMAL );

            return UpdateResult.Exec;
        }

        // Once the special attack has fired, this behavior does nothing more than the
        // lifetime-damage kill check above.
        if (m_executed)
        {
            return result;
        }

        if (m_endAttackTimer > 0)
        {
            // Both timers tick by the modified delta, so attack-speed modifiers shorten or
            // lengthen the recovery time.
            m_endAttackTimer = Math.Max( 0, m_endAttackTimer - GetModifiedTurnDeltaMS( owner, turnDeltaMS ) );
            if (m_endAttackTimer == 0 && owner.CreatureState == CreatureState.Attack)
            {
                owner.CreatureState = CreatureState.Idle;
            }
        }
        m_cooldown = Math.Max( 0, m_cooldown - GetModifiedTurnDeltaMS( owner, turnDeltaMS ) );

        // A windup of zero skips the check; otherwise the owner must have stood still for at least
        // that many milliseconds.
        bool windupPassed = this.windup == 0 || (owner.StationaryTimer >= this.windup);
        if (windupPassed && m_cooldown == 0 && owner.GlobalCooldown == 0 && !owner.Moving && owner.Target != null && InRange( owner, owner.Target ))
        {
            // The no-splash path heals whenever anything was stolen, while the splash path below
            // heals only when life_steal_percent is non-zero.
            if (this.base_splash_radius == 0)
            {
                uint lifeStolen = 0;
                this.ApplyDamage( owner, owner.Target, ref lifeStolen );

                if (lifeStolen > 0)
                {
                    owner.ReceiveHealing( lifeStolen, owner, HealingType.HEAL_LIFE_STEAL );
                }
            }
            else
            {
                // The splash box is centred on the tile of the target closest to the owner: radius
                // 2 around (5,5) covers (3,3) to (7,7).
                IntVector2 splashRangeMinMax = new IntVector2( this.base_splash_radius, this.base_splash_radius );
                IntVector2 targetCenter = owner.Target.GetClosestAttackableTile( owner );
                // Splash hits the team opposing the owner, which does not always mean the primary
                // target's team.
                Creature.TeamType targetTeam = (owner.Team == Creature.TeamType.Defensive) ? Creature.TeamType.Offensive : Creature.TeamType.Defensive;
                uint lifeStolen = 0;
                int targetsFound = 0;

                // Apply damage to our original target
                this.ApplyDamage( owner, owner.Target, ref lifeStolen );
                // The primary target counts toward base_splash_num_targets.
                ++targetsFound;

                // Apply splash damage to all enemy creatures in a predefined area around the original target
                List<Creature> creaturesInArea = GameManager.Layout.CreatureGrid.GetCreaturesInArea( targetCenter - splashRangeMinMax,
                                                                                                    targetCenter + splashRangeMinMax,
                                                                                                    targetTeam );
                if (creaturesInArea != null)
                {
                    foreach (Creature creature in creaturesInArea)
                    {
                        if (this.base_splash_num_targets > 0 && targetsFound >= this.base_splash_num_targets)
                        {
                            break;
                        }

                        // Target was already damaged
                        if (creature == owner.Target)
                        {
                            continue;
                        }

                        this.ApplyDamage( owner, creature, ref lifeStolen );
                        ++targetsFound;
                    }
                }

                // Buildings are added to the splash only when the owner is attacking defenders,
                // and creatures are processed first, so creatures take up the target cap before
                // buildings do.
                if (targetTeam == Creature.TeamType.Defensive)
                {
                    List<Building> buildingsInArea = GameManager.Layout.GetBuildingsInArea( targetCenter - splashRangeMinMax,
                                                                                            targetCenter + splashRangeMinMax,
                                                                                            true );
                    if (buildingsInArea != null)
                    {
                        foreach (Building building in buildingsInArea)
                        {
                            if (this.base_splash_num_targets > 0 && targetsFound >= this.base_splash_num_targets)
                            {
                                break;
                            }

                            // Target was already damaged
                            if (building == owner.Target)
                            {
                                continue;
                            }

                            this.ApplyDamage( owner, building, ref lifeStolen );
                            ++targetsFound;
                        }
                    }
                }

                if (this.life_steal_percent > 0)
                {
                    owner.ReceiveHealing( lifeStolen, owner, HealingType.HEAL_LIFE_STEAL );
                }
            }

            // Notify that we attacked
            owner.OnAttack( owner.Target );

            // Set after damage so that a cooldown of zero lets the attack repeat, although
            // m_executed blocks that here.
            m_cooldown = this.base_cooldown;

            // Update attack anim and cooldowns
            owner.GlobalCooldown = this.global_cooldown;
            // Avoids restarting the attack animation when the state is already active.
            if(  !m_isAttacking )
            {
                owner.SetCreatureState( CreatureState.Attack, this.AnimNum );
            }
            
            if ( this.global_cooldown > 0 )
            {
                m_endAttackTimer = this.global_cooldown;
            }
            else
            {
                owner.CreatureState = CreatureState.Idle;
            }

            result = UpdateResult.Halt;

            // From here on, CombatUpdate returns before doing any work.
            m_executed = true;

            // Since this is a one-off ability, set this creature's planned desired distance back to once it performs the special attack
            owner.OverrideDesiredDistance = -1;

            // Hide required bone on a certain attack
            if (this.weapon_bone >= 0)
            {
                owner.CreatureController.ActiveSkinnedAnimation.HiddenBone = this.weapon_bone;
            }
        }
        else if (m_cooldown == 0)
        {
            // Reached only while waiting for conditions; clears the attack state once the cooldown
            // has expired.
            m_isAttacking = false;
            if (owner.CreatureState == CreatureState.Attack)
            {
                owner.CreatureState = CreatureState.Idle;
            }
        }

        // Need to check m_isAttacking here since no ending action in BT like for Altar of Domination,
        // so need to ensure that creature is really attacking
        if (m_isAttacking && owner.Moving)
        {
            m_isAttacking = false;
        }

        return result;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Applies the damage to the target and sets local members
    /// </summary>
    /// <param name="owner">Creature that applied the damage</param>
    /// <param name="target">Damage victim</param>
    private void ApplyDamage( Creature owner, IDungeonObject target, ref uint lifeStolen )
    {
        // Null for buildings; conversion marking and life steal apply only to creatures.
        Creature targetCreature = target as Creature;

        // Mark a creature to be turned into a zombie when it dies if appropriate
        if (m_numConvertedOnDeath < this.num_to_convert_on_death
            && targetCreature != null
            && !targetCreature.MarkedForConvertOnDeath
            && !targetCreature.TieredCreatureData.cant_be_converted)
        {
            targetCreature.MarkedForConvertOnDeath = true;
            ++m_numConvertedOnDeath;
        }

        uint damageDealt = target.ReceiveDamage( this.GetAttackDamage( owner ), owner, (DamageType)this.damage_type );

        // adding status effect
        if ((StatusFlag)this.status != StatusFlag.STATUS_NULL && this.status_duration > 0)
        {
            if (target is IStatusObject)
            {
                ((IStatusObject)target).AddStatusEffect( (StatusFlag)this.status, this.status_duration );
            }
        }

        // Add to life steal
        if (this.life_steal_percent > 0 && targetCreature != null && !targetCreature.TieredCreatureData.lifesteal_immune)
        {
            // Rounded to nearest per target, then summed across targets: 10 percent of 14 plus 10
            // percent of 16 gives 1 plus 2, which is 3.
            lifeStolen += (uint)(((float)(damageDealt * this.life_steal_percent) / 100.0f) + 0.5f);
        }

        m_lifetimeDamage += damageDealt;
    }

    #endregion
}
