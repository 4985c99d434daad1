using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The leagues of the League of Evil in order, from the full data set (JSON). A player's league is
/// a league index and a zero-based rank index in it; a player whose league index names no league
/// with ranks is still qualifying.
/// </summary>
public class LeagueData
{
    public const string c_LAST_LEAGUE_ID_KEY = "last_league_id";
    public const string c_LAST_LEAGUE_RANK_KEY = "last_league_rank";

    public List<League> leagues = new List<League>();

    public bool IsPlayerQualifying(uint leagueIndex, uint rankIndex)
    {
        return leagueIndex >= leagues.Count || leagues[(int)leagueIndex].ranks.Count == 0;
    }

    /// <summary>
    /// League and rank are null where the indices name none.
    /// </summary>
    public void GetLeagueAndRank(uint leagueIndex, uint rankIndex, out League league, out Rank rank)
    {
        league = null;
        rank = null;

        if (leagueIndex < leagues.Count)
        {
            league = leagues[(int)leagueIndex];
            if (rankIndex < league.ranks.Count)
            {
                rank = league.ranks[(int)rankIndex];
            }
        }
    }

    /// <summary>
    /// The next rank up: the next rank of the same league, else the first rank of the next league
    /// with ranks; a qualifying player's next is the first rank of the first league with ranks.
    /// Both are uint.MaxValue when there is none.
    /// </summary>
    public void GetNextLeagueAndRank(uint leagueIndex, uint rankIndex, out uint nextLeagueIndex, out uint nextRankIndex)
    {
        nextLeagueIndex = uint.MaxValue;
        nextRankIndex = uint.MaxValue;

        int firstLeague = 0;
        if (!IsPlayerQualifying(leagueIndex, rankIndex))
        {
            if (rankIndex + 1 < leagues[(int)leagueIndex].ranks.Count)
            {
                nextLeagueIndex = leagueIndex;
                nextRankIndex = rankIndex + 1;
                return;
            }

            firstLeague = (int)leagueIndex + 1;
        }

        for (int i = firstLeague; i < leagues.Count; i++)
        {
            if (leagues[i].ranks.Count > 0)
            {
                nextLeagueIndex = (uint)i;
                nextRankIndex = 0;
                return;
            }
        }
    }

    public bool CanPlayerAdvance(uint leagueIndex, uint rankIndex)
    {
        uint nextLeagueIndex;
        uint nextRankIndex;
        GetNextLeagueAndRank(leagueIndex, rankIndex, out nextLeagueIndex, out nextRankIndex);
        return nextLeagueIndex != uint.MaxValue;
    }

    /// <summary>
    /// Remembers the league and rank shown at this login.
    /// </summary>
    public static void SaveLeagueAndRank(uint leagueIndex, uint rankIndex)
    {
        PlayerPrefs.SetInt(c_LAST_LEAGUE_ID_KEY, (int)leagueIndex);
        PlayerPrefs.SetInt(c_LAST_LEAGUE_RANK_KEY, (int)rankIndex);
        PlayerPrefs.Save();
    }
}
