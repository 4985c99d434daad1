/*
 * Shows another player's dungeon, found either by numeric player id or by a third-party account
 * name and platform. OnStateBegin disables the UI, attaches the view-response and load-complete
 * handlers, and sends a ViewDungeonRequest. When neither identifier is set, it returns to a
 * build-mode sync instead. A successful response is deserialized, its player-entered names are
 * sanitized, and it becomes the current player before the loading screen switches to the dungeon
 * view. OnLoadStateView then loads the visit scene, centers the camera and re-enables the UI.
 * Failed or empty responses fall back to SyncState Build_Mode.
 */
using System;
using Newtonsoft.Json;

public class VisitDungeonState : IGameState {

	/// <summary>
	/// A value of 0 means the account name identifies the dungeon instead.
	/// </summary>
	ulong m_playerId;
	string m_playerAccountName = string.Empty;
	dkprotocol.GuildInviteRequest.ThirdParty m_playerAccountPlatform;

	public VisitDungeonState(ulong playerId) 
	{
		m_playerId = playerId;
		m_playerAccountName = string.Empty;
	}
    public VisitDungeonState(string playerAccountName, dkprotocol.GuildInviteRequest.ThirdParty platform) 
	{
		m_playerId = 0;
		m_playerAccountName = playerAccountName;
		m_playerAccountPlatform = platform;
    }
    
    #region Interface
    //GameState
    
	public void OnStateBegin() 
	{
		// At least one identifier must be set; otherwise no request is sent and the state hands
		// straight back to a build sync.
		if( (m_playerId != 0) || (m_playerAccountName != string.Empty) )
		{
			UICamera.State = UICamera.UIState.UI_HARD_DISABLED;

	        ClientNet.OnViewDungeonResponseReceived += OnDungeonDataReceived;
	        LoadingScreen.OnLoadDungeonViewComplete += OnLoadStateView;
			
	        dkprotocol.ViewDungeonRequest viewRequest = new dkprotocol.ViewDungeonRequest();

			// A nonzero player id takes precedence over the account name.
			if (m_playerId != 0)
			{
				viewRequest.player_id = m_playerId;
			} 
			else 
			{
				dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo     accountInfo = new dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo  ();
				accountInfo.account_id = m_playerAccountName;
				// KONGREGATE and GAME_CIRCLE both map to NOT_FACEBOOK_OR_TWITTER. Any other
				// platform leaves accountInfo.type at its default value.
				switch (m_playerAccountPlatform)
				{
					case dkprotocol.GuildInviteRequest.ThirdParty.KONGREGATE: {
						accountInfo.type = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER;
						break;
					}
					case dkprotocol.GuildInviteRequest.ThirdParty.FACEBOOK: {
						accountInfo.type = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.FACEBOOK;
						break;
					}
					case dkprotocol.GuildInviteRequest.ThirdParty.GAME_CIRCLE: {
						accountInfo.type = dkprotocol.ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER;
						break;
					}
					default: {
						break;
					}
				}
				viewRequest.account_info = accountInfo;
			}

	        ClientNet.SendMessageToUEP<dkprotocol.ViewDungeonRequest>(dkprotocol.MessageType.MsgType_ViewDungeonRequest, viewRequest,
	                                                                  ClientNet.Compression.None);
	        TelemetryManager.LogVisitDungeon("Visit");
	        EffectController.SetDefaultAmbientLights(PVEAmbientColorManager.GetDungeonColorSet("visit_dungeon", 0),
	                                                 PVEAmbientColorManager.GetDungeonColorDuration());
		} 
		else 
		{
			GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
		}
	}
	
	public void OnStateEnd() 
	{
        // These detach the same two handlers attached in OnStateBegin, and the UI is re-enabled
        // whether or not a view ever loaded.
        ClientNet.OnViewDungeonResponseReceived -= OnDungeonDataReceived;
        LoadingScreen.OnLoadDungeonViewComplete -= OnLoadStateView;

        UICamera.State = UICamera.UIState.UI_ENABLED;
    }
    
    public void OnDisconnect() 
    {
        // The game goes back to the title screen when there is no network controller, or when the
        // player is in the main tutorial and the disconnect was not idle. Every other case retries
        // through LoginState.
        if (MonoSingleton<NetworkController>.Instance == null || 
            (DkUtil.InMainTutorial && !MonoSingleton<NetworkController>.Instance.IsIdleDisconnect))
        {
            UnityEngine.Application.LoadLevel("TitleScreen");
        }
        else
        {
            GameStateMachine.GameState = new LoginState(true);
        }
    }
    
    public void OnLoadStateView() 
    {
        UnityEngine.Application.LoadLevelAdditive("VisitView");

        // The camera centers on the dungeon heart if one exists, otherwise on the middle of the
        // layout. For example, a 40 by 30 layout centers on (20, 15).
        CameraController cameraController = (CameraController)UnityEngine.Object.FindObjectOfType(typeof(CameraController));
        DungeonData.Building dungeonHeart = GameManager.DungeonData.GetDungeonHeart();
        if (cameraController != null && dungeonHeart != null)
        {
            cameraController.CenterOn(dungeonHeart);
        }
        else if (cameraController != null && GameManager.Layout != null)
        {
            cameraController.CenterOn(new IntVector2(GameManager.Layout.Width / 2, GameManager.Layout.Height / 2));
        }
        UICamera.State = UICamera.UIState.UI_ENABLED;
    }
    
    private void OnDungeonDataReceived(dkprotocol.ViewDungeonResponse msg)
    {
        if (msg.success && msg.jsonSpecified)
        {
            PlayerData player = JsonConvert.DeserializeObject<PlayerData>(msg.json);
            // A response that deserializes to null drops back to a build-mode sync without
            // changing the current player.
            if (player == null)
            {
                GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
                return;
            }
            player.dungeon_name = DkUtil.SanitizePlayerInput(player.dungeon_name);
            player.guild_name = DkUtil.SanitizePlayerInput(player.guild_name);
            //Sanitize all combat summaries
            foreach (CombatSummary cs in player.combat_summaries)
            {
                cs.player_name = DkUtil.SanitizePlayerInput(cs.player_name);
            }

            foreach (CombatSummary cs in player.outgoing_combat_summaries)
            {
                cs.player_name = DkUtil.SanitizePlayerInput(cs.player_name);
            }
            
            // A null player has already gone back to a normal build sync above.
            if (player != null)
            {
                GameManager.CurrentPlayer = player;
				// Only the loading-screen state is set here. The scene itself loads in
				// OnLoadStateView, which OnStateBegin attached to
				// LoadingScreen.OnLoadDungeonViewComplete.
				LoadingScreen.SetState(LoadingScreen.State.LoadingDungeonView);
            }

            // do not continue to use the other play mode's creature manager
            GameManager.CreatureManager = null;
        } 
        else 
        {
			// This covers an unsuccessful response as well as one without JSON.
			GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
        }
    }

    #endregion
}
