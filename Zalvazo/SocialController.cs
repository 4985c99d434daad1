using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using dkprotocol;

/// <summary>
/// Singleton component: Start keeps only SocialController.Instance active and alive across scene
/// loads, and OnDestroy skips unregistering on duplicates.
/// </summary>
public class SocialController 
    : MonoSingleton<SocialController>
{
    public enum AndroidGamePlatform
    {
        GooglePlayServices,
        AmazonGameCircle
    }

    public string UserIDAndroidPlatform { get { return m_userIdAndroidPlatform; } }
    /// <summary>
    /// Short tag derived from CurrentPlatform, so the first read triggers the native Amazon query.
    /// </summary>
    public string PlatformTag { get { return CurrentPlatform == AndroidGamePlatform.AmazonGameCircle ? "AmazonGC" : "GPGS"; } }
    
    /// <summary>
    /// Player id from the last successful Android sign-in. Empty means no signed-in user is known,
    /// which DetectAndHandleUserSignOut relies on to tell a real sign-out from never having signed
    /// in.
    /// </summary>
    private string m_userIdAndroidPlatform = string.Empty;
    /// <summary>
    /// Recomputed on each read but cheap after the first call, because isDeviceAmazon caches the
    /// native answer in a static field.
    /// </summary>
    public AndroidGamePlatform CurrentPlatform { get { return isDeviceAmazon() ? AndroidGamePlatform.AmazonGameCircle : AndroidGamePlatform.GooglePlayServices; } }

    /// <summary>
    /// Added to Time.realtimeSinceStartup, which is in seconds, so a check scheduled at 42.5 runs
    /// at the first FixedUpdate at or after 43.5.
    /// </summary>
    private const float UserChangeCheckIntervalMS = 1f; // to very infrequently (and non-intrusively) check to see if the user has siwtched accounts.
    /// <summary>
    /// Set by ForceReauthenicateOnResume and cleared only when a sign-out is detected;
    /// ForceReauthenticationIfNeeded reads it but leaves it set.
    /// </summary>
    private bool mForceReauthenicateOnResume;
    /// <summary>
    /// Caller's callback from AuthenticateAndroidPlatformServices. It is kept after use, so a later
    /// startup authentication result calls it again.
    /// </summary>
    private Action<bool> m_SignInCallbackAndroid = null;
    /// <summary>
    /// True between a SignIn request and its result; ForceReauthenticationIfNeeded uses it to avoid
    /// starting a second sign-in.
    /// </summary>
    private bool mSigningIn;
    /// <summary>
    /// One-shot flag set on a detected sign-out. The next AuthenticateAndroidPlatformServices call
    /// consumes it and reports failure without contacting the platform.
    /// </summary>
    private bool mSkipPlatformAuthOnceAfterSignOut;
    /// <summary>
    /// Realtime deadline for the next user-change check; zero is the sentinel for no pending check.
    /// </summary>
    private float mTimeToCheckUserChange;
    /// <summary>
    /// Null until the first isDeviceAmazon call, then holds the cached answer for the rest of the
    /// process.
    /// </summary>
    private static bool ? s_IsDeviceAmazon = null;
    private FacebookAndroid facebookAndroid;
    /// <summary>
    /// Only the presence of this PlayerPrefs key matters; the stored integer is never read.
    /// </summary>
    private static string USER_CANCELED_PREVIOUS_AUTOMATIC_SIGNIN_KEY = "USER_CANCELED_PREVIOUS_AUTOMATIC_SIGNIN_KEY";
    /// <summary>
    /// Creates the Facebook bridge used by every Facebook method, including the static
    /// ShareOnFacebook through the singleton instance.
    /// </summary>
    protected override void SingletonAwake()
    {
        facebookAndroid = new FacebookAndroid();
    }
    protected void Start()
    {
        // A second instance disables itself and subscribes to nothing, so events are handled by
        // the singleton alone.
        if (this != SocialController.Instance)
        {
            gameObject.SetActive(false);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Only the player-data event is hooked here; the level and guild events are hooked by
        // OnPlayerDataSet once player data exists.
        GameManager.PlayerDataSet += OnPlayerDataSet;
        ClientNet.OnPlayerReceived +=ClientNet_OnPlayerReceived;
    }

    protected void OnDestroy()
    {
        // Duplicates never subscribed, so only the real instance unsubscribes.
        if (this != SocialController.Instance)
            return;
        RegisterEvents(false);
        GameManager.PlayerDataSet -= OnPlayerDataSet;
        ClientNet.OnPlayerReceived -= ClientNet_OnPlayerReceived;
    }

    /// <summary>
    /// Removing before adding keeps a single GuildCreated subscription when player data is set more
    /// than once.
    /// </summary>
    private void OnPlayerDataSet()
    {
        RegisterEvents(false);
        RegisterEvents(true);
    }
    
    /// <summary>
    /// Level handlers are attached to GameManager.CurrentPlayer as it is at call time and skipped
    /// while it is null; the static guild event is always touched.
    /// </summary>
    private void RegisterEvents(bool register)
    {
        if (register)
        {
            if (GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.PlayerLevelUpdated += OnPlayerLevelUpdated;
            }
            GuildController.GuildCreated += OnGuildCreated;
        }
        else
        {
            if (GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.PlayerLevelUpdated -= OnPlayerLevelUpdated;
            }
            GuildController.GuildCreated -= OnGuildCreated;
        }
    }
    
    /// <summary>
    /// Only arms the flag. Nothing happens until a resume check, or a failed default sign-in after
    /// a cancelled one, reaches ForceReauthenticationIfNeeded.
    /// </summary>
    public void ForceReauthenicateOnResume()
    {
        mForceReauthenicateOnResume = true;
    }

    /// <summary>
    /// Startup sign-in: the result arrives in Android_ProcessStartupAuthentication, and
    /// DefaultSignInCallback is also registered with the controller as its default.
    /// </summary>
    public void AuthenticateAndroidPlatformServices(Action<bool> callback)
    {
        // Consumes the one-shot skip set by DetectAndHandleUserSignOut: the callback gets false at
        // once and no sign-in starts.
        if(mSkipPlatformAuthOnceAfterSignOut)  
        {
            Zalvazo.Debug.Log("AuthenticateAndroidPlatformServices() - SKIPPING because mSkipPlatformAuthOnceAfterSignOut");
            mSkipPlatformAuthOnceAfterSignOut = false;
            callback(false);
            return;
        }
        m_SignInCallbackAndroid = callback;
        mSigningIn = true;
        AndroidPlatformServicesController.Instance.SetSignInDefaultCallback(SocialController.Instance.DefaultSignInCallback);
        AndroidPlatformServicesController.Instance.SignIn(SocialController.Instance.Android_ProcessStartupAuthentication);
    }

    /// <summary>
    /// Sign-in used after resume or a forced reauthentication. Unlike startup, it has no caller
    /// callback, and its result goes through Android_ProcessTaskSwitchAuthentication.
    /// </summary>
    public void ReauthenticateAndroidPlatformServices()
    {
        Zalvazo.Debug.Log("ReauthenticateAndroidPlatformServices() - platform:"+CurrentPlatform);
        mSigningIn = true;
        AndroidPlatformServicesController.Instance.SetSignInDefaultCallback(SocialController.Instance.DefaultSignInCallback);
        AndroidPlatformServicesController.Instance.SignIn(SocialController.Instance.Android_ProcessTaskSwitchAuthentication);
    }  

    public void SignoutAndroidPlatform()
    {
        Zalvazo.Debug.Log("SignoutAndroidPlatform() "+CurrentPlatform);
        AndroidPlatformServicesController.Instance.SignOut();
    }

    /// <summary>
    /// Startup result handler: it does not look for a user switch. It records the platform id and
    /// loads friends and achievements on success, then always passes the result to the stored
    /// callback if there is one.
    /// </summary>
    public void Android_ProcessStartupAuthentication( bool success )
    {
        mSigningIn = false;

        DisableUserChangeCheck();

        if (success)
        {
            m_userIdAndroidPlatform = AndroidPlatformServicesController.Instance.CurrentPlayerId();
            GP_LoadGooglePlayServicesUser();
        }
        else
        {
            Zalvazo.Debug.Log("Android_ProcessStartupAuthentication() - SignIn with Google Play failed");
        }
        if (m_SignInCallbackAndroid != null)
        {
            Zalvazo.Debug.Log("Android_ProcessStartupAuthentication() - calling m_SignInCallbackAndroid");

            m_SignInCallbackAndroid(success);
        }
        else
        {
            Zalvazo.Debug.Log("Android_ProcessStartupAuthentication() - NOT calling m_SignInCallbackAndroid because it is null");
        }
    }

    /// <summary>
    /// Returns early when DetectAndHandleAllReasonUserChange reports a switch or sign-out, since
    /// that path has already shut down ClientNet and updated the stored id. Otherwise a success
    /// reloads the user's friends and achievements.
    /// </summary>
    void Android_ProcessTaskSwitchAuthentication( bool success )
    {
        mSigningIn = false;

        DisableUserChangeCheck();

        if(DetectAndHandleAllReasonUserChange())
            return;

        if (success)
        {
            m_userIdAndroidPlatform = AndroidPlatformServicesController.Instance.CurrentPlayerId();
            GP_LoadGooglePlayServicesUser();
            Zalvazo.Debug.Log("SocialController: Task Switch Authentication Success");
        }
        else
        {
            Zalvazo.Debug.Log("SocialController: Task Switch Authentication Failed");
        }
    }

    /// <summary>
    /// Runs the same change detection as the resume handler. On failure, and only if the user
    /// earlier cancelled automatic sign-in, it may force a reauthentication.
    /// </summary>
    void DefaultSignInCallback( bool success )
    {
        mSigningIn = false;

        DisableUserChangeCheck();

        if(DetectAndHandleAllReasonUserChange())
            return;

        if(!success)
        {
            Zalvazo.Debug.Log("SocialController: GPS.SignIn canceled or disconnected.");
            if(UserCanceledPreviousSignIn())
                ForceReauthenticationIfNeeded();
        }
    }

    /// <summary>
    /// Switch is checked before sign-out. The two are exclusive, since one needs the platform
    /// signed in and the other needs it signed out.
    /// </summary>
    bool DetectAndHandleAllReasonUserChange()
    {
        if(DetectAndHandleUserSwitch())
            return true;

        if(DetectAndHandleUserSignOut())
            return true;

        return false;
    }

    /// <summary>
    /// Compares the stored id with the platform's current id while signed in. Example: stored empty
    /// and current "p1" also counts as a switch, so ClientNet is shut down and "p1" becomes the
    /// stored id.
    /// </summary>
    bool DetectAndHandleUserSwitch()
    {
        if(AndroidPlatformServicesController.Instance.IsSignedIn()) // something weird about AndroidPlatformServicesController state m_IsSignedIn.
        {
            string currentUserId = AndroidPlatformServicesController.Instance.CurrentPlayerId();

            Zalvazo.Debug.Log("DetectAndHandleUserSwitch() - lastPlayerId:"+m_userIdAndroidPlatform+" best:"+currentUserId);

            if(m_userIdAndroidPlatform != currentUserId)
            {
                Zalvazo.Debug.Log("DetectAndHandleUserSwitch() - DETECTED USER SWITCH: lastPlayerId:"+m_userIdAndroidPlatform+" current:"+currentUserId);

                Zalvazo.Debug.Log("DetectAndHandleUserSwitch() - processing user switch - detected difference between "+m_userIdAndroidPlatform+" and "+currentUserId);
                // Network shutdown comes before the id update, and both happen only on a mismatch.
                ClientNet.Shutdown();
                m_userIdAndroidPlatform = currentUserId;

                return true;
            }
        }
        return false;
    }
   
    /// <summary>
    /// Sign-out means the platform reports not signed in while an id is still stored. Clearing the
    /// id makes this fire once per sign-out.
    /// </summary>
    bool DetectAndHandleUserSignOut()
    {
        if(!AndroidPlatformServicesController.Instance.IsSignedIn() && !string.IsNullOrEmpty(m_userIdAndroidPlatform))
        {
            Zalvazo.Debug.Log("DetectAndHandleUserSignOut() - USER SIGNED OUT");
            Zalvazo.Debug.Log("DetectAndHandleUserSignOut() - processing signout: disconnect");
            ClientNet.Shutdown();
            m_userIdAndroidPlatform = string.Empty;

            // Cancel forced reauthentication, if any:
            mForceReauthenicateOnResume = false;
            mSkipPlatformAuthOnceAfterSignOut = true; // just the very next attempt to Authenticate 

            // The disconnect handling runs from a coroutine a frame later, while this method
            // reports true immediately.
            StartCoroutine(DelayedHandleDisconnect());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Key presence is the flag. SetUserCanceledPreviousSignInFlag writes it and
    /// ResetUserCanceledPreviousSignInFlag deletes it, each saving PlayerPrefs at once so the state
    /// survives restarts.
    /// </summary>
    public bool UserCanceledPreviousSignIn()
    {
        return PlayerPrefs.HasKey(USER_CANCELED_PREVIOUS_AUTOMATIC_SIGNIN_KEY);
    }

    public void SetUserCanceledPreviousSignInFlag()
    {
        PlayerPrefs.SetInt(USER_CANCELED_PREVIOUS_AUTOMATIC_SIGNIN_KEY, 0);
        PlayerPrefs.Save();
    }

    public void ResetUserCanceledPreviousSignInFlag()
    {
        PlayerPrefs.DeleteKey(USER_CANCELED_PREVIOUS_AUTOMATIC_SIGNIN_KEY);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Coroutine started only by DetectAndHandleUserSignOut.
    /// </summary>
    IEnumerator DelayedHandleDisconnect()
    {
        // need to wait one frame to show Loading Screen, otherwise GUI seems to be too far behind:
        yield return new WaitForEndOfFrame();
        Zalvazo.Debug.Log("Sign out detected");

        LoadingScreen.HandleDisconnect(0);
    }

    /// <summary>
    /// Arms the user-change check one interval ahead; FixedUpdate runs it.
    /// </summary>
    private void ScheduleUserAuthCheck()
    {
        mTimeToCheckUserChange = Time.realtimeSinceStartup + UserChangeCheckIntervalMS;
    }

    private void DisableUserChangeCheck()
    {
        mTimeToCheckUserChange = 0f; 
    }

    /// <summary>
    /// A scheduled deadline is realtime plus 1, so it is never zero and cannot be mistaken for the
    /// sentinel.
    /// </summary>
    private bool UserChangeCheckDisabled()
    {
        return mTimeToCheckUserChange == 0f;
    }

    /// <summary>
    /// Polls the deadline each fixed step. The check is cleared before running, so it happens once
    /// per schedule. If no user change is found and the platform is not signed in, a forced
    /// reauthentication may start.
    /// </summary>
    private void FixedUpdate()
    {
        if(UserChangeCheckDisabled())
        {
            // do nothing
        }
        else if(mTimeToCheckUserChange <= Time.realtimeSinceStartup)
        {
            DisableUserChangeCheck();
            if(DetectAndHandleAllReasonUserChange())
            {
                // do nothing
            }
            else if(!GC_IsUserAuthenticated())
            {
                ForceReauthenticationIfNeeded();
            }
        }
    }

    /// <summary>
    /// Reauthenticates only when the force flag is armed, no sign-in is in flight and no prevention
    /// reason is set. The prevention reason is cleared on every call, whichever branch ran, so
    /// PreventGoogleReauthOnceOnNextAppResume blocks one attempt at most.
    /// </summary>
    void ForceReauthenticationIfNeeded()
    {
        if(!mForceReauthenicateOnResume)
        {
            Zalvazo.Debug.Log("ForceReauthenticationIfNeeded() - skipped because mForceReauthenicateOnResume not set");
        }
        else if(mSigningIn)
        {
            Zalvazo.Debug.Log("ForceReauthenticationIfNeeded() - skipped because mSigningIn already set");
        }
        else if(NeedToPreventReauthOnAppResume())
        {
            Zalvazo.Debug.Log("ForceReauthenticationIfNeeded() - skipped because mReauthPreventionReason:"+ReauthPreventionReason());
        }
        else
        {
            Zalvazo.Debug.Log("ForceReauthenticationIfNeeded() - launching forced reauthenticate once");
            ReauthenticateAndroidPlatformServices();
        }

        CancelPreventionReauth();
    }

    // User check is only currently supported by Google Play Services on Android -- it doesn't work with PLS:
    void OnAppicationPauseAndroid(bool pause)
    {
        Zalvazo.Debug.Log("OnAppicationPauseAndroid()  pause:"+pause);
        // Only a resume schedules the check, and only when the cancel flag is absent.
        if(!pause)
            if(!UserCanceledPreviousSignIn()) //don't redisplay authentication window if user canceled it already
                ScheduleUserAuthCheck();
    }

    /// <summary>
    /// Loads friends and achievements only when the platform is signed in; otherwise it just logs.
    /// </summary>
    public void GP_LoadGooglePlayServicesUser( )
    {
        if ( GC_IsUserAuthenticated() )
        {
            Zalvazo.Debug.Log("GP_LoadGooglePlayServicesUser()");
            GC_LoadFriends();
            GC_LoadAchievements();
        }
        else
        {
            Zalvazo.Debug.Log("GP_LoadGooglePlayServicesUser() - not authorized");
        }
    }


    /// <summary>
    /// Fetches the current Android activity from Unity's player class. The class handle is
    /// disposed, while the returned activity object belongs to the caller.
    /// </summary>
    static AndroidJavaObject GetActivity()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    // this method is available on all devices, childApp or not
    // - don't worry the implementation caches the value:
    public static bool isDeviceAmazon()
    {
        if (s_IsDeviceAmazon!=null)
            return (bool)s_IsDeviceAmazon;

        using (AndroidJavaObject activity = GetActivity())
        {
            // Calls a static Java method of the activity object's class with no arguments; the
            // activity is disposed by the using block after the answer is cached.
            s_IsDeviceAmazon=activity.CallStatic<bool>("isDeviceAmazon", new object[0]);

        }
        return (bool)s_IsDeviceAmazon;
    }


    /// <summary>
    /// Null means no prevention; any non-null string blocks the next forced reauthentication.
    /// </summary>
    string mReauthPreventionReason;
    public void PreventGoogleReauthOnceOnNextAppResume(string reason)
    {
        mReauthPreventionReason=reason;
    }
    bool NeedToPreventReauthOnAppResume()
    {
        return mReauthPreventionReason!=null;
    }
    void CancelPreventionReauth()
    {
        mReauthPreventionReason=null;
    }

    string ReauthPreventionReason()                             
    {
        return mReauthPreventionReason!=null?mReauthPreventionReason:"unknown reason";
    }

    #region Facebook Implementation
    
    /// <summary>
    /// True only when the Facebook system switch is enabled and the bridge reports an open session.
    /// </summary>
    public bool FacebookAuthenticated
    {
        get { return DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK) && facebookAndroid.isSessionOpen; }
    }

    public string FacebookId
    {
        get { return m_facebookId; }
    }

    /// <summary>
    /// Facebook id linked to the server; set by FacebookCallback and cleared by FacebookLogout.
    /// </summary>
    private string m_facebookId = string.Empty;

    public class FacebookFriend
    {
        public string name;
        public string id;
        public bool installed;
    }

    /// <summary>
    /// Friends keyed by Facebook id; filled by HandleFacebookFriendsRetrieved and emptied only by
    /// HandleFacebookLoggedOut.
    /// </summary>
    private readonly Dictionary<string, FacebookFriend> m_facebookFriends = new Dictionary<string, FacebookFriend>();
    public Dictionary<string, FacebookFriend> FacebookFriends
    {
        get { return m_facebookFriends; }
    }


    
    public bool HasFacebookFriends
    {
        get { return DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK) && m_facebookFriends.Count > 0;  }
    }

    public void TrySilentFacebookLogin()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;
        facebookAndroid.trySilentlogin();
    }
    
    /// <summary>
    /// Shows a Yes/No legal dialog first. Yes runs FacebookLogin, and No raises
    /// OnFacebookLoggedOut, so listeners treat the refusal like a logout.
    /// </summary>
    public void FacebookButtonLogin()
    {
        Action OnFacebookContinue = () =>
        {
            FacebookLogin();
        };
        Action OnFacebookCancel = () =>
        {
            if (OnFacebookLoggedOut != null)
                OnFacebookLoggedOut();
        };

        //Show Facebook legal and continue
        DialogWindow.ShowModal(StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"],
            StringTables.Ui["FACEBOOK_LEGAL_TEXT"],
            new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], OnFacebookContinue),
            new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_NO"], OnFacebookCancel),
            false);
    }

    public Action<bool> OnFacebookLogin;
    public Action OnFacebookLoggedOut;
    public Action OnFacebookFriendsRetrieved;
    public Action OnFacbookFriendsFailed;
    /// <summary>
    /// Blocks overlapping friends requests; cleared by either friends result handler.
    /// </summary>
    private bool m_waitingOnFacebookFriends = false;
    /// <summary>
    /// Set only on Android before starting login, and cleared by FacebookCallback, by a login
    /// response with no pending callback, or by HandleFacebookLoggedOut.
    /// </summary>
    private bool m_watingOnFacebookLogin = false;
    /// <summary>
    /// One-shot result target: set to FacebookCallback before a login or logout, and nulled by the
    /// first login result handler that uses it.
    /// </summary>
    private Action<bool, string> m_facebookCallback;

    /// <summary>
    /// Returns at once while a login is pending or the switch is off. On Android it marks the login
    /// pending and starts the bridge login, whose result comes back through
    /// HandleFacebookLoginResponse or HandleFacebookLoginFailed.
    /// </summary>
    public void FacebookLogin()
    {
        Zalvazo.Debug.Log("FACEBOOK LOGIN");
        if (m_watingOnFacebookLogin || !DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;
        m_facebookCallback = FacebookCallback;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            m_watingOnFacebookLogin = true;
            facebookAndroid.startLogin();
        }
        else
        {
            Debug.LogWarning("Facebook unimplemented on this device!");
        }
    }

    /// <summary>
    /// Skipped while a login is pending. The bridge logout runs only on Android with an open
    /// session, but the server unlink below depends only on a stored id, so it runs on any
    /// platform.
    /// </summary>
    public void FacebookLogout()
    {
        if (m_watingOnFacebookLogin || !DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;
        m_facebookCallback = FacebookCallback;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (FacebookAuthenticated)
            {
                facebookAndroid.startLogout();
            }
        }
        else
        {
            Debug.LogWarning("Facebook unimplemented on this device!");
        }

        // Tells the server to unlink the id, then forgets it locally and in PlayerPrefs so that
        // the next login links again.
        if (m_facebookId != null && !string.IsNullOrEmpty(m_facebookId))
        {
            UnlinkFacebookAccount unlinkAccount = new UnlinkFacebookAccount();
            unlinkAccount.facebook_id = m_facebookId;
            ClientNet.SendMessageToUEP(MessageType.MsgType_UnlinkFacebookAccount, unlinkAccount);

            PlayerPrefs.DeleteKey("FACEBOOK_ID_KEY");
            PlayerPrefs.Save();
            m_facebookId = string.Empty;
        }
    }

    public void FacebookLoadFriends()
    {
        if (m_waitingOnFacebookFriends || !DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;
        m_waitingOnFacebookFriends = true;
        facebookAndroid.loadFriends();
    }

    public void InviteFacebookFriends(string message)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;

        // The bridge takes its arguments as a string array; here the single element is the invite
        // message.
        string[] args = {message};
        facebookAndroid.inviteFriends(args);
    }

    /// <summary>
    /// Login result: telemetry is logged for both outcomes. On success the id goes to the server
    /// only if it differs from the one saved in PlayerPrefs. For example, saved "A" and new "A"
    /// sends nothing, while saved "A" and new "B" links "B" and saves it. OnFacebookLogin is raised
    /// either way.
    /// </summary>
    public void FacebookCallback(bool succeeded, string facebookId)
    {
        TelemetryManager.LogFacebookLogin(succeeded);

        Zalvazo.Debug.Log("m_watingOnFacebookLogin = false; FacebookCallback");
        m_watingOnFacebookLogin = false;
        if (succeeded)
        {
            Zalvazo.Debug.Log(String.Format("Facebook ID: {0}", facebookId));
            //store the facebookId to the playerprefs

            string savedFacebookId = PlayerPrefs.GetString("FACEBOOK_ID_KEY");
            if (string.IsNullOrEmpty(savedFacebookId) || savedFacebookId != facebookId)
            {
                LinkFacebookAccount linkAccount = new LinkFacebookAccount();
                linkAccount.facebook_id = facebookId;
                ClientNet.SendMessageToUEP(MessageType.MsgType_LinkFacebookAccount, linkAccount);

                PlayerPrefs.SetString("FACEBOOK_ID_KEY", facebookId);
                PlayerPrefs.Save();
            }

            m_facebookId = facebookId;
        }
        else
        {
            Zalvazo.Debug.LogWarning("Facebook login was unsuccessful.");
        }
        if (OnFacebookLogin != null)
            OnFacebookLogin(succeeded);
    }

    /// <summary>
    /// With a pending callback, the failure is reported through it as (false, null) and the
    /// callback is dropped; with none, the failure is handled as a logout.
    /// </summary>
    public void HandleFacebookLoginFailed(string errorStr)
    {
        if (m_facebookCallback != null)
        {
            Debug.LogWarning("Facebook login failed with error: " + errorStr);
            m_facebookCallback(false, null);
            m_facebookCallback = null;
        }
        else
        {
            HandleFacebookLoggedOut("");
        }
    }

    /// <summary>
    /// Without a pending callback, the response only clears the login-pending flag, and the id is
    /// not stored.
    /// </summary>
    public void HandleFacebookLoginResponse(string facebookId)
    {
        if (m_facebookCallback != null)
        {
            m_facebookCallback(true, facebookId);
            m_facebookCallback = null;
        }
        else
        {
            m_watingOnFacebookLogin = false;
        }
    }

    /// <summary>
    /// Clears the pending-login flag and the friend dictionary before notifying listeners; the
    /// argument is not read.
    /// </summary>
    public void HandleFacebookLoggedOut(string unused)
    {
        Zalvazo.Debug.Log("FACEBOOK DISCONNECT");
        m_watingOnFacebookLogin = false;
        m_facebookFriends.Clear();
        if (OnFacebookLoggedOut != null)
            OnFacebookLoggedOut();
    }

    /// <summary>
    /// Shape for JSON deserialization: a top-level "data" array of friend objects with name, id and
    /// installed fields.
    /// </summary>
    private class FacebookFriendResponse
    {
        public readonly List<FacebookFriend> data = new List<FacebookFriend> (); 
    }
    /// <summary>
    /// Only friends with installed set are added. Entries are keyed by id, so a repeated id
    /// overwrites the earlier one, and earlier results stay because the dictionary is not cleared
    /// here.
    /// </summary>
    public void HandleFacebookFriendsRetrieved(string jsonData)
    {
        m_waitingOnFacebookFriends = false;
        FacebookFriendResponse response = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookFriendResponse>(jsonData);
        foreach (var fb in response.data)
        {
            if (fb.installed)
                m_facebookFriends[fb.id] = fb;
        }
        if (OnFacebookFriendsRetrieved != null)
            OnFacebookFriendsRetrieved();
    }

    public void HandleFacebookFriendsFailed()
    {
        m_waitingOnFacebookFriends = false;
        if (OnFacbookFriendsFailed != null)
            OnFacbookFriendsFailed();
    }

    /// <summary>
    /// Posts on every even level above zero: 2, 4 and 6 post, while 0 and odd levels such as 5 do
    /// not.
    /// </summary>
    public static void OnPlayerLevelUpdated(uint newLevel)
    {
        if (newLevel != 0 && newLevel % 2 == 0)
        {
            FBPostLevelReached(newLevel);
        }
    }

    /// <summary>
    /// Posts only for a successful creation, using the guild name from GameManager.GuildData rather
    /// than from the response.
    /// </summary>
    public static void OnGuildCreated(CreateGuildResponse msg)
    {
        if (msg.status == CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY)
        {
        FBPostCreatedGuild(GameManager.GuildData.guildName);
        }
    }

    public static void FBPostLevelReached(uint level)
    {
        string description = string.Format(StringTables.Notification["FB_LEVEL_REACHED"], level);
        ShareOnFacebook("facebook_player_levelup.png", description);
    }

    public static void FBPostDungeonHeartLevelReached(int level)
    {
        string description = string.Format(StringTables.Notification["FB_DUNGEON_HEART_LEVEL"], level);
        ShareOnFacebook("facebook_room_dungeonheart.png", description);
    }

    public static void FBPostCreatedGuild(string guildName)
    {
        string description = string.Format(StringTables.Notification["FB_CREATED_GUILD"], guildName);
        ShareOnFacebook("facebook_guild.png", description);
    }

    public static void FBPostJoinedGuild(string guildName)
    {
        string description = string.Format(StringTables.Notification["FB_JOINED_GUILD"], guildName);
        ShareOnFacebook("facebook_guild.png", description);
    }

    /// <summary>
    /// Matching is case-insensitive via ToUpper, and the keeper and any unrecognised type share the
    /// keeper picture. The display name is looked up under CREATURE_ plus the upper-cased type.
    /// </summary>
    public static void FBPostPurchasedImmortal(string creatureType)
    {
        string pictureFileName = string.Empty;

        switch (creatureType.ToUpper())
        {
            case ("IMMORTAL_IMP"):
                pictureFileName = "facebook_immortal_doomimp.png";
                break;
            case ("IMMORTAL_DRAGON"):
                pictureFileName = "facebook_immortal_dragon.png";
                break;
            case ("IMMORTAL_KEEPER"):
                pictureFileName = "facebook_immortal_keeper.png";
                break;
            default:
                pictureFileName = "facebook_immortal_keeper.png";
                break;

        }

        string creatureName = StringTables.Creature.GetValue("CREATURE_"+creatureType.ToUpper());
        string description = string.Format(StringTables.Notification["FB_PURCHASED_IMMORTAL"], creatureName);
        ShareOnFacebook(pictureFileName, description);
    }

    /// <summary>
    /// Static, so callers need no instance. It checks the Facebook switch, logs telemetry, and
    /// builds the picture URL as the manifest's icon base plus the file name. It then passes link,
    /// picture, title, caption and description, in that order, to the singleton's bridge.
    /// </summary>
    public static void ShareOnFacebook(string pictureFileName, string description)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK))
            return;

        TelemetryManager.LogFacebookPublish(description);

        string linkBackUrl = LoginController.CompletedManifest.facebookPostLinkBackUrl;
        string pictureUrl = LoginController.CompletedManifest.facebookPostIconBaseUrl + pictureFileName;
        string message = StringTables.Notification["FB_TITLE"];
        string caption = StringTables.Notification["FB_CAPTION"];
        string[] args = { linkBackUrl, pictureUrl, message, caption, description };
        MonoSingleton<SocialController>.Instance.facebookAndroid.publishStory(args);
    }

    public void HandleFacebookShareStory(string errorStr)
    {
    }

    #endregion

    #region Google Play Services
    public string GameCenterID { get { return m_gameCenterUserId; } }
    private string m_gameCenterUserId = string.Empty;
    /// <summary>
    /// Caller's callback for GameCenterLogin; called once and then cleared.
    /// </summary>
    private Action<bool> m_gameCenterCallback;
    
    public string GameCenterUsername { get { return m_gameCenterUsername; } }
    private string m_gameCenterUsername = string.Empty;
    
    private List<DkUserProfile> m_filteredPlatformFriends = new List<DkUserProfile>();
    public List<DkUserProfile> PlatformFriends { get { return m_filteredPlatformFriends;} }
    /// <summary>
    /// False whenever the platform is not signed in, even if a previously loaded list is non-empty.
    /// </summary>
    public bool GC_HasFriends { get { return GC_IsUserAuthenticated() && m_filteredPlatformFriends.Count > 0; } }
    
    /// <summary>
    /// Achievement cache filled by GC_LoadAchievements; null until the first load and after a
    /// reset. Completion checks and progress additions read it.
    /// </summary>
    private UnityEngine.SocialPlatforms.IAchievement[] m_gameCenterAchievements;
    /// <summary>
    /// After the first GC_LoadGameCenterUser call, an id mismatch there is treated as an account
    /// change instead of a first load.
    /// </summary>
    private bool m_loadedGameCenterOnce;

    public string LeaderBoardId { get { return NimbleController.GetBundleId() + ".I"; } }

    /// <summary>
    /// Used for first time login
    /// </summary>
    public void GameCenterLogin(Action<bool> callback)
    {
        Zalvazo.Debug.Log("GameCenterLogin() first time");
        m_gameCenterCallback = callback;
       // The result goes to GC_ProcessStartupAuthentication.
       UnityEngine.Social.localUser.Authenticate(GC_ProcessStartupAuthentication);
    }

    /// <summary>
    /// Used for calling when user is already logged in to set who's logged in
    /// </summary>
    public void GameCenterReAuthenticate()
    {
        Zalvazo.Debug.Log("GameCenterReAuthenticate()");
       UnityEngine.Social.localUser.Authenticate(SocialController.Instance.GC_ProcessTaskSwitchAuthentication);
    }

    public void OpenGameCenterApp()
    {
        Application.OpenURL("gamecenter:");
    }

    /// <summary>
    /// Unity calls this on pause and resume; everything is forwarded to the Android handler.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        Zalvazo.Debug.Log("OnApplicationPause");
        OnAppicationPauseAndroid(pause);
    }

    /// <summary>
    /// Unlike the Android startup handler, this one clears its callback after calling it, so each
    /// GameCenterLogin reports once.
    /// </summary>
    private void GC_ProcessStartupAuthentication( bool success )
    {
        Zalvazo.Debug.Log("GC_ProcessAuthentication");
        if (success)
        {
            Zalvazo.Debug.Log("GameCenter login success");
            GC_LoadGameCenterUser();
        }
        else
        {
            Zalvazo.Debug.Log("GameCenter login failed");
        }
        
        if (m_gameCenterCallback != null)
        {
            m_gameCenterCallback(success);
            m_gameCenterCallback = null;
        }
    }

    /// <summary>
    /// An id mismatch shuts down ClientNet, adopts the new id and name, and returns without
    /// loading; this includes the first time, when the stored id is empty. Only an unchanged id
    /// with success reloads the user.
    /// </summary>
    void GC_ProcessTaskSwitchAuthentication( bool success )
    {
        Zalvazo.Debug.Log("GC_ProcessTaskSwitchAuthentication: fromId: "+m_gameCenterUserId+" toId: "+UnityEngine.Social.localUser.id);

        if(m_gameCenterUserId!= UnityEngine.Social.localUser.id)
        {
            ClientNet.Shutdown();

            m_gameCenterUserId = UnityEngine.Social.localUser.id;
            m_gameCenterUsername = UnityEngine.Social.localUser.userName;

            return; 
        }
            
        if (success)
        {
            Zalvazo.Debug.Log("Got authenticated for game center");
            m_gameCenterUserId = UnityEngine.Social.localUser.id;
            m_gameCenterUsername = UnityEngine.Social.localUser.userName;
            GC_LoadGameCenterUser();
        }
        else
        {
            Zalvazo.Debug.Log("Didn't get authenticated for game center.");
        }
    }
    
    /// <summary>
    /// Sign-in is tested through GC_IsUserAuthenticated, while ids come from Social.localUser. The
    /// first call always loads friends and achievements; later calls with a changed id shut down
    /// ClientNet and only record the new user. When not signed in, it clears both id and name.
    /// </summary>
    public void GC_LoadGameCenterUser( )
    {
        if ( GC_IsUserAuthenticated() )
        {
            //detect account change and disable the prop
            if (m_loadedGameCenterOnce && m_gameCenterUserId != UnityEngine.Social.localUser.id)
            {
                if (m_gameCenterUserId != UnityEngine.Social.localUser.id)
                {
                    ClientNet.Shutdown();
                }

                m_gameCenterUserId = UnityEngine.Social.localUser.id;
                m_gameCenterUsername = UnityEngine.Social.localUser.userName;
                return;
            }
            
            m_gameCenterUserId = UnityEngine.Social.localUser.id;
            m_gameCenterUsername = UnityEngine.Social.localUser.userName;
            GC_LoadFriends();
            
            GC_LoadAchievements();
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        }
        else
        {
            m_gameCenterUserId = string.Empty;
            m_gameCenterUsername = string.Empty;
        }
        m_loadedGameCenterOnce = true;
    }
    
    /// <summary>
    /// Reports the Android platform controller's sign-in state, not Social.localUser's.
    /// </summary>
    public bool GC_IsUserAuthenticated()
    {
        return AndroidPlatformServicesController.Instance.IsSignedIn();
    }

    public void GC_ShowAchievementUI()
    {
        if ( GC_IsUserAuthenticated() )
        {
            AndroidPlatformServicesController.Instance.ShowAchievementsUI();
        }
    }

    public void GC_ShowLeaderboardUI()
    {
        if (GC_IsUserAuthenticated())
        {
            TelemetryManager.LogShowSocial("Google", "Leaderboard");
            AndroidPlatformServicesController.Instance.ShowAllLeaderboardsUI();
        }
    }

    /// <summary>
    /// Telemetry is logged before the request. On success the list is rebuilt from the controller's
    /// friends, each wrapped in a DkUserProfile with its score cast to uint; on failure the
    /// previous list is left as it was.
    /// </summary>
    public void GC_LoadFriends()
    {
        TelemetryManager.LogShowSocial("Google", "Friends");
        AndroidPlatformServicesController.Instance.LoadFriends(
            delegate(bool success) 
            { 
                if (success)
                {
                    m_filteredPlatformFriends.Clear();
                    
                    for (int i = 0; i < AndroidPlatformServicesController.Instance.Friends.Count; i++)
                    {
                        var platformFriend = AndroidPlatformServicesController.Instance.Friends[i];
                        DkUserProfile profileWithLevel = new DkUserProfile( (uint) platformFriend.score, platformFriend );
                        m_filteredPlatformFriends.Add( profileWithLevel );
                    }
                    
                    // Comparing rhs with lhs reverses the default order, so ELO values 1200, 900
                    // and 1500 end up as 1500, 1200, 900.
                    if( m_filteredPlatformFriends.Count > 0 )
                    {
                        // Sort the friends high to low by level
                        m_filteredPlatformFriends.Sort( 
                            delegate(DkUserProfile lhs, DkUserProfile rhs) { return rhs.ELO.CompareTo(lhs.ELO); } );  
                    }
                } 
            
            }
        );
    }

    public void GC_InviteFriends(string message)
    {
        TelemetryManager.LogShowSocial("Google", "InviteFriend");
        AndroidPlatformServicesController.Instance.InviteFriends(message);
    }


    /// <summary>
    /// Adds to the cached percentage when the achievement is cached, e.g. 40 plus 10 reports 50;
    /// otherwise the added amount is reported as the total.
    /// </summary>
    public bool GC_AddAchievementProgress(string achievementID, float percentageToAdd)
    {
        UnityEngine.SocialPlatforms.IAchievement achievement = GC_GetAchievement(achievementID);
        if (achievement != null)
        {
            return GC_ReportAchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd);
        }
        
        return GC_ReportAchievementProgress(achievementID, percentageToAdd);
    }
    
    /// <summary>
    /// Not signed in returns false, and an achievement already complete in the cache returns true
    /// without sending. Otherwise the result is the value of success when ReportProgress returns,
    /// so it is true only if the callback ran before that. A successful report also reloads the
    /// cache.
    /// </summary>
    public bool GC_ReportAchievementProgress(string achievementID, float progressCompleted)
    {
        if ( GC_IsUserAuthenticated() )
        {
            if (!GC_IsAchievementComplete(achievementID))
            {
                bool success = false;
                AndroidPlatformServicesController.Instance.ReportProgress(achievementID, progressCompleted, 
                    ((bool result) => 
                     {
                        if (result)
                        {
                            success = true;
                            GC_LoadAchievements();
                            
                            Debug.Log("Achievement_Successfully reported progress");
                        }    
                        else
                        {
                            success = false;
                            
                            Debug.Log("Achievement_Failed to report progress");
                        }
                    }));

                // Keeping synchronous with async interface methods
                // using a bool to return the initial "attempt sent"
                return success;
            }
            return true;
        }
        
        Debug.Log("ERROR: GameCenter user not authenticated");
        return false;
    }

    /// <summary>
    /// Reset goes through Unity's Game Center platform; on success the handler drops the cache and
    /// reloads it.
    /// </summary>
    public void GC_ResetAchievements()
    {
        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(GC_ResetAchievementsHandler);
    }

    private void GC_LoadAchievements()
    {
        AndroidPlatformServicesController.Instance.LoadAchievements(GC_ProcessLoadedAchievements);
    }

    /// <summary>
    /// Replaces the whole cache with the loaded array.
    /// </summary>
    private void GC_ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        m_gameCenterAchievements = achievements;
    }
    
    /// <summary>
    /// Linear search of the cache; an unloaded cache or an unknown id counts as not complete.
    /// </summary>
    private bool GC_IsAchievementComplete( string achievementID )
    {
        if (m_gameCenterAchievements != null)
        {
            foreach (var achievement in m_gameCenterAchievements) 
            {
                if (achievement.id == achievementID && achievement.completed)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    private UnityEngine.SocialPlatforms.IAchievement GC_GetAchievement(string achievementID)
    {
        if (m_gameCenterAchievements != null)
        {
            foreach (var achievement in m_gameCenterAchievements) 
            {
                if (achievement.id == achievementID)
                {
                    return achievement;
                }
            }
        }
        return null;
    }
    
    private void GC_ResetAchievementsHandler( bool status )
    {
        if (status)
        {
            if (m_gameCenterAchievements != null)
            {
                m_gameCenterAchievements = null;
            }
            
            GC_LoadAchievements();
        }
    }

    /// <summary>
    /// Progress defaults to 100, i.e. full completion, and the report's result is ignored.
    /// </summary>
    public void AwardPlatformAchievement(string key, float progress = 100)
    {
        Zalvazo.Debug.Log("AWARD ACHIEVEMENT: " + key + " " + progress);
        GC_ReportAchievementProgress(key, progress);
    }
    public enum REGION {NA, ROW}

    /// <summary>
    /// Case-sensitive suffix test: a bundle id ending in "_row" gives ROW, and anything else gives
    /// NA.
    /// </summary>
    public static REGION GetRegion()
    {
        var nimbleBundleId = NimbleController.GetBundleId();
        return nimbleBundleId.EndsWith("_row") ? REGION.ROW : REGION.NA;
    }

    /// <summary>
    /// Null rank data gives null. Amazon devices use the gamecircle id; others use the Google Play
    /// id for the region, or null if that block is missing.
    /// </summary>
    public string GetPlatformDependentAchievementID(AchievementsData.Rank rankData)
    {
        string achievementId = null;

        if (rankData != null)
        {
            if (isDeviceAmazon())
            {
                achievementId = rankData.gamecircle;
            }
            else
            {
                achievementId = rankData.googleplayservices != null
                    ? (GetRegion() == REGION.NA ? rankData.googleplayservices.na : rankData.googleplayservices.row)
                    : null;
            }
        }
        return achievementId;
    }

    /// <summary>
    /// Empty or null ids are skipped, so ranks without a platform achievement are ignored.
    /// </summary>
    public void AwardPlatformAchievementByRank(AchievementsData.Rank rankData, float progress = 100)
    {
        string achievementId = GetPlatformDependentAchievementID(rankData);
        if (!string.IsNullOrEmpty(achievementId))
        {
            AwardPlatformAchievement(achievementId, progress);
        }
    }

    /// <summary>
    /// For a record at rank r, ranks 0 to r-1 are each awarded at full progress, e.g. rank 3 awards
    /// indices 0, 1 and 2, and rank 0 awards nothing.
    /// </summary>
    public void UpdatePlatformAchievements()
    {
        if (GameManager.CurrentPlayer == null)
        {
            return;            
        }

        foreach (var achievementRecord in GameManager.CurrentPlayer.achievements)
        {
            var key = achievementRecord.key;

            // Both rank and i are uint in this declaration, and rank is read once before the loop.
            for (uint rank = achievementRecord.rank, i = 0; i < rank; i++)
            {
                var achievementRank = GameManager.CoreData.Achievements.GetAchievementRank(key, i);
                AwardPlatformAchievementByRank(achievementRank);
            }
        }
    }
    /// <summary>
    /// Reports proportional progress toward the top rank instead of awarding each reached rank, and
    /// only for keys whose top rank has a platform id.
    /// </summary>
    public void AmazonUpdatePlatformAchievements()
    {
        if (GameManager.CurrentPlayer == null)
        {
            return;            
        }


        foreach (var achievementRecord in GameManager.CurrentPlayer.achievements)
        {
            var key = achievementRecord.key;
            if(IsPlatformAchievement(key))
            {
                AmazonCalculateProgressAndUpdateAchievement(key, (uint) achievementRecord.value);
            }
        }
    }

    public void ClientNet_OnPlayerReceived(PlayerData player)
    {
        if(!SocialController.Instance.GC_IsUserAuthenticated())
            return;

    }

    /// <summary>
    /// Judged by the top rank only; a key with no achievement data yields a null rank and so false.
    /// </summary>
    public bool IsPlatformAchievement(string key)
    {
        AchievementsData.Rank maxRank = GetMaxAchievementRankByKey(key);
        string achievementId = GetPlatformDependentAchievementID(maxRank);
        return !string.IsNullOrEmpty(achievementId);
    }

    /// <summary>
    /// Progress is the value over the top rank's value, in percent: 30 of 120 gives 25. With a top
    /// value of zero, the float division yields infinity, or NaN when the value is also zero.
    /// </summary>
    public void AmazonCalculateProgressAndUpdateAchievement(string key, uint newValue)
    {
        AchievementsData.Rank maxRank = GetMaxAchievementRankByKey(key);
        if (maxRank != null)
        {
            uint max = maxRank.value;
            float progress = ((float) newValue / (float) max) * 100f;

            AwardPlatformAchievementByRank(maxRank, progress);
        }
    }

    /// <summary>
    /// The top rank is the last index, ranks.Count - 1, e.g. four ranks give index 3; unknown keys
    /// give null.
    /// </summary>
    public AchievementsData.Rank GetMaxAchievementRankByKey(string key)
    {
        var achievement = GameManager.CoreData.Achievements.GetAchievement(key);
        if (achievement != null)
        {
            return GameManager.CoreData.Achievements.GetAchievementRank(key,  (uint)(achievement.ranks.Count - 1));
        }

        return null;
    }
    #endregion

}
