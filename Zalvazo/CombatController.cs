/*
 * Handles player input during a raid. Taps and holds on the dungeon deploy units through the
 * current deploy button; in control mode, a tap sends the controlled creature at the tapped
 * building. The controller also runs the raid clock, ends combat once elapsed time passes the
 * configured duration, and has the CombatManager send combat updates every ten seconds. Setting
 * CurrentDeployButton drives RefreshIndicators, which lazily builds per-building deploy and
 * control indicators and shows or hides them, and the SomeBuildingDestroyed event keeps those sets
 * current. Hold touches are tracked by touch id from OnHold to OnTouchEnded, and Update repeats
 * their deploys at an interval that shrinks while held.
 */
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;
using Ionic.Zlib;

public class CombatController : InputListener
{
	/// <summary>
	/// Update compares Time.timeSinceLevelLoad with m_lastServerUpdateSent against this, so a send
	/// happens on the first frame more than ten seconds after the previous one.
	/// </summary>
	const float c_SECONDS_BETWEEN_SERVER_UPDATES = 10.0f; // seconds

	/// <summary>
	/// Raised only when ReadyForInput flips in the CurrentDeployButton setter, and it passes the
	/// new ShowDeployIndicators value rather than ReadyForInput itself.
	/// </summary>
	public System.Action<bool> OnReadyToDeploy;

	/// <summary>
	/// Hold repeats start at this interval. After each repeat the interval is divided by
	/// DeployHoldSpeedup but never drops below DeployMinDelay. With 0.5, 1.2 and 0.1 the waits run
	/// 0.5, 0.417, 0.347, 0.289 and so on, reaching the 0.1 floor after nine repeats.
	/// </summary>
	public float DeployInterval = 0.5f;
	public float DeployMinDelay = 0.1f;
	public float DeployHoldSpeedup = 1.2f;

	/// <summary>
	/// Ambient light colour and fade time applied by RefreshIndicators while control indicators are
	/// shown.
	/// </summary>
	public Color ControlAmbientColor = Color.red;
	public float ControlAmbientTransitionTime = 0.33f;

	/// <summary>
	/// Scale given to the first child of control and target arrows on buildings wider than one
	/// tile.
	/// </summary>
	public float IndicatorScaleOnBuildings = 2.0f;

	/// <summary>
	/// Hold touches keyed by touch id: added in OnHold, retargeted in OnTouchContinued and removed
	/// in OnTouchEnded.
	/// </summary>
	private Dictionary<int, TouchInfo> m_touches = new Dictionary<int, TouchInfo>();

	/// <summary>
	/// Deploy indicator prefabs keyed by building footprint width. Only widths 1, 3, 4 and 5 are
	/// loaded, so buildings of any other width get no deploy indicator.
	/// </summary>
	private Dictionary<int, GameObject> m_deployIndicatorPrefabs = new Dictionary<int,GameObject>();
	/// <summary>
	/// One target arrow per building commanded in control mode.
	/// </summary>
	private readonly Dictionary<Building, GameObject> m_targetIndicators = new Dictionary<Building, GameObject>();

	/// <summary>
	/// Set after the first Update records starting hit points, so the recording happens once.
	/// </summary>
	private bool m_cachedStartingHP = false;
	private float m_elapsedSeconds;

	private DeployButton m_currentDeployButton = null;
	/// <summary>
	/// This set and m_controlIndicators stay null until RefreshIndicators first shows their mode.
	/// After that they are only toggled, extended and trimmed, and never reset to null.
	/// </summary>
	private Dictionary<Building, GameObject> m_deployIndicators = null;
	private GameObject m_controlIndicatorPrefab = null;
	private Dictionary<Building, GameObject> m_controlIndicators = null;
	private GameObject m_targetIndicatorPrefab = null;

	/// <summary>
	/// Last cube that passed IsCubeValid, so checking the same cube again skips the path search.
	/// </summary>
	private DungeonCube m_lastValidCube = null;

	private float m_lastServerUpdateSent = 0.0f;

	public DeployButton CurrentDeployButton
	{
		get { return m_currentDeployButton; }
		// Refreshes indicators and raises OnReadyToDeploy only when ReadyForInput changes. Going
		// from no button to a button (false to true) refreshes, but swapping one button for
		// another while no spell is active keeps ReadyForInput true, so nothing is refreshed.
		set
		{
			bool readyToDeploy = ReadyForInput;
			m_currentDeployButton = value;
			bool readyAgain = ReadyForInput;

			if(readyToDeploy != readyAgain)
			{
				RefreshIndicators(readyAgain);

				if(OnReadyToDeploy != null)
					OnReadyToDeploy(ShowDeployIndicators);
			}
		}
	}

	public bool ReadyForInput { get { return ((GameManager.Spellbook.ActiveSpell == null) && (CurrentDeployButton != null)); } }
	/// <summary>
	/// Both indicator flags also require that no DefenseRaid exists, and they differ only in the
	/// button state, so at most one of them is true.
	/// </summary>
	public bool ShowDeployIndicators { get { return GameManager.DefenseRaid == null && ReadyForInput && CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Deploy; } }
	public bool ShowControlIndicators { get { return GameManager.DefenseRaid == null && ReadyForInput && CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Control; } }

	/// <summary>
	/// True for a defense or self PvP raid, for a replay entered from the defense menu, or when the
	/// current player is the PvP player. Start uses it to choose the raid audio.
	/// </summary>
	public bool m_isMyDungeon
	{
		get
		{
			return GameManager.CombatType == CombatType.PVE_DEFENSE || GameManager.CombatType == CombatType.PVP_SELF ||
			       ReplayWindow.CameFromDefenseMenu ||
				   GameManager.CurrentPlayer == GameManager.PvpPlayer;
		}
	}

	/// <summary>
	/// Counts time only while the turn controller is not paused, no DefenseRaid exists and the main
	/// tutorial is not running. The label is refreshed on each counted call, and combat ends on the
	/// first call where elapsed time exceeds raid_duration_s.
	/// </summary>
	public void ConsumeSeconds(float seconds)
	{
		if (TurnController.Instance.Paused == false && GameManager.DefenseRaid == null && (MonoSingleton<TutorialController>.Instance == null || !DkUtil.InMainTutorial))
		{
			m_elapsedSeconds += seconds;
			RaidUIController.UpdateTimerLabel(GetRemainingMS());

			if(m_elapsedSeconds > GameManager.CoreData.raid_duration_s)
				GameManager.CombatManager.EndCombat();
		}
	}
	
	private void Awake()
	{
		// Creates the shared CombatManager only if none exists, then registers this controller
		// globally.
		if(GameManager.CombatManager == null)
			GameManager.CombatManager = new CombatManager();
		GameManager.CombatController = this;

		int[] prefabIds = new int[] { 1, 3, 4, 5 };
		foreach (int id in prefabIds)
		{
			// For example, id 3 loads "ui_minion_spawn_3x3".
			GameObject prefab = Resources.Load(string.Format("ui_minion_spawn_{0}x{1}", id, id)) as GameObject;
			m_deployIndicatorPrefabs.Add(id, prefab);
		}

		m_controlIndicatorPrefab = Resources.Load("immortal_select_arrow_01") as GameObject;
		m_targetIndicatorPrefab = Resources.Load("immortal_target_arrow_01") as GameObject;
	}
	
	private void Start()
	{
		// Both subscriptions made here are undone in OnDestroy.
		GameManager.CombatManager.RegisterForEvents(true);
		Building.SomeBuildingDestroyed += OnBuildingDestroyed;

		if (m_isMyDungeon)
		{
			if (GameManager.CombatType == CombatType.PVP_SELF)
				AudioController.PostEvent(AudioController.Global.RaidSelf);
			else
				AudioController.PostEvent(AudioController.Global.RaidDomestic);
		}
		else
			AudioController.PostEvent(AudioController.Global.RaidForeign);

		// Both the clock and the server-update baseline restart here, so each counts from the
		// start of this scene.
		m_elapsedSeconds = 0;
		RaidUIController.UpdateTimerLabel(GetRemainingMS());
		m_lastServerUpdateSent = Time.timeSinceLevelLoad;
	}
	
	private void Update()
	{
		if(!m_cachedStartingHP)
		{
			GameManager.CombatManager.RecordStartingHitPoints();
			m_cachedStartingHP = true;
		}

		// Hold repeats run only in deploy mode. A touch whose cube went invalid keeps its timer
		// and resumes once it moves back onto a valid cube.
		if (ReadyForInput && CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Deploy)
		{
			foreach(TouchInfo info in m_touches.Values)
			{
				if (info.SelectedCube != null)
				{
					// In the main tutorial the timer is held at the interval and nothing deploys,
					// so one deploy follows at once after the tutorial ends.
					info.DeployTimer += Time.deltaTime;
					if (info.DeployTimer > info.DeployInterval)
					{
						if (DkUtil.InMainTutorial == false)
						{
							// Subtracting rather than zeroing carries the overshoot forward, so
							// frame length does not stretch the repeat rhythm.
							info.DeployTimer -= info.DeployInterval;
							info.DeployInterval = Mathf.Max(info.DeployInterval / DeployHoldSpeedup, DeployMinDelay);
							Deploy(info.SelectedCube.Position);
						}
						else
							info.DeployTimer = info.DeployInterval;
					}
				}
			}
		}

		// The adjusted delta undoes slow motion but keeps fast-forward, so the raid clock never
		// runs slower than real time but can run faster.
		ConsumeSeconds(TimeScaleManager.GetAdjustedDeltaTime());

		if(Time.timeSinceLevelLoad - m_lastServerUpdateSent > c_SECONDS_BETWEEN_SERVER_UPDATES)
		{
			m_lastServerUpdateSent = Time.timeSinceLevelLoad;
			if(GameManager.CombatManager != null)
				GameManager.CombatManager.SendCombatUpdate();
		}
	}

	private void OnDestroy()
	{
		Building.SomeBuildingDestroyed -= OnBuildingDestroyed;
		if (GameManager.CombatManager != null)
			GameManager.CombatManager.RegisterForEvents(false);
	}

	/// <summary>
	/// Returns true only when a unit was deployed; a successful control command still returns
	/// false.
	/// </summary>
	public override bool OnTap(int touchId, Vector2 screenPos)
	{
		// Replays ignore taps.
		if(DkUtil.IsCurrentGameState<PvpReplayState>())
			return false;

		if (ReadyForInput)
		{
			if (CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Deploy)
			{
				DungeonCube cube = InputController.GetDeployCubeFromScreenPos(screenPos);
				// A missing or non-flat cube is ignored silently; only a flat cube that fails
				// IsCubeValid shows the message.
				if (cube != null && cube.IsFlat)
				{
					if (IsCubeValid(cube))
					{
						Deploy(cube.Position);
						return true;
					}
					else
						DisplayInvalidSpawnMessage();
				}
			}
			else if (CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Control)
			{
				// Control mode uses the plain cube lookup rather than the deploy lookup and needs
				// a valid control target building on the cube.
				DungeonCube cube = InputController.GetCubeFromScreenPos(screenPos);
				if (cube != null)
				{
					Building building = GameManager.Layout.GetBuildingOn(cube.Position);
					if (building != null && building.IsVaildControlTarget)
					{
						if (CurrentDeployButton.ControlledCreature != null)
						{
							CurrentDeployButton.ControlledCreature.CommandedTarget = building;
							CurrentDeployButton.SetSelected(false);

							DisplayTargetIndicator(building);
						}
					}
				}
			}
		}

		return false;
	}

	public override bool OnHold(int touchId, Vector2 screenPos)
	{
		if (!ReadyForInput)
			return false;

		if(DkUtil.IsCurrentGameState<PvpReplayState>())
			return false;

		if (CurrentDeployButton.State == DeployButton.DeployButtonBehavior.Control)
			return false;

		DungeonCube cube = InputController.GetDeployCubeFromScreenPos(screenPos);
		if (cube != null && cube.IsFlat)
		{
			if (IsCubeValid(cube))
			{
				// The hold deploys at once and records the touch, and Update repeats the deploy
				// after DeployInterval.
				TouchInfo info = new TouchInfo();
				info.SelectedCube = cube;
				info.DeployInterval = DeployInterval;
				m_touches.Add(touchId, info);

				Deploy(cube.Position);
	
				return true;
			}
			else
				DisplayInvalidSpawnMessage();
		}

		return false;
	}

	public override bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		TouchInfo info;
		if (m_touches.TryGetValue(touchId, out info))
		{
			DungeonCube cube = InputController.GetDeployCubeFromScreenPos(screenPos);
			// IsCubeValid returns false for null, so dragging off the dungeon also clears the
			// selection and pauses repeats.
			m_touches[touchId].SelectedCube = (IsCubeValid(cube)) ? cube : null;
			return true;
		}
		return false;
	}

	public override void OnTouchEnded(int touchId)
	{
		m_touches.Remove(touchId);
	}

	/// <summary>
	/// A destroyed claimable building gains a deploy indicator, shown only if deploy mode is
	/// active, and loses its control indicator. Nothing changes during defense raids or before the
	/// matching indicator set exists.
	/// </summary>
	private void OnBuildingDestroyed(IDungeonObject obj)
	{
		if (GameManager.DefenseRaid == null)
		{
			if (m_deployIndicators != null && obj is Building)
			{
				Building building = obj as Building;
				if (building.IsClaimable)
					CreateDeployIndicator(building, m_deployIndicators, ShowDeployIndicators);
			}
	
			if (m_controlIndicators != null && obj is Building)
				DestroyIndicator(obj as Building, m_controlIndicators);
		}
	}
	
	public void DisplayTargetIndicator(Building building)
	{
		GameObject exists = null;
		m_targetIndicators.TryGetValue(building, out exists);
		
		// Unity's bool test on a GameObject is false once it is destroyed, so a new arrow is made
		// after the earlier one is gone, but a live arrow is not duplicated.
		if (!exists)
		{
			GameObject go = EffectController.Play(m_targetIndicatorPrefab, building.BuildingController.gameObject);
			m_targetIndicators[building] = go;

			AudioController.PostEvent(AudioController.Ui.TargetArrow);

			if (go != null)
			{
				if (building.TileFootprint.x > 1)
				{
					Transform iconShadow = go.transform.GetChild(0);
					if (iconShadow != null)
						iconShadow.localScale = IndicatorScaleOnBuildings * Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Acts only in control mode. Clearing the button through the property makes ReadyForInput
	/// false, which hides the indicators and resets the ambient light.
	/// </summary>
	public void CancelImmortalControl()
	{
		if (ShowControlIndicators)
		{
			CurrentDeployButton.SetSelected(false);
			CurrentDeployButton = null;
		}
	}

	private void DisplayInvalidSpawnMessage()
	{
		// Defense raids use their own message id.
		string stringId = (GameManager.DefenseRaid == null) ? "INVALID_SPAWN_LOCATION" : "INVALID_DEFENSE_SPAWN_LOCATION";
		CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage[stringId], AudioController.VoiceError.InvalidLocation);
	}

	/// <summary>
	/// Builds each indicator set the first time its mode is shown: deploy indicators for claimed
	/// buildings, control indicators for valid targets. It then shows only the set for the current
	/// mode and sets the ambient light to match.
	/// </summary>
	private void RefreshIndicators(bool readyToDeploy)
	{
		if (GameManager.DefenseRaid == null)
		{
			if (m_deployIndicators == null && ShowDeployIndicators)
			{
				m_deployIndicators = new Dictionary<Building, GameObject>();

				foreach (Building building in GameManager.Layout.Buildings)
				{
					if (building.State == Building.BuildingState.Claimed)
						CreateDeployIndicator(building, m_deployIndicators, ShowDeployIndicators);
				}
			}

			if (m_controlIndicators == null && ShowControlIndicators)
			{
				m_controlIndicators = new Dictionary<Building, GameObject>();

				foreach (Building building in GameManager.Layout.Buildings)
				{
					if (building.IsVaildControlTarget)
						CreateControlIndicator(building, ShowControlIndicators);
				}
			}

			if (m_deployIndicators != null)
			{
				foreach (GameObject indicator in m_deployIndicators.Values)
					indicator.SetActive(ShowDeployIndicators);
			}

			if (m_controlIndicators != null)
			{
				foreach (GameObject indicator in m_controlIndicators.Values)
					indicator.SetActive(ShowControlIndicators);
			}

			if (ShowControlIndicators)
				EffectController.TransitionAmbientLight(ControlAmbientColor, EffectController.AmbientLightTransitionType.OVERRIDE, ControlAmbientTransitionTime);
			else
				EffectController.ResetAmbientLight();
		}

	}

	private GameObject CreateDeployIndicator(Building building, Dictionary<Building, GameObject> indicators, bool show)
	{
		// Requires the deploy set to exist; a building whose width has no prefab yields null and
		// gets no entry.
		if (m_deployIndicators != null && building != null && building.BuildingMeshController)
		{
			//possible inefficiency allocating new objects like this for every building in the layout
			GameObject indicatorPrefab = null;
			m_deployIndicatorPrefabs.TryGetValue(building.TileFootprint.x, out indicatorPrefab);
			if (indicatorPrefab != null)
			{
				GameObject indicator = Instantiate(indicatorPrefab) as GameObject;
				// Parented to this controller, so indicators are destroyed along with it.
				indicator.transform.parent = transform;
				indicator.transform.position = building.BuildingMeshController.transform.position;

				// Indexer assignment replaces any existing entry for the building.
				indicators[building] = indicator;

				indicator.SetActive(show);

				return indicator;
			}
		}

		return null;
	}

	private GameObject CreateControlIndicator(Building building, bool show)
	{
		if (m_controlIndicatorPrefab != null && building != null && building.BuildingMeshController != null)
		{
			GameObject indicator = Instantiate(m_controlIndicatorPrefab) as GameObject;
			indicator.transform.parent = transform;
			indicator.transform.position = building.BuildingMeshController.transform.position;

			// Always writes into m_controlIndicators, so that set must already exist, as
			// RefreshIndicators ensures.
			m_controlIndicators[building] = indicator;

			indicator.SetActive(show);

			if (indicator != null)
			{
				if (building.TileFootprint.x > 1)
				{
					Transform iconShadow = indicator.transform.GetChild(0);
					if (iconShadow != null)
						iconShadow.localScale = IndicatorScaleOnBuildings * Vector3.one;
				}
			}

			return indicator;
		}

		return null;
	}

	/// <summary>
	/// A missing set or entry makes this a no-op.
	/// </summary>
	private void DestroyIndicator(Building building, Dictionary<Building, GameObject> indicators)
	{
		if (indicators != null)
		{
			GameObject indicator = null;
			indicators.TryGetValue(building, out indicator);
			if (indicator != null)
			{
				Destroy(indicator);
				indicators.Remove(building);
			}
		}
	}

	private bool IsCubeValid(DungeonCube cube)
	{
		// Null and raised cubes fail. During a defense raid a cube also needs a non-burrowing path
		// from the dungeon heart's tile. Only passing cubes are cached, so a failing cube repeats
		// the path search on each call.
		if (cube == null || cube.IsRaised)
			return false;
		else
		{
			// was previously validated?
			if (cube == m_lastValidCube)
				return true;
			else
			{
				// valid in general
				if (GameManager.DefenseRaid != null)
				{
					// even further restricted to cubes connected (via ground path) to the Heart
					Building heart = GameManager.Layout.GetDungeonHeart();
					var heartPos = heart.Tile;
					var path = GameManager.Layout.LargePathGrid.GetPath(heartPos, cube.Position, true, DungeonPathGrid.CanBurrow.DISALLOW_BURROW);
					
					if (path == null)
						return false;
				}
				
				m_lastValidCube = cube;
				return true;
			}
		}
	}

	private void Deploy(IntVector2 tile)
	{
		if (CurrentDeployButton != null)
			CurrentDeployButton.Deploy(tile);
	}

	private long GetRemainingMS()
	{
		// For example, a 180 s duration with 175.25 s elapsed gives 4750 ms; once elapsed time
		// passes the duration, the result is clamped to 0.
		long elapsedMS = (long)((GameManager.CoreData.raid_duration_s - m_elapsedSeconds) * 1000);
		return elapsedMS < 0 ? 0 : elapsedMS;
	}

	public Creature GetImmortalFromScreenPos(Vector2 screenPos)
	{
		RaycastHit hit;
		// The ray hits only colliders on the Creature layer; objects without a CreatureController
		// and non-immortal creatures give null.
		if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit, float.MaxValue, 1 << LayerMask.NameToLayer("Creature")))
		{
			GameObject hitObj = hit.transform.gameObject;
			CreatureController cc = hitObj.GetComponent<CreatureController>();
			if (cc != null)
			{
				Creature c = cc.Creature;
				if (c.IsImmortal)
					return c;
			}
		}

		return null;
	}

	/// <summary>
	/// Per-touch hold state: the cube under the finger, the time since the last deploy and the
	/// current repeat interval.
	/// </summary>
	private class TouchInfo
	{
		public DungeonCube SelectedCube;
		public float DeployTimer;
		public float DeployInterval;
	}
}
