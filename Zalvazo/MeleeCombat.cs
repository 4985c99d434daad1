using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Melee attack with optional splash, life steal, a lifetime damage cap and conversion marking.
/// </summary>
public class MeleeCombat : AttackBehavior
{
    /// <summary>
    /// The base radius around the target that will also be hit by this attack.
    /// </summary>
    public int base_splash_radius = 0;

    /// <summary>
    /// The maximum number of targets (including the primary target) this attack
    /// can hit with a splash attack.
    /// </summary>
    public int base_splash_num_targets = 0;

    /// <summary>
    /// The percentage of the damage actually dealt that the creature will heal for.
    /// </summary>
    public uint life_steal_percent = 0;

    /// <summary>
    /// If true, this attack will run continuously once in range (and not on cooldown).
    /// </summary>
    public bool continuous_attack = false;
    /// <summary>
    /// Maximum amount of damage creature can deal via this attack.
    /// </summary>
    public uint max_lifetime_damage = 0;
    public uint num_to_convert_on_death = 0;

    private int m_cooldown = 0;
    private int m_endAttackTimer = 0;
    private bool m_isAttacking = false;
    private uint m_lifetimeDamage = 0;
    private uint m_numConvertedOnDeath = 0;

    public MeleeCombat()
    {
    }

    public MeleeCombat(MeleeCombat other)
        : base((AttackBehavior)other)
    {
        this.base_splash_radius = other.base_splash_radius;
        this.base_splash_num_targets = other.base_splash_num_targets;
        this.life_steal_percent = other.life_steal_percent;
        this.continuous_attack = other.continuous_attack;
        this.max_lifetime_damage = other.max_lifetime_damage;
        this.num_to_convert_on_death = other.num_to_convert_on_death;
    }

    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new MeleeCombat(this);
    }

    public override BehaviorBase.UpdateResult CombatUpdate(Creature owner, int turnDeltaMS)
    {
        BehaviorBase.UpdateResult result = BehaviorBase.UpdateResult.NoOp;

        // The owner dies after dealing more than max_lifetime_damage in total, checked only
        // outside global cooldown so the last attack can finish.
        if (max_lifetime_damage > 0 && owner.GlobalCooldown == 0 && m_lifetimeDamage > max_lifetime_damage)
        {
            owner.Kill(owner, DamageType.DMG_NORMAL);
            return BehaviorBase.UpdateResult.Exec;
        }

        // Continuous attacks keep the attack state and never run the end timer.
        if (m_endAttackTimer > 0 && !continuous_attack)
        {
            m_endAttackTimer = Mathf.Max(m_endAttackTimer - this.GetModifiedTurnDeltaMS(owner, turnDeltaMS), 0);
            if (m_endAttackTimer == 0 && owner.CreatureState == CreatureState.Attack)
                owner.CreatureState = CreatureState.Idle;
        }

        // Attack timers are sped up or slowed by attack speed.
        m_cooldown = Mathf.Max(m_cooldown - this.GetModifiedTurnDeltaMS(owner, turnDeltaMS), 0);

        // If either windup is 0 or this creature has been stationary
        // for at least the windup time, then attack.
        bool windupComplete = (windup == 0 || !(owner.StationaryTimer < windup));
        if (windupComplete && m_cooldown == 0 && owner.GlobalCooldown == 0 && !owner.Moving && owner.Target != null && this.InRange(owner, owner.Target))
        {
            if (base_splash_radius == 0)
            {
                uint lifeStolen = 0;
                this.ApplyDamage(owner, owner.Target, ref lifeStolen);
                // Single-target life steal heals only when something was stolen, whatever
                // life_steal_percent says.
                if (lifeStolen > 0)
                    owner.ReceiveHealing(lifeStolen, (IDungeonObject)owner, HealingType.HEAL_LIFE_STEAL);
            }
            else
            {
                // Splash attack
                IntVector2 radius = new IntVector2(base_splash_radius, base_splash_radius);
                IntVector2 attackTile = owner.Target.GetClosestAttackableTile(owner);

                // To target specific creatures in an area we need to compare Creature bases, so flip the type here.
                Creature.TeamType targetTeam = owner.Team == Creature.TeamType.Defensive ? Creature.TeamType.Offensive : Creature.TeamType.Defensive;

                uint lifeStolen = 0;
                int numTargets = 0;
                // Damage primary target first
                this.ApplyDamage(owner, owner.Target, ref lifeStolen);
                ++numTargets;
                // Get list of other creatures in splash
                List<Creature> splashCreatures = GameManager.Layout.CreatureGrid.GetCreaturesInArea(attackTile - radius, attackTile + radius, targetTeam, 0);
                if (splashCreatures != null)
                {
                    foreach (Creature c in splashCreatures)
                    {
                        // base_splash_num_targets counts the primary target, so 3 means the
                        // primary plus two others; 0 means no limit.
                        if (this.base_splash_num_targets > 0 && numTargets >= this.base_splash_num_targets)
                            break;
                        if (c == owner.Target)
                            continue; // Skip primary target since we already got it.

                        this.ApplyDamage(owner, (IDungeonObject)c, ref lifeStolen);
                        ++numTargets;
                    }
                }

                // Only hit buildings when attacking the defensive team.
                if (targetTeam == Creature.TeamType.Defensive)
                {
                    // Only attack buildings if they are within the splash area.
                    List<Building> splashBuildings = GameManager.Layout.GetBuildingsInArea(attackTile - radius, attackTile + radius);
                    if (splashBuildings != null)
                    {
                        foreach (Building b in splashBuildings)
                        {
                            if (this.base_splash_num_targets > 0 && numTargets >= this.base_splash_num_targets)
                                break;
                            if (b == owner.Target)
                                continue; // Skip primary target since we already got it.
                            this.ApplyDamage(owner, (IDungeonObject)b, ref lifeStolen);
                            ++numTargets;
                        }
                    }
                }

                if (life_steal_percent > 0)
                    owner.ReceiveHealing(lifeStolen, (IDungeonObject)owner, HealingType.HEAL_LIFE_STEAL);
            }

            owner.OnAttack(owner.Target);

            // Set our cooldown and transition to the next animation.
            m_cooldown = base_cooldown;
            owner.GlobalCooldown = global_cooldown;
            // Continuous attacks start the attack animation once and do not restart it on every
            // hit.
            if (!continuous_attack || !m_isAttacking)
                owner.SetCreatureState(CreatureState.Attack, AnimNum);
            if (!continuous_attack)
            {
                if (global_cooldown > 0)
                    m_endAttackTimer = global_cooldown;
                else
                    owner.CreatureState = CreatureState.Idle;
            }
            result = BehaviorBase.UpdateResult.Exec;

            if (continuous_attack)
                m_isAttacking = true;
        }
        else if (m_cooldown == 0)
        {
            // Out of range or unable to attack once the cooldown has run out ends a continuous
            // attack and leaves the attack state.
            m_isAttacking = false;
            if (owner.CreatureState == CreatureState.Attack)
                owner.CreatureState = CreatureState.Idle;
        }
        // Moving always breaks a continuous attack so the animation restarts on the next hit.
        if (m_isAttacking && owner.Moving)
            m_isAttacking = false;

        return result;
    }

    private void ApplyDamage(Creature owner, IDungeonObject target, ref uint lifeStolen)
    {
        Creature creature = target as Creature;
        // Marks up to num_to_convert_on_death creatures over this behaviour's life; already marked
        // or unconvertible creatures do not use up the count.
        if (m_numConvertedOnDeath < num_to_convert_on_death && creature != null && (!creature.MarkedForConvertOnDeath && !creature.TieredCreatureData.cant_be_converted))
        {
            creature.MarkedForConvertOnDeath = true;
            ++m_numConvertedOnDeath;
        }

        uint offenderAppliedDamage = target.ReceiveDamage(this.GetAttackDamage(owner), (IDungeonObject)owner, (DamageType)this.damage_type, string.Empty);
        if (this.status != 0 && this.status_duration > 0 && target is IStatusObject)
            ((IStatusObject)target).AddStatusEffect((StatusFlag)this.status, this.status_duration);

        if (life_steal_percent > 0 && creature != null && !creature.TieredCreatureData.lifesteal_immune)
            lifeStolen += (uint)(offenderAppliedDamage * this.life_steal_percent / 100f + 0.5f);

        // Counts damage actually applied by the target, including splash hits, toward the lifetime
        // cap.
        m_lifetimeDamage += offenderAppliedDamage;
    }
}
