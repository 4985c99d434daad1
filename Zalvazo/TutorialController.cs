/*
 * Runs the first-run tutorial and the later hint sequences. Each sequence is looked up by ID in
 * loaded tutorial data, started through StartHintSequence or StartTutorialSequence, and set up by
 * a coroutine that gates input, adds pointers, subscribes to game events and moves the camera
 * according to its tutorial type. EndCurrentTutorialSequence undoes that setup, then chains to the
 * next sequence or to a queued hint. The shared state is the current and pending IDs, the hint
 * queue, UI exception objects registered per sequence, and world pointers. Other game code asks
 * CanBuild, AllowBuild, IsDiggable and CanDeployCreature to restrict actions while a step runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using dkprotocol;
using Newtonsoft.Json;
using PlayHaven;
using UnityEngine;

/// <summary>
/// Singleton component; the static helpers below reach it through
/// MonoSingleton&lt;TutorialController&gt;.Instance and return early when no instance exists.
/// </summary>
public class TutorialController : MonoSingleton<TutorialController>
{	
	/// <summary>
	/// Seconds that CheckPostFtueEula waits, through Invoke, before ShowPostFtueEula switches the
	/// loading screen to the EULA state.
	/// </summary>
	public const float c_POST_FTUE_EULA_DELAY = 1f;
	
	/// <summary>
	/// Window that shows sequence text and arrows; both the start and end coroutines stop with
	/// yield break when it is null, so nothing runs without it.
	/// </summary>
	public TutorialWindow tutorialWindow;
	/// <summary>
	/// Activated only while a NameDungeon sequence runs and deactivated when that sequence ends.
	/// </summary>
	public NameDungeonWindow nameDungeonWindow;
	
	/// <summary>
	/// Spawn tile for the creature made by ReleaseTheChicken; Update only steers the chicken after
	/// it has left this tile and stopped moving.
	/// </summary>
	public int chickenStartX;
	public int chickenStartY;
	/// <summary>
	/// First destination, used by RunTheChicken when a RunningOfTheChicken sequence starts.
	/// </summary>
	public int chickenPathToOneX;
	public int chickenPathToOneY;
	/// <summary>
	/// Second destination; Update paths the stopped chicken here and kills it once it stops on this
	/// column (only x is compared).
	/// </summary>
	public int chickenPathToTwoX;
	public int chickenPathToTwoY;
	
	/// <summary>
	/// Sequence definitions keyed by ID. Most lookups check ContainsKey first, but several event
	/// handlers index the current ID directly and expect it to exist.
	/// </summary>
	private TutorialData m_tutorialData;
	/// <summary>
	/// Hint ID configuration: single IDs per event plus dictionaries keyed by raid name, creature
	/// type, achievement, tile type and similar strings.
	/// </summary>
	private HintData m_hintData;
	
	/// <summary>
	/// The sequence that is actually running. It is set only after the start coroutine passes its
	/// delay and redirects, and reset to TUTORIAL_NONE when a sequence ends.
	/// </summary>
	private TutorialSequenceID m_currentTutorialSequence;
	/// <summary>
	/// Set at once by StartTutorialSequence, before the coroutine runs, so CanBuild and
	/// StartHintSequence see that a sequence is coming. A QUIT_DIALOG end keeps it so
	/// ResumeTutorial can restart the step.
	/// </summary>
	private TutorialSequenceID m_pendingTutorialSequence;
	
	/// <summary>
	/// Computed once in SingletonAwake from the raid state and the opponent flag; it is not
	/// refreshed afterwards.
	/// </summary>
	private bool m_scoutingTutorialDungeon;
	
	private CameraController m_cameraController;
	/// <summary>
	/// Time.time deadline for auto advance; 0 means none. Update ends the current sequence once
	/// Time.time reaches it.
	/// </summary>
	private float m_timeToAutoAdvance;
	/// <summary>
	/// Creature spawned by ReleaseTheChicken; Update drives it while non-null and clears it when it
	/// dies.
	/// </summary>
	private Creature m_chicken;
	
	/// <summary>
	/// UI objects registered per sequence through RegisterUIExceptionObject. The first entry of a
	/// list is also the object the tutorial window points its arrow at.
	/// </summary>
	private Dictionary<TutorialSequenceID, List<GameObject>> m_exceptionObjects = new Dictionary<TutorialSequenceID, List<GameObject>>();
	/// <summary>
	/// Arrow objects created by the start coroutine; every end destroys and clears them all.
	/// </summary>
	private List<GameObject> m_worldPointers = new List<GameObject>();
	
	/// <summary>
	/// Single saved slot: each SetCameraStateAndCachePreviousState overwrites it, and
	/// RestorePreviousCameraState puts it back when the sequence ends.
	/// </summary>
	private UICamera.UIState m_previousCameraState;
	
	/// <summary>
	/// Button pulsed by the repeating PulseCreatureButton invoke during a QueueUpToArmySize
	/// sequence.
	/// </summary>
	private CreatureGridButton m_currentCreatureButton;
	
	/// <summary>
	/// Hints requested while another sequence, an action, a replay dialog or the loading screen was
	/// busy. Served first-in first-out, with no duplicates.
	/// </summary>
	private readonly List<TutorialSequenceID> m_hintSequenceQueue = new List<TutorialSequenceID>();
	
	/// <summary>
	/// Number of deploys granted by CanDeployCreature. DeployMinions steps compare it with
	/// armySize; it is not reset anywhere in this class.
	/// </summary>
	private uint m_numCreaturesDeployed;
	
	/// <summary>
	/// Set while the post-tutorial EULA is pending so that ending a sequence does not clear the UI
	/// exception objects.
	/// </summary>
	private bool m_preventEnablingUI;
	
	/// <summary>
	/// True from the start of a non-main sequence with startMiniTutorial until a sequence with no
	/// next sequence ends.
	/// </summary>
	private bool m_inMiniTutorial;
	
	/// <summary>
	/// First sequence of the running mini tutorial. SaveMiniTutorial marks it shown once a
	/// completing step is shown, then resets it.
	/// </summary>
	private TutorialSequenceID m_miniTutorialStartSequence;
	
	/// <summary>
	/// Half-width, in tiles, of the square around the target build tile that
	/// ValidBuildCursorPosition accepts.
	/// </summary>
	public float PlaceBuildingCursorRadius = 3f;
	
	/// <summary>
	/// Raised right after m_currentTutorialSequence changes to a newly started sequence.
	/// </summary>
	public static event Action CurrentSequenceChanged;
	/// <summary>
	/// Raised with true when a PinchToZoomCamera sequence starts and with false when it ends.
	/// </summary>
	public event NotifyPinchToZoomTutorial PinchToZoomTutorial;
	/// <summary>
	/// Raised when a SlapImps sequence starts; the listener later calls EndSlapImpTutorialSequence.
	/// </summary>
	public event NotifySlapImpsTutorial SlapImpsTutorial;
	/// <summary>
	/// The subscriber's return value decides whether a dig-type sequence counts as started. With no
	/// subscriber OnDigTutorial returns false, so the sequence ends immediately.
	/// </summary>
	public event NotifyDigTutorial DigTutorial;
	
	/// <summary>
	/// Tint passed to EffectController.TintObject for the chicken's game object.
	/// </summary>
	public Color chickenColorTint = new Color(77f, 61f, 69f, 0f);
	
	/// <summary>
	/// True only when this controller woke up in a raid against the tutorial dungeon while scouting
	/// it.
	/// </summary>
	public bool ScoutingTutorialDungeon
	{
		get { return m_scoutingTutorialDungeon; }
	}
	
	/// <summary>
	/// The main tutorial counts as running until the player's saved sequence is TUTORIAL_COMPLETE.
	/// It reports false before a player exists.
	/// </summary>
	public bool InMainTutorial
	{
		get
		{
			if (GameManager.CurrentPlayer == null)
				return false;
			
			return GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_COMPLETE;
		}
	}
	
	/// <summary>
	/// Set and cleared by the start and end coroutines, not derived from saved data like
	/// InMainTutorial.
	/// </summary>
	public bool InMiniTutorial
	{
		get { return m_inMiniTutorial; }
	}
	
	public bool InAnyTutorial
	{
		get { return InMainTutorial || InMiniTutorial; }
	}
	
	/// <summary>
	/// Indexes the data without ContainsKey, so a current ID missing from the data would throw
	/// here.
	/// </summary>
	public bool InHint
	{
		get {
			return m_currentTutorialSequence != TutorialSequenceID.TUTORIAL_NONE && m_tutorialData.TutorialSequences[m_currentTutorialSequence].IsHint();
		}
	}
	
	/// <summary>
	/// Zoom height for the pinch tutorial; 0 when nothing is running.
	/// </summary>
	public float PinchToZoomHeight
	{
		get
		{
			if(m_currentTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
				return 0f;
			
			return m_tutorialData.TutorialSequences[m_currentTutorialSequence].pinchToZoomHeight;
		}
	}
	
	/// <summary>
	/// Refuses building only in the gap where a PlaceBuilding sequence is pending but its coroutine
	/// has not yet made it current. That keeps a build from slipping in before the step takes
	/// control; in every other case it returns true.
	/// </summary>
	public bool CanBuild()
	{
		if(m_currentTutorialSequence == TutorialSequenceID.TUTORIAL_NONE
			&& m_pendingTutorialSequence != TutorialSequenceID.TUTORIAL_NONE)
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_pendingTutorialSequence];
			return sequence.tutorialType != TutorialType.PlaceBuilding;
		}
		
		return true;
	}
	
	/// <summary>
	/// Loads both data sets, works out scouting mode, caches the camera controller, and listens for
	/// disconnects so a running sequence can be ended.
	/// </summary>
	protected override void SingletonAwake()
	{
		m_tutorialData = TutorialDataFactory.GetTutorialData();
		m_hintData = TutorialDataFactory.GetHintData();
		m_scoutingTutorialDungeon = DkUtil.IsCurrentGameState<PvpRaidState> () && GameManager.PvpPlayer != null && GameManager.PvpPlayer.IsScoutingTutorialDungeon;
		
		if(m_cameraController == null)
		{
			m_cameraController = (CameraController)FindObjectOfType(typeof(CameraController));
		}
		
		GameStateMachine.Disconnected += GameStateMachine_Disconnected;
		
		// Migrate seen hints
		var seenHintsArray = new List<string>(DkUtil.GetPlayerPrefStringArray(DkUtil.GetHintPlayerPrefKey("seen_hints_array")));
		
		// Hint names stored in a player-pref string array are parsed case-insensitively into enum
		// values and reported to the server in one ShownHint message. An empty array sends
		// nothing.
		if(seenHintsArray.Count > 0)
		{
			var seenHintsData = new ShownHint();
			
			for(int i = 0; i < seenHintsArray.Count; i++)
			{
				try
				{
					// Names that no longer match an enum member throw in Enum.Parse and are
					// skipped by the empty catch.
					var hint = (TutorialSequenceID) Enum.Parse(typeof(TutorialSequenceID), seenHintsArray[i], true);
					
					seenHintsData.hint_id.Add((uint) hint);
				}
				catch(Exception)
				{
					// We don't care about invalid hints.
				}
			}
			
			ClientNet.SendMessageToUEP<ShownHint>(MessageType.MsgType_ShownHint, seenHintsData);
		}
	}
	
	private void Start()
	{
		// While the player is still on the welcome step, no loading-screen hook is added, so
		// nothing is started when the loading screen hides.
		if(GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_WELCOME)
			LoadingScreen.OnHide += LoadingScreen_OnHide;
		
		if(GameManager.CombatManager != null)
		{
			// The main tutorial listens for combat end to report a finished tutorial raid. Other
			// combat, except replays, listens for results to fire victory or loss hints.
			if(InMainTutorial)
				GameManager.CombatManager.OnCombatEnd += CombatManager_OnCombatEnd;
			else if(!DkUtil.IsCurrentGameState<PvpReplayState>())
				GameManager.CombatManager.OnCombatResults += CombatManager_OnCombatResults;
		}
	}
	
	/// <summary>
	/// Runs once when the loading screen hides. In the main tutorial it starts the pending
	/// transition sequence, else the saved one. Outside it, it fires raid hints in priority order
	/// or build-mode hints.
	/// </summary>
	private void LoadingScreen_OnHide()
	{
		if(GameStateMachine.GameState != null)
		{
			if(InMainTutorial)
			{
				if(DkUtil.IsCurrentGameState<PvpRaidState>() || DkUtil.IsCurrentGameState<BuildModeState>())
				{
					// A transition sequence stored by SaveTutorialSequence takes precedence; it is
					// cleared right after so it starts only once.
					if(GameManager.CurrentPlayer.TransitionTutorialSequence != TutorialSequenceID.TUTORIAL_NONE)
					{
						StartTutorialSequence(GameManager.CurrentPlayer.TransitionTutorialSequence);
						GameManager.CurrentPlayer.TransitionTutorialSequence = TutorialSequenceID.TUTORIAL_NONE;
					}
					else
						StartTutorialSequence(GameManager.CurrentPlayer.saved_tutorial_sequence);
				}
			}
			else
			{
				// First raid with immortal takes precedence over first raid with banner
				if(DkUtil.IsCurrentGameState<PvpRaidState>())
				{
					// Tracks whether a higher-priority raid hint took effect, so the guild-banner
					// hint is tried only if the immortal hint did not start or queue.
					bool started = false;
					
					if(GameManager.CombatType != CombatType.PVE_DEFENSE
						&& GameManager.CurrentPlayer.ActiveImmortal != null)
						started = StartHintSequence(m_hintData.first_raid_with_immortal);
					
					// First raid with banner takes precedence over first raid
					if(!started 
						&& GameManager.CombatType != CombatType.PVE_DEFENSE
						&& GameManager.CurrentPlayer.army.HasAvailableTroops(ArmyType.ARMY_GUILD))
						started = StartHintSequence(m_hintData.first_raid_with_guild_banner);
					
					// PVE attack against an opponent with an immortal: the hint depends on whether
					// the player has a completed guard post.
					if(GameManager.CombatType == CombatType.PVE_ATTACK
						&& GameManager.PvpPlayer.ActiveImmortal != null)
					{
						// attacking raids
						if(GameManager.CurrentPlayer.Dungeon.HasCompletedBuildingOfType("guard_post"))
							StartHintSequence(m_hintData.first_pve_immortal_with_guard_post);
						else
							StartHintSequence(m_hintData.first_pve_immortal_without_guard_post);
					}
					
					// PVE raid start hint sequences
					string raidName = GameManager.DefenseRaid == null ? GameManager.PvpPlayer.dungeon_name : GameManager.DefenseRaid.raid_name;
					// A raid-specific before-start hint, gated by the PVE hint setting, wins over
					// the combat-type hints below. Replays skip it and fall through to them.
					if(!DkUtil.IsCurrentGameState<PvpReplayState>() && m_hintData.before_start_hint_sequences.ContainsKey(raidName))
						StartPVEHintSequence(m_hintData.before_start_hint_sequences[raidName]);
					else if(GameManager.CombatType == CombatType.PVP_SELF)
						StartHintSequence(m_hintData.self_raid_hint);
					else if(GameManager.CombatType == CombatType.PVP_GUILD)
						StartHintSequence(m_hintData.test_guild_hint);
					else if(GameManager.CombatType == CombatType.PVP_FRIEND)
						StartHintSequence(m_hintData.test_friend_hint);
					else if(GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid)
						StartHintSequence(m_hintData.before_start_daily_raid_hint_sequence);
				}
				else if(DkUtil.IsCurrentGameState<BuildModeState>())
				{
					// Each configured build-mode hint is tried in turn. After the first one
					// starts, the rest find the controller busy and are queued, so they play one
					// after another.
					if(m_hintData.daily_raid_hint_sequence != TutorialSequenceID.TUTORIAL_NONE)
						StartHintSequence(m_hintData.daily_raid_hint_sequence);
					if(m_hintData.tournament_start_hint_sequence != TutorialSequenceID.TUTORIAL_NONE)
						StartHintSequence(m_hintData.tournament_start_hint_sequence);
					if(m_hintData.tournament_closed_hint_sequence != TutorialSequenceID.TUTORIAL_NONE)
						StartHintSequence(m_hintData.tournament_closed_hint_sequence);
					// The rearm hint waits in a coroutine until the camera's autopilot finishes.
					if(GameManager.Layout.RearmAllTrapsCost() > 0)
						StartCoroutine(StartRearmHintSequenceCR());
				}
			}
		}
		
		// One-shot handler: it unsubscribes itself.
		LoadingScreen.OnHide -= LoadingScreen_OnHide;
		
		// Creature purchases are tracked only in build mode, for army-size steps and
		// first-purchase hints.
		if(GameManager.CreatureManager != null && DkUtil.IsCurrentGameState<BuildModeState>())
		{
			GameManager.CreatureManager.CreaturePurchased += CreatureManager_CreaturePurchased;
		}
	}
	
	private void Update()
	{
		// Acts only once the chicken has left its start tile and stopped moving, meaning its last
		// path has ended.
		if(m_chicken != null && !m_chicken.Moving && m_chicken.Tile != new IntVector2(chickenStartX, chickenStartY))
		{
			IntVector2 run = new IntVector2(chickenPathToTwoX, chickenPathToTwoY);
			// Stopped on the second destination's column: its chicken status is removed, it takes
			// 1000 damage from itself, and the reference is dropped so Update ignores it.
			if(m_chicken.Tile.x == run.x){
				m_chicken.RemoveStatusEffect(StatusFlag.STATUS_CHICKEN);
				m_chicken.ReceiveDamage(1000, m_chicken, DamageType.DMG_NORMAL, string.Empty);
				m_chicken = null;
			}
			else
			{
				// Otherwise the status is re-applied for 10000, the creature is marked scared and
				// set running toward the second destination.
				m_chicken.RemoveStatusEffect(StatusFlag.STATUS_CHICKEN);
				m_chicken.AddStatusEffect(StatusFlag.STATUS_CHICKEN, 10000);
				m_chicken.Scared = true;
				m_chicken.TryPathTo(run, 1, 1);
				m_chicken.CreatureState = CreatureState.Run;
			}
		}
		
		// A zero deadline disables this check.
		if(m_timeToAutoAdvance > 0f && Time.time >= m_timeToAutoAdvance)
			EndCurrentTutorialSequence();
	}
	
	/// <summary>
	/// Detaches from static events so a destroyed instance is not called back.
	/// </summary>
	private void OnDestroy()
	{
		LoadingScreen.OnHide -= LoadingScreen_OnHide;
		GameStateMachine.Disconnected -= GameStateMachine_Disconnected;
		if(GameManager.CreatureManager != null)
		{
			GameManager.CreatureManager.CreaturePurchased -= CreatureManager_CreaturePurchased;
		}
	}
	
	/// StartFooSequence() - per-room hints or other one-off places for historical reasons this is a static method
	/// StartHintSequenceQueue() - process hints that are queued
	/// StartHintSequence() - generic hints or rules to determine when one-off hints should fire. most shouldn't call this
	/// StartTutorialSequence() - don't call this directly unless absolutely necessary
	/// no other methods should begin a hint sequence
	
	public static void StartDigHintSequence(DungeonCube cube)
	{
		// Static entry for dig code; it does nothing when no controller exists.
		if(MonoSingleton<TutorialController>.Instance == null)
			return;

		MonoSingleton<TutorialController>.Instance.HandleDigHintSequence(cube);
	}

	/// <summary>
	/// Returns whether the gate hint started or was queued, and false when there is no controller
	/// or no hint for the tile type.
	/// </summary>
	public static bool StartDigGateHintSequence(DungeonCube cube)
	{
		if(MonoSingleton<TutorialController>.Instance == null)
			return false;
		
		return MonoSingleton<TutorialController>.Instance.HandleDigGateHintSequence(cube);
	}

	public static void StartLeagueHintSequence()
	{
		if(MonoSingleton<TutorialController>.Instance == null)
			return;
		
		MonoSingleton<TutorialController>.Instance.StartHintSequence(MonoSingleton<TutorialController>.Instance.m_hintData.league_hint_sequence );
	}
	
	public static void StartFirstTournamentHintSequence()
	{
		if(MonoSingleton<TutorialController>.Instance == null)
			return;
		
		MonoSingleton<TutorialController>.Instance.StartHintSequence(MonoSingleton<TutorialController>.Instance.m_hintData.first_tournament_hint_sequence);
	}
	
	public void StartFillHintSequence()
	{
		StartHintSequence(m_hintData.fill_hint_sequence );
	}
	
	public bool StartAlreadyCompletedRaidHintSequence()
	{
		return StartHintSequence(m_hintData.already_completed_raid_hint_seqeuence);
	}

	/// <summary>
	/// Looks up the hint by purchased creature type; types without an entry do nothing.
	/// </summary>
	public void StartFirstCreatureHintSequence( string creature )
	{
		if (m_hintData.first_summon_hint_sequences.ContainsKey(creature) )
			StartHintSequence( m_hintData.first_summon_hint_sequences[creature] );
	}
	
	/// <summary>
	/// Non-immortal names do nothing. For immortals the generic first-purchase hint is tried first;
	/// the per-immortal hint usually lands in the queue behind it.
	/// </summary>
	public void StartImmortalPurchasedHintSequence( string immortal )
	{
		if (Creature.IsImmortalByName(immortal))
		{
			StartHintSequence(m_hintData.first_immortal_bought);
			if (m_hintData.immortal_purchased_hint_sequences.ContainsKey(immortal) )
				StartHintSequence( m_hintData.immortal_purchased_hint_sequences[immortal] );
		}
	}
	
	/// <summary>
	/// The achievement's list is searched for the entry whose rank equals the unlocked rank; no
	/// match starts nothing.
	/// </summary>
	public void StartAchievementHintSequence( string achievement, uint rank )
	{
		if(m_hintData.achievement_unlocked_hint_seqeuences.ContainsKey(achievement) && m_hintData.achievement_unlocked_hint_seqeuences[achievement] != null)
		{
			AchievementHintData hintData = m_hintData.achievement_unlocked_hint_seqeuences[achievement].Find(( AchievementHintData a ) => { return a.rank == rank; });
			if(hintData != null)
				StartHintSequence( hintData.hint_sequence );
		}
	}
	
	public void StartCreatureLimitHintSequence( string creature )
	{
		if (m_hintData.creature_limit_hint_sequences.ContainsKey(creature) )
			StartHintSequence( m_hintData.creature_limit_hint_sequences[creature] );
	}
	
	/// <summary>
	/// Player setting that gates every raid-specific PVE hint.
	/// </summary>
	private void StartPVEHintSequence(TutorialSequenceID sequence)
	{
		if(GameSettingsWindow.PveHints)
			StartHintSequence(sequence);
	}

	public void StartFormConfirmationHintSequence(string ticketType)
	{
		if(m_hintData.form_confirmation_hint_sequences.ContainsKey(ticketType))
			StartHintSequence(m_hintData.form_confirmation_hint_sequences[ticketType]);
	}
	
	public void StartFormConfirmationErrorHintSequence()
	{
		StartHintSequence(m_hintData.form_confirmation_error);
	}
	
	public enum GuildWindowHintType
	{
		PERKS,
		TROOP_DONATION,
		TROOP_WITHDRAWAL
	}
	
	/// <summary>
	/// The enum name, lowercased, is the dictionary key; for example TROOP_DONATION looks up
	/// "troop_donation".
	/// </summary>
	public void StartGuildWindowHintSequence(GuildWindowHintType type)
	{
		if(m_hintData.guild_window_hint_sequences.ContainsKey(type.ToString().ToLower()))
			StartHintSequence(m_hintData.guild_window_hint_sequences[type.ToString().ToLower()]);
	}
	
	/// <summary>
	/// Yields one frame first so a camera move started in the same frame is visible, then yields
	/// until autopilot is off.
	/// </summary>
	public IEnumerator StartRearmHintSequenceCR()
	{
		CameraController cameraController = Camera.main.GetComponent<CameraController>();
		yield return null;
		while(cameraController.AutoPilot)
		{
			yield return null;
		}
		StartHintSequence(m_hintData.rearm_hint_sequence);
	}
	
	public void StartResupplyHintSequence()
	{
		StartHintSequence(m_hintData.resupply_hint_sequence);
	}
	
	public void StartDailyAttackBonusHintSequence()
	{
		StartHintSequence(m_hintData.daily_attack_bonus_hint_sequence);
	}
	
	public void StartRevengeBonusHintSequence()
	{
		StartHintSequence(m_hintData.revenge_bonus_hint_sequence);
	}
	
	public void StartWinStreakBonustHintSequence()
	{
		StartHintSequence(m_hintData.win_streak_bonus_hint_sequence);
	}
	
	public void StartFirstDungeonHeartUpgradeAvailableHintSequence()
	{
		StartHintSequence(m_hintData.first_dungeon_heart_upgrade_available_hint_sequence);
	}

	public void StartCollectManaBeforeUnlockingASpellHintSequence()
	{
		StartHintSequence(m_hintData.collect_mana_before_unlocking_a_spell_hint_sequence);
	}

	public void StartOpenChallengeWindowHintSequence()
	{
		StartHintSequence(m_hintData.open_challenge_window_hint_sequence);
	}

	/// <summary>
	/// Pops the oldest queued hint. If that hint is no longer showable, StartHintSequence calls
	/// back here, so stale entries are drained until one starts or queues. It returns false only
	/// when the queue is empty.
	/// </summary>
	public bool StartHintSequenceQueue()
	{
		if(m_hintSequenceQueue.Count > 0)
		{
			TutorialSequenceID sequence = m_hintSequenceQueue[0];
			
			m_hintSequenceQueue.RemoveAt(0);
			
			return StartHintSequence(sequence);
		}
		
		return false;
	}

	/// <summary>
	/// Returns true when the hint was started or queued. A hint that ShowHintSequence rejects is
	/// dropped, unless FORCE is given, and the queue gets its chance instead. For example, if hint
	/// A runs when B is requested, B is queued and EndCurrentTutorialSequenceCR starts it after A
	/// ends.
	/// </summary>
	public bool StartHintSequence(TutorialSequenceID sequence, HintStartOption startOption = HintStartOption.NORMAL)
	{
		if(startOption != HintStartOption.FORCE && !ShowHintSequence(sequence))
			return StartHintSequenceQueue();
		
		// Any running or pending sequence, queued action, open replay dialog or visible loading
		// screen defers the hint to the queue.
		if (m_currentTutorialSequence != TutorialSequenceID.TUTORIAL_NONE
			|| m_pendingTutorialSequence != TutorialSequenceID.TUTORIAL_NONE 
			|| ActionQueue.Length > 0
			|| ReplayDialogWindow.IsWindowOpen
			|| LoadingScreen.GetState() != LoadingScreen.State.Null)
		{
			if(!m_hintSequenceQueue.Contains(sequence))
				m_hintSequenceQueue.Add(sequence);
		}
		else
			StartTutorialSequence(sequence);
		
		return true;
	}

	/// <summary>
	/// Pending and save happen before the coroutine, so the step is recorded even if it never runs.
	/// With a dialog open or the loading screen in its error state, the step stays pending and can
	/// be resumed later.
	/// </summary>
	public void StartTutorialSequence(TutorialSequenceID sequence)
	{
		m_pendingTutorialSequence = sequence;
		SaveTutorialSequence(sequence);

		if(!DialogWindow.IsShowing() && LoadingScreen.GetState() != LoadingScreen.State.Error)
			StartCoroutine(StartTutorialSequenceCR(sequence));
	}
	
	/// <summary>
	/// Unfinished tutorial raids have rewards still to pay. For gold, with the attack raid
	/// unfinished and the defense raid done, only the attack raid's gold amount is returned. Other
	/// resource types give 0.
	/// </summary>
	public static uint GetResourceTutorialReduction(ResourceMeter.Resource type)
	{
		if (GameManager.CurrentPlayer == null)
			return 0;

		uint tutorialResource = 0;
		switch (type)
		{
		case ResourceMeter.Resource.Gold:
			tutorialResource += GameManager.CurrentPlayer.completed_tutorial_attack_raid ? 0 : GameManager.CoreData.tutorial_attack_raid_reward_gold_amount;
			tutorialResource += GameManager.CurrentPlayer.completed_tutorial_defense_raid ? 0 : GameManager.CoreData.tutorial_defense_raid_reward_gold_amount;
			break;
		case ResourceMeter.Resource.Stone:
			tutorialResource += GameManager.CurrentPlayer.completed_tutorial_attack_raid ? 0 : GameManager.CoreData.tutorial_attack_raid_reward_stone_amount;
			tutorialResource += GameManager.CurrentPlayer.completed_tutorial_defense_raid ? 0 : GameManager.CoreData.tutorial_defense_raid_reward_stone_amount;
			break;
		}
		
		return tutorialResource;
	}
	
	/// <summary>
	/// Loads a bundled JSON text asset and deserializes it with Json.NET; the part after ";" names
	/// the asset within its category.
	/// </summary>
	public static TutorialRaidProgression GetTutorialRaidProgression()
	{
		TextAsset ftueProgression = BundleManager.LoadTutorialData("raid_progression;ftue_progression");

		return JsonConvert.DeserializeObject<TutorialRaidProgression>(ftueProgression.text);
	}

	private static PlayerData GetTutorialAttackRaidData(string raidName)
	{
		TextAsset attackRaidFTUE = BundleManager.LoadTutorialData("player;" + raidName);

		return JsonConvert.DeserializeObject<PlayerData>(attackRaidFTUE.text);
	}

	private static PVEDefenseRaidData GetTutorialDefenseRaidData(string raidName)
	{
		TextAsset defenseRaidFTUE = BundleManager.LoadTutorialData("raid_defense;" + raidName);

		return JsonConvert.DeserializeObject<PVEDefenseRaidData>(defenseRaidFTUE.text);
	}
	
	/// <summary>
	/// Builds and caches the summary in CoreData on first request; the name is added to the list
	/// before loading, so later calls read the cache.
	/// </summary>
	public static PVEAttackRaidSummary GetTutorialAttackRaidSummary(string raidName)
	{
		if(!GameManager.CoreData.attack_raids.Contains(raidName))
		{
			GameManager.CoreData.attack_raids.Add(raidName);
			PlayerData raidData= GetTutorialAttackRaidData(raidName);
			PVEAttackRaidSummary attackSummary = new PVEAttackRaidSummary(raidData.dungeon_name, raidData.gold, raidData.stone, null);
			GameManager.CoreData.AddAttackRaidSummary(attackSummary);
		}
		return GameManager.CoreData.GetAttackRaidSummary(raidName);
	}
	
	public static DefenseRaidSummary GetTutorialDefenseRaidSummary(string raidName)
	{
		if(!GameManager.CoreData.defense_raids.Contains(raidName))
		{
			GameManager.CoreData.defense_raids.Add(raidName);
			PVEDefenseRaidData raidData = GetTutorialDefenseRaidData(raidName);
			DefenseRaidSummary defenseSummary = new DefenseRaidSummary(raidData.raid_name, raidData.reward.gold, raidData.reward.stone);
			GameManager.CoreData.AddDefenseRaidSummary(defenseSummary);
		}
		return GameManager.CoreData.GetDefenseRaidSummary(raidName);
	}

	/// <summary>
	/// For attack, the loaded tutorial dungeon becomes the opponent. For defense, the current
	/// player defends against the loaded raid. A known type then switches to the raid state.
	/// </summary>
	public static void StartTutorialRaid(string raidName, RaidType type, bool scouting = false)
	{
		switch(type)
		{
		case RaidType.RAID_ATTACK:
			PlayerData attackPlayer = GetTutorialAttackRaidData(raidName);
			
			GameManager.PvpPlayer = attackPlayer;
			GameManager.PvpPlayer.IsScoutingTutorialDungeon = scouting;
			GameManager.CombatType = CombatType.PVE_ATTACK;
			break;
		case RaidType.RAID_DEFEND:
			PVEDefenseRaidData defendPlayer = GetTutorialDefenseRaidData(raidName);
			
			GameManager.DefenseRaid = defendPlayer;
			GameManager.PvpPlayer = GameManager.CurrentPlayer;
			GameManager.CombatType = CombatType.PVE_DEFENSE;
			break;
		}

		if(GameManager.PvpPlayer != null)
		{
			GameManager.PvpPlayer.IsPVEAttackRaidPlayer = (type == RaidType.RAID_ATTACK);
			// Caps the opponent's resources at their current amounts, with 0 as the argument,
			// before the raid begins.
			GameManager.PvpPlayer.SetMaxResourcesToCurrent(0);
		
			GameStateMachine.GameState = new PvpRaidState();
		}
	}

	/// <summary>
	/// A QUIT_DIALOG end keeps the pending ID for ResumeTutorial and leaves exception objects in
	/// place. Turn ticks pause only in a main tutorial raid.
	/// </summary>
	public static void PauseTutorial()
	{
		if(MonoSingleton<TutorialController>.Instance != null)
		{
			MonoSingleton<TutorialController>.Instance.EndCurrentTutorialSequence(EndTutorialSequenceType.QUIT_DIALOG);
			if(MonoSingleton<TutorialController>.Instance.InMainTutorial &&  DkUtil.IsCurrentGameState <PvpRaidState>())
				MonoSingleton<TurnController>.Instance.PauseTurnTick(TurnController.ResumeCatchUpType.NONE);
		}
	}
	
	public static void ResumeTutorial()
	{
		// Only restarts when nothing is running, replaying the pending sequence kept by a
		// QUIT_DIALOG end.
		if(MonoSingleton<TutorialController>.Instance != null && MonoSingleton<TutorialController>.Instance.m_currentTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
		{
			MonoSingleton<TutorialController>.Instance.StartTutorialSequence(MonoSingleton<TutorialController>.Instance.m_pendingTutorialSequence);
			if(MonoSingleton<TutorialController>.Instance.InMainTutorial &&  DkUtil.IsCurrentGameState <PvpRaidState>())
				MonoSingleton<TurnController>.Instance.ResumeTurnTick();
		}
	}

	/// <summary>
	/// Waits to the end of the frame, validates the ID, applies delays and redirects, makes the
	/// sequence current, then runs type-specific setup, pointer creation and the camera move. It
	/// shows the window, saves progress, and finally ends at once if the type had nothing to wait
	/// for.
	/// </summary>
	private IEnumerator StartTutorialSequenceCR(TutorialSequenceID sequence)
	{
		yield return new WaitForEndOfFrame();
		
		if(tutorialWindow == null)
			yield break;

		// Stays true until setup finishes; every early exit below clears it.
		UICamera.IsTutorialTransitioning = true;
		m_cameraController.AllowInput = true; // in case they quit the previous tutorial while a camera move was happening
			
		TelemetryManager.MarkTutorialStart(sequence);

		if(!m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			// Invalid sequence, return
			UICamera.IsTutorialTransitioning = false;
			yield break;
		}

		var tutseq = m_tutorialData.TutorialSequences[sequence];
		
		// Hints that pause combat stop turn ticks during the main tutorial's raids; the ticks
		// resume after the camera move near the end.
		if(tutseq.pauseCombat && tutseq.IsHint() && DkUtil.IsCurrentGameState <PvpRaidState> () && DkUtil.InMainTutorial)
			MonoSingleton<TurnController>.Instance.PauseTurnTick(TurnController.ResumeCatchUpType.NONE);
		
		// A startMiniTutorial sequence opens a mini tutorial only outside the main tutorial and
		// remembers its first step for SaveMiniTutorial.
		if(!InMainTutorial && tutseq.startMiniTutorial)
		{
			m_inMiniTutorial = true;
			m_miniTutorialStartSequence = sequence;
		}

		if(tutseq.deselectBuilding)
		{
			GameManager.BuildController.SelectBuilding(null);
		}

		if(tutseq.tutorialType == TutorialType.RaidTutorialDungeon)
		{
			// workaround: ugly hack to clear the dialog behind LoadingScreen before the screen transition starts
			tutorialWindow.HideTutorial();
		}


		// Non-hint delays run before the sequence becomes current, with camera input blocked. Hint
		// delays run later, after the camera arrives.
		if(!tutseq.IsHint() && tutseq.delaySeconds > 0)
		{
			m_cameraController.AllowInput = false;
			
			yield return new WaitForSeconds(tutseq.delaySeconds);
			
			m_cameraController.AllowInput = true;
		}

		// point of no return -- sequence is definitely going to run

		m_currentTutorialSequence = sequence;
		// Listeners reading the current sequence see the new ID from here on.
		if(CurrentSequenceChanged != null)
			CurrentSequenceChanged();

		AudioController.PostEvent(tutseq.startAudioEvent);

		// Redirects that skip a step the player has already done. Having other than exactly one
		// imp jumps to closing the imp window; owning a gold mine of tier above 0 jumps to the
		// treasury step. The redirect runs in its own coroutine while this one continues after a
		// frame.
		switch(sequence)
		{
			case TutorialSequenceID.TUTORIAL_PURCHASE_IMP_PRESS_BUY_BUTTON:
				if(GameManager.CurrentPlayer != null)
				{
					if(GameManager.CurrentPlayer.num_imps != 1)
					{
						StartTutorialSequence(TutorialSequenceID.TUTORIAL_PURCHASE_IMP_CLOSE_IMP_WINDOW);
						yield return null;
					}
					break;
				}
				break;
			case TutorialSequenceID.TUTORIAL_GOLD_NEW:
				if(GameManager.CurrentPlayer != null)
				{
					int level = GameManager.CurrentPlayer.Dungeon.GetHighestBuildingTier("gold_mine");
					if(level > 0)
					{
						StartTutorialSequence(TutorialSequenceID.TUTORIAL_TREASURY_NEW);
						yield return null;
					}
					break;
				}
				break;
		}

		if(tutorialWindow != null && tutorialWindow.ArrowObject != null)
		{
			// Clones the arrow, removes its UIAnchor so FloatingUIController alone positions it in
			// screen space, and rotates it 90 degrees on z. It then loops its pointing animation
			// and records it in m_worldPointers so every end destroys it.
			Action<GameObject, Vector3> createPointer = (GameObject attach, Vector3 offset) =>
			{
				GameObject pointer = Instantiate(tutorialWindow.ArrowObject) as GameObject;
				if(pointer.GetComponent<UIAnchor>() != null)
				{
					Destroy(pointer.GetComponent<UIAnchor>());
				}
				FloatingUIController floatingController = pointer.AddComponent<FloatingUIController>();
				floatingController.AttachedObject = attach;
				floatingController.worldOffset = offset;
				floatingController.ScreenSpace = true;
				floatingController.UpdateRate = 0;
				floatingController.UpdatePosition(true);

				Vector3 angles = pointer.transform.eulerAngles;
				angles.z = 90f;
				pointer.transform.eulerAngles = angles;
					
				pointer.SetActive (true);
				
				//play the sweet, sweet animation
				Animation ani = pointer.GetComponentInChildren<Animation>();
				ani.wrapMode = WrapMode.PingPong;
				ani.Play("point_01_16FPS");

				PanelManager.AddToPanel(pointer, PanelManager.Panel.TutorialArrow);
		
				m_worldPointers.Add(pointer);
			};

			if(tutseq.pointAtType == PointAtGameObjectType.Tiles)
			{
				foreach(IntVector2 pos in tutseq.diggableTiles)
				{
					// Points at the middle of each tile's x and its far edge; tile (4,7) gives
					// world offset (4.5, 0, 8) with no attached object.
					createPointer(null, new Vector3(pos.x + 0.5f, 0f, pos.y + 1f));
				}
			}
			else if(tutseq.pointAtType == PointAtGameObjectType.AllCreatures)
			{
				foreach(CreatureController cc in FindObjectsOfType(typeof(CreatureController)))
				{
					createPointer(cc.gameObject, new Vector3(0,0,.5f));
				}
			}
		}

		// With Time.time at 100 and autoAdvanceAfterSeconds of 5, Update ends the sequence at 105.
		if(tutseq.autoAdvanceAfterSeconds > 0)
		{
			m_timeToAutoAdvance = Time.time + tutseq.autoAdvanceAfterSeconds;
		}

		// showTutorial false means the type shows the window itself or needs none. startedTutorial
		// false means there is nothing to wait for, so the sequence ends once setup is done.
		bool showTutorial = true;
		bool startedTutorial = true;

		switch(tutseq.tutorialType)
		{
			case TutorialType.ReleaseTheChicken:
				ReleaseTheChicken();
				break;
			
			case TutorialType.RunningOfTheChicken:
				RunTheChicken();
				break;

			case TutorialType.RaidTutorialDungeon :
				LoadingScreen.NotifyTransitionInComplete();
				break;

			// Hard-disabling the UI leaves only the registered exception objects tappable.
			case TutorialType.TapUIElementToContinue:
				UICamera.State = UICamera.UIState.UI_HARD_DISABLED;
				ShowExceptionTutorial();
				showTutorial = false;
				break;

			case TutorialType.TapBuildingPopupToContinue:
				ShowPopupExceptionTutorial();
				showTutorial = false;
				break;

			// Dig and fill steps allow only their listed tiles; the exception objects stay
			// tappable without blocking taps behind them.
			case TutorialType.DigTiles:
			case TutorialType.FillTiles:
				startedTutorial = OnDigTutorial(true, sequence);
				AddExceptionObjectsToCamera(false);
				break;
			case TutorialType.AccelerateDig:
				startedTutorial = OnDigTutorial(true, sequence);
				ShowExceptionTutorial();
				showTutorial = false;
				break;
			case TutorialType.DigTilesStart:
				startedTutorial = OnDigTutorial(true, sequence);
				break;
			
			case TutorialType.PinchToZoomCamera:
				OnPinchToZoomTutorial(true);
				break;
			
			// The auto-advance deadline is cleared so it does not run during slapping;
			// EndSlapImpTutorialSequence sets it once slapping is done.
			case TutorialType.SlapImps:
				ShowExceptionTutorial();

				OnStartSlapImpTutorial();

				m_timeToAutoAdvance = 0.0f;
				break;

			// The step ends from Layout_BuildingAdded when the right building lands on the right
			// tile; build mode is forced on and camera input locked until then.
			case TutorialType.PlaceBuilding:
				SetCameraStateAndCachePreviousState(UICamera.UIState.UI_SOFT_DISABLED);
				if(GameManager.Layout != null)
					GameManager.Layout.BuildingAdded += Layout_BuildingAdded;

				GameManager.BuildManager.ToggleBuildMode(true);
				AddExceptionObjectsToCamera(false);

				m_cameraController.AllowInput = false;
				break;

			case TutorialType.SelectBuildingToContinue:
				SetCameraStateAndCachePreviousState(UICamera.UIState.UI_SOFT_DISABLED);
				AddExceptionObjectsToCamera(false);

				m_cameraController.AllowInput = false;
				break;

			// Both types end through OnCreatureDeath, but only WaitForAllDead acts on the deaths.
			case TutorialType.WaitForAllDead:
			case TutorialType.DragonsBreath:
				SetCameraStateAndCachePreviousState(UICamera.UIState.UI_SOFT_DISABLED);
				if(GameManager.CreatureManager != null)
					GameManager.CreatureManager.CreatureDied += OnCreatureDeath;
				m_cameraController.AllowInput = false;
				break;

			case TutorialType.NameDungeon:
				ClientNet.OnNameDungeonResponseReceived += ClientNet_OnNameDungeonResponseReceived;
				if(nameDungeonWindow != null)
				{
					nameDungeonWindow.gameObject.SetActive(true);
				}
				break;

			case TutorialType.BuildingDestroy:
				SetCameraStateAndCachePreviousState(UICamera.UIState.UI_SOFT_DISABLED);
				Building.SomeBuildingDestroyed += OnBuildingDestroyed;
				break;

			// When the army, portals and summon queue already reach armySize, the step has nothing
			// to teach and ends at once.
			case TutorialType.QueueUpToArmySize:
				showTutorial = false;
				uint armyCount = GetArmyCount();
				if(armyCount >= tutseq.armySize)
				{
					startedTutorial = false;
				}
				else
				{
					UICamera.State = UICamera.UIState.UI_HARD_DISABLED;
					ShowExceptionTutorial();
				}
				break;
			// Every portal empty means nothing is summoning, so the step ends at once; otherwise
			// portal spawns are watched.
			case TutorialType.WaitForEmptyCreatureQueue:
				showTutorial = false;
				if(GameManager.CurrentPlayer != null)
				{
					if(GameManager.CurrentPlayer.portals.TrueForAll(( PlayerData.Portal portal ) => { return portal == null; }))
					{
						startedTutorial = false;
						break;
					}
				}
				if(GameManager.CreatureManager != null)
					GameManager.CreatureManager.PortalSpawned += CreatureManager_PortalSpawned;
				ShowExceptionTutorial();
				break;
			// A building already at the target tier ends the step. Otherwise the upgrade is
			// awaited and the building selected and centred after one frame. With no matching
			// building, the step stays current with no listener.
			case TutorialType.AccelerateBuilding:
				showTutorial = false;
				if(GameManager.Layout != null)
				{
					var building = GameManager.Layout.Buildings.Find(( Building b ) => { return b.Type == tutseq.buildingType; });
					if(building != null)
					{
						if(building.Tier == tutseq.buildingTier)
						{
						    startedTutorial = false;
						}
						else
						{
						    building.OnUpgraded += building_OnUpgraded;
						    if(GameManager.BuildController != null)
						    {
								yield return null; // Let camera center come in at launch.
								GameManager.BuildController.SelectBuilding(building);
								if(m_cameraController != null)
								{
							        m_cameraController.CenterOn(building.BuildingData);
								}
						    }
						    ShowExceptionTutorial();
						}
					}
				}
				break;
			// If the unlocks window is already open the step shows no window. Otherwise an
			// unlocked achievement hides the window.
			case TutorialType.TapUnlock:
				if(MonoSingleton<BuildUIController>.Instance != null 
					&& MonoSingleton<BuildUIController>.Instance.UnlocksWindow.gameObject.activeInHierarchy)
				{
					showTutorial = false;
				}
				else if(GameManager.CurrentPlayer != null)
				{
					GameManager.CurrentPlayer.AchievementUnlocked += CurrentPlayer_AchievementUnlocked;
				}
				break;
			// Prefers a building with tier 0 or above, else the first one found, and frames it
			// with the sequence's camera height and rate.
			case TutorialType.FirstBuildingHint:
				if(GameManager.Layout != null && GameManager.BuildController != null)
				{
					List<Building> buildings = GameManager.Layout.GetAllBuildingsOfType(tutseq.buildingType);
					if(buildings != null && buildings.Count > 0)
					{
						Building building = buildings.Find(( Building b ) => { return b.Tier >= 0; }) ?? buildings[0];
						
						m_cameraController.CenterAndZoom(building.BuildingController.CenterPosition, tutseq.cameraHeight, tutseq.cameraRate);
						GameManager.BuildController.SelectBuilding(null);
					}
				}
				break;
			case TutorialType.ConsumedBuildingHint:
				if(GameManager.Layout != null && GameManager.BuildController != null)
				{
					Building building = GameManager.Layout.Buildings.Find((Building b) => { return b.IsConsumedTrap; });
					if(building != null)
					{
						m_cameraController.CenterAndZoom(building.BuildingController.CenterPosition, tutseq.cameraHeight, tutseq.cameraRate);
						GameManager.BuildController.SelectBuilding(null);
					}
				}
				break;
			// Outside a raid the step only shows its window. In a raid, spawns are watched until
			// armySize deploys are reached.
			case TutorialType.DeployMinions:
				if(!DkUtil.IsCurrentGameState<PvpRaidState>())
				{
					// No battle.
					break;
				}

				// Hide the battle.
				SetCameraStateAndCachePreviousState(UICamera.UIState.UI_SOFT_DISABLED);
				if(GameManager.CreatureManager != null)
				{
					GameManager.CreatureManager.CreatureSpawned += CreatureManager_CreatureSpawned;
					m_cameraController.AllowInput = false;
				}
				break;
			case TutorialType.DailyRaidHint:
				BadgeController.EnableBadge("raid_button");
				BadgeController.EnableBadge("exclusive_raid");
				break;
				
			// Exists only for the camera move below; it ends once the move finishes.
			case TutorialType.HintCameraMove:
				showTutorial = false;
				startedTutorial = false;
				break;
				
			case TutorialType.Hint:
			case TutorialType.LeagueHint:
				if(MonoSingleton<RaidUIController>.Instance != null)
					RaidUIController.HideStartTimer();
                break;

            // If the achievements window is already showing, the tutorial window stays hidden
            // until the menu state changes.
            case TutorialType.WaitForAchievementsWindowClose:
                if (MenuUIController.IsAchievementsWindowShowing())
                {
                    showTutorial = false;
                } 
                MenuUIController.MenuUIStateChanged += MenuUIController_StateChanged;
                break;
            }
		
		// don't show the tutorial window until the camera has stopped moving
		bool cameraMoveDone = true;

		// The configured position is used unless a TapAnywhereToContinue step targets a building,
		// which centres on the first such building's tile plus half its footprint.
		IntVector2 cameraPosition = tutseq.cameraPosition;
		if(tutseq.tutorialType == TutorialType.TapAnywhereToContinue 
			&& tutseq.moveCameraTo == MoveCameraTo.Building)
		{
			List<Building> buildings = GameManager.Layout.GetAllBuildingsOfType(tutseq.buildingType);
			if(buildings != null && buildings.Count > 0)
			  cameraPosition = (buildings[0].Tile + buildings[0].TileFootprint/2);
		}

		// move camera over to whatever the current position is
		if(cameraPosition.x >= 0 || cameraPosition.y >= 0)
		{
			cameraMoveDone = false;
			bool previousAllowInput = m_cameraController.AllowInput;
			m_cameraController.AllowInput = false;
			// Camera input is locked during the move; the callback restores the previous setting
			// and lets the waits below continue.
			m_cameraController.CenterAndZoom(cameraPosition, tutseq.cameraHeight, tutseq.cameraRate, ()=> {
				m_cameraController.AllowInput = previousAllowInput;
				cameraMoveDone = true;
			});
		}
		
		// Hints with a delay hide the window, wait for the camera, then wait the delay with camera
		// input locked.
		if(tutseq.IsHint() && tutseq.delaySeconds > 0 )
		{
			tutorialWindow.HideTutorial ();
			while(!cameraMoveDone)
			{
				yield return null;
			}
			bool previousAllowInput = m_cameraController.AllowInput;
			m_cameraController.AllowInput = false;
			yield return new WaitForSeconds(tutseq.delaySeconds);
			m_cameraController.AllowInput = previousAllowInput;
		}
		
		if (showTutorial)
		{
			tutorialWindow.ShowTutorial(tutseq);
		}
		// Progress is saved only after the window is shown: the mini tutorial's start is marked on
		// completion, and plain hints are marked as seen.
		if(InMiniTutorial)
		{
			SaveMiniTutorial(sequence);
		}
		else if(tutseq.IsHint())
		{
			SaveHintSequence(sequence);
		}
		
		// The sequence is not handed over to the player until the camera has arrived.
		while(!cameraMoveDone)
		{
			yield return null;	
		}

		if(tutseq.pauseCombat && tutseq.IsHint() && DkUtil.IsCurrentGameState <PvpRaidState> () && DkUtil.InMainTutorial)
			MonoSingleton<TurnController>.Instance.ResumeTurnTick();
		
		// Sequences with nothing to wait for end here, and that end chains to whatever follows
		// them.
		if(!startedTutorial)
		{
			// not more actions
			EndCurrentTutorialSequence();
		}
		else
		{
			UICamera.IsTutorialTransitioning = false;

			if(tutseq.tutorialType == TutorialType.NameDungeon && nameDungeonWindow != null)
			{
				// Focuses the dungeon name field once setup is complete.
				nameDungeonWindow.m_inputField.selected = true;
			}
		}
	}
	
	/// <summary>
	/// Lifts the EULA guard, clears the UI exceptions and hands control to the loading screen's
	/// EULA state.
	/// </summary>
	private void ShowPostFtueEula()
	{
		m_preventEnablingUI = false;
		UICamera.ClearUIExceptionObjects();
		LoadingScreen.SetState(LoadingScreen.State.PostFtueEula);
	}
	
	/// <summary>
	/// Registers every object for the current sequence with the UI camera and returns the first as
	/// the arrow target, or null when there is none. blockFallthrough is passed through to the
	/// camera for each object.
	/// </summary>
	private GameObject AddExceptionObjectsToCamera(bool blockFallthrough)
	{
		if(m_exceptionObjects.ContainsKey(m_currentTutorialSequence))
		{
			List<GameObject> exceptionObjects = m_exceptionObjects[m_currentTutorialSequence];
			
			if(exceptionObjects.Count > 0)
			{
				foreach(GameObject obj in exceptionObjects)
				{
					UICamera.AddUIExceptionObject(obj, blockFallthrough);
				}
				return exceptionObjects[0];
			}
		}
		return null;
	}

	/// <summary>
	/// Does nothing outside any tutorial. Otherwise the current sequence's objects become the only
	/// tappable UI, and the window points at the first one.
	/// </summary>
	public void ShowExceptionTutorial()
	{
		if(!InAnyTutorial || tutorialWindow == null)
			return;

		GameObject obj = AddExceptionObjectsToCamera(true);

		if(obj != null && m_currentTutorialSequence != TutorialSequenceID.TUTORIAL_NONE)
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];

			if(sequence.tutorialType == TutorialType.QueueUpToArmySize)
			{
				// The pulsed CreatureGridButton sits on the exception object's grandparent; the
				// button is only found when that hierarchy is in place.
				if(obj.transform.parent != null && obj.transform.parent.transform.parent != null)
				{
					// queue up tutorial is pulsing the creature button in the queue flyout
					m_currentCreatureButton = obj.transform.parent.transform.parent.GetComponent<CreatureGridButton>();
					if(m_currentCreatureButton != null)
					{
						// Pulses every pulseInterval seconds after an initial pulseInterval delay,
						// until the end coroutine calls CancelInvoke.
						InvokeRepeating("PulseCreatureButton", sequence.pulseInterval, sequence.pulseInterval);
					}
				}
			}
		}

		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			tutorialWindow.ShowTutorial(m_tutorialData.TutorialSequences[m_currentTutorialSequence], obj);
		}
	}
	
	/// <summary>
	/// Runs only when objects are registered for the current sequence, but it targets the popups of
	/// matching buildings. When several match, each is made tappable and the arrow points at the
	/// last one.
	/// </summary>
	public void ShowPopupExceptionTutorial()
	{
		if(tutorialWindow == null)
			return;

		if(m_exceptionObjects.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];

			GameObject obj = null;
			foreach(BuildingController buildingController in FindObjectsOfType(typeof(BuildingController)))
			{
				if(buildingController.Building.Type == sequence.buildingType
					&& buildingController.PopUp != null)
				{
					UIExceptionObject exceptionObject = buildingController.PopUp.GetComponentInChildren<UIExceptionObject>();
					UICamera.AddUIExceptionObject(exceptionObject.gameObject, true);
					obj = exceptionObject.gameObject;
				}
			}
			tutorialWindow.ShowTutorial(m_tutorialData.TutorialSequences[m_currentTutorialSequence], obj);
		}
	}

	/// <summary>
	/// Unknown IDs report TapAnywhereToContinue.
	/// </summary>
	public TutorialType GetTutorialType(TutorialSequenceID sequence)
	{
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			return m_tutorialData.TutorialSequences[sequence].tutorialType;
		}
		return TutorialType.TapAnywhereToContinue;
	}
	
	/// <summary>
	/// True only for a listed tile of a DigTiles or DigTilesStart sequence.
	/// </summary>
	public bool IsDiggable(TutorialSequenceID sequence, IntVector2 position)
	{
		return IsTutorialTile(sequence, position)
			&& (m_tutorialData.TutorialSequences[sequence].tutorialType == TutorialType.DigTiles
				 || m_tutorialData.TutorialSequences[sequence].tutorialType == TutorialType.DigTilesStart);
	}
	
	public bool IsFillable(TutorialSequenceID sequence, IntVector2 position)
	{
		return IsTutorialTile(sequence, position)
			&& m_tutorialData.TutorialSequences[sequence].tutorialType == TutorialType.FillTiles;
	}
	
	/// <summary>
	/// Linear scan of the sequence's tile list; a missing sequence or null list gives false.
	/// </summary>
	private bool IsTutorialTile(TutorialSequenceID sequence, IntVector2 position)
	{
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			IntVector2[] tiles = m_tutorialData.TutorialSequences[sequence].diggableTiles;

			if(tiles == null)
				return false;
			
			for(int j = 0; j < tiles.Length; j++)
			{
				if(tiles[j] == position)
					return true;
			}
		}
		return false;
	}
	
	public IntVector2[] GetDiggableTiles(TutorialSequenceID sequence)
	{	
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			return m_tutorialData.TutorialSequences[sequence].diggableTiles;
		}
		return null;
	}
	
	/// <summary>
	/// Outputs 0 and returns false unless a tutorial is running and the current dig step sets a
	/// positive dig time.
	/// </summary>
	public bool TryGetDigTimeOverride(out int digTimeOverride)
	{
		digTimeOverride = 0;
		
		if(!InAnyTutorial)
			return false;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			if(sequence.tutorialType == TutorialType.DigTiles || sequence.tutorialType == TutorialType.DigTilesStart)
			{
				if(sequence.digTimeOverride > 0)
				{
					digTimeOverride = sequence.digTimeOverride;
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares the target tile with the cursor position minus half the footprint on each axis.
	/// With buildTile (10,12), position (12,0,14) and footprint (2,0,2), dx = |10-11| = 1 and dy =
	/// |12-13| = 1, both within 3, so it is true. It is false when the current step is not
	/// PlaceBuilding.
	/// </summary>
	public bool ValidBuildCursorPosition(Vector3 desiredPos, Vector3 footprint)
	{
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			if(sequence.tutorialType == TutorialType.PlaceBuilding)
			{
				float dx = Mathf.Abs(sequence.buildTile.x - (desiredPos.x - footprint.x /2));
				float dy = Mathf.Abs(sequence.buildTile.y - (desiredPos.z - footprint.z /2));
				return dx <= PlaceBuildingCursorRadius && dy <= PlaceBuildingCursorRadius;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Called when a registered exception object is tapped; only these four types treat the tap as
	/// finishing the step.
	/// </summary>
	public void HandleExceptionClick()
	{
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialType type = m_tutorialData.TutorialSequences[m_currentTutorialSequence].tutorialType;

			if(type == TutorialType.TapUIElementToContinue
				||type == TutorialType.AccelerateDig
				||type == TutorialType.TapBuildingPopupToContinue
				||type == TutorialType.AccelerateBuilding)
			{
				EndCurrentTutorialSequence();
			}
		}
	}
	
	/// <summary>
	/// Ends the current step only when its ID is in the given array and it is a tap-to-continue
	/// type; otherwise nothing happens.
	/// </summary>
	public void EndCurrentSequenceUiExceptionMatch(TutorialSequenceID[] tutorialSequences)
	{
		TutorialData.TutorialSequence tutorialSequence = null;
		m_tutorialData.TutorialSequences.TryGetValue(m_currentTutorialSequence, out tutorialSequence);

		if(tutorialSequence == null)
			return;

		foreach(TutorialSequenceID sequenceId in tutorialSequences)
		{
			if(sequenceId == m_currentTutorialSequence)
			{
				if(tutorialSequence.tutorialType == TutorialType.TapUIElementToContinue
				   || tutorialSequence.tutorialType == TutorialType.TapBuildingPopupToContinue)
				{
					EndCurrentTutorialSequence();
				}
			}
		}
	}
	
	/// <summary>
	/// With no auto-advance time the step ends now; otherwise Update ends it after the configured
	/// seconds.
	/// </summary>
	public void EndSlapImpTutorialSequence()
	{
		TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
		if(sequence.tutorialType != TutorialType.SlapImps)
			return;

		if(sequence.autoAdvanceAfterSeconds == 0)
		{
			EndCurrentTutorialSequence();
		}
		else
		{
			m_timeToAutoAdvance = Time.time + sequence.autoAdvanceAfterSeconds;
		}
	}
	
	/// <summary>
	/// StopAllCoroutines cancels a start coroutine still waiting on a delay or the camera, and any
	/// other coroutine on this component, before the end coroutine begins.
	/// </summary>
	public void EndCurrentTutorialSequence(EndTutorialSequenceType endType = EndTutorialSequenceType.NORMAL)
	{
		StopAllCoroutines();
		StartCoroutine(EndCurrentTutorialSequenceCR(endType));
	}
	
	/// <summary>
	/// Waits to the end of the frame, removes pointers and UI exceptions, and undoes the
	/// type-specific setup. It then clears the current ID and either chains to the next sequence,
	/// serves the hint queue, or hides the window.
	/// </summary>
	private IEnumerator EndCurrentTutorialSequenceCR(EndTutorialSequenceType endType)
	{
		yield return new WaitForEndOfFrame();
		
		if(tutorialWindow == null)
			yield break;

		UICamera.IsTutorialTransitioning = true;

		foreach(GameObject obj in m_worldPointers)
		{
			Destroy(obj);
		}
			
		m_worldPointers.Clear();
		
		// QUIT_DIALOG keeps the exception objects for a resume, and the EULA guard keeps them
		// while the EULA is pending.
		if(endType != EndTutorialSequenceType.QUIT_DIALOG && !m_preventEnablingUI)
		{
			UICamera.ClearUIExceptionObjects();
		}

		m_timeToAutoAdvance = 0;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence tutorialSequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			// Cleanup
			tutorialWindow.HideArrow();
			
			// Mirrors the setup switch in the start coroutine: each type restores the camera state
			// and input it changed and drops the handlers it added.
			switch(tutorialSequence.tutorialType)
			{
				case TutorialType.PinchToZoomCamera:
					OnPinchToZoomTutorial(false);
					break;
				
				case TutorialType.DigTiles:
				case TutorialType.DigTilesStart:
				case TutorialType.AccelerateDig:
				case TutorialType.FillTiles:
					OnDigTutorial(false, m_currentTutorialSequence);
					break;
				
				case TutorialType.WaitForAllDead:
				case TutorialType.DragonsBreath:
					RestorePreviousCameraState();
					GameManager.CreatureManager.CreatureDied -= OnCreatureDeath;
					m_cameraController.AllowInput = true;
					break;
				
				case TutorialType.NameDungeon:
					ClientNet.OnNameDungeonResponseReceived -= ClientNet_OnNameDungeonResponseReceived;
					if(nameDungeonWindow != null)
					{
						nameDungeonWindow.gameObject.SetActive(false);
					}
					break;

				case TutorialType.BuildingDestroy:
					RestorePreviousCameraState();
					Building.SomeBuildingDestroyed -= OnBuildingDestroyed;
					break;
				
				case TutorialType.PlaceBuilding:
					RestorePreviousCameraState();
					m_cameraController.AllowInput = true;
					break;
				
				case TutorialType.SelectBuildingToContinue:
					RestorePreviousCameraState();
					m_cameraController.AllowInput = true;
					break;

				case TutorialType.QueueUpToArmySize:
					CancelInvoke("PulseCreatureButton");
					break;
				case TutorialType.WaitForEmptyCreatureQueue:
					GameManager.CreatureManager.PortalSpawned -= CreatureManager_PortalSpawned;
					break;
				case TutorialType.TapUnlock:
					GameManager.CurrentPlayer.AchievementUnlocked -= CurrentPlayer_AchievementUnlocked;
					break;
				case TutorialType.DeployMinions:
					RestorePreviousCameraState();
					GameManager.CreatureManager.CreatureSpawned -= CreatureManager_CreatureSpawned;
					m_cameraController.AllowInput = true;
					break;

				case TutorialType.Hint:
				case TutorialType.LeagueHint:
					if(MonoSingleton<RaidUIController>.Instance != null)
						RaidUIController.ShowStartTimer();
					break;
				case TutorialType.AccelerateBuilding:
					Building building = GameManager.Layout.Buildings.Find(( Building b ) => { return b.Type == tutorialSequence.buildingType; });
					building.OnUpgraded -= building_OnUpgraded;
					break;
				case TutorialType.WaitForAchievementsWindowClose:
					MenuUIController.MenuUIStateChanged -= MenuUIController_StateChanged;
					break;
			}
			
			AudioController.PostEvent(tutorialSequence.endAudioEvent);
			TelemetryManager.LogTutorialStep(m_currentTutorialSequence, tutorialSequence.tutorialType.ToString());
			
			// A QUIT_DIALOG end keeps the pending ID so ResumeTutorial can restart the same step.
			m_currentTutorialSequence = TutorialSequenceID.TUTORIAL_NONE;
			if(endType != EndTutorialSequenceType.QUIT_DIALOG)
				m_pendingTutorialSequence = TutorialSequenceID.TUTORIAL_NONE;
			
			// A mini tutorial finishes when a step with no next sequence ends.
			if(InMiniTutorial && tutorialSequence.nextTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
				m_inMiniTutorial = false;
			
			// Disconnect and quit ends never chain: they hide the window and re-enable the whole
			// UI.
			if(endType != EndTutorialSequenceType.NORMAL)
			{
				tutorialWindow.HideTutorial();
				UICamera.IsTutorialTransitioning = false;
				UICamera.State = UICamera.UIState.UI_ENABLED;
			}
			else
			{
				// sequences that chain to another, but should not receive an "onEnd" call
				// should have a null nextTutorialSequence to avoid going into the nextSeqeuence branch
				
				if(tutorialSequence.nextTutorialSequence != TutorialSequenceID.TUTORIAL_NONE
						&& (!tutorialSequence.IsHint() // failsafe: always chain from a tutorial to a hint or another tutorial (let the server worry about hint/tut mixed sequences)
							|| m_tutorialData.TutorialSequences[tutorialSequence.nextTutorialSequence].IsHint() // only chain from one hint to another hint (for stacking hint sequences)
							|| InMiniTutorial) // always chain sequences in a mini tutorial
						&& !tutorialSequence.transitionSequence) // transitioning sequences wait for OnDestroy to handle their state
				{
					// Chains when a next ID exists and the sequence is not a transition, in three
					// cases: from a tutorial step, from a hint into another hint, or inside a mini
					// tutorial. A hint whose next is a tutorial step outside a mini tutorial does
					// not chain.
					StartTutorialSequence(tutorialSequence.nextTutorialSequence);
				}
				else if(!InMiniTutorial
						&& tutorialSequence.IsHint()
						&& m_hintSequenceQueue.Count > 0 // there is another hint waiting in the queue
						&& StartHintSequenceQueue()) // allow the queue to manage its own tutorial state
				{
					// Do nothing
				}
				else
				{
					// Nothing follows: the window is hidden. Transition sequences leave the
					// transition flag set, except in raid or scoreboard states.
					tutorialWindow.HideTutorial();
					if(!tutorialSequence.transitionSequence
						|| DkUtil.IsCurrentGameState <PvpRaidState>() 
						|| DkUtil.IsCurrentGameState <PvpScoreboardState>()) // transitioning sequences wait for OnDestroy to handle their state
					{
						UICamera.IsTutorialTransitioning = false;
					}
				}
			}
		}
		else
		{
			UICamera.IsTutorialTransitioning = false;
			tutorialWindow.HideTutorial();
		}
	}
	
	/// <summary>
	/// Called by UI elements as they go away; sequence TUTORIAL_NONE is passed for every dialog and
	/// ignored.
	/// </summary>
	public void UnregisterUIExceptionObject(TutorialSequenceID sequence, GameObject tutorialUIExeptionObject)
	{
		// this happens for every dialog
		if(sequence == TutorialSequenceID.TUTORIAL_NONE)
			return;
		
		if(!m_exceptionObjects.ContainsKey(sequence))
			return;

		m_exceptionObjects[sequence].Remove(tutorialUIExeptionObject);
	}
	
	/// <summary>
	/// Records the object for its sequence. If that sequence is current and no dialog is open, the
	/// object is applied at once according to the sequence type, so late-loading UI still joins a
	/// running step.
	/// </summary>
	public void RegisterUIExceptionObject(TutorialSequenceID sequence, GameObject tutorialUIExeptionObject)
	{
		if(sequence == TutorialSequenceID.TUTORIAL_NONE)
			return;

		if(!m_exceptionObjects.ContainsKey(sequence))
			m_exceptionObjects.Add(sequence, new List<GameObject>());
		
		TutorialType type = m_tutorialData.TutorialSequences[sequence].tutorialType;
		
		m_exceptionObjects[sequence].Add(tutorialUIExeptionObject);

		if(!DialogWindow.IsShowing() && m_currentTutorialSequence == sequence)
		{
			switch(type)
			{
				case TutorialType.DigTiles:
				case TutorialType.PlaceBuilding:
				case TutorialType.FillTiles:
				case TutorialType.SelectBuildingToContinue:
					UICamera.AddUIExceptionObject(tutorialUIExeptionObject, false);
					break;
				case TutorialType.TapBuildingPopupToContinue:
					UICamera.ClearUIExceptionObjects();
					ShowPopupExceptionTutorial();
					break;
				case TutorialType.TapUIElementToContinue:
				case TutorialType.AccelerateDig:
				case TutorialType.QueueUpToArmySize:
				case TutorialType.AccelerateBuilding:
					UICamera.ClearUIExceptionObjects();
					UICamera.AddUIExceptionObject(tutorialUIExeptionObject, true);
					ShowExceptionTutorial();
					break;
				case TutorialType.SlapImps:
					UICamera.AddUIExceptionObject(tutorialUIExeptionObject, true);
					break;
			}
		}
	}
	
	/// <summary>
	/// Outside any tutorial everything may be built. Inside one, only the exact tile and lowercased
	/// type of the current PlaceBuilding step are allowed, and nothing when no sequence is current.
	/// </summary>
	public bool AllowBuild(IntVector2 position, string buildingType)
	{
		if(!InAnyTutorial)
			return true;

		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			return (sequence.tutorialType == TutorialType.PlaceBuilding 
				&& sequence.buildTile == position 
				&& sequence.buildingType.ToLowerInvariant() == buildingType);
		}
		
		return false;
	}
	
	/// <summary>
	/// Restricts selection only during SelectBuildingToContinue, to buildings whose type equals the
	/// lowercased configured type; a null building is always allowed.
	/// </summary>
	public bool CanSelectBuilding(Building building)
	{
		if(!InAnyTutorial)
			return true;
		
		if(building == null)
		   return true;

		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType == TutorialType.SelectBuildingToContinue)
			{
				return sequence.buildingType.ToLowerInvariant() == building.Type;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Selecting the required building during SelectBuildingToContinue ends that step.
	/// </summary>
	public void BuildingSelected(Building building)
	{
		if(InAnyTutorial && m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType == TutorialType.SelectBuildingToContinue
				&& sequence.buildingType.ToLowerInvariant() == building.Type)
			{
				EndCurrentTutorialSequence();
			}
		}
	}
	
	/// <summary>
	/// During any other step type a deploy is refused; during DeployMinions it is refused after
	/// armySize grants. Each allowed deploy, including outside tutorials, increments the counter
	/// that CreatureManager_CreatureSpawned checks.
	/// </summary>
	public bool CanDeployCreature()
	{
		if(InAnyTutorial && m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType != TutorialType.DeployMinions)
				return false;
			
			if(m_numCreaturesDeployed >= sequence.armySize)
				return false;
		}

		m_numCreaturesDeployed++;
		return true;
	}
	
	/// <summary>
	/// Shows the EULA after a delay if the login flow uses it and the "saw_eula" preference is
	/// absent; the UI is hard-disabled meanwhile.
	/// </summary>
	public void CheckPostFtueEula()
	{
		if(LoginController.UsePostFtueEula && !PlayerPrefs.HasKey("saw_eula"))
		{
			m_preventEnablingUI = true;
			UICamera.State = UICamera.UIState.UI_HARD_DISABLED;
			Invoke("ShowPostFtueEula", c_POST_FTUE_EULA_DELAY);
		}
	}
	
	/// <summary>
	/// Saves progress only for main tutorial steps, never for hints or mini tutorials. The saved
	/// value is the step's sequenceSavePoint, not the step itself, and a transition step also
	/// stores its next ID for LoadingScreen_OnHide to start after the scene change.
	/// </summary>
	private void SaveTutorialSequence(TutorialSequenceID sequence)
	{
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			TutorialData.TutorialSequence tutorialSequence = m_tutorialData.TutorialSequences[sequence];
			
			if(InMiniTutorial)
				return;
			
			if(tutorialSequence.IsHint())
				return;
			
			if(tutorialSequence.transitionSequence && GameManager.CurrentPlayer != null)
			{
				GameManager.CurrentPlayer.TransitionTutorialSequence = tutorialSequence.nextTutorialSequence;
			}
			
			if(GameManager.CurrentPlayer != null)
			{
				GameManager.CurrentPlayer.SaveTutorialSequence(tutorialSequence.sequenceSavePoint, tutorialSequence.saveType);
				
				// Reaching TUTORIAL_COMPLETE stores the local finish time in player prefs and
				// sends a "tutorial_complete" content request when that manager exists.
				if(tutorialSequence.sequenceSavePoint == TutorialSequenceID.TUTORIAL_COMPLETE)
				{
					PlayerPrefs.SetString("finished_tutorial_at", DateTime.Now.ToString());
					
					if(PlayHavenManager.Instance != null)
						PlayHavenManager.Instance.ContentRequest("tutorial_complete");
				}
			}
		}
	}
	
	/// <summary>
	/// Records that a hint was seen, outside mini tutorials. Daily raid and tournament hints store
	/// the raid or tournament ID in player prefs so they fire again for the next one. Form
	/// confirmation hints are never recorded, and the rest are marked on the player.
	/// </summary>
	private void SaveHintSequence(TutorialSequenceID sequence)
	{
		if(InMiniTutorial)
			return;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			TutorialData.TutorialSequence tutorialSequence = m_tutorialData.TutorialSequences[sequence];
			
			switch(tutorialSequence.tutorialType)
			{
				case TutorialType.DailyRaidHint:
					if(GameManager.DailyRaid != null)
					{
						ScheduledRaidData.ScheduledRaid raid = RaidSelectUtils.GetScheduledRaid();
						
						if(raid != null)
						{
							PlayerPrefs.SetInt(DkUtil.GetHintPlayerPrefKey(sequence), (int)raid.id);
						}
					}
					break;
				case TutorialType.TournamentStartHint:
				case TutorialType.TournamentClosedHint:
					GuildTournamentData.Status status = GameManager.GuildTournamentData.LastStatus;
					if(status != null)
					{
						PlayerPrefs.SetInt(DkUtil.GetHintPlayerPrefKey(sequence), (int)status.tournamentId);
					}
					break;
				case TutorialType.HintFormConfirmation:
					// form confirmation hints are shown repeatedly
					break;
				default:
					GameManager.CurrentPlayer.SetHintShown(sequence);
					break;
			}
		}
	}
	
	/// <summary>
	/// Marks the mini tutorial's start sequence as shown once a step flagged
	/// markMiniTutorialComplete, or the last step, is shown; later steps find TUTORIAL_NONE and
	/// skip it.
	/// </summary>
	private void SaveMiniTutorial(TutorialSequenceID sequence)
	{
		if(!InMiniTutorial)
			return;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(sequence))
		{
			TutorialData.TutorialSequence tutorialSequence = m_tutorialData.TutorialSequences[sequence];
			
			if(tutorialSequence.markMiniTutorialComplete || tutorialSequence.nextTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
			{
				if(m_miniTutorialStartSequence != TutorialSequenceID.TUTORIAL_NONE)
				{
					GameManager.CurrentPlayer.SetHintShown(m_miniTutorialStartSequence);
					m_miniTutorialStartSequence = TutorialSequenceID.TUTORIAL_NONE;
				}
			}
		}
	}

	/// <summary>
	/// Decides whether a hint may fire. Unknown IDs and sequences that are neither hints nor mini
	/// tutorial starts are rejected, and so is every hint while the main tutorial runs, unless the
	/// caller used FORCE.
	/// </summary>
	private bool ShowHintSequence(TutorialSequenceID sequence)
	{
		if(!m_tutorialData.TutorialSequences.ContainsKey(sequence))
			return false;
		
		if(!m_tutorialData.TutorialSequences[sequence].IsHint() && !m_tutorialData.TutorialSequences[sequence].startMiniTutorial)
			return false;

		if(sequence == TutorialSequenceID.TUTORIAL_HINT_DK_PREMIUM_REMINDER_01
		   || sequence == TutorialSequenceID.TUTORIAL_HINT_DK_PREMIUM_REMINDER_02)
		{
			// An active abundant-growth boost stops both premium reminder hints.
			if(GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_ABUNDANT_GROWTH))
			{
				//Premium successfully purchased, break chain of hint
				return false;
			}
		}
		
		if(!InMainTutorial)
		{
			TutorialData.TutorialSequence tutorialSequence = m_tutorialData.TutorialSequences[sequence];
			
			// Account age is compared in milliseconds at 86,400,000 per day; a minimum of 2 days
			// needs 172,800,000 ms since creation.
			if(tutorialSequence.minAccountAgeInDays > 0 
					&& GameManager.CurrentPlayer.TimeSinceCreationMS < tutorialSequence.minAccountAgeInDays * 86400000L)
				return false;
			
			switch(tutorialSequence.tutorialType)
			{
			case TutorialType.DailyRaidHint:
				if(GameManager.DailyRaid != null)
				{
					ScheduledRaidData.ScheduledRaid raid = RaidSelectUtils.GetScheduledRaid();
					
					if(raid != null)
					{
						int lastSelected = PlayerPrefs.GetInt("last_daily_raid_selected", -1);
						int lastSeenRaidId = PlayerPrefs.GetInt(DkUtil.GetHintPlayerPrefKey(sequence), -1);
						
						// Fires only if the current scheduled raid was neither the last one
						// selected nor already hinted, and is open now by the synced clock.
						return lastSelected != raid.id && lastSeenRaidId != raid.id && raid.StartTime <= SyncClock.Current && raid.EndTime > SyncClock.Current;
					}
				}
				break;
			case TutorialType.TournamentStartHint:
				GuildTournamentData.Status status = GameManager.GuildTournamentData.LastStatus;
				if(status != null)
				{
					int lastSeenTournamentId = PlayerPrefs.GetInt(DkUtil.GetHintPlayerPrefKey(sequence), -1);
					
					// Fires once per tournament ID, and only while the player is qualifying,
					// qualified or active in it.
					return  lastSeenTournamentId != status.tournamentId && (status.state == TournamentState.TOURNAMENT_QUALIFIED || status.state == TournamentState.TOURNAMENT_ACTIVE || status.state == TournamentState.TOURNAMENT_QUALIFYING);
				}
				break;
			case TutorialType.TournamentClosedHint:
				status = GameManager.GuildTournamentData.LastStatus;
				if(status != null)
				{
					int lastSeenTournamentId = PlayerPrefs.GetInt(DkUtil.GetHintPlayerPrefKey(sequence), -1);
					
					// Fires once per tournament ID, only after the tournament has closed.
					return lastSeenTournamentId != status.tournamentId && status.state == TournamentState.TOURNAMENT_CLOSED;
				}
				break;
			default:
				// Every other hint type fires only if the player has not been marked as having
				// seen it.
				return !GameManager.CurrentPlayer.IsHintShown(sequence);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Spawns a defensive skeleton on the start tile with no wandering, gives it the chicken status
	/// for 100000 and tints it; Update then handles its movement.
	/// </summary>
	private void ReleaseTheChicken()
	{
		m_chicken = GameManager.CreatureManager.SpawnCreature("skeleton", SpawnType.ST_INIT, new IntVector2(chickenStartX, chickenStartY), Creature.TeamType.Defensive);
		m_chicken.WanderDistance = 0;
		m_chicken.AddStatusEffect(StatusFlag.STATUS_CHICKEN, 100000);

		EffectController.TintObject(m_chicken.CreatureController.gameObject, chickenColorTint);
	}
	
	/// <summary>
	/// Sends the chicken running to the first destination; once it stops there, Update takes over.
	/// </summary>
	private void RunTheChicken()
	{
		if(m_chicken != null)
		{
			m_chicken.CreatureState = CreatureState.Run;
			m_chicken.TryPathTo(new IntVector2(chickenPathToOneX, chickenPathToOneY), 1, 1);
		}
	}
	
	/// <summary>
	/// Ends a PlaceBuilding step when the added building matches both its tile and lowercased type.
	/// </summary>
	private void Layout_BuildingAdded(Building building)
	{
		if(m_currentTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
			return;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType == TutorialType.PlaceBuilding && sequence.buildTile == building.Tile && sequence.buildingType.ToLowerInvariant() == building.Type)
			{
				EndCurrentTutorialSequence();
				return;
			}
		}
	}

	/// <summary>
	/// Any upgrade of the subscribed building ends the AccelerateBuilding step.
	/// </summary>
	private void building_OnUpgraded()
	{
		if(m_currentTutorialSequence == TutorialSequenceID.TUTORIAL_NONE)
			return;
		
		if(m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType == TutorialType.AccelerateBuilding)
				EndCurrentTutorialSequence();
			
			return;
		}
	}

	private void OnPinchToZoomTutorial(bool start)
	{
		if(PinchToZoomTutorial != null)
			PinchToZoomTutorial(start);
	}
	
	private void OnStartSlapImpTutorial()
	{
		if(SlapImpsTutorial != null)
			SlapImpsTutorial();
	}
	
	/// <summary>
	/// Returns whether a listener accepted the dig step; false with no listener makes the start
	/// coroutine end it at once.
	/// </summary>
	private bool OnDigTutorial(bool start, TutorialSequenceID sequence)
	{
		if(DigTutorial != null)
			return DigTutorial(start, sequence);
		
		return false;
	}
	
	/// <summary>
	/// Ends DeployMinions once the grant count from CanDeployCreature reaches armySize; every spawn
	/// event is checked.
	/// </summary>
	private void CreatureManager_CreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding)
	{
		if(InAnyTutorial && m_tutorialData.TutorialSequences.ContainsKey(m_currentTutorialSequence))
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			
			if(sequence.tutorialType == TutorialType.DeployMinions)
			{
				if(m_numCreaturesDeployed >= sequence.armySize)
				{
					EndCurrentTutorialSequence();
				}
			}
		}
	}
	
	/// <summary>
	/// For WaitForAllDead, each death removes one pointer whose creature is in its death state. The
	/// step ends with combat once no living creature of the target side remains.
	/// </summary>
	private void OnCreatureDeath(Creature creature)
	{
		TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
		if(sequence.tutorialType == TutorialType.WaitForAllDead)
		{
			foreach(GameObject obj in m_worldPointers)
			{
				FloatingUIController floatingController = obj.GetComponent<FloatingUIController>();
				CreatureController controller = floatingController.AttachedObject.GetComponent<CreatureController>();
				if(controller.Creature.CreatureState == CreatureState.Death)
				{
					Destroy(obj);
					m_worldPointers.Remove(obj);
					// Breaks right after removing, so only one pointer is removed per death and
					// the list is never changed mid-loop.
					break;
				}
			}
			
			foreach(Creature c in GameManager.CreatureManager.Creatures)
			{
				// In a defense raid the attackers must all die; otherwise the defenders must.
				Creature.TeamType team = GameManager.DefenseRaid != null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive;

				if(c.Team == team && c.Dead == false)
				{
					if(ScoutingTutorialDungeon == true)
					{	
						AudioController.PostEvent("PLAY_VFX_GAS_FART_011");
					}	
					return;
				}
			}
			
			GameManager.CombatManager.EndCombat();
			EndCurrentTutorialSequence();
		}
	}
	
	private void OnBuildingDestroyed(IDungeonObject obj)
	{
		TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
		
		if(sequence.tutorialType == TutorialType.BuildingDestroy)
		{
			if(obj is Building)
			{
				if(sequence.buildingType.ToLowerInvariant() == (obj as Building).Type)
				{
					EndCurrentTutorialSequence();
				}
			}
		}
	}

	/// <summary>
	/// Reports which tutorial raid was completed unless only scouting, then unsubscribes so it
	/// fires once and ends the current step.
	/// </summary>
	private void CombatManager_OnCombatEnd()
	{
		if(MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon == false)
		{
			CompletedTutorialRaid message = new CompletedTutorialRaid();
			
			if(GameManager.DefenseRaid == null)
			{
				message.raid_type = TutorialRaidType.TUTORIAL_ATTACK_RAID;
			}
			else
			{
				message.raid_type = TutorialRaidType.TUTORIAL_DEFENSE_RAID;
			}

			ClientNet.SendMessageToUEP<CompletedTutorialRaid>(MessageType.MsgType_CompletedTutorialRaid, message);
		}

		GameManager.CombatManager.OnCombatEnd -= CombatManager_OnCombatEnd;
		
		EndCurrentTutorialSequence();
	}
	
	/// <summary>
	/// Picks victory or loss hints for the raid by its dungeon or raid name, then unsubscribes so
	/// results are handled once. The generic victory hint is skipped in test combat.
	/// </summary>
	private void CombatManager_OnCombatResults()
	{
		if(GameManager.CombatManager != null)
		{
			CombatSummary summary = GameManager.CombatManager.GetCombatSummary();

			if(summary != null)
			{
				String raidName = GameManager.DefenseRaid == null ? GameManager.PvpPlayer.dungeon_name : GameManager.DefenseRaid.raid_name;

				if(summary.victory)
				{
					if(GameManager.IsCombatTypeTest() == false)
					{
						StartHintSequence(m_hintData.raid_victory_hint);
					}

					if(!DkUtil.IsCurrentGameState<PvpReplayState>() && m_hintData.victory_hint_sequences.ContainsKey(raidName))
						StartPVEHintSequence(m_hintData.victory_hint_sequences[raidName]);
				}
				else
				{
					if(!DkUtil.IsCurrentGameState<PvpReplayState>() && m_hintData.loss_hint_sequences.ContainsKey(raidName))
						StartPVEHintSequence(m_hintData.loss_hint_sequences[raidName]);
				}
			}
			
			GameManager.CombatManager.OnCombatResults -= CombatManager_OnCombatResults;
		}
	}
	
	/// <summary>
	/// Only a successful rename ends the NameDungeon step; errors leave it running for another try.
	/// </summary>
	private void ClientNet_OnNameDungeonResponseReceived(ServerErrorType error, string dungeonName)
	{
		if(error == ServerErrorType.SERROR_SUCCESS)
		{
			EndCurrentTutorialSequence();
		}
	}
	
	/// <summary>
	/// In a tutorial each purchase rechecks the army size against the current step. Otherwise it
	/// fires an immortal or first-creature hint.
	/// </summary>
	private void CreatureManager_CreaturePurchased(string creatureType)
	{
		if(InAnyTutorial)
		{
			TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
			uint armyCount = GetArmyCount();
			if(armyCount >= sequence.armySize)
			{
				EndCurrentTutorialSequence();
			}
		}
		else if(Creature.IsImmortalByName(creatureType))
			StartImmortalPurchasedHintSequence(creatureType);
		else
			StartFirstCreatureHintSequence(creatureType);
	}
	
	/// <summary>
	/// The step ends once every portal is empty and the summon queue holds nothing.
	/// </summary>
	private void CreatureManager_PortalSpawned(Creature creature, uint portalIndex)
	{
		if(GameManager.CurrentPlayer.portals.TrueForAll(( PlayerData.Portal portal ) => { return portal == null; })
			&& GameManager.CurrentPlayer.summon_queue.Count == 0)
		{
			EndCurrentTutorialSequence();
		}
	}
	
	/// <summary>
	/// Hides the window when an achievement unlocks during a TapUnlock step.
	/// </summary>
	private void CurrentPlayer_AchievementUnlocked(string key, uint rank)
	{
		if(tutorialWindow == null)
			return;
		
		tutorialWindow.HideTutorial();
	}

	/// <summary>
	/// User army count plus one per occupied portal plus each queued stack's count; for example 3 +
	/// 2 portals + stacks of 1 and 4 gives 10.
	/// </summary>
	public uint GetArmyCount()
	{
		uint armyCount = GameManager.CurrentPlayer.army.GetCount(ArmyType.ARMY_USER);
		armyCount += (uint)GameManager.CurrentPlayer.portals.FindAll(( PlayerData.Portal portal ) => { return portal != null; }).Count;
		GameManager.CurrentPlayer.summon_queue.ForEach(( PlayerData.SummonStack stack ) => { armyCount += stack.count; } );
		return armyCount;
	}
	
	/// <summary>
	/// Overwrites the single saved slot, so the state restored later is the one from the most
	/// recent call.
	/// </summary>
	private void SetCameraStateAndCachePreviousState(UICamera.UIState state)
	{
		m_previousCameraState = UICamera.State;
		UICamera.State = state;
	}
	
	private void RestorePreviousCameraState()
	{
		UICamera.State = m_previousCameraState;
	}
	
	/// <summary>
	/// A disconnect ends the step without chaining and re-enables the UI.
	/// </summary>
	private void GameStateMachine_Disconnected()
	{
		EndCurrentTutorialSequence(EndTutorialSequenceType.DISCONNECT);
	}
	
	private void PulseCreatureButton()
	{
		if(m_currentCreatureButton != null)
		{
			m_currentCreatureButton.PulseButton();
		}
	}
	
	/// <summary>
	/// Leaving the achievements menu ends the step; staying on it keeps the window hidden.
	/// </summary>
	private void MenuUIController_StateChanged(MenuUIController.State previousState, MenuUIController.State newState)
	{
		if(tutorialWindow == null)
			return;
		
		TutorialData.TutorialSequence sequence = m_tutorialData.TutorialSequences[m_currentTutorialSequence];
		if(sequence.tutorialType == TutorialType.WaitForAchievementsWindowClose)
		{
			if(newState != MenuUIController.State.Achievements)
			{
				EndCurrentTutorialSequence();
			}
		  	else
				tutorialWindow.HideTutorial();
		}
	}
	
	/// <summary>
	/// Points the hint's camera at the dug cube by writing into the shared sequence data, then
	/// requests the hint for that tile type.
	/// </summary>
	private void HandleDigHintSequence(DungeonCube cube)
	{
		TutorialSequenceID hint;
		
		if(m_hintData.dig_hint_sequences.TryGetValue(cube.TileType, out hint))
		{
			if(m_tutorialData.TutorialSequences.ContainsKey(hint))
			{
				m_tutorialData.TutorialSequences[hint].cameraPosition = cube.Position;
			}
			
			StartHintSequence(hint);
		}
	}
	
	/// <summary>
	/// Same as the dig hint, but returns whether the hint started or queued, and false for tile
	/// types without a gate hint.
	/// </summary>
	private bool HandleDigGateHintSequence(DungeonCube cube)
	{
		TutorialSequenceID hint;
		
		if(m_hintData.dig_gate_hint_sequences.TryGetValue(cube.TileType, out hint))
		{
			if(m_tutorialData.TutorialSequences.ContainsKey(hint))
			{
				m_tutorialData.TutorialSequences[hint].cameraPosition = cube.Position;
			}
			
			return StartHintSequence(hint);
		}
		
		return false;
	}
	
	/// <summary>
	/// NORMAL chains onward, DISCONNECT and QUIT_DIALOG hide and re-enable the UI, and QUIT_DIALOG
	/// also keeps the pending step and exception objects.
	/// </summary>
	public enum EndTutorialSequenceType
	{
		NORMAL,
		DISCONNECT,
		QUIT_DIALOG
	}
	
	/// <summary>
	/// FORCE bypasses ShowHintSequence's checks but still queues while busy.
	/// </summary>
	public enum HintStartOption
	{
		NORMAL,
		FORCE
	}
}
