using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

/// <summary>
/// Final standings of a guild tournament bracket on the results screen: one row per entry in
/// standing order, the top three with their medals, under an elite or standard heading.
/// </summary>
public class GuildTournamentWinners : MonoBehaviour
{
    /// <summary>
    /// Medal place of a standing or payout tier.
    /// </summary>
    public enum Rank
    {
        FIRST,
        SECOND,
        THIRD,
        FOURTH_PLUS,
    }

    public GameObject EliteHeading;
    public GameObject StandardHeading;
    public Transform EntryParent;
    public LeaderboardListItem EntryPrefab;
    public float ItemSpacing;

    public string IconSpriteFirst;
    public string IconSpriteSecond;
    public string IconSpriteThird;

    private readonly List<GuildTournamentData.Entry> m_entries = new List<GuildTournamentData.Entry>();

    public void SetResultsType(GuildTournamentData.BracketType type)
    {
        EliteHeading.SetActive(type == GuildTournamentData.BracketType.ELITE);
        StandardHeading.SetActive(type != GuildTournamentData.BracketType.ELITE);
    }

    public void AddEntry(TournamentEntry entry)
    {
        m_entries.Add(GuildTournamentData.Entry.From(entry));
        m_entries.Sort((lhs, rhs) => lhs.standing.CompareTo(rhs.standing));
        Populate();
    }

    public void ClearEntries()
    {
        m_entries.Clear();
        Populate();
    }

    private static Rank GetRank(uint standing)
    {
        switch (standing)
        {
            case 1:
                return Rank.FIRST;
            case 2:
                return Rank.SECOND;
            case 3:
                return Rank.THIRD;
            default:
                return Rank.FOURTH_PLUS;
        }
    }

    /// <summary>
    /// Rows are pooled under EntryParent; rows beyond the entries are hidden.
    /// </summary>
    private void Populate()
    {
        DkUtil.PopulateGrid(EntryParent, EntryPrefab, m_entries, PopulateItem);
    }

    private void PopulateItem(LeaderboardListItem item, GuildTournamentData.Entry data, int index)
    {
        LeaderboardListItem.ViewData viewData = new LeaderboardListItem.ViewData();
        viewData.Id = data.guildId;
        viewData.Name = data.guildName;
        viewData.Rank = data.standing;
        viewData.GemPayout = data.gemPayout;
        viewData.DreadstonePayout = data.dreadstonePayout;
        viewData.Score = data.score;
        viewData.RingCount = data.tournamentWins;
        viewData.InfoText = data.guildMemberCount > 0 ? StringTables.Ui["LEADERBOARD_GUILD_MEMBER_COUNT", data.guildMemberCount] : string.Empty;
        viewData.GuildIconId = data.guildIcon;
        viewData.ScoreType = ScoreType.TOURNAMENT_POINTS;
        viewData.ActionEnabled = false;

        switch (GetRank(data.standing))
        {
            case Rank.FIRST:
                viewData.RankIconName = IconSpriteFirst;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_FIRST"];
                break;
            case Rank.SECOND:
                viewData.RankIconName = IconSpriteSecond;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_SECOND"];
                break;
            case Rank.THIRD:
                viewData.RankIconName = IconSpriteThird;
                viewData.StandingText = StringTables.Ui["LEADERBOARD_STANDING_THIRD"];
                break;
            default:
                viewData.RankIconName = string.Empty;
                viewData.StandingText = string.Empty;
                break;
        }

        item.SetData(viewData);

        Vector3 position = item.transform.localPosition;
        position.x = ItemSpacing;
        position.y = (float)index * -(EntryPrefab.Background.transform.localScale.y + ItemSpacing);
        item.transform.localPosition = position;
    }
}
