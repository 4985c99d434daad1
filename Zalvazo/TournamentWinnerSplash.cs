/*
 * Shows the guild tournament results. Show registers Hide with BackKeyController and the return
 * button calls BackKeyController.GoBack. Hide turns off the parent and the current view, saves the
 * tournament id as the last results shown, and fires OnReturnToDungeon.
 */
using UnityEngine;
using dkprotocol;

public class TournamentWinnerSplash : MonoBehaviour
{
    public System.Action OnReturnToDungeon;
    public GuildTournamentWinners GuildTournament;
    public UIShrinkKeepingRatio Shrink;

    public bool UpdateNow = true;

    public void ShowGuildTournament()
    {
        m_currentView = GuildTournament.gameObject;
        Show();
    }

    public void SetGuildTournamentResultsType(GuildTournamentData.BracketType type)
    {
        GuildTournament.SetResultsType(type);
    }

    public void AddGuildTournamentEntry(TournamentEntry entry)
    {
        GuildTournament.AddEntry(entry);
    }

    public void SetTournamentId(uint id)
    {
        m_tournamentId = id;
    }

    public void ClearGuildTournamentEntries()
    {
        GuildTournament.ClearEntries();
    }

    public void Hide()
    {
        gameObject.transform.parent.gameObject.SetActive(false);

        if (m_currentView != null)
        {
            m_currentView.gameObject.SetActive(false);
            m_currentView = null;
        }

        // Saved on every hide with the id last passed to SetTournamentId, or 0 if none was set.
        PlayerPrefs.SetInt("last_results_tournament_id", (int)m_tournamentId);
        PlayerPrefs.Save();

        if (OnReturnToDungeon != null)
        {
            OnReturnToDungeon();
        }
    }

    void OnReturnToDungeonClicked()
    {
        BackKeyController.GoBack();
    }

    void Update()
    {
        // UpdateNow starts true, so the first Update resets Shrink to unit scale and forces one
        // fitting pass; setting it true again repeats the fit.
        if (UpdateNow)
        {
            Shrink.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Shrink.UpdateNow = true;
            Shrink.Update();
            UpdateNow = false;
        }
    }

    void Show()
    {
        BackKeyController.PushNavigationCallback(Hide);
        gameObject.transform.parent.gameObject.SetActive(true);

        // turn on the tournament this time!
        if (m_currentView != null)
        {
            m_currentView.SetActive(true);
        }
    }

    GameObject m_currentView;
    uint m_tournamentId;
}
