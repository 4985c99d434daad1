/*
 * Routes deep links into the game's UI. The link is not taken from the argument of OnDeepLink but
 * from a PlayerPrefs entry, and it is handled only once ShouldWait returns false, either from a
 * polling coroutine or from the loading-screen transition-out event. ProcessLink reduces the
 * stored URI to its path, queues it on ActionQueue and deletes the entry. DeepLinkAction splits
 * the path into a type segment and a remainder. OpenScreen then walks the remainder segment by
 * segment, calling BuildUIController to open the shop, guild, leaderboard, raid and other windows,
 * with helper methods for nested sub-screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Newtonsoft.Json;

public class DeepLinkingController : MonoSingleton<DeepLinkingController>
{
	private const string DEEP_LINK_PREFS_KEY = "DeepLink";
	/// <summary>
	/// True while a WaitToProcessLink coroutine is pending; OnDeepLink starts no new coroutine
	/// while it is set, and the coroutine clears it after ProcessLink.
	/// </summary>
	private bool m_waitingToProcessLink;

	public DeepLinkingController()
	{
		;
	}

	/// <summary>
	/// Subscribes first so a later transition-out reaches OnLoadingScreenTransitionOut; when the
	/// loading screen state equals its default value, a polling coroutine is also started straight
	/// away.
	/// </summary>
	void Awake()
	{
		RegisterForEvents(true);
		if (LoadingScreen.GetState() == default(LoadingScreen.State))
		{
			m_waitingToProcessLink = true;
			StartCoroutine(WaitToProcessLink());
		}
	}

	/// <summary>
	/// Unsubscribes from the static LoadingScreen event so it stops calling back into a destroyed
	/// controller.
	/// </summary>
	void OnDestroy()
	{
		RegisterForEvents(false);
	}
	
	void RegisterForEvents(bool register)
	{
		if ( register )
			LoadingScreen.OnTransitionOut += OnLoadingScreenTransitionOut;
		else
			LoadingScreen.OnTransitionOut -= OnLoadingScreenTransitionOut;
	}

	/// <summary>
	/// Handles the stored link at once when ShouldWait is already false.
	/// </summary>
	void OnLoadingScreenTransitionOut()
	{
		if (!ShouldWait())
		{
			ProcessLink();
		}
		else
		{
			m_waitingToProcessLink = true;		// set to true so any deep links received after the first one are dropped.
			StartCoroutine(WaitToProcessLink());// also wait to process the link, this is in case the player is really slow at
		}										// clicking on the screen after the loading screen has transitiond out
	}

	public void OnDeepLink(string uriNotUsed)
	{
		// We don't trust the URI the unity gives us. We will trust what's in the prefs instead, because apparently
		// there's a bug in Android somewhere that is overriding the intent value and not the onNewIntent() value.
		if (m_waitingToProcessLink == false)
		{
			// Only the first call while idle starts a wait and later calls are ignored, but the
			// coroutine reads PlayerPrefs only at its end, so it handles whatever link is stored
			// by then.
			m_waitingToProcessLink = true;

			StartCoroutine(WaitToProcessLink());
		}
	}

	/// <summary>
	/// Traced through OpenScreen: "store" opens the shop, then OpenSpecificShopScreen gets
	/// "boosts/boost_combo", shows the boosts shop and clicks the button named "boost_combo".
	/// Unlike a received link, this runs straight away, without the ShouldWait check or
	/// ActionQueue.
	/// </summary>
	public void OpenDKPremiumStore()
	{
		OpenScreen("store/boosts/boost_combo");
	}

	/// <summary>
	/// Polls ShouldWait every 0.25 s, then waits a further 0.5 s after it turns false, so a link is
	/// handled at least half a second after the checks pass.
	/// </summary>
	IEnumerator WaitToProcessLink()
	{
		while(ShouldWait())
		{
			yield return new WaitForSeconds(0.25f);
		}

		yield return new WaitForSeconds(0.5f);

		ProcessLink();

		m_waitingToProcessLink = false;
	}

	/// <summary>
	/// Hands the stored URI's path to the queue, then deletes the prefs entry, including when it
	/// was empty.
	/// </summary>
	void ProcessLink()
	{
		string uriString = PlayerPrefs.GetString(DEEP_LINK_PREFS_KEY);

		if (!string.IsNullOrEmpty(uriString))
		{
			ProcessDeepLink(GetPayload(uriString));
		}

		RemoveLinkFromPrefs();
	}

	/// <summary>
	/// True while any of three conditions holds: BuildUIController has not Started, there is no
	/// CameraController instance, or the "saw_eula" key is absent from PlayerPrefs.
	/// </summary>
	bool ShouldWait()
	{
		bool hasNotSeenEula = !PlayerPrefs.HasKey( "saw_eula" );
		return !MonoSingleton<BuildUIController>.Instance.Started || CameraController.Instance == null || hasNotSeenEula;
	}

	void RemoveLinkFromPrefs()
	{
		PlayerPrefs.DeleteKey(DEEP_LINK_PREFS_KEY);
		// Save writes the deletion to storage now rather than on application quit.
		PlayerPrefs.Save();
	}

    static string GetPayload( string uriString )
	{
		Uri uri = new Uri(uriString);
		return uri.AbsolutePath;
	}

    /// <summary>
    /// Null or empty paths are ignored. By default the action is queued on ActionQueue at
    /// DeepLinking priority, and the queued delegate returns true whatever DeepLinkAction returns;
    /// immediate runs it on the spot instead.
    /// </summary>
    public void ProcessDeepLink( string url, bool immediate = false )
    {
        if ( string.IsNullOrEmpty(url) )
            return;

        if (immediate)
        {
            DeepLinkAction(url);
        }
        else
        {
            ActionQueue.QueueAction(delegate() { DeepLinkAction(url); return true; }, ActionQueue.Priority.DeepLinking);
        }
    }

	bool DeepLinkAction(string url)
	{
		// Make sure we have path parameters
		string[] pathParams = url.Split('/');
		// For "/view/store/gems" the split gives "", "view", "store", "gems"; a path with no slash
		// splits into a single element and is rejected here.
		if (pathParams.Length < 2)
		{
			return false; // no params
		}

		// Index 1 holds the type because the path is expected to begin with a slash, which leaves
		// an empty element at index 0.
		string type = pathParams[1];
		// Offset of type plus two skips the leading slash and the slash after the type, so
		// "/view/store/gems" yields "store/gems". A bare "/view" does nothing, because "view" plus
		// two is longer than the string.
		if (url.Length < type.Length + 2)
		{
			return false;
		}
		string path = url.Substring(type.Length + 2);
		// Unmatched types fall through the switch and the method still returns true.
		switch(type)
		{
			case "view":		OpenScreen(path);				break;
			case "grant":		Grant(path);					break;
		}

		return true;
	}

    /// <summary>
    /// Walks the segments left to right, acting on each known name and ignoring unknown ones. count
    /// is the 1-based position of the current segment, so count &lt; parts.Length means another
    /// segment follows. For "store", "guilds" and "leaderboard" that remainder goes to a sub-screen
    /// helper and the loop stops. Segments such as "summon" or "quest" let the loop continue, so
    /// "summon/quest" opens both.
    /// </summary>
    void OpenScreen( string pathToScreen )
    {
        List<Building> buildings = null;

        string[] parts = pathToScreen.Split('/');
        int count = 0;
        foreach ( string part in parts )
        {
            ++count;
            if ( part == string.Empty || part == "view" )
                continue;

            if ( part == "store" )
            {
                BuildUIController.OpenShopClicked();

                if ( count < parts.Length )
                {
                    // Substring removes the current segment and one slash, counted from the start
                    // of pathToScreen, so it yields the remainder when this segment comes first:
                    // "store/gems" yields "gems".
                    OpenSpecificShopScreen( pathToScreen.Substring(part.Length + 1) );
                    break;
                }
            }
            else if ( part == "spell-book" )
            {
                // The library, training room and guild windows open only when the layout has at
                // least one building of the matching type; otherwise the segment is skipped.
                buildings = GameManager.Layout.GetAllBuildingsOfType( "library" );
                if ( buildings != null && buildings.Count > 0 )
                {
                    BuildUIController.OpenLibraryClicked();
                }
            }
            else if ( part == "summon" )
            {
                BuildUIController.OpenSummonClicked();
            }
            else if ( part == "training-room" )
            {
                buildings = GameManager.Layout.GetAllBuildingsOfType( "training_room" );
                if ( buildings != null && buildings.Count > 0 )
                {
                    BuildUIController.OpenTrainingRoomClicked();
                }
            }
            else if ( part == "guilds" )
            {
                buildings = GameManager.Layout.GetAllBuildingsOfType( "guild_lair" );
                if ( buildings != null && buildings.Count > 0 )
                {
                    BuildUIController.OpenGuildClicked();

                    if ( count < parts.Length )
                    {
                        OpenSpecificGuildScreen( pathToScreen.Substring(part.Length + 1) );
                        break;
                    }
                }
            }
            else if ( part == "leaderboard" )
            {
                BuildUIController.OpenLeaderboardClicked();

                if ( count < parts.Length )
                {
                    OpenSpecificLeaderboardScreen( pathToScreen.Substring(part.Length + 1) );
                    break;
                }
            }
            else if ( part == "raid-menu" )
            {
                bool openCampaign = false;
                if ( count < parts.Length )
                {
                    // count is already one past the current index, so parts[count] is the segment
                    // after "raid-menu"; "raid-menu/campaign" opens the campaign view.
                    if ( parts[count] == "campaign" )
                    {
                        openCampaign = true;
                    }
                }

                OpenRaidScreen( openCampaign );
                // The loop always ends here, so segments after the raid menu are not processed.
                break;
            }
            else if (part == "league")
            {
                // The league and tournament views both need a current player with a league; each
                // opens the leaderboard first and then switches its view.
                if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.league != null)
                {
                    BuildUIController.OpenLeaderboardClicked();
                    BuildUIController.ShowLeagueOfEvilView();
                }
            }
            else if (part == "tournament")
            {
                if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.league != null)
                {
                    BuildUIController.OpenLeaderboardClicked();
                    BuildUIController.ShowTournamentView();
                }
            }
            else if (part == "quest")
            {
                BuildUIController.OpenQuestClicked();
            }
            else if (part == "challenge")
            {
                BuildUIController.OpenChallengeClicked();
            }
            else if (part == "notifications")
            {
                BuildUIController.OpenNotificationsClicked();
            }
            else if (part == "quick-upgrade")
            {
                BuildUIController.OpenAvailableUpgradesClicked();
            }
        }
    }

    /// <summary>
    /// Picks the shop tab from the first segment; with a single segment, screenType is the whole
    /// string, which equals that segment. An optional second segment names an item, matched against
    /// ItemData.Name of the active view's buttons after the tab is shown. Unknown tab names leave
    /// the shop as OpenShopClicked left it.
    /// </summary>
    private void OpenSpecificShopScreen( string pathToScreen )
    {
        ShopWindow shopWindow = MonoSingleton<BuildUIController>.Instance.Shop.GetComponent<ShopWindow>();

        string[] parts = pathToScreen.Split('/');
        string screenType = (parts.Length > 1) ? parts[0] : pathToScreen;

        switch ( screenType )
        {
            case "rooms":
                shopWindow.ShowRoomsShop();
                if ( parts.Length > 1 )
                {
                    string itemName = parts[1];
                    foreach ( ShopItemButton button in shopWindow.ActiveView.Buttons )
                    {
                        if ( button.ItemData.Name == itemName )
                        {
                            // The info panel is opened half a second later from a coroutine, not
                            // directly.
                            StartCoroutine(ShowRoomInfo(button));
                            break;  // need to break here as the enumerator gets put in a bad state below
                        }
                    }
                }
                break;
            case "gems":
                shopWindow.ShowGemShop();
                break;
            case "resources":
                shopWindow.ShowResourceShop();
                break;
            case "imps":
                shopWindow.ShowImpShop();
                break;
            case "traps":
                shopWindow.ShowTrapShop();
                break;
            case "boosts":
                shopWindow.ShowBoostsShop();
                if ( parts.Length > 1 )
                {
                    // Every boost button with a matching name gets a click, because the loop does
                    // not stop at the first match.
                    foreach ( ShopItemButton button in shopWindow.ActiveView.Buttons )
                    {
                        if ( button.ItemData.Name == parts[1] )
                        {
                            button.OnButtonClick();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Waits 0.5 s, fetches the ShopWindow again, and opens the item info for the button found
    /// earlier.
    /// </summary>
    private IEnumerator ShowRoomInfo( ShopItemButton button )
    {
        yield return new WaitForSeconds(0.5f);

        ShopWindow shopWindow = MonoSingleton<BuildUIController>.Instance.Shop.GetComponent<ShopWindow>();
        shopWindow.ShopView_ItemInfoClicked(button);
    }

    /// <summary>
    /// Maps the first segment to a guild window tab; names not listed leave the guild window as
    /// opened.
    /// </summary>
    private void OpenSpecificGuildScreen( string pathToScreen )
    {
        string[] parts = pathToScreen.Split('/');
        string screenType = (parts.Length > 1) ? parts[0] : pathToScreen;

        switch ( screenType )
        {
            case "roster":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.ROSTER );
                break;
            case "search":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.SEARCH );
                break;
            case "chat":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.CHAT );
                break;
            case "settings":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.SETTINGS );
                break;
            case "notifications":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.NOTIFICATIONS );
                break;
            case "donate_troops":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.DONATE_TROOPS );
                break;
            case "achievements":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.ACHIEVEMENTS );
                break;
            case "perks":
                BuildUIController.ShowGuildWindowView( GuildWindow.SelectorButtonType.PERKS );
                break;
        }
    }

    /// <summary>
    /// Only "friends" is recognised; any other sub-screen leaves the leaderboard as opened.
    /// </summary>
    private void OpenSpecificLeaderboardScreen( string pathToScreen )
    {
        string[] parts = pathToScreen.Split('/');
        string screenType = (parts.Length > 1) ? parts[0] : pathToScreen;

        switch ( screenType )
        {
            case "friends":
                BuildUIController.ShowFriendsView();
                break;
        }
    }

    /// <summary>
    /// Opens the raid window before looking up its RaidSelectScreen child; the campaign view is
    /// shown only when requested.
    /// </summary>
    private void OpenRaidScreen( bool openCampaign )
    {
        BuildUIController.OpenRaidClicked();
        RaidSelectScreen raidSelectScreen = MonoSingleton<BuildUIController>.Instance.RaidWindow.GetComponentInChildren<RaidSelectScreen>();
        if ( openCampaign )
        {
            raidSelectScreen.OnShowCampaign();
        }
    }

	void Grant(string url)
	{
	}
}
