/*
 * Full-screen leaderboard window with category tabs for the leaderboard, guild tournament, league
 * and friends list views. Every selection, from a tab click or a Show method, goes through
 * OnSelectionChange. It compares the text with localized titles from several string tables,
 * highlights matching tabs, hides the other views, logs telemetry and activates the chosen view.
 * Opening the window always shows the league view, and closing it resets the nested player/guild
 * switcher so the next visit starts on the guild board.
 */
using System.Linq;
using UnityEngine;


public class LeaderboardWindow : FullScreenUIWindow
{
    private const string c_LEADERBOARD_KEY = "LEADERBOARD_TITLE";
    private const string c_GUILD_TOURNAMENT_LEADERBOARD_KEY = "LEADERBOARD_GUILD_TOURNAMENT_TITLE";
    private const string c_LEAGUE_OF_EVIL_KEY = "LEAGUE_DROPDOWN_TITLE";
    private const string c_FRIENDS_LIST_KEY = "FRIENDS_LIST_TITLE";

    public GameObject LeaderboardView = null;
    public GameObject GuildTournamentView = null;
    public GameObject LeagueOfEvilView = null;
    public GuildWindowFriendsView FriendsListView;

    public GameObject CenterTextParent;
    public UILabel CenterText;

    public LeaderboardCategorySelector[] Selectors = null;

    private GameObject m_ActiveView = null;

    protected override void DoEnable()
    {
        OnSelectionChange(StringTables.League[c_LEAGUE_OF_EVIL_KEY]);
    }

    protected override void DoDisable()
    {
        if (LeaderboardView != null)
        {
            LeaderboardViewSwitcher viewSwitcher = LeaderboardView.GetComponent<LeaderboardViewSwitcher>();
            if (viewSwitcher != null)
            {
                viewSwitcher.ResetActiveView();
            }
        }
    }

    private void OnBackButtonClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    /// <summary>
    /// Opening or closing the tab list clears any row selection on the active leaderboard and hides
    /// the center text.
    /// </summary>
    private void OnSelectorListClicked(bool open)
    {
        LeaderboardController leaderboard = GetActiveLeaderboard();
        if (leaderboard != null)
        {
            leaderboard.DeselectItems();
        }

        CenterTextParent.SetActive(false);
    }

    public void OnSelectorClick(GameObject selectorObj)
	{
		LeaderboardCategorySelector selector = selectorObj.GetComponent<LeaderboardCategorySelector>();
        if (selector != null)
		{
            OnSelectionChange(selector.Label.text);
		}
	}

    /// <summary>
    /// Null or empty text is ignored. Text that matches no title still updates tab highlighting and
    /// hides the center text, but keeps and reactivates the previous active view.
    /// </summary>
    private void OnSelectionChange(string selection)
    {
        if (string.IsNullOrEmpty(selection)) return;

        TelemetryManager.LogWindowDisplayed("Leaderboard", selection, string.Empty);

        foreach (LeaderboardCategorySelector selector in Selectors)
        {
            if (selector != null)
            {
                if (selection == selector.Label.text)
                {
                    selector.Select();
                }
                else
                {
                    selector.Deselect();
                }
            }
        }

        if (selection == StringTables.Ui[c_LEADERBOARD_KEY])
        {
            GuildTournamentView.SetActive(false);
			LeagueOfEvilView.SetActive(false);
            // The friends view is hidden and shown through its own Hide and Show rather than only
            // SetActive.
            FriendsListView.Hide();
            m_ActiveView = LeaderboardView;
        }
        else if (selection == StringTables.Ui[c_GUILD_TOURNAMENT_LEADERBOARD_KEY])
        {
            LeaderboardView.SetActive(false);
			LeagueOfEvilView.SetActive(false);
            FriendsListView.Hide();
            m_ActiveView = GuildTournamentView;
        }
        else if (selection == StringTables.League[c_LEAGUE_OF_EVIL_KEY])
        {
            LeaderboardView.SetActive(false);
			// Selecting the league view also starts its hint sequence and clears its badge if the
			// badge is enabled.
			TutorialController.StartLeagueHintSequence();
            GuildTournamentView.SetActive(false);
            FriendsListView.Hide();

			if (BadgeController.IsBadgeEnabled(Badge.BadgeId.LEAGUE_OF_EVIL))
			{
				BadgeController.DisableBadge(Badge.BadgeId.LEAGUE_OF_EVIL);
			}
            
            m_ActiveView = LeagueOfEvilView;
        }
        else if (selection == StringTables.Guild[c_FRIENDS_LIST_KEY])
        {
            LeaderboardView.SetActive(false);
            GuildTournamentView.SetActive(false);
            LeagueOfEvilView.SetActive(false);
            m_ActiveView = FriendsListView.gameObject;
            FriendsListView.Show();
        }

        CenterTextParent.SetActive(false);

        if (m_ActiveView != null)
        {
            m_ActiveView.SetActive(true);
        }
    }

    public void ShowFriends()
    {
        OnSelectionChange(StringTables.Guild[c_FRIENDS_LIST_KEY]);
    }

    public void ShowLeagueOfEvil()
    {
        OnSelectionChange(StringTables.League[c_LEAGUE_OF_EVIL_KEY]);
    }

    public void ShowTournament()
    {
        OnSelectionChange(StringTables.Ui[c_GUILD_TOURNAMENT_LEADERBOARD_KEY]);
    }

    /// <summary>
    /// Searches the active view's children, so it returns null when that view holds no active
    /// leaderboard controller.
    /// </summary>
    private LeaderboardController GetActiveLeaderboard()
    {
        if (m_ActiveView != null)
        {
            return m_ActiveView.GetComponentInChildren<LeaderboardController>();
        }

        return null;
    }
}
