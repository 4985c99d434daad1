/*
 * Drives login. On entry it may load cached game data, then starts the network login and moves the
 * connection through each encryption and authentication step as ClientNet reports progress. After
 * success it requests full game data and sends the cache's hash, so the server can reply that the
 * cache is current. A fresh response is parsed into GameManager.CoreData and written to the cache.
 * Once all data is present, the machine moves to SyncState.
 */
using System.IO;
using Ionic.Zlib;
using dkprotocol;
using Newtonsoft.Json;
using UnityEngine;

public class LoginState : IGameState
{
    private bool m_reconnect;
    /// <summary>
    /// Hash of the cache file's raw bytes. LoadDataFromCache sets it and the data request sends it;
    /// it becomes 0 after a failed cache read.
    /// </summary>
    private ulong m_dataHash;
    private readonly string m_dataCacheFileName = "cache.jsf";

    /// <summary>
    /// Until asset bundles are ready, a reconnect is treated as a first login, so CheckForGameStart
    /// initializes the bundles.
    /// </summary>
    public LoginState( bool reconnect )
    {
        if( BundleManager.BundlesReady == false )
            reconnect = false;

        m_reconnect = reconnect;
    }

    public void OnStateBegin()
    {
        // Both handlers are attached before DoLogin starts the connection. They are removed in
        // OnStateEnd, which GameStateMachine calls when the next state is assigned.
        ClientNet.OnLoginStateUpdate += HandleLoginUpdate;
        ClientNet.OnFullDataResponse += OnFullDataResponse;

        NetworkController networkController = NetworkController.Instance;
        if( networkController != null )
        {
            // Auto-login is on unless the drop was idle. A not-enough-space drop turns it off,
            // ForceAutoLogin turns it back on, and a declined EULA overrides both. For example, an
            // idle drop with ForceAutoLogin set still logs in automatically.
            bool isAutoLogin = !networkController.IsIdleDisconnect;

            if( LoadingScreen.DropReason == ClientDropped.DropReason.SERVICE_UNAVAILABLE )
                isAutoLogin = false;

            if( LoadingScreen.ForceAutoLogin )
                isAutoLogin = true;

            if( LoadingScreen.EULADeclined )
            {
                LoadingScreen.SetState( LoadingScreen.State.Login );
            }
            else if( isAutoLogin )
            {
                if( m_reconnect )
                    LoadingScreen.SetState( LoadingScreen.State.Reconnecting );

                // The cache is read before DoLogin, so m_dataHash and CoreData are ready when the
                // Success step builds the data request.
                LoadDataFromCache();
                networkController.DoLogin();
            }
            else
            {
                LoadingScreen.HandleDisconnect( 0 );
            }

            // Tears down the dungeon mesh and creature spawner left from an earlier session, when
            // they still exist.
            if( GameManager.DungeonMeshController != null )
            {
                GameManager.DungeonMeshController.gameObject.SendMessage( "Teardown", SendMessageOptions.DontRequireReceiver );
                CreatureSpawnControllerBuild creatureSpawnController = ( CreatureSpawnControllerBuild )GameObject.FindObjectOfType( typeof( CreatureSpawnControllerBuild ) );
                if( creatureSpawnController != null )
                {
                    creatureSpawnController.Teardown();
                }
            }
        }
    }

    public void OnStateEnd()
    {
        ClientNet.OnLoginStateUpdate -= HandleLoginUpdate;
        ClientNet.OnFullDataResponse -= OnFullDataResponse;
    }

    public void OnDisconnect()
    {
        LoadingScreen.HandleDisconnect( 0 );
    }

    public void OnLoadStateView()
    { }

    /// <summary>
    /// Each reported step starts the next, in this order: connect, encrypt and authenticate on the
    /// login server, then the same three on the UEP connection. Each failure goes to a
    /// loading-screen handler, most with a drop reason code; states not listed are ignored.
    /// </summary>
    private void HandleLoginUpdate( ClientNet.LoginState state )
    {
        switch( state )
        {
            case ClientNet.LoginState.LoginConnected:
                ClientNet.StartLoginEncrypt();
                break;
            case ClientNet.LoginState.LoginEncrypted:
                ClientNet.StartLoginAuthenticate();
                break;
            case ClientNet.LoginState.LoginAuthenticated:
                ClientNet.StartUEPConnect();
                break;
            case ClientNet.LoginState.UEPConnected:
                ClientNet.StartUEPEncrypt();
                break;
            case ClientNet.LoginState.UEPEncrypted:
                ClientNet.StartUEPAuthenticate();
                break;
            case ClientNet.LoginState.Success:
                ClientRequestGameData data = new ClientRequestGameData();
                data.platform = ( uint )DKConsts.Platform;
                data.mobile_id = NimbleController.GetMobileID();
                data.sell_id = NimbleBridge_SynergyEnvironment.GetComponent().GetSellId();
                data.language_code = StringTables.PlatformLanguageCodeISO639_1;
                data.country_code = MonoSingleton<AgeGateCountryData>.Instance.CountryCode;
                data.request_type = ClientRequestGameData.RequestType.GAME_DATA;

                // The hash is sent only when CoreData is set, which after LoadDataFromCache means
                // the cache was parsed at least as far as the core JSON.
                if( GameManager.CoreData != null )
                {
                    data.have_data_hash = m_dataHash;
                }

                LoadingScreen.AccountInUseCounter = 0;
                // Requests the user's full data, then the daily raid schedule; OnFullDataResponse
                // handles the data reply.
                ClientNet.SendMessageToUEP<ClientRequestGameData>( MessageType.MsgType_ClientRequestGameData, data );
                ClientNet.SendEmptyMessageToUEP( MessageType.MsgType_ClientRequestDailyRaidSchedule );

                MonoSingleton<SocialController>.Instance.TrySilentFacebookLogin();
                break;
            case ClientNet.LoginState.Fail_Version:
                LoadingScreen.HandleUpdateRequired();
                break;
            case ClientNet.LoginState.Fail_NoUEP:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_NoUEP );
                break;
            case ClientNet.LoginState.Fail_Auth:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_InvalidAuth );
                break;
            case ClientNet.LoginState.Fail_MaxPopulation:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_MaxPopulation );
                break;
            case ClientNet.LoginState.Fail_NoLAS:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_NoLAS );
                break;
            case ClientNet.LoginState.Fail_LASQueueFull:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_LASQueueFull );
                break;
            case ClientNet.LoginState.Fail_StubConnectionAlreadyExists:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_AlreadyAnotherConnection );
                break;
            case ClientNet.LoginState.Fail_InMatch:
                LoadingScreen.HandleUnderAttack();
                break;
            case ClientNet.LoginState.Fail_Unknown:
                LoadingScreen.HandleDisconnect( ( int )DropLoginReason.DropLoginReason_Unknown );
                break;
            default:
                break;
        }
    }

    private void LoadDataFromCache()
    {
        // CoreData is cleared first, so afterwards it is non-null only if the cache file exists
        // and its core JSON parsed.
        GameManager.CoreData = null;

        string path = System.IO.Path.Combine( Application.temporaryCachePath, m_dataCacheFileName );
        if( System.IO.File.Exists( path ) )
        {
            using( FileStream fileStream = new FileStream( path, FileMode.Open, FileAccess.Read ) )
            {
                // The whole file is read into memory to hash it. The stream is then rewound so the
                // same bytes can be decompressed and parsed.
                byte[] fileBytes = new byte[fileStream.Length];
                fileStream.Read( fileBytes, 0, fileBytes.Length );
                m_dataHash = DkUtil.JenkinsHash( fileBytes, 0, 0 );

                //reset to beginning
                fileStream.Seek( 0, SeekOrigin.Begin );

                try
                {
                    FullDataSetResponse respMsg = null;
                    using( GZipStream unzip = new GZipStream( fileStream, CompressionMode.Decompress ) )
                    {
                        respMsg = ClientNet.ParseMessage<FullDataSetResponse>( unzip );
                    }
                    FillCoreDataFromMsg( respMsg.data );
                }
                catch( System.Exception )
                {
                    // Any failure while decompressing, parsing or filling ends here: the hash
                    // becomes 0, and whatever CoreData was assigned before the failure stays.
                    m_dataHash = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stores the response bytes exactly as received and replaces any earlier file.
    /// LoadDataFromCache reads them back through a GZip decompressor, so the cache only loads if
    /// these bytes are in that compressed form.
    /// </summary>
    private void SaveDataToCache( byte[] dataMsg )
    {
        string path = System.IO.Path.Combine( Application.temporaryCachePath, m_dataCacheFileName );
        bool isOk = false;
        try
        {
            using( FileStream fileStream = new FileStream( path, FileMode.Create, FileAccess.Write ) )
            {
                fileStream.Write( dataMsg, 0, dataMsg.Length );
                isOk = true;
            }
        }
        catch( IOException )
        {
        }

        if( !isOk )
        {
        }
    }

    /// <summary>
    /// When the server reports the data is current, the CoreData loaded from the cache is kept and
    /// nothing is written. Otherwise the new data replaces both CoreData and the cache file.
    /// </summary>
    private void OnFullDataResponse( FullDataSetResponse respMsg, byte[] unParsedProto )
    {
        if( respMsg.up_to_date == false )
        {
            FillCoreDataFromMsg( respMsg.data );
            SaveDataToCache( unParsedProto );
        }
        else
        {
        }

        CheckForGameStart();
    }

    /// <summary>
    /// Replaces CoreData with the object parsed from the core JSON, then adds every creature,
    /// building, spell, raid summary and status. Each optional section is set only when the message
    /// includes it.
    /// </summary>
    private void FillCoreDataFromMsg( FullDataSet dataMsg )
    {
        GameManager.CoreData = JsonConvert.DeserializeObject<CoreData>( dataMsg.core.json );
        foreach( JsonData creatureJson in dataMsg.creatures )
        {
            TieredCreatureData creature = JsonConvert.DeserializeObject<TieredCreatureData>( creatureJson.json );
            GameManager.CoreData.AddCreature( creature );
        }
        foreach( JsonData buildingJson in dataMsg.buildings )
        {
            TieredBuildingData building = JsonConvert.DeserializeObject<TieredBuildingData>( buildingJson.json );
            GameManager.CoreData.AddBuilding( building );
        }
        foreach( JsonData spellJson in dataMsg.spells )
        {
            TieredSpellData spell = JsonConvert.DeserializeObject<TieredSpellData>( spellJson.json );
            GameManager.CoreData.AddSpell( spell );
        }
        foreach( PVEDefenseRaidSummary summary in dataMsg.defense_raids )
        {
            GameManager.CoreData.AddDefenseRaidSummary( new DefenseRaidSummary( summary ) );
        }
        foreach( dkprotocol.PVEAttackRaidSummary summary in dataMsg.attack_raids )
        {
            GameManager.CoreData.AddAttackRaidSummary( new PVEAttackRaidSummary( summary ) );
        }
        if( dataMsg.achievements != null )
        {
            AchievementsData achievements = JsonConvert.DeserializeObject<AchievementsData>( dataMsg.achievements.json );
            GameManager.CoreData.Achievements = achievements;
        }
        if( dataMsg.guild_achievements != null )
        {
            GuildAchievementsData guildAchievements = JsonConvert.DeserializeObject<GuildAchievementsData>( dataMsg.guild_achievements.json );
            GameManager.CoreData.GuildAchievements = guildAchievements;
        }
        if( dataMsg.boosts != null )
        {
            BoostData boostData = JsonConvert.DeserializeObject<BoostData>( dataMsg.boosts.json );
            GameManager.CoreData.Boosts = boostData;
        }
        foreach( JsonData statusJson in dataMsg.statuses )
        {
            StatusData statusData = JsonConvert.DeserializeObject<StatusData>( statusJson.json );
            GameManager.CoreData.AddStatus( statusData );
        }
        if( dataMsg.store != null )
        {
            StoreData store = JsonConvert.DeserializeObject<StoreData>( dataMsg.store.json );
            GameManager.CoreData.Store = store;
        }
        if( dataMsg.guildPerks != null )
        {
            GuildPerkData store = JsonConvert.DeserializeObject<GuildPerkData>( dataMsg.guildPerks.json );
            GameManager.CoreData.GuildPerks = store;
        }
        if( dataMsg.scheduled_events != null )
        {
            ScheduledEventData scheduledEvents = JsonConvert.DeserializeObject<ScheduledEventData>( dataMsg.scheduled_events.json );
            GameManager.CoreData.ScheduledEvents = scheduledEvents;
        }
        if( dataMsg.scheduled_tournaments != null )
        {
            ScheduledTournamentData tournaments = JsonConvert.DeserializeObject<ScheduledTournamentData>( dataMsg.scheduled_tournaments.json );
            GameManager.CoreData.ScheduledTournaments = tournaments;
        }
        if( dataMsg.leagues != null )
        {
            LeagueData leagues = JsonConvert.DeserializeObject<LeagueData>( dataMsg.leagues.json );
            GameManager.CoreData.League = leagues;
        }
        if( dataMsg.challenges != null )
        {
            Challenges challenges = JsonConvert.DeserializeObject<Challenges>( dataMsg.challenges.json );
            GameManager.CoreData.Challenges = challenges;
        }
        if( dataMsg.quests != null )
        {
            QuestData quests = JsonConvert.DeserializeObject<QuestData>( dataMsg.quests.json );
            quests.Reset();
            GameManager.CoreData.Quests = quests;
        }
    }

    /// <summary>
    /// Moves on only when CoreData reports that all data is present. A reconnect unloads unused
    /// assets, a first login initializes bundles, and the same flag picks the SyncState type.
    /// </summary>
    private void CheckForGameStart()
    {
        if( GameManager.CoreData != null && GameManager.CoreData.HaveAllData() )
        {
            if( m_reconnect )
            {
                Resources.UnloadUnusedAssets();
            }
            else
            {
                BundleManager.InitBundles();
            }

            if( m_reconnect )
                GameStateMachine.GameState = new SyncState( SyncState.SyncType.Build_Mode_Reconnect );
            else
                GameStateMachine.GameState = new SyncState( SyncState.SyncType.Build_Mode );
        }
        else
        {
        }
    }
}
