/*
 * Drives the home screen's window flow as a single state machine. Button handlers call public
 * static entry points on the singleton instance. These route to private Handle methods, most of
 * which call SetState. SetState runs EndState for the old state, stores the new one, runs
 * BeginState, then raises StateChanged. BeginState and EndState toggle window objects, the
 * overlay, quality updates, multi-touch and back-key callbacks. Achievement and unlock popups are
 * queued on ActionQueue, replay and defense-raid requests use one-shot ClientNet handlers, and a
 * lazily created confirm/cancel button pair keeps its placement callbacks in fields until one of
 * them fires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using dkprotocol;


/// <summary>
/// Most static entry points dereference the singleton Instance without a null check, so they need
/// the controller to be alive. The exceptions are CurrentState, LastRaidState,
/// NoNeedToPushCloseRaidWindowCallback and CheckDisableGuildWindow. The class implements
/// IInputListener only so that the start of a touch can cancel pending placement buttons.
/// </summary>
public class BuildUIController : MonoSingleton<BuildUIController>, IInputListener
{
	/// <summary>
	/// m_state holds exactly one of these values. Null hides the HUD, and Initial is the plain home
	/// HUD. Most other values stand for one window, which BeginState opens and EndState closes. A
	/// value with no case in those switches only updates m_state and fires StateChanged.
	/// </summary>
	public enum State
	{
		Null,
		Initial,
		Raid,
		PendingMatch,
		Shop,
		UnitInfo,
		Library,
		Menu,
		Quit,
		TrainingRoom,
		Summon,
		Guild,
		Boosts,
		Immortals,
		Upgrade,
		Leaderboard,
		Rearm,
		WithdrawTroops,
		Quest,
		Notifications,
		AvailableUpgrades,
		RateApp,
		WhatsNew,
		SlotMachine,
		Bolster
	}
	
	/// <summary>
	/// Records which screen a raid flow started from. When the Immortals or Summon window closes,
	/// it returns to Guild, Leaderboard or the Menu replay window. The value is then reset to NONE.
	/// RAID has no case of its own and falls into the default branch, which reopens the Raid
	/// window.
	/// </summary>
	public enum RaidState {
		NONE,
		RAID,
		GUILD,
		LEADERBOARD,
		REPLAY
	}
	
	/// <summary>
	/// These window roots are assigned on the component. Activate calls SetActive on them directly,
	/// so a missing reference throws when its state is entered or left.
	/// </summary>
	public GameObject	HUD;
	public GameObject	RaidWindow;
	public GameObject	Shop;
	public GameObject	ScreenGradient;
	public GameObject	LibraryWindow;
	public GameObject	UnitInfo;
	public GameObject	UnitInfoWindow;
	public GameObject	TrainingRoomWindow;
	public GameObject	FullscreenOverlay;
	public GameObject	SummonWindow;
	public GameObject RateMyAppWindow;
	public GameObject ImmortalsWindow;
	public GameObject DigInfo;
	public GameObject PurchaseBoostDialog;
	public GameObject GuildWindow;
	public GameObject UnlocksWindow;
	public GameObject AchievementUnlockedWindow;
    public GameObject               UpgradeWindow;
	public GameObject LeaderboardWindow;
	public GameObject				RearmWindow;
	public GameObject				WithdrawTroopsWindow;
	/// <summary>
	/// BeginState(WithdrawTroops) calls ShowDialog on this component and EndState calls HideDialog,
	/// alongside toggling WithdrawTroopsWindow.
	/// </summary>
	public GuildWindowWithdrawTroopsDialog WithdrawTroopsDialog;
	public GameObject               QuestWindow;
	public GameObject				NotificationsWindow;
	public GameObject				AvailableUpgradesWindow;
	public GameObject				ChallengeWindow;
    public GameObject               SlotMachineWindow;
    public GameObject               BolsterWindow;

	/// <summary>
	/// UpdateButtons shows or hides these buttons once in Start. GuildButton is also refreshed each
	/// time GuildController raises GuildDataReceived.
	/// </summary>
	public GameObject GuildButton;
	public GameObject SummonButton;
	public GameObject LeaderboardButton;
	public GameObject NotificationsButton;

	public Transform ExperienceMeter;
	public Transform GoldMeter;
	public Transform StoneMeter;
	public Transform GemsMeter;
	public Transform ImpsMeter;
	/// <summary>
	/// RepositionInfoButtons uses the bounds of RaidButton and ShopButton, measured relative to the
	/// HUD, as the left and right limits for the info button strip.
	/// </summary>
	public Transform	RaidButton;
	public Transform ShopButton;
	public Transform ManaMeter;
	public Transform StatsMeter;

	private RaidState m_raidState = RaidState.NONE;

	/// <summary>
	/// Created from Resources on first use and set back to null by DeactivateConfirmButtons, so the
	/// next placement loads a new instance.
	/// </summary>
	private GameObject	m_confirmCancelButtons;
	/// <summary>
	/// These hold the confirm and cancel actions of the placement currently on screen. Both are
	/// cleared after either button fires, so each pair runs at most one of its actions.
	/// </summary>
	private System.Action	m_confirmFunc;
	private System.Action	m_cancelFunc;
	
	/// <summary>
	/// Static event raised after BeginState, with the old and new state. It is not raised when
	/// SetState is asked for the state it is already in.
	/// </summary>
	public delegate void StateChangedHandler(State previousState, State newState);
	public static event StateChangedHandler StateChanged;
	
	/// <summary>
	/// Starts at Null, so the first move to Initial runs EndState(Null), which turns the HUD back
	/// on.
	/// </summary>
	private State		m_state = State.Null;
	/// <summary>
	/// Keeps the target player between HandleRevengeClicked and the deferred DoRevenge call; zero
	/// means no revenge target, and DoRevenge does nothing then.
	/// </summary>
	private ulong m_revengeID = 0;
	
	/// <summary>
	/// One-shot flag. When set, the next BeginState(Raid) skips pushing the CloseRaidClicked
	/// back-key callback and resets the flag to false. Later raid entries push it again.
	/// </summary>
	private bool m_noNeedToPushCloseRaidWindowCallback = false;

	/// <summary>
	/// Becomes true only at the end of Start, after events are registered and the buttons are
	/// updated.
	/// </summary>
	public bool Started { get { return m_started; } }
	private bool m_started = false;
	#region Mono

	/// <summary>
	/// The screen gradient is turned on here, before Start, so it is visible even before the first
	/// state change.
	/// </summary>
	private void Awake()
	{
		Activate(ScreenGradient, true);
	}

	/// <summary>
	/// Event registration has to come first, so achievement and loading-screen events raised during
	/// startup reach this controller. Button visibility is then computed from the player and
	/// dungeon data available at this point.
	/// </summary>
	private void Start()
	{
		RegisterForEvents(true);

		// check if we have replays that weren't presented
		ReplayDialogWindow.TryShow();
		
		UpdateButtons();
		m_started = true;
		
		
	}
	
	/// <summary>
	/// BeginState(PendingMatch) hard-disables UI input. Resetting it here means the UI is not left
	/// disabled if the controller is destroyed during that state.
	/// </summary>
	private void OnDestroy()
	{
		RegisterForEvents(false);
		UICamera.State = UICamera.UIState.UI_ENABLED;
	}
	
	/// <summary>
	/// This handler removes itself first, so it runs on only one loading-screen hide. It queues
	/// cached achievements and the hint sequence (at Hints priority) while the ActionQueue is still
	/// blocked, then unblocks it. That way the queued items run according to their priorities.
	/// </summary>
	void LoadingScreen_OnHide()
	{
		LoadingScreen.OnHide -= LoadingScreen_OnHide;

		ProcessCachedAchievements();

		ActionQueue.QueueAction(() => {
			TutorialController.Instance.StartHintSequenceQueue();
			return true;
		}, ActionQueue.Priority.Hints);
		
		ActionQueue.Unblock();
	}
	
	#endregion
	
	#region Properties

	/// <summary>
	/// Returns Null both when there is no instance and when the HUD is hidden, so callers cannot
	/// tell those two cases apart.
	/// </summary>
	public static State CurrentState { get { return (MonoSingleton<BuildUIController>.Instance != null) ? MonoSingleton<BuildUIController>.Instance.m_state : State.Null; } }

	/// <summary>
	/// With no instance the getter reports NONE and the setter is ignored.
	/// </summary>
	public static RaidState LastRaidState
	{
		get { return (MonoSingleton<BuildUIController>.Instance != null) ? MonoSingleton<BuildUIController>.Instance.m_raidState : RaidState.NONE; }
		set { if (MonoSingleton<BuildUIController>.Instance != null) MonoSingleton<BuildUIController>.Instance.m_raidState = value; }
	}
	
	/// <summary>
	/// With no instance the getter reports false and the setter is ignored.
	/// </summary>
	public static bool NoNeedToPushCloseRaidWindowCallback
	{
		get { return (MonoSingleton<BuildUIController>.Instance != null) ? MonoSingleton<BuildUIController>.Instance.m_noNeedToPushCloseRaidWindowCallback : false; }
		set { if (MonoSingleton<BuildUIController>.Instance != null) MonoSingleton<BuildUIController>.Instance.m_noNeedToPushCloseRaidWindowCallback = value; }
	}
	#endregion
	
	#region Public routines
	/// <summary>
	/// Every QuestWindow, including inactive ones, is reset first. Going through Null before
	/// Initial forces a full rebuild, because SetState ignores a request for the current state. For
	/// example, from Shop: EndState(Shop), then BeginState(Null) hides everything, then
	/// EndState(Null) shows the HUD, then BeginState(Initial) runs even if the state was already
	/// Initial.
	/// </summary>
	public static void Reinit()
	{
		QuestWindow[] qw = MonoSingleton<BuildUIController>.Instance.QuestWindow.GetComponentsInChildren<QuestWindow>(true);
		foreach(QuestWindow q in qw)
		{
			q.TriggerReset();
		}

		MonoSingleton<BuildUIController>.Instance.SetState(State.Null);
		MonoSingleton<BuildUIController>.Instance.SetState(State.Initial);
	}

	/// <summary>
	/// Null hides the HUD and the main windows listed in BeginState(Null), and it unblocks the
	/// ActionQueue.
	/// </summary>
	public static void HideHUD()
	{
		MonoSingleton<BuildUIController>.Instance.SetState( State.Null );
	}

	public static void SetStateInitial()
	{
		if( MonoSingleton<BuildUIController>.Instance.m_state != State.Initial )
		{
		    MonoSingleton<BuildUIController>.Instance.SetState( State.Initial );
		}
	}

	public static void OpenAvailableUpgradesClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowAvailableUpgradesWindow( true );
	}
	
	public static void HideAvailableUpgradesClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowAvailableUpgradesWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.UpgradeClose, 0f);
	}
		
	/// <summary>
	/// Open/Close pairs in this region all follow one pattern. They log a window telemetry entry on
	/// open, route to a Handle method that changes state, and post the matching panel sound.
	/// </summary>
	public static void OpenRaidClicked()
	{
		TelemetryManager.LogWindowDisplayed("Raid", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowRaidWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.RaidOpen, 0f);
	}
	
	/// <summary>
	/// All back-key callbacks are cleared before the state change. This happens even when
	/// HandleShowRaidWindow keeps the window open because a match is pending.
	/// </summary>
	public static void CloseRaidClicked()
	{
		BackKeyController.ClearCallbacks();
		MonoSingleton<BuildUIController>.Instance.HandleShowRaidWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.RaidClose, 0f);
	}
	
	/// <summary>
	/// The raid name goes straight into the request. The raid starts later, in
	/// OnDefenseRaidReceived.
	/// </summary>
	public static void FindDefenseRaidClicked(string raidName)
	{
		MonoSingleton<BuildUIController>.Instance.HandleFindDefenseRaid(raidName);
	}
	
	/// <summary>
	/// Entering PendingMatch hard-disables UI input until the state is left.
	/// </summary>
	public static void SetStatePendingMatch()
	{
		MonoSingleton<BuildUIController>.Instance.HandleSetStatePendingMatch();
	}
	
	public static void OpenShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowShopWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.ShopOpen, 0f);
	}
	
	/// <summary>
	/// Also hides the gem store AV through ShopWindow. This runs even when the shop was entered
	/// through one of the tab-specific openers.
	/// </summary>
	public static void CloseShopClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowShopWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.ShopClose, 0f);
		ShopWindow.ShowGemStoreAV(false);
	}
	
	/// <summary>
	/// The gem, resource, imp, boost and trap openers enter the Shop state and then switch to their
	/// tab (see HandleOpenGemShop and the methods after it).
	/// </summary>
	public static void OpenGemShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop","Gems",string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenGemShop();
		AudioController.PostEvent(AudioController.UiPanels.ShopOpen, 0f);
	}
	
	public static void OpenResourceShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop","Resources",string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenResourceShop();
		AudioController.PostEvent(AudioController.UiPanels.ShopOpen, 0f);
	}

	public static void OpenImpShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop","Imps",string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenImpShop();
		AudioController.PostEvent(AudioController.UiPanels.ShopOpen, 0f);
	}
	
	public static void OpenBoostShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop","Boosts",string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenBoostShop();
	}
	
	public static void OpenTrapShopClicked()
	{
		TelemetryManager.LogWindowDisplayed("Shop","Traps",string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenTrapShop();
	}
	
	/// <summary>
	/// The purchase dialog is shown over the current screen without a state change, so it pushes no
	/// back-key callback of its own.
	/// </summary>
	public static void OpenPurchaseBoostDialogClicked(uint boostId)
	{
		MonoSingleton<BuildUIController>.Instance.HandleOpenPurchaseBoostDialog(boostId);
	}

	/// <summary>
	/// A non-null building opens the Upgrade state. CloseUpgradeWindowClicked passes null to return
	/// to Initial.
	/// </summary>
	public static void OpenUpgradeWindowClicked( Building unit )
	{
		MonoSingleton<BuildUIController>.Instance.HandleOpenUpgradeWindow(unit);
		AudioController.PostEvent(AudioController.UiPanels.UpgradePrompt, 0f);
	}
	
	public static void CloseUpgradeWindowClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleOpenUpgradeWindow(null);
		AudioController.PostEvent(AudioController.Ui.OverlayClose, 0f);
	}
	
	public static void OpenLibraryClicked()
	{
		TelemetryManager.LogWindowDisplayed("Library", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowLibraryWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.LibraryOpen, 0f);
	}
	
	public static void CloseLibraryClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowLibraryWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.LibraryClose, 0f);
	}
		
	public static void OpenTrainingRoomClicked()
	{
		TelemetryManager.LogWindowDisplayed("TrainingRoom", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowTrainingRoomWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.TrainingOpen, 0f);
	}
	
	public static void CloseTrainingRoomClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowTrainingRoomWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.TrainingClose, 0f);
	}

	public static void OpenImmortalsClicked()
	{
		TelemetryManager.LogWindowDisplayed("Immortal", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowImmortalsWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.ImmortalOpen, 0f);
	}
	
	public static void CloseImmortalsClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowImmortalsWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.ImmortalClose, 0f);
	}

	public static void OpenWithdrawTroopsClicked()
	{
		if(GameManager.GuildData.IsInGuild())
		{
			MonoSingleton<BuildUIController>.Instance.HandleShowWithdrawTroopsDialog(true);
		}
	}

	/// <summary>
	/// The state must change first so RearmWindow is active. GetComponentInChildren without
	/// includeInactive does not find components on inactive objects, so it would return null before
	/// the window is activated.
	/// </summary>
	public static void OpenRearmWindowClicked(Building building)
	{
		TelemetryManager.LogWindowDisplayed("Rearm", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenRearmWindow();
		AudioController.PostEvent(AudioController.UiPanels.RearmOpen, 0f);
		RearmWindow rearmWindow = MonoSingleton<BuildUIController>.Instance.RearmWindow.GetComponentInChildren<RearmWindow>();
		rearmWindow.SetBuilding(building);
	}

	/// <summary>
	/// Same ordering as OpenRearmWindowClicked, but the window is filled with every building
	/// instead of one.
	/// </summary>
	public static void OpenRearmAllWindowClicked()
	{
		TelemetryManager.LogWindowDisplayed("RearmAll", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleOpenRearmWindow();
		AudioController.PostEvent(AudioController.UiPanels.RearmOpen, 0f);
		RearmWindow rearmWindow = MonoSingleton<BuildUIController>.Instance.RearmWindow.GetComponentInChildren<RearmWindow>();
		rearmWindow.SetAllBuildings();
	}

	public static void CloseRearmWindowClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleCloseRearmWindow();
		AudioController.PostEvent(AudioController.UiPanels.RearmClose, 0f);
	}

	/// <summary>
	/// Does nothing unless the player is in a guild. The guild window is opened only if it is not
	/// already active, which avoids a SetState round trip. The window's component is looked up
	/// afterwards, so the lookup finds it active.
	/// </summary>
	public static void ShowGuildPerksView()
	{
		TelemetryManager.LogWindowDisplayed("GuildPerks", string.Empty, string.Empty);

		if(GameManager.GuildData.IsInGuild())
		{
			if(!MonoSingleton<BuildUIController>.Instance.GuildWindow.activeSelf)
			{
				MonoSingleton<BuildUIController>.Instance.HandleShowGuildWindow(true);
			}

			GuildWindow guildWindow = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponentInChildren<GuildWindow>();
			guildWindow.ShowPerksView();
		}
	}

	/// <summary>
	/// Goes through ShowGuildPerksView, so two telemetry entries are logged, this one and
	/// GuildPerks. The donate dialog is then opened on the perks view.
	/// </summary>
	public static void ShowGuildPerksViewAndDonateDialog()
	{
		TelemetryManager.LogWindowDisplayed("GuildPerksViewAndDonate", string.Empty, string.Empty);

		if(GameManager.GuildData.IsInGuild())
		{
			ShowGuildPerksView();
			GuildWindow guildWindow = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponentInChildren<GuildWindow>();

			guildWindow.PerksView.OnDonateClick();
		}
	}

	/// <summary>
	/// The unit info overlay and the dig info overlay are kept mutually exclusive: showing one
	/// hides the other. A null unit is ignored here; HideUnitInfo is the way to close it. Neither
	/// overlay changes m_state.
	/// </summary>
	public static void ShowUnitInfo( BuildingController unit )
	{
		if( unit != null )
		{
			MonoSingleton<BuildUIController>.Instance.HandleShowUnitInfo( unit );
			HideDigInfo();
		}
	}
	
	public static void HideUnitInfo()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowUnitInfo( null );
	}

	/// <summary>
	/// Unlike ShowUnitInfo, this opens the full UnitInfo state, which hides the HUD and pushes a
	/// back-key callback. A null unit is ignored.
	/// </summary>
	public static void ShowUnitInfoWindow( BuildingController unit )
	{
		if( unit != null )
		{
			MonoSingleton<BuildUIController>.Instance.HandleShowUnitInfoWindow( unit );
		}
	}
	
	public static void HideUnitInfoWindow()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowUnitInfoWindow( null );
	}

	/// <summary>
	/// Mirror of ShowUnitInfo: a non-null job shows dig info and hides unit info.
	/// </summary>
	public static void ShowDigInfo( Job job )
	{
		if( job != null )
		{
			MonoSingleton<BuildUIController>.Instance.HandleShowDigInfo( job );
			HideUnitInfo();
		}
	}

	public static void HideDigInfo()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowDigInfo( null );
	}
	
	public static void HideUnlocksWindow()
	{
		TelemetryManager.LogWindowDisplayed("Unlocks", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleHideUnlocksWindow();
	}

	/// <summary>
	/// Converts a tile index to the world point at the tile's centre by adding half a unit to each
	/// axis. For example, tile (3, 7) becomes (3.5, 7.5).
	/// </summary>
	public static void ShowConfirmButtons(IntVector2 tileTarget, float buttonSpacing, System.Action confirm, System.Action cancel, System.Func<bool> stillValid)
	{
		ShowConfirmButtons(new Vector2(tileTarget.x + 0.5f, tileTarget.y + 0.5f), buttonSpacing, confirm, cancel, stillValid);
	}
	
	public static void ShowConfirmButtons(Vector2 worldTarget, float buttonSpacing, System.Action confirm, System.Action cancel, System.Func<bool> stillValid)
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowConfirmButtons(worldTarget, buttonSpacing, confirm, cancel, stillValid);
	}

	/// <summary>
	/// Only the true path does anything: it shows the quit prompt dialog, and no state change is
	/// made.
	/// </summary>
	public static void OpenQuitWindow()
	{
		TelemetryManager.LogWindowDisplayed("Quit", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowQuitWindow( true );
	}

	public static void CloseQuitWindow()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowQuitWindow( false );
	}

	/// <summary>
	/// Passes true unless m_state is Quit. HandleShowQuitWindow acts only on true.
	/// </summary>
	public static void ToggleQuitWindow()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowQuitWindow( MonoSingleton<BuildUIController>.Instance.m_state != State.Quit );
	}

	/// <summary>
	/// The view switches only when the guild window is already active; otherwise only the telemetry
	/// entry is logged.
	/// </summary>
	public static void ShowGuildWindowView(GuildWindow.SelectorButtonType viewToShow)
	{
		TelemetryManager.LogWindowDisplayed("GuildWindowView", viewToShow.ToString(), string.Empty);
		
		if(MonoSingleton<BuildUIController>.Instance.GuildWindow.activeSelf)
		{
			GuildWindow guildWindow = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponentInChildren<GuildWindow>();
			guildWindow.SwitchView( viewToShow );
		}
	}

	/// <summary>
	/// The three leaderboard view switchers act only while the leaderboard window is active; when
	/// it is closed they do nothing.
	/// </summary>
	public static void ShowFriendsView()
	{
		if(MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.activeSelf)
		{
			LeaderboardWindow leaderboardWindow = MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.GetComponentInChildren<LeaderboardWindow>();
			leaderboardWindow.ShowFriends();
		}
	}

	public static void ShowLeagueOfEvilView()
	{
		if(MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.activeSelf)
		{
			LeaderboardWindow leaderboardWindow = MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.GetComponentInChildren<LeaderboardWindow>();
			leaderboardWindow.ShowLeagueOfEvil();
		}
	}

	public static void ShowTournamentView()
	{
		if(MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.activeSelf)
		{
			LeaderboardWindow leaderboardWindow = MonoSingleton<BuildUIController>.Instance.LeaderboardWindow.GetComponentInChildren<LeaderboardWindow>();
			leaderboardWindow.ShowTournament();
		}
	}

	/// <summary>
	/// Does nothing when there is no instance or the guild window is inactive; otherwise it
	/// forwards the check to the GuildWindow component.
	/// </summary>
	public static void CheckDisableGuildWindow()
	{
		if (MonoSingleton<BuildUIController>.Instance != null)
		{
				if(MonoSingleton<BuildUIController>.Instance.GuildWindow.activeSelf)
				{
						GuildWindow guildWindow = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponentInChildren<GuildWindow>();
						guildWindow.CheckDisableGuildWindow();
				}
		}
	}

	/// <summary>
	/// The request goes out immediately and the UI enters PendingMatch. HandleReplay later either
	/// switches the game state or calls Reinit.
	/// </summary>
	public static void OnReplayClicked(string replayName)
	{
		TelemetryManager.LogReplayClicked(replayName);
		MonoSingleton<BuildUIController>.Instance.HandleReplayClicked(replayName);
	}

	public static void OnRevengeClicked(ulong playerId)
	{
		MonoSingleton<BuildUIController>.Instance.HandleRevengeClicked(playerId);
	}
	
	/// <summary>
	/// The Menu state has no window of its own here. It only shows the fullscreen overlay, pauses
	/// quality updates and disables multi-touch, and it pushes no back-key callback.
	/// </summary>
	public static void MenuOpened()
	{
		TelemetryManager.LogWindowDisplayed("Menu", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleMenuShown( true );
	}

	public static void MenuClosed()
	{
		MonoSingleton<BuildUIController>.Instance.HandleMenuShown( false );
	}

	public static void OpenSummonClicked()
	{
		TelemetryManager.LogWindowDisplayed("Summon", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowSummonWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.SummonOpen, 0f);
	}

	public static void HideSummonClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowSummonWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.SummonClose, 0f);
	}

	/// <summary>
	/// Looks for a DeepLinkingController among this controller's children. If none is found, only
	/// the telemetry entry and the sound happen.
	/// </summary>
	public static void OpenDKPremiumClicked()
	{
		TelemetryManager.LogWindowDisplayed("DKPremium", string.Empty, string.Empty);
		DeepLinkingController deepLinkingController = MonoSingleton<BuildUIController>.Instance.gameObject.GetComponentInChildren<DeepLinkingController>();

		if(deepLinkingController != null)
		{
			deepLinkingController.OpenDKPremiumStore();
		}

		AudioController.PostEvent(AudioController.UiPanels.BoostOpen, 0f);
	}

	public static void OpenGuildClicked()
	{
		TelemetryManager.LogWindowDisplayed("Guild", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowGuildWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.GuildOpen, 0f);
	}

	public static void CloseGuildClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowGuildWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.GuildClose, 0f);
	}

	public static void OpenNotificationsClicked()
	{
		TelemetryManager.LogWindowDisplayed("Notifications", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowNotificationsWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.MailOpen, 0f);
	}

	public static void CloseNotificationsClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowNotificationsWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.MailClose, 0f);
	}

	public static void OpenQuestClicked()
	{
		TelemetryManager.LogWindowDisplayed("Quests", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowQuestWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.QuestOpen, 0f);
	}

	public static void CloseQuestClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowQuestWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.QuestClose, 0f);
	}

	public static void OpenSlotMachineClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowSlotMachineWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.QuestOpen, 0f);
	}

	public static void CloseSlotMachineClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowSlotMachineWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.QuestClose, 0f);
	}

	public static void OpenChallengeClicked()
	{
		TelemetryManager.LogWindowDisplayed("Challenge", string.Empty, string.Empty);
		MonoSingleton<BuildUIController>.Instance.HandleShowChallengeWindow( true );
	}

	public static void CloseChallengeClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowChallengeWindow( false );
	}

	public static void CloseWithdrawTroopsClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowWithdrawTroopsDialog(false);
	}
	
	public static void OpenLeaderboardClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowLeaderboardWindow( true );
		AudioController.PostEvent(AudioController.UiPanels.LeadersOpen, 0f);
	}

	/// <summary>
	/// A null building returns early, before any telemetry. The building is assigned to the first
	/// BolsterWindow found including inactive ones, because the window is still inactive at that
	/// point. It is then opened through the state change.
	/// </summary>
	public static void OpenBolsterClicked(Building unit )
	{
		if( unit == null )
		{
			return;
		}

		TelemetryManager.LogWindowDisplayed("Bolster", unit.Type, string.Empty);
		BolsterWindow[] bolsterWindows = MonoSingleton<BuildUIController>.Instance.BolsterWindow.GetComponentsInChildren<BolsterWindow>(true);

		if( bolsterWindows != null && bolsterWindows.Length > 0 )
		{
			bolsterWindows[0].Building = unit;
		}

		MonoSingleton<BuildUIController>.Instance.HandleShowBolsterWindow( true );
	}
	
	public static void CloseLeaderboardClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowLeaderboardWindow( false );
		AudioController.PostEvent(AudioController.UiPanels.LeadersClose, 0f);
	}
	
	public static void CloseRateMyAppWindow()
	{
		//Do not log the closing of the rate me window... It will be opened after showing it on all (4) occations, not enough data
		MonoSingleton<BuildUIController>.Instance.HandleShowRateAppWindow( false );
	}

	public static void CloseWhatsNewClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowWhatsNewWindow( false );
	}

	public static void CloseBolsterClicked()
	{
		MonoSingleton<BuildUIController>.Instance.HandleShowBolsterWindow( false );
	}

	public static void RepositionUnitInfo()
	{
		MonoSingleton<BuildUIController>.Instance.RepositionUnitInfoButtons();
	}
	
	public static void RepositionDigInfo()
	{
		MonoSingleton<BuildUIController>.Instance.RepositionDigInfoButtons();
	}
	
	/// <summary>
	/// Returns true only when at least one cached record was queued. The cache is cleared right
	/// after handing the records over, so they are not queued twice. Clearing it also removes one
	/// of the conditions that ShouldWaitCommon waits on.
	/// </summary>
	public static bool ProcessCachedAchievements()
	{
		if (GameManager.CurrentPlayer != null)
		{
			List<PlayerData.AchievementRecord> cached = GameManager.CurrentPlayer.GetCachedAchievements();
			if (cached != null && cached.Count > 0)
			{
				MonoSingleton<BuildUIController>.Instance.HandleProcessCachedAchievements(cached);
				GameManager.CurrentPlayer.ClearCachedAchievements();
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region Private routines
	private void HandleShowRaidWindow( bool showing )
	{
		if (!showing && m_state == State.PendingMatch )
		{
			// Can't hide the raid window when waiting for the match to start...
			return;
		}

		// Closing returns to Initial whatever window state preceded the raid window.
		SetState( showing ? State.Raid : State.Initial );
	}
	
	/// <summary>
	/// Subscribes before sending, so the reply cannot arrive before the handler is attached.
	/// OnDefenseRaidReceived removes the subscription when it runs.
	/// </summary>
	private void HandleFindDefenseRaid(string raidName)
	{
		ClientNet.OnDefenseRaidReceived += OnDefenseRaidReceived;

		PVERequestDefenseRaid message = new PVERequestDefenseRaid();
		message.raid_name = raidName;

		ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_RequestDefenseRaid, message, ClientNet.Compression.None);
	}
	
	private void HandleSetStatePendingMatch()
	{
		SetState( State.PendingMatch );
	}
	
	private void HandleShowShopWindow( bool showing )
	{
		SetState( showing ? State.Shop : State.Initial );
	}
	
	private void HandleShowLibraryWindow( bool showing )
	{
		SetState( showing ? State.Library : State.Initial );
	}
	
	/// <summary>
	/// The tab call must come after SetState, because BeginState(Shop) calls ShowMainShop and would
	/// otherwise reset the tab. If the shop is already open, SetState does nothing and only the tab
	/// changes, so no second back-key callback is pushed. Without a ShopWindow component nothing
	/// happens at all.
	/// </summary>
	private void HandleOpenGemShop()
	{
		ShopWindow shop =  Shop.GetComponent<ShopWindow>();
		
		if( shop != null )
		{
			SetState( State.Shop );
			shop.ShowGemShop();
		}
	}
	
	private void HandleOpenResourceShop()
	{
		ShopWindow shop =  Shop.GetComponent<ShopWindow>();
		
		if( shop != null )
		{
			SetState( State.Shop );
			shop.ShowResourceShop();
		}
	}

	private void HandleOpenImpShop()
	{
		ShopWindow shop =  Shop.GetComponent<ShopWindow>();
		
		if( shop != null )
		{
			SetState( State.Shop );
			shop.ShowImpShop();
		}
	}
	
	private void HandleOpenBoostShop()
	{
		ShopWindow shop =  Shop.GetComponent<ShopWindow>();
		
		if( shop != null )
		{
			SetState( State.Shop );
			shop.ShowBoostsShop();
		}
	}
	
	private void HandleOpenTrapShop()
	{
		ShopWindow shop =  Shop.GetComponent<ShopWindow>();
		
		if( shop != null )
		{
			SetState( State.Shop );
			shop.ShowTrapShop();
		}
	}

	/// <summary>
	/// Without a PurchaseBoostDialogWindow component on the object, the call does nothing.
	/// </summary>
	private void HandleOpenPurchaseBoostDialog(uint boostId)
	{
		PurchaseBoostDialogWindow purchaseBoostDialog = PurchaseBoostDialog.GetComponent<PurchaseBoostDialogWindow>();
		
		if( purchaseBoostDialog != null )
		{
			purchaseBoostDialog.Show(boostId);
		}
	}

	private void HandleOpenUpgradeWindow( Building unit )
	{
		// null unit indicates we are closing the upgrade window
		if( unit == null )
		{
			SetState( State.Initial );
		}
		else
		{
			// The state changes before the lookup so the UpgradeWindow component is on an active
			// object and can be found.
			SetState( State.Upgrade );

			UpgradeWindow upgradeWindow = this.UpgradeWindow.GetComponentInChildren<UpgradeWindow>();
			if( upgradeWindow != null )
			{
				upgradeWindow.Unit = unit;
			}
		}
		
	}

	private void HandleOpenRearmWindow()
	{
		SetState( State.Rearm );
	}

	private void HandleCloseRearmWindow()
	{
		SetState( State.Initial );
	}
	
	/// <summary>
	/// This overlay is toggled directly instead of through SetState, so it coexists with the HUD
	/// and pushes no back-key callback. The telemetry entry uses the building's name and tier.
	/// SetUnit runs after activation so the child component can be found.
	/// </summary>
	private void HandleShowUnitInfo( BuildingController unit )
	{
		if ( unit == null )
		{
			Activate(UnitInfo, false);
		}
		else
		{
			TelemetryManager.LogShowUnitInfo(unit.BuildingName, unit.Tier.ToString());
			Activate(UnitInfo, true);
			UnitInfo unitInfo = this.UnitInfo.GetComponentInChildren<UnitInfo>();
			if( unitInfo != null )
			{
				unitInfo.SetUnit( unit.Building );
			}
		}
	}
	
	/// <summary>
	/// The close path starts the out animation and then returns to Initial. The open path enters
	/// the UnitInfo state before the lookup, so SetUnit and AnimateIn run on an active window.
	/// </summary>
	private void HandleShowUnitInfoWindow( BuildingController unit )
	{
		if ( unit == null )
		{
			UnitInfoWindow unitInfoWindow = this.UnitInfoWindow.GetComponentInChildren<UnitInfoWindow>();
			
			if( unitInfoWindow != null )
			{
				unitInfoWindow.AnimateOut();
			}
			
			SetState( State.Initial );
		}
		else
		{
			TelemetryManager.LogShowUnitInfoWindow(unit.BuildingName, unit.Tier.ToString());
			SetState( State.UnitInfo );
			
			UnitInfoWindow unitInfoWindow = this.UnitInfoWindow.GetComponentInChildren<UnitInfoWindow>();
			
			if( unitInfoWindow != null )
			{
				unitInfoWindow.SetUnit( unit.Building );
				unitInfoWindow.AnimateIn();
			}
		}

	}

	/// <summary>
	/// Like the unit info overlay, dig info is toggled directly and does not change m_state. The
	/// job is assigned after activation.
	/// </summary>
	private void HandleShowDigInfo( Job job )
	{
		if ( job == null )
		{
			Activate(this.DigInfo, false);
		}
		else
		{
			Activate(this.DigInfo, true);
			
			DigInfo digInfo = this.DigInfo.GetComponentInChildren<DigInfo>();
			if( digInfo != null )
			{
				digInfo.SetJob( job );
			}
		}
	}

	private void HandleShowQuitWindow( bool isShowing )
	{
		if( isShowing == true )
		{
			DialogWindow.ShowQuitAppPrompt();
		}
	}

	private void HandleShowTrainingRoomWindow(bool showing)
	{
		SetState( showing ? State.TrainingRoom : State.Initial );
	}

	private void HandleShowGuildWindow( bool showing )
	{
		SetState( showing ? State.Guild : State.Initial );
	}

	private void HandleShowNotificationsWindow( bool showing )
	{
		SetState( showing ? State.Notifications : State.Initial );
	}

	/// <summary>
	/// Opening fills the window with the current player's active quests after activation. Closing
	/// returns to Initial and then advances the ActionQueue, so the next queued action can run.
	/// </summary>
	private void HandleShowQuestWindow( bool showing )
	{
		if(showing)
		{
			SetState( State.Quest );
			QuestWindow questWindow = this.QuestWindow.GetComponentInChildren<QuestWindow>();
			questWindow.SetQuests( GameManager.CurrentPlayer.active_quests );
		}
		else
		{
			SetState( State.Initial );
			ActionQueue.CallNextAction();
		}
	}

	/// <summary>
	/// Closing advances the ActionQueue in the same way as the quest window.
	/// </summary>
	private void HandleShowSlotMachineWindow( bool showing )
	{
		if(showing)
		{
			SetState( State.SlotMachine );
		}
		else
		{
			SetState( State.Initial );
			ActionQueue.CallNextAction();
		}
	}

	/// <summary>
	/// The challenge window is not a state. It is toggled directly and does not change m_state. A
	/// back-key callback is pushed only on show.
	/// </summary>
	private void HandleShowChallengeWindow( bool showing )
	{
		Activate(ChallengeWindow, showing);

		if(showing)
		{
			BackKeyController.PushNavigationCallback(BuildUIController.CloseChallengeClicked, BackKeyController.BackKeyCallbackKey.NONE);
		}
	}
	
	private void HandleShowWithdrawTroopsDialog(bool showing)
	{
		SetState( showing ? State.WithdrawTroops : State.Initial );
	}

	private void HandleShowLeaderboardWindow( bool showing )
	{
		SetState( showing ? State.Leaderboard : State.Initial );
	}

	/// <summary>
	/// Opening just enters Immortals. Closing uses LastRaidState to decide where to return, then
	/// resets it to NONE. When returning to a raid-related screen, all back-key callbacks are
	/// cleared first, because the target's BeginState pushes its own. For example, GUILD clears the
	/// callbacks, enters Guild (which pushes CloseGuildClicked), then resets LastRaidState.
	/// LEADERBOARD also switches to the friends view, and that switch needs the window active.
	/// </summary>
	private void HandleShowImmortalsWindow( bool showing )
	{
		if(showing)
		{
			SetState( State.Immortals );
			return;
		}
		
		if (LastRaidState != RaidState.NONE)
		{
			BackKeyController.ClearCallbacks();
		}
		switch ( LastRaidState )
		{
		case RaidState.NONE:
			SetState( State.Initial );
			break;
		case RaidState.GUILD:
			SetState( State.Guild );
			break;
		case RaidState.LEADERBOARD:
			SetState( State.Leaderboard );
			ShowFriendsView();
			break;
		case RaidState.REPLAY:
			SetState( State.Menu );
			MenuUIController.ShowReplayWindow();
			break;
		default:
			SetState( State.Raid );
			break;
		}
		LastRaidState = RaidState.NONE;
	}
	
	/// <summary>
	/// After sending the request, the controller enters PendingMatch, which blocks UI input, and
	/// then attaches HandleReplay. HandleReplay detaches itself when the reply arrives.
	/// </summary>
	public void HandleReplayClicked(string replayName)
	{
		RequestReplay message = new RequestReplay();	
		message.replay_name = replayName;
		ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_RequestReplay, message, ClientNet.Compression.None);

		SetStatePendingMatch();
		ClientNet.OnReplayReceived += HandleReplay;
	}

	/// <summary>
	/// The target id is stored first, because the ready action runs later, once the tournament
	/// status check completes. The action always passes true to DoRevenge.
	/// </summary>
	public void HandleRevengeClicked(ulong playerId)
	{
		m_revengeID = playerId;
		Action readyAction = () => DoRevenge(true);
		DkUtil.CheckNotifyTournamentStatus( readyAction );
	}

	/// <summary>
	/// A raid starts only when ready is true, a target id is stored and a player is loaded. It is a
	/// PVP raid against the stored id, with that id also passed as the revenge id. Only a false
	/// ready clears the stored id.
	/// </summary>
	private void DoRevenge(bool ready)
	{
		if (ready && m_revengeID > 0 && GameManager.CurrentPlayer != null)
		{
			TelemetryManager.LogRevengeClicked();
			ulong revengeId = m_revengeID;
			RaidSelectUtils.StartRaid( new SelectedRaid(null, null, SelectedRaid.RaidMode.PVP_RAID, m_revengeID), false, revengeId );
		}
		else if (!ready)
		{
			m_revengeID = 0;
		}
	}

	private void HandleMenuShown( bool showing )
	{
		SetState( showing ? State.Menu : State.Initial );
	}

	private void HandleShowAvailableUpgradesWindow( bool showing )
	{
		SetState( showing ? State.AvailableUpgrades : State.Initial );
	}

	/// <summary>
	/// The close path returns to the screen recorded in LastRaidState, in the same way as
	/// HandleShowImmortalsWindow. It then refreshes the UnitInfo component; the lookup skips
	/// inactive objects, so nothing is refreshed when the overlay is hidden.
	/// </summary>
	private void HandleShowSummonWindow( bool showing )
	{
		if(showing)
		{
			SetState( State.Summon );
		}
		else
		{
			if (LastRaidState != RaidState.NONE)
			{
				BackKeyController.ClearCallbacks();
			}
			switch ( LastRaidState )
			{
			case RaidState.NONE:
				SetState( State.Initial );
				break;
			case RaidState.GUILD:
				SetState( State.Guild );
				break;
			case RaidState.LEADERBOARD:
				SetState( State.Leaderboard );
				ShowFriendsView();
				break;
			case RaidState.REPLAY:
				SetState( State.Menu );
				MenuUIController.ShowReplayWindow();
				break;
			default:
				SetState( State.Raid );
				break;
			}
			LastRaidState = RaidState.NONE;
			UnitInfo unitInfo = this.UnitInfo.GetComponentInChildren<UnitInfo>();
			if( unitInfo != null )
			{
				unitInfo.Refresh();
			}
		}
	}

	/// <summary>
	/// Does nothing if the unlocks window has no SingleUnlockWindow child.
	/// </summary>
	private void HandleHideUnlocksWindow()
	{
		SingleUnlockWindow unlockWindow = UnlocksWindow.GetComponentInChildren<SingleUnlockWindow>();
		if(unlockWindow != null)
		{
			unlockWindow.HideUnlocks();
		}
	}
	
	private void HandleShowRateAppWindow(bool showing)
	{
		SetState( showing ? State.RateApp : State.Initial );
	}

	private void HandleShowWhatsNewWindow(bool showing)
	{
		SetState( showing ? State.WhatsNew : State.Initial );
	}

	private void HandleShowBolsterWindow( bool showing )
	{
		SetState(showing ? State.Bolster : State.Initial );
	}
	
	/// <summary>
	/// The same-state guard stops BeginState from running twice, so back-key callbacks are not
	/// pushed again. m_state is assigned before BeginState, so code run from BeginState sees the
	/// new state through CurrentState. For example, Shop to Guild: EndState(Shop) hides the shop,
	/// shows the HUD and re-enables multi-touch. BeginState(Guild) then opens the guild window and
	/// overlay, disables multi-touch and pushes CloseGuildClicked. Finally StateChanged(Shop,
	/// Guild) fires.
	/// </summary>
	private void SetState( State newState )
	{
		if( m_state == newState )
		{
			// No change...
			return;
		}
		
		// Clean up state of patch notes window.
		if (newState != State.Initial)
		{
			MenuUIController.SetStateInitial();
		}
		
		// `End' the current state
		State previousState = m_state;
		EndState( m_state );
		
		// Transition to new state by assinging it then beginning it
		m_state = newState;
		BeginState( m_state );
		
		if( BuildUIController.StateChanged != null )
		{
			BuildUIController.StateChanged( previousState, m_state );
		}
	}
	
	/// <summary>
	/// Window states generally pause quality updates, activate their window and often the
	/// fullscreen overlay, disable multi-touch, and push the close method as a back-key callback.
	/// States with no case here change only m_state.
	/// </summary>
	private void BeginState( State state )
	{
		switch( state )
		{
		// Only the listed objects are hidden. Other windows keep whatever their own EndState left
		// them as. The ActionQueue is unblocked here too.
		case State.Null:
		{
			Activate(HUD, false);
			Activate(RaidWindow, false);
			Activate(Shop, false);
			Activate(LibraryWindow, false);
			Activate(UnitInfo, false);
			Activate(UnitInfoWindow, false);
			Activate(TrainingRoomWindow, false);
			Activate(LeaderboardWindow, false);
			ActionQueue.Unblock();
			break;
		}
		// Home screen: quality updates resume, the gradient and the popup and timer panels come
		// back, and the replay-wait flag is cleared. Both waiting coroutines are then started.
		// They poll until the home screen is idle before offering the what's-new or rate-app
		// window.
		case State.Initial:
		{
			DKQuality.ResumeQualityUpdate();

			Activate(ScreenGradient, true);


			ActivatePanel(PanelManager.Panel.Popup, true);
			ActivatePanel(PanelManager.Panel.Timer, true);
			
			AudioController.PostEvent(AudioController.Ui.OverlayClose, 0f);

			ReplayScoreboardWindow.s_waitingOnReplay = false;

			StopCoroutine("WaitWhatsNewWindow");
			StopCoroutine("WaitRateAppWindow");
			StartCoroutine(WaitWhatsNewWindow());
			StartCoroutine(WaitRateAppWindow());

			ActionQueue.Unblock();
			break;
		}
		case State.Raid:
		{	
			DKQuality.PauseQualityUpdate();
			
			Activate(RaidWindow, true);
			Activate(HUD, false);
			// disable multitouch for this window. It's a massive hitless so for now we can leave it like this, but later
			// we need to figure out a better way to disable these things about multitouch. MULTI
			DisableMultiTouch();
			
			// The back-key push is skipped exactly once when the flag is set, and the flag is
			// cleared so the next entry pushes normally.
			if (!NoNeedToPushCloseRaidWindowCallback)
			{
				BackKeyController.PushNavigationCallback(CloseRaidClicked, BackKeyController.BackKeyCallbackKey.NONE);
			}
			else
			{
				NoNeedToPushCloseRaidWindowCallback = false;
			}
			break;
		}
		case State.PendingMatch:
		{
			// UI input stays hard-disabled until EndState(PendingMatch) or OnDestroy sets it back
			// to enabled. While this state holds, HandleShowRaidWindow refuses to close the raid
			// window.
			UICamera.State = UICamera.UIState.UI_HARD_DISABLED;
			break;
		}
		case State.Shop:
		{
			DKQuality.PauseQualityUpdate();
			
			// Shop data is loaded into the window only once, when the window has none. Gem items
			// are refreshed on every entry, and ShowMainShop resets the window to its main tab
			// each time.
			ShopWindow shop =  Shop.GetComponent<ShopWindow>();
			if ( shop != null && !shop.HasData() )
			{
				ShopData.EnsureDataExists();
				shop.SetData(GameManager.ShopData);
			}
			
			MTXManager.SetGemItems();
			
			Activate(HUD, false);
			Activate(Shop, true);
			shop.ShowMainShop();
			// disable multitouch for this window. It's a massive hitless so for now we can leave it like this, but later
			// we need to figure out a better way to disable these things about multitouch. MULTI
			DisableMultiTouch();
			
			BackKeyController.PushNavigationCallback(CloseShopClicked, BackKeyController.BackKeyCallbackKey.NONE);

			break;
		}

		case State.Library:
		{
			DKQuality.PauseQualityUpdate();

			Activate(LibraryWindow, true);
			Activate(FullscreenOverlay, true);
			
			BackKeyController.PushNavigationCallback(CloseLibraryClicked, BackKeyController.BackKeyCallbackKey.NONE);

			break;
		}

		case State.UnitInfo:
			{
			Activate(UnitInfoWindow, true);
			Activate(HUD, false);
			
			// The back key closes this window through HideUnitInfoWindow, which animates it out
			// and returns to Initial.
			BackKeyController.PushNavigationCallback(HideUnitInfoWindow, BackKeyController.BackKeyCallbackKey.NONE);
			break;
			}
		case State.Menu:
		{
			DisableMultiTouch();
			DKQuality.PauseQualityUpdate();

			Activate(FullscreenOverlay, true);
			break;
		}
		case State.TrainingRoom:
		{
			DKQuality.PauseQualityUpdate();

			Activate(TrainingRoomWindow, true);
			Activate(FullscreenOverlay, true);
			
			BackKeyController.PushNavigationCallback(CloseTrainingRoomClicked, BackKeyController.BackKeyCallbackKey.NONE);
			
			break;
		}
		case State.Summon:
		{
			DKQuality.PauseQualityUpdate();

			Activate(SummonWindow, true);
			Activate(FullscreenOverlay, true);
			BackKeyController.PushNavigationCallback(HideSummonClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
		case State.AvailableUpgrades:
		{
			DKQuality.PauseQualityUpdate();

			Activate(AvailableUpgradesWindow, true);
			Activate(FullscreenOverlay, true);
			BackKeyController.PushNavigationCallback(HideAvailableUpgradesClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
		case State.Guild:
		{
			DKQuality.PauseQualityUpdate();

			Activate(GuildWindow, true);
			// The refresh flag is set after activation, because the GuildWindow component is
			// looked up only among active objects.
			GuildWindow guildWindow = this.GuildWindow.GetComponentInChildren<GuildWindow>();
			if( guildWindow != null )
			{
				guildWindow.UpdateNow = true;
			}

			Activate(FullscreenOverlay, true);
			DisableMultiTouch();
			BackKeyController.PushNavigationCallback(CloseGuildClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
		case State.WithdrawTroops:
		{
			// Accesses the window and dialog through the singleton Instance rather than this; both
			// refer to the same controller.
			Activate(MonoSingleton<BuildUIController>.Instance.WithdrawTroopsWindow, true);
			MonoSingleton<BuildUIController>.Instance.WithdrawTroopsDialog.ShowDialog();
			DisableMultiTouch();
			BackKeyController.PushNavigationCallback(CloseWithdrawTroopsClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
		case State.Leaderboard:
		{
			DKQuality.PauseQualityUpdate();

			Activate(LeaderboardWindow, true);
			Activate(FullscreenOverlay, true);
			DisableMultiTouch();
			BackKeyController.PushNavigationCallback(CloseLeaderboardClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
		case State.Immortals:
		{
			DKQuality.PauseQualityUpdate();

			Activate(ImmortalsWindow, true);
			Activate(FullscreenOverlay, true);
			
			BackKeyController.PushNavigationCallback(CloseImmortalsClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}

		case State.Upgrade:
		{
			DKQuality.PauseQualityUpdate();

			Activate(UpgradeWindow, true);
			Activate(FullscreenOverlay, true);
			
			BackKeyController.PushNavigationCallback(CloseUpgradeWindowClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}

		case State.Rearm:
		{
			Activate(RearmWindow, true);
			
			BackKeyController.PushNavigationCallback(CloseRearmWindowClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}

		case State.Quest:
		{
			Activate(QuestWindow, true);
			BackKeyController.PushNavigationCallback(CloseQuestClicked, BackKeyController.BackKeyCallbackKey.NONE);
			DisableMultiTouch();
			break;
		}

		case State.Notifications:
		{
			DKQuality.PauseQualityUpdate();
			Activate(NotificationsWindow, true);
			Activate(FullscreenOverlay, true);
			DisableMultiTouch();
			BackKeyController.PushNavigationCallback(CloseNotificationsClicked, BackKeyController.BackKeyCallbackKey.NONE);
			break;
		}
			
		case State.RateApp:
		{
			Activate(FullscreenOverlay, true);
			Activate(RateMyAppWindow, true);
			DisableMultiTouch();
			break;
		}
			
		case State.WhatsNew:
			// The what's-new window is opened through its own singleton. EndState(WhatsNew) only
			// re-enables multi-touch; closing the window is handled outside this switch.
			MonoSingleton<WhatsNewWindow>.Instance.OpenWindow();
			DisableMultiTouch();
			break;
		case State.SlotMachine:
		{
			Activate(SlotMachineWindow, true);
			BackKeyController.PushNavigationCallback(CloseSlotMachineClicked, BackKeyController.BackKeyCallbackKey.NONE);
			DisableMultiTouch();
			break;
		}
		case State.Bolster:
		{
			Activate(BolsterWindow, true);
			BackKeyController.PushNavigationCallback(CloseBolsterClicked, BackKeyController.BackKeyCallbackKey.NONE);
			DisableMultiTouch();
			break;
		}

		}
	}
	
	/// <summary>
	/// Reverses what BeginState did for the state being left. Leaving Null shows the HUD again, and
	/// leaving Raid, Shop or UnitInfo shows the HUD they had hidden.
	/// </summary>
	private void EndState( State state )
	{
		switch( state )
		{
		case State.Null:
		{
			Activate(HUD, true);
			Activate(RaidWindow, false);
			Activate(Shop, false);
			Activate(LibraryWindow, false);
			Activate(UnitInfo, false);
			Activate(UnitInfoWindow, false);
			Activate(TrainingRoomWindow, false);
			break;
		}
		case State.Initial:
		{
			// The popup panel that BeginState(Initial) activated is left on; only the timer panel,
			// gradient, overlay and rate-app window are turned off.
			Activate(ScreenGradient, false);
			ActivatePanel(PanelManager.Panel.Timer, false);
			Activate(FullscreenOverlay, false);
			Activate(RateMyAppWindow, false);
			break;
		}
		case State.Raid:
		{
			Activate(RaidWindow, false);
			Activate(HUD, true);
			EnableMultiTouch();
			break;
		}
		case State.Shop:
		{
			Activate(Shop, false);
			Activate(HUD, true);
			EnableMultiTouch();
			break;
		}

		case State.Library:
		{
			Activate(LibraryWindow, false);
			Activate(FullscreenOverlay, false);

			break;
		}

		case State.UnitInfo:
		{
			Activate(UnitInfoWindow, false);
			Activate(HUD, true);
			break;
		}

		case State.Menu:
			EnableMultiTouch();
			Activate(FullscreenOverlay, false);
			break;
		case State.TrainingRoom:
		{
			Activate(TrainingRoomWindow, false);
			Activate(FullscreenOverlay, false);
			break;
		}
		case State.Summon:
		{
			Activate(SummonWindow, false);
			Activate(FullscreenOverlay, false);
			break;
		}
		case State.AvailableUpgrades:
		{
			Activate(AvailableUpgradesWindow, false);
			Activate(FullscreenOverlay, false);
			break;
		}
		case State.Guild:
		{
			Activate(GuildWindow, false);
			Activate(FullscreenOverlay, false);
			EnableMultiTouch();
			break;
		}
		case State.WithdrawTroops:
		{
			Activate(MonoSingleton<BuildUIController>.Instance.WithdrawTroopsWindow, false);
			MonoSingleton<BuildUIController>.Instance.WithdrawTroopsDialog.HideDialog();
			EnableMultiTouch();
			break;
		}
		case State.Leaderboard:
		{
			Activate(LeaderboardWindow, false);
			Activate(FullscreenOverlay, false);
			EnableMultiTouch();
			break;
		}

		case State.PendingMatch:
		{
			// Restores the UI input that BeginState(PendingMatch) hard-disabled.
			UICamera.State = UICamera.UIState.UI_ENABLED;
			break;
		}
		case State.Immortals:
		{
			Activate(ImmortalsWindow, false);
			Activate(FullscreenOverlay, false);
			break;
		}
		case State.Upgrade:
		{
			Activate(UpgradeWindow, false);
			Activate(FullscreenOverlay, false);
			break;
		}

		case State.Rearm:
		{
			Activate(RearmWindow, false);
			break;
		}

		case State.Quest:
		{
			Activate(QuestWindow, false);
			// The reward popup under each quest window is closed too, including on inactive quest
			// windows, so none stays open after the quest state ends.
			QuestWindow[] qws = QuestWindow.GetComponentsInChildren<QuestWindow>(true);
			foreach(QuestWindow q in qws)
			{
				Activate(q.RewardWindow.Parent, false);
			}
			EnableMultiTouch();

			// Check if we post eula after gold cards
			// need to activate this above or it wont work
			TutorialController.Instance.CheckPostFtueEula();

			break;
		}
		case State.Notifications:
		{
			Activate(NotificationsWindow, false);
			Activate(FullscreenOverlay, false);
			EnableMultiTouch();
			break;
		}
		case State.RateApp:
		{
			Activate(FullscreenOverlay, false);
			EnableMultiTouch();
			break;
		}
		case State.WhatsNew:
			EnableMultiTouch();
			break;
		case State.SlotMachine:
		{
			Activate(SlotMachineWindow, false);
			EnableMultiTouch();
			break;
		}
		case State.Bolster:
		{
			Activate(BolsterWindow, false);
			EnableMultiTouch();
			break;
		}
			
		}
	}

	/// <summary>
	/// One-shot handler: it detaches first, so a later defense-raid message does not start a second
	/// raid. The raid data is stored on GameManager before the PVE defend raid is started.
	/// </summary>
	public void OnDefenseRaidReceived(PVEDefenseRaidData raidData)
	{
		ClientNet.OnDefenseRaidReceived -= OnDefenseRaidReceived;
		GameManager.DefenseRaid = raidData;
		SelectedRaid selectedRaid = new SelectedRaid(raidData.raid_name, RaidType.RAID_DEFEND, SelectedRaid.RaidMode.PVE_RAID);
		RaidSelectUtils.StartRaid(selectedRaid, false);
	}
	
	/// <summary>
	/// Detaches first so only one reply is handled. Reinit runs when the request fails, the data is
	/// null, or the replay state reports its data not ready. Reinit leaves PendingMatch through
	/// Null, which restores UI input, and then returns to Initial.
	/// </summary>
	private void HandleReplay(bool success, ReplayData replay)
	{
		ClientNet.OnReplayReceived -= HandleReplay;

		if (success && replay != null)
		{
			PvpReplayState replayState = new PvpReplayState(replay);
			if (replayState.IsReplayDataReady())
			{
				GameStateMachine.GameState = replayState;
			}
			else
			{
				Reinit();
			}
		}
		else
		{
			Reinit();
		}
	}
	
	/// <summary>
	/// Queues one action at Achievements priority rather than showing the popup at once. When the
	/// action runs, any earned unlocks are shown first. A self-removing OnHide handler then shows
	/// the achievement and advances the queue. The handler is declared as null before it is
	/// assigned, so the lambda can refer to itself when unsubscribing. Without unlocks, the
	/// achievement is shown directly and its unlock is marked processed. The action always returns
	/// true.
	/// </summary>
	void CurrentPlayer_AchievementUnlocked(string achievement, uint rank)
	{
		Func<bool> showAchievementUnlocked = () =>
		{
			// show unlocks (if any) before the achievement
			List<UnlockWindow.UnlockData> unlocks = UnlockWindow.CheckForUnlocks(achievement, rank, UnlockWindow.UnlockFilter.Earned);
			if (unlocks != null && unlocks.Count > 0)
			{
				Activate(UnlocksWindow, true);
				SingleUnlockWindow unlockWindow = UnlocksWindow.GetComponentInChildren<SingleUnlockWindow>();
				Action OnHideUnlocks = null;
				OnHideUnlocks = () =>
				{
					unlockWindow.OnHide -= OnHideUnlocks;
					ShowAchievementUnlocked(achievement, rank);
					ActionQueue.CallNextAction();
				};
				unlockWindow.OnHide += OnHideUnlocks;
				unlockWindow.QueueUnlocks(achievement, rank, unlocks);
				
				// Enable Badge very next Frame
				BadgeController.EnableBadgesFromUnlocks(unlocks);
			}
			else
			{
				ShowAchievementUnlocked(achievement, rank);
				GameManager.CurrentPlayer.SetUnlockProcessed(achievement);
			}
			return true;
		};
		
		ActionQueue.QueueAction(showAchievementUnlocked, ActionQueue.Priority.Achievements);
	}
	
	private static string GetStateName( State state )
	{
		return Enum.GetName( typeof( State ), state );
	}
	
	/// <summary>
	/// No null check: a missing GameObject reference throws here.
	/// </summary>
	private static void Activate(GameObject gameObject, bool active)
	{
		gameObject.SetActive(active);
	}

	/// <summary>
	/// A null list is ignored; each element goes through the single-object overload.
	/// </summary>
	private static void Activate(List<GameObject> gameObjects, bool active)
	{
		if (gameObjects == null)
			return;
		
		foreach (GameObject go in gameObjects)
		{
			Activate(go, active);
		}
	}
	
	/// <summary>
	/// A panel type that PanelManager cannot find is ignored.
	/// </summary>
	private static void ActivatePanel(PanelManager.Panel panelType, bool active)
	{
		UIPanel panel = PanelManager.GetPanel(panelType);
		if (panel != null)
		{
			Activate(panel.gameObject, active);
		}
	}


	
	/// <summary>
	/// The current player may still be null at Start. ClientNet_OnPlayerReceived hooks achievement
	/// events on players received later. AgeGateCountryData is created only on the register path.
	/// The unregister path removes the same handlers, plus the CurrentPlayer hook when a player
	/// exists.
	/// </summary>
	private void RegisterForEvents(bool register)
	{
		if (register)
		{
			if (GameManager.CurrentPlayer != null)
			{
				GameManager.CurrentPlayer.AchievementUnlocked += CurrentPlayer_AchievementUnlocked;
			}
			ClientNet.OnPlayerReceived += ClientNet_OnPlayerReceived;
			AgeGateCountryData.CreateIfNeeded();
			LoadingScreen.OnHide += LoadingScreen_OnHide;
			GuildController.GuildDataReceived += UpdateGuildButton;
		}
		else
		{
			if (GameManager.CurrentPlayer != null)
			{
				GameManager.CurrentPlayer.AchievementUnlocked -= CurrentPlayer_AchievementUnlocked;
			}	
			ClientNet.OnPlayerReceived -= ClientNet_OnPlayerReceived;
			LoadingScreen.OnHide -= LoadingScreen_OnHide;
			GuildController.GuildDataReceived -= UpdateGuildButton;
		}
	}
	
	/// <summary>
	/// Subscribes each received player object, so achievements raised on it still reach this
	/// controller when CurrentPlayer was null at registration or has since been replaced.
	/// </summary>
	private void ClientNet_OnPlayerReceived(PlayerData player)
	{
		player.AchievementUnlocked += CurrentPlayer_AchievementUnlocked;
	}
	
	/// <summary>
	/// Finds the camera that renders the TutorialUI layer and returns its UICamera. If no such
	/// camera or component exists, it returns null and the multi-touch toggles do nothing.
	/// </summary>
	private UICamera GetUICamera()
	{
		UICamera uiCamera = null;
		int tutUILayer = LayerMask.NameToLayer("TutorialUI");
		Camera cameraInTutorialUI = NGUITools.FindCameraForLayer(tutUILayer);
		if (cameraInTutorialUI != null)
		{
			uiCamera = cameraInTutorialUI.GetComponent<UICamera>();
		}
		return uiCamera;
	}
	
	/// <summary>
	/// Queues the achievement in its window, starts the achievement hint sequence and enables
	/// badges. The window component must be found among active children, otherwise aw is null.
	/// </summary>
	private void ShowAchievementUnlocked(string achievement, uint rank)
	{
		AchievementUnlockedWindow aw = AchievementUnlockedWindow.GetComponentInChildren<AchievementUnlockedWindow>();
		aw.QueueAchievement(achievement, rank);

		TutorialController.Instance.StartAchievementHintSequence(achievement, rank);

		BadgeController.EnableBadgesFromAchievement(achievement, rank);
	}	
	
	private void EnableMultiTouch()
	{
		UICamera uiCamera = GetUICamera();
		if (uiCamera != null)
		{
			uiCamera.allowMultiTouch = true;
		}
	}
	
	private void DisableMultiTouch()
	{
		UICamera uiCamera = GetUICamera();
		if (uiCamera != null)
		{
			uiCamera.allowMultiTouch = false;
		}
	}
	
	/// <summary>
	/// The strip is only rescaled while the overlay is active; a hidden overlay is left as it is.
	/// </summary>
	private void RepositionUnitInfoButtons()
	{
		if (UnitInfo.activeSelf)
		{
			RepositionInfoButtons(UnitInfo.transform);
		}
	}
	
	private void RepositionDigInfoButtons()
	{
		if (this.DigInfo.activeSelf)
		{
			RepositionInfoButtons(this.DigInfo.transform);
		}
	}
	
	/// <summary>
	/// Scale is reset to one first so the bounds are measured at full size and not at a previous
	/// shrink. The shrink equals the larger overlap with the raid button on the left or the shop
	/// button on the right, as a fraction of the strip's half-width. For example, the strip spans
	/// −100 to 100 (extents 100), the raid button ends at −80 (overlap 20) and the shop button
	/// starts at 90 (overlap 10). The offset is then 20, giving a scale of 0.8. No overlap keeps 1,
	/// and an overlap of 100 or more clamps to 0.
	/// </summary>
	private void RepositionInfoButtons(Transform infoButtons)
	{
		infoButtons.localScale = Vector3.one;
		
		Bounds hudRaid = NGUIMath.CalculateRelativeWidgetBounds(HUD.transform, RaidButton);
		Bounds hudShop = NGUIMath.CalculateRelativeWidgetBounds(HUD.transform, ShopButton);
		Bounds hudAct = NGUIMath.CalculateRelativeWidgetBounds(HUD.transform, infoButtons);
		
		float offset = 0.0f;
		if (hudRaid.max.x > hudAct.min.x)
		{
			offset = hudRaid.max.x - hudAct.min.x;
		}
		if (hudAct.max.x > hudShop.min.x)
		{
			offset = Mathf.Max(offset, hudAct.max.x - hudShop.min.x);
		}
		
		float scale = Mathf.Clamp01((hudAct.extents.x - offset) / hudAct.extents.x);
		
		infoButtons.localScale = Vector3.one * scale;
	}

	/// <summary>
	/// Called once from Start. The guild button is also refreshed on GuildDataReceived; the other
	/// two buttons are not refreshed again by this controller.
	/// </summary>
	private void UpdateButtons()
	{
		UpdateGuildButton(GameManager.GuildData);
		UpdateLeaderboardButton();
		UpdateNotificationsButton();
	}

	/// <summary>
	/// The button shows when a guild_lair building exists with tier 0 or higher. The icon is the
	/// guild's icon when the player is in a guild, and uint.MaxValue otherwise. The guild data
	/// passed in must not be null.
	/// </summary>
	private void UpdateGuildButton(GuildData data)
	{
		DungeonData.Building building = GameManager.DungeonData.GetBuildingByType("guild_lair");
		bool showGuildLair =  building != null && building.tier >= 0;
		GuildButton.SetActive(showGuildLair);

		if( showGuildLair)
		{
			GuildButton guildButton = MonoSingleton<BuildUIController>.Instance.GuildButton.GetComponentInChildren<GuildButton>();
			guildButton.SetIcon( data.IsInGuild() ? data.guildIcon : uint.MaxValue );
		}
	}

	/// <summary>
	/// The hours setting is converted to milliseconds by multiplying by 3,600,000, so 24 h becomes
	/// 86,400,000 ms. Both tests are strict: the trophy count must exceed the minimum or the
	/// account age must exceed that threshold.
	/// </summary>
	private void UpdateLeaderboardButton()
	{
		bool showUnlock = (GameManager.CurrentPlayer.elo_rating > GameManager.CoreData.unlock_leaderboard_min_trophies
			|| GameManager.CurrentPlayer.TimeSinceCreationMS > GameManager.CoreData.unlock_leaderboard_min_account_age_h * 3600000L);
		
		LeaderboardButton.SetActive(showUnlock);
	}
	
	/// <summary>
	/// Shown as soon as any incoming or outgoing combat summary exists, or once the account is
	/// older than the configured hours, converted to milliseconds as for the leaderboard.
	/// </summary>
	private void UpdateNotificationsButton()
	{
		bool showUnlock = (GameManager.CurrentPlayer.combat_summaries.Count > 0
			|| GameManager.CurrentPlayer.outgoing_combat_summaries.Count > 0 
			|| GameManager.CurrentPlayer.TimeSinceCreationMS > GameManager.CoreData.unlock_notifications_min_account_age_h * 3600000L );
		
		NotificationsButton.SetActive(showUnlock);
	}

	/// <summary>
	/// Each cached record goes through the same queueing path as a live unlock, keeping its order
	/// in the list.
	/// </summary>
	private void HandleProcessCachedAchievements(List<PlayerData.AchievementRecord> achievements)
	{
		for (int i=0; i< achievements.Count; i++)
		{
			CurrentPlayer_AchievementUnlocked(achievements[i].key, achievements[i].rank);
		}
	}

	/// <summary>
	/// Polls every half second until the home screen is idle and no what's-new window is visible.
	/// It then offers the rate-app window only if RateAppWindow allows it. The two waiters each
	/// check the other window, so they never open together. Once one opens, the state is no longer
	/// Initial and the other keeps waiting.
	/// </summary>
	IEnumerator WaitRateAppWindow()
	{
		while (ShouldWaitBeforeOpenRateAppWindow())
		{
			yield return new WaitForSeconds(0.5f);
		}

		if(RateAppWindow.CanShowRateMyApp())
			HandleShowRateAppWindow(true);
	}
	
	bool ShouldWaitBeforeOpenRateAppWindow()
	{
		// The what's-new window counts as showing only when its singleton and root both exist and
		// the root is active in the hierarchy.
		bool isShowingWhatsNew = MonoSingleton<WhatsNewWindow>.Instance != null && MonoSingleton<WhatsNewWindow>.Instance.WindowRoot != null && MonoSingleton<WhatsNewWindow>.Instance.WindowRoot.activeInHierarchy;
		return isShowingWhatsNew || ShouldWaitCommon();
	}
	
	IEnumerator WaitWhatsNewWindow()
	{
		while (ShouldWaitBeforOpenWhatsNewWindow())
		{
			yield return new WaitForSeconds(0.5f);
		}

		// The window opens only if the singleton exists and reports ShouldShow once the wait ends.
		if (MonoSingleton<WhatsNewWindow>.Instance != null && MonoSingleton<WhatsNewWindow>.Instance.ShouldShow)
		{
			HandleShowWhatsNewWindow(true);
		}
	}

	bool ShouldWaitBeforOpenWhatsNewWindow()
	{
		bool showingRateMyApp = RateMyAppWindow != null && RateMyAppWindow.activeInHierarchy;
		return showingRateMyApp || ShouldWaitCommon();
	}


	/// <summary>
	/// Any one of these conditions delays both popups. The loading screen is in a state other than
	/// Null. The unlocks window is up or cached achievements remain. A tutorial or hint is running.
	/// The game settings are open. A purchase is unresolved or a dialog is showing. The state is
	/// not Initial. The ActionQueue still holds actions.
	/// </summary>
	bool ShouldWaitCommon()
	{
		bool isInLoadingState = LoadingScreen.GetState() != LoadingScreen.State.Null;
		bool achievementsWatingOnUI = UnlocksWindow.gameObject.activeInHierarchy || GameManager.CurrentPlayer.GetCachedAchievements().Count > 0;
		bool tutorialFTUE = TutorialController.Instance.InHint || TutorialController.Instance.InAnyTutorial;
		bool inGameSettingsOpen = GameSettingsWindow.WindowShowing;
		bool dialogOpenOrMTXPurchaseHappening = !MTXResolutionCache.AllowNewPurchase() || DialogWindow.IsShowing();
		bool notInInitialState = CurrentState != State.Initial;
		return  isInLoadingState || achievementsWatingOnUI || tutorialFTUE || inGameSettingsOpen || dialogOpenOrMTXPurchaseHappening || notInInitialState || (ActionQueue.Length > 0);
	}
	#endregion

	// In-game input interface
	public bool OnTouchBegan(int touchId, Vector2 screenPos)
	{
		// Any touch start cancels pending placement buttons and runs the stored cancel action, if
		// any. With nothing shown, both fields are null and nothing happens. It returns false so
		// the touch still reaches other listeners.
		BuildButtons_OnCancelPressed();
		return false;
	}
	
	/// <summary>
	/// The remaining input callbacks neither consume input nor react to it.
	/// </summary>
	public bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}
	
	public bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}
	
	public void OnTouchEnded(int touchId)
	{
	}

	public bool OnTap(int touchId, Vector2 screenPos)
	{
		return false;
	}

	public bool OnHold(int touchId, Vector2 screenPos)
	{
		return false;
	}

	public void OnUIClick()
	{	
	}

	// Drag/drop buildings - used by building controller to show/hide confirm UI

	private void HandleShowConfirmButtons( Vector2 worldTarget, float buttonSpacing, System.Action confirm, System.Action cancel, System.Func<bool> stillValid )
	{
		// Reuses the existing instance if buttons are already up. In that case it reattaches them
		// and overwrites both stored actions, so the previous placement's confirm or cancel never
		// runs.
		if( m_confirmCancelButtons == null )
		{
			m_confirmCancelButtons = (GameObject)UnityEngine.Object.Instantiate( Resources.Load("UI/BuildButtons") );
		}
		
		if( m_confirmCancelButtons != null )
		{
			BuildButtonsController buildButtons = m_confirmCancelButtons.GetComponent<BuildButtonsController>();

			// The 2D target maps onto the ground plane at height 1.5, so (3.5, 7.5) becomes (3.5,
			// 1.5, 7.5). The button callbacks are bound by method name on this GameObject, so
			// renaming the two BuildButtons_ methods breaks the link.
			buildButtons.AttachToGameObject( base.gameObject, new Vector3( worldTarget.x, 1.5f, worldTarget.y ), buttonSpacing );
			buildButtons.SetBuildButtonCallback( base.gameObject, "BuildButtons_OnConfirmPressed" );
			buildButtons.SetCancelButtonCallback( base.gameObject, "BuildButtons_OnCancelPressed" );

			m_confirmFunc = confirm;
			m_cancelFunc = cancel;
			m_confirmCancelButtons.SetActive(true);
		}
	}
	
	/// <summary>
	/// The stored action runs before deactivation clears it. A null action still hides the buttons.
	/// </summary>
	private void BuildButtons_OnConfirmPressed()
	{
		if( m_confirmFunc != null )
		{
			m_confirmFunc();
		}
		
		DeactivateConfirmButtons();
	}
	
	private void BuildButtons_OnCancelPressed()
	{
		if( m_cancelFunc != null )
		{
			m_cancelFunc();
		}
		
		DeactivateConfirmButtons();
	}
	
	/// <summary>
	/// Hides the buttons, clears both actions and drops the reference. This happens only when an
	/// instance is held, and the next show loads a new instance.
	/// </summary>
	private void DeactivateConfirmButtons()
	{
		if( m_confirmCancelButtons != null )
		{
			m_confirmCancelButtons.SetActive(false);
			m_confirmFunc = null;
			m_cancelFunc = null;
			
			UnityEngine.Object.Destroy(m_confirmCancelButtons);
			m_confirmCancelButtons = null;
		}
	}
	
}
