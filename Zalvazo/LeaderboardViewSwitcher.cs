/*
 * Switches between the guild and player leaderboard views by comparing a tab's label text with
 * localized titles and highlighting the tab whose text matches. The first enable, or the first one
 * after ResetActiveView, opens the guild view; later enables reactivate whichever view was last
 * shown.
 */
using System.Linq;
using UnityEngine;


public class LeaderboardViewSwitcher : MonoBehaviour
{
    private const string c_GUILD_LEADERBOARD_KEY = "LEADERBOARD_GUILD_TITLE";
    private const string c_PLAYER_LEADERBOARD_KEY = "LEADERBOARD_PLAYER_TITLE";
    
    public GameObject GuildLeaderboardView;
	public GameObject PlayerLeaderboardView;

    public LeaderboardViewSelector[] Selectors;

    private GameObject m_ActiveView = null;

    private void OnEnable()
    {
        if(m_ActiveView != null)
        {
            m_ActiveView.SetActive(true);
        }
        else
        {
            OnSelectionChange(StringTables.Ui[c_GUILD_LEADERBOARD_KEY]);
        }
    }

    /// <summary>
    /// Makes the next OnEnable fall back to the guild view.
    /// </summary>
    public void ResetActiveView()
    {
        m_ActiveView = null;
    }

    public void OnViewSelectorClick(GameObject selectorObj)
	{
		LeaderboardViewSelector selector = selectorObj.GetComponent<LeaderboardViewSelector>();
        if (selector != null)
		{
            OnSelectionChange(selector.ViewLabel.text);
		}
	}

    private void OnSelectionChange(string selection)
    {
        if (string.IsNullOrEmpty(selection)) return;

        foreach (LeaderboardViewSelector selector in Selectors)
        {
            if (selector != null)
            {
                if (selection == selector.ViewLabel.text)
                {
                    selector.Select();
                }
                else
                {
                    selector.Deselect();
                }
            }
        }

        // Choosing one view deactivates the other; the chosen view is activated after the branch.
        if (selection == StringTables.Ui[c_PLAYER_LEADERBOARD_KEY])
        {
            GuildLeaderboardView.SetActive(false);
            m_ActiveView = PlayerLeaderboardView;
        }
        else if (selection == StringTables.Ui[c_GUILD_LEADERBOARD_KEY])
        {
            PlayerLeaderboardView.SetActive(false);
            m_ActiveView = GuildLeaderboardView;
        }

        m_ActiveView.SetActive(true);
    }
}
