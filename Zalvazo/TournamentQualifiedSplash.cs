/*
 * Splash for a guild tournament in the qualified or active state; it picks an elite or a standard
 * view by bracket type. SetData stores the status and refreshes the views, while Show only
 * activates Parent, so the views show whatever the last SetData wrote. On back, the tournament id
 * is saved to player prefs under a key chosen by state, the splash hides, and OnHide fires.
 */
using UnityEngine;
using dkprotocol;

public class TournamentQualifiedSplash : MonoBehaviour
{
    [SerializeField] UnityEngine.GameObject Parent = null;
    [SerializeField] EliteView Elite = null;
    [SerializeField] StandardView Standard = null;

    public event System.Action OnHide;

    void OnBackButtonClicked()
    {
        // Reads m_data, so SetData must have been called first.
        WriteStatePlayerPref(m_data);
        Parent.SetActive(false);

        if (OnHide != null)
        {
            OnHide();
        }
    }

    GuildTournamentData.Status m_data;
    public void SetData(GuildTournamentData.Status data)
    {
        m_data = data;
        Refresh(data);
    }

    public void Show()
    {
        Parent.SetActive(true);
    }

    void Refresh(GuildTournamentData.Status data)
    {
        // Other states leave both views as the previous refresh set them.
        if (data.state != TournamentState.TOURNAMENT_QUALIFIED && data.state != TournamentState.TOURNAMENT_ACTIVE)
        {
            return;
        }

        // Each branch turns the other view off before refreshing and showing its own, so one view
        // is active afterward.
        if (TournamentUtil.GetBracketType(data.bracketId) == GuildTournamentData.BracketType.ELITE)
        {
            Standard.SetActive(false);
            Elite.Refresh(data);
            Elite.SetActive(true);
        }
        else
        {
            Elite.SetActive(false);
            Standard.Refresh(data);
            Standard.SetActive(true);
        }
    }

    static void WriteStatePlayerPref(GuildTournamentData.Status data)
    {
        // The key depends on the state, so qualified and active announcements are recorded
        // separately; any other state logs a warning and writes nothing.
        string key = null;
        switch (data.state)
        {
            case TournamentState.TOURNAMENT_QUALIFIED:
                key = "last_qualified_tournament_id";
                break;

            case TournamentState.TOURNAMENT_ACTIVE:
                key = "last_active_tournament_id";
                break;
        }

        if (!string.IsNullOrEmpty(key))
        {
            // The uint id is cast to int, so ids above int.MaxValue are stored as negative values.
            PlayerPrefs.SetInt(key, (int)data.tournamentId);
            PlayerPrefs.Save();
        }
        else
        {
            Zalvazo.Debug.LogWarning("Cannot write tournament state to player prefs");
        }
    }

    /// <summary>
    /// Matches StandardView except for the message keys; both set text and post a voice event for
    /// the qualified and active states.
    /// </summary>
    [System.Serializable]
    private class EliteView
    {
        [SerializeField] GameObject Parent = null;
        [SerializeField] UILabel Title = null;
        [SerializeField] UILabel Message = null;

        public void SetActive(bool active)
        {
            Parent.SetActive(active);
        }

        public void Refresh(GuildTournamentData.Status data)
        {
            // Other states change no text and play no voice event.
            switch (data.state)
            {
                case TournamentState.TOURNAMENT_QUALIFIED:
                    Title.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_TITLE_QUALIFIED"];
                    Message.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_MESSAGE_QUALIFIED_ELITE"];
                    AudioController.PostEvent(AudioController.Voice.TournamentQualify);
                    break;

                case TournamentState.TOURNAMENT_ACTIVE:
                    Title.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_TITLE_ACTIVE"];
                    Message.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_MESSAGE_ACTIVE_ELITE"];
                    AudioController.PostEvent(AudioController.Voice.TournamentStart);
                    break;
            }
        }
    }

    [System.Serializable]
    private class StandardView
    {
        [SerializeField] GameObject Parent = null;
        [SerializeField] UILabel Title = null;
        [SerializeField] UILabel Message = null;

        public void SetActive(bool active)
        {
            Parent.SetActive(active);
        }

        public void Refresh(GuildTournamentData.Status data)
        {
            switch (data.state)
            {
                case TournamentState.TOURNAMENT_QUALIFIED:
                    Title.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_TITLE_QUALIFIED"];
                    Message.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_MESSAGE_QUALIFIED_STANDARD"];
                    AudioController.PostEvent(AudioController.Voice.TournamentQualify);
                    break;

                case TournamentState.TOURNAMENT_ACTIVE:
                    Title.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_TITLE_ACTIVE"];
                    Message.text = StringTables.Tournament["GUILD_TOURNAMENT_QUALIFIED_MESSAGE_ACTIVE_STANDARD"];
                    AudioController.PostEvent(AudioController.Voice.TournamentStart);
                    break;
            }
        }
    }
}
