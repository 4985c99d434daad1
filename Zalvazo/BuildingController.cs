/*
 * Drives the scene-side presentation of one Building: trap animation states, mesh display mode,
 * effects, audio events, popups, rubble, banners, selection highlights and the room construction
 * sequence. SetBuilding binds the controller to its Building once, places it on the tile grid and
 * subscribes to the Building's events and the layout's events. Most handlers change a few fields
 * and then feed the TrapAnimationState setter, which plays a clip through PlayAnimation. Update
 * polls the tracked clip and applies the queued next state when it ends. OnDestroy detaches every
 * handler again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * Handles animation and cube material changes for the buildings.  The actual
 * mesh is attached to the the children of the building controller object,
 * which together take up all cubes the building is on.
 */
public class BuildingController : MonoBehaviour {

  /// <summary>
  /// Prefab slots for visual effects; Awake swaps the textures of every GameObject slot in this
  /// list, and the handlers below play them through EffectController.
  /// </summary>
  [Serializable]
  public class BuildingEffects {
    public GameObject Spawn;
    public GameObject Destroy;
    public GameObject Hit;
    public GameObject GoldReward;
    public GameObject StoneReward;
    public ResourceCollectionText CollectionText;
    public GameObject TrapPlaced;
    public GameObject TrapSelected;
    public GameObject TrapReadyTransition;
    public GameObject TrapReady;
    public GameObject TrapCountdownTriggered;
    public GameObject TrapActive;
    public GameObject TrapDirectionalActive;
    public GameObject TrapConsumed;
    public GameObject TrapRearmed;
    public GameObject Projectile;
    public GameObject ProjectileHitEffect;
    public GameObject AttackP2PEffect;
  }

  /// <summary>
  /// Clip names looked up on every child Animation by PlayAnimation; an empty name makes the state
  /// machine skip that clip, and several states check for empty names to choose between Idle and
  /// Ready.
  /// </summary>
  [Serializable]
  public class BuildingAnimations {
    public string WhileBeingMoved;
    public string TrapPlaced;
    public string TrapSelected;
    public string TrapReadyTransition;
    public string TrapReady;
    public string TrapCountdownTriggered;
    public string TrapActive;
    public string TrapIdle;
    public string TrapConsumed;
  }

  /// <summary>
  /// Audio event names for this building; BuildingSwitch is set once on this object in SetBuilding,
  /// and the inherited event names are posted through PostAudioEvents.
  /// </summary>
  [Serializable]
  public class BuildingAudio : AudioController.BuildingAudioEvents {
    public string BuildingSwitch;
    [AudioEvent]
    public string InfoButtonClicked;
  }

  /// <summary>
  /// Timings for AnimatedBuildingConstruction, which divides each value by 30 to get seconds:
  /// defaults wait 5/30 ≈ 0.17 s, then 15/30 = 0.5 s, then 25/30 ≈ 0.83 s, about 1.5 s in all.
  /// </summary>
  [Serializable]
  public class PlopAnimationDelays {
    public float UpdateDungeonMesh = 5f;
    public float RemoveFakeFloor = 15f;
    public float RemoveFakeWalls = 25f;
  }

  public BuildingEffects Effects = new BuildingEffects();
  public BuildingAnimations Animations = new BuildingAnimations();
  public BuildingAudio Audio = new BuildingAudio();

  /// <summary>
  /// Added to the building's world position as the start point of attack effects and used as the
  /// launch height when projectile arcs are adjusted.
  /// </summary>
  public Vector3 AttackP2POffset = new Vector3();

  public AnimationClip AdditiveOnSelectAnimation;//What should be animated while the building is selected (builder mode). Usually relating to a building being constructed, especially following the damage decals.
  public BuildingRotation BuildRotation;//How should the building be rotated?  This requires the model's forward vector to be in [1,0,0] and its up vector to be in [0,1,0].
  public bool TreatAsRaisedForTouch = false;//If this is a BuildingController on top of another buildingcontroller, it's reaching out to make us walkable.
  public bool DestroyWhenConsumed = false;//Does this building despawn when consumed?

  public PlopAnimationDelays PlopDelays = new PlopAnimationDelays();

  /// <summary>
  /// NONE lets each trap state pick its own display mode; ACTIVE forces the dynamic mesh in the
  /// None, Idle and Ready states; INACTIVE forces the static mesh for every state.
  /// SetForcedActivityState is the only writer.
  /// </summary>
  private ForcedActivityState m_forcedActivity = ForcedActivityState.NONE;

  private Building m_building;

  private BuildingMeshController m_buildingMeshController;

  /// <summary>
  /// Floating resource indicator for harvestable resources; created by AttachResourceIndicator and
  /// dropped again in Harvested, so a null value means the next ShowHarvestIndicator builds a fresh
  /// one.
  /// </summary>
  private GameObject m_resourceIndicator;
  private ResourceIndicatorController m_resourceController;
  private SecondaryTimerController m_secondaryTimerController;

  private GameObject m_levelIndicator;
  private LevelIndicatorController m_levelIndicatorController;
  private Banner m_spawnBanner; // Banner that displays while a building is harvesting
  private Banner m_claimBanner; // Banner that displays while a building can be claimed
  /// <summary>
  /// Makes the banner drop-in animation play only on the first ShowSpawnBanner run.
  /// </summary>
  private bool m_playedBannerAnim = false;

  private GameObject m_arrows;

  private RangeCircleController m_rangeCircleController;
  /// <summary>
  /// Loop condition of HandleSelectedBuildingPulse; deselecting sets it false, which ends the loop
  /// and clears the tint.
  /// </summary>
  private bool m_shouldPulse = false;
  /// <summary>
  /// Set by HandleBolsteredBuildingPulse so Update starts that coroutine once; the flag is not
  /// cleared in this class, because the coroutine never ends on its own.
  /// </summary>
  private bool m_isBolsterPulsing = false;

  private ParticleSystem m_hitEffect;
  private ResourceCollectionText m_ResourceCollectText;

  private GameObject m_trapConsumedEffect;
  /// <summary>
  /// Cleared when a Spawn is followed by a Ready clip, so that Ready stays silent after placement;
  /// set again only when the state returns to None.
  /// </summary>
  private bool canPlayReadyAudio;

  /// <summary>
  /// Stops OnBuildingStateChanged from starting ShowRubble more than once.
  /// </summary>
  private bool m_showingRubble = false;
  private GameObject m_rubblePrefab;

  /// <summary>
  /// Last effect instance started per resource type; OnRewardResource skips a new effect while the
  /// stored instance still exists.
  /// </summary>
  private Dictionary<DungeonCubeResourceType, GameObject> m_resourceAwardEffects =
      new Dictionary<DungeonCubeResourceType, GameObject>();

  /// <summary>
  /// Position, footprint and consumed flag used only until a Building is attached; after
  /// SetBuilding the matching properties read the Building instead and their setters do nothing.
  /// </summary>
  private IntVector2 m_position;
  private IntVector2 m_footprint;
  private bool m_consumed = false;
  private StatusListener m_statusListener;

  private GameObject m_popup;
  private GameObject m_infoPopup;

  // Animation state

  private BuildingWallType m_preRubbleWallType = BuildingWallType.None;

  //TrapAnimationState
  private TrapAnimationState m_trapAnimationState = TrapAnimationState.None;//current trap animation state
  private TrapAnimationState m_nextAnimationState = TrapAnimationState.None;//the trapAnimationState to transition to after the current state
  private bool m_pendingAnimationState = false;//are we currently waiting for an animation to begin?
  private Animation m_currentlyRunningAnimation = null;//the currently-running animation: watched for a change from running to not running - then transitioned to the startAnimationState [used by things like traps]

  private List<AnimationState> m_onSelectAnimations = new List<AnimationState>();

  /// <summary>
  /// Set once the dungeon heart drops below 30% health in PVE defense, so HeartCritOn is posted
  /// only once per controller.
  /// </summary>
  private bool m_criticalCondition;

  private BuildController m_buildController;

  /// <summary>
  /// Handle awake behavior for the controller.
  /// </summary>
  public void Awake() {
    // The tracker component is added before anything else so audio events posted later on this
    // object have it in place.
    gameObject.AddComponent<AkGameObjectTracker>();
    m_buildingMeshController = GetComponent<BuildingMeshController>();
    // Full-size textures are swapped into every effect prefab only when the half-size quality
    // setting is off.
    if (!DKQuality.s_useHalfSizedTextures) {
      BundleManager.ReplaceTexturesInPrefab(Effects.Spawn);
      BundleManager.ReplaceTexturesInPrefab(Effects.Destroy);
      BundleManager.ReplaceTexturesInPrefab(Effects.Hit);
      BundleManager.ReplaceTexturesInPrefab(Effects.GoldReward);
      BundleManager.ReplaceTexturesInPrefab(Effects.StoneReward);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapPlaced);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapSelected);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapReadyTransition);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapReady);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapCountdownTriggered);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapActive);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapDirectionalActive);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapConsumed);
      BundleManager.ReplaceTexturesInPrefab(Effects.TrapRearmed);
      BundleManager.ReplaceTexturesInPrefab(Effects.Projectile);
      BundleManager.ReplaceTexturesInPrefab(Effects.ProjectileHitEffect);
      BundleManager.ReplaceTexturesInPrefab(Effects.AttackP2PEffect);
    }
  }

  /// <summary>
  /// Handle start behavior for the controller.
  /// </summary>
  public void Start() {
    // The hit effect is built only when SetBuilding already ran before Start; it is kept as a
    // child only if it contains a ParticleSystem, and it is stopped at once so damage handlers can
    // start it.
    if (Effects.Hit != null && m_building != null) {
      GameObject hit = Instantiate(Effects.Hit) as GameObject;
      if (hit != null) {
        m_hitEffect = hit.GetComponentInChildren<ParticleSystem>();
        if (m_hitEffect != null) {
          m_hitEffect.Stop(true);
          hit.transform.parent = transform;
          hit.transform.localPosition = Vector3.zero;
        } else {
          Destroy(hit);
        }
      }
    }

    //if we're already consumed, just play the animation when we're being initialized
    if (IsConsumedTrap && !string.IsNullOrEmpty(Animations.TrapConsumed)) {
      // A trap that is already consumed restarts its consumed effect and goes to the Consumed
      // state one frame later; a building being moved, or no building at all, plays the moving
      // clip; otherwise Idle or Ready is queued, unless a delayed state is already pending from
      // another handler.
      m_trapConsumedEffect = EffectController.Play(Effects.TrapConsumed, gameObject, EffectController.EffectPriority.DEFAULT);
      StartCoroutine(DelayedTrapAnimation(TrapAnimationState.Consumed));
    } else if (Building == null || Building.IsMoving) {
      PlayAnimation(Animations.WhileBeingMoved, TrapAnimationState.None);
    } else if (!m_pendingAnimationState) {
      //transition to idle or ready animations when the trap is spawned
      StartCoroutine(DelayedTrapAnimation(string.IsNullOrEmpty(Animations.TrapReady) ? TrapAnimationState.Idle : TrapAnimationState.Ready));
    }
  }

  /// <summary>
  /// Handle update behavior for the controller.
  /// </summary>
  public void Update() {
    // Nothing here runs until SetBuilding has attached a building.
    if (m_building == null) {
      return;
    }

    // Transition between traps states once our animations finish
    if (m_currentlyRunningAnimation != null && m_nextAnimationState != TrapAnimationState.None && !m_currentlyRunningAnimation.isPlaying) {
      TrapAnimationState next = m_nextAnimationState;
      m_nextAnimationState = TrapAnimationState.None;
      TrapAnimationState = next;
    }

    // Hide the health bar when the health is full
    if (HealthBar != null && HealthBar.gameObject.activeInHierarchy && DkUtil.IsCurrentGameState<BuildModeState>() &&
        m_building.HitPoints == m_building.MaxHitPoints) {
      HealthBar.gameObject.SetActive(false);
    }

    // Bolstered buildings pulse only in raid or replay states; the flag checked here is set inside
    // the coroutine on its first step, which keeps Update from starting a second one.
    if (!m_isBolsterPulsing && m_building.BuildingData.num_bolstering_imps > 0) {
      if (DkUtil.IsCurrentGameState<PvpRaidState>() || DkUtil.IsCurrentGameState<PvpReplayState>()) {
        StartCoroutine(HandleBolsteredBuildingPulse(true));
      }
    }
  }

  /// <summary>
  /// Handle destroy behavior for the controller.
  /// </summary>
  public void OnDestroy() {
    // Ends looping building audio: construction sound for unbuilt buildings, the active-upgrade
    // sound outside build mode, otherwise the ambient loop; claimable types below tier 0 post
    // nothing.
    if (m_building != null) {
      // Cancel construction of building
      if (m_building.Tier < 0) {
        PostAudioEvents(AudioController.Buildings.StopConstruction, Audio.StopConstruction);
      } else if (!DkUtil.IsCurrentGameState<BuildModeState>() && Building.IsBuilding) {
        PostAudioEvents(AudioController.Buildings.FinishActiveUpgrade, Audio.FinishActiveUpgrade);
      } else if (!DkUtil.IsTypeClaimable(m_building.Type) || m_building.Tier >= 0)  {
        PostAudioEvents(AudioController.Buildings.StopAmb, Audio.StopAmb);
      }

      // Every handler added in SetBuilding and later (RegenConstruction, OnReadyToDeploy) is
      // removed; removing one that was never added is harmless with C# events, so the subscription
      // paths do not need to be tracked.
      m_building.OnReadyToHarvest -= ShowHarvestIndicator;
      m_building.OnHarvested -= Harvested;
      m_building.OnUpgrading -= m_building_OnUpgrading;
      m_building.OnUpgraded -= m_building_OnUpgraded;
      m_building.DungeonObjectDestroyed -= OnBuildingDestroyed;
      m_building.BuildingStateChanged -= OnBuildingStateChanged;
      m_building.ResourceAwarded -= OnRewardResource;
      m_building.TrapPlaced -= OnTrapPlaced;
      m_building.TrapReady -= OnTrapReady;
      m_building.TrapTriggered -= OnTrapTriggered;
      m_building.TrapCountDownTriggered -= OnTrapCountDownTriggered;
      m_building.TrapRearmed -= OnTrapRearmed;
      m_building.ProjectileFired -= OnBuildingProjectileFired;
      m_building.Attack -= OnBuildingAttack;
      m_building.BuildingSelected -= OnBuildingSelected;
      m_building.Canceled -= OnBuildingCanceled;
      m_building.RegenConstruction -= m_building_RegenConstruction;
      m_building.DamageReceived -= m_building_DamageReceived;
      m_building.HealingReceived -= m_building_HealingReceived;
      m_building.StatusFlagChanged -= m_building_StatusFlagChanged;
      m_building.Moving -= m_building_Moving;
      m_building.Revealed -= OnRevealed;

      if (GameManager.Layout != null) {
        GameManager.Layout.BuildingMoved -= OnBuildingMoved;
        GameManager.Layout.CubeStateChanged -= OnCubeStateChanged;
      }

      if (GameManager.CombatController != null) {
        GameManager.CombatController.OnReadyToDeploy -= OnReadyToDeploy;
      }

      // Clears the Building's back-reference so it no longer points at this destroyed controller.
      m_building.BuildingController = null;
    }
    // Research handlers are detached even without a building, since CurrentPlayer outlives this
    // object.
    if (GameManager.CurrentPlayer != null) {
      GameManager.CurrentPlayer.ResearchSpellStarted -= SetForcedActivityStateNone;
      GameManager.CurrentPlayer.ResearchSpellEnded -= SetForcedActivityStateNone;
    }

    if (m_popup != null) {
      Destroy(m_popup);
      m_popup = null;
    }
  }

  void OnShowResourceIcon(bool enable) {
    PopupController.UpdateAllPopups();
  }

  void OnShowSecondaryTimer(bool enable) {
    PopupController.UpdateAllPopups();
  }

  /// <summary>
  /// Harvest was completed.  This will play an animation of the resources
  /// falling and flying off the cube.  The cube pulse will stop.
  /// </summary>
  /// <param name="amount"></param>
  void Harvested(uint amount) {
    // The indicator is handed off rather than destroyed: clearing AttachedObject detaches it, with
    // VFX suppressed when the harvested amount is 0, and the references are dropped so the next
    // ready-to-harvest event builds a new indicator.
    if (m_resourceIndicator != null) {
      m_resourceController.ResourceQuantity = (int)amount;
      FloatingUIController uiController = m_resourceIndicator.GetComponent<FloatingUIController>();
      if (amount == 0)
        uiController.SurpressVFXWhenDetaching = FloatingUIController.WhenDetatching.SURPRESS_VFX;
      else
        uiController.SurpressVFXWhenDetaching = FloatingUIController.WhenDetatching.PLAY_VFX;

      uiController.AttachedObject = null;
      m_resourceIndicator = null;
      m_resourceController = null;
    }

    if (m_popup != null) {
      PopupController.UpdateAllPopups();
    }
    // Harvesting ends the forced active display that ShowHarvestIndicator may have set.
    SetForcedActivityState(ForcedActivityState.NONE);
  }

  /// <summary>
  /// Whether the resource icon is showing.
  /// </summary>
  public bool IsResourceIconShowing() {
    return m_resourceController != null && m_resourceController.IconShowing;
  }

  public bool IsSecondaryTimerShowing() {
    if (m_secondaryTimerController != null) {
      return m_secondaryTimerController.IsTimerShowing();
    }
    return false;
  }

  /// <summary>
  /// Show the harvest indicator.
  /// </summary>
  /// <param name="amount"></param>
  private void ShowHarvestIndicator(DungeonCubeResourceType resource, uint amount, uint max) {
    // Reuses the current indicator if there is one and refreshes its counts.
    if (m_resourceIndicator == null) {
      AttachResourceIndicator(resource);
    }

    m_resourceController.ResourceQuantity = (int)amount;
    m_resourceController.ResourceMax = (int)max;

    // Gold and stone buildings look active while filling up: 40 of 100 forces ACTIVE, 100 of 100
    // goes back to NONE; mana leaves the forced state unchanged.
    if (resource == DungeonCubeResourceType.DCRT_GOLD || resource == DungeonCubeResourceType.DCRT_STONE) {
      SetForcedActivityState(amount < max ? ForcedActivityState.ACTIVE : ForcedActivityState.NONE);
    }
  }

  /// <summary>
  /// Attaches a resource indicator to the cube.
  /// </summary>
  private void AttachResourceIndicator(DungeonCubeResourceType resource) {
    string prefabPath;

    // Only gold, stone and mana have indicator prefabs; any other resource returns without
    // creating anything.
    switch(resource) {
    case DungeonCubeResourceType.DCRT_GOLD:
      prefabPath = "UI/Gold Resource Indicator";
      break;
    case DungeonCubeResourceType.DCRT_STONE:
      prefabPath = "UI/Stone Resource Indicator";
      break;
    case DungeonCubeResourceType.DCRT_MANA:
      prefabPath = "UI/Mana Resource Indicator";
      break;
    default:
      return;
    }

    GameObject obj = (GameObject)Resources.Load(prefabPath);
    m_resourceIndicator = (GameObject)Instantiate(obj);
    m_resourceController = m_resourceIndicator.GetComponent<ResourceIndicatorController>();
    m_resourceController.HarvestObject = gameObject;
    FloatingUIController fuic = m_resourceController.GetComponent<FloatingUIController>();
    // Pushes the indicator toward one edge of the footprint: a footprint 3 cubes deep gives 3 /
    // 2.0 - 0.75 = 0.75.
    fuic.worldOffset.z = Footprint.y / 2.0f - 0.75f;

    // Mana indicators refresh all popups whenever their icon is shown or hidden.
    if (m_resourceController.ResourceType == DungeonCubeResourceType.DCRT_MANA) {
      m_resourceController.OnResourceIndicatorIconShowing += OnShowResourceIcon;
    }

    FloatingUIController uiController = m_resourceIndicator.GetComponent<FloatingUIController>();
    uiController.AttachedObject = gameObject;
    m_resourceIndicator.SetActive(true);
  }

  /// <summary>
  /// Attaches a level indicator to the cube.
  /// </summary>
  private void AttachLevelIndicator() {
    GameObject obj = (GameObject)Resources.Load("UI/Trap Level Indicator");
    m_levelIndicator = (GameObject)Instantiate(obj);
    m_levelIndicatorController = m_levelIndicator.GetComponent<LevelIndicatorController>();
    m_levelIndicatorController.Building = Building;

    FloatingUIController uiController = m_levelIndicator.GetComponent<FloatingUIController>();
    uiController.AttachedObject = gameObject;
  }

  public bool HidePopups { get; set; }

  /// <summary>
  /// Gets the building this is controlling.
  /// </summary>
  public Building Building {
    get {
      return m_building;
    }
  }


  /// <summary>
  /// Before a building is attached the value is whatever was assigned here; afterwards it always
  /// comes from the Building and assignments are ignored.
  /// </summary>
  public IntVector2 Footprint {
    get {
      if (m_building != null) {
        return m_building.TileFootprint;
      } else {
        return m_footprint;
      }
    }
    set {
      if (m_building != null) {
        return;
      }
      m_footprint = value;
    }
  }

  /// <summary>
  /// Same rule as Footprint: local value until SetBuilding, the Building's tile afterwards.
  /// </summary>
  public IntVector2 BuildingPosition {
    get {
      if (m_building != null) {
        return m_building.Tile;
      } else {
        return m_position;
      }
    }
    set {
      if (m_building != null) {
        return;
      }
      m_position = value;
    }
  }

  /// <summary>
  /// Tile corner plus half the footprint: tile (4,6) with footprint (2,3) gives components 4+1 and
  /// 6+1.5 before ToVector3 maps them to world axes.
  /// </summary>
  public Vector3 CenterPosition {
    get { return BuildingPosition.ToVector3() + Footprint.ToVector3() *
        0.5f; }
  }

  public string BuildingName {
    get { return m_building.Type; }
  }

  public int Tier {
    get {
      return m_building.Tier;
    }
  }


  /// <summary>
  /// Makes a hidden building visible: activates the object, flattens its cube unless the mesh uses
  /// raised-building walls, shows the mesh and refreshes rotation for the now-known neighbours.
  /// </summary>
  void OnRevealed() {
    gameObject.SetActive(true);

    // Flatten cube if the building is not meant to have walls (traps and guild lair)
    if (Building != null && Building.BuildingMeshController.WallType != BuildingWallType.RaisedBuilding) {
      GameManager.Layout.FlattenCube(Building.Tile);
    }

    m_buildingMeshController.Show = true;
    UpdateRotation();
  }

  /// <summary>
  /// Read by Start to choose the consumed animation; same fallback rule as Footprint.
  /// </summary>
  public bool IsConsumedTrap {
    get {
      if (m_building != null) {
        return m_building.IsConsumedTrap;
      } else {
        return m_consumed;
      }
    }
    set {
      if (m_building != null) {
        return;
      }
      m_consumed = value;
    }
  }

  /// <summary>
  /// Assigning a popup refreshes all popups at once when a mana icon is already showing, so the new
  /// popup is placed with the icon taken into account.
  /// </summary>
  public GameObject PopUp {
    get { return m_popup; }
    set {
      m_popup = value;
      if (m_resourceController != null && m_resourceController.ResourceType == DungeonCubeResourceType.DCRT_MANA && m_resourceController.IconShowing) {
        OnShowResourceIcon(true);
      }
    }
  }

  /// <summary>
  /// The setter subscribes this controller to the timer's showing event, which refreshes every
  /// popup; the getter is private.
  /// </summary>
  public SecondaryTimerController ActivityTimerController {
    private get { return m_secondaryTimerController; }
    set {
      m_secondaryTimerController = value;
      m_secondaryTimerController.OnSecondaryTimerShowing += OnShowSecondaryTimer;
    }
  }

  public bool CanPostAudioEvents { get; set; }

  public HealthBarController HealthBar { get; set; }

  /// <summary>
  /// Central trap state machine: every assignment, including a reassignment of the current value,
  /// runs the matching case again, with its display mode, effect, audio and clip.
  /// </summary>
  public TrapAnimationState TrapAnimationState {
    get {
      return m_trapAnimationState;
    }
    set {
      // A consumed consumable trap accepts only Consumed; every other state is dropped before it
      // is stored.
      if (Building != null && Building.IsConsumable && Building.IsConsumedTrap && value != TrapAnimationState.Consumed) {
        return;
      }
      m_trapAnimationState = value;

      // The state is stored even without a mesh controller, so a later reassignment can apply it.
      if (m_buildingMeshController == null) {
        return;
      }

      // INACTIVE wins over every state: the mesh goes static and no clip, effect or audio runs.
      if (m_forcedActivity == ForcedActivityState.INACTIVE) {
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.STATIC);
        return;
      }
      bool forceActivate = (m_forcedActivity == ForcedActivityState.ACTIVE);

      switch(m_trapAnimationState) {
      case TrapAnimationState.None:
        //No ready audio if this animation immediately follows ambush(mimicking of the leadin animation you'd see for a live trap)
        canPlayReadyAudio = true;
        m_buildingMeshController.SetDisplayMode(forceActivate ? BuildingMeshController.DisplayMode.DYNAMIC : BuildingMeshController.DisplayMode.STATIC);
        break;
      // Placement plays the placed effect and clip, then moves to Ready when a Ready clip exists
      // and to Idle otherwise; the ready audio is muted for that follow-up.
      case TrapAnimationState.Spawn:
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);

        //placement effect
        EffectController.Play(Effects.TrapPlaced,  gameObject, EffectController.EffectPriority.DEFAULT);
        PostAudioEvents(AudioController.Buildings.TrapPlaced, Audio.TrapPlaced);
        //if re going to ready - no audio
        if (!string.IsNullOrEmpty(Animations.TrapReady)) {
          canPlayReadyAudio = false;
        }
        //do the spawn animation
        PlayAnimation(Animations.TrapPlaced, string.IsNullOrEmpty(Animations.TrapReady) ? TrapAnimationState.Idle : TrapAnimationState.Ready);
        break;
      case TrapAnimationState.Selected:
        // Selection removes any rubble still shown before playing the selected clip.
        if (m_rubblePrefab != null) {
          Destroy(m_rubblePrefab);
          m_rubblePrefab = null;
        }
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        EffectController.Play(Effects.TrapSelected, gameObject, EffectController.EffectPriority.DEFAULT);
        PostAudioEvents(AudioController.Buildings.TrapSelected, Audio.TrapSelected);
        PlayAnimation(Animations.TrapSelected, string.IsNullOrEmpty(Animations.TrapReady) ? TrapAnimationState.Idle : TrapAnimationState.Ready);
        break;
      case TrapAnimationState.Idle:
        m_buildingMeshController.SetDisplayMode(forceActivate ? BuildingMeshController.DisplayMode.DYNAMIC : BuildingMeshController.DisplayMode.STATIC);
        PlayAnimation(Animations.TrapIdle);
        break;
      case TrapAnimationState.ReadyTransition:
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        EffectController.Play(Effects.TrapReadyTransition, gameObject, EffectController.EffectPriority.DEFAULT);
        PostAudioEvents(AudioController.Buildings.TrapReadyTransition, Audio.TrapReadyTransition);
        PlayAnimation(Animations.TrapReadyTransition);
        break;
      case TrapAnimationState.Ready:
        m_buildingMeshController.SetDisplayMode(forceActivate ? BuildingMeshController.DisplayMode.DYNAMIC : BuildingMeshController.DisplayMode.STATIC);
        EffectController.Play(Effects.TrapReady, gameObject, EffectController.EffectPriority.DEFAULT);
        // Set to false by Spawn when Ready follows, so placing a trap does not post both placed
        // and ready sounds.
        if (canPlayReadyAudio) {
          PostAudioEvents(AudioController.Buildings.TrapReady, Audio.TrapReady);
        }
        PlayAnimation(Animations.TrapReady);
        break;
      case TrapAnimationState.CountdownTriggered:
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        EffectController.Play(Effects.TrapCountdownTriggered, gameObject, EffectController.EffectPriority.DEFAULT);
        PostAudioEvents(AudioController.Buildings.TrapCountdownTriggered, Audio.TrapCountdownTriggered);
        // Countdown and trigger clips fall back to Idle when an idle clip exists, and to None
        // otherwise.
        PlayAnimation(Animations.TrapCountdownTriggered, string.IsNullOrEmpty(Animations.TrapIdle) ? TrapAnimationState.None : TrapAnimationState.Idle);
        break;
      case TrapAnimationState.Triggered:
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        EffectController.Play(Effects.TrapActive, gameObject, EffectController.EffectPriority.DEFAULT);
        PostAudioEvents(AudioController.Buildings.TrapTriggered, Audio.TrapTriggered);
        PlayAnimation(Animations.TrapActive, string.IsNullOrEmpty(Animations.TrapIdle) ? TrapAnimationState.None : TrapAnimationState.Idle);

        //destroy us if we're a consumable trap that's been triggered
        if (m_building != null && m_building.IsConsumable && DestroyWhenConsumed) {
          GameManager.Layout.DestroyBuilding(m_building);
        }
        break;
      case TrapAnimationState.Dead:
        // Dead clears the queued state and tracked clip so Update cannot move the trap on, then
        // drops its tier to -1 and rebuilds both the building mesh and its cube.
        m_nextAnimationState = TrapAnimationState.None;
        m_currentlyRunningAnimation = null;
        Building.DisplayTier = -1;
        Building.Tier = -1;
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        Building.BuildingMeshController.MarkMeshForUpdate(BuildingMeshController.UpdateType.Building);
        GameManager.DungeonMeshController.UpdateCube(Building.Tile, false);
        break;
      case TrapAnimationState.Consumed:
        m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.DYNAMIC);
        PlayAnimation(Animations.TrapConsumed);
        break;
      };
    }
  }

  /// <summary>
  /// Sets the building this controller is controlling.
  /// </summary>
  /// <param name="building"></param>
  public void SetBuilding(Building building) {
    // Binds only once: later calls return without changing the building.
    if (m_building != null) {
      return;
    }
    m_building = building;
    building.BuildingController = this;
    // Centres the object on the footprint, for example tile (2,2) with footprint (2,2) lands on
    // (2,2) plus (1,1) before conversion.
    transform.position = m_building.Tile.ToVector3() + m_building.TileFootprint.ToVector3() / 2.0f;
    // Harvest, upgrade and research events matter only outside PvP raid and replay states, so they
    // are not subscribed there.
    if (!DkUtil.IsCurrentGameState<PvpRaidState>() && !DkUtil.IsCurrentGameState<PvpReplayState>()) {
      m_building.OnReadyToHarvest += ShowHarvestIndicator;
      m_building.OnHarvested += Harvested;
      m_building.OnUpgrading += m_building_OnUpgrading;
      m_building.OnUpgraded += m_building_OnUpgraded;
      GameManager.CurrentPlayer.ResearchSpellStarted += SetForcedActivityStateNone;
      GameManager.CurrentPlayer.ResearchSpellEnded += SetForcedActivityStateNone;
    }
    m_building.DungeonObjectDestroyed += OnBuildingDestroyed;
    m_building.BuildingStateChanged += OnBuildingStateChanged;
    m_building.ResourceAwarded += OnRewardResource;
    m_building.TrapPlaced += OnTrapPlaced;
    m_building.TrapReady += OnTrapReady;
    m_building.TrapTriggered += OnTrapTriggered;
    m_building.TrapCountDownTriggered += OnTrapCountDownTriggered;
    m_building.TrapRearmed += OnTrapRearmed;
    m_building.ProjectileFired += OnBuildingProjectileFired;
    m_building.Attack += OnBuildingAttack;
    m_building.BuildingSelected += OnBuildingSelected;
    m_building.Canceled += OnBuildingCanceled;
    m_building.Moving += m_building_Moving;
    m_building.Revealed += OnRevealed;

    // In build mode a building at 0 hit points that can be attacked or bombed starts as rubble and
    // waits for RegenConstruction, which unsubscribes itself after one call.
    if (DkUtil.IsCurrentGameState<BuildModeState>() && building.HitPoints == 0) {
      if (building.IsAttackable || building.IsBombable) {
        StartCoroutine(ShowRubble());
        m_building.RegenConstruction += m_building_RegenConstruction;
      }
    }

    m_building.DamageReceived += m_building_DamageReceived;
    m_building.HealingReceived += m_building_HealingReceived;
    m_building.StatusFlagChanged += m_building_StatusFlagChanged;

    GameManager.Layout.BuildingMoved += OnBuildingMoved;

    // Cube changes are watched only by wall-facing buildings, the only rotation mode
    // UpdateRotation acts on.
    if (BuildRotation == BuildingRotation.PerpendicularToWall)
    {
      GameManager.Layout.CubeStateChanged += OnCubeStateChanged;
    }
    UpdateRotation();

    //init audio
    CanPostAudioEvents = true;
    AudioController.SetSwitch(AudioController.Groups.Building, Audio.BuildingSwitch, gameObject);
    // Starting loop sound: construction in build mode below tier 0, active upgrade outside build
    // mode, ambient for tier 0 and up except gold mines and quarries, which get ambient only from
    // tier 1. A tier 0 gold mine therefore posts nothing.
    if (building.Tier < 0 && DkUtil.IsCurrentGameState<BuildModeState>()) {
      PostAudioEvents(AudioController.Buildings.StartConstruction, Audio.StartConstruction);
    } else if (!DkUtil.IsCurrentGameState<BuildModeState>() && Building.IsBuilding) {
      PostAudioEvents(AudioController.Buildings.StartActiveUpgrade, Audio.StartActiveUpgrade);
    } else if (building.Tier >= 0 && building.Type != "gold_mine" && building.Type != "stone_quarry") {
      PostAudioEvents(AudioController.Buildings.StartAmb, Audio.StartAmb);
    } else if (building.Tier > 0) {
      if (building.Type == "gold_mine" || building.Type == "stone_quarry") {
        PostAudioEvents(AudioController.Buildings.StartAmb, Audio.StartAmb);
      }
    }
    // Applies the type-based overrides in SetForcedActivityState; with no override the state is
    // already NONE and nothing else happens.
    SetForcedActivityState(ForcedActivityState.NONE);
  }

  public void OnSpawn() {
    if (Effects.Spawn != null) {
      EffectController.Play(Effects.Spawn, gameObject, EffectController.EffectPriority.DEFAULT);
    }
  }

  /// <summary>
  /// Reads the four side neighbours of the anchor tile, not the whole footprint.
  /// </summary>
  public void UpdateRotation() {
    bool left = IsRaisedForRotation(GameManager.Layout[BuildingPosition + IntVector2.Left]);
    bool right = IsRaisedForRotation(GameManager.Layout[BuildingPosition + IntVector2.Right]);
    bool up = IsRaisedForRotation(GameManager.Layout[BuildingPosition + IntVector2.Up]);
    bool down = IsRaisedForRotation(GameManager.Layout[BuildingPosition + IntVector2.Down]);

    switch(BuildRotation) {
    case BuildingRotation.PerpendicularToWall:
      // Keeps the default rotation when walls sit both Up and Down, or when only Up/Down walls
      // exist; any other layout, including no walls at all, turns the building 90 degrees about
      // the vertical axis.
      if ((up && down) || (!left && !right && (up || down))) {
        transform.rotation = Quaternion.identity;
      } else {
        transform.rotation = Quaternion.Euler(0, 90f, 0);
      }
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Off-map cells count as open; raised cubes count as walls; a flat cube counts as a wall only
  /// when a building whose type contains "trap_barrier" stands on it.
  /// </summary>
  private bool IsRaisedForRotation(DungeonCube cube) {
    if (cube == null) {
      return false;
    } else if (cube.IsRaised) {
      return true;
    } else {
      // Basically allow raised cubes to ignore closed barricade state
      Building trapOnCube = GameManager.Layout.GetBuildingOn(cube.Position);
      return trapOnCube != null && trapOnCube.Type.Contains("trap_barrier");
    }
  }

  /// <summary>
  /// Building has been upgraded and will teleport up some.
  /// </summary>
  private void m_building_OnUpgrading() {
    // Hide the popup
    if (m_popup != null) {
      // The popup is hidden while an upgrade starts; nothing in this method shows it again.
      m_popup.SetActive(false);
    }

    if (m_building.Tier == -1 && BuildController != null) {
      // Show highlight on claiming a room for the first time
      BuildController.SelectBuilding(m_building);
    }

    // Upgrade-start sounds and the music cue play only in build mode; the voice line plays in
    // every state, with a separate line for the dungeon heart.
    if (DkUtil.IsCurrentGameState<BuildModeState>()) {
      PostAudioEvents(AudioController.Buildings.StartUpgrade,
                      Audio.StartUpgrade,
                      AudioController.Music.BuildmodeStartUpgrade);
    }

    if (Building.Type != "dungeon_heart") {
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceStartUpgrade, 0.75f);
    } else {
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceHeartStartUpgrade, 0.75f);
    }
  }

  /// <summary>
  /// Completion audio and mesh refresh happen only in build mode; other states return before the
  /// spawn animation is queued.
  /// </summary>
  private void OnFinishConstruction() {
    if (!DkUtil.IsCurrentGameState<BuildModeState>()) {
      return;
    }

    // Gold mine and quarry reaching tier 1 start their ambient loop here, which SetBuilding
    // skipped at tier 0.
    if (Building.Tier > 0) {
      PostAudioEvents(AudioController.Buildings.FinishUpgrade,
                      Audio.FinishUpgrade);
      if (m_building.Type == "gold_mine" && m_building.Tier == 1) {
        PostAudioEvents(AudioController.Buildings.StartAmb, Audio.StartAmb,
                        AudioController.Music.BuildmodeFinishUpgrade);
        AudioController.PostEvent(AudioController.BuildingVoice.VoiceClaimGoldmine, 0.25f);
      } else if (m_building.Type == "stone_quarry" && m_building.Tier == 1) {
        PostAudioEvents(AudioController.Buildings.StartAmb, Audio.StartAmb,
                        AudioController.Music.BuildmodeFinishUpgrade);
        AudioController.PostEvent(AudioController.BuildingVoice.VoiceClaimQuarry, 0.25f);
      } else if (m_building.Type == "dungeon_heart") {
        AudioController.PostEvent(AudioController.BuildingVoice.VoiceHeartFinishUpgrade, 2f);
        AudioController.PostEvent(AudioController.Music.BuildmodeFinishHeartUpgrade);
      } else {
        AudioController.PostEvent(AudioController.BuildingVoice.VoiceFinishUpgrade, 0.75f);
        AudioController.PostEvent(AudioController.Music.BuildmodeFinishUpgrade);
      }
    } else if (Building.Tier == 0 && Building.IsTrapOrDoor) {
      PostAudioEvents(AudioController.Buildings.StopConstruction,
                      Audio.StopConstruction,
                      AudioController.Buildings.FinishUpgrade,
                      Audio.FinishUpgrade,
                      AudioController.Music.BuildmodeFinishUpgrade);
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceFinishConstruction, 0.75f);
    } else if (Building.Tier == 0 && Building.Type == "guild_lair") {
      // This is just so buttons won't be active without a broadcast system,
      // we can get rid of this functionality once all message box buttons are
      // updated to react to their corresponding event.
      if (MonoSingleton<BuildUIController>.Instance.GuildButton != null) {
        MonoSingleton<BuildUIController>.Instance.GuildButton.SetActive(true);
      }
    }

    // Update shared things attached.
    m_buildingMeshController.MarkMeshForUpdate(
            BuildingMeshController.UpdateType.BuildingAndDungeon);

    UpdateRotation();
    // Trigger the spawn animations now that the building is constructed
    StartCoroutine(DelayedTrapAnimation(TrapAnimationState.Spawn));
  }

  /// <summary>
  /// Any cancel or over-capacity refund prompt refers to the upgrade that just finished, so it is
  /// closed.
  /// </summary>
  private void m_building_OnUpgraded() {
    if (DialogWindow.CancelConfirmPromptIsShown || DialogWindow.RefundExceedsCapacityPromptIsShown) {
      DialogWindow.Close();
    }

    if (Effects.Spawn != null) {
      EffectController.Play(Effects.Spawn, gameObject.transform.position, EffectController.EffectPriority.DEFAULT);
    }

    // A room reaching tier 0 runs the animated construction, which calls OnFinishConstruction at
    // its end; traps, doors and higher tiers finish at once.
    if (m_building.Tier == 0 && !m_building.IsTrapOrDoor) {
      // This is a room and we're constructing it
      StartCoroutine(AnimatedBuildingConstruction());
    } else {
      OnFinishConstruction();
    }

    // Update the hovering info card
    if (m_infoPopup != null) {
      UILabel infoLabel = m_infoPopup.GetComponentInChildren<UILabel>();
      if (infoLabel != null) {
        infoLabel.text = DkUtil.GetBuildingNameAndTier(Building.Type, Building.Tier, "TITLE_LEVEL", "TITLE_UNCLAIMED");
      }
    }

    if (m_building.Tier == 0) {
      // Claiming building for the first time.
      DoCameraEffect("plop");
    }

    TelemetryManager.LogUpgradeRoom(m_building.Type, m_building.Tier);
    if (m_building.Type == "dungeon_heart") {
      SocialController.FBPostDungeonHeartLevelReached(m_building.Tier);
    }
  }

  /// <summary>
  /// This is called on a building's spawn (on upgrades) - the building itself is spawned and the terrain and roof are made for the period until the Layout/Cubes (terrain) change.
  /// Doing this manually allows better animations and asset control. When the dungeonmesh updates, the cubes are given the appropriate double-check in case the layout and art are in-sync.
  /// </summary>
  IEnumerator AnimatedBuildingConstruction() {
    // The real building's renderers are hidden for the whole sequence; the list is kept so exactly
    // these are shown again at the end.
    Renderer[] hiddenRenderers = GetComponentsInChildren<Renderer>();
    foreach (Renderer r in hiddenRenderers) {
      r.enabled = false;
    }

    GameObject prefab = BuildManager.LoadBuildingPrefab(m_building.Type);
    // A temporary copy of the prefab is placed under its own root at this position and raised by
    // the shared centre-up clip; it is destroyed once the real mesh is shown.
    GameObject baseTransformObject = new GameObject(prefab.name + " Intro Animation");
    baseTransformObject.transform.parent = transform.parent;
    baseTransformObject.transform.position = gameObject.transform.position;
    baseTransformObject.transform.rotation = Quaternion.identity;

    GameObject tempBuilding = Instantiate(prefab) as GameObject;
    BuildingMeshController tempMeshController = tempBuilding.GetComponent<BuildingMeshController>();
    tempMeshController.BuildSeparateWallObjects = true;
    tempMeshController.Position = BuildingPosition;
    tempMeshController.Footprint = Footprint;
    tempBuilding.transform.parent = baseTransformObject.transform;
    tempBuilding.transform.localPosition = Vector3.zero;
    tempBuilding.transform.localRotation = Quaternion.Euler(-270, 0, 0);

    AnimationClip centerClip = (AnimationClip)Resources.Load("shared_centerup01_animation");
    Animation centerAnim = tempBuilding.AddComponent<Animation>();
    centerAnim.AddClip(centerClip, "up");
    centerAnim.Play("up");

    // Children of the new copy are searched only after one frame.
    yield return null;//wait for the object to be instantiated successfully

    // Add animation roots
    Transform[] children = tempMeshController.GetComponentsInChildren<Transform>();
    // Each child named "Wall" is moved under its own root and given one of the clips
    // shared_wallup01 to shared_wallup03, since the integer Random.Range(1,4) returns 1, 2 or 3.
    foreach (Transform child in children) {
      if (child.name == "Wall") {
        GameObject animRoot = new GameObject("Wall Animation");
        animRoot.transform.parent = tempMeshController.transform;
        animRoot.transform.localPosition = Vector3.zero;
        animRoot.transform.localRotation = Quaternion.identity;
        child.transform.parent = animRoot.transform;

        AnimationClip wallClip = (AnimationClip)Resources.Load(string.Format("shared_wallup0{0}_animation", UnityEngine.Random.Range(1,4)));
        Animation wallAnim = child.gameObject.AddComponent<Animation>();
        wallAnim.AddClip(wallClip, "upWall");
        wallAnim.Play("upWall");
      }
    }

    // Build the fake walls - only we need some just above the wall line so we start 1 cube up for now
    List<GameObject> fakeWalls = new List<GameObject>();
    // The four calls walk the footprint's edges: top row to the Right checking Up, right column
    // Down checking Right, bottom row to the Left checking Down, left column Up checking Left; a
    // cap goes wherever that neighbour is off-map or raised.
    BuildFakeWalls(m_buildingMeshController.Position + new IntVector2(0, m_buildingMeshController.Footprint.y - 1), IntVector2.Right,
                   m_buildingMeshController.Footprint.x, IntVector2.Up, IntVector2.Up, 0, transform.parent, fakeWalls);
    BuildFakeWalls(m_buildingMeshController.Position + m_buildingMeshController.Footprint - IntVector2.One, IntVector2.Down,
                   m_buildingMeshController.Footprint.y, IntVector2.Right, IntVector2.One, 90, transform.parent, fakeWalls);
    BuildFakeWalls(m_buildingMeshController.Position + new IntVector2(m_buildingMeshController.Footprint.x - 1, 0), IntVector2.Left,
                   m_buildingMeshController.Footprint.x, IntVector2.Down, IntVector2.Right, 180, transform.parent, fakeWalls);
    BuildFakeWalls(m_buildingMeshController.Position, IntVector2.Up,
                   m_buildingMeshController.Footprint.y, IntVector2.Left, IntVector2.Zero, 270, transform.parent, fakeWalls);
    // Build the fake floors
    GameObject fakeFloor = null;
    BuildFakeFloor(m_buildingMeshController.Position, Footprint, transform.parent, out fakeFloor);

    // After the first delay the layout cells under the footprint get building walls and their
    // cubes are rebuilt, so the real dungeon mesh replaces the fake caps.
    yield return new WaitForSeconds(PlopDelays.UpdateDungeonMesh / 30f);

    // Add the walls now
    for (int x = BuildingPosition.x; x < BuildingPosition.x + Footprint.x; ++x) {
      for (int y = BuildingPosition.y; y < BuildingPosition.y + Footprint.y; ++y) {
        GameManager.Layout[x, y].BuildingWallType = BuildingWallType.BuildingWalls;
        GameManager.DungeonMeshController.UpdateCube(new IntVector2(x, y), true);
      }
    }

    PostAudioEvents(AudioController.Buildings.FinishUpgrade,
                    Audio.FinishUpgrade,
                    AudioController.Music.BuildmodeFinishUpgrade,
                    AudioController.Buildings.StopConstruction,
                    Audio.StopConstruction,
                    AudioController.Buildings.StartAmb,
                    Audio.StartAmb);
    AudioController.PostEvent(AudioController.BuildingVoice.VoiceFinishConstruction, 0.75f);

    // The fake floor goes after the second delay, and the hidden renderers return after the third;
    // renderers destroyed in between are skipped.
    yield return new WaitForSeconds(PlopDelays.RemoveFakeFloor / 30f);
    GameObject.Destroy(fakeFloor);

    yield return new WaitForSeconds(PlopDelays.RemoveFakeWalls / 30f);//show the building now while the fake roof animates - to match where the new shell/dungeonmesh will be in the construction animation
    foreach (Renderer r in hiddenRenderers) {
      if (r != null) {
        r.enabled = true;
      }
    }

    m_buildingMeshController.MarkMeshForUpdate(BuildingMeshController.UpdateType.BuildingAndDungeon);
    GameObject.Destroy(baseTransformObject);
    foreach (GameObject wall in fakeWalls) {
      GameObject.Destroy(wall);
    }
    // Same completion path as the instant case, so audio, mesh refresh and the Spawn state are not
    // repeated elsewhere.
    OnFinishConstruction();
  }

  /// <summary>
  /// Creates one cap per edge cell whose neighbour in checkDirection is null or raised;
  /// placementOffset moves the cap to another integer corner of the cell and placementRotation
  /// turns it to face outward. Every cap is added to fakeWalls for later removal.
  /// </summary>
  private void BuildFakeWalls(IntVector2 basePos, IntVector2 deltaPos, int count, IntVector2 checkDirection, IntVector2 placementOffset, float placementRotation, Transform parent, List<GameObject> fakeWalls) {
    for (int i = 0; i < count; i++) {
      IntVector2 testPos = basePos + deltaPos * i;
      IntVector2 checkPos = testPos + checkDirection;

      DungeonCube checkCube = GameManager.Layout[checkPos];
      if (checkCube == null || checkCube.IsRaised) {
        GameObject wall = new GameObject("Wall Cap");
        wall.transform.position = (testPos + placementOffset).ToVector3();
        wall.transform.parent = parent;
        wall.transform.localRotation = Quaternion.Euler(270, 90f + placementRotation, 0);
        MeshFilter meshFilter = wall.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = wall.AddComponent<MeshRenderer>();
        meshFilter.mesh = GameManager.DungeonMeshController.WallMeshes.TunnelFlatWall;
        meshRenderer.material = GameManager.DungeonMeshController.WallMeshes.TunnelMaterial;
        fakeWalls.Add(wall);
      }
    }
  }

  /// <summary>
  /// One floor mesh centred on the footprint and scaled square to the longer side: a 3x2 footprint
  /// gets scale (3,1,3).
  /// </summary>
  private void BuildFakeFloor(IntVector2 basePos, IntVector2 footprint, Transform parent, out GameObject fakeFloor) {
    fakeFloor = new GameObject("Floor Cap");
    fakeFloor.transform.position = basePos.ToVector3() + footprint.ToVector3() / 2.0f;
    fakeFloor.transform.parent = parent;
    MeshFilter meshFilter = fakeFloor.AddComponent<MeshFilter>();
    MeshRenderer meshRenderer = fakeFloor.AddComponent<MeshRenderer>();
    meshFilter.mesh = GameManager.DungeonMeshController.WallMeshes.TunnelFlatFloor;
    meshRenderer.material = GameManager.DungeonMeshController.WallMeshes.TunnelMaterial;

    float maxSize = Mathf.Max(footprint.x, footprint.y);
    fakeFloor.transform.localScale = new Vector3(maxSize, 1, maxSize);
  }

  private IEnumerator SpecialHeartHandling(GameObject heart) {
    Animation animation = heart.GetComponentInChildren<Animation>();
    animation.Play("Spawn_8FPS");

    while (animation.isPlaying) {
      yield return null;
    }
  }

  /// <summary>
  /// Object has taken damage, so play a damaged audio.
  /// </summary>
  /// <param name="obj">Defender.</param>
  /// <param name="damager">Attacker.</param>
  /// <param name="amount">Damage dealt.</param>
  void m_building_DamageReceived(IDungeonObject obj, IDungeonObject damager, int delta) {
    // The damage sound posts on every hit; the hit particles and voice lines play only when the
    // previous hit effect has finished, which limits them during rapid damage.
    PostAudioEvents(AudioController.Buildings.Damaged, Audio.Damaged);

    if (m_hitEffect != null && !m_hitEffect.isPlaying) {
      m_hitEffect.Play(true);

      if (m_building.Type == "dungeon_heart") {
        // The float cast keeps the ratio fractional: 290 of 1000 hit points gives 0.29, which is
        // critical.
        bool isCritical = (float)m_building.HitPoints / m_building.MaxHitPoints < 0.3f;
        if (isCritical) {
          if (GameManager.s_combatType == dkprotocol.CombatType.PVE_DEFENSE && !m_criticalCondition) {
            AudioController.PostEvent(AudioController.Global.HeartCritOn);
            m_criticalCondition = true;
          }
        }

        if (GameManager.CombatType == dkprotocol.CombatType.PVE_DEFENSE) {
          AudioController.PostEvent(AudioController.BuildingVoice.VoiceHeartDamaged);
        }
        AudioController.PostEvent(AudioController.Music.RaidmodeHeartDamaging);
      } else {
        AudioController.PostEvent(AudioController.BuildingVoice.VoiceDamaged);
      }
    }
  }

  /// <summary>
  /// Object has been healed.
  /// </summary>
  /// <param name="obj">Damaged object.</param>
  /// <param name="healer">Healer dealing with the healing.</param>
  /// <param name="delta">Healing amount.</param>
  void m_building_HealingReceived(IDungeonObject obj, IDungeonObject healer, int delta) {
  }

  /// <summary>
  /// Building has been destroyed.
  /// </summary>
  /// <param name="obj">Destroyed object.</param>
  private void OnBuildingDestroyed(IDungeonObject obj, IDungeonObject sender, DamageType damageType) {
    // Stops the ambient loop and plays the destroy sound, then a voice line chosen for traps or
    // doors, the heart or rooms.
    PostAudioEvents(AudioController.Buildings.StopAmb, Audio.StopAmb,
                    AudioController.Buildings.Destroyed, Audio.Destroyed);

    if (m_building.IsTrapOrDoor) {
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceTrapDestroyed, 0.75f);
    } else if (m_building.Type == "dungeon_heart") {
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceHeartDestroyed, 0.75f);
    } else {
      AudioController.PostEvent(AudioController.BuildingVoice.VoiceRoomDestroyed, 0.75f);
    }

    EffectController.Play(Effects.Destroy, gameObject.transform.position, EffectController.EffectPriority.DEFAULT);
    DoCameraEffect("destroy");

    // Rooms are forced INACTIVE so their mesh goes static; traps and doors keep their display
    // mode.
    if (!Building.IsTrapOrDoor) {
      SetForcedActivityState(ForcedActivityState.INACTIVE);
    }

    //play traps destroy animations if we are a DestructibleTrap or a WallTrap that is destroyed by a destruction spell
    if (Building.IsTrapOrDoor) {
      // Traps show the Dead state when attackable, or when bombable and the damage came from the
      // wall bomb spell.
      if (Building.IsAttackable || (Building.IsBombable && damageType == DamageType.DMG_SPELL_BOMB_WALL)) {
        TrapAnimationState = TrapAnimationState.Dead;
      }
    }

    if (DkUtil.IsCurrentGameState<PvpRaidState>() && Building.Type == "dungeon_heart") {
      RaidUIController.TriggerImmortalRecoveredMessage();
    }
  }

  /// <summary>
  /// Looked up lazily among children; when none exists the search repeats on every access.
  /// </summary>
  public StatusListener StatusListener
  {
    get
    {
        if ( m_statusListener == null)
        {
            m_statusListener = gameObject.GetComponentInChildren<StatusListener>();
        }
        return m_statusListener;
    }
  }

  public void m_building_StatusFlagChanged(IStatusObject owner, StatusFlag statusFlag, bool statusValue) {
    // Status changes after death are ignored.
    if (m_building.Dead) {
      return;
    }

    if ( StatusListener != null) {
        StatusListener.StatusChanged(this.gameObject, statusFlag, statusValue);
    }
  }

  void OnBuildingStateChanged (Building building) {
    // Destroyed and claimed buildings both switch to rubble, once per controller; status effects
    // are cleaned up on every such change.
    if (Building.State == Building.BuildingState.Destroyed || Building.State == Building.BuildingState.Claimed) {
      if (!m_showingRubble) {
        m_showingRubble = true;
        StartCoroutine(ShowRubble());
      }
      if (StatusListener != null) {
        StatusListener.CleanupStatusEffects(this.gameObject);
      }
    }
  }

  /// <summary>
  /// Waits for the end of the frame before changing the mesh. The wall type in use is saved so
  /// RegenConstruction can restore it, then the mesh shows walls only with no floor.
  /// </summary>
  public IEnumerator ShowRubble() {
    yield return new WaitForEndOfFrame();

    SetForcedActivityState(ForcedActivityState.NONE);

    if (m_buildingMeshController != null) {
      m_preRubbleWallType = m_buildingMeshController.WallType;
      if (m_buildingMeshController.WallType != BuildingWallType.NoFloor) {
        m_buildingMeshController.WallType = BuildingWallType.NoFloor;
      }
      m_buildingMeshController.SetDisplayMode(BuildingMeshController.DisplayMode.WALLS_ONLY);
    }
    // Rubble prefabs are chosen by footprint, e.g. 2x3 loads "shared_destroyed_2x3_01"; traps and
    // doors get none, and a missing prefab leaves none.
    if (m_rubblePrefab == null && !Building.IsTrapOrDoor) {
      string prefabName = string.Format("shared_destroyed_{0}x{1}_01", m_building.TileFootprint.x, m_building.TileFootprint.y);
      GameObject prefab = Resources.Load(prefabName) as GameObject;
      if (prefab != null) {
        m_rubblePrefab = Instantiate(prefab) as GameObject;
        m_rubblePrefab.transform.parent = transform;
        m_rubblePrefab.transform.localPosition = Vector3.zero;

        // The integer Random.Range(0,3) returns 0, 1 or 2, so the rubble is turned 0, 90 or 180
        // degrees.
        int randomAngle = UnityEngine.Random.Range(0, 3);
        m_rubblePrefab.transform.Rotate(Vector3.up, randomAngle * 90f, Space.World);

        if (!DKQuality.s_useHalfSizedTextures) {
          BundleManager.ReplaceTexturesInPrefab(m_rubblePrefab);
        }
      }
    }

    // Claimed buildings outside build mode show deploy banners; the coroutine waits for them
    // before ending.
    if (!DkUtil.IsCurrentGameState<BuildModeState>() && Building.State == Building.BuildingState.Claimed) {
      yield return StartCoroutine(ShowSpawnBanner());
    }

    yield return null;
  }

  private IEnumerator ShowSpawnBanner() {
    // Subscribes to deploy changes on the first run, while either banner is still missing.
    if (m_spawnBanner == null || m_claimBanner == null) {
      if (GameManager.CombatController != null) {
        GameManager.CombatController.OnReadyToDeploy += OnReadyToDeploy;
      }
    }

    // Instantiate the banners
    if (m_spawnBanner == null) {
      GameObject prefab = Resources.Load("spawn_banner") as GameObject;
      if (prefab != null) {
        GameObject bannerObj = Instantiate(prefab) as GameObject;
        m_spawnBanner = bannerObj.GetComponent<Banner>();
        m_spawnBanner.transform.parent = transform;
        m_spawnBanner.transform.localPosition = Vector3.zero;
        PostAudioEvents(AudioController.Buildings.StopAmb, Audio.StopAmb);
      }
    }
    if (m_claimBanner == null) {
      GameObject prefab = Resources.Load("claim_banner") as GameObject;
      if (prefab != null) {
        GameObject bannerObj = Instantiate(prefab) as GameObject;
        m_claimBanner = bannerObj.GetComponent<Banner>();
        m_claimBanner.transform.parent = transform;
        m_claimBanner.transform.localPosition = Vector3.zero;
      }
    }

    //show the banner when it needs to be shown
    if (GameManager.CombatType == dkprotocol.CombatType.PVE_DEFENSE) {
      // Hide the spawn banner in battle mode.
      m_spawnBanner.gameObject.SetActive(false);
      m_claimBanner.gameObject.SetActive(true);
    } else {
      m_spawnBanner.gameObject.SetActive(GameManager.CombatController.ShowDeployIndicators);
      m_claimBanner.gameObject.SetActive(!GameManager.CombatController.ShowDeployIndicators);
    }
    if (!m_playedBannerAnim) {
      Banner banner = GameManager.CombatController.ShowDeployIndicators ? m_spawnBanner : m_claimBanner;
      yield return new WaitForEndOfFrame();
      banner.PlayDropIn();
      m_playedBannerAnim = true;
    }
    yield return null;
  }

  /// <summary>
  /// Keeps the two banners mutually exclusive as deploy readiness changes, except in PVE defense.
  /// </summary>
  void OnReadyToDeploy(bool readyToDeploy) {
    if (GameManager.CombatManager != null && GameManager.CombatType != dkprotocol.CombatType.PVE_DEFENSE) {
      m_spawnBanner.gameObject.SetActive(readyToDeploy);
      m_claimBanner.gameObject.SetActive(!readyToDeploy);
    }
  }

  /// <summary>
  /// Building has participated in resource capture rewards.  Play the appropriate since we are a building that claimed a resource.
  /// </summary>
  void OnRewardResource(DungeonCubeResourceType resource, int amount) {
    GameObject prefab = null;
    // An effect stored for this resource that still exists blocks a new one; a destroyed effect
    // reads as false, so the next award plays again.
    if (m_resourceAwardEffects.TryGetValue(resource, out prefab) && prefab) {//only play an effect if there isn't currently an effect being played
      return;
    }

    GameObject effect = null;
    string audioEvent = string.Empty;
    uint resourceAmount = 0;
    switch (resource) {
    case DungeonCubeResourceType.DCRT_GOLD:
      effect = Effects.GoldReward;
      audioEvent = AudioController.Voice.StealGold;
      resourceAmount = GameManager.PvpPlayer.gold;
      break;
    case DungeonCubeResourceType.DCRT_STONE:
      effect = Effects.StoneReward;
      audioEvent = AudioController.Voice.StealStone;
      resourceAmount = GameManager.PvpPlayer.stone;
      break;
    default:
      audioEvent = string.Empty;
      resourceAmount = 0;
      return;// this is an invalid resource to claim
    }
    // Reward effects and steal voice lines play only in PVE attack or PvP raid and only while the
    // matching PvP player amount is above 0; replays skip the voice line.
    if (effect != null && resourceAmount > 0) {
      if (GameManager.CombatType == dkprotocol.CombatType.PVE_ATTACK || GameManager.CombatType == dkprotocol.CombatType.PVP_RAID) {
        m_resourceAwardEffects[resource] = EffectController.Play(effect, gameObject, EffectController.EffectPriority.DEFAULT);
        if (!DkUtil.IsCurrentGameState<PvpReplayState>()) {
          AudioController.PostEvent(audioEvent);
        }
      }
    }
  }

  /// <summary>
  /// Building has placed a trap. (wait for the building to end its construction animation before playing these animations)
  /// </summary>
  void OnTrapPlaced(Building building) {
    // A trap still under construction ignores placement; once placed, the Spawn state runs and
    // every creature is stopped with StopMoving(0).
    if (Building != null && !Building.IsBuilding) {
      TrapAnimationState = TrapAnimationState.Spawn;
      foreach (Creature creature in GameManager.CreatureManager.Creatures) {
        creature.StopMoving(0);
      }
    }
  }

  /// <summary>
  /// Trap has become ready to spring.
  /// </summary>
  void OnTrapReady(Building building) {
    // transition through the readying animation before moving into the idle ready state
    if (!string.IsNullOrEmpty(Animations.TrapReadyTransition)) {
      m_nextAnimationState = TrapAnimationState.Ready;
      TrapAnimationState = TrapAnimationState.ReadyTransition;
    } else {
      TrapAnimationState = TrapAnimationState.Ready;
    }
  }

  /// <summary>
  /// Trap is toggling between active and dormant states
  /// </summary>
  /// <param name="building"></param>
  void OnTrapCountDownTriggered(Building building) {
    // Countdown and trigger both reveal the trap; the state change is deferred one frame and
    // skipped when turn interpolation is skipped, while the camera shake always runs.
    building.IsRevealed = true;
    if (!MonoSingleton<TurnController>.Instance.SkipInterpolation) {
      StartCoroutine(DelayedTrapAnimation(TrapAnimationState.CountdownTriggered));
    }
    DoCameraEffect("trap_countdown");
  }

  /// <summary>
  /// Trap was triggered.
  /// </summary>
  void OnTrapTriggered(Building building) {
    building.IsRevealed = true;
    if (!MonoSingleton<TurnController>.Instance.SkipInterpolation) {
      StartCoroutine(DelayedTrapAnimation(TrapAnimationState.Triggered));
    }
    DoCameraEffect("trap_triggered");
  }

  /// <summary>
  /// Trap was rearmed.
  /// </summary>
  void OnTrapRearmed(Building building) {
    // Rearming clears the forced display, returns to Ready or Idle depending on which clip exists,
    // stops the consumed effect saved in Start and plays the rearm effect.
    SetForcedActivityState(ForcedActivityState.NONE);
    TrapAnimationState = string.IsNullOrEmpty(Animations.TrapReady) ? TrapAnimationState.Idle : TrapAnimationState.Ready;
    EffectController.Stop(m_trapConsumedEffect);
    EffectController.Play(Effects.TrapRearmed, gameObject, EffectController.EffectPriority.DEFAULT);
  }

  /// <summary>
  /// Any building has moved, check the controller to see if it should update.
  /// </summary>
  /// <param name="building"></param>
  void OnBuildingMoved(Building otherBuilding, IntVector2 prevPos) {
    // Wall-facing buildings recheck rotation when the moved building's old or new area is within
    // Manhattan distance 1 of this anchor tile.
    if (BuildRotation == BuildingRotation.PerpendicularToWall)
    {
      if (((IntVector2.ManhattanDistanceToArea(Building.Tile, prevPos, otherBuilding.TileFootprint) <= 1) ||
           (IntVector2.ManhattanDistanceToArea(Building.Tile, otherBuilding.Tile, otherBuilding.TileFootprint) <= 1))) {
        UpdateRotation();
      }
    }

    // Update the building info UI if this building is being moved or it is the selected building
    if (m_building == otherBuilding) {
      BuildUIController.ShowUnitInfo(this);

      if (m_rangeCircleController != null) {
        m_rangeCircleController.Tile = Building.Tile + Footprint / 2;
      }
    }
  }

  void OnCubeStateChanged(DungeonCube cube) {
    if (BuildRotation == BuildingRotation.PerpendicularToWall) {
      // Only cubes within Manhattan distance 1 of the anchor tile trigger a rotation check.
      if (IntVector2.ManhattanDistance(Building.Tile, cube.Position) <= 1) {
        UpdateRotation();
      }
    }
  }

  void OnBuildingProjectileFired(Building building, Projectile projectile) {
    ProjectileController projectileController = GameManager.ProjectileSpawnController.CreateProjectileController(projectile, Effects.Projectile, Effects.ProjectileHitEffect, 0.5f);
    if (projectile is ArcProjectile) {
      ArcProjectile arcProjectile = projectile as ArcProjectile;
      // Arc projectiles start at the attack offset's height and end at the target's height.
      projectileController.AdjustArc(AttackP2POffset.y, arcProjectile.TargetHeight, arcProjectile);
    }

    // The velocity direction is snapped to a multiple of 90 degrees: velocity (1,0,0.3) gives
    // about -16.7 degrees, which rounds to 0. The directional effect and the building itself both
    // face that way.
    float angle = Mathf.Atan2(-projectile.Velocity.z, projectile.Velocity.x) * Mathf.Rad2Deg;
    angle = Mathf.RoundToInt(angle / 90) * 90;
    EffectController.Play(Effects.TrapDirectionalActive, transform.position, Quaternion.Euler(0, angle, 0), EffectController.EffectPriority.DEFAULT);
    transform.localRotation = Quaternion.Euler(0, angle, 0);
  }

  void OnBuildingAttack(Building building, IDungeonObject target) {
    // Play building attack effect
    GameObject effect = EffectController.PlayP2P(Effects.AttackP2PEffect,
        DkUtil.GetWorldVector(Building.Position) + AttackP2POffset, DkUtil.GetWorldVector(target.Position) + new Vector3(0, 1, 0));
    if (effect != null) {
      TrackingP2PEffect trackingEffect = effect.AddComponent<TrackingP2PEffect>();
      if (trackingEffect != null) {
        trackingEffect.Target = target;
        trackingEffect.Origin = DkUtil.GetWorldVector(Building.Position) + AttackP2POffset;
        trackingEffect.Offset = new Vector3(0, 1, 0);
      }
    }
  }

  /// <summary>
  /// Plays the additive select clip by hand on every child Animation, adding the clip where
  /// missing; the states are put on layer 10, held at the clip end and driven by time each frame up
  /// to the longest clip length, then left at the end and disabled.
  /// </summary>
  private IEnumerator HandleSelectedBuildingAnimation() {
    if (AdditiveOnSelectAnimation == null) {
      yield break;
    }
    List<AnimationState> states = new List<AnimationState>();
    float maxTime = float.MinValue;
    Animation[] animations = GetComponentsInChildren<Animation>(true);
    foreach (Animation animation in animations) {
      AnimationState state = animation[AdditiveOnSelectAnimation.name];
      if (state == null) {
        animation.AddClip(AdditiveOnSelectAnimation, AdditiveOnSelectAnimation.name);
        state = animation[AdditiveOnSelectAnimation.name];
      }
      if (state != null) {
        state.layer = 10;
        state.blendMode = AnimationBlendMode.Blend;
        state.wrapMode = WrapMode.ClampForever;
        state.enabled = true;
        state.weight = 1;
        states.Add(state);
        if (state.length > maxTime) {
          maxTime = state.length;
        }
      }
    }
    yield return null;

    float time = 0;
    while (time <= maxTime) {
      time += Time.deltaTime;
      foreach (AnimationState state in states) {
        if (state != null) {
          state.enabled = true;
          state.weight = 1;
          state.time = time;
        }
      }
      yield return null;
    }

    foreach (AnimationState state in states) {
      if (state != null) {
        state.enabled = true;
        state.weight = 1;
        state.normalizedTime = 1;
        state.enabled = false;
      }
    }
  }

  /// <summary>
  /// Runs for the life of the component: the bolster tint alpha swings between 0 and 0.15 with a
  /// period of about 1.26 s, since elapsed grows 5 units per second.
  /// </summary>
  private IEnumerator HandleBolsteredBuildingPulse(bool selected = true) {
    m_isBolsterPulsing = true;
    DungeonBuildingController dmc = GameManager.DungeonMeshController.GetComponent<DungeonBuildingController>();
    Color selectedColor = dmc.buildingIsBolsteredBaseColor;
    foreach (Material m in m_buildingMeshController.GetDynamicMaterials()) {
      m.SetColor("_TintOverride", selectedColor);
    }
    float elapsed = 0;
    while (true) {
      elapsed += Time.deltaTime * 5;
      float sinValue = Mathf.Sin(elapsed);
      selectedColor.a = (sinValue + 1) * 0.075f;
      foreach (Material m in m_buildingMeshController.GetDynamicMaterials()) {
        m.SetColor("_TintOverride", selectedColor);
      }
      yield return null;
    }
  }

  /// <summary>
  /// Same tint loop for selection with alpha between 0 and 0.2; when m_shouldPulse becomes false
  /// the loop ends and the tint is reset to fully transparent.
  /// </summary>
  private IEnumerator HandleSelectedBuildingPulse() {
    m_shouldPulse = true;
    DungeonBuildingController dmc = GameManager.DungeonMeshController.GetComponent<DungeonBuildingController>();
    Color selectedColor = dmc.buildingSelectedBaseColor;

    foreach (Material m in m_buildingMeshController.GetDynamicMaterials()) {
      m.SetColor("_TintOverride", selectedColor);
    }
    float elapsed = 0;
    while (m_shouldPulse) {
      elapsed += Time.deltaTime * 5;
      float sinValue = Mathf.Sin(elapsed);
      selectedColor.a = (sinValue + 1) * 0.1f;
      foreach (Material m in m_buildingMeshController.GetDynamicMaterials()) {
        m.SetColor("_TintOverride", selectedColor);
      }
      yield return null;
    }

    // Turn off the highlight after motion stops
    foreach (Material m in m_buildingMeshController.GetDynamicMaterials()) {
      m.SetColor("_TintOverride", new Color(0, 0, 0, 0));
    }
  }

  /// <summary>
  /// Build mode adds highlights, info panel, popups hiding, arrows and range circle on select, and
  /// removes them on deselect; other states only play the select animation and state.
  /// </summary>
  void OnBuildingSelected(Building building, bool selected) {
    if (DkUtil.IsCurrentGameState<BuildModeState>()) {
      if (selected) {
        StartCoroutine(HandleSelectedBuildingPulse());
        StartCoroutine(HandleSelectedBuildingAnimation());
        // A queued follow-up state takes priority, so Selected is skipped while another clip's
        // next state is pending.
        if (m_nextAnimationState == TrapAnimationState.None) {
          TrapAnimationState = TrapAnimationState.Selected;
        }

        BuildUIController.ShowUnitInfo(this);

        HidePopups = true;
        PopupController.UpdateAllPopups();

        if (m_resourceController != null) {
          m_resourceController.HideIcon = true;
        }

        PostAudioEvents(AudioController.Buildings.Touched, Audio.Touched);

        // If the rubble thing's gone, then something really is permanently destroyed.
        if (m_rubblePrefab == null) {
          SetForcedActivityState(ForcedActivityState.ACTIVE);
        }

        if (!DkUtil.InMainTutorial && !Building.IsImmobile) {
          m_arrows = Instantiate(Resources.Load("UI/SelectionArrows")) as GameObject;
          m_arrows.transform.parent = transform;
          m_arrows.transform.localPosition = Vector3.zero;

          SelectionArrows selectionArrows = m_arrows.GetComponent<SelectionArrows>();
          if (selectionArrows != null) {
            selectionArrows.SetBuildingFootprint(Footprint);
          }
        }

        // Range extends the sensor radius by half the longer side: radius 3 with footprint 2x1
        // gives 3 + 1 = 4; a range of 0.5 or less shows no circle.
        float range = Building.MaxSensorRadius + Mathf.Max(Footprint.x, Footprint.y) / 2f;
        if (Building.HasAttack && range > 0.5f) {
          GameObject circle = Instantiate(Resources.Load("UI/RangeCircle")) as GameObject;
          circle.transform.parent = transform;
          circle.transform.localPosition = Vector3.zero;
          m_rangeCircleController = circle.GetComponent<RangeCircleController>();

          if (m_rangeCircleController != null) {
            m_rangeCircleController.Range = range;
            m_rangeCircleController.Tile = Building.Tile + Footprint / 2;

            if (Building.SensorMode != null) {
              m_rangeCircleController.CurrentMode = Building.SensorMode;
            }
          }
        }
      } else {
        m_shouldPulse = false;

        BuildUIController.HideUnitInfo();

        HidePopups = false;
        PopupController.UpdateAllPopups();

        if (m_resourceController != null) {
          m_resourceController.HideIcon = false;
        }

        if (m_rubblePrefab == null) {
          SetForcedActivityState(ForcedActivityState.NONE);
        }

        if (m_arrows) {
          Destroy(m_arrows);
        }

        if (m_rangeCircleController != null) {
          Destroy(m_rangeCircleController.gameObject);
          m_rangeCircleController = null;
        }
      }
    } else {
      StartCoroutine(HandleSelectedBuildingAnimation());
      if (m_nextAnimationState == TrapAnimationState.None) {
        TrapAnimationState = TrapAnimationState.Selected;
      }

      if (m_rubblePrefab == null) {
        SetForcedActivityState(ForcedActivityState.ACTIVE);
      }
    }
  }

  /// <summary>
  /// Destroying the object runs OnDestroy, which detaches every handler.
  /// </summary>
  void OnBuildingCanceled(Building building, bool removeBuilding) {
    if (removeBuilding) {
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// One-shot rebuild from rubble: removes the rubble, restores the saved wall type, returns to
  /// Idle and plays the spawn effect, then unsubscribes itself.
  /// </summary>
  void m_building_RegenConstruction() {
    // Clear the rubble pile in the building
    Destroy(m_rubblePrefab);
    m_rubblePrefab = null;

    if (m_buildingMeshController != null) {
      m_buildingMeshController.WallType = m_preRubbleWallType;
    }

    SetForcedActivityState(ForcedActivityState.NONE);
    TrapAnimationState = TrapAnimationState.Idle;
    EffectController.Play(Effects.Spawn,  gameObject, EffectController.EffectPriority.DEFAULT);

    // The shared RegenSeqPlaying flag lets only the first regenerating building post the recovery
    // voice and UI sound.
    if (!AudioController.Gamestats.RegenSeqPlaying) {
      AudioController.Gamestats.RegenSeqPlaying = true;
      AudioController.PostEvent(AudioController.Voice.DungeonRecovering);
      AudioController.PostEvent(AudioController.Ui.DungeonRecover);
    }
    m_building.RegenConstruction -= m_building_RegenConstruction;
  }

  void ShowInfoPopup() {
    if (m_infoPopup == null) {
      m_infoPopup = Instantiate(Resources.Load("UI/BuildingInfo")) as GameObject;
      FloatingUIController uiController = m_infoPopup.GetComponent<FloatingUIController>();
      uiController.AttachedObject = gameObject;
      uiController.worldOffset.z = Footprint.y / 2.0f + 0.5f;

      // activate the children
      foreach (Transform child in m_infoPopup.transform) {
        child.gameObject.SetActive(true);
      }

      UILabel titleLabel = m_infoPopup.GetComponentInChildren<UILabel>();
      titleLabel.text = DkUtil.GetBuildingNameAndTier(Building.Type, Building.Tier, "TITLE_LEVEL", "TITLE_UNCLAIMED");
    }

    m_infoPopup.SetActive(true);
  }

  void HideInfoPopup() {
    if (m_infoPopup != null) {
      m_infoPopup.SetActive(false);
    }
  }

  #region Animation player code
  /// <summary>
  /// Defers a state by one frame; m_pendingAnimationState lets Start see that a state is already on
  /// its way.
  /// </summary>
  private IEnumerator DelayedTrapAnimation(TrapAnimationState trapAnimationState) {
    m_pendingAnimationState = true;
    yield return null;
    TrapAnimationState = trapAnimationState;
    m_pendingAnimationState = false;
  }

  /// <summary>
  /// Plays the clip on every child Animation that has it and tracks the last such Animation, which
  /// Update polls; the queued state is recorded only when a clip name is given.
  /// </summary>
  private void PlayAnimation(string clip, TrapAnimationState nextState = TrapAnimationState.None) {
    //if we have a clip, play it on all animations contained everywhere in the gameObject and set the next animation state to transient into
    if (!string.IsNullOrEmpty(clip)) {
      m_currentlyRunningAnimation = null;
      foreach(Animation animation in gameObject.GetComponentsInChildren<Animation>()) {
        if (animation[clip] == null) {
          continue;
        }
        animation.Play(clip);
        m_currentlyRunningAnimation = animation;
      }
      m_nextAnimationState = nextState;
    }
    //if there is no clip to play (or no anim that with that name) - just go directly to the next state
    if (m_currentlyRunningAnimation == null) {
      TrapAnimationState next = m_nextAnimationState;
      m_nextAnimationState = TrapAnimationState.None;
      TrapAnimationState = next;
    }
  }
  #endregion

  /// <summary>
  /// While moving, the popup and resource indicator are hidden; the indicator is shown again when
  /// moving ends, the popup is not.
  /// </summary>
  private void m_building_Moving(Building building, bool isMoving) {
    if (isMoving && m_popup != null) {
      m_popup.SetActive(false);
    }
    if (isMoving && m_resourceIndicator != null) {
      m_resourceIndicator.SetActive(false);
    } else if (m_resourceIndicator != null) {
      m_resourceIndicator.SetActive(true);
    }
  }

  /// <summary>
  /// Research start or end must not clear the forced state of the building currently selected.
  /// </summary>
  private void SetForcedActivityStateNone() {
    if (m_building == BuildController.SelectedBuilding) {
      return;
    }
    SetForcedActivityState(ForcedActivityState.NONE);
  }

  private void SetForcedActivityState(ForcedActivityState newState) {
    // Overrides are applied in order: a living dungeon heart is always ACTIVE, a library or
    // training room in build mode is ACTIVE while research or training runs, and a consumed trap
    // is always ACTIVE.
    if (m_building.StrippedType == "dungeon_heart" && !m_building.Dead) {
      newState = ForcedActivityState.ACTIVE;
    }
    if (m_building.Type == "library" && !m_building.Dead) {
      bool active = !string.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell);
      if (DkUtil.IsCurrentGameState<BuildModeState>()) {
        newState = active ? ForcedActivityState.ACTIVE : newState;
      }
    }
    if (m_building.Type == "training_room" && !m_building.Dead) {
      bool active = !string.IsNullOrEmpty(GameManager.CurrentPlayer.train_creature);
      if (DkUtil.IsCurrentGameState<BuildModeState>()) {
        newState = active ? ForcedActivityState.ACTIVE : newState;
      }
    }
    if (m_building.IsConsumedTrap) {
      newState = ForcedActivityState.ACTIVE;
    }
    // An unchanged state returns early; a change reapplies the current trap state so its display
    // mode is recomputed.
    if (m_forcedActivity == newState) {
      return;
    }
    m_forcedActivity = newState;
    TrapAnimationState = m_trapAnimationState;
  }

  private enum ForcedActivityState {
    NONE,
    ACTIVE,
    INACTIVE
  }

  /// <summary>
  /// UpdateRotation acts only on PerpendicularToWall; the other values leave rotation unchanged in
  /// this class.
  /// </summary>
  public enum BuildingRotation {
    Default,
    FaceCamera,
    PerpendicularToWall,
    FaceDungeonHeart,
  }

  /// <summary>
  /// Found by a scene-wide search and cached once found; while none exists the search repeats on
  /// each access.
  /// </summary>
  public BuildController BuildController {
    get {
      if (m_buildController == null) {
        m_buildController = FindObjectOfType(typeof(BuildController)) as BuildController;
      }
      return m_buildController;
    }
  }

  /// Post a set of audio events
  private void PostAudioEvents(params string[] audioEvents) {
    // Nothing is posted until SetBuilding enables audio; each event goes to this object.
    if (CanPostAudioEvents) {
      foreach (string audioEvent in audioEvents) {
        AudioController.PostEvent(audioEvent, gameObject);
      }
    }
  }

  /// <summary>
  /// Shakes the camera only when the building type's tier data has a shake under this name, such as
  /// "plop", "destroy", "trap_countdown" or "trap_triggered".
  /// </summary>
  private void DoCameraEffect(string name) {
    TieredBuildingData tiered = GameManager.CoreData.GetTieredBuildingData(m_building.Type);
    CameraShakeData data;
    if (tiered != null && tiered.camera_shakes != null && tiered.camera_shakes.TryGetValue(name, out data)) {
      CameraController.Instance.StartShakeEffect(data, transform.position);
    }
  }
}
