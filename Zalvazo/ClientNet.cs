/*
 * A static client networking hub that runs a two-stage login and then dispatches server messages.
 * The caller steps through StartLoginConnect, StartLoginEncrypt and StartLoginAuthenticate against
 * the login server. A SUCCESS ClientLoginResult stores the UEP host, port and token and closes the
 * login connection. StartUEPConnect, StartUEPEncrypt and StartUEPAuthenticate then open and
 * authenticate the second connection with that token, while OnLoginStateUpdate reports progress.
 * Process must be called repeatedly: it drains the login connection while one exists, otherwise
 * the UEP one, and routes each message to a handler that deserializes it and raises an event or
 * calls a game controller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zalvazo.TcpNet;
using ProtoBuf.Meta;
using UnityEngine;

internal static class ClientNet
{
    /// <summary>
    /// PlayerPrefs key for the device id of the last successful login. StartLoginConnect checks it
    /// to allow login without a live device id, StartLoginAuthenticate prefers it over the current
    /// id, and the SUCCESS branch of HandleLoginMessage writes it.
    /// </summary>
    private const string s_CACHED_DEVICE_ID_KEY = "cached_device_id";
    /// <summary>
    /// PlayerPrefs key where GetPlatformLoginId saves the last non-empty platform id, so a later
    /// login can still use it when the social controller has none.
    /// </summary>
    private const string s_CACHED_PLATFORM_LOGIN_ID_KEY = "clientnet_platform_login_id";
    
    /// <summary>
    /// Chooses how SendMessage encodes a payload. With Gzip the whole serialized object is
    /// compressed as one buffer before it is written into the outgoing message; with None it is
    /// serialized straight into the message stream.
    /// </summary>
    public enum Compression
    {
        None,
        Gzip,
    }
    /// <summary>
    /// Values passed to OnLoginStateUpdate and returned by StartLoginConnect. The first six follow
    /// the handshake order: login connect, encrypt, authenticate, then UEP connect and encrypt.
    /// Success is raised only by SendLoginStateSuccess. The Fail_ values come from
    /// StartLoginConnect's own checks or from the mapping of server login results in
    /// HandleLoginMessage.
    /// </summary>
    public enum LoginState
    {
        None,
        LoginConnected,
        LoginEncrypted,
        LoginAuthenticated,
        UEPConnected,
        UEPEncrypted,
        Success,
        Fail_Auth,
        Fail_NoUEP,
        Fail_MaxPopulation,
        Fail_NoLAS,
        Fail_LASQueueFull,
        Fail_StubConnectionAlreadyExists,
        Fail_Version,
        Fail_InMatch,
        Fail_AuthPlayerPrefs,
        Fail_Unknown,
        Fail_NimbleNotInitialized,
        Fail_NimbleFailedNoDeviceId,
        Fail_NimbleGeneralFailure,
    }

    /// <summary>
    /// Port used for every login connection. The UEP port is not fixed; it arrives in the login
    /// result.
    /// </summary>
    private static int s_DEFAULT_LOGIN_PORT = 9333;

    // Services
    private static NetService m_loginNetService;
    /// <summary>
    /// Second connection, created by ConnectToUEP. Process sets it to null after a lost-connection
    /// flag, and Shutdown also clears it. ConnectedToUEP reports whether it exists.
    /// </summary>
    private static NetService m_uepNetService;

    // Login Stuffs
    private static string m_loginAddress;
    /// <summary>
    /// These three values are filled only by a SUCCESS login result. StartUEPConnect and
    /// StartUEPAuthenticate read them, so those calls must come after that result has been
    /// processed.
    /// </summary>
    private static string m_uepAddress;
    private static uint m_uepPort;
    private static ulong m_uepToken;

    // Shared
    private static string m_versionString;
    /// <summary>
    /// Set by HandleUEPDisconnect when the UEP connection reports it was lost. Process clears it at
    /// the end of its next call and then shuts down and drops the UEP service, so the teardown
    /// happens there rather than inside the event handler.
    /// </summary>
    private static bool m_disconnectUepAfterNextProcess = false;

    /// <summary>
    /// Every event below is raised synchronously from inside Process while it dispatches a message,
    /// so handlers run on the caller's thread during that call.
    /// </summary>
    public static event Action<LoginState> OnLoginStateUpdate;
    /// <summary>
    /// Besides the parsed response, handlers get the raw bytes that followed the header. These are
    /// still gzip-compressed if the server compressed them.
    /// </summary>
    public static event Action<dkprotocol.FullDataSetResponse, byte[]> OnFullDataResponse;
    public delegate void OnOverrideDataResponseHandler(dkprotocol.OverrideDataSetResponse response);
    public static event OnOverrideDataResponseHandler OnOverrideDataReceived;
    public delegate void OnSpenderConversionOfferHandler(dkprotocol.ShowSpenderConversionOffer message);
    public static event OnSpenderConversionOfferHandler OnSpenderConversionOfferReceived;
    public delegate void OnPlayerReceivedHandler(PlayerData player);
    public static event OnPlayerReceivedHandler OnPlayerReceived;
    public delegate void OnSyncClockReceivedHandler(long clock);
    public static event OnSyncClockReceivedHandler OnSyncClockReceived;
    public static event Action OnPong;
    public delegate void OnNameDungeonResponseReceivedHandler(ServerErrorType error, string newName);
    public static event OnNameDungeonResponseReceivedHandler OnNameDungeonResponseReceived;
    public delegate void OnDefenseRaidReceivedHandler(PVEDefenseRaidData raidData);
    public static event OnDefenseRaidReceivedHandler OnDefenseRaidReceived;
    /// <summary>
    /// accountId and suspensionEndTime arrive as 0 when the server leaves those fields out.
    /// </summary>
    public delegate void OnClientDroppedReceivedHandler(dkprotocol.ClientDropped.DropReason dropReason, ulong accountId, long suspensionEndTime);
    public static event OnClientDroppedReceivedHandler OnClientDroppedReceived;
    /// <summary>
    /// Raised once for each updated boost entry in a response. A response with no entries raises
    /// nothing, and the granted, id and cooldown arguments repeat across the calls.
    /// </summary>
    public delegate void OnPurchaseBoostResponseReceivedHandler(bool granted, uint id, ulong endTime, long coolDown);
    public static event OnPurchaseBoostResponseReceivedHandler OnPurchaseBoostResponseReceived;
    public delegate void OnCombatResultReceivedHandler(CombatSummary summary, ResupplyData resupplyData);
    public static event OnCombatResultReceivedHandler OnCombatResultReceived;
    public delegate void OnCombatResultFailedReceivedHandler();
    public static event OnCombatResultFailedReceivedHandler OnCombatResultFailedReceived;
    public delegate void OnValidateReceiptResultHandler(uint result, string externalId);
    public static event OnValidateReceiptResultHandler OnValidateReceiptResultReceived;
    public delegate void OnFulfillmentStatusNotificationHandler(uint result, string externalId);
    public static event OnFulfillmentStatusNotificationHandler OnFulfillmentStatusNotification;
    public delegate void OnScheduledRaidDataReceivedHandler(ScheduledRaidData schedule);
    public static event OnScheduledRaidDataReceivedHandler OnScheduledRaidDataReceived;
    public delegate void OnLeaderboardResponseReceivedHandler(LeaderboardData data);
    public static event OnLeaderboardResponseReceivedHandler OnLeaderboardResponseReceived;
    public delegate void OnFormResponseReceivedHandler(bool ticketCollectedOk);
    public static event OnFormResponseReceivedHandler OnFormResponseReceived;
    public delegate void OnSubmitEmailAddressResponseReceivedHandler(dkprotocol.SubmitEmailAddressResponse.ResponseStatus status);
    public static event OnSubmitEmailAddressResponseReceivedHandler OnSubmitEmailAddressResponseReceived;
    public delegate void OnActiveImmortalResponseReceivedHandler(dkprotocol.ActiveImmortalResponse activeImmortal);
    public static event OnActiveImmortalResponseReceivedHandler OnActiveImmortalResponseReceived;
    public delegate void OnViewDungeonResponseHandler(dkprotocol.ViewDungeonResponse msg);
    public static event OnViewDungeonResponseHandler OnViewDungeonResponseReceived;
    public delegate void OnServerStatusResponseHandler(dkprotocol.ServerStatusResponse msg);
    public static event OnServerStatusResponseHandler OnServerStatusResponseReceived;
    public static event Action<bool, ReplayData> OnReplayReceived;
    public static event Action<NotificationData> OnNotificationDataReceived;

    /// <summary>
    /// Setting the version also pushes it to LoadingScreen, so the text shown there matches what
    /// ParseVersionString last accepted.
    /// </summary>
    public static string VersionString
    {
        get { return m_versionString; }
        private set
        {
            m_versionString = value;
            LoadingScreen.SetVersion(m_versionString);
        }
    }
    public static int VersionMajor
    {
        get;
        private set;
    }
    public static int VersionMinor
    {
        get;
        private set;
    }
    public static int VersionRevision
    {
        get;
        private set;
    }
    public static string VersionRevisionString
    {
        get;
        private set;
    }
    /// <summary>
    /// Player account-id.
    /// </summary>
    public static ulong PlayerAccountId
    {
        get;
        private set;
    }

    /// <summary>
    /// Filled from the player_id of a successful matchmaking result. It is compared with
    /// PlayerAccountId to mark the opponent as the player's own attack-raid dungeon.
    /// </summary>
    public static ulong MatchedPlayerId
    {
        get;
        private set;
    }
    
    /// <summary>
    /// True while either connection object exists. The login one is cleared after any parsed login
    /// result and the UEP one on Shutdown or after a lost connection, so this turns false only when
    /// both are gone.
    /// </summary>
    public static bool Connected
    {
        get { return m_loginNetService != null || m_uepNetService != null; }
    }
    public static bool ConnectedToUEP
    {
        get { return m_uepNetService != null; }
    }
    /// <summary>
    /// True from the moment the UEP connection is reported lost until the next Process call tears
    /// it down.
    /// </summary>
    public static bool Disconnecting
    {
        get { return m_disconnectUepAfterNextProcess; }
    }

    /// <summary>
    /// InitEncryptWithUEP sets this to false. It becomes true only once StartUEPAuthenticate has
    /// sent the UEP token.
    /// </summary>
    public static bool UEPEncryptDone
    {
        get;
        private set;
    }
    public static string LoginAddress 
    {
        get { return m_loginAddress; }
        set { m_loginAddress = value; }
    }

    /// <summary>
    /// One serializer is shared by every send and parse in this class.
    /// </summary>
    private static dkserializer m_serializer = new dkserializer();
    /// <summary>
    /// Set by StartLoginAuthenticate when the cached device id differs from the current one. On a
    /// SUCCESS result it lets the current id overwrite the cached id.
    /// </summary>
    private static bool m_switchingDeviceIds = false;

    /// <summary>
    /// Reads a multi-line version text. The first line is skipped, and the next three give major,
    /// minor and revision. For example "x\n1\n2\n345" yields 1, 2 and 345, with
    /// VersionRevisionString "345". A null or empty input changes nothing. A missing line is read
    /// as null, which Convert.ToInt32 turns into 0, while a non-numeric line throws FormatException
    /// after VersionString has already been set.
    /// </summary>
    public static void ParseVersionString(string versionString)
    {
        if (versionString == null || versionString.Length == 0)
        {
            return;
        }

        VersionString = versionString;
        using (StringReader stringReader = new StringReader(versionString))
        {
            stringReader.ReadLine();
            string string1 = stringReader.ReadLine();
            string string2 = stringReader.ReadLine();
            VersionRevisionString  = stringReader.ReadLine();
            VersionMajor = Convert.ToInt32(string1);
            VersionMinor = Convert.ToInt32(string2);
            VersionRevision = Convert.ToInt32(VersionRevisionString);
        }
    }

    /// <summary>
    /// Returns false when no login address has been set or when creating the service throws. It
    /// returns true without reconnecting if a login service already exists.
    /// </summary>
    private static bool ConnectToLogin()
    {
        if (m_loginAddress == null)
            return false;
            
        if (m_loginNetService != null)
            return true;
        try
        {
            m_loginNetService = NetService.CreateClientService(m_loginAddress, s_DEFAULT_LOGIN_PORT);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Unlike the login path, no address check is made. The disconnect handler is attached only
    /// when a new service is created, so repeated calls do not subscribe it twice.
    /// </summary>
    private static bool ConnectToUEP()
    {
        if (m_uepNetService != null)
            return true;

        try
        {
            m_uepNetService = NetService.CreateClientService(m_uepAddress, (int)m_uepPort);
            m_uepNetService.ConnectionLost += HandleUEPDisconnect;
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Needs the login connection opened by StartLoginConnect, because the field is used without a
    /// null check.
    /// </summary>
    private static void InitEncryptWithLogin()
    {
        m_loginNetService.InitSalsaEncryption();
    }
    /// <summary>
    /// Clears UEPEncryptDone before starting encryption, so the flag is false until
    /// StartUEPAuthenticate runs. If no UEP connection exists, only the flag changes.
    /// </summary>
    private static void InitEncryptWithUEP()
    {
        UEPEncryptDone = false;
        if (m_uepNetService != null)
            m_uepNetService.InitSalsaEncryption();
    }

    /// <summary>
    /// Creates a message tagged with the message type cast to ushort, writes the payload, and
    /// queues it on the connection. It returns false only when the connection is null; any other
    /// failure surfaces as an exception from the serializer or the network layer.
    /// </summary>
    private static bool SendMessage<T>(NetService connection, dkprotocol.MessageType msgType, T msg, Compression compression)
    {
        if (connection == null)
            return false;

        Message sendMsg = connection.CreateMessage((ushort)msgType);
        if (compression == Compression.Gzip)
        {
            // On the compressed path the object is serialized into a separate memory stream first,
            // because the whole byte array is needed before GZipStream.CompressBuffer can produce
            // the compressed block.
            MemoryStream objectStream = new MemoryStream();
            m_serializer.Serialize(objectStream, msg);
            byte[] objectBuffer = new byte[objectStream.Length];
            // Rewinding to the start is needed because serialization leaves the position at the
            // end; otherwise the read would copy nothing.
            objectStream.Seek(0, SeekOrigin.Begin);
            objectStream.Read(objectBuffer, 0, (int)objectStream.Length);

            byte[] buffer = Ionic.Zlib.GZipStream.CompressBuffer(objectBuffer);
            sendMsg.Stream.Write(buffer, 0, buffer.Length);
        }
        else
        {
            m_serializer.Serialize(sendMsg.Stream, msg);
        }
        connection.SendMessage(sendMsg);
        return true;
    }

    /// <summary>
    /// Sends a header-only message whose type alone carries the request.
    /// </summary>
    private static bool SendEmptyMessage(NetService connection, dkprotocol.MessageType msgType)
    {
        if (connection == null)
            return false;

        Message sendMsg = connection.CreateMessage((ushort)msgType);
        connection.SendMessage(sendMsg);
        return true;
    }

    /// <summary>
    /// Drains every message queued on the connection in arrival order, handing each to the
    /// callback, until GetNextMessage returns null.
    /// </summary>
    private static void Process(NetService connection, Action<Message> callback)
    {
        if (connection == null)
            return;

        Message msg = connection.GetNextMessage();
        while (msg != null)
        {
            if (callback != null)
                callback(msg);
            if (connection == null)
                return;
            msg = connection.GetNextMessage();
        }
    }

    /// <summary>
    /// Appends one line to a per-day file in Application.persistentDataPath, named from fileName
    /// plus "_", the current day in yyyy-MM-dd form and ".txt". Each line carries a sortable
    /// timestamp and starts with "PVP! " while GameManager.CombatManager exists.
    /// </summary>
    private static void Log(string fileName, string text)
    {
        string filename = fileName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
        using (StreamWriter log = File.AppendText(Path.Combine(Application.persistentDataPath, filename)))
        {
            string arena = String.Empty;
            if (GameManager.CombatManager != null)
                arena = "PVP! ";
            log.WriteLine(arena + "[" + DateTime.Now.ToString("s") + "] " + text);
        }
    }

    /// <summary>
    /// These wrappers only pick the connection. They return false when that connection does not
    /// exist yet or has been shut down.
    /// </summary>
    internal static bool SendMessageToLogin<T>(dkprotocol.MessageType msgType, T msg, Compression compression = Compression.None)
    {
        return SendMessage(m_loginNetService, msgType, msg, compression);
    }
    internal static bool SendMessageToUEP<T>(dkprotocol.MessageType msgType, T msg, Compression compression = Compression.None)
    {
        return SendMessage(m_uepNetService, msgType, msg, compression);
    }
    internal static bool SendEmptyMessageToUEP(dkprotocol.MessageType msgType)
    {
        return SendEmptyMessage(m_uepNetService, msgType); ;
    }

    /// <summary>
    /// Deserializes from the message stream's current read position into a new T; default(T) stands
    /// in as the existing instance, which is null for reference types.
    /// </summary>
    internal static T ParseMessage<T>(Message tcpMsg)
    {
        T obj = default(T);
        obj = (T)m_serializer.Deserialize(tcpMsg.Stream, obj, typeof(T));
        return obj;
    }
    /// <summary>
    /// Stream overload, used where the payload must first pass through a GZipStream.
    /// </summary>
    internal static T ParseMessage<T>(Stream stream)
    {
        T obj = default(T);
        obj = (T)m_serializer.Deserialize(stream, obj, typeof(T));
        return obj;
    }

    /// <summary>
    /// Only one connection is drained per call. The login connection takes precedence while it
    /// exists, and UEP traffic is handled only after the login result has set the login service to
    /// null. A pending UEP disconnect is applied after dispatch, so messages already queued are
    /// delivered first.
    /// </summary>
    internal static void Process()
    {
        if (m_loginNetService != null)
            Process(m_loginNetService, HandleLoginMessage);
        else if (m_uepNetService != null)
            Process(m_uepNetService, HandleUEPMessage);
        if (m_disconnectUepAfterNextProcess)
        {
            m_disconnectUepAfterNextProcess = false;
            if (m_uepNetService != null)
            {
                m_uepNetService.Shutdown();
                m_uepNetService = null;
            }
        }
    }

    /// <summary>
    /// Closes and drops both connections and forgets the UEP address. The UEP port, token,
    /// PlayerAccountId and version values keep their last values.
    /// </summary>
    internal static void Shutdown()
    {
        if (m_loginNetService != null)
            m_loginNetService.Shutdown();
        m_loginNetService = null;
        if (m_uepNetService != null)
            m_uepNetService.Shutdown();
        m_uepNetService = null;

        m_uepAddress = null;
    }
    /// <summary>
    /// Handles only the two login-server replies that matter. The encryption ack and all other
    /// types are read and dropped.
    /// </summary>
    private static void HandleLoginMessage(Message tcpMsg)
    {
        dkprotocol.MessageType msgType = (dkprotocol.MessageType)tcpMsg.Type;
        switch (msgType)
        {
            case dkprotocol.MessageType.MSG_ENCRYPTACK:
                {
                } break;
            case dkprotocol.MessageType.MsgType_InitialConnectError:
                {
                    // Only TOO_MANY_CONNECTIONS is turned into a login state. Other rejection
                    // reasons, or an unparsable payload, raise nothing, and the login connection
                    // stays open here.
                    dkprotocol.InitialConnectError response = ParseMessage<dkprotocol.InitialConnectError>(tcpMsg);
                    if (response != null)
                    {
                        var res = response.reject_reason;
                        switch(res)
                        {
                            case dkprotocol.InitialConnectError.RejectionReason.TOO_MANY_CONNECTIONS:
                            { 
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_StubConnectionAlreadyExists);
                                break;
                            }
                            default: break;
                        }
                    }
                    else
                    {
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ClientLoginResult:
                {
                    // Every parsed login result, success or failure, ends with the login
                    // connection shut down below, which lets Process move on to the UEP
                    // connection.
                    dkprotocol.ClientLoginResult response = ParseMessage<dkprotocol.ClientLoginResult>(tcpMsg);
                    if (response != null)
                    {
                        switch (response.login_result)
                        {
                            case dkprotocol.ClientLoginResult.LoginResult.SUCCESS:
                                {
                                    // The device id is cached only when the current id is
                                    // non-empty and either nothing is cached yet or a switch was
                                    // requested. For example, with cached "A", current "B" and a
                                    // switch flagged by StartLoginAuthenticate, "B" replaces "A";
                                    // with no switch flagged, "A" stays.
                                    string cachedDeviceID = PlayerPrefs.GetString(s_CACHED_DEVICE_ID_KEY, string.Empty);
                                    string currentDeviceID = NimbleController.GetDeviceID();
                                    if (!string.IsNullOrEmpty(currentDeviceID))
                                    {
                                        if (string.IsNullOrEmpty(cachedDeviceID) || m_switchingDeviceIds)
                                        {
                                            PlayerPrefs.SetString(s_CACHED_DEVICE_ID_KEY, currentDeviceID);
                                        }
                                    }
                                    // Endpoint and token for the second stage, read later by
                                    // StartUEPConnect and StartUEPAuthenticate.
                                    m_uepAddress = response.uep_host_address;
                                    m_uepPort = response.uep_host_port;
                                    m_uepToken = response.uep_token;
                                    if (response.account_idSpecified)
                                    {
                                        PlayerAccountId = response.account_id;
                                        
                                        // Telemetry links the platform alias with the account id
                                        // written as a decimal string. The alias is empty when no
                                        // SocialController instance exists.
                                        string platformUserAlias = string.Empty;
                                        if (MonoSingleton<SocialController>.Instance != null)
                                        {
                                            platformUserAlias = MonoSingleton<SocialController>.Instance.UserIDAndroidPlatform;
                                        }
                                        TelemetryManager.LogUserIdAssociation(platformUserAlias, string.Format("{0}", PlayerAccountId));
                                    }

                                    // LoginAuthenticated is reported before the login connection
                                    // is closed below, so handlers still see Connected as true
                                    // during this callback.
                                    if (OnLoginStateUpdate != null)
                                        OnLoginStateUpdate(LoginState.LoginAuthenticated);
                                    break;
                                }
                            case dkprotocol.ClientLoginResult.LoginResult.BAD_CLIENT_VERSION:
                                {
                                    if (OnLoginStateUpdate != null)
                                        OnLoginStateUpdate(LoginState.Fail_Version);
                                    break;
                                }
                            // Six different server failures all collapse into Fail_Auth, so
                            // handlers cannot tell them apart.
                            case dkprotocol.ClientLoginResult.LoginResult.AUTH_FAILED:
                            case dkprotocol.ClientLoginResult.LoginResult.LAS_ERROR:
                            case dkprotocol.ClientLoginResult.LoginResult.EMPTY_DEVICE_ID:
                            case dkprotocol.ClientLoginResult.LoginResult.LAS_REJECTED:
                            case dkprotocol.ClientLoginResult.LoginResult.LAS_UNAVAILABLE:
                            case dkprotocol.ClientLoginResult.LoginResult.MISSING_SOCIAL_CREDENTIALS:
                            {
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_Auth);
                                break;
                            }
                            case dkprotocol.ClientLoginResult.LoginResult.NO_UEP:
                            {
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_NoUEP);
                                break;
                            }
                            case dkprotocol.ClientLoginResult.LoginResult.IN_MATCH:
                            {
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_InMatch);
                                break;
                            }
                            // Maps to the same state as the TOO_MANY_CONNECTIONS rejection in
                            // InitialConnectError.
                            case dkprotocol.ClientLoginResult.LoginResult.ALREADY_LOGGED_IN:
                            {
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_StubConnectionAlreadyExists);
                                break;
                            }
                            case dkprotocol.ClientLoginResult.LoginResult.MAX_POPULATION:
                            {
                                if (OnLoginStateUpdate != null)
                                    OnLoginStateUpdate(LoginState.Fail_MaxPopulation);
                                break;
                            }
                            // Any result value not listed above, including ones added to the
                            // protocol later, becomes Fail_Unknown.
                            default:
                                {
                                    if (OnLoginStateUpdate != null)
                                        OnLoginStateUpdate(LoginState.Fail_Unknown);
                                    break;
                                }
                        }
                        // This runs after every mapped result. Nulling the field is what switches
                        // Process over to the UEP connection.
                        m_loginNetService.Shutdown();
                        m_loginNetService = null;

                    }
                } break;

            default:
                {
                } break;
        }
    }

    /// <summary>
    /// Begins a fresh login by shutting down any existing connections. It continues when either a
    /// live device id is available or a cached one exists. The failure states are returned without
    /// raising OnLoginStateUpdate; only the success state is both raised and returned.
    /// </summary>
    internal static LoginState StartLoginConnect()
    {
        Shutdown();

        // If Nimble is not initialized by the time we are trying to connect to the login server,
        // We cannot complete the login process because authentication requires the device id.
        if (!NimbleController.IsNimbleInitalized() || String.IsNullOrEmpty(NimbleController.GetDeviceID()))
        {
            // A cached device id is enough to continue, because StartLoginAuthenticate prefers the
            // cached id over the live one.
            if (String.IsNullOrEmpty(PlayerPrefs.GetString(s_CACHED_DEVICE_ID_KEY, string.Empty)))
            {
                // Failure reasons are checked in order: first NimbleController not initialized,
                // then an empty device id.
                if (!NimbleController.IsNimbleInitalized())
                {
                    return LoginState.Fail_NimbleNotInitialized;
                }
                else if (String.IsNullOrEmpty(NimbleController.GetDeviceID()))
                {
                    return LoginState.Fail_NimbleFailedNoDeviceId;
                }
                return LoginState.Fail_NimbleGeneralFailure;
            }
        }

        SwrveLight.PostAnonEvent("entry.start_login_connect");

        // A failure to open the login connection is reported as Fail_AuthPlayerPrefs.
        if (!ConnectToLogin())
        {
            TelemetryManager.LogGameErrorConnectivity("Failed to connect to Login process.", string.Empty);
            return LoginState.Fail_AuthPlayerPrefs;
        }

        if (OnLoginStateUpdate != null)
            OnLoginStateUpdate(LoginState.LoginConnected);
        return LoginState.LoginConnected;
    }
    /// <summary>
    /// Starts encryption on the login connection and reports LoginEncrypted right away. The
    /// encryption ack is ignored by HandleLoginMessage, so nothing waits for it.
    /// </summary>
    internal static void StartLoginEncrypt()
    {
        InitEncryptWithLogin();

        if (OnLoginStateUpdate != null)
            OnLoginStateUpdate(LoginState.LoginEncrypted);

    }
    /// <summary>
    /// Builds and sends the login request. The device id sent is the cached one if present, else
    /// the live one. When they differ, for example cached "A" and live "B", device_id is "A",
    /// new_device_id is "B", and m_switchingDeviceIds is set so a SUCCESS result caches "B".
    /// </summary>
    internal static void StartLoginAuthenticate()
    {
        dkprotocol.ClientLogin loginAuth = new dkprotocol.ClientLogin();

        string deviceID = PlayerPrefs.GetString(s_CACHED_DEVICE_ID_KEY, string.Empty);
        if (string.IsNullOrEmpty(deviceID))
        {
            deviceID = NimbleController.GetDeviceID();
        }

        if (NimbleController.IsNimbleInitalized())
        {
        }

        loginAuth.device_id = deviceID;
        // Reset on every attempt so a switch from an earlier attempt does not carry over.
        m_switchingDeviceIds = false;
        if (deviceID != NimbleController.GetDeviceID())
        {
            m_switchingDeviceIds = true;
            loginAuth.new_device_id = NimbleController.GetDeviceID();
        }

        // The version is sent as "major.minor.revision", for example 1, 2 and 345 give "1.2.345".
        // An unparsed version sends "0.0.0".
        loginAuth.client_version = string.Format("{0}.{1}.{2}", VersionMajor, VersionMinor, VersionRevision);
        // When a platform id exists, the login method and id field match the current platform. For
        // a platform other than the two listed, no login method is set at all. Without a platform
        // id, login falls back to the device id.
        string gamecenterLoginId = GetPlatformLoginId();
        if (!string.IsNullOrEmpty(gamecenterLoginId))
        {
            switch (MonoSingleton<SocialController>.Instance.CurrentPlatform)
            {
                case SocialController.AndroidGamePlatform.AmazonGameCircle:
                    loginAuth.login_method = dkprotocol.ClientLogin.LoginMethod.AMAZON_GAMECIRCLE_ID;
                    loginAuth.amazongamecircle_idSpecified = true;
                    loginAuth.amazongamecircle_id = gamecenterLoginId;
                    break;
                case SocialController.AndroidGamePlatform.GooglePlayServices:
                    loginAuth.login_method = dkprotocol.ClientLogin.LoginMethod.GOOGLEPLAY;
                    loginAuth.googleplay_idSpecified = true;
                    loginAuth.googleplay_id = gamecenterLoginId;
                    break;
            }
        }
        else
        {
            loginAuth.login_method = dkprotocol.ClientLogin.LoginMethod.DEVICE_ID;
        }
        SendMessageToLogin<dkprotocol.ClientLogin>(dkprotocol.MessageType.MsgType_ClientLogin, loginAuth);
        // NetworkController is told after the request is queued, not after any reply.
        NetworkController.LoginRequestSent();
    }

    /// <summary>
    /// Returns the live platform id and saves it to PlayerPrefs. When the live id is empty it
    /// returns the last saved one, which may itself be empty. SocialController's instance is used
    /// without a null check, so it must exist.
    /// </summary>
    private static string GetPlatformLoginId()
    {
        string cachedGamecenterId = PlayerPrefs.GetString(s_CACHED_PLATFORM_LOGIN_ID_KEY, string.Empty);

        string gamecenterId = MonoSingleton<SocialController>.Instance.UserIDAndroidPlatform;
        if (string.IsNullOrEmpty(gamecenterId))
        {
            return cachedGamecenterId;
        }

        PlayerPrefs.SetString(s_CACHED_PLATFORM_LOGIN_ID_KEY, gamecenterId);
        PlayerPrefs.Save();
        return gamecenterId;
    }

    /// <summary>
    /// Runs the same path as StartLoginConnect, including its cached-device-id fallback.
    /// </summary>
    internal static LoginState AuthenticateUsingPlayerPrefs()
    {
        return StartLoginConnect();
    }

    /// <summary>
    /// Dispatches UEP messages by type. Each case parses its payload and either updates GameManager
    /// state, calls a controller, or raises an event.
    /// </summary>
    private static void HandleUEPMessage(Message tcpMsg)
    {
        dkprotocol.MessageType msgType = (dkprotocol.MessageType)tcpMsg.Type;
        switch (msgType)
        {
            case dkprotocol.MessageType.MsgType_PerksUpdate:
                {
                    dkprotocol.PerksUpdate response = ParseMessage<dkprotocol.PerksUpdate>(tcpMsg);
                    // The update is passed on without checking the parse result or whether a
                    // current player exists.
                    GameManager.CurrentPlayer.PerksUpdated(response);
                } break;
            case dkprotocol.MessageType.MSG_ENCRYPTACK:
                {
                } break;

            case dkprotocol.MessageType.MsgType_PlayerJson:
                {
                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    // The remaining bytes are copied only to inspect the first two and decide
                    // between the compressed and plain paths. 31 and 139 are the standard gzip
                    // header bytes (0x1F 0x8B). The copy leaves the message stream position
                    // unchanged, so both paths still read from the start of the payload.
                    byte[] buffer = new byte[bufferLength];
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    dkprotocol.JsonData response = null;
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            response = ParseMessage<dkprotocol.JsonData>(gStream);
                        }
                    }
                    else
                    {
                        response = ParseMessage<dkprotocol.JsonData>(tcpMsg.Stream);
                    }

                    // The player JSON becomes PlayerData, and the dungeon, guild and
                    // combat-summary player names are passed through SanitizePlayerInput before
                    // subscribers see them.
                    if (response.json != null)
                    {
                        PlayerData player = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(response.json);

                        player.dungeon_name = DkUtil.SanitizePlayerInput(player.dungeon_name);
                        player.guild_name = DkUtil.SanitizePlayerInput(player.guild_name);
                        foreach(CombatSummary combatSummary in player.combat_summaries)
                        {
                            combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                        }
                        foreach (CombatSummary combatSummary in player.outgoing_combat_summaries)
                        {
                            combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                        }

                        if (player != null && OnPlayerReceived != null)
                            OnPlayerReceived(player);

                        // Leaderboard telemetry is logged after the player handlers have run.
                        TelemetryManager.LogLeaderboardData();
                    }
                    else
                    {
                    }
                } break;

            case dkprotocol.MessageType.MsgType_FullDataSetResponse:
                {
                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    byte[] buffer = new byte[bufferLength];
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    // Same gzip check as the player payload. The raw buffer is forwarded together
                    // with the parsed response.
                    dkprotocol.FullDataSetResponse response = null;
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            response = ParseMessage<dkprotocol.FullDataSetResponse>(gStream);
                        }
                    }
                    else
                    {
                        response = ParseMessage<dkprotocol.FullDataSetResponse>(tcpMsg.Stream);
                    }

                    if(response != null)
                    {
                        if (OnFullDataResponse != null)
                            OnFullDataResponse(response, buffer);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_OverrideDataSetResponse:
                {
                    dkprotocol.OverrideDataSetResponse responseData = ParseMessage<dkprotocol.OverrideDataSetResponse>(tcpMsg);
                    if (responseData != null)
                    {
                        if (OnOverrideDataReceived != null)
                        {
                            OnOverrideDataReceived(responseData);
                        }
                    }
                }break;

            case dkprotocol.MessageType.MsgType_ShowSpenderConversionOffer:
                {
                    dkprotocol.ShowSpenderConversionOffer response = ParseMessage<dkprotocol.ShowSpenderConversionOffer>(tcpMsg);
                    if (response != null)
                    {
                        if (OnSpenderConversionOfferReceived != null)
                        {
                            OnSpenderConversionOfferReceived(response);
                        }
                    }
                } break;

            // IsScheduleRaid is set to false here, while raid_json arriving with a matchmaking
            // result sets it to true, so later code can tell the two sources apart.
            case dkprotocol.MessageType.MsgType_DefenseRaidJson:
                {
                    dkprotocol.JsonData defenseRaidJson = ParseMessage<dkprotocol.JsonData>(tcpMsg);
                    if (defenseRaidJson != null)
                    {
                        PVEDefenseRaidData raidData = Newtonsoft.Json.JsonConvert.DeserializeObject<PVEDefenseRaidData>(defenseRaidJson.json);
                        raidData.IsScheduleRaid = false;
                        if (OnDefenseRaidReceived != null)
                        {
                            OnDefenseRaidReceived(raidData);
                        }
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ResourcesChanged:
                {
                    // Applied only when both the parsed update and a current player exist.
                    dkprotocol.ResourcesChanged forcedResourcesUpdate = ParseMessage<dkprotocol.ResourcesChanged>(tcpMsg);
                    if (forcedResourcesUpdate != null && GameManager.CurrentPlayer != null)
                    {
                        GameManager.CurrentPlayer.ResourcesChanged(forcedResourcesUpdate);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_CurrentDungeonClock:
                { 
                    // Only the clock value is forwarded to subscribers.
                    dkprotocol.CurrentDungeonClock currentDungeonClock = ParseMessage<dkprotocol.CurrentDungeonClock>(tcpMsg);
                    if (currentDungeonClock != null)
                    {
                        if (OnSyncClockReceived != null)
                        {
                            OnSyncClockReceived(currentDungeonClock.clock);
                        }
                    }
                }break;
            case dkprotocol.MessageType.MsgType_MatchmakingResult:
                {
                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    byte[] buffer = new byte[bufferLength];
                    // Same compressed-or-plain detection as the other large payloads.
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    dkprotocol.MatchmakingResult matchmaking = null;
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            matchmaking = ParseMessage<dkprotocol.MatchmakingResult>(gStream);
                        }
                    }
                    else
                    {
                        matchmaking = ParseMessage<dkprotocol.MatchmakingResult>(tcpMsg.Stream);
                    }

                    if (matchmaking != null)
                    {
                        bool createdPvpPlayer = false;

                        // Required for showing that this raid
                        // is revenge specific; if a defense raid was revenge
                        // we will treat it like one in play raids.
                        GameManager.CurrentPlayer.m_playerIsSeekingRevenge = matchmaking.revengeSpecified ? matchmaking.revenge : false;

                        // Only a RESULT_SUCCESS with a player JSON that deserializes creates the
                        // opponent. Every other case falls through to the failure prompts below.
                        if (matchmaking.result == dkprotocol.MatchmakingResult.ResultStatus.RESULT_SUCCESS)
                        {
                            if (matchmaking.player_jsonSpecified)
                            {
                                PlayerData player = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(matchmaking.player_json);
                                if (player != null)
                                {
                                    player.dungeon_name = DkUtil.SanitizePlayerInput(player.dungeon_name);
                                    player.guild_name = DkUtil.SanitizePlayerInput(player.guild_name);
                                    foreach (CombatSummary combatSummary in player.combat_summaries)
                                    {
                                        combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                                    }
                                    foreach (CombatSummary combatSummary in player.outgoing_combat_summaries)
                                    {
                                        combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                                    }
                                    
                                    // The raw JSON is kept next to the object so the opponent can
                                    // be rebuilt later.
                                    createdPvpPlayer = true;
                                    GameManager.PvpPlayerJson = matchmaking.player_json;  // persist for recreation.
                                    GameManager.PvpPlayer = player;

                                    // End any local cave ins
                                    if (GameManager.CombatType == dkprotocol.CombatType.PVE_DEFENSE)
                                        GameManager.CurrentPlayer.EndCaveIn();

                                    // Opponent resources are set in layers. An attack raid gives
                                    // reward minus what was already plundered, for example 1000
                                    // gold minus 300 gives 700. Otherwise a matching defense raid
                                    // gives its total rewards. Any raidable amounts sent by the
                                    // server then override both, and SetMaxResourcesToCurrent(0)
                                    // runs last.
                                    if (GameManager.AttackRaid != null)
                                    {
                                        uint goldPluinder = GameManager.CurrentPlayer.GetPVERaidGoldPlundered(RaidType.RAID_ATTACK, GameManager.AttackRaid.dungeon_name);
                                        uint stonePluinder = GameManager.CurrentPlayer.GetPVERaidStonePlundered(RaidType.RAID_ATTACK, GameManager.AttackRaid.dungeon_name);
                                        GameManager.PvpPlayer.gold = (GameManager.AttackRaid.gold_reward - goldPluinder);
                                        GameManager.PvpPlayer.stone = (GameManager.AttackRaid.stone_reward - stonePluinder);
                                    }
                                    else if (matchmaking.defense_raid_nameSpecified && GameManager.DefenseRaid != null && matchmaking.defense_raid_name == GameManager.DefenseRaid.raid_name)
                                    {
                                        // Ensure the raid we are playing against is up to date.
                                        GameManager.PvpPlayer.gold = GameManager.DefenseRaid.GetTotalResourceReward(DungeonCubeResourceType.DCRT_GOLD);
                                        GameManager.PvpPlayer.stone = GameManager.DefenseRaid.GetTotalResourceReward(DungeonCubeResourceType.DCRT_STONE);
                                    }

                                    if (matchmaking.raidable_goldSpecified)
                                    {
                                        GameManager.PvpPlayer.gold = matchmaking.raidable_gold;
                                    }
                                    if (matchmaking.raidable_stoneSpecified)
                                    {
                                        GameManager.PvpPlayer.stone = matchmaking.raidable_stone;
                                    }

                                    // Trophy gain and loss are updated only when sent, so omitted
                                    // values keep whatever GameManager held before.
                                    if (matchmaking.trophy_gainSpecified)
                                    {
                                        GameManager.PvpTrophyGain = matchmaking.trophy_gain;
                                    }
                                    if (matchmaking.trophy_lossSpecified)
                                    {
                                        GameManager.PvpTrophyLoss = matchmaking.trophy_loss;
                                    }
                                    GameManager.PvpPlayer.SetMaxResourcesToCurrent(0L); // 0 ensures this just sets Gold/Stone to Max (overwriting whatever the server sent).
                                }
                            }
                            // Read even when no player JSON came, so it can be set on a result
                            // that opens no raid.
                            if (matchmaking.player_idSpecified)
                            {
                                MatchedPlayerId = matchmaking.player_id;
                            }

                            if (matchmaking.raid_jsonSpecified)
                            {
                                // A raid JSON replaces GameManager.DefenseRaid and is marked as
                                // scheduled, in contrast to the DefenseRaidJson message.
                                GameManager.DefenseRaid = Newtonsoft.Json.JsonConvert.DeserializeObject<PVEDefenseRaidData>(matchmaking.raid_json);
                                GameManager.DefenseRaid.IsScheduleRaid = true;
                            }
                        }

                        // Entry into PvpRaidState is dependent on if the player json is CORRECTLY processed.
                        if (createdPvpPlayer)
                        {
                            // If the matched id is the player's own account, the opponent is
                            // flagged as a PVE attack-raid player.
                            if (MatchedPlayerId == PlayerAccountId)
                            {
                                GameManager.PvpPlayer.IsPVEAttackRaidPlayer = true;
                            }

                            // Switching to PvpRaidState depends only on the opponent having been
                            // created above.
                            GameStateMachine.GameState = new PvpRaidState();

                            // After attacking someone, the "stay alive" timer resets.
                            if (PlayerPrefs.HasKey("rate_app_suppress_counter"))
                            {
                                // The counter drops by one and stops at zero: 2 becomes 1, and 0
                                // stays 0. Nothing is written when the key is absent.
                                int suppressCounterValue = PlayerPrefs.GetInt("rate_app_suppress_counter");
                                --suppressCounterValue;
                                if (suppressCounterValue < 0)
                                {
                                    suppressCounterValue = 0;
                                }

                                PlayerPrefs.SetInt("rate_app_suppress_counter", suppressCounterValue);
                            }
                        }
                        else
                        {
                            // A scheduled-raid match type is checked first, whatever the result.
                            // After that only four failure results have prompts, so any other
                            // non-success result shows nothing.
                            if (matchmaking.pve_typeSpecified && matchmaking.pve_type == dkprotocol.PveMatchType.PVE_MATCH_SCHEDULED_RAID)
                            {
                                DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.DailyRaid);
                            }
                            else if (matchmaking.result == dkprotocol.MatchmakingResult.ResultStatus.RESULT_FAILURE_NO_RESULT)
                            {
                                DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.NoMatch);
                            }
                            else if (matchmaking.result == dkprotocol.MatchmakingResult.ResultStatus.RESULT_FAILURE_TARGET_ONLINE)
                            {
                                DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.Online);
                            }
                            else if (matchmaking.result == dkprotocol.MatchmakingResult.ResultStatus.RESULT_FAILURE_TARGET_CAVEIN)
                            {
                                DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.CaveIn);
                            }
                            else if (matchmaking.result == dkprotocol.MatchmakingResult.ResultStatus.RESULT_FAILURE_TARGET_IN_MATCH)
                            {
                                DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.InMatch);
                            }
                        }
                    }
                } break;
            // Loads a challenge opponent. The same JSON is deserialized twice: one copy,
            // sanitized, becomes PvpPlayer, and a separate copy with challenge overrides loaded
            // replaces CurrentPlayer. The raid starts only if a matching challenge definition is
            // found.
            case dkprotocol.MessageType.MsgType_ChallengePlayerDataResponse:
                {
                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    byte[] buffer = new byte[bufferLength];
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    dkprotocol.ChallengePlayerDataResponse response = null;
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            response = ParseMessage<dkprotocol.ChallengePlayerDataResponse>(gStream);
                        }
                    }
                    else
                    {
                        response = ParseMessage<dkprotocol.ChallengePlayerDataResponse>(tcpMsg.Stream);
                    }

                    if (response != null)
                    {
                        bool createdPvpPlayer = false;
                        
                        // Challenges never count as revenge, so the flag is always cleared.
                        GameManager.CurrentPlayer.m_playerIsSeekingRevenge = false;

                        if (response.success)
                        {
                            if (response.jsonSpecified)
                            {
                                PlayerData player = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(response.json);
                                if (player != null)
                                {
                                    player.dungeon_name = DkUtil.SanitizePlayerInput(player.dungeon_name);
                                    player.guild_name = DkUtil.SanitizePlayerInput(player.guild_name);
                                    foreach (CombatSummary combatSummary in player.combat_summaries)
                                    {
                                        combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                                    }
                                    foreach (CombatSummary combatSummary in player.outgoing_combat_summaries)
                                    {
                                        combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);
                                    }
                                    
                                    createdPvpPlayer = true;
                                    GameManager.PvpPlayerJson = response.json;  // persist for recreation.
                                    GameManager.PvpPlayer = player;
                                    GameManager.CurrentPlayer = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(response.json);
                                    GameManager.CurrentPlayer.LoadChallengeOverrides();

                                    // Gold and stone are zeroed before
                                    // SetMaxResourcesToCurrent(0), so the opponent starts with no
                                    // resources from the server.
                                    GameManager.PvpPlayer.gold = 0;
                                    GameManager.PvpPlayer.stone = 0;
                                    GameManager.PvpPlayer.SetMaxResourcesToCurrent(0L); // 0 ensures this just sets Gold/Stone to Max (overwriting whatever the server sent).
                                }
                            }
                        }

                        // The challenge is looked up by the dungeon name of the freshly replaced
                        // CurrentPlayer, that is, the name as it appears in the JSON.
                        if (createdPvpPlayer)
                            GameManager.ChallengeData = GameManager.CoreData.Challenges.challenges.Find(c => c.challenge_name == GameManager.CurrentPlayer.dungeon_name);

                        // Without a matching challenge the challenge-raid failure prompt is shown,
                        // even though the player objects have already been replaced.
                        if (createdPvpPlayer && GameManager.ChallengeData != null)
                        {
                            GameManager.CombatType = dkprotocol.CombatType.PVE_CHALLENGE;
                            GameManager.PvpPlayer.IsPVEAttackRaidPlayer = true;

                            GameStateMachine.GameState = new PvpRaidState();                       
                        }
                        else
                        {
                            DialogWindow.ShowFindRaidFailedPrompt(DialogWindow.FindMatchFailedReason.ChallengeRaid);
                        }
                    }
                } break;
            // Removes the hints the server reports from the locally stored seen-hints list. Each
            // numeric id is cast to TutorialSequenceID and matched by enum name, and an id with no
            // enum member becomes a number string that matches nothing. An empty stored list is
            // left untouched.
            case dkprotocol.MessageType.MsgType_ShownHint:
                {
                    dkprotocol.ShownHint response = ParseMessage<dkprotocol.ShownHint>(tcpMsg);
                    List<string> hintStringArray = new List<string>(DkUtil.GetPlayerPrefStringArray(DkUtil.GetHintPlayerPrefKey("seen_hints_array")));
                    if (hintStringArray.Count > 0)
                    {
                        for (int i = 0; i < response.hint_id.Count; ++i)
                        {
                            TutorialSequenceID tutorialID = (TutorialSequenceID)response.hint_id[i];
                            hintStringArray.Remove(tutorialID.ToString());
                        }

                        DkUtil.SetPlayerPrefStringArray(DkUtil.GetHintPlayerPrefKey("seen_hints_array"), hintStringArray.ToArray(), ";");
                    }
                } break;

            case dkprotocol.MessageType.MsgType_LeaderboardResponse:
                {

                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    byte[] buffer = new byte[bufferLength];
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    dkprotocol.LeaderboardResponse response = null;
                    // Same gzip detection as the other large payloads.
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            response = ParseMessage<dkprotocol.LeaderboardResponse>(gStream);
                        }
                    }
                    else
                    {
                        response = ParseMessage<dkprotocol.LeaderboardResponse>(tcpMsg.Stream);
                    }

                    // Fields present in the response overwrite the matching values from the
                    // leaderboard JSON. The JSON is deserialized only when it is present, and the
                    // overrides apply only when a handler is subscribed.
                    if (response != null && response.leaderboard_jsonSpecified)
                    {
                        LeaderboardData leaderboard = Newtonsoft.Json.JsonConvert.DeserializeObject<LeaderboardData>(response.leaderboard_json);
                        if (leaderboard != null && OnLeaderboardResponseReceived != null)
                        {
                            if (response.leaderboard_typeSpecified)
                            {
                                leaderboard.leaderboard_type = response.leaderboard_type;
                            }
                            if (response.score_typeSpecified)
                            {
                                leaderboard.score_type = response.score_type;
                            }
                            if (response.rankSpecified)
                            {
                                leaderboard.rank = response.rank;
                            }
                            if (response.bracket_idSpecified)
                            {
                                leaderboard.bracketId = response.bracket_id;
                            }
                            if (response.last_update_time_msSpecified)
                            {
                                leaderboard.lastUpdateTimeMS = response.last_update_time_ms;
                            }
                            OnLeaderboardResponseReceived(leaderboard);
                        }
                    }

                }break;

            case dkprotocol.MessageType.MsgType_PingPong:
                {
                    // Pong carries no payload and is only signalled.
                    if (OnPong != null) OnPong();
                }break;

            case dkprotocol.MessageType.MsgType_NameDungeonResponse:
                {
					// The payload is parsed only when someone is subscribed. The name is null when
					// omitted, and error_type is cast to ServerErrorType.
					if (OnNameDungeonResponseReceived != null)
					{
										dkprotocol.NameDungeonResponse response = ParseMessage<dkprotocol.NameDungeonResponse>(tcpMsg);
									if (response != null)
										OnNameDungeonResponseReceived((ServerErrorType)response.error_type, response.dungeon_nameSpecified ? response.dungeon_name : null);
					}
                }break;

            case dkprotocol.MessageType.MsgType_AchievementUpdate:
                {
                    if (GameManager.CurrentPlayer != null)
                    {
                        dkprotocol.AchievementUpdate response = ParseMessage<dkprotocol.AchievementUpdate>(tcpMsg);
                        if (response != null)
                        {
                            // An omitted rank is passed as null rather than 0, so the player can
                            // tell "no rank" apart from rank zero.
                            uint? nullable = null;

                            if (response.rankSpecified)
                                nullable = response.rank;
                            
                            GameManager.CurrentPlayer.AchievementUpdated(response.key, response.value, nullable);
                        }
                    }
                }break;

            case dkprotocol.MessageType.MsgType_ClientDropped:
                {
                    dkprotocol.ClientDropped response = ParseMessage<dkprotocol.ClientDropped>(tcpMsg);
                    if (response != null && OnClientDroppedReceived != null)
                    {
                        // Omitted account id and suspension end time are reported as 0.
                        ulong accountId = 0UL;

                        if (response.account_idSpecified)
                            accountId = response.account_id;

                        long suspensionEndTime = 0;

                        if (response.suspension_end_timeSpecified)
                            suspensionEndTime = response.suspension_end_time;
                        
                        OnClientDroppedReceived(response.drop_reason, accountId, suspensionEndTime);
                    }
                }break;

            case dkprotocol.MessageType.MsgType_ReplayResponse:
                {
                    // Read the remainder of the message into our buffer.
                    int bufferLength = tcpMsg.Length - tcpMsg.ReadPos;
                    byte[] buffer = new byte[bufferLength];
                    Buffer.BlockCopy(tcpMsg.Buffer, tcpMsg.ReadPos, buffer, 0, bufferLength);

                    dkprotocol.ReplayResponse response = null;
                    // Only the compressed branch catches a parse exception. It reports failure
                    // through OnReplayReceived(false, null) and leaves response null, so nothing
                    // further is raised.
                    if (buffer.Length >= 2 && buffer[0] == 31 && buffer[1] == 139)
                    {
                        using (Ionic.Zlib.GZipStream gStream = new Ionic.Zlib.GZipStream(tcpMsg.Stream, Ionic.Zlib.CompressionMode.Decompress))
                        {
                            try
                            {
                                response = ParseMessage<dkprotocol.ReplayResponse>(gStream);
                            }
                            catch (Exception)
                            {
                                if (OnReplayReceived != null)
                                    OnReplayReceived(false, null);
                                response = null;
                            }
                        }
                    }
                    else
                    {
                        response = ParseMessage<dkprotocol.ReplayResponse>(tcpMsg.Stream);
                    }

                    if (response != null)
                    {
                        if (OnReplayReceived != null)
                        {
                            // ReplayData is built only when a replay is present. Otherwise the
                            // server's success flag is passed with null data.
                            ReplayData data = null;

                            if (response.replaySpecified)
                            {
                                data = new ReplayData(response.replay);
                            }
                            OnReplayReceived(response.success, data);
                        }
                    }
                }break;

            case dkprotocol.MessageType.MsgType_PurchaseBoostResponse:
                {
                    dkprotocol.PurchaseBoostResponse response = ParseMessage<dkprotocol.PurchaseBoostResponse>(tcpMsg);
                    if (response != null && OnPurchaseBoostResponseReceived != null)
                    {
                        // One callback per updated boost, each carrying that entry's end time; the
                        // cooldown is cast to long.
                        foreach (dkprotocol.PurchaseBoostResponse.BoostTypeUpdate update in response.updated_boosts)
                        {
                            OnPurchaseBoostResponseReceived(response.granted, response.boost_id, update.end_time, (long)response.cooldown);
                        }
                    }
                }break;

            case dkprotocol.MessageType.MsgType_CombatResult:
                {
                    dkprotocol.CombatResult response = ParseMessage<dkprotocol.CombatResult>(tcpMsg);
                    if (response != null)
                    {
                        // A failed result raises only the failure event. On success the summary
                        // and resupply JSON are parsed only if there is a subscriber, and the
                        // summary's player name is sanitized first.
                        if (!response.success)
                        {
                            if (OnCombatResultFailedReceived != null)
                                OnCombatResultFailedReceived();
                        }
                        else if (OnCombatResultReceived != null)
                        {
                            CombatSummary combatSummary = Newtonsoft.Json.JsonConvert.DeserializeObject<CombatSummary>(response.summary_json);
                            ResupplyData resupplyData = ResupplyData.CreateFromJSON(response.resupply_json);

                            combatSummary.player_name = DkUtil.SanitizePlayerInput(combatSummary.player_name);

                            OnCombatResultReceived(combatSummary, resupplyData);
                        }
                    }
                }break;

            case dkprotocol.MessageType.MsgType_ValidatePurchaseReceiptResult:
                {
                    dkprotocol.ValidatePurchaseReceiptResult response = ParseMessage<dkprotocol.ValidatePurchaseReceiptResult>(tcpMsg);
                    if (response != null && OnValidateReceiptResultReceived != null)
                    {
                        // The result enum is passed as a raw uint together with the transaction id
                        // it refers to.
                        OnValidateReceiptResultReceived((uint)response.result, response.requested_external_transaction_id);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_FulfillmentStatusNotification:
                {
                    dkprotocol.FulfillmentStatusNotification response = ParseMessage<dkprotocol.FulfillmentStatusNotification>(tcpMsg);
                    if (response != null && OnFulfillmentStatusNotification != null)
                    {
                        OnFulfillmentStatusNotification((uint)response.result, response.requested_external_transaction_id);
                    }
                }break;

            case dkprotocol.MessageType.MsgType_DailyRaidScheduleJson:
                {
                    dkprotocol.JsonData scheduledRaidData = ParseMessage<dkprotocol.JsonData>(tcpMsg);
                    if (scheduledRaidData != null)
                    {
                        // The schedule is stored in GameManager before subscribers run, and the
                        // next daily-raid notification is scheduled whether or not anyone is
                        // subscribed.
                        ScheduledRaidData schedule = Newtonsoft.Json.JsonConvert.DeserializeObject<ScheduledRaidData>(scheduledRaidData.json);
                        GameManager.DailyRaid = schedule;
                        if (OnScheduledRaidDataReceived != null)
                        {
                            OnScheduledRaidDataReceived(schedule);
                        }
                        NotificationController.ScheduleNextDailyRaidReady();
                    }
                }break;

            case dkprotocol.MessageType.MsgType_InformClientOfSocialIncentiveGrant:
                {
                    // No payload is read; the message only sets the flag for the login reward
                    // display.
                    LoginUIController.SetShouldShowReward(true);
                }break;

            case dkprotocol.MessageType.MsgType_SubmitCSTicketResult:
                {
                    dkprotocol.SubmitCSTicketResult response = ParseMessage<dkprotocol.SubmitCSTicketResult>(tcpMsg);
                    if (response != null && OnFormResponseReceived != null)
                    {
                        OnFormResponseReceived(response.ticket_collected_ok);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildStatusResponse:
                {
                    // Each guild reply is parsed and handed to GuildController only when parsing
                    // returns an object.
                    dkprotocol.GuildStatusResponse response = ParseMessage<dkprotocol.GuildStatusResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildStatusResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildUpdateResponse:
                {
                    dkprotocol.GuildUpdateResponse response = ParseMessage<dkprotocol.GuildUpdateResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildUpdateResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_CreateGuildResponse:
                {
                    dkprotocol.CreateGuildResponse response = ParseMessage<dkprotocol.CreateGuildResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleCreateGuildResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildInviteResponse:
                {
                    dkprotocol.GuildInviteResponse response = ParseMessage<dkprotocol.GuildInviteResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildInviteResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ProcessJoinResponse:
                {
                    dkprotocol.ProcessJoinResponse response = ParseMessage<dkprotocol.ProcessJoinResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleProcessJoinRequestReceived(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildInviteAcceptDeclineResponse:
                {
                    dkprotocol.GuildInviteAcceptDeclineResponse response = ParseMessage<dkprotocol.GuildInviteAcceptDeclineResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildInviteAcceptDeclineResponseReceived(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildArmyTotalResponse:
                {
                    dkprotocol.GuildArmyTotalResponse response = ParseMessage<dkprotocol.GuildArmyTotalResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildArmyTotalResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildArmyTransactionResponse:
                {
                    dkprotocol.GuildArmyTransactionResponse response = ParseMessage<dkprotocol.GuildArmyTransactionResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildArmyTransactionResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_CancelGuildInviteResponse:
                {
                    dkprotocol.CancelGuildInviteResponse response = ParseMessage<dkprotocol.CancelGuildInviteResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleCancelInviteResponseReceived(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ServerStatusResponse:
                {
                    dkprotocol.ServerStatusResponse response = ParseMessage<dkprotocol.ServerStatusResponse>(tcpMsg);
                    if (response != null)
                    {
                        // The manifest handling and guild-window check run only once a completed
                        // manifest exists. Subscribers are notified in either case.
                        if (LoginController.CompletedManifest != null)
                        {
                            LoginController.CompletedManifest.HandleServerStatusResponse(response);
                            BuildUIController.CheckDisableGuildWindow();
                        }
                        if (OnServerStatusResponseReceived != null)
                        {
                            OnServerStatusResponseReceived(response);
                        }
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildSearchResponse:
                {
                    dkprotocol.GuildSearchResponse response = ParseMessage<dkprotocol.GuildSearchResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildSearchResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_PromoteDemoteResponse:
                {
                    dkprotocol.PromoteDemoteResponse response = ParseMessage<dkprotocol.PromoteDemoteResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandlePromoteDemoteGuildMember(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_BanishGuildMemberResponse:
                {
                    dkprotocol.BanishGuildMemberResponse response = ParseMessage<dkprotocol.BanishGuildMemberResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleBanishGuildMember(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildChatResponse:
                {
                    dkprotocol.GuildChatResponse response = ParseMessage<dkprotocol.GuildChatResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildChatResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_DisableChat:
                {
                    dkprotocol.DisableChat response = ParseMessage<dkprotocol.DisableChat>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleDisableChat(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ResetArmyWithdrawalCooldownResponse:
                {
                    dkprotocol.ResetArmyWithdrawalCooldownResponse response = ParseMessage<dkprotocol.ResetArmyWithdrawalCooldownResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleResetArmyWithdrawalCooldownResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ResetArmyDonationCooldownResponse:
                {
                    dkprotocol.ResetArmyDonationCooldownResponse response = ParseMessage<dkprotocol.ResetArmyDonationCooldownResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleResetArmyDonationCooldownResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_TournamentStatusResponse:
                {
                    // Tournament messages go to TournamentController; a payout passes only its gem
                    // and dreadstone amounts.
                    dkprotocol.TournamentStatusResponse response = ParseMessage<dkprotocol.TournamentStatusResponse>(tcpMsg);
                    if (response != null)
                    {
                        TournamentController.HandleGuildTournamentStatusResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_TournamentResults:
                {
                    dkprotocol.TournamentResults response = ParseMessage<dkprotocol.TournamentResults>(tcpMsg);
                    if (response != null)
                    {
                        TournamentController.HandleTournamentResults(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_TournamentPayout:
                {
                    dkprotocol.TournamentPayout response = ParseMessage<dkprotocol.TournamentPayout>(tcpMsg);
                    if (response != null)
                    {
                        TournamentController.HandleTournamentReward(response.gems, response.dreadstones);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ActiveImmortalResponse:
                {
                    dkprotocol.ActiveImmortalResponse response = ParseMessage<dkprotocol.ActiveImmortalResponse>(tcpMsg);
                    if (response != null)
                    {
                        // Player data is updated before subscribers are notified, so handlers see
                        // the new immortal state.
                        if (GameManager.CurrentPlayer != null)
                            GameManager.CurrentPlayer.ImmortalsDataChanged(response);
                        if (OnActiveImmortalResponseReceived != null)
                            OnActiveImmortalResponseReceived(response);
                    }
                    else { }
                }break;

            case dkprotocol.MessageType.MsgType_SubmitEmailAddressResponse:
                {
                    dkprotocol.SubmitEmailAddressResponse response = ParseMessage<dkprotocol.SubmitEmailAddressResponse>(tcpMsg);
                    if (response != null && OnSubmitEmailAddressResponseReceived != null)
                    {
                        OnSubmitEmailAddressResponseReceived(response.status);
                    }
                } break;
            case dkprotocol.MessageType.MsgType_JoinGuildResponse:
                {
                    dkprotocol.JoinGuildResponse response = ParseMessage<dkprotocol.JoinGuildResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleJoinGuildResponse(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildPlayerQuitResponse:
                {
                    dkprotocol.GuildPlayerQuitResponse response = ParseMessage<dkprotocol.GuildPlayerQuitResponse>(tcpMsg);
                    if (response != null)
                    {
                        // Only the status field of the quit reply is passed on.
                        GuildController.HandleGuildPlayerQuitResponse(response.status);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_ViewDungeonResponse:
                {
                    dkprotocol.ViewDungeonResponse response = ParseMessage<dkprotocol.ViewDungeonResponse>(tcpMsg);
                    if (response != null && OnViewDungeonResponseReceived != null)
                    {
                        OnViewDungeonResponseReceived(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_GuildAchievementsResponse:
                {
                    dkprotocol.GuildAchievementsResponse response = ParseMessage<dkprotocol.GuildAchievementsResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildAchievementsResponse(response);
                    }
                } break;
            case dkprotocol.MessageType.MsgType_GuildDonateGoldResponse:
                {
                    dkprotocol.GuildDonateGoldResponse response = ParseMessage<dkprotocol.GuildDonateGoldResponse>(tcpMsg);
                    if (response != null)
                    {
                        GuildController.HandleGuildDonateGoldResponse(response);
                    }
                } break;
            case dkprotocol.MessageType.MsgType_NewQuestInformation:
                {
                    // Quest news and completions are passed to QuestController when the parse
                    // succeeds.
                    dkprotocol.NewQuestInformation response = ParseMessage<dkprotocol.NewQuestInformation>(tcpMsg);
                    if (response != null)
                    {
                        QuestController.HandleNewQuest(response);
                    }
                } break;

            case dkprotocol.MessageType.MsgType_NotifyQuestComplete:
                {
                    dkprotocol.NotifyQuestComplete response = ParseMessage<dkprotocol.NotifyQuestComplete>(tcpMsg);
                    if (response != null)
                    {
                        QuestController.HandleQuestComplete(response);
                    } 
                } break;
            case dkprotocol.MessageType.MsgType_NotificationMessages:
                {
                    dkprotocol.NotificationMessages response = ParseMessage<dkprotocol.NotificationMessages>(tcpMsg);
                    if (response != null)
                    {
                        // The notification JSON is deserialized whether or not a handler is
                        // subscribed, but is delivered only when both exist.
                        NotificationData notificationData = Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationData>(response.json);
                        if (notificationData != null && OnNotificationDataReceived != null)
                        {
                            OnNotificationDataReceived(notificationData);
                        }
                    }
                } break;
            
            case dkprotocol.MessageType.MsgType_UpdateGamblingWheelSpins:
                {
                }break;

            case dkprotocol.MessageType.MsgType_SpinGamblingWheelResult:
                {
                }break;

            // Unlisted message types are dropped without reading their payload.
            default:
                {
                } break;
        }
    }


    /// <summary>
    /// Called by the UEP connection's ConnectionLost event. It only logs and sets the flag; the
    /// actual shutdown happens at the end of the next Process call.
    /// </summary>
    private static void HandleUEPDisconnect(Connection sender)
    {
        TelemetryManager.LogGameErrorConnectivity("Lost connection to UEP.", string.Empty);
        m_disconnectUepAfterNextProcess = true;
    }

    /// <summary>
    /// Opens the UEP connection with the address and port stored from the last SUCCESS login
    /// result, so it must follow that result.
    /// </summary>
    internal static void StartUEPConnect()
    {
        SwrveLight.PostAnonEvent("entry.start_uep_connect");

        if (!ConnectToUEP())
        {
            TelemetryManager.LogGameErrorConnectivity("Failed to connect to UEP process.", string.Empty);
        }
        
        OnLoginStateUpdate(LoginState.UEPConnected);
    }


    /// <summary>
    /// Resets UEPEncryptDone and starts encryption, then reports UEPEncrypted without waiting for
    /// the ack.
    /// </summary>
    internal static void StartUEPEncrypt()
    {
        InitEncryptWithUEP();
        OnLoginStateUpdate(LoginState.UEPEncrypted);
    }
    /// <summary>
    /// Proves the session to the UEP server by sending the token from the login result.
    /// UEPEncryptDone turns true once the request is queued, and NetworkController then starts
    /// waiting for the country code.
    /// </summary>
    internal static void StartUEPAuthenticate()
    {
        dkprotocol.ClientUEPConnect uepAuth = new dkprotocol.ClientUEPConnect();
        uepAuth.uep_token = m_uepToken;
        SendMessageToUEP<dkprotocol.ClientUEPConnect>(dkprotocol.MessageType.MsgType_ClientUEPConnect, uepAuth);
        UEPEncryptDone = true;

        MonoSingleton<NetworkController>.Instance.StartWaitForCountryCode();
    }

    /// <summary>
    /// The only place LoginState.Success is raised; the caller decides when login has fully
    /// finished.
    /// </summary>
    public static void SendLoginStateSuccess()
    {
        OnLoginStateUpdate(LoginState.Success);
    }
}
