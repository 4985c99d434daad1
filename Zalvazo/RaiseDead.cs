using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This behavior allows the creature to intitiate a raise dead attack (i.e. Oozoo, Drify)
/// </summary>
public class RaiseDead : BehaviorBase
{
    public string spawned_creature_type;                    // Type of creature to raise
    public int spawned_creature_tier = -1;                  // Tier of creature to raise
    public int base_cooldown = 0;                           // Attack cooldown in milliseconds
    /// <summary>
    /// Also copied to owner.GlobalCooldown, blocking other actions for this many milliseconds.
    /// </summary>
    public int global_cooldown = 0;                         // Amount of time this creature cannot walk or attack (i.e has its hands occupied)
    /// <summary>
    /// Given in tiles; multiplied by 100 before the tombstone search, so 3 becomes 300 grid units.
    /// </summary>
    public int base_radius = 0;                             // Radius of raising effect.
    public uint max_raised_per_use = 0;                     // Maximum number of creatures allowed to be raised per raise dead attack
    /// <summary>
    /// With the default of zero the behavior never raises anything.
    /// </summary>
    public uint max_raised_total = 0;                       // Maximum number of creatures allowed to be raised by this creature total (per level)
    public int anim_num = 2;                                // Animation number used

    private int m_cooldown;                                 // Attack cooldown in milliseconds
    private int m_endAbilityTimer;                          // Timer to limit use of this creature's ability
    private int m_totalRaised;                              // Number of creatures raised by this creature

    public RaiseDead()
        : base()
    {
    }

    public RaiseDead( RaiseDead other )
        : base( other )
    {
        this.spawned_creature_type = other.spawned_creature_type;
        this.spawned_creature_tier = other.spawned_creature_tier;
        this.base_cooldown = other.base_cooldown;
        this.global_cooldown = other.global_cooldown;
        this.base_radius = other.base_radius;
        this.max_raised_per_use = other.max_raised_per_use;
        this.max_raised_total = other.max_raised_total;
        this.anim_num = other.anim_num;
    }

    public override BehaviorBase Clone()
    {
        return new RaiseDead( this );
    }

    #region Callbacks (need to override if inherited)

    public override UpdateResult CombatUpdate( Creature owner, int turnDeltaMS )
    {
        UpdateResult result = UpdateResult.NoOp;

        // Acts only for the side that is attacking: defenders in a defense raid, or attackers
        // otherwise.
        if ((GameManager.DefenseRaid != null && owner.Team == Creature.TeamType.Offensive) || 
            (GameManager.DefenseRaid == null && owner.Team == Creature.TeamType.Defensive))
        {
            return result;
        }

        if (m_endAbilityTimer > 0)
        {
            m_endAbilityTimer = Math.Max( 0, m_endAbilityTimer - turnDeltaMS );
            if (m_endAbilityTimer == 0 && owner.CreatureState == CreatureState.Attack)
            {
                owner.CreatureState = CreatureState.Idle;
            }
        }
        m_cooldown = Math.Max( 0, m_cooldown - turnDeltaMS );

        // Raising is gated only by cooldowns and the total cap; there is no target or range
        // requirement.
        if (m_cooldown == 0 && owner.GlobalCooldown == 0 && m_totalRaised < this.max_raised_total)
        {
            // Find tombstones in the area.
            List<Tombstone> tombstonesInRange = GameManager.Layout.TombstoneGrid.GetTombstonesInArea( owner.Position, 
                                                                                                      this.base_radius * 100
                                                                                                     );

            if (tombstonesInRange.Count > 0)
            {
                if (owner.Moving)
                {
                    // Stops the owner only when there is at least one tombstone to raise.
                    owner.StopMoving( 0 );
                }

                int numCurrentlyRaised = 0;

                foreach (Tombstone tombstone in tombstonesInRange)
                {
                    if (numCurrentlyRaised >= this.max_raised_per_use || m_totalRaised >= this.max_raised_total)
                        break;

                    // The result is used without a null check, so SpawnCreature must always return
                    // a creature for this type and tier.
                    Creature minion = GameManager.CreatureManager.SpawnCreature( this.spawned_creature_type,
                                                                                 SpawnType.ST_RAISED,
                                                                                 tombstone.Position,
                                                                                 owner.Team,
                                                                                 this.spawned_creature_tier );
                    minion.CreatureState = CreatureState.Raise;

                    // Destroyed immediately so the same tombstone cannot be raised twice.
                    GameManager.Layout.TombstoneGrid.DestroyTombstone( tombstone );

                    // required to start the camera effect
                    if (owner.CreatureController != null)
                    {
                        owner.CreatureController.DoCameraEffect( "special attack" );
                    }

                    ++numCurrentlyRaised;
                    ++m_totalRaised;
                }

                // Cooldown begins only after tombstones were found; an empty search retries on the
                // next update.
                m_cooldown = this.base_cooldown;

                // Update creature's state and attack cooldown
                owner.GlobalCooldown = this.global_cooldown;
                owner.SetCreatureState( CreatureState.Attack, this.anim_num );
                if (this.global_cooldown > 0)
                {
                    m_endAbilityTimer = this.global_cooldown;
                }
                else
                {
                    owner.CreatureState = CreatureState.Idle;
                }

                result = UpdateResult.Halt;
            }
        }

        return result;
    }

    #endregion
}
