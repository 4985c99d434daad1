/*
 * Static helpers shared by the leaderboard rows and controller for recognizing the local player's
 * entry, reading the local score for a score type and choosing a score type icon.
 */
using dkprotocol;
using UnityEngine;


public class LeaderboardUtil
{
    /// <summary>
    /// Player boards match by account id. Guild boards match by guild name, and only while the
    /// player is in a guild. Any other board type never matches.
    /// </summary>
    public static bool IsYourScore(LeaderboardType type, LeaderboardData.Score score)
    {
        if (type == LeaderboardType.TOP_PLAYERS)
        {
            return score.accountId == ClientNet.PlayerAccountId;
        }
        else if (type == LeaderboardType.TOP_GUILDS ||
            type == LeaderboardType.TOURNAMENT_GUILD)
        {
            if (GameManager.GuildData.IsInGuild())
            {
                return score.name == GameManager.GuildData.guildName;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the local player's or guild's value for the score type and returns 0 for unlisted
    /// types. ProcessData uses it when the server list lacks the player's entry.
    /// </summary>
    public static long GetScore(ScoreType type)
    {
        switch (type)
        {
            case ScoreType.PLAYER_EVIL:
                return GameManager.CurrentPlayer.elo_rating;
            case ScoreType.PLAYER_COMBAT_POINTS:
                return (long)GameManager.CurrentPlayer.combat_points_lifetime;
            case ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED:
                return GameManager.CurrentPlayer.dungeon_hearts_destroyed;
            case ScoreType.PLAYER_RESOURCES_PLUNDERED:
                return (long)GameManager.CurrentPlayer.resources_plundered;
            case ScoreType.GUILD_EVIL:
                return (long)GameManager.GuildData.elo;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Unlisted score types return null, which makes the row hide its score icon.
    /// </summary>
    public static string GetScoreTypeSpriteName(ScoreType scoreType)
    {
        switch (scoreType)
        {
            case ScoreType.PLAYER_EVIL:
            case ScoreType.GUILD_EVIL:
                return "icon_leader_trophy";
            case ScoreType.PLAYER_COMBAT_POINTS:
                return "icon_leader_attack";
            case ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED:
                return "icon_leader_heart";
            case ScoreType.PLAYER_RESOURCES_PLUNDERED:
                return "icon_leader_plunder";                
            default:
                return null;
        }
    }
}
