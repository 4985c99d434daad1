using System.Collections.Generic;

/// <summary>
/// Boost catalogue plus the bonus values for each boost category.
/// </summary>
public class BoostData
{
    // boost maps
    public List<Boost> boosts = new List<Boost>();

    // boost categories map
    public BoostCombat fortification;
    public BoostCombat first_strike;
    public BoostResource resources;
    public BoostResource battle_point;
    public BoostResource gems;

    public BoostData()
    {
    }

    /// <summary>
    /// Get the active combat boost for the team.  This will either be the offensive or defensive boost
    /// for either the current player or pvp player.
    /// </summary>
    /// <param name="team">team of combat boost</param>
    /// <returns>null if no boost is active</returns>
    public BoostCombat GetActiveCombatBoost(Creature.TeamType team)
    {
        // Offense checks only CurrentPlayer and defense only PvpPlayer; any other team gets null.
        BoostCombat combatBoost = null;
        if (team == Creature.TeamType.Offensive && GameManager.CurrentPlayer != null 
                                                && GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_FIRST_STRIKE))
        {
            // Reads GameManager.CoreData.Boosts rather than this instance's fields.
            combatBoost = GameManager.CoreData.Boosts.first_strike;
        }
        else if (team == Creature.TeamType.Defensive && GameManager.PvpPlayer != null 
                                                      && GameManager.PvpPlayer.IsBoostActive(BoostType.BT_FORTIFICATION))
        {
            combatBoost = GameManager.CoreData.Boosts.fortification;
        }
        return combatBoost;
    }

    /// <summary>
    /// Get the active resource Boost for the player.
    /// </summary>
    /// <param name="player">player to check for the boost</param>
    /// <returns>null if no boost is active</returns>
    public BoostResource GetActiveResourceBoost(PlayerData player = null)
    {
        // A null argument falls back to the current player, so the two cannot be told apart.
        if (player == null) { player = GameManager.CurrentPlayer; }
        // Only BT_ABUNDANT_GROWTH yields a resource boost, and it is always the resources entry.
        if (player != null && player.IsBoostActive(BoostType.BT_ABUNDANT_GROWTH))
        {
            var coreData = GameManager.CoreData;
            if (coreData != null && coreData.Boosts != null)
            {
                return coreData.Boosts.resources;
            }
        }
        return null;
    }
}
