/*
 * Drives the client connection from one persistent object. Each frame Update pumps ClientNet. Once
 * the encrypted server link is up, Update drops the link after 300 idle seconds or after 10
 * seconds without a pong, and otherwise pings every 5 seconds. Before that, it abandons a login
 * after 30 seconds. DoAuth fetches the manifest and tries its servers in turn.
 */
using UnityEngine;
using System.Collections;
using System;
using dkprotocol;

public class NetworkController : MonoSingleton<NetworkController>
{
    private static float s_SecondsBetweenPings = 5f;
    private static float s_PongTimeout = 10f;
    private static float s_LoginTimeout = 30f;
    private static float s_SocialLoginTimeout = 4f;

	private bool m_sentPing = false;
    private System.DateTime m_nextPing = DateTime.MinValue;
    /// <summary>
    /// Holds when the last ping was sent or when the login wait began; both timeouts measure from
    /// it.
    /// </summary>
    private System.DateTime m_lastPing = DateTime.MaxValue;

    /// <summary>
    /// Reset by InitIdleTimer; CheckIdleDisconnect treats a time in the future as not idle.
    /// </summary>
    private System.DateTime m_lastActivityTime = DateTime.MaxValue;
    private double m_disconnectOnNoActivityTimeS = 300.0;
    private bool m_idleDisconnect = false;

    private bool m_waitingForUEPConnection = false;
    /// <summary>
    /// Static and starting true, so nothing is reported before a first connection.
    /// </summary>
    private static bool m_notifiedDisconnect = true; 

    private void Awake()
	{
        // Only the object that Instance resolves to survives; any other copy deactivates before
        // hooking events or becoming persistent.
        if (this != NetworkController.Instance)
        {
			gameObject.SetActive(false);
			return;
		}

        DontDestroyOnLoad(this);


        NetworkCleanup.CreateIfNeeded();
        AgeGateCountryData.CreateIfNeeded();

        ClientNet.OnPong += HandlePong;
        InitIdleTimer();
	}
	
	private void OnDestroy()
	{
        if (NetworkController.Instance == this)
        {
			ClientNet.OnPong -= HandlePong;
		}
	}

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // After a resume, the pause length would otherwise count against the pong or login
            // timeout and drop the link at once.
            m_lastPing = System.DateTime.Now;
            LoadingScreen.CanReachInternet();
        }
        else
        {
            PlayerPrefs.Save();
        }
        
    }
  
	// Update is called once per frame
	private void Update()
	{
        if (ClientNet.Connected)
        {
            m_notifiedDisconnect = false;
            ClientNet.Process();
            if (ClientNet.ConnectedToUEP && ClientNet.UEPEncryptDone)
            {
                m_waitingForUEPConnection = false;

                if (CheckIdleDisconnect())
                {
                    m_idleDisconnect = true;
                    ClientNet.Shutdown();
                }
                else
                {
                    if (m_sentPing && (System.DateTime.Now > m_lastPing + TimeSpan.FromSeconds(s_PongTimeout)))
                    {
                        // Clears the pending ping and schedules the next one so a later connection
                        // starts clean.
                        HandlePong();

                        ClientNet.Shutdown();
                        return;
                    }

                    if (!m_sentPing && m_nextPing <= System.DateTime.Now)
                    {
                        SendPing();
                    }
                }
            }
            else if (m_waitingForUEPConnection)
            {
                if (System.DateTime.Now > m_lastPing + TimeSpan.FromSeconds(s_LoginTimeout))
                { 
                    m_waitingForUEPConnection = false;
                    ClientNet.Shutdown();
                    // Cleared together with ForceAutoLogin so the next frame, seeing no
                    // connection, calls GameStateMachine.HandleDisconnect.
                    m_notifiedDisconnect = false;
                    LoadingScreen.ForceAutoLogin = false;
                }
            }
        }
        else
        {
            // While disconnected the ping state is kept reset, so a fresh connection waits 5
            // seconds before its first ping.
            HandlePong();      

            // Notifies once per loss; during a forced auto-login the loss is not reported.
            if (!m_notifiedDisconnect && !LoadingScreen.ForceAutoLogin)
            {
                GameStateMachine.HandleDisconnect();
            }
            m_notifiedDisconnect = true;
            
        }
    }
	
	private void SendPing()
	{
        m_lastPing = System.DateTime.Now;

		m_sentPing = true;
        ClientNet.SendEmptyMessageToUEP(dkprotocol.MessageType.MsgType_PingPong);
    }

    public static void LoginRequestSent()
    {
        NetworkController.Instance.BeginWaitForUEPConnection();
    }

    void BeginWaitForUEPConnection()
    {
        m_lastPing = System.DateTime.Now;
        m_waitingForUEPConnection = true;
    }

    // This method is called when the application is in background.
    public static void BackgroundSendPing()
	{
        if (NetworkController.Instance != null)
	    {
            if (ClientNet.ConnectedToUEP && !ClientNet.Disconnecting && ClientNet.UEPEncryptDone)
            {
                NetworkController.Instance.SendPing();
            }
        }
        
    }

    private void OnApplicationQuit()
    {
        ClientNet.Shutdown();
    }

    private void HandlePong()
	{
		m_sentPing = false;
        m_nextPing = System.DateTime.Now + TimeSpan.FromSeconds(s_SecondsBetweenPings);
	}

    public void DoLogin()
    {
        // Sets a default drop reason before login. If the user cancelled platform sign-in before,
        // authentication starts directly; otherwise it follows platform sign-in, whatever its
        // result.
        LoadingScreen.DropReason = ClientDropped.DropReason.NONE;
        if (SocialController.Instance.UserCanceledPreviousSignIn())
        {
            StartCoroutine(DoAuth());
        }
        else
        {
			SocialController.Instance.AuthenticateAndroidPlatformServices(OnGameCenterResult);
        }
    }

	public void InitIdleTimer()
	{
        m_lastActivityTime = System.DateTime.Now;
		m_idleDisconnect = false;
	}

    public void SetActive()
    {
        if (!ClientNet.Connected)
        {
            return;
        }

        InitIdleTimer();
    }

	public bool IsIdleDisconnect 
	{
		get { return m_idleDisconnect; }
	}

    private void OnGameCenterResult(bool success)
    {
        StartCoroutine(DoAuth());
    }

    IEnumerator SocialLoginTimeout()
    {
        yield return new WaitForSeconds(s_SocialLoginTimeout);
        yield return StartCoroutine(DoAuth());
    }

    private IEnumerator DoAuth()
    {
        if (LoadingScreen.AccountInUseCounter != 0)
        { // Session is not cleared properly after user gets Account In Use notification.
            //  This delay here allows the server to clean up the session and IP.
            yield return new WaitForSeconds(1);
        }
        else
        {
           // Fetches the server manifest; a cache that doesn't match it ends login with
           // HandleDisconnect(0) before any server is tried.
           yield return StartCoroutine(LoginController.GetManifest()); 
           if(!LoginController.DoesCacheMatchManifest())
           {
                LoadingScreen.HandleDisconnect(0); 
                yield break;
           }
        }

		if(!NimbleController.IsNimbleInitalized())
		{
			NimbleController.Instance.CheckAndInitiateSynergyEnvironmentUpdate();
		}

        ClientNet.LoginState state = ClientNet.LoginState.Fail_AuthPlayerPrefs;

        // Need to keep trying to login for on character out of tutorial crash
        int triesRemaining = 4;

        ManifestData manifest = LoginController.CompletedManifest;
        // Starting at a random server spreads clients across the list; later tries walk forward
        // and wrap. With 3 servers and a start of 2, the four tries use servers 2, 0, 1, 2.
        int startServer = 0;
        int numServers = manifest.connectionUrls.Count;

        if (numServers == 0)
        {
            // With no servers, the loop is skipped and the failure reported is
            // Fail_AuthPlayerPrefs.
            triesRemaining = 0;
        }
        else
        {
            System.Random random = new System.Random();
            startServer = random.Next(0, numServers);
        }


        while (triesRemaining > 0)
        {
            ClientNet.LoginAddress = manifest.connectionUrls[startServer];
            state = ClientNet.AuthenticateUsingPlayerPrefs();
            if(state == ClientNet.LoginState.LoginConnected)
            {
                SetActive();
                yield break;
            }
            // Waits 4 seconds after each failed try, including the last, before HandleDisconnect
            // reports the final state.
            yield return new WaitForSeconds(4);
            triesRemaining--;

			++startServer;
			if( startServer == numServers )
				startServer = 0;
        }
        LoadingScreen.HandleDisconnect((int)state);
    }

    private bool CheckIdleDisconnect()
    {
        if (!ClientNet.Connected || System.DateTime.Now < m_lastActivityTime)
        {
            return false;
        }
		
		// With activity at second 0, the link drops at the first check after second 300.
		return ((System.DateTime.Now - m_lastActivityTime).TotalSeconds > m_disconnectOnNoActivityTimeS);
    }
    
    public void StartWaitForCountryCode()
    {
        StartCoroutine(WaitForCountryCode());
    }

    IEnumerator WaitForCountryCode()
    {
        int cnt;
        // Checks up to four times one second apart, so login success is sent within about four
        // seconds whether or not a country code arrived.
        for(cnt =0; cnt < 4; cnt++)
        {
            if (!string.IsNullOrEmpty(AgeGateCountryData.Instance.CountryCode))
            {
                break;
            }
            yield return new WaitForSeconds(1);
        }
        ClientNet.SendLoginStateSuccess();
    }
}
