/*
 * Gathers everything build mode needs before entering it. On begin it caches the gem count, blocks
 * the action queue, attaches five ClientNet handlers, and sends a game-data request and a
 * server-status request. When player data arrives, the incoming player replaces the current one
 * and override data is requested. The player, sync clock, override and notification handlers each
 * set a flag and call CheckForGameStart. Once all four flags are set, that method updates platform
 * achievements, fetches MTX items and moves the state machine on. OnStateEnd detaches the same
 * five handlers.
 */
using Newtonsoft.Json;

//The SyncState will load up and sync to the server, then load the BuildModeState
public class SyncState : IGameState {
    /// <summary>
    /// Read only in CheckForGameStart. Build_Mode always goes to BuildModeState, while
    /// Build_Mode_Reconnect may use a loading-screen transition instead.
    /// </summary>
    public enum SyncType { Build_Mode, Build_Mode_Reconnect }
    
    /// <summary>
    /// These four flags are only ever set to true in this class, each by its own response handler,
    /// and together they gate CheckForGameStart.
    /// </summary>
    bool m_gotPlayerData			    = false;
    bool m_gotSyncClock 			    = false;
    bool m_gotOverrideResponse          = false;
    bool m_gotNotifications             = false;
    SyncType m_syncType;
    bool m_requestResupply;
    bool m_purchasePremium;

    /// <summary>
    /// Holds the gem balance captured in OnStateBegin and is copied onto the incoming player; it
    /// stays 0 when no current player existed yet.
    /// </summary>
    uint m_cachedGems = 0;
    
    public SyncState(SyncState.SyncType syncType, bool requestResupply = false, bool purchasePremium = false) {
        m_syncType = syncType;
        m_requestResupply = requestResupply;
        m_purchasePremium = purchasePremium;
    }
    
    #region Interface
    //GameState

    public void OnStateBegin() {
        DKQuality.ResetCreatureIconState();
        if (GameManager.CurrentPlayer != null) {
            m_cachedGems = GameManager.CurrentPlayer.gems;
        }
        ActionQueue.Block();
        // Handlers are attached before the requests below are sent, so an early reply still
        // reaches this state.
        ClientNet.OnPlayerReceived += OnPlayerReceived;
        ClientNet.OnSyncClockReceived += HandleSyncClock;
        ClientNet.OnOverrideDataReceived += OnOverrideDataResponse;
        ClientNet.OnNotificationDataReceived += this.OnNotificationDataReceived;
        ClientNet.OnSpenderConversionOfferReceived += this.OnShowSpenderConversionOffer;

        dkprotocol.ClientRequestGameData gameDataRequest = new dkprotocol.ClientRequestGameData();
        gameDataRequest.platform = (uint)DKConsts.Platform;
        // The resupply and premium flags come straight from the constructor arguments.
        gameDataRequest.request_resupply = m_requestResupply;
        gameDataRequest.purchase_premium = m_purchasePremium;
        gameDataRequest.request_type = dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA;

        ClientNet.SendMessageToUEP<dkprotocol.ClientRequestGameData>(dkprotocol.MessageType.MsgType_ClientRequestGameData, gameDataRequest,
                                                                    ClientNet.Compression.None);
        ClientNet.SendEmptyMessageToUEP(dkprotocol.MessageType.MsgType_ServerStatusRequest);
    }

    public void OnStateEnd() {
        ClientNet.OnPlayerReceived -= OnPlayerReceived;
        ClientNet.OnSyncClockReceived -= HandleSyncClock;
        ClientNet.OnOverrideDataReceived -= OnOverrideDataResponse;
        ClientNet.OnNotificationDataReceived -= this.OnNotificationDataReceived;
        ClientNet.OnSpenderConversionOfferReceived -= this.OnShowSpenderConversionOffer;
    }

    public void OnDisconnect()
    {
        LoadingScreen.HandleDisconnect(0);
    }
    
    public void OnLoadStateView() {}
    
    private void OnPlayerReceived(PlayerData player) 
    {
		// Streak content is requested only when a previous player exists and the streak value
		// changed; a changed win streak wins over the loss streak. For example, a win streak going
		// from 4 to 5 hits the default case, the four-or-more request. With no previous player,
		// the PlayHaven login request is sent instead.
		if( GameManager.CurrentPlayer != null && player != null && PlayHaven.PlayHavenManager.Instance != null )
		{
            if (player.win_streak > 0 && player.win_streak != GameManager.CurrentPlayer.win_streak)
            {
                switch (player.win_streak)
                {
                    case 1:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_success");
                        break;
                    case 2:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_success_2_in_a_row");
                        break;
                    case 3:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_success_3_in_a_row");
                        break;
                    default:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_success_4_in_a_row_or_more");
                        break;
                }
            }
            else if (player.loss_streak > 0 && player.loss_streak != GameManager.CurrentPlayer.loss_streak)
            {
                switch (player.loss_streak)
                {
                    case 1:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_fail");
                        break;
                    case 2:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_fail_2_in_a_row");
                        break;
                    case 3:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_fail_3_in_a_row");
                        break;
                    default:
                        PlayHaven.PlayHavenManager.Instance.ContentRequest("battle_fail_4_in_a_row_or_more");
                        break;
                }
            }
		} 
		else if ( player != null && PlayHaven.PlayHavenManager.Instance != null )
		{
			DkUtil.PlayhavenRequest_Login( player );
		}

        player.gems = m_cachedGems; //don't overwrite the gem balance until the server has received a timestamp from us
        if (GameManager.CurrentPlayer != null) ClientNet.OnNameDungeonResponseReceived -= GameManager.CurrentPlayer.DungeonNameChanged;
        GameManager.CurrentPlayer = player;
        m_gotPlayerData = true;

        // Subscribes the new player to dungeon name changes; the previous player's handler is
        // removed before the player is replaced.
        if (GameManager.CurrentPlayer != null)
        {
            ClientNet.OnNameDungeonResponseReceived += GameManager.CurrentPlayer.DungeonNameChanged;
            TelemetryManager.RegisterForCurrentPlayerUpdates(true);

            // Achievements not yet marked unlock_processed are handed to the player's cache.
            foreach (PlayerData.AchievementRecord record in GameManager.CurrentPlayer.achievements)
            {
                if (!record.unlock_processed)
                {
                    GameManager.CurrentPlayer.AddCachedAchievement(record);
                }
            }
            SpenderConversionOfferController.TryEnableOfferUI();
        }

        // Override data is requested only here, once the new player has been stored, so the
        // override response comes after player data.
        ClientNet.SendEmptyMessageToUEP(dkprotocol.MessageType.MsgType_ClientRequestOverrideData);
        CheckForGameStart();
    }

    private void OnOverrideDataResponse(dkprotocol.OverrideDataSetResponse respMsg) 
    {
        // Each override section is optional. Building and creature overrides patch the current
        // CoreData in place, before any core section replaces it.
        if (respMsg.buildings != null)
        {
            BuildingDataOverride bldOverride = JsonConvert.DeserializeObject<BuildingDataOverride>(respMsg.buildings.json);
            bldOverride.UpdateBuildingDataFromOverrides(GameManager.CoreData);
        }

        if (respMsg.creatures != null)
        {
            CreatureDataOverride creatureOverride = JsonConvert.DeserializeObject<CreatureDataOverride>(respMsg.creatures.json);
            creatureOverride.UpdateCreatureDataFromOverrides(GameManager.CoreData);
        }

        if (respMsg.core != null)
        {
            // The core section is deserialized into a fresh CoreData, merged with the existing
            // data, which may have just been patched above, and then installed as
            // GameManager.CoreData.
            CoreData newCoreData = JsonConvert.DeserializeObject<CoreData>(respMsg.core.json);
            newCoreData.MergeWith(GameManager.CoreData);
            GameManager.CoreData = newCoreData;
        }

        m_gotOverrideResponse = true;
        CheckForGameStart();
    }

    private void OnNotificationDataReceived(NotificationData noteData)
    {
        GameManager.CsNotifications = noteData;
        m_gotNotifications = true;
        CheckForGameStart();
    }

    private void OnShowSpenderConversionOffer(dkprotocol.ShowSpenderConversionOffer msg)
    {
        SpenderConversionOfferController.SurfaceOffer(msg.offer_start_time_ms, msg.offer_duration_ms);
    }

    private void HandleSyncClock(long clock) 
    {
        // The local clock is synced before the flag is set, so game start never runs on an
        // unsynced clock.
        SyncClock.SyncToRemote(clock);
        m_gotSyncClock = true;
        CheckForGameStart();
    }

    private void CheckForGameStart()
    {
        // All four responses are needed before leaving; each handler sets its flag and calls here,
        // so arrival order does not matter.
        if (m_gotPlayerData && m_gotSyncClock && m_gotOverrideResponse && m_gotNotifications)
        {
            if (SocialController.isDeviceAmazon())
            {
                MonoSingleton<SocialController>.Instance.AmazonUpdatePlatformAchievements();
            }
            else
            {
                MonoSingleton<SocialController>.Instance.UpdatePlatformAchievements();
            }
            MTXManager.GetMTXItems();

            // Enum values not listed here leave the state unchanged, though the immortals
            // notifications below still run.
            switch(m_syncType)
            {
                case SyncType.Build_Mode:
                    GameStateMachine.GameState = new BuildModeState();
                    break;
                case SyncState.SyncType.Build_Mode_Reconnect:
                    // A reconnect during the welcome tutorial while the BuildDungeon scene is
                    // loaded goes through the loading screen rather than creating a new
                    // BuildModeState.
                    if (GameManager.CurrentPlayer.saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_WELCOME &&
                        UnityEngine.Application.loadedLevelName == "BuildDungeon")
                    {
                        LoadingScreen.BeginTransitionFromReconnect();
                    }
                    else
                    {
                        GameStateMachine.GameState = new BuildModeState();
                    }
                    break;
            }
            // This runs after the new state has been assigned and reads the player stored in
            // OnPlayerReceived.
            GameManager.CurrentPlayer.UpdateImmortalsNotifications();
        }
    }
    
    private void OnDungeonViewLoaded()
    {
    }
    #endregion
}
