/*
 * Runs a reusable trap as a state machine driven by CombatUpdate. In Idle it scans for offensive
 * creatures. In CountDown it waits out sensor_delay, optionally slowing time meanwhile. In
 * Cooldown it waits before going back to Idle and scanning again on that same tick. TryTriggering
 * gathers targets according to sensor_mode, drops those inside sensor_min_radius, reuses last
 * scan's list when every saved target is still present, caps the count, and passes the list to the
 * virtual Trigger that subclasses override. After a fire that did something, or a forced fire, the
 * trap enters cooldown, is marked fired, and a consumable trap is sent to the combat manager to be
 * consumed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This behavior controls the idle, countdown, and cooldown behaviors of reusable traps (e.g. tendril, contagion)
/// </summary>
public class Sensor : BehaviorBase
{
    /// <summary>
    /// Milliseconds spent in the Cooldown state after firing; copied into m_cooldown as an int.
    /// </summary>
    public uint cooldown = 0;
    public int sensor_radius = 0;
    public int sensor_min_radius = 0;               // Excludes all targets within that radius.
    /// <summary>
    /// Cap on the targets passed to Trigger, where 0 means no cap; in cardinal mode it applies per
    /// direction, so the overall cap becomes four times this value.
    /// </summary>
    public int sensor_num_targets = 0;
    /// <summary>
    /// Cast to SensorMode; only SENSOR_STANDARD and SENSOR_CARDINAL fill the target list, and any
    /// other value leaves it null.
    /// </summary>
    public int sensor_mode = 0;
    public int sensor_delay = 0;                    // Time from detecting a creature to triggering in milliseconds
    /// <summary>
    /// Applied only when greater than zero; the time scale is started when the countdown begins and
    /// ended when it runs out.
    /// </summary>
    public float sensor_delay_timescale = 0;                // Scale of time during the countdown
    public List<string> ignore = new List<string>();

    private enum SensorState
    {
        Idle,       // Can trigger
        CountDown,  // Delay between trigger and firing
        Cooldown,   // Recharging
        /// <summary>
        /// CombatUpdate has no case for this state, so it returns NoOp while the sensor is in it.
        /// </summary>
        Uncharged,  // Needs to be primed
    };

    /// <summary>
    /// ForceTrigger is passed only when a countdown expires, so the trap fires even if no targets
    /// remain in range or its owner is dead.
    /// </summary>
    private enum ShouldForceTrigger
    {
        DoNotForceTrigger,
        ForceTrigger
    };

    private SensorState m_state;
    private int m_cooldown;
    private int m_countdown;
    /// <summary>
    /// Set after a fire that did something or was forced; once it is set, a consumable trap can no
    /// longer trigger.
    /// </summary>
    private bool m_fired;

    // bookkeeping for noticing when targets change
    private List<Creature> m_savedTargets = new List<Creature>();

    public Sensor()
        : base()
    {
    }

    public Sensor(Sensor other)
        : base(other)
    {
        this.cooldown = other.cooldown;
        this.sensor_radius = other.sensor_radius;
        this.sensor_min_radius = other.sensor_min_radius;
        this.sensor_num_targets = other.sensor_num_targets;
        this.sensor_mode = other.sensor_mode;
        this.sensor_delay = other.sensor_delay;
        this.sensor_delay_timescale = other.sensor_delay_timescale;
        this.ignore.AddRange( other.ignore );
    }

    #region Callbacks ( need to override if inherited )

    public override BehaviorBase Clone()
    {
        return new Sensor( this );
    }

    public override UpdateResult CombatUpdate(Building owner, int turnDeltaMS)
    {
        if (GameManager.CombatManager == null)
        {
            return UpdateResult.NoOp;
        }

        switch (m_state)
        {
            case SensorState.Idle:
                return TryTriggering( owner, turnDeltaMS );
            case SensorState.CountDown:
                return UpdateCountDown( owner, turnDeltaMS );
            case SensorState.Cooldown:
                return UpdateCooldown( owner, turnDeltaMS );
        }

        return UpdateResult.NoOp;
    }

    /// <summary>
    /// The base version acts on nothing and returns NoOp, so an unforced fire never enters
    /// cooldown; subclasses return a non-NoOp result to show that they acted.
    /// </summary>
    public virtual UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
    {
        return UpdateResult.NoOp;
    }
    #endregion

    public virtual bool CanTrigger(Building owner)
    {
        if (owner == null)
            return false;
        // A nonzero BuildStartTime means the building is still being constructed.
        if (owner.BuildStartTime != 0) // not a completed building
            return false;
        if (owner.IsConsumable && m_fired)
        {
            return false;
        }
        if (owner.Disabled)
        {
            return false;
        }

        return true;
    }

    private UpdateResult TryTriggering( Building owner, int turnDeltaMS,
                                        ShouldForceTrigger shouldForce = ShouldForceTrigger.DoNotForceTrigger )
    {
        if (GameManager.Layout == null)
        {
            return UpdateResult.NoOp;
        }

        if (!CanTrigger(owner))
        {
            return UpdateResult.NoOp;
        }

        List<Creature> creaturesInRange = null;

        int maxTargets = sensor_num_targets;

        switch ((SensorMode)sensor_mode)
        {
            case SensorMode.SENSOR_STANDARD:
                {
                    // The scan box grows the footprint by sensor_radius tiles on every side; with
                    // Tile (5,5), Extent (6,6) and radius 3 it spans (2,2) to (9,9).
                    IntVector2 size = new IntVector2(sensor_radius, sensor_radius);

                    // get all invader creatures in the effect area
                    creaturesInRange = GameManager.Layout.CreatureGrid
                                                           .GetCreaturesInArea(  owner.Tile - size, 
                                                                                 owner.Extent + size, 
                                                                                 Creature.TeamType.Offensive,
                                                                                 0,
                                                                                 this.ignore );
                }
                break;
            case SensorMode.SENSOR_CARDINAL:
                {
                    creaturesInRange = GameManager.Layout.CreatureGrid
                                                           .GetCreaturesInCardinalDirectionsWithLOS(owner, 
                                                                                                        this.sensor_radius, 
                                                                                                        this.sensor_num_targets, 
                                                                                                        Creature.TeamType.Offensive,
                                                                                                        this.ignore);
                    // Cardinal mode gathers up to sensor_num_targets in each of four directions,
                    // so the overall cap is scaled to match.
                    maxTargets *= 4;
                    break;
                }
        }

        if (this.sensor_min_radius > 0)
        {
            IntVector2 removeSize = new IntVector2(this.sensor_min_radius, this.sensor_min_radius);

            // The exclusion box is one tile smaller on each side than the footprint grown by
            // sensor_min_radius; with a min radius of 1 it spans exactly Tile to Extent, so only
            // creatures on the trap itself are dropped.
            IntVector2 removeAreaLowerLeft = owner.Tile - removeSize + IntVector2.One;
            IntVector2 removeAreaUpperRight = owner.Extent + removeSize - IntVector2.One;

            creaturesInRange.RemoveAll((creature) => { return creature.Tile.IsWithin(removeAreaLowerLeft, removeAreaUpperRight); });
        }

        // determine whether we have a bunch of exactly the same target creatures from last time
        if (this.m_savedTargets != null && creaturesInRange != null)
        {
            // When maxTargets is 0, which means no cap, this is always false, so the saved list is
            // reused only when a cap is set and was filled last time.
            bool savedTargetsAreEqual = this.m_savedTargets.Count > 0 && this.m_savedTargets.Count == maxTargets ; // bootstrap to force this false if no saved targets, also bail out fast if there is a discrepency between the numbers of targets
            for (int i = 0; i < this.m_savedTargets.Count; ++i)
            {
                // Every saved creature must still appear in the new scan for the saved list to be
                // kept.
                savedTargetsAreEqual &= creaturesInRange.Find( (c) => { return (c == this.m_savedTargets[i]); } ) != null;
            }

            // clamp the target to what persisted if we detect all of the same targets persisted
            if (savedTargetsAreEqual)
            {
                // Putting the saved creatures back in their old order means the cap below keeps
                // the same ones, even if the new scan returns them in a different order.
                creaturesInRange.Clear();
                creaturesInRange.AddRange( this.m_savedTargets );
            }
        }

        // clamp number of creaturesInRange to the set in gameData
        if (creaturesInRange != null && maxTargets > 0 && creaturesInRange.Count > maxTargets)
        {
            creaturesInRange.RemoveRange(maxTargets, creaturesInRange.Count - maxTargets);
        }

        // The capped list itself is kept, even when empty, and is the same object later passed to
        // Trigger.
        this.m_savedTargets = creaturesInRange;

        if ((creaturesInRange != null && creaturesInRange.Count > 0) || shouldForce == ShouldForceTrigger.ForceTrigger)
        {
            if (owner.IsConsumable && this.m_fired)
            {
                return UpdateResult.NoOp;
            }

            // A countdown starts only from Idle; a forced call from UpdateCountDown arrives with
            // m_state still CountDown, so it skips this branch and fires.
            if (this.sensor_delay != 0 && m_state == SensorState.Idle && !owner.Dead)
            {
                // Initiate countdown
                if( this.sensor_delay_timescale > 0.0f ) {
                  // This behavior instance is the key, and UpdateCountDown passes the same key to
                  // EndTimeScale.
                  TimeScaleManager.StartTimeScale( TimeScaleSource.Trap, this.sensor_delay_timescale, this );
                }
                m_state = SensorState.CountDown;
                m_countdown = this.sensor_delay;

                owner.OnTrapCountDownTriggered();

                return UpdateResult.Exec;
            }
            else
            {
                // Fire immediately
                UpdateResult result = UpdateResult.NoOp;

                if (creaturesInRange != null)
                {
                    // A forced fire after a countdown still runs even if the trap building has
                    // died in the meantime.
                    if (!owner.Dead || shouldForce == ShouldForceTrigger.ForceTrigger)
                    {
                        result = Trigger(owner, creaturesInRange, turnDeltaMS);
                    }
                }

                if ((result != UpdateResult.NoOp && !owner.Dead) || shouldForce == ShouldForceTrigger.ForceTrigger)
                {
                    owner.OnTrapTriggered();
                }

                // enter cooldown if we ended up doing anything
                if ((result != UpdateResult.NoOp && !owner.Dead) || shouldForce == ShouldForceTrigger.ForceTrigger)
                {
                    m_cooldown = (int)cooldown;
                    m_state = SensorState.Cooldown;
                    // Setting this stops a consumable trap through CanTrigger and the check above.
                    m_fired = true;

                    // determine whether to erase the building
                    if (GameManager.CombatManager != null && owner.IsConsumable)
                    {
                        GameManager.CombatManager.SendConsumeTrap(owner);
                    }
                }

                return result;
            }
        }

        return UpdateResult.NoOp;
    }

    private UpdateResult UpdateCountDown(Building owner, int turnDeltaMS)
    {
        // The countdown uses the raw turnDeltaMS, and any overshoot below zero is ignored.
        m_countdown -= turnDeltaMS;
        if (m_countdown <= 0)
        {
            TimeScaleManager.EndTimeScale( TimeScaleSource.Trap, this );
            // The time scale is ended before firing; the forced call scans again and fires at
            // whatever is now in range, even an empty list.
            return TryTriggering(owner, turnDeltaMS, ShouldForceTrigger.ForceTrigger);
        }

        return UpdateResult.NoOp;
    }

    private UpdateResult UpdateCooldown(Building owner, int turnDeltaMS)
    {
        m_cooldown -= turnDeltaMS;

        // Begin idle if we're ready
        UpdateResult result = UpdateResult.Exec;
        if (m_cooldown <= 0)
        {
            // Moving to Idle before TryTriggering lets the trap fire, or start a countdown, on the
            // same tick its cooldown ends.
            m_state = SensorState.Idle;

            // if we were unable to trigger, notify that we're ready to trigger again
            result = this.TryTriggering(owner, turnDeltaMS);
            // The trap is announced as ready only when that immediate attempt did not return Exec
            // and the trap is reusable.
            if (result != UpdateResult.Exec && !owner.IsConsumable)
            {
                owner.OnTrapReady();
            }
        }

        return result;
    }
}
