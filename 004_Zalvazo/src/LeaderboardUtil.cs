using dkprotocol;
using UnityEngine;


public class LeaderboardUtil
{
    /// <summary>
    /// Player boards match by account id; guild boards match by guild name and never match for
    /// guildless players.
    /// </summary>
    public static bool IsYourScore(LeaderboardType type, LeaderboardData.Score score)
    {
        if (type == LeaderboardType.PLAYER)
        {
            return score.accountId == ClientNet.PlayerAccountId;
        }
        else if (type == LeaderboardType.GUILD ||
            type == LeaderboardType.GUILD_TOURNAMENT)
        {
            if (GameManager.GuildData.IsInGuild())
            {
                return score.name == GameManager.GuildData.guildName;
            }
        }

        return false;
    }

    /// <summary>
    /// Fallback own score when the viewer is not in the returned list; unknown types give 0.
    /// </summary>
    public static long GetScore(ScoreType type)
    {
        switch (type)
        {
            case ScoreType.ELO:
                return GameManager.CurrentPlayer.elo_rating;
            case ScoreType.COMBAT_POINTS:
                return (long)GameManager.CurrentPlayer.combat_points_lifetime;
            case ScoreType.DUNGEON_HEARTS_DESTROYED:
                return GameManager.CurrentPlayer.dungeon_hearts_destroyed;
            case ScoreType.RESOURCES_PLUNDERED:
                return (long)GameManager.CurrentPlayer.resources_plundered;
            case ScoreType.GUILD_ELO:
                return (long)GameManager.GuildData.elo;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Null hides the score icon in the list row.
    /// </summary>
    public static string GetScoreTypeSpriteName(ScoreType scoreType)
    {
        switch (scoreType)
        {
            case ScoreType.ELO:
            case ScoreType.GUILD_ELO:
                return "icon_leader_trophy";
            case ScoreType.COMBAT_POINTS:
                return "icon_leader_attack";
            case ScoreType.DUNGEON_HEARTS_DESTROYED:
                return "icon_leader_heart";
            case ScoreType.RESOURCES_PLUNDERED:
                return "icon_leader_plunder";                
            case ScoreType.GOLD_QUEST_CHALLENGE_RATING:
                return "icon_starrating_sm";
            case ScoreType.NONE:
            default:
                return null;
        }
    }
}
