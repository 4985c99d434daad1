using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

/// <summary>
/// Final standings of a guild tournament bracket on the results screen: one row per entry in
/// standing order under an elite or standard heading. The rows are the tournament view's winner
/// rows (medals, standing text, layout), filled by its WinnersView.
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
    public GuildTournamentViewController.WinnersView Winners;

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

    /// <summary>
    /// Rows are pooled under EntryParent; rows beyond the entries are hidden.
    /// </summary>
    private void Populate()
    {
        DkUtil.PopulateGrid(EntryParent, EntryPrefab, m_entries, Winners.PopulateWinnerItem);
    }
}
