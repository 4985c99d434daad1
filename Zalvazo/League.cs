using System.Collections.Generic;

/// <summary>
/// One league of the League of Evil (league data JSON): its ranks, lowest first, and its display
/// data: ui_data "name" is the league string key, whose {0} takes the rank, and "icon" the sprite.
/// </summary>
public class League
{
    public List<Rank> ranks = new List<Rank>();
    public Dictionary<string, string> ui_data = new Dictionary<string, string>();

    /// <summary>
    /// Empty when the league has no icon.
    /// </summary>
    public string GetLeagueIcon()
    {
        string icon;
        if (ui_data.TryGetValue("icon", out icon))
        {
            return icon;
        }

        return string.Empty;
    }

    /// <summary>
    /// Ranks are zero-based and shown one-based.
    /// </summary>
    public string GetRankString(uint rankIndex)
    {
        return (rankIndex + 1).ToString();
    }

    /// <summary>
    /// The league name; with showRank, and more than one rank in the league, followed by the rank.
    /// </summary>
    public string GetLeagueTitle(uint rankIndex, bool showRank)
    {
        string name;
        if (!ui_data.TryGetValue("name", out name))
        {
            return string.Empty;
        }

        string rank = (showRank && ranks.Count > 1) ? GetRankString(rankIndex) : string.Empty;
        return StringTables.League[name, rank];
    }
}
