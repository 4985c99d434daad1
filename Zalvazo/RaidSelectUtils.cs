/*
 * Holds the static rules for raid cost and affordability, plus the routine that launches each raid
 * mode. GetScheduledRaid supplies the current exclusive raid. Its id is checked against the
 * player's one completed-scheduled-raid record to tell whether it is still open and whether a
 * retry costs gems. StartRaid checks minions, funds and the PvP cave-in boost, marks the build UI
 * as pending a match, deducts the cost and sends the mode's request. Several checks show a dialog
 * whose confirm button calls StartRaid again with the same arguments. The guild and friend test
 * modes finish in one-shot response handlers that either load the fetched dungeon for a PvP raid
 * or go back to build mode.
 */
using System;

using UnityEngine;
using Newtonsoft.Json;

using dkprotocol;

public class RaidSelectUtils
{
    /// <summary>
    /// In the main tutorial, a raid with id uint.MaxValue is returned only until the defense raid
    /// tutorial is completed, and null after that. Outside the tutorial, the daily raid schedule is
    /// asked for the raid at the synced clock time. It is keyed by the current scheduled event, or
    /// by an empty key when no event is running. With no schedule loaded, the result is null.
    /// </summary>
    public static ScheduledRaidData.ScheduledRaid GetScheduledRaid()
    {
        if (DkUtil.InMainTutorial)
        {
            if (!GameManager.CurrentPlayer.completed_tutorial_defense_raid)
            {
                return new ScheduledRaidData.ScheduledRaid() { id = uint.MaxValue };
            }

            return null;
        }

        if (GameManager.DailyRaid != null)
        {
            ScheduledEventData.ScheduledEvent ev = GameManager.CoreData.ScheduledEvents.CurrentEvent;

            return GameManager.DailyRaid.GetScheduledRaidAtTime(SyncClock.Current, ev != null ? ev.key : string.Empty);
        }

        return null;
    }

    public static bool IsRaidAvailable()
    {
        ScheduledRaidData.ScheduledRaid raid = GetScheduledRaid();
        // A raid counts as available when one is scheduled and the player has not won it; a lost
        // attempt leaves it available.
        return (raid != null && !HasCompletedScheduledRaid(raid.id));
    }

    public static bool HasCompletedScheduledRaid(uint scheduledRaidId)
    {
        // Only the single stored record is compared, so a win on an earlier scheduled raid with
        // another id does not count for this one.
        return (GameManager.CurrentPlayer != null &&
                GameManager.CurrentPlayer.completed_scheduled_raid != null &&
                GameManager.CurrentPlayer.completed_scheduled_raid.id == scheduledRaidId &&
                GameManager.CurrentPlayer.completed_scheduled_raid.achieved_victory);
    }

    public static bool HasTriedScheduledRaid(uint scheduledRaidId)
    {
        if (GameManager.CurrentPlayer != null &&
            GameManager.CurrentPlayer.completed_scheduled_raid != null)
        {
            // True after any attempt on this id, won or lost; GetRaidCost uses it to charge the
            // retry price.
            return (GameManager.CurrentPlayer.completed_scheduled_raid.id == scheduledRaidId);
        }

        return false;
    }

    public static void GetRaidCost( SelectedRaid.RaidMode mode,
                                    out uint cost, out DungeonCubeResourceType resource,
                                    ulong revengeID = 0, string playerAccountName = "" )
    {
        // The outputs default to zero and DCRT_NONE. Modes without a case below, PVE_RAID and
        // NONE, return these defaults.
        cost = 0;
        resource = DungeonCubeResourceType.DCRT_NONE;

        // A nonzero revenge id or a non-empty account name makes the raid free with DCRT_NONE,
        // whatever the mode.
        if( revengeID > 0 || playerAccountName != string.Empty )
        {
            // revenges are free
            // attacking strangers are free
            return;
        }

        switch( mode )
        {
            case SelectedRaid.RaidMode.PVP_RAID:
            {
                cost = 0; // FindMatch is always free
                resource = DungeonCubeResourceType.DCRT_GOLD;
            } break;

            case SelectedRaid.RaidMode.TEST_SELF:
            case SelectedRaid.RaidMode.TEST_GUILD:
            case SelectedRaid.RaidMode.TEST_FRIEND:
            {
                cost = GameManager.CoreData.test_your_dungeon_gold_cost;
                resource = DungeonCubeResourceType.DCRT_GOLD;
            } break;

            // The first attempt at the scheduled raid is free, and each later attempt on the same
            // id costs retry_gem_cost gems. For example, a retry_gem_cost of 10 after one lost try
            // gives cost 10 with DCRT_GEMS. With no scheduled raid, the defaults stay.
            case SelectedRaid.RaidMode.EXCLUSIVE_RAID:
            {
                ScheduledRaidData.ScheduledRaid ssr = GetScheduledRaid();

                if( ssr != null )
                {
                    if( HasTriedScheduledRaid( ssr.id ) )
                    {
                        cost = ssr.retry_gem_cost;
                        resource = DungeonCubeResourceType.DCRT_GEMS;
                    }
                    else
                    {
                        cost = 0;
                        resource = DungeonCubeResourceType.DCRT_NONE;
                    }
                }

            } break;
        }
    }

    public static bool CanAffordRaid(SelectedRaid.RaidMode mode, ulong revengeID = 0, string playerAccountName = "" )
    {
        // This is the same early exit as in GetRaidCost. After it, GetRaidCost is called without
        // the revenge and account arguments, so the cost depends on the mode alone.
        if (revengeID > 0 || playerAccountName != string.Empty)
        {
            // revenges are free
            // attacking strangers are free
            return true;
        }

        uint cost;
        DungeonCubeResourceType resource;
        GetRaidCost( mode, out cost, out resource );

        switch( resource )
        {
            case DungeonCubeResourceType.DCRT_GOLD:
                return GameManager.CurrentPlayer.gold >= cost;

            case DungeonCubeResourceType.DCRT_GEMS:
                return GameManager.CurrentPlayer.gems >= cost;
        }

        // A DCRT_NONE resource, as for PVE_RAID or a first scheduled raid attempt, ends here and
        // reports the raid as unaffordable.
        return false; // resource type not handled
    }

    public static void StartRaid( SelectedRaid data,
                                  bool confirmedCaveInRemoval = false,
                                  ulong overridePlayerId = 0,
                                  string overridePlayerAccountName = "",
                                  GuildInviteRequest.ThirdParty overridePlayerPlatformType = GuildInviteRequest.ThirdParty.FACEBOOK)
    {
        // SetStatePendingMatch below puts the UI in this state. Any later call, including one from
        // a dialog callback, returns here until that state changes.
        if (BuildUIController.CurrentState == BuildUIController.State.PendingMatch)
        {
            // Do not allow more requests while waiting for a response for your pending request
            return;
        }

        uint cost;
        DungeonCubeResourceType resource;
        // The override id and account name are passed here, so revenges and stranger attacks come
        // out at zero cost. This cost is what the mode switch below deducts.
        GetRaidCost( data.m_mode, out cost, out resource, overridePlayerId, overridePlayerAccountName );

        // Check for minions first
        if (!GameManager.CurrentPlayer.CanAttack())
        {
            // can't attack because player has no minions
            DialogWindow.DialogButtonParams okButton =
                new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_CANT_RAID_OK_BUTTON"],
                                                    null,
                                                    DialogWindow.YesButtonColor);

            DialogWindow.ShowModal(StringTables.Ui["DIALOG_CANT_RAID_TITLE"],
                                    StringTables.Ui["DIALOG_CANT_RAID_NO_CREATURES_TEXT"],
                                    okButton);
            AudioController.PostEvent(AudioController.VoiceError.NoMinions);
            // show error message
            return ;
        }

        // do we have enough resources?
        if (!CanAffordRaid( data.m_mode, overridePlayerId, overridePlayerAccountName ))
        {
            // Only gold and gem shortfalls have a case. A DCRT_NONE resource, which CanAffordRaid
            // reports as unaffordable, matches neither. Control then leaves this block, skips the
            // cave-in check in the else branch and goes on to start the match.
            switch( resource )
            {
                case DungeonCubeResourceType.DCRT_GOLD:
                {
                    // Can't afford the raid because player doesn't have enough enough gold.
                    // If player has more than enough capacity to hold more gold ask player to purchase more else notify the player to empty the base.
                    if (DkUtil.NotifyInsufficientResourceCapacity(cost))
                    {
                        return;
                    }

                    // Show the shop after when ok is clicked.
                    System.Action yesCallback = delegate()
                    {
                        // Passed as the purchase dialog's yes callback, so StartRaid runs again
                        // with the same arguments and repeats every check against the new balance.
                        StartRaid(data, confirmedCaveInRemoval, overridePlayerId, overridePlayerAccountName, overridePlayerPlatformType);
                    };
                    DkUtil.NotifyPurchaseMoreResources(new Currency(cost, ResourceMeter.Resource.Gold), yesCallback);
                } return;

                case DungeonCubeResourceType.DCRT_GEMS:
                {
                    DkUtil.NotifyPurchaseMoreGems(cost);
                } return;
            }
		}
		
		// In PVP, disable caveins as per GDD
		else if (GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_CAVE_IN) && !confirmedCaveInRemoval && data.m_mode == SelectedRaid.RaidMode.PVP_RAID)
		{		
			// Start the raid anyway when yes is clicked.
			System.Action onClicked = delegate()
			{
				// The retry passes confirmedCaveInRemoval as true, so this prompt is not shown
				// again. The no button has no callback, so declining leaves the raid unstarted.
				StartRaid(data, true, overridePlayerId, overridePlayerAccountName, overridePlayerPlatformType);
			};
			
			DialogWindow.DialogButtonParams yesButton =
				new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], onClicked, DialogWindow.YesButtonColor);
			
			DialogWindow.DialogButtonParams noButton =
				new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_NO"], null, DialogWindow.NoButtonColor);

			DialogWindow.ShowModal(StringTables.Ui["DIALOG_START_PVP_TITLE"], StringTables.Ui["DIALOG_START_PVP"], yesButton, noButton);
			return;
		}

		// This is set before any request is sent, because the guard at the top of StartRaid
		// depends on it to drop further calls.
		BuildUIController.SetStatePendingMatch();

		// Record the last attack attempt that makes it out of the gate
		PlayerPrefs.SetString("last_combat_time_stamp", SyncClock.Current.ToString());

        switch( data.m_mode )
        {
            case SelectedRaid.RaidMode.PVP_RAID:
            {
                GameManager.CombatType = CombatType.PVP_RAID;

                // Gold is deducted only for a positive cost, and GetRaidCost gives PvP a cost of
                // zero.
                if (cost > 0)
                {
                    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, cost, "matchmaking_cost");
                }

                RequestPvpMatch request = new RequestPvpMatch();
                request.platform = (uint)DKConsts.Platform;
                request.evil_rating = GameManager.CurrentPlayer.elo_rating;
                request.raid_self = false;
                // A revenge target is sent only when a nonzero override id was passed.
                if (overridePlayerId > 0)
                    request.revenge_id = overridePlayerId;

                request.defense_raid_name = data.m_name;
                request.is_scheduled_raid = false;

                request.first_raid = true;

                ClientNet.SendMessageToUEP<RequestPvpMatch>(MessageType.MsgType_RequestPvpMatch, request, ClientNet.Compression.None);
            } break;

            case SelectedRaid.RaidMode.PVE_RAID:
            {
                // Attack raids also load the raid summary by name; both kinds load the player's
                // completed record for this raid name and type.
                if (data.m_type == RaidType.RAID_ATTACK)
                {
                    GameManager.CombatType = CombatType.PVE_ATTACK;
                    GameManager.AttackRaid = GameManager.CoreData.GetAttackRaidSummary(data.m_name);
                    GameManager.CompletedPveRecord = GameManager.CurrentPlayer.GetCompletedPveRecord(RaidType.RAID_ATTACK, data.m_name);
                }
                else
                {
                    GameManager.CombatType = CombatType.PVE_DEFENSE;
                    GameManager.CompletedPveRecord = GameManager.CurrentPlayer.GetCompletedPveRecord(RaidType.RAID_DEFEND, data.m_name);
                }

                RequestPveMatch request = new RequestPveMatch();
                request.pve_type = data.m_type == RaidType.RAID_ATTACK ? PveMatchType.PVE_MATCH_ATTACK : PveMatchType.PVE_MATCH_DEFENSE;
                request.raid_name = data.m_name;
                request.platform = (uint)DKConsts.Platform;
                // The country code is empty when the age gate data singleton is missing.
                request.country_code = (MonoSingleton<AgeGateCountryData>.Instance != null) ? MonoSingleton<AgeGateCountryData>.Instance.CountryCode : string.Empty;

                ClientNet.SendMessageToUEP<RequestPveMatch>(MessageType.MsgType_RequestPveMatch, request, ClientNet.Compression.None);
            } break;

            case SelectedRaid.RaidMode.TEST_SELF:
                {
                    GameManager.CombatType = CombatType.PVP_SELF;

                    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, cost, "test_dungeon");

                    TestYourDungeon request = new TestYourDungeon();
                    request.dummy = true; // unused

                    ClientNet.SendMessageToUEP<TestYourDungeon>(MessageType.MsgType_TestYourDungeon, request, ClientNet.Compression.None);

                    // Unlike the other modes, the self test enters PvpRaidState at once against
                    // the player's own data, without waiting for a reply.
                    GameManager.PvpPlayer = GameManager.CurrentPlayer;
                    if (GameManager.PvpPlayer != null)
                    {
                        GameStateMachine.GameState = new PvpRaidState();
                    }
                } break;

            case SelectedRaid.RaidMode.TEST_GUILD:
                {
                    // overridePlayerId is unsigned, so this only catches zero, the default when no
                    // guild member id was given.
                    if( overridePlayerId <= 0 )
                    {
                        // bad player id!
                        DialogWindow.DialogButtonParams yesButton =
                                new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"],
                                                                    null);

                        DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                               StringTables.Guild["DIALOG_USER_NOT_FOUND_IN_GUILD"],
                                               yesButton);
                        return;
                    }

                    GameManager.CombatType = CombatType.PVP_GUILD;

                    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, cost, "test_guild_dungeon");

                    // The handler is attached before the request goes out and removes itself when
                    // it runs.
                    ClientNet.OnViewDungeonResponseReceived += OnTestGuildDataReceived;

                    ViewDungeonRequest request = new ViewDungeonRequest();
                    request.player_id = overridePlayerId;

                    ClientNet.SendMessageToUEP<ViewDungeonRequest>(MessageType.MsgType_ViewDungeonRequest, request, ClientNet.Compression.None);

                    TelemetryManager.LogVisitDungeon("Guild");
                } break;

            case SelectedRaid.RaidMode.TEST_FRIEND:
                {
                    if( overridePlayerAccountName == string.Empty )
                    {
                        // bad player id!
                        DialogWindow.DialogButtonParams yesButton =
                                new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"],
                                                                    null);
						
                        DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                               StringTables.Guild["DIALOG_USER_NO_SOCIAL"],
                                               yesButton);
                        return;
                    }

                    GameManager.CombatType = CombatType.PVP_FRIEND;

                    GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, cost, "test_friend_dungeon");

                    ClientNet.OnViewDungeonResponseReceived += OnTestFriendDataReceived;

                    ViewDungeonRequest request = new ViewDungeonRequest();
                    ViewDungeonRequest.ThirdPartyAccountInfo account = new ViewDungeonRequest.ThirdPartyAccountInfo();
                    account.account_id = overridePlayerAccountName;
                    // GAMECENTER and GOOGLE_PLAY both map to NOT_FACEBOOK_OR_TWITTER; any other
                    // platform value leaves the account type at its default.
                    switch(overridePlayerPlatformType)
                    {
                        case GuildInviteRequest.ThirdParty.FACEBOOK:                     
                            account.type = ViewDungeonRequest.ThirdPartyAccountType.FACEBOOK; 
                            break;
                        case GuildInviteRequest.ThirdParty.GAMECENTER:
                            account.type = ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER; 
                            break;
                        case GuildInviteRequest.ThirdParty.GOOGLE_PLAY:
                            account.type = ViewDungeonRequest.ThirdPartyAccountType.NOT_FACEBOOK_OR_TWITTER; 
                            break;
                    }
                    request.account_info = account;

                    ClientNet.SendMessageToUEP<ViewDungeonRequest>(MessageType.MsgType_ViewDungeonRequest, request, ClientNet.Compression.None);

                    TelemetryManager.LogVisitDungeon("Friend");
                } break;

            case SelectedRaid.RaidMode.EXCLUSIVE_RAID:
            {
                GameManager.CombatType = CombatType.PVE_DEFENSE;

                // The gem cost comes from GetRaidCost: zero on the first attempt, retry_gem_cost
                // after that.
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, cost, "scheduled_raid");

                RequestPveMatch request = new RequestPveMatch();
                request.pve_type = PveMatchType.PVE_MATCH_SCHEDULED_RAID;
                request.raid_name = data.m_name;
                request.platform = (uint)DKConsts.Platform;
                request.country_code = (MonoSingleton<AgeGateCountryData>.Instance != null) ? MonoSingleton<AgeGateCountryData>.Instance.CountryCode : string.Empty;

                ClientNet.SendMessageToUEP<RequestPveMatch>(MessageType.MsgType_RequestPveMatch, request, ClientNet.Compression.None);
            } break;

            case SelectedRaid.RaidMode.NONE: // not a real type, just used for testing
            {
                // No request is sent; the game returns to build mode through a sync.
                GameStateMachine.GameState = new SyncState (SyncState.SyncType.Build_Mode);
            } break;
        }
    }

    static void OnTestGuildDataReceived( ViewDungeonResponse msg )
    {
        // Detaching first makes this a one-shot handler, even on the error paths below.
        ClientNet.OnViewDungeonResponseReceived -= OnTestGuildDataReceived;

        System.Action<string> showError = delegate(string textKey)
        {
            DialogWindow.ShowModal(
                StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                StringTables.Guild[ textKey ],
                null);
        };

        // A failed response or a missing JSON body gets the general error. Every error path then
        // falls through to the build mode sync at the end.
        if( msg.success && msg.jsonSpecified )
        {
            PlayerData target_player = JsonConvert.DeserializeObject<PlayerData>(msg.json);
            // The local player's pending guild name is checked before the target, so a player with
            // no guild gets the not-in-guild error even when the target loaded.
            if( string.IsNullOrEmpty( GameManager.PendingGuildData.guildName ) )
            {
                showError( "DIALOG_NOT_IN_GUILD" );
            }
            else if( target_player == null )
            {
                showError( "DIALOG_USER_NOT_FOUND_IN_GUILD" );
            }
            else
            {
                // Sanitize.
                target_player.dungeon_name = DkUtil.SanitizePlayerInput(target_player.dungeon_name);
                // The target's guild name is sanitized before the comparison below, so the match
                // is made against the sanitized value.
                target_player.guild_name = DkUtil.SanitizePlayerInput(target_player.guild_name);
                foreach (CombatSummary combat_summary in target_player.combat_summaries)
                {
                    combat_summary.player_name = DkUtil.SanitizePlayerInput(combat_summary.player_name);
                }
                foreach (CombatSummary combat_summary in target_player.outgoing_combat_summaries)
                {
                    combat_summary.player_name = DkUtil.SanitizePlayerInput(combat_summary.player_name);
                }

                // The target is accepted only when their guild name equals the pending guild name
                // exactly.
                if( GameManager.PendingGuildData.guildName != target_player.guild_name )
                {
                    showError( "DIALOG_USER_NOT_FOUND_IN_GUILD" );
                }
                else
                {
                    // 0 out these since we don't know.
                    target_player.gold = 0u;
                    target_player.stone = 0u;
                    // The fetched player becomes the PvP target and CreatureManager is cleared
                    // before PvpRaidState starts. The return then skips the build mode fallback.
                    GameManager.PvpPlayer = target_player;
                    GameManager.CreatureManager = null;
                    GameStateMachine.GameState = new PvpRaidState();
                    return;
                }
            }
        }
        else
        {
            showError( "DIALOG_GENERAL_GUILD_ERROR" );
        }

        // Only error branches reach this line, and they send the player back to build mode.
        GameStateMachine.GameState = new SyncState (SyncState.SyncType.Build_Mode);
    }

    private static void OnTestFriendDataReceived(ViewDungeonResponse msg)
    {
        // Detaching first makes this a one-shot handler, the same as the guild handler.
        ClientNet.OnViewDungeonResponseReceived -= OnTestFriendDataReceived;

        System.Action<string> showError = delegate (string textKey)
        {
            DialogWindow.ShowModal(
                StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                StringTables.Guild[textKey],
                null);
        };

        if (msg.success && msg.jsonSpecified)
        {
            PlayerData target_player = JsonConvert.DeserializeObject<PlayerData>(msg.json);
            // Unlike the guild handler there is no guild check, so any player that deserializes is
            // accepted as the target.
            if (target_player == null)
            {
                showError("DIALOG_USER_NO_SOCIAL");
            }
            else
            {
                // Sanitize.
                target_player.dungeon_name = DkUtil.SanitizePlayerInput(target_player.dungeon_name);
                target_player.guild_name = DkUtil.SanitizePlayerInput(target_player.guild_name);
                foreach (CombatSummary combat_summary in target_player.combat_summaries)
                {
                    combat_summary.player_name = DkUtil.SanitizePlayerInput(combat_summary.player_name);
                }
                foreach (CombatSummary combat_summary in target_player.outgoing_combat_summaries)
                {
                    combat_summary.player_name = DkUtil.SanitizePlayerInput(combat_summary.player_name);
                }

                // 0 out these since we don't know.
                target_player.gold = 0u;
                target_player.stone = 0u;
                // The target gets zero gold and stone, becomes the PvP player, and PvpRaidState
                // starts with CreatureManager cleared.
                GameManager.PvpPlayer = target_player;
                GameManager.CreatureManager = null;
                GameStateMachine.GameState = new PvpRaidState();
                return;
            }
        }
        else
        {
            showError("DIALOG_GENERAL_GUILD_ERROR");
        }

        // Only the error branches reach here, returning the player to build mode.
        GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
    }
}
