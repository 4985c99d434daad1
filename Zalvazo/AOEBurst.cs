/*
 * Drives a timed area burst for its owner creature. Each CombatUpdate counts down its timers. When
 * its own cooldown and the owner's global cooldown are both zero and the lifetime cap allows, it
 * collects targets within trigger_radius. If any exist, it collects them again within
 * active_radius, stops the owner, plays the attack animation and enters Delay. In Delay, each time
 * the delay timer reaches zero the front target of m_targets takes damage and status, and
 * burst_delay restarts the wait. The burst returns to Ready when a cap is reached or the list is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class AOEBurst : BehaviorBase
{
    /// <summary>
    /// Both cooldowns are counted down by turnDeltaMS, so they share its unit; base_cooldown
    /// restarts at each trigger and global_cooldown is written to the owner's shared
    /// GlobalCooldown.
    /// </summary>
    public int base_cooldown = 0;
    public int global_cooldown = 0;

    /// <summary>
    /// Radii are half-widths of a square tile area centred on the owner, so a radius of 2 covers a
    /// 5 by 5 block from owner.Tile minus 2 to owner.Tile plus 2.
    /// </summary>
    public int trigger_radius = 0;
    public int active_radius = 0;
    public int initial_delay = 0;
    public int burst_delay = 0;

    public uint base_damage = 0;
    public int damage_type = 0;
    public int status = 0;
    public int status_duration = 0;

    public bool target_friendlies = false;
    public bool target_self = false;
    public bool target_enemies = false;

    /// <summary>
    /// Zero means no cap. m_numAffected restarts at each trigger, while m_totalAffected is only
    /// ever incremented here, so reaching max_affected_total stops all further triggers.
    /// </summary>
    public uint max_affected_per_use = 0;
    public uint max_affected_total = 0;

    public int anim_num = 2;

    public List<string> ignore = new List<string>();

    private enum BurstState
    {
        Ready = 0,
        Delay
    }

    private BurstState m_state;
    private int m_cooldown = 0;
    private int m_endAbilityTimer = 0;
    private int m_totalAffected = 0;
    /// <summary>
    /// Pending targets, taken from the front during Delay; UpdateTargets assigns this list before
    /// the state can become Delay.
    /// </summary>
    private List<Creature> m_targets;
    private int m_numAffected = 0;
    private int m_delayTimer = 0;

    public AOEBurst()
    {
    }

    public AOEBurst(AOEBurst other)
        : base((BehaviorBase)other)
    {
        this.base_cooldown = other.base_cooldown;
        this.global_cooldown = other.global_cooldown;
        this.trigger_radius = other.trigger_radius;
        this.active_radius = other.active_radius;
        this.initial_delay = other.initial_delay;
        this.burst_delay = other.burst_delay;
        this.base_damage = other.base_damage;
        this.damage_type = other.damage_type;
        this.status = other.status;
        this.status_duration = other.status_duration;
        this.target_friendlies = other.target_friendlies;
        this.target_self = other.target_self;
        this.target_enemies = other.target_enemies;
        this.max_affected_per_use = other.max_affected_per_use;
        this.max_affected_total = other.max_affected_total;
        this.ignore = other.ignore;
        this.anim_num = other.anim_num;
    }
    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new AOEBurst(this);
    }

    public Creature.TeamType GetTargetTeam(Creature owner)
    {
        // Both flags set, or neither, gives All; whether the owner itself is included is decided
        // separately by target_self in UpdateTargets.
        if (this.target_friendlies && !this.target_enemies)
            return owner.Team;
        else if (!this.target_friendlies && this.target_enemies)
            return DkUtil.GetOppositeTeam(owner.Team);
        else
            return Creature.TeamType.All;
    }

    public override BehaviorBase.UpdateResult CombatUpdate(Creature owner, int turnDeltaMS)
    {
        BehaviorBase.UpdateResult result = BehaviorBase.UpdateResult.NoOp;

        if (m_endAbilityTimer > 0)
        {
            m_endAbilityTimer = Mathf.Max(m_endAbilityTimer - turnDeltaMS, 0);
            if (m_endAbilityTimer == 0 && owner.CreatureState == CreatureState.Attack)
                owner.CreatureState = CreatureState.Idle;
        }

        // Clamped at zero, so a cooldown of 300 with a turnDeltaMS of 500 becomes 0 rather than
        // -200.
        m_delayTimer = Mathf.Max(m_delayTimer - turnDeltaMS, 0);
        m_cooldown = Mathf.Max(m_cooldown - turnDeltaMS, 0);

        if (m_state == BurstState.Ready && m_cooldown == 0 && owner.GlobalCooldown == 0 && (max_affected_total == 0 || m_totalAffected < (long)max_affected_total))
        {
            IntVector2 intVector2 = new IntVector2(this.trigger_radius, this.trigger_radius);
            this.UpdateTargets(owner, intVector2);
            if (m_targets.Count > 0)
            {
                // The active list replaces the trigger list and may be empty; the Delay loop below
                // then ends the burst at once, but the cooldowns are already spent.
                if (this.active_radius != this.trigger_radius)
                {
                    intVector2 = new IntVector2(this.active_radius, this.active_radius);
                    this.UpdateTargets(owner, intVector2);
                }
                if (owner.Moving)
                    owner.StopMoving();
                m_numAffected = 0;
                // An initial_delay of 0 lets the loop below hit the first target in this same
                // call.
                m_delayTimer = initial_delay;
                m_state = BurstState.Delay;
                m_cooldown = base_cooldown;
                owner.GlobalCooldown = global_cooldown;
                owner.SetCreatureState(CreatureState.Attack, anim_num);
                if (global_cooldown > 0)
                    m_endAbilityTimer = global_cooldown;
                else
                    owner.CreatureState = CreatureState.Idle;
                result = BehaviorBase.UpdateResult.Halt;
            }
        }

        // With burst_delay 0, every target is hit in one call until a cap stops it; otherwise the
        // timer set after a hit ends the loop. Example: with three targets, burst_delay 0 and
        // max_affected_per_use 2, two are hit, then the third pass clears the list and returns to
        // Ready.
        while (m_state == BurstState.Delay && m_delayTimer == 0)
        {
            result = BehaviorBase.UpdateResult.Halt;
            if (max_affected_per_use > 0 && m_numAffected >= (long)max_affected_per_use || max_affected_total > 0 && m_totalAffected >= (long)max_affected_total || m_targets.Count == 0)
            {
                m_targets.Clear();
                m_state = BurstState.Ready;
                break;
            }
            Creature target = m_targets[0];
            m_targets.RemoveAt(0);
            if (base_damage > 0)
                target.ReceiveDamage(base_damage, (IDungeonObject)owner, (DamageType)damage_type, string.Empty);
            if (status != 0 && status_duration > 0)
                target.AddStatusEffect((StatusFlag)status, status_duration);
            owner.OnAOEBurst(target);
            m_delayTimer = burst_delay;
            ++m_numAffected;
            ++m_totalAffected;
        }

        return result;
    }

    private List<Creature> UpdateTargets(Creature owner, IntVector2 radius)
    {
        Creature.TeamType targetTeam = GetTargetTeam(owner);
        m_targets = GameManager.Layout.CreatureGrid.GetCreaturesInArea(owner.Tile - radius, owner.Tile + radius, targetTeam, 0);
        m_targets.RemoveAll((Creature c) => ignore.Contains(c.StrippedType));
        // This runs after the ignore filter and the team search, so with target_self the owner is
        // included even if its type is ignored or its team isn't targeted.
        if (target_self)
        {
            if (!m_targets.Contains(owner))
                m_targets.Add(owner);
        }
        else
        {
            m_targets.Remove(owner);
        }
        return m_targets;
    }
}
