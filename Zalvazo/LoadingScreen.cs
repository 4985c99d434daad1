/*
 * Drives the game's loading screen as one persistent instance and a state machine. Its states
 * cover patching, the ringtone and wallpaper offers, licence acceptance, login, scene loading with
 * transitions, the imp-slap hand-off and error handling. Outside code moves it forward through
 * static methods such as SetState, PatchingFinished, NotifyTransitionInComplete and the Handle*
 * error entry points, and all of them act on the single instance held in m_loadingScreen. Each
 * SetState call ends the old state and begins the new one, and many BeginState cases move on at
 * once, so PatchingFinished alone can walk through RingtoneDialog, WallpaperDialog and EULA to
 * Login. Update polls only patching progress, scene-load progress and the imp's lifetime, and
 * failures share one dialog window, most of them with a retry button that shuts down the network
 * client and reloads the title scene.
 */
using UnityEngine;
using System.Collections;
using dkprotocol;

public class LoadingScreen : MonoBehaviour
{
    // Internal stuff

    // Ringtone player prefs
    private const string ringtonePlayerPreference = "ringtone_installation";
    /// <summary>
    /// Counts how many qualifying passes through RingtoneDialog have happened since the offer was
    /// last answered; the key above stores the player's Later or Never choice as an int.
    /// </summary>
    private const string ringtoneLaunchCountPlayerPreference = "ringtone_launch_count";

    /// <summary>
    /// Stored as an int under ringtonePlayerPreference. Later is 0, the same default the read
    /// passes to GetInt, so a device with nothing stored counts as Later and stays eligible; once
    /// Never is saved the offer is skipped on every later pass.
    /// </summary>
    private enum RingtoneInstallation
    {
        // Installation state
        Later = 0,
        Never = 2
    }

    /// <summary>
    /// Same scheme as the ringtone choice, stored under wallpaperPlayerPreference with 0 as the
    /// read default.
    /// </summary>
    private enum WallpaperInstallation
    {
        // Installation state
        Later = 0,
        Never = 2
    }

    /// <summary>
    /// The offer appears when the stored count equals this value. Starting from the default of 1,
    /// passes one to three write 2, 3 and 4 and skip ahead. The fourth pass reads 4 and shows the
    /// panel, and the chosen answer resets the count to 1, so the offer recurs every fourth pass.
    /// </summary>
    private const int ringtoneLaunchCount= 4;

    /// <summary>
    /// Used both as the read default and as the value written back after the offer has been
    /// answered at the threshold.
    /// </summary>
    private const int ringtoneLaunchCountDefault = 1;

    // Wallpaper player prefs
    private const string wallpaperPlayerPreference = "wallpaper_installation";
    private const string wallpaperLaunchCountPlayerPreference = "wallpaper_launch_count";

    /// <summary>
    /// Works like ringtoneLaunchCount: from the default of 1 the count climbs by one per pass, and
    /// the panel shows on the pass that reads 8, so the offer comes every eighth pass.
    /// </summary>
    private const int wallpaperLaunchCount = 8;

    private const int wallpaperLaunchCountDefault = 1;

    // enable logging into accounts that are in use
    private const int c_MAX_RETRIES_ACCOUNT_IN_USE = 4;

	public UISlider ProgressBar;
	public UIWidget ProgressBarBackground;
	public UIWidget ProgressBarForeground;
	public UILabel ProgressLabel;
	public GameObject Eyes1;
	public GameObject Eyes2;

	public UILabel VersionLabel;
   
    public GameObject DebugMenu;
    public UILabel FastforwardInputLabel;
    public DropDownControl FastforwardDropdown;
    public UILabel CountryCodeInputLabel;

	/// <summary>
	/// Awake hooks OnPress onto this object, so tap-to-login works only while it is active; every
	/// layout helper below turns it on.
	/// </summary>
	public GameObject Backgroundcollider;
    public SlapImpController SlapImpControllerObj;
	public Collider ImpCollider;
    public GameObject MainLoadingRoot;
    public LoadingScreenDialogWindow LoadingDialogWindow;
    public PatchDialogWindow PatchDialog;
	public GameObject TransparentOverlay;
    public Loading3DUI Loading3DUIObject;

    /// <summary>
    /// Awake forces this to true. When false, entering Login only shows a prompt, and the first
    /// qualifying release on the background collider calls DoLogin.
    /// </summary>
    public bool AutoLogin = true;
    /// <summary>
    /// Seconds ImpPostSlap waits before it starts the transition-in.
    /// </summary>
    public float SlapAnimWaitTime = 0.5f;
    
    // Used for patching workflow
    private bool m_patched;
    /// <summary>
    /// Written by Load when a transition screen is requested and read when SceneTransitionIn ends,
    /// which is when the actual scene load starts.
    /// </summary>
    private string m_sceneToLoad = string.Empty;

    /// <summary>
    /// Seconds AnimateEyesClosed waits while Eyes1 is active before it hides it.
    /// </summary>
    public float EyesClosedTime;
    /// <summary>
    /// x and y bound the random wait, through Random.Range, while Eyes1 is inactive before it is
    /// shown again.
    /// </summary>
    public Vector2 EyesOpenedTime;
	/// <summary>
	/// x and y bound the random wait between toggles of Eyes2 in AnimateSkullEyes.
	/// </summary>
	public Vector2 EyesBackAndForthTime;

	// internal
	private AsyncOperation m_async;
	/// <summary>
	/// Changed only through SetState, which runs EndState and BeginState around the assignment.
	/// </summary>
	private State m_state;
    /// <summary>
    /// Set by the first accepted tap in Login so further taps cannot start a second login; cleared
    /// on every entry to Login.
    /// </summary>
    private bool m_hasTapped;
    /// <summary>
    /// Cleared on entry to Patching or Login and set by the first LoadingDungeon entry after that.
    /// While it is false, that load runs directly with the progress bar; afterwards it goes through
    /// the transition screen.
    /// </summary>
    private bool m_hasLoggedIn;
    private bool m_eyeAnimationRunning;
    private GameObject m_imp;
    /// <summary>
    /// Static, so it outlives instances. It stays true until the EULA state is first entered in
    /// this run; while true, patching shows progress, IsPatchPaused can report a pause and patch
    /// errors use the patch-error dialog.
    /// </summary>
    private static bool notPatched = true;
    /// <summary>
    /// Both flags make HandleDisconnect return without a dialog, so the update or custom error
    /// dialog is not replaced; both are cleared on entry to Login.
    /// </summary>
    private bool m_showingUpdateDialog;
    private bool m_showingCustomConnectErrorDialog;
    /// <summary>
    /// Static and cleared after the first DoLoad completes, so the load start and end events and
    /// the completion mark are posted once per run.
    /// </summary>
    private static bool s_firstLoadThisRun = true;

    // EULA stuff
    public UIPanel EULAPanel;
    public UILabel EULAAccept;
    public UILabel EULADecline;
    public UILabel EULATitleText;
    public UILabel EULAText;
    public UILabel EULAButtonText;
    public UILabel TermsButtonText;
    public UILabel PrivacyButtonText;
    public GameObject EULAAcceptButton;
    public GameObject EULADeclineButton;
    public GameObject EULAButton;
    public GameObject PrivacyButton;
    public GameObject TermsButton;
    /// <summary>
    /// Callback supplied by the caller of ShowEula; OnAcceptEULAClicked runs it once and then
    /// clears it.
    /// </summary>
    private System.Action m_eulaAcceptFunc;
    private bool m_eulaDeclined;

    // Ringtone panel
    public UIPanel RingtonePanel;
    public UILabel RingtoneTitleText;
    public UILabel RingtoneText;
    public UILabel RingtoneListenNowText;
    public UILabel RingtoneInstallDefault;
    public UILabel RingtoneInstall;
    public UILabel RingtoneLater;
    public UILabel RingtoneNever;

    // Wallpaper panel
    public UIPanel WallpaperPanel;
    public UILabel WallpaperTitleText;
    public UILabel WallpaperText;
    public UILabel WallpaperInstall;
    public UILabel WallpaperLater;
    public UILabel WallpaperNever;
    public UILabel WallpaperHelp;

    // Wallpaper help panel
    public UIPanel WallpaperHelpPanel;
    public UILabel WallpaperHelpTitleText;
    public UILabel WallpaperHelpText;
    public UILabel WallpaperHelpClose;

    /// <summary>
    /// Static events raised from this instance. OnShow fires just before InternalEnable activates
    /// the object and OnHide just after InternalDisable deactivates it. OnTransitionOut fires
    /// before each transition out starts, and OnLoadDungeonViewComplete at the end of every DoLoad,
    /// whatever scene it loaded.
    /// </summary>
    public static event System.Action OnLoadDungeonViewComplete;
    public static event System.Action OnShow;
    public static event System.Action OnHide;
    public static event System.Action OnTransitionOut;

    /// <summary>
    /// Counts consecutive GAME_SERVER_UNAVAILABLE login errors in HandleDisconnect; reaching
    /// c_MAX_RETRIES_ACCOUNT_IN_USE shows a dialog and resets it to 0. While it is above 0, a drop
    /// that is not idle, already-logged-in, suspended or banned gets no dialog.
    /// </summary>
    public static int AccountInUseCounter { get; set; }
    /// <summary>
    /// Written in this class only by HandleDisconnect: true while automatic retries continue, false
    /// once they stop.
    /// </summary>
    public static bool ForceAutoLogin { get; set; }

    // prepatch strings
    public static readonly StringTable PrepatchStrings = new StringTable("prepatchstrings");

    /// <summary>
    /// Static view of the instance flag. Declining sets it, and accepting or any entry to Login
    /// clears it.
    /// </summary>
    public static bool EULADeclined
    {
        get
        {
            return m_loadingScreen.m_eulaDeclined;
        }
        set
        {
            m_loadingScreen.m_eulaDeclined = value;
        }
    }

	/// <summary>
	/// True once patching has ended or PatchingFinished has run, and false again after a patch
	/// error or a required update; OnPress ignores taps while it is false.
	/// </summary>
	public static bool HasPatched {
		get {
			return m_loadingScreen.m_patched;
		}
	}
	/// <summary>
	/// The usual path is Patching, RingtoneDialog, WallpaperDialog, EULA, Login, LoadingDungeon,
	/// ImpPreslap, ImpSlap, ImpPostSlap. The loading states for other scenes reach
	/// SceneTransitionIn and SceneTransitionOut through Load.
	/// </summary>
	public enum State {
		Null,
		Patching,
        RingtoneDialog,
        WallpaperDialog,
        EULA,
        RecommendedDevice,
		Login,
		LoadingDungeon,
		LoadingDungeonView,
        ImpPreslap,
        ImpSlap,
        ImpPostSlap,
        LoadingRaid,
        LoadingTutorialScoutRaid,
        SceneTransitionIn,
        SceneTransitionOut,
        Reconnecting,
        ReconnectingTutorialStart,
        Error,
        PostFtueEula
	}

    /// <summary>
    /// Static drop details filled by OnClientDroppedReceived and read by HandleDisconnect when it
    /// is called with error code 0; DoLogin resets only the reason.
    /// </summary>
    private static dkprotocol.ClientDropped.DropReason m_dropReason = ClientDropped.DropReason.NONE;
    private static ulong m_droppedAccountId = 0;
    private static long m_suspensionEndTimeMS = 0;

    public static dkprotocol.ClientDropped.DropReason DropReason
    {
        get { return m_dropReason; }
        set { m_dropReason = value; }
    }

    public static ulong DroppedAccountId
    {
        get { return m_droppedAccountId; }
    }

    public static long SuspensionEndTimeMS
    {
        get { return m_suspensionEndTimeMS; }
    }

    /// <summary>
    /// The one live instance. Every static member uses it without a null check except GetState, so
    /// none of the others may run before Awake.
    /// </summary>
    private static LoadingScreen m_loadingScreen = null;
    /// <summary>
    /// Bar tints: the first is used while patching and at login, the second during the first
    /// dungeon load.
    /// </summary>
    private static Color patchingProgressColor = new Color( 78.0f / 255.0f, 58.0f / 255.0f, 93.0f / 255.0f );
    private static Color loadingProgressColor = new Color( 39.0f / 255.0f, 99.0f / 255.0f, 63.0f / 255.0f );

    /// <summary>
    /// Filled by the static setters from the patch process and read each frame by UpdateState while
    /// Patching.
    /// </summary>
    private float m_patchPercent;
    private long m_totalBytes;
    private int m_numBundles;
    private int m_currentBundle;

    /// <summary>
    /// The first instance to wake becomes the persistent singleton and hides itself right away,
    /// while any later copy only deactivates itself. Because the object is then inactive, Start
    /// runs only when the screen is first shown.
    /// </summary>
    void Awake() 
    {
        if ( ProgressLabel != null )
        {
            ProgressLabel.text = string.Empty;
        }

        if ( m_loadingScreen != null )
        {
            gameObject.SetActive( false );
            return;
        }

        m_loadingScreen = this;
		// DontDestroyOnLoad on a component keeps its whole GameObject across scene loads.
		DontDestroyOnLoad ( this );

        m_loadingScreen.AutoLogin = true;
        // The object is still active during Awake, so this returns early without raising OnShow.
        m_loadingScreen.InternalEnable();
        UseMainLoading();
        gameObject.SetActive( false );

        // Loads the string table that every label and dialog here reads from, so it must be ready
        // before any state shows text.
        PrepatchStrings.Load( true );
        DebugMenu.SetActive(false);

        UIEventListener bgListener = UIEventListener.Get( this.Backgroundcollider );
        bgListener.onScroll += LoadingScreen.OnScroll;
        bgListener.onPress += LoadingScreen.OnPress;
    }

    /// <summary>
    /// Subscribes to the network drop and disconnect notifications; this happens the first time the
    /// object is active.
    /// </summary>
    public void Start()
    {
        ClientNet.OnClientDroppedReceived += this.OnClientDroppedReceived;
        GameStateMachine.Disconnected += this.GameStateMachine_Disconnected;

        SyncProgressBarWithBackground();

        if ( m_loadingScreen.VersionLabel != null )
        {
            m_loadingScreen.VersionLabel.gameObject.SetActive( false );
        }
    }

    private void Update()
	{
        UpdateState(Time.deltaTime);
	}

    private static void OnScroll(GameObject go, float delta)
    {
    }

    /// <summary>
    /// Starts a manual login on a press release on the background collider. It does so only after
    /// patching has finished, only in Login with AutoLogin off, only before a login has started in
    /// this Login entry, only with fewer than four touches and only for the first such tap.
    /// </summary>
    private static void OnPress(GameObject go, bool isDown)
    {
        if ( !m_loadingScreen.m_patched )
        {
            return;
        }

        if ( m_loadingScreen.m_state == State.Login && !m_loadingScreen.AutoLogin && !m_loadingScreen.m_hasLoggedIn && !isDown && Input.touchCount < 4 && !m_loadingScreen.m_hasTapped)
        {
            m_loadingScreen.m_hasTapped = true;
            m_loadingScreen.DoLogin();
        }
    }

	/// <summary>
	/// Setting the current state again does nothing. The state is assigned before BeginState runs,
	/// so a BeginState case that calls SetState itself ends the new state properly. Such chains
	/// nest, and the last state set wins.
	/// </summary>
	public static void SetState(State newState)
	{
		if( m_loadingScreen.m_state != newState )
		{
			m_loadingScreen.EndState( m_loadingScreen.m_state );
			m_loadingScreen.m_state = newState;
			m_loadingScreen.BeginState( newState );
		}
	}

	/// <summary>
	/// Cleanup for the state being left. Leaving SceneTransitionIn is what starts the scene load,
	/// using the name stored by Load.
	/// </summary>
	private void EndState(State oldState)
	{
		switch( oldState )
		{
        // Marks patching done and fills the bar, whatever state comes next.
        case State.Patching:
            m_patched = true;
            ProgressBar.sliderValue = 1.0f;
            break;
        case State.LoadingDungeon:
            ProgressBar.sliderValue = 1.0f;
            break;
	    case State.ImpPostSlap:
            this.SlapImpControllerObj.gameObject.SetActive(false);
            break;
        case State.SceneTransitionIn:
            StartCoroutine(DoLoad(m_sceneToLoad));
            break;
        case State.Reconnecting:
            // bring curtains up
            AudioController.PostEvent( AudioController.Global.CurtainUp );
            break;
        case State.RingtoneDialog:
            // RingtoneDialog and WallpaperDialog hide the 3D imp while their panel is up, so
            // leaving either shows it again.
            Loading3DUIObject.SetImpActive(true);
            break;
        case State.WallpaperDialog:
            Loading3DUIObject.SetImpActive(true);
            break;
		}
	}

	/// <summary>
	/// Entry work for each state. Several cases decide at once to move on and call SetState from
	/// inside this switch.
	/// </summary>
	private void BeginState(State newState)
	{
		switch(newState)
		{
		case State.Null:
            // When offline, CanReachInternet shows the no-internet dialog, and the dialog window
            // is closed only when online. InternalDisable then keeps the screen up while that
            // window is still active.
            if (CanReachInternet())
            {
                this.LoadingDialogWindow.Close();
            }
            m_loadingScreen.InternalDisable();
            Loading3DUIObject.DestroyImp();
            SlapImpControllerObj.gameObject.SetActive(false);

            if (DkUtil.IsCurrentGameState<BuildModeState>())
            {
                MenuUIController.HideSettingsMenu();
                PopupController.UpdateAllPopups();
            }

            StopAnimation();
            ProgressLabel.text = string.Empty;
            
			break;

        case State.RecommendedDevice:
            // RecommendedDevice has no screen of its own here and goes straight on to Patching.
            OnRecommendedDeviceOk();
            break;

        case State.Patching:
            m_patched = false;
            m_hasLoggedIn = false;
            // After the first EULA entry in this run, the patching visuals are skipped and only
            // the patch process is started.
            if (notPatched)
            {
                InternalEnable();
                UseMainLoading();
                StartAnimation();
                Loading3DUIObject.DestroyImp();
                ProgressBarForeground.color = LoadingScreen.patchingProgressColor;
                ProgressBar.sliderValue = 0.0f;
                ProgressLabel.text = LoadingScreen.PrepatchStrings["LOADING_MANIFEST"];
            }
            LoginController.StartPatching();
            break;

        case State.RingtoneDialog:
            bool hasTelephonyFeature = PlatformUtils.HasTelephonyFeature();
            // The offer is considered only on devices that pass the platform checks, with the
            // dialogs switch on, the stored choice still Later and no ringtone installed. If any
            // condition fails, it skips straight to WallpaperDialog without touching the count.
            RingtoneInstallation ringtoneInstallationChoice = (RingtoneInstallation)PlayerPrefs.GetInt(ringtonePlayerPreference, 0);
            if (!SocialController.isDeviceAmazon() && hasTelephonyFeature && InstallationDialogsController.ShowInstallationDialogs && ringtoneInstallationChoice == RingtoneInstallation.Later && !PlatformUtils.IsRingtoneInstalled())
            {
                int ringtoneCurrentLaunchCount = PlayerPrefs.GetInt(ringtoneLaunchCountPlayerPreference, ringtoneLaunchCountDefault);
                // Below the threshold the count is advanced and saved and the offer is skipped
                // this time. At the threshold the panel stays up, and the state waits for a button
                // handler.
                if (ringtoneCurrentLaunchCount == ringtoneLaunchCount)
                {
                    InitRingtoneDialogText();
                    RingtonePanel.gameObject.SetActive(true);
                    Loading3DUIObject.SetImpActive(false);
                }
                else
                {
                    PlayerPrefs.SetInt(ringtoneLaunchCountPlayerPreference, ringtoneCurrentLaunchCount+1);
                    PlayerPrefs.Save();
                    SetState(State.WallpaperDialog);
                }
            }
            else
            {
                SetState(State.WallpaperDialog);
            }
            
            break;

        case State.WallpaperDialog:
            WallpaperInstallation wallpaperInstallationChoice = (WallpaperInstallation)PlayerPrefs.GetInt(wallpaperPlayerPreference, 0);
            // Same gate and counter scheme as the ringtone offer plus a manifest system switch,
            // moving on to EULA instead.
            if (!SocialController.isDeviceAmazon() && !PlatformUtils.IsWallpaperInstalled() && InstallationDialogsController.ShowInstallationDialogs && wallpaperInstallationChoice == WallpaperInstallation.Later && DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.ANDROID_WALLPAPER))
            {
                int wallpaperCurrentLaunchCount = PlayerPrefs.GetInt(wallpaperLaunchCountPlayerPreference, wallpaperLaunchCountDefault);
                if (wallpaperCurrentLaunchCount == wallpaperLaunchCount)
                {
                    InitWallpaperDialogText();
                    WallpaperPanel.gameObject.SetActive(true);
                    Loading3DUIObject.SetImpActive(false);
                }
                else
                {
                    PlayerPrefs.SetInt(wallpaperLaunchCountPlayerPreference, wallpaperCurrentLaunchCount+1);
                    PlayerPrefs.Save();
                    SetState(State.EULA);
                }
            }
            else
            {
                SetState(State.EULA);
            }
            
            break;

        case State.EULA:
            // apparently this is now displayed multiple times, so we are disabling
            // its end of the patch procedure
            notPatched = false;
            
            // The licence is shown here only if it was never accepted and the post-FTUE variant is
            // off, and accepting it leads to Login; PostFtueEula covers the other case.
            if (!PlayerPrefs.HasKey("saw_eula")
                && !LoginController.UsePostFtueEula)
            {
                SwrveLight.PostAnonEvent("entry.eula_popped");
                this.ShowEula(() => SetState(State.Login));
            }
            else
            {
                SetState(State.Login);
            }
            
            break;

        case State.Login:
            // Resets the per-login flags so that a retry from the title starts clean, and restores
            // the full loading layout.
            m_hasTapped = false;
            m_hasLoggedIn = false;
            m_showingCustomConnectErrorDialog = false;
            m_showingUpdateDialog = false;
            m_eulaDeclined = false;
            ProgressBarForeground.color = LoadingScreen.patchingProgressColor;
            ProgressBar.sliderValue = 1.0f;
            InternalEnable();
            UseMainLoading();
            StartAnimation();
            Loading3DUIObject.DestroyImp();

            // The screen leaves Login only when outside code sets the next state, such as
            // LoadingDungeon.
            if (AutoLogin)
            {
                DoLogin();
            }
            else
            {
                ProgressLabel.text = "Tap to login";
            }
			break;
			
		case State.LoadingDungeon:
            EULAPanel.gameObject.SetActive(false);
            // The first load after login runs directly, and UpdateState polls its progress. Later
            // entries, with m_hasLoggedIn already true, go through SceneTransitionIn instead. The
            // flag is set after Load, so the first call still sees false.
            Load("BuildDungeon", m_hasLoggedIn);
			if( !m_hasLoggedIn )
			{
	            m_hasLoggedIn = true;
				ProgressBarForeground.color = LoadingScreen.loadingProgressColor;
				ProgressBar.sliderValue = 0.0f;
                ProgressLabel.text = LoadingScreen.PrepatchStrings["LOADING_LOADING", 0];
			}
		    break;

        case State.LoadingDungeonView:
            EULAPanel.gameObject.SetActive(false);
			// Dungeon view and raid scenes load behind the transition screen, so the state changes
			// to SceneTransitionIn at once.
			Load("DungeonView", true);
			break;

        case State.LoadingRaid:
            EULAPanel.gameObject.SetActive(false);
		    Load("RaidDungeon", true);
		    break;

        case State.LoadingTutorialScoutRaid:
            EULAPanel.gameObject.SetActive(false);
            // Loads directly without changing state, so NotifyTransitionInComplete later sees
            // LoadingTutorialScoutRaid and starts the transition out.
            Load("RaidDungeon", false);
            break;

        case State.ImpPreslap:
            TransparentOverlay.SetActive(true);
            ProgressLabel.text = string.Empty;
            
            // If no imp is created, m_imp stays null, and the next UpdateState moves to Null at
            // once.
            m_imp = Loading3DUIObject.InitSlapImpToContinue();
            if( m_imp != null )
            {
                this.SlapImpControllerObj.RegisterImp(m_imp, ImpCollider);
            }
            break;

        case State.ImpSlap:
		    // Resumes the quality updates paused at SceneTransitionIn and
		    // ReconnectingTutorialStart.
		    DKQuality.ResumeQualityUpdate();
            // Show the "Tap the crystal to continue text"
            ProgressLabel.text = LoadingScreen.PrepatchStrings["SLAP_IMP"];
            SlapImpControllerObj.gameObject.SetActive(true);

			MenuUIController.HideUI();
		    break;

        case State.ImpPostSlap:
            // After SlapAnimWaitTime the coroutine starts the transition-in, and its completion
            // comes back through NotifyTransitionInComplete while the state is still ImpPostSlap.
            StartCoroutine("WaitForSlapAnim");
		    break;

        case State.SceneTransitionIn:
            DKQuality.PauseQualityUpdate();
            // Shows only the background collider while the transition plays; the load itself waits
            // until this state ends.
            UseColliderOnly();
            Loading3DUIObject.BeginTransitionIn();
            if (DialogWindow.IsShowing())
            {
                DialogWindow.Close();
            }
            break;
        case State.Reconnecting:
            // Shown with no button, and the curtain sound played here is reversed when
            // Reconnecting ends.
            ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_LOST_TITLE"],
                       LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_LOST"],
                       null);

            // bring curtain down
            AudioController.PostEvent(AudioController.Global.CurtainDown);
            
            break;

        case State.ReconnectingTutorialStart:
            DKQuality.PauseQualityUpdate();
            Loading3DUIObject.BeginTransitionIn();
            break;

        case State.Error:
            // Like Null, except that the dialog window is left as it is and the progress label is
            // not cleared.
            m_loadingScreen.InternalDisable();
            Loading3DUIObject.DestroyImp();
            SlapImpControllerObj.gameObject.SetActive(false);
            
            if (DkUtil.IsCurrentGameState<BuildModeState>())
            {
                MenuUIController.HideSettingsMenu();
            }
            StopAnimation();
            break;

        case State.PostFtueEula:
            // Shown only when the licence was never accepted and the post-FTUE variant is on;
            // either way the state ends in Null.
            if (!PlayerPrefs.HasKey("saw_eula")
                && LoginController.UsePostFtueEula)
            {
                this.UseColliderOnly();
                this.TransparentOverlay.SetActive(true);
                SwrveLight.PostAnonEvent("entry.post_ftue_eula_popped");
                this.ShowEula(() => SetState(State.Null));
            }
            else
            {
                SetState(State.Null);
            }
            break;
		}
	}


	/// <summary>
	/// Per-frame polling for the states that need it; the other states wait for outside calls.
	/// </summary>
	private void UpdateState(float deltaTime)
	{
		if( m_state == State.Null )
		{
			return;
		}
	
		switch( m_state )
		{
		case State.Patching:
            // If a dialog is open, don't show progress and wait until it closes.
            if (notPatched && !PatchDialogWindow.IsActive() && !LoadingScreenDialogWindow.IsActive())
            {
                // m_patchPercent is a fraction from 0 to 1, the range the slider takes.
                ProgressBar.sliderValue = m_patchPercent;
                if (m_numBundles > 0)
                {
                    // Shows bundle numbers and megabytes: with 52428800 total bytes at 0.5, the
                    // third and fourth values are 25 and 50. No text is set until SetTotalBundles
                    // gives a count above 0.
                    ProgressLabel.text = LoadingScreen.PrepatchStrings["PATCH_PROGRESS", m_currentBundle, m_numBundles,
                m_totalBytes * m_patchPercent/1024.0f/1024.0f, m_totalBytes/1024.0f/1024.0f];
                }
            }
			break;

		case State.LoadingDungeon:
            // DoLoad assigns m_async before its first yield, so a direct load is polled from the
            // next frame. Once the load is done, m_async is cleared and the imp sequence begins.
            if (m_async != null)
            {
                if (m_async.isDone)
                {
                    m_async = null;
                    SetState(State.ImpPreslap); // go to next state
                }
                else
                {
                    // A progress of 0.456 shows as 46 and sets the bar to 0.456.
                    int pct = (int)Mathf.RoundToInt(m_async.progress * 100);
                    ProgressLabel.text = LoadingScreen.PrepatchStrings["LOADING_LOADING", pct];
                    ProgressBar.sliderValue = m_async.progress;
                }
            }
            break;

        case State.ImpPreslap:
            if (this.m_imp == null)
            {
                // The imp should have been destroyed on click, go to main screen
                SetState(State.Null);
            }
            break;
        }
	}

    /// <summary>
    /// The only static accessor that tolerates a missing instance; it then reports Null.
    /// </summary>
    public static State GetState()
    {
        if (m_loadingScreen == null)
        {
            return State.Null;
        }
        return m_loadingScreen.m_state;
    }

    public static void ShowDebugMenu(){
    }

    /// <summary>
    /// Called when a transition-in has finished. What follows depends on the state that started it,
    /// and any other state ignores the call.
    /// </summary>
    public static void NotifyTransitionInComplete()
    {
        switch (GetState())
        {
            case State.LoadingTutorialScoutRaid:
                BeginTransitionOutFromLogin();
                break;
            case State.ImpPostSlap:
                // Players whose saved tutorial sequence is still TUTORIAL_WELCOME go into the
                // tutorial raid instead of leaving the loading screen.
                if (GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_WELCOME)
                {
                    BeginTransitionOutFromLogin();
                }
                else
                {
                    // start the tutorial raid
                    TutorialController.StartTutorialRaid("ftue_raid_01", RaidType.RAID_ATTACK, true);
                }
                // Only this branch destroys the imp.
                m_loadingScreen.Loading3DUIObject.DestroyImp();
                break;
            case State.SceneTransitionIn:
                SetState(State.SceneTransitionOut);
                break;
            case State.ReconnectingTutorialStart:
                if (GameManager.CurrentPlayer.saved_tutorial_sequence != TutorialSequenceID.TUTORIAL_WELCOME)
                {
                    BeginTransitionOutFromLogin();
                }
                else
                {
                    // start the tutorial raid
                    TutorialController.StartTutorialRaid("ftue_raid_01", RaidType.RAID_ATTACK, true);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the screen and starts the transition out without changing m_state, so the state it was
    /// called from stays current.
    /// </summary>
    private static void BeginTransitionOutFromLogin()
    {
        m_loadingScreen.InternalDisable();
        // begin transition out immediately instead of transitioning to Null state
        if (OnTransitionOut != null)
        {
            OnTransitionOut();
        }
        m_loadingScreen.Loading3DUIObject.BeginTransitionOut();
        MenuUIController.HideSettingsMenu();
        TelemetryManager.LogLoginComplete();
    }

    public static void BeginTransitionFromReconnect()
    {
        SetState(State.ReconnectingTutorialStart);
    }

	/// <summary>
	/// Clears the running flag so that StartAnimation can start the eye loops again.
	/// </summary>
	private void StopAnimation()
	{
        if (m_eyeAnimationRunning)
        {
            m_eyeAnimationRunning = false;
            StopCoroutine("AnimateEyesClosed");
		    StopCoroutine("AnimateSkullEyes");
        }
	}

	/// <summary>
	/// The flag keeps repeated entries to Patching or Login from starting the eye loops twice.
	/// </summary>
	private void StartAnimation()
	{
        if (!m_eyeAnimationRunning)
        {
		    m_eyeAnimationRunning = true;
            StartCoroutine("AnimateEyesClosed");
            StartCoroutine("AnimateSkullEyes");
        }
	}

    private IEnumerator WaitForSlapAnim()
    {
        yield return new WaitForSeconds(SlapAnimWaitTime);
        Loading3DUIObject.BeginTransitionIn();
    }

	private void InitEULAText() 
    {
        this.EULAAccept.text = LoadingScreen.PrepatchStrings ["EULA_ACCEPT"];
        this.EULADecline.text = LoadingScreen.PrepatchStrings["EULA_DECLINE"];
        this.EULATitleText.text = LoadingScreen.PrepatchStrings["EULA_TITLE_TEXT"];
        this.EULAText.text = StringTables.Info_Legal["EULA_TEXT"];
        this.EULAButtonText.text = LoadingScreen.PrepatchStrings["EULA_BUTTON_AND_WEBVIEW_TEXT"];
        this.TermsButtonText.text = LoadingScreen.PrepatchStrings["TERMS_BUTTON_AND_WEBVIEW_TEXT"];
        this.PrivacyButtonText.text = LoadingScreen.PrepatchStrings["PRIVACY_BUTTON_AND_WEBVIEW_TEXT"];
    }

    private void InitRingtoneDialogText()
    {
        this.RingtoneTitleText.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_TITLE"];
        this.RingtoneText.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_TEXT"];
        this.RingtoneListenNowText.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_LISTEN_NOW"];
        this.RingtoneInstall.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_INSTALL"];
        this.RingtoneInstallDefault.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_INSTALL_DEFAULT"];
        this.RingtoneLater.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_LATER"];
        this.RingtoneNever.text = LoadingScreen.PrepatchStrings["RINGTONE_DIALOG_NEVER"];

        // For the Japanese system language, the title label is moved 10 units down.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            Vector3 titleTextPos = RingtoneTitleText.gameObject.transform.localPosition;
            RingtoneTitleText.gameObject.transform.localPosition = new Vector3(titleTextPos.x, titleTextPos.y - 10, titleTextPos.z);
        }
    }

    private void InitWallpaperDialogText()
    {
        this.WallpaperTitleText.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_TITLE"];
        this.WallpaperText.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_TEXT"];
        this.WallpaperInstall.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_INSTALL"];
        this.WallpaperLater.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_LATER"];
        this.WallpaperNever.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_NEVER"];
        this.WallpaperHelp.text = LoadingScreen.PrepatchStrings["WALLPAPER_DIALOG_HELP"];
    }

    private void InitWallpaperHelpDialogText()
    {
        this.WallpaperHelpTitleText.text = LoadingScreen.PrepatchStrings["WALLPAPER_HELP_DIALOG_TITLE"];
        this.WallpaperHelpText.text = LoadingScreen.PrepatchStrings["WALLPAPER_HELP_DIALOG_TEXT"];
        this.WallpaperHelpClose.text = LoadingScreen.PrepatchStrings["WALLPAPER_HELP_CLOSE"];
    }
    /// <summary>
    /// Resets the drop reason so that a stale one cannot pick the dialog for a new failure, then
    /// hands control to the game state machine with a LoginState. Failures come back through
    /// HandleDisconnect.
    /// </summary>
    public void DoLogin()
    {
        if (NetworkController.Instance != null)
        {
            NetworkController.Instance.InitIdleTimer();
        }
        m_dropReason = ClientDropped.DropReason.NONE;
        ProgressLabel.text = LoadingScreen.PrepatchStrings["LOADING_CONNECTING"];
	    GameStateMachine.GameState = new LoginState(false);
    }

    /// <summary>
    /// The same condition UpdateState uses to freeze patch progress; it is always false after the
    /// first EULA entry.
    /// </summary>
    public static bool IsPatchPaused()
    {
        return notPatched && (PatchDialogWindow.IsActive() || LoadingScreenDialogWindow.IsActive());
    }

    public static void SetTotalBundles(int totalBundles)
    {
        m_loadingScreen.m_numBundles = totalBundles;
    }

    public static void SetCurrentBundle(int currentBundle)
    {
        m_loadingScreen.m_currentBundle = currentBundle;
    }

    /// <summary>
    /// newPercent is the fraction done and totalBytes the size of the whole patch; both are only
    /// stored here.
    /// </summary>
    public static void SetPatchPercent(float newPercent, long totalBytes)
    {
        m_loadingScreen.m_patchPercent = newPercent;
        m_loadingScreen.m_totalBytes = totalBytes;
    }

    /// <summary>
    /// The argument is only checked for being non-empty. The label shows the client version string
    /// plus the two language codes.
    /// </summary>
    public static void SetVersion( string versionString )
    {
		if( string.IsNullOrEmpty( versionString ) == false )
		{
			string clientString = ClientNet.VersionString;
			if( string.IsNullOrEmpty( clientString ) )
			{
				clientString = string.Empty;
			}

			// "\r\n" is replaced first so that it becomes one dot: "1.2\r\n345" turns into
			// "1.2.345", not "1.2..345".
			clientString = clientString.Replace( "\r\n", "." ).Replace( "\r", "." ).Replace( "\n", "." );
			m_loadingScreen.VersionLabel.text = string.Format("Version: {0}\nLanguage: {1}\nStrings: {2}", clientString, StringTables.PlatformLanguageCode, StringTables.LanguageCode );
		}
    }

    /// <summary>
    /// Stores the drop details in statics before calling HandleDisconnect, which reads them because
    /// it is called with error code 0.
    /// </summary>
    public void OnClientDroppedReceived(ClientDropped.DropReason reason, ulong accountId, long suspensionEndTimeMS)
    {
        TelemetryManager.LogGameErrorConnectivity("Client Dropped", reason.ToString());
        m_dropReason = reason;
        m_droppedAccountId = accountId;
        m_suspensionEndTimeMS = suspensionEndTimeMS;
        ClientNet.Shutdown();
        HandleDisconnect();
    }

	/// <summary>
	/// A disconnect from the game state machine skips the transition animation and goes straight to
	/// Error.
	/// </summary>
	private void GameStateMachine_Disconnected() {
		Loading3DUIObject.ImmediateTransitionOut();
		SetState( State.Error );
	}


    /// <summary>
    /// Each run waits once, toggles Eyes1 and starts a fresh copy of itself.
    /// </summary>
    private IEnumerator AnimateEyesClosed()
    {
        if (Eyes1.activeInHierarchy)
        {
            yield return new WaitForSeconds(EyesClosedTime);
            Eyes1.SetActive(false);
            StartCoroutine("AnimateEyesClosed");
        }
        else
        {
            float randomTime = Random.Range(EyesOpenedTime.x, EyesOpenedTime.y);
            yield return new WaitForSeconds(randomTime);
            Eyes1.SetActive(true);
            StartCoroutine("AnimateEyesClosed");
        }
    }

    /// <summary>
    /// Same self-restarting pattern, flipping Eyes2 after a random wait within
    /// EyesBackAndForthTime.
    /// </summary>
    private IEnumerator AnimateSkullEyes()
    {
        float randomTime = Random.Range(EyesBackAndForthTime.x, EyesBackAndForthTime.y);
        yield return new WaitForSeconds(randomTime);
        Eyes2.SetActive(!Eyes2.activeInHierarchy);
        StartCoroutine("AnimateSkullEyes");
    }

    /// <summary>
    /// The retry action behind most dialogs. It shuts the client down, loads the title scene
    /// directly with the main loading layout, then drops the curtain.
    /// </summary>
    private void ReturnToTitle()
    {
        ClientNet.Shutdown();
        Load("TitleScreen");
        AudioController.PostEvent(AudioController.Global.CurtainDown);
    }

    /// <summary>
    /// Raises OnShow before activating and does nothing if the object is already active, so OnShow
    /// fires once per show.
    /// </summary>
    private void InternalEnable()
    {
        if( this.gameObject.activeInHierarchy )
		{
			return;
		}
		
        if( OnShow != null )
        {
            OnShow();
        }

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// While the dialog window is up the screen is not hidden. It switches to the dialog layout
    /// instead, and OnHide is not raised.
    /// </summary>
    private void InternalDisable()
    {
        if( this.gameObject.activeInHierarchy == false )
        {
			return;
        }

        if (LoadingDialogWindow.Window.activeSelf)
        {
            this.SetupDialogGameObjects();
            return;
        }
		
        this.gameObject.SetActive(false);
        if( OnHide != null )
        {
            OnHide();
        }
    }

	/// <summary>
	/// Full loading layout: background, progress and art visible, dialog closed, overlay and slap
	/// controller hidden.
	/// </summary>
	private void UseMainLoading()
	{
		Backgroundcollider.SetActive(true);
        MainLoadingRoot.SetActive(true);
		SyncProgressBarWithBackground();
		LoadingDialogWindow.Close();
		TransparentOverlay.SetActive( false );
        SlapImpControllerObj.gameObject.SetActive( false );
	}

	/// <summary>
	/// Sizes the foreground to the background and makes that the bar's full size, so a value of 1
	/// fills exactly the background.
	/// </summary>
	private void SyncProgressBarWithBackground()
	{
        ProgressBarForeground.transform.localScale = ProgressBarBackground.transform.localScale;
		ProgressBar.fullSize = ProgressBarForeground.transform.localScale;
	}

    /// <summary>
    /// Dialog layout: destroys the imp and hides the loading art, keeping only the background
    /// collider behind the dialog.
    /// </summary>
    private void SetupDialogGameObjects()
    {
        Loading3DUIObject.DestroyImp();
        Backgroundcollider.SetActive( true );
        MainLoadingRoot.SetActive(false);
        TransparentOverlay.SetActive(false);
        SlapImpControllerObj.gameObject.SetActive(false);
    }
	
	private void ShowDialog( string titleText, string text, DialogWindow.DialogButtonParams button1 )
	{
		InternalEnable();
		SetupDialogGameObjects();
		LoadingDialogWindow.Show( titleText, text, button1 );
	}
	
	private void ShowDialog( string titleText, string text, DialogWindow.DialogButtonParams button1, DialogWindow.DialogButtonParams button2 )
	{
		InternalEnable();
		SetupDialogGameObjects();
		LoadingDialogWindow.Show( titleText, text, button1, button2 );
	}

    /// <summary>
    /// Unlike ShowDialog, this keeps the current layout, so the patch dialog sits over the loading
    /// art.
    /// </summary>
    private void ShowPatchDialog(string titleText, string text, DialogWindow.DialogButtonParams button1, DialogWindow.DialogButtonParams button2)
    {
        InternalEnable();
        PatchDialog.Show(titleText, text, button1, button2);
     }

    /// <summary>
    /// Screen visible with only the background collider, used while transitions play and behind the
    /// late licence panel.
    /// </summary>
    private void UseColliderOnly()
    {
		InternalEnable();
        Backgroundcollider.SetActive( true );
        MainLoadingRoot.SetActive(false);
        LoadingDialogWindow.Close();
        TransparentOverlay.SetActive(false);
        SlapImpControllerObj.gameObject.SetActive(false);
    }


    /// <summary>
    /// Loads a scene asynchronously, then decides what follows. If the loaded scene flags a
    /// scouting tutorial dungeon, the tutorial starts; otherwise, in SceneTransitionOut, the
    /// transition out begins. A direct load in any other state only raises
    /// OnLoadDungeonViewComplete.
    /// </summary>
    private IEnumerator DoLoad(string sceneName)
	{
        if (s_firstLoadThisRun)
        {
            SwrveLight.PostAnonEvent("entry.load_start");
        }
	    m_async = Application.LoadLevelAsync(sceneName);
		yield return m_async;

        if (s_firstLoadThisRun)
        {
            SwrveLight.PostAnonEvent("entry.load_end");
            s_firstLoadThisRun = false;

            // for FTUE players, we wait until they've finished
            // the scout raid before marking complete.
            if (!LoginController.UsePostFtueEula)
            {
                SwrveLight.MarkAnonComplete();
            }
        }

        // This is gross
        if (DkUtil.IsCurrentGameState<BuildModeState>())
        {
            NotificationController.ReInit();
        }

        // check for tutorial
        if (TutorialController.Instance != null && TutorialController.Instance.ScoutingTutorialDungeon)
        {
            // go directly to FTUE
            TutorialController.Instance.StartTutorialSequence(TutorialSequenceID.TUTORIAL_WELCOME);
            m_loadingScreen.Loading3DUIObject.HideLoadingLabel();
        }
        else if (m_state == State.SceneTransitionOut)
        {
            if (OnTransitionOut != null)
            {
                OnTransitionOut();
            }
            Loading3DUIObject.BeginTransitionOut();
        }

        if ( OnLoadDungeonViewComplete != null )
        {
            OnLoadDungeonViewComplete();
        }
	}

    private void Load( string sceneName, bool useTransitionScreen = false )
    {
        UnityEngine.Handheld.ClearShaderCache();
        // Without a transition, the load starts now on the main layout. With one, only the name is
        // stored and SceneTransitionIn takes over, and the load starts when that state ends.
        if (!useTransitionScreen)
        {
            InternalEnable();
            UseMainLoading();
            StartCoroutine(m_loadingScreen.DoLoad(sceneName));
        }
        else
        {
            m_sceneToLoad = sceneName;
            SetState(State.SceneTransitionIn);
        }
    }

    /// <summary>
    /// InternalDisable keeps the screen up while the dialog window is active, so this hides the
    /// screen only once that window has been closed.
    /// </summary>
    public static void HideReconnectingDialog()
    {
        m_loadingScreen.InternalDisable();
    }

    /// <summary>
    /// Clearing m_patched disables tap-to-login, and the flag stops HandleDisconnect from replacing
    /// this dialog, whose only button opens the store page.
    /// </summary>
    public static void HandleUpdateRequired()
    {
        m_loadingScreen.m_showingUpdateDialog = true;
        m_loadingScreen.m_patched = false;
        DialogWindow.DialogButtonParams okbutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_UPDATE"],
            OpenAppURL);
        m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_NEED_UPDATE_TITLE"],
                LoadingScreen.PrepatchStrings["DIALOG_NEED_UPDATE"],
                okbutton);
    }

    /// <summary>
    /// Picks one of two store URL prefixes by the device check and appends the bundle id.
    /// </summary>
    private static void OpenAppURL()
    {
        string appURL = (SocialController.isDeviceAmazon() ? "amzn://apps/android?p=" : "market://details?id=") + NimbleController.GetBundleId();
        Application.OpenURL(appURL);
    }

    /// <summary>
    /// Cancel closes the dialog and Quit saves PlayerPrefs and exits. Before the first EULA entry,
    /// IsPatchPaused reports true while the dialog is open.
    /// </summary>
    public static void HandlePatchDialog()
    {
        DialogWindow.DialogButtonParams cancelbutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_CANCEL"],
            ClosePatchDialog);
        DialogWindow.DialogButtonParams quitbutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_QUIT"],
            QuitInPatchingProcess);
        m_loadingScreen.ShowPatchDialog(
            LoadingScreen.PrepatchStrings["DIALOG_QUIT_APP_WHEN_PATCHING_HEADING"],
            LoadingScreen.PrepatchStrings["DIALOG_QUIT_APP_WHEN_PATCHING_TEXT"],
            cancelbutton,
            quitbutton);
    }
	
	public static void ClosePatchDialog()
	{
		if( m_loadingScreen.PatchDialog != null )
		{
	        m_loadingScreen.PatchDialog.Close();
		}
	}
	
	public static void QuitInPatchingProcess()
	{
        m_loadingScreen.PatchDialog.Close();
        // Saving first keeps the prefs written during patching before the app quits.
        PlayerPrefs.Save();
		PlatformUtils.Quit();
	}

    /// <summary>
    /// CanReachInternet is always evaluated first, and when offline it has already shown the
    /// no-internet dialog. Online and before the first EULA entry, the dialog names the error code.
    /// After that entry, the generic connection-failure dialog is shown whether online or not.
    /// </summary>
    public static void HandlePatchError(int errorCode, string errorText = null)
    {
        m_loadingScreen.m_patched = false;
        if (CanReachInternet() && notPatched)
        {
            DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                m_loadingScreen.ReturnToTitle);
            string text = LoadingScreen.PrepatchStrings["PATCH_ERROR", errorCode];
            m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["PATCH_ERROR_TITLE"],
                    text,
                    retrybutton);
        }
        else if (!notPatched)
        {
            DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                m_loadingScreen.ReturnToTitle);
            m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL"],
                retrybutton);
        }

        Zalvazo.Debug.LogRelease("Patch error, code: {0}", errorCode);
    }

    /// <summary>
    /// megsNeeded is passed to the message string as its argument, and the retry button restarts
    /// from the title.
    /// </summary>
    public static void HandlePatchErrorDiskSpace(ulong megsNeeded)
    {
        m_loadingScreen.m_patched = false;
        DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
            m_loadingScreen.ReturnToTitle);
        
        m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["PATCH_ERROR_TITLE"],
                LoadingScreen.PrepatchStrings["PATCH_ERROR_DISK_SPACE", megsNeeded],
                retrybutton);
    }

    /// <summary>
    /// Chooses the failure dialog. Code 0 means a drop, told apart by the idle flag and the stored
    /// drop reason, and any other code is a login error. Nothing is shown while an update or custom
    /// error dialog is up, and offline only the no-internet dialog from CanReachInternet appears.
    /// </summary>
    public static void HandleDisconnect(int errorCode = 0)
    {
        if (LoadingScreen.GetState() == State.Patching)
        {
            // save any changes so we don't redownload the bundles if they revert back to a cached login
            // means they cancelled patching earlier
            PlayerPrefs.Save();
        }
        // If we are showing the update dialog, the disconnect was to be expected and a result of the server
        // Dropping the client for being invalid. Return silently.
        if (m_loadingScreen.m_showingUpdateDialog || m_loadingScreen.m_showingCustomConnectErrorDialog)
        {
            return;
        }

        if (CanReachInternet())
        {
            if (errorCode == 0)
            {
                // The idle check comes before the drop reason, so an idle disconnect wins even
                // when a reason is stored.
                if (NetworkController.Instance.IsIdleDisconnect)
                {
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RECONNECT"],
                        m_loadingScreen.ReturnToTitle);
                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_IDLE_TITLE"],
                        LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_IDLE"],
                        retrybutton);
                    AudioController.PostEvent(AudioController.VoiceError.IdleConnection);
                }
                else if (m_dropReason == dkprotocol.ClientDropped.DropReason.ACCOUNT_IN_USE)
                {
                    // A drop for being logged in elsewhere shows the same message the retry limit
                    // below uses.
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                        m_loadingScreen.ReturnToTitle);
                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                        LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_ALREADY_LOGGED_IN"],
                        retrybutton);
                }
                else if (m_dropReason == dkprotocol.ClientDropped.DropReason.SUSPENDED)
                {
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                        m_loadingScreen.ReturnToTitle);

                    System.DateTime dt = DkUtil.UnixTimeToDateTime(SuspensionEndTimeMS);
                    // Remaining time plus one day, truncated: 2.5 days left gives 3, and 0.4 days
                    // left gives 1.
                    uint days = (uint)((dt - System.DateTime.Now).TotalDays + 1);
     
                    string text = string.Format(StringTables.Server["DIALOG_ACCOUNT_SUSPENDED_DAYS"], days) + "  "
                         + string.Format(StringTables.Server["DIALOG_ACCOUNT_INFO"], DroppedAccountId);
                        
                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                        text,
                        retrybutton);
                }
                else if (m_dropReason == dkprotocol.ClientDropped.DropReason.BANNED)
                {
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                        m_loadingScreen.ReturnToTitle);
                    string text = StringTables.Server["DIALOG_ACCOUNT_BANNED"] + "  "
                        + string.Format(StringTables.Server["DIALOG_ACCOUNT_INFO"], DroppedAccountId);

                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                        text,
                        retrybutton);
                }
                else if (AccountInUseCounter == 0)
                {
                    // generic error
                    if (m_dropReason == ClientDropped.DropReason.OLD_CLIENT)
                    {
                        // Reached only when AccountInUseCounter is 0. An incompatible version gets
                        // the update dialog instead of the retry dialog.
                        HandleUpdateRequired();
                    }
                    else
                    {
                        DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                            LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                            m_loadingScreen.ReturnToTitle);
                        m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                            LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL"],
                            retrybutton);
                    }
                }
            }
            else
            {
                if (errorCode == LoginError.ErrorCodes.GAME_SERVER_UNAVAILABLE)
                {
                    // Retries silently with a forced auto-login for the first three consecutive
                    // failures. The fourth brings the counter to 4, which shows the
                    // already-logged-in dialog and resets the counter.
                    AccountInUseCounter++;
                    if (AccountInUseCounter >= c_MAX_RETRIES_ACCOUNT_IN_USE)
                    {
                        LoadingScreen.ForceAutoLogin = false;
                        AccountInUseCounter = 0;
                        DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                            LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                            m_loadingScreen.ReturnToTitle);
                        m_loadingScreen.ShowDialog( LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                                LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_ALREADY_LOGGED_IN"],
                                retrybutton );
                    }
                    else
                    {
                        LoadingScreen.ForceAutoLogin = true;
                        GameStateMachine.GameState = new LoginState(true);
                    }
                }
                else if (errorCode == LoginError.ErrorCodes.GAME_SERVER_FULL)
                {
                    // Flagged so that a later HandleDisconnect before the next Login entry leaves
                    // this dialog in place.
                    m_loadingScreen.m_showingCustomConnectErrorDialog = true;
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                        m_loadingScreen.ReturnToTitle);
                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                        LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_FULL"],
                        retrybutton);
                }
                else
                {
                    // Any other login error shows its code in the message.
                    DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                        LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                        m_loadingScreen.ReturnToTitle);
                    m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
                        LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_ERROR", errorCode],
                        retrybutton);
                }
                Zalvazo.Debug.LogRelease("Connection error, code: {0}", errorCode);
            }
        }
    }

    /// <summary>
    /// Shows a retry dialog and plays two audio events; the flag keeps later disconnect dialogs
    /// from replacing it.
    /// </summary>
    public static void HandleUnderAttack()
    {
        m_loadingScreen.m_showingCustomConnectErrorDialog = true;
        DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
            m_loadingScreen.ReturnToTitle);
        m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_UNDER_ATTACK_TITLE"],
            LoadingScreen.PrepatchStrings["DIALOG_UNDER_ATTACK"],
            retrybutton);
        AudioController.PostEvent(AudioController.VoiceError.UnderAttack);
        AudioController.PostEvent(AudioController.Global.EmphasizeEvent);
    }
    
    
    /// <summary>
    /// Not a pure check. When offline, it closes whichever patch, ringtone or wallpaper panel
    /// belongs to the current state, shows the no-internet dialog and returns false.
    /// </summary>
    public static bool CanReachInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (m_loadingScreen.m_state == State.Patching && PatchDialogWindow.IsActive())
            {
                ClosePatchDialog();
            }
            else if (m_loadingScreen.m_state == State.RingtoneDialog && IsRingtoneDialogActive())
            {
                m_loadingScreen.RingtonePanel.gameObject.SetActive(false);
            }
            else if (m_loadingScreen.m_state == State.WallpaperDialog && IsWallpaperDialogActive())
            {
                m_loadingScreen.WallpaperPanel.gameObject.SetActive(false);
            }
            else if (m_loadingScreen.m_state == State.WallpaperDialog && IsWallpaperHelpDialogActive())
            {
                m_loadingScreen.WallpaperHelpPanel.gameObject.SetActive(false);
            }
            ShowNoInternetDialog();
            return false;
        }
        return true;
    }
    
    public static void ShowNoInternetDialog()
    {
        DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
            LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
            m_loadingScreen.ReturnToTitle);
        m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_TITLE"],
            LoadingScreen.PrepatchStrings["DIALOG_CONNECTION_FAIL_NO_INTERNET"],
            retrybutton);
    }

    public static void HandleFinishPatch()
    {
        m_loadingScreen.ProgressLabel.text = string.Empty;
    }

    /// <summary>
    /// Shows the licence panel. acceptFunc runs only on acceptance, so the state machine waits in
    /// EULA or PostFtueEula until then.
    /// </summary>
    public void ShowEula(System.Action acceptFunc)
    {        
        EULAPanel.gameObject.SetActive(true);
        InitEULAText();
        m_eulaAcceptFunc = acceptFunc;
    }

    /// <summary>
    /// When offline, the panel is closed and nothing is recorded, so the licence comes up again on
    /// a later pass.
    /// </summary>
    private void OnAcceptEULAClicked()
    {
        if (!CheckInternetConnectionOnEULA())
        {
            return;
        }

        EULADeclined = false;

        SwrveLight.PostAnonEvent("entry.eula_accept");
        // EULA and PostFtueEula test whether this key exists, not its value.
        PlayerPrefs.SetInt("saw_eula", 1);
        EULAPanel.gameObject.SetActive(false);

        if (LoginController.UsePostFtueEula)
        {
            SwrveLight.MarkAnonComplete();
        }

        // Cleared after the call so that a repeated accept cannot run the callback twice.
        if (m_eulaAcceptFunc != null)
        {
            m_eulaAcceptFunc();
            m_eulaAcceptFunc = null;
        }
    }

    /// <summary>
    /// Opens a web view for the current legal language, as the terms and privacy handlers do; when
    /// offline it closes the licence panel instead.
    /// </summary>
    private void OnEULAClicked()
    {
        if (!CheckInternetConnectionOnEULA())
        {
            return;
        }

        string url = StringTables.Info_Urls["EULA_URL", StringTables.EALegalLanguageCode];
        DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["EULA_BUTTON_AND_WEBVIEW_TEXT"]);
    }

    private void OnRecommendedDeviceOk()
    {
        SetState(State.Patching);
    }

    private void OnTermsClicked()
    {
        if (!CheckInternetConnectionOnEULA())
        {
            return;
        }

        string url = StringTables.Info_Urls["TERMS_URL", StringTables.EALegalLanguageCode];
        DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["TERMS_BUTTON_AND_WEBVIEW_TEXT"]);
    }

    private void OnPrivacyClicked()
    {
        if (!CheckInternetConnectionOnEULA())
        {
            return;
        }

        string url = StringTables.Info_Urls["PRIVACY_URL", StringTables.EALegalLanguageCode];
        DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["PRIVACY_BUTTON_AND_WEBVIEW_TEXT"]);
    }

    /// <summary>
    /// When offline, the licence panel is hidden so that the no-internet dialog shown by
    /// CanReachInternet stands alone.
    /// </summary>
    private bool CheckInternetConnectionOnEULA()
    {
        if (CanReachInternet())
        {
            return true;
        }
        else
        {
            EULAPanel.gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// Declining records nothing in PlayerPrefs. The dialog's return button goes back to the title,
    /// and the licence appears again on the next pass.
    /// </summary>
    private void OnDeclineEULAClicked()
    {
        SwrveLight.PostAnonEvent("entry.eula_decline");
        ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_DECLINED_EULA_TITLE"],
            LoadingScreen.PrepatchStrings["DIALOG_DECLINED_EULA_TEXT"],
            new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_RETURN"],
                OnDeclinedEULADialogClicked)
        );
        EULAPanel.gameObject.SetActive(false);
        EULADeclined = true;
    }
	
	private void OnDeclinedEULADialogClicked()
	{
		ReturnToTitle();
	}

    private void OnInstallRingtone()
    {
        InstallRingtone(false);
    }

    private void OnInstallDefaultRingtone()
    {
        InstallRingtone(true);
    }

    /// <summary>
    /// The count is advanced, or reset at the threshold from 4 to 1, before installing, as in the
    /// Later handler. A successful install shows a confirmation whose OK button moves on to
    /// WallpaperDialog; a failed one moves on at once.
    /// </summary>
    private void InstallRingtone(bool installByDefault)
    {
        int ringtoneCurrentLaunchCount = PlayerPrefs.GetInt(ringtoneLaunchCountPlayerPreference, ringtoneLaunchCountDefault);
        ringtoneCurrentLaunchCount = ringtoneCurrentLaunchCount == ringtoneLaunchCount ? ringtoneLaunchCountDefault : ringtoneCurrentLaunchCount + 1;
        PlayerPrefs.SetInt(ringtoneLaunchCountPlayerPreference, ringtoneCurrentLaunchCount);
        PlayerPrefs.Save();

        if (PlatformUtils.InstallRingtone(installByDefault))
        {
            TelemetryManager.LogRingTonePromptDecision("Installed");
            string ringtoneInstallMessage;
            if (installByDefault)
            {
                ringtoneInstallMessage = "RINGTONE_POPUP_INSTALLED_DEFAULT";
            }
            else
            {
                ringtoneInstallMessage = "RINGTONE_POPUP_INSTALLED";
            }
            DialogWindow.DialogButtonParams okbutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_OK"],
                () => SetState(State.WallpaperDialog));
            ShowDialog(string.Empty, LoadingScreen.PrepatchStrings[ringtoneInstallMessage], okbutton);
        }
        else
        {
            SetState(State.WallpaperDialog);
        }
        RingtonePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the choice at Later and resets the count from 4 to 1, so the offer returns after
    /// another full cycle.
    /// </summary>
    private void OnLaterRingtone()
    {
        TelemetryManager.LogRingTonePromptDecision("Later");
        RingtonePanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt(ringtonePlayerPreference, (int)RingtoneInstallation.Later);
        int ringtoneCurrentLaunchCount = PlayerPrefs.GetInt(ringtoneLaunchCountPlayerPreference, ringtoneLaunchCountDefault);
        ringtoneCurrentLaunchCount = ringtoneCurrentLaunchCount == ringtoneLaunchCount ? ringtoneLaunchCountDefault : ringtoneCurrentLaunchCount + 1;
        PlayerPrefs.SetInt(ringtoneLaunchCountPlayerPreference, ringtoneCurrentLaunchCount);
        PlayerPrefs.Save();
        SetState(State.WallpaperDialog);
    }

    /// <summary>
    /// Saving Never makes every later RingtoneDialog entry skip the offer; the count is left as it
    /// is.
    /// </summary>
    private void OnNeverRingtone()
    {
        TelemetryManager.LogRingTonePromptDecision("Never");
        RingtonePanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt(ringtonePlayerPreference, (int)RingtoneInstallation.Never);
        PlayerPrefs.Save();
        SetState(State.WallpaperDialog);
    }

    private void OnPlayRingtone()
    {
        PlatformUtils.PlayRingtone();
    }
    private void OnInstallWallpaper()
    {
        // The result comes back later to OnInstallWallpaperResult by object name and method name,
        // so renaming either breaks the callback. The panel stays up until then.
        PlatformUtils.InstallWallpaper(gameObject.name, "OnInstallWallpaperResult");
    }

    /// <summary>
    /// Only the exact string "success" counts as installed; any other message moves on to EULA
    /// without a confirmation.
    /// </summary>
    private void OnInstallWallpaperResult(string message)
    {
        WallpaperPanel.gameObject.SetActive(false);
        int wallpaperCurrentLaunchCount = PlayerPrefs.GetInt(wallpaperLaunchCountPlayerPreference, wallpaperLaunchCountDefault);
        wallpaperCurrentLaunchCount = wallpaperCurrentLaunchCount == wallpaperLaunchCount ? wallpaperLaunchCountDefault : wallpaperCurrentLaunchCount + 1;
        PlayerPrefs.SetInt(wallpaperLaunchCountPlayerPreference, wallpaperCurrentLaunchCount);
        PlayerPrefs.Save();

        bool installedCorrectly = message == "success";
        if (installedCorrectly)
        {
            TelemetryManager.LogWallpaperPromptDecision("Installed");
            DialogWindow.DialogButtonParams okbutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_OK"],
                () => SetState(State.EULA));
            ShowDialog(string.Empty, LoadingScreen.PrepatchStrings["WALLPAPER_POPUP_INSTALLED"], okbutton);
        }
        else
        {
            SetState(State.EULA);
        }
    }

    /// <summary>
    /// Same as the ringtone Later handler: the choice stays Later, the count goes from 8 back to 1,
    /// and the flow moves on to EULA.
    /// </summary>
    private void OnLaterWallpaper()
    {
        TelemetryManager.LogWallpaperPromptDecision("Later");
        WallpaperPanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt(wallpaperPlayerPreference, (int)WallpaperInstallation.Later);
        int wallpaperCurrentLaunchCount = PlayerPrefs.GetInt(wallpaperLaunchCountPlayerPreference, wallpaperLaunchCountDefault);
        wallpaperCurrentLaunchCount = wallpaperCurrentLaunchCount == wallpaperLaunchCount ? wallpaperLaunchCountDefault : wallpaperCurrentLaunchCount + 1;
        PlayerPrefs.SetInt(wallpaperLaunchCountPlayerPreference, wallpaperCurrentLaunchCount);
        PlayerPrefs.Save();
        SetState(State.EULA);
    }

    /// <summary>
    /// Saving Never makes every later WallpaperDialog entry skip the offer.
    /// </summary>
    private void OnNeverWallpaper()
    {
        TelemetryManager.LogWallpaperPromptDecision("Never");
        WallpaperPanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt(wallpaperPlayerPreference, (int)WallpaperInstallation.Never);
        PlayerPrefs.Save();
        SetState(State.EULA);
    }

    /// <summary>
    /// Swaps the offer panel for the help panel; OnCloseWallpaperHelp swaps them back, and the
    /// state stays WallpaperDialog throughout.
    /// </summary>
    private void OnHelpWallpaper()
    {
        InitWallpaperHelpDialogText();
        WallpaperHelpPanel.gameObject.SetActive(true);
        WallpaperPanel.gameObject.SetActive(false);
    }

    private void OnCloseWallpaperHelp()
    {
        WallpaperPanel.gameObject.SetActive(true);
        WallpaperHelpPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called when the patch process completes. If the manifest flags maintenance, the flow stops
    /// at a dialog whose retry goes back to the title; otherwise the offer, licence and login chain
    /// starts.
    /// </summary>
    public static void PatchingFinished()
    {
        m_loadingScreen.m_patched = true;
        if ( LoginController.CompletedManifest != null && LoginController.CompletedManifest.undergoing_maintanence )
        {
            DialogWindow.DialogButtonParams retrybutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["DIALOG_RETRY"],
                m_loadingScreen.ReturnToTitle);

            string maintenanceMessage;
            // The maintenance string gets both times, only the completion time or no arguments,
            // depending on which timestamps are positive; times are shown in local short form.
            if (LoginController.CompletedManifest.undergoing_maintenance_start_timestamp > 0 && LoginController.CompletedManifest.undergoing_maintenance_completion_timestamp > 0)
            {
                System.DateTime start = DkUtil.UnixTimeToDateTime(LoginController.CompletedManifest.undergoing_maintenance_start_timestamp);
                System.DateTime completion = DkUtil.UnixTimeToDateTime(LoginController.CompletedManifest.undergoing_maintenance_completion_timestamp);
                maintenanceMessage = LoadingScreen.PrepatchStrings[
                    LoginController.CompletedManifest.undergoing_maintenance_string_id,
                    start.ToLocalTime().ToShortTimeString(),
                    completion.ToLocalTime().ToShortTimeString()];
            }
            else if (LoginController.CompletedManifest.undergoing_maintenance_completion_timestamp > 0)
            {
                System.DateTime completion = DkUtil.UnixTimeToDateTime(LoginController.CompletedManifest.undergoing_maintenance_completion_timestamp);
                maintenanceMessage = LoadingScreen.PrepatchStrings[
                    LoginController.CompletedManifest.undergoing_maintenance_string_id,
                    completion.ToLocalTime().ToShortTimeString()];
            }
            else
            {
                maintenanceMessage = LoadingScreen.PrepatchStrings[LoginController.CompletedManifest.undergoing_maintenance_string_id];
            }
            DialogWindow.DialogButtonParams infobutton = null;
            
            // A non-empty URL adds a second button that opens it.
            if (LoginController.CompletedManifest.undergoing_maintenance_url != string.Empty)
            {
                System.Action a = () =>
                {
                    Application.OpenURL(LoginController.CompletedManifest.undergoing_maintenance_url);
                };
                infobutton = new DialogWindow.DialogButtonParams(
                LoadingScreen.PrepatchStrings["MORE_INFO_BUTTON"],
                a);
            }

            if (infobutton != null)
            {
                m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_UNDERGOING_MAINTENANCE_TITLE"],
                maintenanceMessage,
                retrybutton,
                infobutton);
            }
            else
            {
                m_loadingScreen.ShowDialog(LoadingScreen.PrepatchStrings["DIALOG_UNDERGOING_MAINTENANCE_TITLE"],
                maintenanceMessage,
                retrybutton);
            }
        }
        else
        {
            SetState(State.RingtoneDialog);

        }
    }

    public static bool IsRingtoneDialogActive()
    {
        return m_loadingScreen.RingtonePanel.gameObject.activeInHierarchy;
    }

    public static bool IsWallpaperDialogActive()
    {
        return m_loadingScreen.WallpaperPanel.gameObject.activeInHierarchy;
    }

    public static bool IsWallpaperHelpDialogActive()
    {
        return m_loadingScreen.WallpaperHelpPanel.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Closing from outside counts as choosing Later, which also moves on to WallpaperDialog.
    /// </summary>
    public static void CloseRingtoneDialog()
    {
        if(IsRingtoneDialogActive())
        {
            m_loadingScreen.OnLaterRingtone();
        }
    }

    /// <summary>
    /// Counts as choosing Later and moves on to EULA.
    /// </summary>
    public static void CloseWallpaperDialog()
    {
        if(IsWallpaperDialogActive())
        {
            m_loadingScreen.OnLaterWallpaper();
        }
    }

    /// <summary>
    /// Returns to the wallpaper offer panel.
    /// </summary>
    public static void CloseWallpaperHelpDialog()
    {
        if (IsWallpaperHelpDialogActive())
        {
            m_loadingScreen.OnCloseWallpaperHelp();
        }
    }
}
