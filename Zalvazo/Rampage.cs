using UnityEngine;

/// <summary>
/// This behavior allows a creature to increase attack speed, attack damage and health based on a threshold value 
/// </summary>
public class Rampage : BehaviorBase
{
    /// <summary>
    /// Zero means it recalculates on every combat update.
    /// </summary>
    public uint rate = 0;                           // Time in milliseconds between updates.  Keeps us from doing calculations every single frame which is unnecessary.
    /// <summary>
    /// Must be non-zero, since the lair damage percent is divided by it. Each multiple reached adds
    /// one step, so 25 with 60 percent damage gives 2 steps.
    /// </summary>
    public int threshold = 0;                       // Percentage of the player's lair that has been destroyed after which the creature begins to rampage
    public int attack_speed_modifier = 0;        // Percentage amount to increase attack speed by per threshold met
    public int damage_modifier = 0; // Percentage amount to increase attack damage by per threshold met
    public int health_modifier = 0;              // Percentage amount to increase hit points by per threshold met

    /// <summary>
    /// Filled in lazily on the first combat update.
    /// </summary>
    public CreatureController ownerController;

    // Timer to keep track of how long until the next update
    private uint m_timer;                           

    // Last damage percantage
    private int m_lastDamagePercent;

    // Last number of steps
    private int m_lastSteps;

    // Modifier to attack speed Percentage
    private int m_attackSpeedModifier;

    // Modifier for attack damage
    private int m_attackDamageModifier = 0;

    // Max hit points 
    private int m_maxHitPoints = 0;

    public Rampage()
        : base()
    {
    }

    public Rampage( Rampage other )
        : base( other )
    {
        this.rate = other.rate;
        this.threshold = other.threshold;
        this.attack_speed_modifier = other.attack_speed_modifier;
        this.damage_modifier = other.damage_modifier;
        this.health_modifier = other.health_modifier;
    }

    public override BehaviorBase Clone()
    {
        return new Rampage( this );
    }

    public override UpdateResult UpkeepUpdate( Creature owner, int turnDeltaMS )
    {
        if (owner == null || owner.CreatureStats == null)
        {
            return UpdateResult.NoOp;
        }

        // if attack speed and damage have been modified, apply them.  This is done during upkeep because applying it in combat causes precedence conflicts
        if (m_attackSpeedModifier != 0)
        {
            owner.CreatureStats.AttackSpeedModifier = m_attackSpeedModifier;
        }

        if (m_attackDamageModifier != 0)
        {
            owner.CreatureStats.AttackDamageModifier = m_attackDamageModifier;
        }

        if (m_maxHitPoints != 0)
        {
            owner.CreatureStats.MaxHitPoints = m_maxHitPoints;
        }

        return UpdateResult.Exec;
    }

    #region Callbacks ( need to override if inherited )

    public override UpdateResult CombatUpdate( Creature owner, int turnDeltaMS )
    {
        if (GameManager.CombatManager == null)
        {
            return UpdateResult.NoOp;
        }

        if (this.ownerController == null)
        {
            this.ownerController = owner.CreatureController;
            AudioController.SetSwitch( AudioController.Groups.Creature, this.ownerController.Audio.CreatureSwitch, this.ownerController.gameObject );
        }

        // m_timer is unsigned, so a negative turn delta would wrap it around.
        m_timer += (uint)turnDeltaMS;
        if (m_timer >= rate)
        {
            // Adjust to cap the rate
            this.m_timer -= rate;

            // calculate damange percentage, that is, the percentage of the lair that has been destroyed thus far
            int damagePercent = GameManager.CombatManager.GetDamagePercent( CombatManager.CalculateDamagePercentMode.TOTAL );

            // if the damage percentage has not changed since last time, then take no action
            if (m_lastDamagePercent == damagePercent)
            {
                return UpdateResult.NoOp;
            }

            m_lastDamagePercent = damagePercent;

            // determine current step
            int steps = damagePercent / this.threshold;

            // if we are still on the same step as last time, then take no action, this is to prevent recalculation each frame
            if (m_lastSteps == steps)
            {
                return UpdateResult.NoOp;
            }

            m_lastSteps = steps;

            // modify speed, damage, hit points as appropriate
            m_attackSpeedModifier = owner.CreatureStats.AttackSpeedModifier = 100 + (steps * this.attack_speed_modifier);
            m_attackDamageModifier = owner.CreatureStats.AttackDamageModifier = 100 + (steps * this.damage_modifier);

            // notify that creature is rampaging (through a sound)
            if (this.ownerController != null && !owner.Dead && owner.Team == Creature.TeamType.Offensive &&
            !DkUtil.IsCurrentGameState<BuildModeState>())
            {
                AudioController.PostEvent( AudioController.Immortals.Rampage, this.ownerController.gameObject );
                AudioController.PostEvent( AudioController.Creatures.Spawn, this.ownerController.gameObject );
            }

            // Keeps the same health fraction when maximum health changes: at half health, going
            // from 200 to 300 leaves 150.
            float ratio = (float)owner.HitPoints / (float)owner.MaxHitPoints;
            // Rounded to nearest: base 123 at 110 percent gives 135.3, stored as 135.
            m_maxHitPoints = owner.CreatureStats.MaxHitPoints = (int)((owner.CreatureData.base_health * (100 + (this.health_modifier * steps))) / 100.0f + 0.5f);
            owner.HitPoints = (int)(owner.MaxHitPoints * ratio);

            // Writes the base stats too, so later recalculations of stats keep the raised maximum.
            CreatureStats stats = (CreatureStats)owner.CreatureStats.BaseStats;
            stats.MaxHitPoints = m_maxHitPoints;
        }

        return UpdateResult.Exec;
    }

    #endregion
}
