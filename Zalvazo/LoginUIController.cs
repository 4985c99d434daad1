/*
 * Runs post-login popup checks for the social incentive offer and its gem reward, and enables the
 * league badge when the player's league changed. The checks are queued on ActionQueue as
 * Func<bool> steps; a step returns false exactly when it has queued a dialog whose buttons and
 * close callback call ActionQueue.CallNextAction, and true otherwise. Start keeps only the
 * singleton alive across scene loads, runs the incentive check and hooks the player-data and
 * loading-screen-hide events, which OnDestroy unhooks. The reward flag is read when the queued
 * step runs, not when it is set.
 */
using UnityEngine;

// On launching app, after logging in, check for any UI popup reactions
public class LoginUIController : MonoSingleton<LoginUIController>
{
	/// <summary>
	/// Set by the first incentive step that finds a player, so later incentive steps on this
	/// instance return true without counting another attempt.
	/// </summary>
	private bool m_didAttemptToShow = false;
	private bool m_shouldShowReward = false;

	public static void SetShouldShowReward(bool value)
	{
		if (Instance != null) 
		{
			Instance.m_shouldShowReward = value;
		}
	}

	public static void CheckShowSocialIncentiveReward()
	{
		if (Instance == null) { return; }

		System.Func<bool> action = () =>
		{
			if (Instance == null) { return false; }

			if (Instance.m_shouldShowReward && GameManager.CurrentPlayer != null)
			{
				Instance.ShowSocialIncentiveFreeGemsRewardPrompt();
				// Gems are granted as soon as the step runs, and the flag is then cleared so a
				// later reward check does not grant them again.
				GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, GameManager.CoreData.social_incentive_gem_rewards, "social_incentive_grant.");
				SetShouldShowReward(false);	//reward has been shown
				return false;
			}

			return true;
		};

		ActionQueue.QueueAction(action);

		// Queued behind the reward step, so both checks are pending at once.
		CheckShowSocialIncentive();
	}

	public static void CheckShowSocialIncentive()
	{
		if (Instance == null) { return; }

		System.Func<bool> action = () =>
		{
			if (Instance == null) { return false; }
			if (Instance.m_didAttemptToShow) { return true; }
			if (GameManager.CurrentPlayer == null) { return true; }

			bool didShow = false;

			int timesAttempted = PlayerPrefs.GetInt("social_incentive_times_attempted", 0);
			// The saved counter makes every Nth attempt valid, with N the
			// social_incentive_login_count; for N = 3, saved values 0, 1, 2 give valid, not valid,
			// not valid, and at 3 it is valid again, reset to 0 and saved as 1. The counter
			// advances even when the other conditions block the prompt.
			bool isValidAttemptTime = timesAttempted % GameManager.CoreData.social_incentive_login_count == 0;
			if (isValidAttemptTime)
			{
				timesAttempted = 0;
			}

			// show once every x logins after completing the tutorial if the current user id is not authenticated by game center
			if (isValidAttemptTime && GameManager.CurrentPlayer.saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_COMPLETE
				&& !GameManager.CurrentPlayer.granted_social_incentive && !SocialController.Instance.GC_IsUserAuthenticated())
				
			{
				Instance.ShowSocialIncentiveFreeGemsPrompt();
				didShow = true;
			}

			timesAttempted++;
			PlayerPrefs.SetInt("social_incentive_times_attempted", timesAttempted);

			Instance.m_didAttemptToShow = true;

			return !didShow;
		};

		ActionQueue.QueueAction(action);
	}

	public static void CheckBadgeLeague ()
	{
		// badge league
		if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.league != null)
		{
			// A promotion or a demotion is enough to enable the badge.
			if (GameManager.CurrentPlayer.league.was_promoted || GameManager.CurrentPlayer.league.was_demoted)
			{
				BadgeController.EnableBadge("league_of_evil");
			}
		}
	}

	void Start()
	{
		// Extra copies switch themselves off before subscribing, so only the singleton receives
		// events.
		if (this != Instance)
		{
			gameObject.SetActive(false);
			return;
		}

		DontDestroyOnLoad(this);

		CheckShowSocialIncentive();

		ClientNet.OnPlayerReceived += ClientNet_OnPlayerDataReceived;
		// Called once with the current player so that data received before this subscription still
		// gets its badge check.
		ClientNet_OnPlayerDataReceived(GameManager.CurrentPlayer);

		LoadingScreen.OnHide += LoadingScreen_OnHide;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			ClientNet.OnPlayerReceived -= ClientNet_OnPlayerDataReceived;
			LoadingScreen.OnHide -= LoadingScreen_OnHide;
		}
	}

	private void ShowSocialIncentiveFreeGemsPrompt()
	{
		System.Action okClicked = () =>
		{
			// Android/GC, Kindle/Amazon
			// still need to re-authenicate b/c this is not in the first logging in from startup
			SocialController.Instance.ReauthenticateAndroidPlatformServices();
			// Continues the queue after starting re-authentication, as the ignore button and the
			// close callback also do.
			ActionQueue.CallNextAction();
		};

		string dialogText = SocialController.isDeviceAmazon() ? 
			"DIALOG_SOCIAL_INCENTIVE_GEMS_GAME_CIRCLE_TEXT" : "DIALOG_SOCIAL_INCENTIVE_GEMS_ANDROID_TEXT";

		DialogWindow.QueueModal
		(
			StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_GEMS_TITLE"],
			StringTables.Ui[dialogText, GameManager.CoreData.social_incentive_gem_rewards],
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_CONNECT_BUTTON"], okClicked, null, DialogWindow.Instance.GameCenterImage),
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_IGNORE_BUTTON"], ActionQueue.CallNextAction, null, string.Empty),
			DialogWindow.Instance.GemCornerImage,
			false,
			ActionQueue.CallNextAction
		);

		// set the reauthenticate to force if it came from reauthentication
		// pausing app would nullify the op and end up start a new one not forcing it
		SocialController.Instance.ForceReauthenicateOnResume();
	}

	private void ShowSocialIncentiveFreeGemsRewardPrompt()
	{
		string dialogText = SocialController.isDeviceAmazon() ? 
			"DIALOG_SOCIAL_INCENTIVE_GEMS_REWARDS_GAME_CIRCLE_TEXT" : "DIALOG_SOCIAL_INCENTIVE_GEMS_REWARDS_ANDROID_TEXT";

		DialogWindow.QueueModal
		(
			StringTables.Ui["DIALOG_SOCIAL_INCENTIVE_GEMS_TITLE"],
			StringTables.Ui[dialogText, GameManager.CoreData.social_incentive_gem_rewards],
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], ActionQueue.CallNextAction, null, string.Empty),
			null,
			DialogWindow.Instance.GemCornerImage,
			false,
			ActionQueue.CallNextAction
		);
	}

	private void ClientNet_OnPlayerDataReceived(PlayerData player)
	{
		// The parameter is not used; the check reads GameManager.CurrentPlayer.
		if (GameManager.CurrentPlayer != null)
		{
			CheckBadgeLeague();
		}
	}

	void LoadingScreen_OnHide ()
	{
		if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.league != null)
		{
			// Saves the league id and rank each time the loading screen hides, if a player with
			// league data exists.
			LeagueData.SaveLeagueAndRank(GameManager.CurrentPlayer.league.league_id, GameManager.CurrentPlayer.league.rank);
		}
	}
}
