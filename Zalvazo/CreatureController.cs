/*
 * Presents one game-side Creature in the scene. SetCreature binds the creature, subscribes to its
 * position, damage, healing, death, state, status, projectile, tier, attack and burst events, and
 * places and scales the object. Update blends the object toward the last reported world position
 * over one turn interval, turns it toward its movement, dig target or attack target, and starts
 * idle fidgets. Event handlers drive animation clips, audio events, effects, a timed flash
 * coroutine and a temporary swap model. UpdateIconSwap recomputes the icon-versus-mesh choice from
 * the quality preference, visibility and swap state. OnDestroy removes the subscriptions made in
 * Awake and SetCreature.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class CreatureController : MonoBehaviour
{
    /// <summary>
    /// Height in world units used for flying creatures; SetCreature copies it into heightOffset,
    /// which position updates and projectile arcs then use.
    /// </summary>
    public const float c_FLYING_HEIGHT = 2f;

    /// <summary>
    /// Vertical offset added to every world position computed from the creature's position: 0 for
    /// ground creatures, c_FLYING_HEIGHT for flyers, chosen in SetCreature before the first
    /// placement.
    /// </summary>
    public float heightOffset = 0;

    //
    //  The angle in degrees our creature rotates per second.
    //  AKA: the higher this number the faster the creature will spin in place when turning.
    //
    public const float ROT_ANGLE_PER_S = 500f;

    /// <summary>
    /// Effect prefabs for this creature, assigned in the inspector; FlingTrail is instantiated only
    /// when set, while the others go straight to EffectController or the projectile spawner.
    /// </summary>
    [Serializable]
    public class CreatureEffects
    {
        public GameObject Projectile;
        public GameObject ProjectileHitEffect;
        public GameObject Poof;
        public GameObject AtSpawn;
        public GameObject AtDespawn;
        public GameObject OnHeal;
        public GameObject FlingTrail;
        public GameObject OnHit;
        public GameObject ConvertedAmbient;
        public GameObject AttackEffect;
        public GameObject AOEBurstEffect;
        public GameObject OnRevive;
        public GameObject OnCapture;
    }

    public CreatureEffects Effects = new CreatureEffects();

    /// <summary>
    /// CreatureSwitch is the value set on the Creature switch group for this object; DamageReceived
    /// switches to chicken for a moment and then restores this value.
    /// </summary>
    [Serializable]
    public class CreatureAudio : AudioController.CreatureAudioEvents
    {
        public String CreatureSwitch;
        [AudioEvent] public string InfoButtonClicked;
        [AudioEvent] public string SpawnComment;
        [AudioEvent] public string PurchaseComment;
    }

    public CreatureAudio Audio = new CreatureAudio();

    /// <summary>
    /// Launch height offset for projectiles, passed to the spawner and, added to heightOffset, used
    /// as the start height of arc projectiles.
    /// </summary>
    public float ProjectileYOffset = 0.5f;

    /// <summary>
    /// Material whose shader, tint and contrast OnConverted copies into a new material for
    /// converted creatures; when null, conversion leaves the materials unchanged.
    /// </summary>
    public Material ConvertedShader;

    /// <summary>
    /// Whether the creature should be drawn; only SetVisible writes it, and UpdateIconSwap uses it
    /// to gate both the mesh and the world icon.
    /// </summary>
    private bool m_visible = true;

    public Creature Creature
    {
        get { return m_creature; }
    }

    /// <summary>
    /// Parameters of a damage or heal flash: ScaleFactor is the starting DamageScale, Color the
    /// starting tint, and Duration the seconds both take to fade back to 1 and transparent white.
    /// </summary>
    [Serializable]
    public class FlashEffect
    {
        public FlashEffect(float scaleFactor, Color color, float duration)
        {
            ScaleFactor = scaleFactor;
            Color = color;
            Duration = duration;
        }

        public float ScaleFactor;
        public Color Color;
        public float Duration;
    }

    /// <summary>
    /// Set in Start when the creature's team matches the current player's team; OnDeath plays the
    /// stunned-immortal voice line only for friendly creatures.
    /// </summary>
    public bool isFriendly;
    public FlashEffect onDamageEffect = new FlashEffect(1.2f, Color.red, 1f);
    public FlashEffect onHealEffect = new FlashEffect(1.1f, Color.blue, 0.5f);
    /// <summary>
    /// Bounds in seconds for the random idle wait before a fidget; each new wait is drawn between
    /// them.
    /// </summary>
    public float minimumFidgetThreshold = 3f;
    public float maximumFidgetThreshold = 15f;

    private Creature                                    m_creature;
    private SkinnedAnimation                            m_skinAnimation;
    private GameObject                                  m_worldIcon;

    /// <summary>
    /// Time of the last PositionChanged event; Update measures blend progress from it.
    /// </summary>
    private float                                       m_lastPosUpdate;
    /// <summary>
    /// Start and end points of the current position blend; Update moves the transform from
    /// m_lastWorldPos toward m_worldPos.
    /// </summary>
    private Vector3                                     m_lastWorldPos;
    private Vector3                                     m_worldPos;
    /// <summary>
    /// Target yaw in degrees, between -180 and 180 as produced by FaceDirection; Update turns
    /// toward it at ROT_ANGLE_PER_S.
    /// </summary>
    private float                                       m_desiredRotation;
    /// <summary>
    /// Idle seconds needed before the next fidget and idle seconds counted since the last one; both
    /// reset when a fidget plays or the creature enters Idle.
    /// </summary>
    private float                                       m_randomFidgetThreshold;
    private float                                       m_elapsedTimeSinceFidget;

    /// <summary>
    /// Temporary replacement model and its animation; while m_appearanceSwap exists,
    /// ActiveSkinnedAnimation returns the swap's animation instead of m_skinAnimation.
    /// </summary>
    private GameObject                                  m_appearanceSwap;
    private SkinnedAnimation                            m_appearanceSwapSkinnedAnimation;

    /// <summary>
    /// Read by HandleFlashEffect; it is set just before the coroutine starts, so a new flash
    /// replaces the parameters of one in progress.
    /// </summary>
    private FlashEffect                                 m_currentFlashEffect;
    private StatusListener                              m_statusListener;
    private Transform                                   m_transform;

    /// <summary>
    /// Caches the child animation and the transform that SetCreature writes through, so it must run
    /// before SetCreature; the icon preference handler added here is removed in OnDestroy.
    /// </summary>
    private void Awake()
    {
        gameObject.AddComponent<AkGameObjectTracker>();

        m_skinAnimation = GetComponentInChildren<SkinnedAnimation>();
        m_transform = transform;

        DKQuality.ShowIconChanged += new DKQuality.ShowIconChangedHandler(UpdateIconSwap);
    }

    /// <summary>
    /// Puts the object on the Creature layer, passes the tier to the animation when a creature is
    /// bound, and sets the yaw target to face -z (180 degrees). Creature is read here without a
    /// null check, so a creature must be bound by now.
    /// </summary>
    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("Creature");
        m_desiredRotation = m_transform.rotation.eulerAngles.y;

        if (m_creature != null)
        {
            // inform our skinned animation controller of our tier
            m_creature_TierUpdated(m_creature.DisplayTier);
        }

        // set an initial facing direction for those who didn't already set one
        FaceDirection( new Vector3( 0f, 0f, -1f ) );

        // if we're the same team as the player that we're facing, we're friendly
        if (Creature.Team == DkUtil.GetTeamByPlayer(GameManager.CurrentPlayer))
        {
            isFriendly = true;
        }
    }

    private void Update()
    {
        if (m_creature == null)
            return;

        // The speed multiplier is applied before the Dead check, so it also affects the death
        // clip; a modifier of 150 plays clips at 1.5 times speed.
        if (m_skinAnimation != null)
            m_skinAnimation.SpeedMultiplier = Creature.CreatureStats.AttackSpeedModifier / 100f;
        if (m_creature.Dead)
            return;

        // While Scared, the Scared clip is started once and the flag cleared; the return skips
        // movement, facing and fidget counting for that frame.
        if (m_creature.Scared)
        {
            if (ActiveSkinnedAnimation != null && !ActiveSkinnedAnimation .CurrentClip.name.Equals("Scared", StringComparison.OrdinalIgnoreCase))
            {
                ActiveSkinnedAnimation.Play("Scared");
                m_creature.Scared = false;
            }
            return;
        }

        // Once the blend reaches its end, deltaPos stays nonzero, so this keeps writing the final
        // point until the next PositionChanged.
        Vector3 deltaPos = m_worldPos - m_lastWorldPos;
        if (deltaPos.sqrMagnitude != 0.0f)
        {
            // When interpolation is skipped, the object jumps to the target and the blend
            // collapses, so later frames write nothing.
            if (MonoSingleton<TurnController>.Instance.SkipInterpolation)
            {
                m_transform.localPosition = m_worldPos;
                m_lastWorldPos = m_worldPos;
            }
            else
            {
                // Fraction of a turn elapsed since the last position update, clamped to 1; with a
                // 0.5 s turn interval and 0.25 s elapsed the factor is 0.5, which places the
                // object halfway.
                float interpFactor = (Time.time - m_lastPosUpdate) / MonoSingleton<TurnController>.Instance.GetCurrentTurnInterval();
                interpFactor = Mathf.Min(interpFactor, 1.0f);
                m_transform.localPosition = m_lastWorldPos + deltaPos * interpFactor;
            }
        }

        // Priority order: movement direction, then an idle fidget, then the dig target, then the
        // attack target; only the first matching case runs each frame.
        if (m_creature.Moving)
        {
            FaceDirection( deltaPos.normalized );
        }
        else if (m_elapsedTimeSinceFidget > m_randomFidgetThreshold &&
            m_creature.CreatureState == CreatureState.Idle && 
            ActiveSkinnedAnimation != null && 
            ActiveSkinnedAnimation.CurrentClip == ActiveSkinnedAnimation.IdleClip)
        {
            if (ActiveSkinnedAnimation)
            {
                ActiveSkinnedAnimation.Play("Fidget");
            }

            // The next wait is min + value*(max-min); with 3, 15 and a random value of 0.25 that
            // is 6 seconds.
            m_randomFidgetThreshold = UnityEngine.Random.value * (maximumFidgetThreshold - minimumFidgetThreshold) + minimumFidgetThreshold;
            m_elapsedTimeSinceFidget = 0;
        }
        else if (m_creature.CreatureState == CreatureState.Dig && m_creature.BurrowTarget != null)
        {
            // The creature's position is divided by 100 before the subtraction, so both sides are
            // in the burrow target's integer units.
            IntVector3 dirToTarget = m_creature.BurrowTarget.Position.ToIntVector3() - m_creature.Position/100;
            FaceDirection( dirToTarget.ToVector3() );
        }
        else if (m_creature.Target != null)
        {
            FaceDirection((m_creature.Target.Position - m_creature.Position).ToVector3());
        }

        // Turns toward the target yaw along the shorter way by at most 500 degrees per second; at
        // 60 frames per second that is about 8.3 degrees a frame, so a half turn takes about 0.36
        // s.
        float currentRotation = m_transform.rotation.eulerAngles.y;
        if (!Mathf.Approximately(currentRotation, m_desiredRotation))
        {
            float newRot = Mathf.MoveTowardsAngle(currentRotation, m_desiredRotation, ROT_ANGLE_PER_S * Time.deltaTime);
            m_transform.rotation = Quaternion.Euler(0, newRot, 0);
        }

        // Counted on every living, non-scared frame, including while moving, so a fidget can play
        // as soon as the idle clip is showing.
        m_elapsedTimeSinceFidget += Time.deltaTime;
    }

    //
    //  Clean up our event listeners when destroyed.
    //
    private void OnDestroy()
    {
        // Removing with a new delegate of the same method works because C# delegate equality
        // compares target and method. The back-reference is cleared and each handler added in
        // SetCreature is removed, so the creature stops calling into a destroyed component.
        DKQuality.ShowIconChanged -= new DKQuality.ShowIconChangedHandler(UpdateIconSwap);

        if (m_worldIcon != null)
        {
            Destroy(m_worldIcon);
        }
        if (StatusListener != null)
        {
            StatusListener.CleanupStatusEffects(gameObject);
        }
        if (m_creature != null)
        {
            m_creature.CreatureController = null;
            m_creature.PositionChanged -= m_creature_PositionChanged;
            m_creature.DamageReceived -= m_creature_DamageReceived;
            m_creature.HealingReceived -= m_creature_HealingReceived;
            m_creature.DungeonObjectDestroyed -= OnDeath;
            m_creature.StateChanged -= m_creature_StateChanged;
            m_creature.StatusFlagChanged -= m_creature_StatusFlagChanged;
            m_creature.ProjectileFired -= m_creature_ProjectileFired;
            m_creature.DisplayTierUpdated -= m_creature_TierUpdated;
            m_creature.Attack -= m_creature_Attack;
            m_creature.AOEBurst -= m_creature_AOEBurst;
        }
    }

    /// <summary>
    /// Destroys the whole creature object; the one-argument Destroy calls in this class resolve to
    /// Object.Destroy instead.
    /// </summary>
    public void Destroy()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    //
    //  When we hear about a change in the show creature icon preference, this function is called.
    //
    private void UpdateIconSwap(bool showIcon)
    {
        // The icon shows only when the preference asks for it, no swap animation exists, an icon
        // exists, the clip has mesh data and the creature is visible. The mesh shows when visible
        // and the icon does not. With icons on, no swap and visible, the icon shows and the mesh
        // hides; with Visible off, both hide.
        showIcon &= (m_appearanceSwapSkinnedAnimation == null);
        showIcon &= (m_worldIcon != null);

        if (m_skinAnimation != null)
        {
            // check mesh length because SkinnedAnimation.CurrentClip instantiates the mesh if we don't have a matching one
            if (m_skinAnimation.CurrentClip.Length == 0)
            {
                // An empty clip hides both the mesh and the icon.
                showIcon = false;

                if (m_skinAnimation != null)
                {
                    m_skinAnimation.ShowMesh = false;
                }
            }
            else if (m_skinAnimation != null)
            {
                m_skinAnimation.ShowMesh = !showIcon && m_visible;
            }
        }

        if (m_worldIcon != null)
            m_worldIcon.SetActive(showIcon && m_visible);
    }

    //
    //  Sets our creature.
    //
    public void SetCreature(Creature creature)
    {
        // The height offset is chosen before placement, and the drawn, previous and target
        // positions are all set to the same point, so Update starts with no blend.
        m_creature = creature;

        creature.CreatureController = this;

        m_creature.PositionChanged += m_creature_PositionChanged;
        m_creature.DamageReceived += m_creature_DamageReceived;
        m_creature.HealingReceived += m_creature_HealingReceived;
        m_creature.DungeonObjectDestroyed += OnDeath;
        m_creature.StateChanged += m_creature_StateChanged;
        m_creature.StatusFlagChanged += m_creature_StatusFlagChanged;
        m_creature.ProjectileFired += m_creature_ProjectileFired;
        m_creature.DisplayTierUpdated += m_creature_TierUpdated;
        m_creature.Attack += m_creature_Attack;
        m_creature.AOEBurst += m_creature_AOEBurst;

        if (creature. IsFlying) {
            heightOffset = c_FLYING_HEIGHT;
        } else {
            heightOffset = 0.0f  ;
        }

        m_transform.localPosition = m_worldPos = m_lastWorldPos = DkUtil.GetWorldVector(m_creature.Position) + new Vector3(0, heightOffset, 0);

        if (m_skinAnimation != null)
            m_skinAnimation.Creature = creature;

        // inform our skinned animation controller of our tier
        m_creature_TierUpdated(creature.DisplayTier);

        // Uniform scale multiplies whatever scale the prefab already has. The per-axis result in
        // localScale is then written back to the transform.
        m_transform.localScale *= creature.CreatureData.display_scale;
        // With prefab scale 1, display_scale 2 and display_scale_x 1.5, the x scale becomes 3,
        // while y and z become 2 times their own factors.
        Vector3 localScale = m_transform.localScale;
        localScale.Scale(new Vector3(creature.CreatureData.display_scale_x, creature.CreatureData.display_scale_y, creature.CreatureData.display_scale_z));
        m_transform.localScale = localScale;

        // Selects this creature's sound set for later audio events posted on this object.
        AudioController.SetSwitch(AudioController.Groups.Creature, Audio.CreatureSwitch, this.gameObject );

        // An icon is created only once, so binding again keeps the existing icon.
        if (m_worldIcon == null)
        {
            m_worldIcon = WorldCreatureIconController.CreateIconForCreature(this);
        }

        // this sends the event to set our icon visibility
        UpdateIconSwap(DKQuality.UseCreatureIcon);
    }

    /// <summary>
    /// Non-immortals post the generic spawn event, then their own. In build mode an immortal
    /// comments only when it is the just-revived active immortal or when no revival is pending, and
    /// both cases clear the pending revival. Outside build mode immortals also post the deploy
    /// event, and guild attackers and banner holders add their guild events.
    /// </summary>
    public void PlaySpawnEffects(bool audio, bool vfx)
    {
        if (vfx)
            EffectController.Play(Effects.AtSpawn, base.transform.position, EffectController.EffectPriority.DEFAULT);
        if (audio)
        {
            // Do regular creature spawn comments
            if (!Creature.IsImmortal)
            {
                PostAudioEvent(AudioController.Creatures.Spawn);
                PostAudioEvent(Audio.Spawn);
            }

            // Do immortals spawning comments, but only in build mode
            if (DkUtil.IsCurrentGameState<BuildModeState>() && Creature.IsImmortal && ImmortalWindow.RevivedImmortal == GameManager.CurrentPlayer.army.active_immortal)
            {
                PostAudioEvent(Audio.Spawn);
                PostAudioEvent(AudioController.Creatures.Spawn);

                ImmortalWindow.RevivedImmortal = null;
            }
            else if (DkUtil.IsCurrentGameState<BuildModeState>() && Creature.IsImmortal && ImmortalWindow.RevivedImmortal == null)
            {
                PostAudioEvent(Audio.Spawn);
                PostAudioEvent(AudioController.Creatures.Spawn);

                ImmortalWindow.RevivedImmortal = null;
            }

            // Do immortals deploying comments
            if (!DkUtil.IsCurrentGameState<BuildModeState>())
            {
                if (Creature.IsImmortal)
                {
                    PostAudioEvent(Audio.Spawn);
                    PostAudioEvent(AudioController.Immortals.Deploy);
                    PostAudioEvent(AudioController.Creatures.Spawn);
                }
                if (Creature.IsGuildAttacker)
                {
                    PostAudioEvent(AudioController.Immortals.GuildSpawn);
                }
                if (Creature.MinionType == MinionType.MT_GUILD_BANNER_HOLDER)
                {
                    PostAudioEvent(AudioController.Immortals.GuildDeploy);
                }
            }
        }
    }

    /// <summary>
    /// Returns the swap's animation whenever a swap object exists, even one that has no animation,
    /// so callers null-check the result.
    /// </summary>
    public SkinnedAnimation ActiveSkinnedAnimation
    {
        get
        {
            bool willShow = m_appearanceSwap != null;
            return willShow ? m_appearanceSwapSkinnedAnimation : m_skinAnimation;
        }
    }

    //
    //  Sets our visibility on the screen.  Visibility is used when, for example, 
    //  seeing through walls, we'll decide to show this creature or not on the screen.
    //
    public bool Visible 
    {
        // The setter calls SetVisible only on a real change; SetVisible repeats the check so
        // internal callers can call it directly.
        get
        {
            return m_visible;
        }
        set
        {
            if(m_visible != value)
            {
                SetVisible(value);
            }
        }
    }

    //
    //  Sets up the actual logic for setting visibility.
    //
    private void SetVisible(bool visible)
    {
        // Enables or disables every renderer of the main model and removes or restores its ambient
        // effects, then recomputes the icon, which also reapplies the mesh flag.
        if (m_visible == visible)
            return;

        m_visible = visible;

        if (m_skinAnimation != null)
        {
            for (int i = 0; i < m_skinAnimation.Renderers.Length; i++)
            {
                m_skinAnimation.Renderers[i].enabled = visible;
            }

            // disable  / enable ambient visual FX on curse glove
            if (visible)
                m_skinAnimation.UpdateAmbientEffects();
            else
                m_skinAnimation.RemoveAmbientEffects();
        }

        UpdateIconSwap(DKQuality.UseCreatureIcon);
    }

    //
    //  We've received a state change event.  This can drive animation but probably more likely
    //  will drive animation events (sounds/vfx).
    //
    private void m_creature_StateChanged(Creature creature, CreatureState oldState) 
    {
        // A creature with a job faces the centre of the job's footprint: a job at (4,0,6) with
        // footprint (2,0,2) seen from tile (3,0,7) gives (5,0,7) minus (3,0,7), which is (2,0,0).
        // Without a job, a creature that is not moving faces -z.
        Job job = GameManager.JobManager.FindJobByCreature(creature);

        if (job != null)
        {
            FaceDirection((job.Position.ToVector3() + (job.Footprint.ToVector3() / 2)) - creature.Tile.ToVector3());
        }
        else if (!creature.Moving)
        {
            FaceDirection(new Vector3(0, 0, -1));
        }

        // Without an animation the whole switch is skipped, including the death cleanup and the
        // hiding on capture.
        if (ActiveSkinnedAnimation != null)
        {
            // Things that happen once we enter the new state
            switch (creature.CreatureState)
            {
                case CreatureState.Idle:
                 
                    // A clip that plays once and then returns to its default is left to finish
                    // instead of being cut off by Idle.
                    if (ActiveSkinnedAnimation.CurrentClip.Wrap != SkinnedAnimationClip.WrapMode.OnceThenDefault)
                        ActiveSkinnedAnimation.Play("Idle");

                    // Each entry to Idle draws a new fidget wait.
                    m_randomFidgetThreshold = UnityEngine.Random.Range(minimumFidgetThreshold, maximumFidgetThreshold);
                    m_elapsedTimeSinceFidget = 0;
                    
                    break;

                case CreatureState.Walk:
                case CreatureState.Run:

                    ActiveSkinnedAnimation.Play("Walk");

                    break;
                case CreatureState.Dig:

                    ActiveSkinnedAnimation.Play("Dig");

                    break;
                case CreatureState.Build:

                    ActiveSkinnedAnimation.Play("Build");

                    break;
                case CreatureState.Attack:
                    
                    // Clip and camera shake names come from the state modifier, so modifier 2
                    // plays Attack_2 and looks up the shake attack_2.
                    ActiveSkinnedAnimation.Play("Attack_" + creature.CreatureStateModifier);

                    PostAudioEvent(AudioController.Creatures.Attack);
                    PostAudioEvent(this.Audio.Attack);

                    DoCameraEffect("attack_" + creature.CreatureStateModifier);
                    break;

                case CreatureState.Death:

                    ActiveSkinnedAnimation.Play("Death_1");

                    // Ambient effects and status visuals are removed from the main model even
                    // while a swap is active.
                    m_skinAnimation.RemoveAmbientEffects();
                    if (StatusListener != null)
                    {
                        StatusListener.CleanupStatusEffects(gameObject);
                    }

                    // flinging event is posted in OnDeath

                    break;

                case CreatureState.Convert:

                    OnConverted();

                    ActiveSkinnedAnimation.Play("Convert");

                    break;

                case CreatureState.Raise:

                    // Raised creatures get the converted ambient effect without the material
                    // change that Convert applies.
                    if (m_skinAnimation != null)
                        m_skinAnimation.AddAmbientEffect(this.Effects.ConvertedAmbient);
                    break;

                case CreatureState.Daze:

                    // Any swap is removed so the Stunned clip plays on the main model.
                    SetAppearanceType(m_creature, null);
                    SetVisible(true);  // make sure we're visible since it was presumably stunned from entering shadow
                    ActiveSkinnedAnimation.Play("Stunned");
                    break;

                case CreatureState.Captured:
                    // SetVisible hides the renderers and, through UpdateIconSwap, the icon as
                    // well.
                    m_skinAnimation.RemoveAmbientEffects();
                    SetVisible(false);  // hide the creature because we're going to pop a flag
                    break;

                case CreatureState.Bolster:
                    ActiveSkinnedAnimation.Play("Build");
                    break;
            }
        }
    }

    //
    //  Sets our face direction by analyzing the direction vector passed in.
    //
    private void FaceDirection(Vector3 direction)
    {
        // Vector3.Angle gives an unsigned 0 to 180 angle from +z, so the sign comes from x:
        // (1,0,0) gives 90, (-1,0,0) gives -90, and (0,0,-1) gives 180.
        float desiredAngle = Vector3.Angle(Vector3.forward, direction);
        if (direction.x < 0)
            desiredAngle *= -1;

        if (m_desiredRotation == desiredAngle)
            return;

        m_desiredRotation = desiredAngle;
    }

    private void PostAudioEvent(string audioEvent)
    {
        AudioController.PostEvent(audioEvent, gameObject);
    }

    /// <summary>
    /// A null type, or the creature's own type, removes an existing swap, shows the main model
    /// again and returns. Otherwise a swap is built only when none exists, so asking for a
    /// different type while one is active changes nothing.
    /// </summary>
    private void SetAppearanceType(Creature creature, String appearanceType)
    {
        if (m_skinAnimation == null)
            return;

        if (appearanceType == null || appearanceType == creature.Type)
        {
            if (m_appearanceSwap != null)
            {
                Destroy(m_appearanceSwap);
                m_appearanceSwap = null;
                m_appearanceSwapSkinnedAnimation = null;
                if (m_skinAnimation != null)
                    m_skinAnimation.gameObject.SetActive(true);

                // call this to hide the smiley face
                UpdateIconSwap( DKQuality.UseCreatureIcon );

                return;
            }
        }

        if (appearanceType != null && m_appearanceSwap == null)
        {
            GameObject prefab = BundleManager.LoadCreature(DkUtil.StripPrefabName(appearanceType));
            if (prefab != null)
            {
                m_appearanceSwap = Instantiate(prefab) as GameObject;
                // The copy's own controller is destroyed so only this controller drives the
                // creature.
                CreatureController cc = m_appearanceSwap.GetComponent<CreatureController>();
                if (cc != null)
                {
                    Destroy(cc);
                }
                m_appearanceSwap.transform.name = "appearance_swap";
                if (m_skinAnimation != null)
                {
                    // The swap takes the main model's parent and local position, with identity
                    // rotation and unit scale, so it follows the creature's facing and display
                    // scale.
                    m_appearanceSwap.transform.parent = m_skinAnimation.transform.parent;
                    m_appearanceSwap.transform.localPosition = m_skinAnimation.transform.localPosition;
                }
                m_appearanceSwap.transform.localRotation = Quaternion.Euler(Vector3.zero);
                m_appearanceSwap.transform.localScale = Vector3.one;

                m_appearanceSwapSkinnedAnimation = m_appearanceSwap.GetComponentInChildren<SkinnedAnimation>();
                // The main model is deactivated rather than destroyed, so removing the swap can
                // bring it back.
                if (m_skinAnimation != null)
                    m_skinAnimation.gameObject.SetActive(false);
            }

            // call this to hide the smiley face
            UpdateIconSwap( DKQuality.UseCreatureIcon );
        }
    }

    //
    //  An event - we fired a projectile - instantiate the appropriate projectile in the world.
    //
    private void m_creature_ProjectileFired(Creature creature, Projectile projectile)
    {
        // Arc projectiles start at the shooter's heightOffset plus ProjectileYOffset, for example
        // 2 + 0.5 = 2.5 for a flyer with the default offset; other projectiles aimed at a flying
        // creature are adjusted for an air target instead.
        ProjectileController pc = GameManager.ProjectileSpawnController.CreateProjectileController( projectile, Effects.Projectile, Effects.ProjectileHitEffect, creature.CreatureController.ProjectileYOffset);

        if (projectile is ArcProjectile)
        {
            ArcProjectile arcProjectile = projectile as ArcProjectile;
            pc.AdjustArc( creature.CreatureController.heightOffset + ProjectileYOffset, arcProjectile.TargetHeight, arcProjectile);
        }
        else if (creature.Target is Creature && ((Creature)creature.Target).TieredCreatureData.flying && creature.CreatureController != null)
        {
            pc.AdjustForAirTarget(creature.CreatureController);
        }
    }

    //
    //  Just informs our animation controller that we've got a new tier so we can set it up and run the appropriate animations.
    //
    private void m_creature_TierUpdated(int newTier)
    {
        if (m_skinAnimation != null)
        {
            m_skinAnimation.Tier = newTier;
        }
    }

    //
    //  Instantiates a long range attack effect for our assassin, firing it at the target.
    //
    private void m_creature_Attack(Creature attacker, IDungeonObject target)
    {
        // Both end points come from the creature and target positions without heightOffset added.
        EffectController.PlayP2P(Effects.AttackEffect, DkUtil.GetWorldVector(Creature.Position), DkUtil.GetWorldVector(target.Position));
    }

    //
    //  Instantiates a AOE burst graphical effect
    //
    private void m_creature_AOEBurst(Creature attacker, IDungeonObject target)
    {
        EffectController.PlayP2P(Effects.AOEBurstEffect, DkUtil.GetWorldVector(Creature.Position), DkUtil.GetWorldVector(target.Position));
    }

    /// <summary>
    /// Builds one new material from ConvertedShader, copies the main and sub textures from the main
    /// renderer's current material, and gives that material to every renderer before adding the
    /// converted ambient effect. Nothing changes when there is no animation, no material or no
    /// ConvertedShader.
    /// </summary>
    private void OnConverted()
    {
        Material material = null;
        if (m_skinAnimation != null)
            material = m_skinAnimation.renderer.material;
        
        if (material == null || ConvertedShader == null)
            return;

        Material newMaterial = new Material(ConvertedShader);

        newMaterial.SetTexture("_MainTex", material.GetTexture("_MainTex"));
        newMaterial.SetTexture("_SubTex", material.GetTexture("_SubTex"));

        newMaterial.SetColor("_TintOverride", ConvertedShader.GetColor("_TintOverride"));
        newMaterial.SetFloat("_Contrast", ConvertedShader.GetFloat("_Contrast"));

        if (m_skinAnimation != null)
        {
            for (int i = 0; i < m_skinAnimation.Renderers.Length; i++)
            {
                m_skinAnimation.Renderers[i].material = newMaterial;
            }

            m_skinAnimation.AddAmbientEffect(this.Effects.ConvertedAmbient);
        }
    }

    //
    //  An update to our position.  Because our new position might not be a component of the old one, we have
    //  to smoothly blend to our new location rather than having a way of knowing what direction our next blended
    //  position should be.
    //
    private void m_creature_PositionChanged(Creature creature)
    {
        // The blend restarts from where the object is drawn now, so an update that arrives
        // mid-blend continues smoothly instead of jumping to the previous target.
        m_lastPosUpdate = Time.time;
        m_lastWorldPos = transform.position;
        m_worldPos = DkUtil.GetWorldVector(m_creature.Position) + new Vector3(0, heightOffset, 0);
    }

    //
    //  Starts our flash (damage animation) effect.
    //
    private void StartFlashEffect(FlashEffect flashEffect)
    {
       

        //  We can get overlapping damage events, so we need to make sure we're not overlapping animations.
        m_currentFlashEffect = flashEffect;
        // Started by name so that StopFlashEffect can stop it with StopCoroutine under the same
        // name.
        StartCoroutine("HandleFlashEffect");
    }

    //
    //  Stops our flash (damage animation) effect.
    //
    private void StopFlashEffect()
    {
        // Returns the tint and scale to normal, but leaves the tint alone while fire, poison or
        // slow is active so that their status colours stay.
        StopCoroutine("HandleFlashEffect");

        if (m_skinAnimation != null)
        {
            // Only reset the material if we're not on fire/poisoned/slowed. They want to stick for a bit without this effect.
            if (!m_creature.Stats.StatusFlags[StatusFlag.STATUS_FIRE] &&
                !m_creature.Stats.StatusFlags[StatusFlag.STATUS_POISON] &&
                !m_creature.Stats.StatusFlags[StatusFlag.STATUS_SLOW])
            {
                for (int i = 0; i < m_skinAnimation.Renderers.Length; i++)
                {
                    m_skinAnimation.Renderers[i].material.SetColor("_TintOverride", new Color(1f, 1f, 1f, 0f));
                }
            }
            m_skinAnimation.DamageScale = 1f;
        }
    }

    //
    //  Coroutine which actually does the flash effect.
    //
    private IEnumerator HandleFlashEffect()
    {
        // Fades the tint from the effect colour to transparent white, and DamageScale from
        // ScaleFactor to 1, over Duration, one step per frame. For the default damage flash (1.2,
        // red, 1 s), at 0.5 s the scale is 1.1 and the tint is halfway between red and transparent
        // white.
        if (m_skinAnimation != null)
        {
            GameObject meshObject = m_skinAnimation.gameObject;
            Color startColor = new Color(1f, 1f, 1f, 0f);
            Color targetColor = m_currentFlashEffect.Color;
            float startScale = 1f;
            float largeScale = m_currentFlashEffect.ScaleFactor;
            float effectLifetime = m_currentFlashEffect.Duration;
            float elapsed = 0f;

            m_skinAnimation.DamageScale = largeScale;
            while (elapsed < effectLifetime)
            {
                if (meshObject == null)
                {
                    //Something changed out our mesh. Shouldn't be possible since the coroutine will be stopped.
                    break;
                }
                // Only flash to the red/damaged color if we're not on fire/poisoned/slowed. They want their own color while damaged.
                if (!m_creature.Stats.StatusFlags[StatusFlag.STATUS_FIRE] &&
                    !m_creature.Stats.StatusFlags[StatusFlag.STATUS_POISON] &&
                    !m_creature.Stats.StatusFlags[StatusFlag.STATUS_SLOW])
                {
                    for (int i = 0; i < m_skinAnimation.Renderers.Length; i++)
                    {
                        m_skinAnimation.Renderers[i].material.SetColor("_TintOverride", Color.Lerp(targetColor, startColor, elapsed / effectLifetime));
                    }
                }
                m_skinAnimation.DamageScale = Mathf.Lerp(largeScale, startScale, elapsed / effectLifetime);

                // Time advances after each step is drawn, so the last step in the loop falls short
                // of the end; the code after the loop sets the exact end values.
                elapsed += Time.deltaTime;
                yield return null;
            }

            if (meshObject != null) // if the skin animation got deleted because we were daze-ified or w/e, we don't want to clobber it
            {
                // Only reset the material the the standard one if we're not on fire/poisoned/slowed. They want to stick for a bit without the damaged color.
                if (!m_creature.Stats.StatusFlags[StatusFlag.STATUS_FIRE] &&
                    !m_creature.Stats.StatusFlags[StatusFlag.STATUS_POISON] &&
                    !m_creature.Stats.StatusFlags[StatusFlag.STATUS_SLOW])
                {
                    for (int i = 0; i < m_skinAnimation.Renderers.Length; i++)
                    {
                        m_skinAnimation.Renderers[i].material.SetColor("_TintOverride", new Color(1f, 1f, 1f, 0f));
                    }
                }

                m_skinAnimation.DamageScale = startScale;
            }
        }
    }

    //
    //  When we receive damage, we need to react.
    //
    private void m_creature_DamageReceived(IDungeonObject obj, IDungeonObject damager, int delta)
    {
        // The hit effect plays only when a creature did the damage. A chickened creature posts its
        // pain sounds under the chicken switch and then restores its own switch for later sounds.
        // Stopping before starting resets tint and scale, so a new hit restarts the flash instead
        // of overlapping it.
        if (damager != null && damager is Creature)
        {
            EffectController.Play(Effects.OnHit, gameObject, EffectController.EffectPriority.DEFAULT);
        }

        if (!m_creature.Stats.StatusFlags[StatusFlag.STATUS_CHICKEN])
        {
            PostAudioEvent(AudioController.Creatures.Pain);
            PostAudioEvent(this.Audio.Pain);
        }
        else
        {
            AudioController.SetSwitch(AudioController.Groups.Creature, "chicken", gameObject);
            PostAudioEvent(AudioController.Creatures.Pain);
            PostAudioEvent(this.Audio.Pain);
            AudioController.SetSwitch(AudioController.Groups.Creature, Audio.CreatureSwitch, gameObject);
        }

        StopFlashEffect();
        StartFlashEffect(onDamageEffect);
    }

    //
    //  When we receive healing, we need to react.
    //
    private void m_creature_HealingReceived(IDungeonObject obj, IDungeonObject damager, int delta)
    {
        // Restarts the flash in the same way as damage, using the heal flash, and adds the heal
        // effect.
        StopFlashEffect();
        StartFlashEffect(onHealEffect);
        EffectController.Play(Effects.OnHeal, gameObject, EffectController.EffectPriority.DEFAULT);
    }

    //
    //  When we die we need to play whatever effect we have on death, post sounds and camera shakes,
    //  check our dead state (because we can become immortal when we die) and destroy our GameObject.
    //
    private void OnDeath(IDungeonObject obj, IDungeonObject sender, DamageType damageType)
    {
        // A dazed creature is not removed: it posts only the daze and death sounds, plus the
        // stunned voice line for friendly creatures outside replays.
        if (Creature.CreatureState == CreatureState.Daze)
        {
            PostAudioEvent(AudioController.Immortals.Daze);
            PostAudioEvent(AudioController.Creatures.Death);
            PostAudioEvent(this.Audio.Death);

            if (! DkUtil.IsCurrentGameState<PvpReplayState>() && isFriendly)
                AudioController.PostEvent(AudioController.Voice.ImmortalStunned, 1f);

        } else if (MonoSingleton<TurnController>.Instance.SkipInterpolation)
        {
            // Create a tombstone
            if (damageType != DamageType.DMG_FLING && damageType != DamageType.DMG_CLUCK_OFF && Creature.DropTombstoneOnDeath)
            {
                // With interpolation skipped the body is removed at once, leaving a tombstone
                // unless the death came from fling or cluck-off or the creature drops none.
                DungeonTombstoneController.CreateTombstone(Creature);
            }
            
            Destroy(gameObject);
        }
        else
        {
            // Otherwise a death controller component takes over the body; fling deaths use the
            // fling version, with the optional trail attached at the creature's origin.
            if (damageType == DamageType.DMG_FLING)
            {
                gameObject.AddComponent<CreatureFlingDeathController>();
                
                if (Effects.FlingTrail != null)
                {
                    GameObject trail = Instantiate(Effects.FlingTrail) as GameObject;
                    trail.transform.parent = gameObject.transform;
                    trail.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                gameObject.AddComponent<CreatureDeathController>();
            }

            if (damageType == DamageType.DMG_FLING)
            {
                PostAudioEvent(AudioController.Creatures.Fling);
                PostAudioEvent(this.Audio.Fling);
            }
            else if (damageType == DamageType.DMG_CLUCK_OFF)
            {
                // Cluck-off deaths post their death sounds under the chicken switch.
                AudioController.SetSwitch(AudioController.Groups.Creature, "chicken", gameObject);
                PostAudioEvent(AudioController.Creatures.Death);
                PostAudioEvent(this.Audio.Death);
            }
            else
            {

                PostAudioEvent(AudioController.Creatures.Death);
                PostAudioEvent(this.Audio.Death);
            }

            // The die shake plays only if the creature's tier data has an entry named die.
            DoCameraEffect("die");
        }
    }

    /// <summary>
    /// Returns the result of the creature's OnTapped; the cluck-off tap sound plays only for a
    /// valid tap while the spells controller exists.
    /// </summary>
    public bool TapCreature()
    {
        bool validTap = m_creature.OnTapped();
        if (validTap && SpellsController.Instance != null)
        {
            PostAudioEvent(SpellsController.Instance.CluckOff.TapAudio);
        }
        return validTap;
    }

    /// <summary>
    /// A dead creature still passes cleared flags to the status listener, so visuals can end, but
    /// never new ones. For living creatures the burn or shock sound follows the current flags, not
    /// the changed one, so any flag change while on fire posts the burn sound. Chicken swaps to the
    /// cluck_off_chicken model and back, and shock hides the creature while it is set.
    /// </summary>
    public void m_creature_StatusFlagChanged(IStatusObject owner, StatusFlag statusFlag, bool statusValue)
    {
        if (!m_creature.Dead || !statusValue)
        {
            if (StatusListener != null)
            {
                StatusListener.StatusChanged(gameObject, statusFlag, statusValue);
            }
        }

        if (!m_creature.Dead)
        {
            if (m_creature.Stats.StatusFlags[StatusFlag.STATUS_FIRE])
            {
                PostAudioEvent(AudioController.Creatures.Burn);
                PostAudioEvent(this.Audio.Burn);
            }
            else if (m_creature.Stats.StatusFlags[StatusFlag.STATUS_SHOCK])
            {
                PostAudioEvent(AudioController.Creatures.Shock);
                PostAudioEvent(this.Audio.Shock);
            }

            switch (statusFlag)
            {
                case StatusFlag.STATUS_CHICKEN:
                    SetAppearanceType(m_creature, statusValue ? "cluck_off_chicken" : null);
                    break;
                case StatusFlag.STATUS_SHOCK:
                    SetVisible(!statusValue);
                    break;
            }
        }
    }

    //
    //  Get our status listener, the entity that handles status effects like slow or burn and displaying VFX for them.
    //
    public StatusListener StatusListener
    {
        // Looked up in the children and cached once found; while none exists, every access
        // searches again and returns null.
        get
        {
            if (m_statusListener == null)
                    m_statusListener = GetComponentInChildren<StatusListener>();
            return m_statusListener;
        }
    }

    //
    //  Executes a specific camera effect for a given animation event on this unit.
    //
    public void DoCameraEffect(string name)
    {
        // Finds the named shake in the tier data and starts it at this object's position; missing
        // data, a missing table or a missing name does nothing. The names used in this class are
        // attack_ plus the state modifier, and die.
        TieredCreatureData data = Creature.TieredCreatureData;
        if (data != null && data.camera_shakes != null)
        {
            CameraShakeData shakeData;
            if (data.camera_shakes.TryGetValue(name, out shakeData))
               CameraController.Instance.StartShakeEffect(shakeData, transform.position);
        }
    }
}
