
/// <summary>
/// This behavior boosts the hit points of the defending buildings and the damage of traps, scaled by the player's number of imps.
/// </summary>
public class PackLeader : BehaviorBase
{
    /// <summary>
    /// Percent per imp: with 2 percent and 5 imps, buildings gain 10 percent of their current and
    /// maximum hit points.
    /// </summary>
    public int defense_bonus = 0;
    public int trap_bonus = 0;

    /// <summary>
    /// Guards the boost so it is applied only once per instance; clones reset it, so each copy
    /// boosts once.
    /// </summary>
    private bool m_Processed;

    public PackLeader()
        : base()
    {
    }

    public PackLeader( PackLeader other )
        : base( other )
    {
        this.defense_bonus = other.defense_bonus;
        this.trap_bonus = other.trap_bonus;

        m_Processed = false;
    }

    public override BehaviorBase Clone()
    {
        return new PackLeader( this );
    }

    public override UpdateResult UpkeepUpdate(Creature owner, int turnDeltaMS)
    {
        // Applies only to defenders and only when a combat manager exists.
        if (owner.Team != Creature.TeamType.Defensive || m_Processed || GameManager.CombatManager == null)
        {
            return UpdateResult.NoOp;
        }

        int numImps = GameManager.CurrentPlayer.num_imps;
        foreach (Building building in GameManager.Layout.Buildings)
        {
            if (!building.IgnoreHealthBoosts)
            {
                // Scaled from current values, so running this again would compound the bonus;
                // m_Processed prevents that.
                building.HitPoints += (int)(building.HitPoints * this.defense_bonus * numImps / 100.0f + 0.5f);
                building.MaxHitPoints += (int)(building.MaxHitPoints * this.defense_bonus * numImps / 100.0f + 0.5f);
            }

            foreach (BehaviorBase behavior in building.Behaviors)
            {
                Trap trap = behavior as Trap;
                if (trap != null)
                {
                    // Changes the damage value on each Trap instance in place, so it lasts as long
                    // as that building does.
                    trap.damage += (int)(trap.damage * this.trap_bonus * numImps / 100.0f + 0.5f);
                }
            }
        }

        // building hit points were changed so we need to update the team's starting hit points
        if (GameManager.CombatManager != null && GameManager.CombatManager.Started)
        {
            // Keeps damage-percent calculations based on the boosted totals, so the boost does not
            // count as damage already done.
            GameManager.CombatManager.RecordStartingHitPoints();
        }

        m_Processed = true;

        return UpdateResult.Exec;
    }
}
