/*
 * Collects gameplay and app-lifecycle analytics and sends each event to one or both sinks:
 * LogEvent packs a numeric event type and three typed key/value slots for the
 * NimbleBridge_Tracking component, while the Flurry calls send a named event with a string
 * parameter map. One persistent component instance handles Unity's pause and quit callbacks. Once
 * GameManager reports player data, it subscribes static handlers to player, leaderboard, guild and
 * combat events, and every reporting method is static so game code can call it directly. Static
 * fields hold once-per-process flags, session clocks and values handed from one call to the next,
 * such as the rating change that OnCombatResults stores before the raid loggers read it.
 * PlayerPrefs keys carry state across launches: the shutdown marker, the saved version, the
 * first-run flag and the per-level wall-clock and game-only timers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Only Awake, Start, OnDestroy and the private lifecycle callbacks use the instance. Every
/// reporting method is static, so callers need no reference to the component, and all shared state
/// lives in the static fields at the end of the class.
/// </summary>
public class TelemetryManager : MonoBehaviour
{
	#region Init
	
	/// <summary>
	/// Usage sharing defaults to on. A missing "Usage Sharing" pref reads as 1, and only a stored
	/// value of 0 or less disables Flurry. Setting it in Awake applies the flag before this
	/// component's own Start subscribes to game events.
	/// </summary>
	protected virtual void Awake()
	{
		Flurry.Instance.Enabled = ( PlayerPrefs.GetInt( "Usage Sharing", 1 ) > 0 );
	}

    /// <summary>
    /// Keeps the object alive across scene loads so the pause and quit callbacks keep firing.
    /// Player-specific subscriptions are not made here; they wait until GameManager raises
    /// PlayerDataSet.
    /// </summary>
    protected virtual void Start()
    {
        DontDestroyOnLoad( gameObject );
        GameManager.PlayerDataSet += OnPlayerDataSet;
    }
    /// <summary>
    /// Mirrors Start by detaching the static PlayerDataSet handler and both groups of game
    /// subscriptions. Each unregister call acts only if its flag is set and the matching
    /// GameManager object is still non-null. If the player or combat manager is already gone, the
    /// flag stays true.
    /// </summary>
    private void OnDestroy()
    {
        GameManager.PlayerDataSet -= OnPlayerDataSet;
        RegisterForCurrentPlayerUpdates( false );
		RegisterForCombatManagerUpdates( false );
    }

    /// <summary>
    /// Runs whenever a player record is installed. Unregistering first clears
    /// m_registeredForCurrentPlayerUpdates, which would otherwise make the register call do
    /// nothing. The removal targets whatever GameManager.CurrentPlayer is now, so for a new player
    /// the per-player removals find nothing to remove. The static ClientNet and GuildController
    /// events end up with exactly one handler each instead of a duplicate.
    /// </summary>
    private void OnPlayerDataSet()
    {
        RegisterForCurrentPlayerUpdates( false );
        RegisterForCurrentPlayerUpdates( true );
    }

    /// <summary>
    /// Reports a normal end to both sinks: a tracking event with all three key slots set to NONE,
    /// and Flurry app.end with status normal. The shutdownOk pref is not touched here; only
    /// OnApplicationPause and LogAppStart write it.
    /// </summary>
    private void OnApplicationQuit()
    {
        LogEAEvent( SynergyTrackingEventType.EVT_APPEND_NORMALLY, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "status", "normal"
            }
        };
        Flurry.Instance.LogEvent( "app.end", flurryParamMap );
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns. Backgrounding closes the single-player session (time spent, score, quit event) and
    /// folds the running session into the stored game-only time. It then marks shutdownOk and saves
    /// prefs immediately, because the process may end while paused without another callback.
    /// </summary>
    private void OnApplicationPause( bool paused )
    {
        if( paused )
        {
            LogSinglePlayerQuitGame();
            SaveGameSessionTime();
            // LogAppStart writes "false" to this key on every launch. This "true" is what tells
            // the next launch that the previous run reached the background normally, so it is not
            // reported as an abnormal end.
            PlayerPrefs.SetString( "shutdownOk", "true" );
            PlayerPrefs.Save();
        }
        else
        {
            // Resuming starts a new single-player session. This resets the start time used by
            // LogSinglePlayerTimeSpent, and the game-only clock so background time is not counted.
            LogSinglePlayerStartGame();
            m_gameSessionStartTime = SyncClock.Current;

            // The "appEnterForegroundFromURL" pref works as a one-shot handoff. When it holds a
            // URL, the URL is parsed, the key is deleted and saved before anything is logged, so a
            // later resume does not report the same URL again.
            string foregroundURL = PlayerPrefs.GetString( "appEnterForegroundFromURL", string.Empty );
            if( !string.IsNullOrEmpty( foregroundURL ) )
            {
                string appURLRef = string.Empty;
                string appURLContent = string.Empty;
                // Both outputs start empty and stay empty when the query has no URL_REF or
                // URL_CONTENT pair. The events below are still sent with those empty values.
                ParseRefferURL( foregroundURL, ref appURLRef, ref appURLContent );

                // The badge count is read but not deleted, so later launches and resumes report
                // the same stored value until something rewrites it.
                string iconBadgeCount = PlayerPrefs.GetString( "appIconBadgeNumber", string.Empty );
                PlayerPrefs.DeleteKey( "appEnterForegroundFromURL" );
                PlayerPrefs.Save();

                LogEAEvent( SynergyTrackingEventType.EVT_APP_ENTER_FOREGROUND_FROM_URL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appURLRef, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconBadgeCount, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appURLContent );

                Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
                {
                    {
                        "referral_url", appURLRef
                    },
                    {
                        "icon_badge_num", iconBadgeCount
                    },
                    {
                        "url_content", appURLContent
                    }
                };
                // The Basic type in FlurryLogEvent makes the same plain LogEvent call that other
                // methods here make directly on Flurry.Instance.
                FlurryLogEvent( FlurryEventType.Basic, "app.resume_from_pause.from_url", flurryParamMap );
            }
        }
    }

    /// <summary>
    /// Acts as a guarded toggle keyed on m_registeredForCurrentPlayerUpdates. Registering twice, or
    /// unregistering when not registered, does nothing, which keeps the static events from
    /// collecting duplicate handlers. While CurrentPlayer is null the call does nothing at all and
    /// leaves the flag unchanged, so a register made before player data exists is dropped until
    /// OnPlayerDataSet calls it again.
    /// </summary>
    public static void RegisterForCurrentPlayerUpdates( bool register )
    {
        if( GameManager.CurrentPlayer != null )
        {
            if( register && !m_registeredForCurrentPlayerUpdates )
            {
                GameManager.CurrentPlayer.AchievementUnlocked += LogAchievementUnlocked;
                GameManager.CurrentPlayer.PowerRatingUpdated += OnPowerRatingChanged;
                GameManager.CurrentPlayer.GemsChanged += OnGemsChanged;
                // The leaderboard and guild-creation events are static rather than per-player.
                // They share the player flag, so they are attached and removed together with the
                // player's own events.
                ClientNet.OnLeaderboardResponseReceived += OnReceivedLeaderboardData;
                GuildController.GuildCreated += OnGuildCreated;
                m_registeredForCurrentPlayerUpdates = true;
            }
            else if( !register && m_registeredForCurrentPlayerUpdates )
            {
                GameManager.CurrentPlayer.AchievementUnlocked -= LogAchievementUnlocked;
                GameManager.CurrentPlayer.PowerRatingUpdated -= OnPowerRatingChanged;
                GameManager.CurrentPlayer.GemsChanged -= OnGemsChanged;
                ClientNet.OnLeaderboardResponseReceived -= OnReceivedLeaderboardData;
                GuildController.GuildCreated -= OnGuildCreated;
                m_registeredForCurrentPlayerUpdates = false;
            }
        }
    }

	/// <summary>
	/// Uses the same guarded toggle as the player registration, for the single OnCombatResults
	/// handler. Nothing happens while GameManager.CombatManager is null, and the flag records only
	/// the last change that actually took place.
	/// </summary>
	public static void RegisterForCombatManagerUpdates( bool register )
	{
		if( GameManager.CombatManager != null )
		{
			if( register && !m_registeredForCombatManagerUpdates )
			{
				GameManager.CombatManager.OnCombatResults += OnCombatResults;
				m_registeredForCombatManagerUpdates = true;
			}
			else if( !register && m_registeredForCombatManagerUpdates )
			{
				GameManager.CombatManager.OnCombatResults -= OnCombatResults;
				m_registeredForCombatManagerUpdates = false;
			}
		}
	}

	/// <summary>
	/// Turns a finished battle into analytics. Replays are skipped so that watching a battle again
	/// is not counted as a new one, and nothing is logged when the combat manager returns no
	/// summary.
	/// </summary>
	public static void OnCombatResults()
	{
		if( GameManager.CombatManager != null && GameManager.Replay == null )
		{
			CombatSummary summary = GameManager.CombatManager.GetCombatSummary();
			if( summary != null )
			{
				// The rating change is stored before anything is logged because
				// LogDefendDungeonStrength, LogStealResources and LogRaidDungeonResult read it
				// back through GetEvilGainLoss. Logging first would report the previous battle's
				// change.
				m_savedPlayerELOChange = summary.elo_delta;

				// Branch order matters. A scheduled defence raid is logged as a daily raid plus a
				// PvE battle whatever CombatType says; only otherwise does CombatType choose
				// between PvE and PvP logging. Any other combat type logs only the resource
				// bonuses below.
				if( GameManager.DefenseRaid != null && GameManager.DefenseRaid.IsScheduleRaid )
				{
					LogPlayedDailyRaid( GameManager.DefenseRaid.NumWavesCompleted );
					LogPvEBattle();
				}
				else if( GameManager.CombatType == dkprotocol.CombatType.PVE_DEFENSE ||
						 GameManager.CombatType == dkprotocol.CombatType.PVE_ATTACK )
				{
					LogPvEBattle();
				}
				else if( GameManager.CombatType == dkprotocol.CombatType.PVP_RAID )
				{
					LogDefendDungeonStrength();
					LogStealResources();
					LogRaidDungeonResult();
				}

				// One bonus entry can carry several currencies, and each non-zero amount becomes
				// its own earned-currency event with the bonus type as its source. An entry with
				// gold 50 and gems 2 produces two events; a zero amount produces none.
				foreach( CombatSummary.ResourceBonus bonus in summary.resource_bonuses )
				{
					if( bonus.gold != 0 )
					{
						LogGoldGained( bonus.gold, bonus.type );
					}
					if( bonus.stone != 0 )
					{
						LogStoneGained( bonus.stone, bonus.type );
					}
					if( bonus.gems != 0 )
					{
						LogGemsGained( bonus.gems, bonus.type );
					}
					if( bonus.points != 0 )
					{
						LogBattlePointsGained( bonus.points, bonus.type );
					}
				}
			}
		}
	}

	/// <summary>
	/// The first gem update of the process is used as the moment to report starting balances,
	/// pairing the new gem count with the player's current gold, stone and dreadstones. The flag is
	/// set only after a log succeeds and nothing here clears it, so later gem changes are ignored;
	/// if no player exists yet, the next change tries again.
	/// </summary>
	public static void OnGemsChanged( uint gems )
	{
		if( !m_loggedBalancesOnAppStart && GameManager.CurrentPlayer != null )
		{
			LogBalancesOnAppStart( gems, GameManager.CurrentPlayer.gold, GameManager.CurrentPlayer.stone, GameManager.CurrentPlayer.dreadstones );
			m_loggedBalancesOnAppStart = true;
		}
	}

    /// <summary>
    /// Replaces own_score on the received object with a fresh Score whose rank is data.rank + 1, so
    /// a rank of 0 is logged as 1. Any code that later reads own_score from the same object sees
    /// this value. Only TOP_PLAYERS boards are logged, and each score type at most once per process
    /// through its own flag, matching the five requests made by LogLeaderboardData.
    /// </summary>
    public static void OnReceivedLeaderboardData( LeaderboardData data )
    {
        data.own_score = new LeaderboardData.Score();
        data.own_score.rank = data.rank + 1;

        if( data.leaderboard_type == dkprotocol.LeaderboardType.TOP_PLAYERS )
        {
            switch( data.score_type )
            {
                case dkprotocol.ScoreType.PLAYER_EVIL:
                    if( !m_loggedEvil )
                    {
                        LogLeaderboardEvil( data.own_score.rank );
                        m_loggedEvil = true;
                    }
                    break;

                case dkprotocol.ScoreType.PLAYER_COMBAT_POINTS:
                    if( !m_loggedCombatPoints )
                    {
                        // The value logged next to the rank comes from the local player record,
                        // not from the leaderboard response, so it reflects what the client holds
                        // when the response arrives.
                        LogLeaderboardAttackPoints( data.own_score.rank, GameManager.CurrentPlayer.combat_points_lifetime );
                        m_loggedCombatPoints = true;
                    }                        
                    break;

                case dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED:
                    if( !m_loggedHeartsDestroyed )
                    {
                        LogLeaderboardHeartsDestroyed( data.own_score.rank, GameManager.CurrentPlayer.dungeon_hearts_destroyed );
                        m_loggedHeartsDestroyed = true;
                    }
                    break;
				
                case dkprotocol.ScoreType.GUILD_EVIL:
                    if( !m_loggedGuildEvil )
                    {
                        // The guild score types read GameManager.GuildData, and the tournament
                        // case also reads its tournamentStatus. Both must be set when these
                        // responses arrive.
                        LogLeaderboardGuildEvil( data.own_score.rank, GameManager.GuildData.elo );
                        m_loggedGuildEvil = true;
                    }
					break;

                case dkprotocol.ScoreType.TOURNAMENT_POINTS:
                    if( !m_loggedTournamentPoints )
                    {
                        LogLeaderboardTournamentPoints( data.own_score.rank, GameManager.GuildData.tournamentStatus.points );
                        m_loggedTournamentPoints = true;
                    }
					break;
            }
        }        
    }

    /// <summary>
    /// A power rating change is treated as a level promotion. It is logged only while
    /// NimbleController.Instance exists. Otherwise the change is dropped and the per-level timers
    /// keep running, because their reset lives inside LogUserLevelPromotion.
    /// </summary>
    public static void OnPowerRatingChanged( uint powerRating )
    {
        if ( NimbleController.Instance != null )
            LogUserLevelPromotion( (int)powerRating );
    }

    /// <summary>
    /// Only a successful creation is logged. It is logged both as a guild creation and as a join,
    /// because the creator is a member afterwards.
    /// </summary>
    public static void OnGuildCreated( dkprotocol.CreateGuildResponse msg )
    {
        if( msg.status == dkprotocol.CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY )
        {
            // The id is used only when the message flags it as specified; otherwise the id slot is
            // an empty string.
            string logGuildIdStr = msg.new_guild_idSpecified ? msg.new_guild_id.ToString() : string.Empty;
            LogGuildCreated( logGuildIdStr, GameManager.GuildData.guildName );
            LogGuildJoinLeave( true );
        }		
    }
    #endregion
	#region Analytics
	/// <summary>
	/// Sends the same reason and notes to both sinks, with the third tracking slot set to NONE. The
	/// gameplay error reporter below differs only in its event type and in the Flurry name,
	/// app.error instead of app.connection.error.
	/// </summary>
	public static void LogGameErrorConnectivity( string reason, string notes )
	{		
		LogEAEvent( SynergyTrackingEventType.EVT_GAME_ERROR_CONNECTIVITY, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, reason, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, notes, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "reason", reason
            },
            {
                "notes", notes
            }
        };
        Flurry.Instance.LogEvent( "app.connection.error", flurryParamMap );
	}

	public static void LogGameErrorGameplay( string reason, string notes )
	{		
		LogEAEvent( SynergyTrackingEventType.EVT_GAME_ERROR_GAMEPLAY, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, reason, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, notes, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "reason", reason
            },
            {
                "notes", notes
            }
        };
        Flurry.Instance.LogEvent( "app.error", flurryParamMap );
	}

	/// <summary>
	/// The sell id is tagged with the EVT_KEYTYPE_MTX_SELLID key type, while store and referrer
	/// stay enumerations. Flurry receives the same three values under itemID, store and referrer.
	/// </summary>
	public static void LogMTXItemPurchased( string mtxItemSellID, string storeName, string referrer )
    {
        LogEAEvent( SynergyTrackingEventType.EVT_MTXVIEW_ITEMPURCHASE, SynergyTrackingEventKey.EVT_KEYTYPE_MTX_SELLID, mtxItemSellID, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, storeName, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, referrer );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "itemID", mtxItemSellID
            },
            {
                "store", storeName
            },
            {
                "referrer", referrer
            }
        };
        Flurry.Instance.LogEvent( "mtx.purchase_item", flurryParamMap );
    }

	/// <summary>
	/// The currency-gained reporters share one shape: the amount in a SCORE slot, the source and
	/// the heart tier in ENUMERATION slots, and the same three values in a Flurry map.
	/// GetDungeonHeartLevel is called once per sink, so both sides read "NULL" when there is no
	/// player or no heart.
	/// </summary>
	public static void LogGoldGained( uint goldGained, string goldSource )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_IGE_FREE_CREDITS_EARNED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, goldGained.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, goldSource, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gained", goldGained.ToString()
            },
            {
                "source", goldSource
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };
        Flurry.Instance.LogEvent( "player.gold_gained", flurryParamMap );
        
    }

	/// <summary>
	/// Same shape as LogGoldGained, under the third-currency earned type and player.stone_gained.
	/// </summary>
	public static void LogStoneGained( uint stoneGained, string stoneSource )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_3RD_CURRENCY_CREDITS_EARNED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, stoneGained.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, stoneSource, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gained", stoneGained.ToString()
            },
            {
                "source", stoneSource
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.stone_gained", flurryParamMap );
	}

	/// <summary>
	/// Gems use the paid-credits earned type, where gold uses the free-credits type; otherwise this
	/// matches LogGoldGained.
	/// </summary>
	public static void LogGemsGained( uint gemsGained, string gemSource )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_IGE_PAID_CREDITS_EARNED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, gemsGained.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, gemSource, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gained", gemsGained.ToString()
            },
            {
                "source", gemSource
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.gems_gained", flurryParamMap );
	}

	/// <summary>
	/// Battle points use the fourth-currency earned type. OnCombatResults calls this for every
	/// non-zero points bonus.
	/// </summary>
	public static void LogBattlePointsGained( uint pointsGained, string pointSource )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_4TH_CURRENCY_CREDITS_EARNED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, pointsGained.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, pointSource, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gained", pointsGained.ToString()
            },
            {
                "source", pointSource
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.bp_gained", flurryParamMap );
	}

	/// <summary>
	/// Dreadstones use the fifth-currency earned type. OnCombatResults handles only gold, stone,
	/// gems and points bonuses, so dreadstone income is reported only by calling this directly.
	/// </summary>
	public static void LogDreadstonesGained( uint dreadstonesGained, string dreadstoneSource )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_5TH_CURRENCY_CREDITS_EARNED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, dreadstonesGained.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, dreadstoneSource, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gained", dreadstonesGained.ToString()
            },
            {
                "source", dreadstoneSource
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.dread_gained", flurryParamMap );
	}

	/// <summary>
	/// The spending reporters mirror the gained ones: amount in a SCORE slot, purchased item id and
	/// heart tier as enumerations, and the Flurry keys spent and item_purchased. Gold spending uses
	/// the free-credits purchase-revenue type.
	/// </summary>
	public static void LogGoldUsed( uint goldUsed, string itemIDPurchased )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_IGE_FREE_CREDITS_PURCHASE_REVENUE, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, goldUsed.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, itemIDPurchased, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "spent", goldUsed.ToString()
            },
            {
                "item_purchased", itemIDPurchased
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.gold_spent", flurryParamMap );
	}

	/// <summary>
	/// Stone spending, logged under the third-currency used type and player.stone_spent.
	/// </summary>
	public static void LogStoneUsed( uint stoneUsed, string itemIDPurchased )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_3RD_CURRENCY_CREDITS_USED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, stoneUsed.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, itemIDPurchased, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "spent", stoneUsed.ToString()
            },
            {
                "item_purchased", itemIDPurchased
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.stone_spent", flurryParamMap );
	}
	/// <summary>
	/// Gem spending uses the paid-credits purchase-revenue type, the counterpart of the type used
	/// by LogGemsGained.
	/// </summary>
	public static void LogGemsUsed( uint gemsUsed, string itemIDPurchased )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_IGE_PAID_CREDITS_PURCHASE_REVENUE, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, gemsUsed.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, itemIDPurchased, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "spent", gemsUsed.ToString()
            },
            {
                "item_purchased", itemIDPurchased
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.gems_spent", flurryParamMap );
	}

	/// <summary>
	/// Battle point spending, logged under the fourth-currency used type.
	/// </summary>
	public static void LogBattlePointsUsed( uint pointsUsed, string itemIDPurchased )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_4TH_CURRENCY_CREDITS_USED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, pointsUsed.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, itemIDPurchased, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );      

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "spent", pointsUsed.ToString()
            },
            {
                "item_purchased", itemIDPurchased
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.bp_spent", flurryParamMap );
	}

	/// <summary>
	/// Dreadstone spending, logged under the fifth-currency used type.
	/// </summary>
	public static void LogDreadstonesUsed( uint dreadstonesUsed, string itemIDPurchased )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_5TH_CURRENCY_CREDITS_USED, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, dreadstonesUsed.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, itemIDPurchased, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "spent", dreadstonesUsed.ToString()
            },
            {
                "item_purchased", itemIDPurchased
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.dread_spent", flurryParamMap );
	}

	/// <summary>
	/// Records which icon opened which store, with the third tracking slot set to NONE.
	/// </summary>
	public static void LogStoreVisit( string iconPressed, string whichStore )
	{
		LogEAEvent( SynergyTrackingEventType.EVT_IGE_STORE_VISIT, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconPressed, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, whichStore, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "icon_pressed", iconPressed
            },
            {
                "store", whichStore
            }
        };        
        Flurry.Instance.LogEvent( "player.visited_store", flurryParamMap );
	}
	
	/// <summary>
	/// Classifies the launch and reports it once per process; m_loggedAppStart makes repeated calls
	/// return at once. It starts the session clocks, checks the previous run's shutdown marker, and
	/// then picks exactly one start event in this priority order: first install, version change,
	/// notification launch, URL launch, normal start.
	/// </summary>
	public static void LogAppStart()
    {
        if( m_loggedAppStart )
        {
            return;
        }
        m_loggedAppStart = true;
        
		// Starting the single-player session sets m_applicationStartTime, which
		// LogSinglePlayerTimeSpent measures from when the app next goes to the background.
		LogSinglePlayerStartGame();

        // Save session start so that we can calc session duration at the end.
        m_gameSessionStartTime = SyncClock.Current;

        // shutdownOk reads empty on the first launch ever, "true" after the app last reached the
        // background, and "false" when the last run ended after its start without a pause. Only
        // that last case is reported as an abnormal end.
        string lastShutdownStatus = PlayerPrefs.GetString( "shutdownOk", string.Empty );
        if( !string.IsNullOrEmpty( lastShutdownStatus ) && lastShutdownStatus != "true" )       
		{           
			LogEAEvent( SynergyTrackingEventType.EVT_APPEND_ABNORMALLY, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "error"
                }
            };
            Flurry.Instance.LogEvent( "app.end", flurryParamMap );
        }
        // Reset flag... will be set to true when we quit or background the application.
        PlayerPrefs.SetString( "shutdownOk", "false" );       

        // appLaunchReason is expected to hold "command:options". Its empty default leaves both
        // parts empty, which sends the launch to the first-run, upgrade or normal branch.
        string appLaunchInfo = PlayerPrefs.GetString( "appLaunchReason", string.Empty );
        string appLaunchCmd = string.Empty;
        string appLaunchOptions = string.Empty;        
        // Splits at the first colon only, so later colons stay in the options. For example,
        // "localNotification:daily:reward" gives the command localNotification and the options
        // "daily:reward". A value with no colon leaves both parts empty.
        int delimIndex = appLaunchInfo.IndexOf( ':' );
        if( delimIndex >= 0 )
        {
            appLaunchCmd = appLaunchInfo.Substring( 0, delimIndex );
            appLaunchOptions = appLaunchInfo.Substring( delimIndex + 1 );
        }

        string iconBadgeCount = PlayerPrefs.GetString( "appIconBadgeNumber", string.Empty );
        

        // This is the version stored at the last first-run or upgrade start. Outside a first run,
        // an empty value is treated as a version change.
        string lastSavedClientVersion = PlayerPrefs.GetString( "versionSavedOnStart", string.Empty );

        // IsFirstRun is checked before anything else, so a fresh install opened from a
        // notification or a URL is still reported as an install start. Its version is stored so
        // the upgrade branch is not taken on the next launch.
        if( IsFirstRun() )
        {
            LogEAEvent( SynergyTrackingEventType.EVT_APPSTART_AFTERINSTALL, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconBadgeCount, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "initial"
                }
            };
            // The launch command and options are added only when non-empty, while icon_badge_count
            // is always present, even as an empty string. The upgrade, notification and URL
            // branches below follow the same rule.
            if (appLaunchCmd != string.Empty)
                flurryParamMap.Add ("launch_command", appLaunchCmd);
            if (appLaunchOptions != string.Empty)
                flurryParamMap.Add ("launch_options", appLaunchOptions);
            flurryParamMap.Add ("icon_badge_count", iconBadgeCount);

            Flurry.Instance.LogEvent( "app.start", flurryParamMap );

            PlayerPrefs.SetString( "versionSavedOnStart", ClientNet.VersionString );
            // Starts the per-level timers read by LogUserLevelPromotion: this key holds the
            // wall-clock start of the current level, and the next one holds the game-only seconds
            // counter.
            PlayerPrefs.SetString( m_timeStartAtLevelPrefString, SyncClock.Current.ToString() );
            // The game-only time counter starts at "0". SaveGameSessionTime adds to it once the
            // session clock has started.
            PlayerPrefs.SetString( m_gameOnlyTimePrefString, "0" );
        }
        else if( string.IsNullOrEmpty( lastSavedClientVersion ) || !lastSavedClientVersion.Equals( ClientNet.VersionString ) )
        {            
            // The upgrade event carries the current ClientNet.VersionString. The stored version is
            // then updated, so the next launch of the same build takes a later branch.
            LogEAEvent( SynergyTrackingEventType.EVT_APPSTART_AFTERUPGRADE, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, ClientNet.VersionString, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconBadgeCount, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "upgrade"
                },
                {
                    "version", ClientNet.VersionString
                }
            };
            if (appLaunchCmd != string.Empty)
                flurryParamMap.Add ("launch_command", appLaunchCmd);
            if (appLaunchOptions != string.Empty)
                flurryParamMap.Add ("launch_options", appLaunchOptions);
            flurryParamMap.Add ("icon_badge_count", iconBadgeCount);
            Flurry.Instance.LogEvent( "app.start", flurryParamMap );
            // Save updated version to playerprefs.
            PlayerPrefs.SetString( "versionSavedOnStart", ClientNet.VersionString );
        }
        else if( appLaunchCmd == "remoteNotification" || appLaunchCmd == "localNotification" )
        {
            // A notification launch is recorded twice on the tracking side. The first is an
            // accept-push event with the raw command and options; the second is a from-push start
            // event whose first slot holds only the options.
            LogAcceptPushNote( appLaunchCmd, appLaunchOptions );
            LogEAEvent( SynergyTrackingEventType.EVT_APPSTART_FROMPUSH, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appLaunchOptions, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconBadgeCount, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "from_notifcation"
                }
            };
            if (appLaunchCmd != string.Empty)
                flurryParamMap.Add ("launch_command", appLaunchCmd);
            if (appLaunchOptions != string.Empty)
                flurryParamMap.Add ("launch_options", appLaunchOptions);
            flurryParamMap.Add ("icon_badge_count", iconBadgeCount);
            Flurry.Instance.LogEvent( "app.start", flurryParamMap );
        }
        else if( appLaunchCmd == "url" )
        {
            // For URL launches, the options part is the whole text after "url:", and
            // ParseRefferURL reads it the same way as a URL from a resume. Both sinks get the
            // referral and content values, and Flurry also gets the raw options.
            string appURLRef = string.Empty;
            string appURLContent = string.Empty;
            ParseRefferURL( appLaunchOptions, ref appURLRef, ref appURLContent );

            LogEAEvent( SynergyTrackingEventType.EVT_APPSTART_FROM_URL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appURLRef, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, iconBadgeCount, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appURLContent );

            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "from_url"
                }
            };
            if (appLaunchCmd != string.Empty)
                flurryParamMap.Add ("launch_command", appLaunchCmd);
            if (appLaunchOptions != string.Empty)
                flurryParamMap.Add ("launch_options", appLaunchOptions);
            flurryParamMap.Add ("icon_badge_count", iconBadgeCount);
            flurryParamMap.Add ("referral_url", appURLRef);
            flurryParamMap.Add ("url_content", appURLContent);
            Flurry.Instance.LogEvent( "app.start", flurryParamMap );
        }
        else
        {
            // The normal start sends no launch command or options to Flurry, only the status and
            // the badge count.
            LogEAEvent( SynergyTrackingEventType.EVT_APPSTART_NORMALLY, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "status", "normal"
                },
                {
                    "icon_badge_count", iconBadgeCount
                }
            };
            Flurry.Instance.LogEvent( "app.start", flurryParamMap );
        }
        
        // This single Save persists the shutdown marker, the version, the first-run pref written
        // by IsFirstRun and the level timers; none of the branches above saves on its own.
        PlayerPrefs.Save();
	}

    /// <summary>
    /// Reports guild login, status and achievement count once per process, and only when the passed
    /// data has a non-empty guildName. The passed data only gates the call; the three loggers read
    /// GameManager.GuildData, so both need to describe the same guild.
    /// </summary>
    public static void LogGuildLoginEvents( GuildData data )
    {
        if( data != null && !m_loggedGuildLogin && !string.IsNullOrEmpty( data.guildName ) )
        {
            LogGuildLogin();
            LogGuildStatus();
            LogGuildAchievementCount();
            m_loggedGuildLogin = true;
        }
    }

    /// <summary>
    /// The tracking event has only three slots, so it carries gems, gold and stone. The dreadstone
    /// balance appears only in the Flurry map.
    /// </summary>
    public static void LogBalancesOnAppStart( uint gemBalance, uint goldBalance, uint stoneBalance, uint dreadstoneBalance )
    {
        LogEAEvent( SynergyTrackingEventType.EVT_IGE_GAME_START_CASH_DETAIL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, gemBalance.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, goldBalance.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, stoneBalance.ToString() );

        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "gem_balance", gemBalance.ToString()
            },
            {
                "gold_balance", goldBalance.ToString()
            },
            {
                "stone_balance", stoneBalance.ToString()
            },
            {
                "dread_balance", dreadstoneBalance.ToString()
            }
        };
        Flurry.Instance.LogEvent( "player.starting_balances", flurryParamMap );
    }

    /// <summary>
    /// Takes a snapshot of the dungeon at login: heart tier and power rating in one event, then
    /// idle workers, imp count and full resource buildings in a second. It reads CurrentPlayer,
    /// JobManager and Layout without null checks, so all three must be loaded before it runs.
    /// </summary>
    public static void LogLoginComplete()
    {
        LogEAEvent( SynergyTrackingEventType.EVT_GP_APP_START_USER_LEVEL_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetDungeonHeartLevel(), SynergyTrackingEventKey.EVT_KEYTYPE_USER_LEVEL_DATA, GameManager.CurrentPlayer.power_rating.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        // Count number of idle units.
        string idleImpString = GameManager.JobManager.CountFreeWorkers.ToString();

        // Get number of imps
        string impCount = GameManager.CurrentPlayer.num_imps.ToString();

        // Count the gold mines that are full.
        int fullGoldMineCount = 0;
        // A mine counts as full when it is non-null, not dead, and IsBuildingDripMaxedOut returns
        // true. Quarries below are counted by the same rule.
        foreach( Building b in GameManager.Layout.GetAllBuildingsOfType( "gold_mine" ) )
        {
            if( b != null && !b.Dead )
            {
                if( b.IsBuildingDripMaxedOut() )
                {
                    fullGoldMineCount++;
                }
            }
        }

        // Count the stone quarries that are full.
        int fullStoneQarryCount = 0;
        foreach( Building b in GameManager.Layout.GetAllBuildingsOfType( "stone_quarry" ) )
        {
            if( b != null && !b.Dead )
            {
                if( b.IsBuildingDripMaxedOut() )
                {
                    fullStoneQarryCount++;
                }
            }
        }
        // Packs both counts into one slot as two zero-padded digits each, quarries first. For
        // example, 3 full quarries and 12 full mines give "0312". A count above 99 widens its own
        // part, so the split has a fixed width only up to 99.
        string storageCapLogStr = fullStoneQarryCount.ToString( "00" ) + fullGoldMineCount.ToString( "00" );

        LogEAEvent( SynergyTrackingEventType.EVT_USER_ADDTL_CREDITS_WALLET_DETAIL_AT_APP_START, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, idleImpString, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, impCount, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, storageCapLogStr );
        
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "level", GameManager.CurrentPlayer.power_rating.ToString()
            },
            {
                "num_imps", impCount
            },
            {
                "num_idle_imps", idleImpString
            },
            {
                "gold_mines_full", fullGoldMineCount.ToString("00")
            },
            {
                "quarries_full", fullStoneQarryCount.ToString("00")
            }
        };        
        Flurry.Instance.LogEvent( "player.session_start", flurryParamMap );
    }

    /// <summary>
    /// Remembers which sequence started and when, for the elapsed time in LogTutorialStep. Only
    /// TUTORIAL_WELCOME also opens the single-player tutorial events, which starts the timed Flurry
    /// event player.tutorial.
    /// </summary>
    public static void MarkTutorialStart( TutorialSequenceID sequenceId )
    {
        if( sequenceId == TutorialSequenceID.TUTORIAL_WELCOME )
        {
            LogSinglePlayerStartTutorial();
        }
        m_currentTutorialSequence = sequenceId;
        m_currentTutorialStartTime = SyncClock.Current;
    }

    /// <summary>
    /// Logs one tutorial step to both sinks, with its name, the step name and the seconds since the
    /// matching MarkTutorialStart.
    /// </summary>
    public static void LogTutorialStep( TutorialSequenceID tutorialStep, string tutorialName )
    {
        // Reaching TUTORIAL_COMPLETE first closes the tutorial events, which ends the timed
        // player.tutorial Flurry event opened at the welcome sequence.
        if( tutorialStep == TutorialSequenceID.TUTORIAL_COMPLETE )
        {
            LogSinglePlayerCompleteTutorial();
        }

        // Elapsed time is computed only when this step is the sequence last passed to
        // MarkTutorialStart; any other step logs 0. If MILLISECONDS_PER_SECOND is 1,000, a start
        // at 10,000 and a log at 75,500 give 65, with the fraction dropped by integer division.
        long elaspedTime = 0;
        if( tutorialStep == m_currentTutorialSequence )
        {
            elaspedTime = ( SyncClock.Current - m_currentTutorialStartTime ) / DateTimeUtil.MILLISECONDS_PER_SECOND;
        }

        // Drops the first nine characters of the enum name, the length of "TUTORIAL_", so
        // TUTORIAL_WELCOME becomes "WELCOME". Every value passed here needs a name at least nine
        // characters long for Substring to succeed.
        string tutorialStr = tutorialStep.ToString().Substring( 9 );

        LogEAEvent( SynergyTrackingEventType.EVT_USER_TUTORIAL_FUNNEL_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, tutorialName, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, tutorialStr, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, elaspedTime.ToString() );
       
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "name", tutorialName
            },
            {
                "step", tutorialStr
            },
            {
                "elapsed_secs", elaspedTime.ToString()
            }
        };
        Flurry.Instance.LogEvent( "player.tutorial.step", flurryParamMap );
    }

    /// <summary>
    /// Recorded as a tutorial-funnel event with the fixed name "Ringtone Prompt" in the first slot,
    /// so it appears next to the tutorial steps. The third slot is typed ENUMERATION but holds an
    /// empty string.
    /// </summary>
    public static void LogRingTonePromptDecision( string decision )
    {
        LogEAEvent( SynergyTrackingEventType.EVT_USER_TUTORIAL_FUNNEL_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, "Ringtone Prompt", SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, decision, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, string.Empty );
        
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "decision", decision
            }
        };        
        Flurry.Instance.LogEvent( "misc.ring_tone_prompt", flurryParamMap );
    }

    /// <summary>
    /// Same pattern as the ringtone prompt, with the fixed name "Wallpaper Prompt" and the Flurry
    /// event misc.wallpaper_prompt.
    /// </summary>
    public static void LogWallpaperPromptDecision( string decision )
    {
        LogEAEvent( SynergyTrackingEventType.EVT_USER_TUTORIAL_FUNNEL_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, "Wallpaper Prompt", SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, decision, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, string.Empty );        
        
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "decision", decision
            }
        };        
        Flurry.Instance.LogEvent( "misc.wallpaper_prompt", flurryParamMap );
    }

    /// <summary>
    /// The tracking event gets the state name, the whole questKeyRank and the optional extra text,
    /// which defaults to an empty string.
    /// </summary>
    public static void LogQuestCheckpoint( QuestController.TelemetryQuestState state, string questKeyRank, string extra = "" )
    {
        LogEAEvent( SynergyTrackingEventType.EVT_GP_ACHIEVEMENTS_CHECKPOINTS_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, state.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, questKeyRank, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, extra );
        
        // questKeyRank must contain a colon. For example, "slay_imps:3" gives the quest slay_imps
        // and the rank 3. Without a colon, keyParam has one element and reading keyParam[1]
        // throws, after the tracking event above has already been sent.
        string[] keyParam = questKeyRank.Split( ':' );
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "state", state.ToString()
            },
            {
                "quest", keyParam[0]
            },
            {
                "rank", keyParam[1]
            }
        };        
        Flurry.Instance.LogEvent( "player.quest", flurryParamMap );
    }

    /// <summary>
    /// Reports two durations for the level just finished: wall-clock seconds since
    /// time_start_at_level, and game-only seconds counted only while the app was in the foreground.
    /// After logging, both prefs restart for the new level.
    /// </summary>
    public static void LogUserLevelPromotion( int level )
    {
        // Calc elaped time from last level promotion
        long elaspedSecs = 0;
        // A missing or unparsable start time reads as 0, and the elapsed time then stays 0 instead
        // of being measured from the clock's origin.
        long laststartTimeSecs = GetPlayerPrefStringAsLong( m_timeStartAtLevelPrefString );
        if( laststartTimeSecs != 0 )
        {
            // Normalize session start into secs
            elaspedSecs = ( SyncClock.Current - laststartTimeSecs ) / DateTimeUtil.MILLISECONDS_PER_SECOND;
        }

        // Get pref
        SaveGameSessionTime();
        // SaveGameSessionTime runs just before this read so the running session is folded into the
        // stored counter. Reading first would miss the time since the last flush. For example, a
        // stored 300 plus 45 seconds of the current session reads as 345.
        long gameTimeSecs = GetPlayerPrefStringAsLong( m_gameOnlyTimePrefString );

        // The level is formatted with "{0,3:0}", right-aligned in three characters, so level 7 is
        // sent as "  7". Flurry gets the plain number.
        LogEAEvent( SynergyTrackingEventType.EVT_GP_LEVEL_PROMOTION_DAYS_TOTAL_EAL, SynergyTrackingEventKey.EVT_KEYTYPE_DURATION, elaspedSecs.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_USER_LEVEL_DATA, string.Format( "{0,3:0}", level ), SynergyTrackingEventKey.EVT_KEYTYPE_DURATION, gameTimeSecs.ToString() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "level", level.ToString()
            },
            {
                "elapsed_secs", elaspedSecs.ToString()
            },
            {
                "game_time_elapsed_secs", gameTimeSecs.ToString()
            }
        };          
        Flurry.Instance.LogEvent( "player.level_promo", flurryParamMap );

        // Save off pref time values
        string newStartTimeSecs = SyncClock.Current.ToString();        
        // Restarting the session clock while zeroing the counter keeps the seconds just folded in
        // from being counted again toward the next level.
        m_gameSessionStartTime = SyncClock.Current;
        PlayerPrefs.SetString( m_timeStartAtLevelPrefString, newStartTimeSecs );
        PlayerPrefs.SetString( m_gameOnlyTimePrefString, "0" );

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds the foreground seconds since m_gameSessionStartTime to the stored counter, saves it,
    /// and moves the session start to now so the next call counts only new time. With
    /// MILLISECONDS_PER_SECOND at 1,000: stored "120", session start 1,000,000 and now 1,045,900
    /// give "165", and the 900 ms remainder is dropped on each call.
    /// </summary>
    public static void SaveGameSessionTime()
    {
        long gameTimeSecs = GetPlayerPrefStringAsLong( m_gameOnlyTimePrefString );
        // Time is added only once the session clock has started.
        if( m_gameSessionStartTime > 0 )
        {
            // While the session clock is still 0, nothing is added, because the difference would
            // be measured from the clock's origin. The clock is still set to now at the end.
            gameTimeSecs += ( SyncClock.Current - m_gameSessionStartTime ) / DateTimeUtil.MILLISECONDS_PER_SECOND;
        }
        string gameTimeString = string.Format( "{0}", gameTimeSecs );
        PlayerPrefs.SetString( m_gameOnlyTimePrefString, gameTimeString );
        PlayerPrefs.Save();

        m_gameSessionStartTime = SyncClock.Current;
    }

    /// <summary>
    /// rank is one-based. A rank of 0 returns at once, and rank 3 reads ranks[2]. The key must
    /// exist in CoreData, and the rank must not exceed the length of its ranks list.
    /// </summary>
    public static void LogAchievementUnlocked( string key, uint rank )
    {
        if( rank == 0 )
        {
            return;
        }
        uint idx = rank - 1;
        AchievementsData.Achievement achievementData = GameManager.CoreData.Achievements.GetAchievement( key );
        // An achievement is skipped when it is flagged to skip the achievement window, either as a
        // whole or at this rank. Only shown achievements are reported, to both sinks, with the
        // evil score and the heart tier.
        if( !achievementData.skip_achievement_window && !achievementData.ranks[(int)idx].skip_achievement_window )
        {
            LogDKEvent( DKTrackingEvent.EVT_ACHIEVEMENT, key, GetEvilScore(), GetDungeonHeartLevel() );
            
            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "key", key
                },
                {
                    "evil_level", GetEvilScore()
                },
                {
                    "dungeon_heart_level", GetDungeonHeartLevel()
                }
            };            
            Flurry.Instance.LogEvent( "player.achievement", flurryParamMap );        
        }
    }

    /// <summary>
    /// Uses the typed overload of LogDKEvent, so the two ids go into ENUMERATION slots and the
    /// third slot is NONE.
    /// </summary>
    public static void LogUserIdAssociation( string socialPlayerID, string accountID )
    {
        LogDKEvent( DKTrackingEvent.EVT_USER_ID_ASSOCIATION, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, socialPlayerID, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, accountID, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "social_id", socialPlayerID
            },
            {
                "id", accountID
            }
        };        
        Flurry.Instance.LogEvent( "player.social_id_link", flurryParamMap );       
    }

    /// <summary>
    /// Builds slash-joined strings for the tracking event. The first holds the heart-destroyed flag
    /// and the total damage percent as GetDamagePercent formats it, such as "1/87". The second
    /// holds the number of distinct spells used and their summed mana cost. Flurry gets the same
    /// facts under separate keys, plus minions deployed and boost states.
    /// </summary>
    public static void LogRaidDungeonResult()
    {
        string resourceLogStr = string.Format( "{0}/{1}", GameManager.CombatManager.DestroyedHeart() ? "1" : "0", GameManager.CombatManager.GetDamagePercent( CombatManager.CalculateDamagePercentMode.TOTAL ) );

        long combatManaUsed = 0;
        // Each spell key adds its EffectiveManaCost once, whatever count the pair holds. A spell
        // with no current data on the player adds nothing.
        foreach( KeyValuePair<string, uint> spellPair in GameManager.CombatManager.GetSpellsUsed() )
        {
            SpellData spellData = GameManager.CurrentPlayer.GetCurrentSpellData( spellPair.Key );
            if( spellData != null )
            {
                combatManaUsed += spellData.EffectiveManaCost;
            }          
        }

        string minionSpellLogStr = string.Format( "{0}/{1}", GameManager.CombatManager.GetSpellsUsed().Count, combatManaUsed );

        string wasRevenge = GameManager.CurrentPlayer.m_playerIsSeekingRevenge ? "1" : "0";
        wasRevenge += "/";
        // Compares the stored revenge target with the matched opponent, then clears the stored id,
        // so the recapture flag applies to this one raid only. The third field becomes
        // seeking/recapturing/rating change, for example "1/0/-12".
        bool recapturingImmortal = m_revengeCapturedImmortalPlayerId == ClientNet.MatchedPlayerId;
        wasRevenge += recapturingImmortal ? "1" : "0";
        SetRevengeCapturedImmortalPlayerId( 0 );

        LogDKEvent( DKTrackingEvent.EVT_RAID_DUNGEON, resourceLogStr, minionSpellLogStr, wasRevenge + "/" + GetEvilGainLoss() );
        
        // The boost flags come from bool.ToString, which yields "True" or "False", while
        // heart_destroyed, was_revenge and recapturing_immortal use lowercase literals. fortified
        // is "false" when there is no PvP opponent.
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "minions_deployed", GameManager.CombatManager.GetMinionsDeployed().ToString()
            },
            {
                "heart_destroyed", GameManager.CombatManager.DestroyedHeart() ? "true" : "false"
            },
            {
                "damage_inflicted", GameManager.CombatManager.GetDamagePercent( CombatManager.CalculateDamagePercentMode.TOTAL ).ToString()
            },
            {
                "total_spell_cost", combatManaUsed.ToString()
            },
            {
                "total_spells_cast", GameManager.CombatManager.GetSpellsUsed().Count.ToString()
            },
            {
                "was_revenge", GameManager.CurrentPlayer.m_playerIsSeekingRevenge ? "true" : "false"
            },
            {
                "recapturing_immortal", recapturingImmortal ? "true" : "false"
            },
            {
                "evil_gain_loss", GetEvilGainLoss()
            },
            {
                "fortified", (GameManager.PvpPlayer == null ? "false" : GameManager.PvpPlayer.IsBoostActive( BoostType.BT_FORTIFICATION ).ToString())
            },
            {
                "first_strike", GameManager.CurrentPlayer.IsBoostActive( BoostType.BT_FIRST_STRIKE ).ToString()
            }
        };        
        Flurry.Instance.LogEvent( "combat.pvp.result", flurryParamMap );

    }

    /// <summary>
    /// Reports the rating change with the stone and gold collected in the raid. The tracking slots
    /// are in the order rating change, stone, gold, while Flurry names each value.
    /// </summary>
    public static void LogStealResources()
    {
        int goldTaken = GameManager.CombatManager.GetCollectedResource( DungeonCubeResourceType.DCRT_GOLD );
        int stoneTaken = GameManager.CombatManager.GetCollectedResource( DungeonCubeResourceType.DCRT_STONE );

        LogDKEvent( DKTrackingEvent.EVT_STEAL_RESOURCES, GetEvilGainLoss(), stoneTaken.ToString(), goldTaken.ToString() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "evil_gain_loss", GetEvilGainLoss()
            },
            {
                "gold_taken", goldTaken.ToString()
            },
            {
                "stone_taken", stoneTaken.ToString()
            }
        };        
        Flurry.Instance.LogEvent( "combat.pvp.resources", flurryParamMap );        
    }

    /// <summary>
    /// The caller supplies every value, so unlike the raid loggers this does not depend on the
    /// rating change stored by OnCombatResults. The slot order is rating change, stone, gold.
    /// </summary>
    public static void LogDefendDungeonStolen( int evilChange, int stoneStolen, int goldStolen )
    {
        LogDKEvent( DKTrackingEvent.EVT_DEFEND_DUNGEON_STOLEN, evilChange.ToString(), stoneStolen.ToString(), goldStolen.ToString() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "evil_gain_loss", evilChange.ToString()
            },
            {
                "gold_taken", goldStolen.ToString()
            },
            {
                "stone_taken", stoneStolen.ToString()
            }
        };          
        Flurry.Instance.LogEvent( "combat.defend.result", flurryParamMap );        
    }

    /// <summary>
    /// Stores the defending population at the start of a defence for LogDefendDungeonStrength. The
    /// value stays until it is overwritten and is 0 if never set.
    /// </summary>
    public static void SaveDefendDungeonStrength( uint popSizeOnStart )
    {
        m_popSizeOnStartDefendDungeon = popSizeOnStart;
    }

    /// <summary>
    /// Counts buildings whose Type contains "trap" as a case-sensitive substring, so any type name
    /// containing that fragment is counted. The defending population is whatever
    /// SaveDefendDungeonStrength last stored.
    /// </summary>
    public static void LogDefendDungeonStrength()
    {
        int trapCount = GameManager.Layout.Buildings.Count( x => x.Type.Contains( "trap" ) );

        LogDKEvent( DKTrackingEvent.EVT_DEFEND_DUNGEON_STRENGTH, GetEvilGainLoss(), trapCount.ToString(), m_popSizeOnStartDefendDungeon.ToString() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "evil_gain_loss", GetEvilGainLoss()
            },
            {
                "trap_count", trapCount.ToString()
            },
            {
                "minions_defending", m_popSizeOnStartDefendDungeon.ToString()
            }
        };        
        Flurry.Instance.LogEvent( "combat.defend.defenses", flurryParamMap );        
    }

    /// <summary>
    /// Requires GameManager.PvpPlayer. The tracking event carries only the target's power rating
    /// and maximum stone and gold; Flurry also adds the player's own level.
    /// </summary>
    public static void LogRetreatWhenAttacking()
    {
        LogDKEvent( DKTrackingEvent.EVT_RETREAT_WHEN_ATTACKING, GameManager.PvpPlayer.power_rating.ToString(), GameManager.PvpPlayer.MaxStone.ToString(), GameManager.PvpPlayer.MaxGold.ToString() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "level", GameManager.CurrentPlayer.power_rating.ToString()
            },
            {
                "target_level", GameManager.PvpPlayer.power_rating.ToString()
            },
            {
                "target_max_stone", GameManager.PvpPlayer.MaxStone.ToString()
            },
            {
                "target_max_gold", GameManager.PvpPlayer.MaxGold.ToString()
            }
        };        
        Flurry.Instance.LogEvent( "combat.pvp.find_retreat", flurryParamMap );        
    }

    /// <summary>
    /// The room id, its new level and the current heart tier go into three ENUMERATION slots, and
    /// into Flurry as id, level and dungeon_heart_level.
    /// </summary>
    public static void LogUpgradeRoom( string roomId, int roomLevel )
    {
        LogDKEvent( DKTrackingEvent.EVT_UPGRADE_ROOM, roomId, roomLevel.ToString(), GetDungeonHeartLevel() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "id", roomId
            },
            {
                "level", roomLevel.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "dungeon.building.upgrade", flurryParamMap );        
    }

    /// <summary>
    /// Logs the result of a PvE battle. Before the result, it may also log a one-time game-complete
    /// event.
    /// </summary>
    public static void LogPvEBattle()
    {
        if( GameManager.CoreData == null || GameManager.CurrentPlayer == null )
        {
            return;     // can happen in unit tests
        }
        // Walks every raid of every campaign to count completions and to decide whether all of
        // them are done. An empty campaign list counts as complete, because isCampaignComplete
        // starts true.
        bool isCampaignComplete = true;
        int numRaidsCompleted = 0;
        foreach( List<PVERaid> campaignRaids in GameManager.CoreData.pve_campaigns )
        {
            foreach( PVERaid raidData in campaignRaids )
            {
                bool hasCompleted = GameManager.CurrentPlayer.HasCompletedPVERaid( raidData.type, raidData.raid_name );

                isCampaignComplete &= hasCompleted;
                numRaidsCompleted += hasCompleted ? 1 : 0;
            }
        }

        // The loggedGameCompleted pref makes the game-complete event fire once per install. It is
        // saved immediately, so the event is not repeated if the app ends before another save.
        string loggedGameCompleted = PlayerPrefs.GetString( "loggedGameCompleted", string.Empty );

        if( isCampaignComplete && string.IsNullOrEmpty( loggedGameCompleted ) )
        {
            LogSinglePlayerCompleteGame();
            PlayerPrefs.SetString( "loggedGameCompleted", "true" );
            PlayerPrefs.Save();
        }  

        // The victory adds 1 only to numRaidsCompleted, not to isCampaignComplete. For example, 4
        // completed raids plus a win log 5, and a defeat logs 4.
        bool playerWon = GameManager.CombatManager.AchievedVictory();
        numRaidsCompleted += playerWon ? 1 : 0;

        string victoryLogStr = playerWon ? "1" : "0";

        string pveRaidName = string.Empty;
        // The raid name comes from the defence raid when one is set, and otherwise from
        // GameManager.PvpPlayer's dungeon_name, which must then be non-null.
        if( GameManager.DefenseRaid != null )
        {
            pveRaidName = GameManager.DefenseRaid.raid_name;
        }
        else
        {
            pveRaidName = GameManager.PvpPlayer.dungeon_name;
        }

        LogDKEvent( DKTrackingEvent.EVT_PVE_BATTLE, pveRaidName, numRaidsCompleted.ToString(), victoryLogStr );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "name", pveRaidName
            },
            {
                "result", playerWon ? "victory" : "defeat"
            },
            {
                "num_completed", numRaidsCompleted.ToString()
            }
        };        
        Flurry.Instance.LogEvent( "combat.pve.result", flurryParamMap );        
    }

    /// <summary>
    /// Both durations are passed in by the caller, already in seconds. The typed overload puts them
    /// in two ENUMERATION slots and sets the third to NONE.
    /// </summary>
    public static void LogImpSlapBuff( long remainingBuffTimeSecs, long timeSpentOnScreenSecs )
    {
        LogDKEvent( DKTrackingEvent.EVT_IMP_SLAP_BUFF, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, remainingBuffTimeSecs.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, timeSpentOnScreenSecs.ToString(), SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "buff_secs_remaining", remainingBuffTimeSecs.ToString()
            },
            {
                "time_in_window_secs", timeSpentOnScreenSecs.ToString()
            }
        };        
        Flurry.Instance.LogEvent( "player.buff_imps", flurryParamMap );
    }

    /// <summary>
    /// The soft and medium counts share one event; hard and super-hard counts go through
    /// LogDungeonDugOutHard.
    /// </summary>
    public static void LogDungeonDugOutSoft( uint softRocks, uint mediumRocks )
    {
        LogDKEvent( DKTrackingEvent.EVT_DUNGEON_DUG_OUT_SOFT, softRocks.ToString(), mediumRocks.ToString(), GetDungeonHeartLevel() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "soft_rock", softRocks.ToString()
            },
            {
                "med_rock", mediumRocks.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "dungeon.soft_rock_removed", flurryParamMap );        
    }

    /// <summary>
    /// Counterpart of LogDungeonDugOutSoft for hard and super-hard rock, with the heart tier in the
    /// third slot.
    /// </summary>
    public static void LogDungeonDugOutHard( uint hardRocks, uint superHardRocks )
    {
        LogDKEvent( DKTrackingEvent.EVT_DUNGEON_DUG_OUT_HARD, hardRocks.ToString(), superHardRocks.ToString(), GetDungeonHeartLevel() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "hard_rock", hardRocks.ToString()
            },
            {
                "super_hard_rock", superHardRocks.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "dungeon.hard_rock_removed", flurryParamMap );        
    }

    /// <summary>
    /// The rock type arrives as a raw number, while LogDungeonDigResult logs a DungeonTileType by
    /// name. The second tracking slot is an empty ENUMERATION.
    /// </summary>
    public static void LogDungeonFillResult( uint rockType )
    {
        LogDKEvent( DKTrackingEvent.EVT_DUNGEON_FILL_RESULT, rockType.ToString(), string.Empty, GetDungeonHeartLevel() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rock_type", rockType.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "dungeon.fill_dirt", flurryParamMap );        
    }

    /// <summary>
    /// rockType.ToString gives the enum member name, or its number if the value has no named
    /// member.
    /// </summary>
    public static void LogDungeonDigResult( DungeonTileType rockType )
    {
        LogDKEvent( DKTrackingEvent.EVT_DUNGEON_DIG_RESULT, rockType.ToString(), string.Empty, GetDungeonHeartLevel() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rock_type", rockType.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "dungeon.dig_tile", flurryParamMap );        
    }

    /// <summary>
    /// Called at most once per process from OnReceivedLeaderboardData. The tracking order is rank,
    /// heart tier, score. GetEvilScore reads CurrentPlayer without a null check.
    /// </summary>
    public static void LogLeaderboardEvil( int leaderboardRank )
    {
        LogDKEvent( DKTrackingEvent.EVT_LEADER_BOARD_EVIL, leaderboardRank.ToString(), GetDungeonHeartLevel(), GetEvilScore() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rank", leaderboardRank.ToString()
            },
            {
                "value", GetEvilScore()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.leaderboard.evil", flurryParamMap );        
    }

    /// <summary>
    /// The tracking order is rank, heart tier, lifetime attack points; Flurry reports the points
    /// under value.
    /// </summary>
    public static void LogLeaderboardAttackPoints( int leaderboardRank, long attackPoints )
    {
        LogDKEvent( DKTrackingEvent.EVT_LEADER_BOARD_ATTACK_PTS, leaderboardRank.ToString(), GetDungeonHeartLevel(), attackPoints.ToString() );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rank", leaderboardRank.ToString()
            },
            {
                "value", attackPoints.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.leaderboard.attack", flurryParamMap );        
    }

    /// <summary>
    /// Flurry only: no tracking event is sent for this board, nor for the guild evil and tournament
    /// boards below.
    /// </summary>
    public static void LogLeaderboardHeartsDestroyed( int leaderboardRank, long heartsDestroyed )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rank", leaderboardRank.ToString()
            },
            {
                "value", heartsDestroyed.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.leaderboard.hearts_destroyed", flurryParamMap );        
    }

    /// <summary>
    /// The value is the guild elo that OnReceivedLeaderboardData passes in from
    /// GameManager.GuildData. Flurry only.
    /// </summary>
    public static void LogLeaderboardGuildEvil( int leaderboardRank, long guildEvil )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rank", leaderboardRank.ToString()
            },
            {
                "value", guildEvil.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.leaderboard.guild_evil", flurryParamMap );        
    }

    /// <summary>
    /// The value is the guild tournament points passed in. Flurry only.
    /// </summary>
    public static void LogLeaderboardTournamentPoints( int leaderboardRank, long tournamentPts )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "rank", leaderboardRank.ToString()
            },
            {
                "value", tournamentPts.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "player.leaderboard.tournament_pts", flurryParamMap );        
    }

    /// <summary>
    /// Counts attempts per local calendar day in static memory. An attempt with the same date
    /// string as the previous one adds 1, and any other date restarts the count at 1, so three
    /// attempts on one day log 1, 2 and 3. The count is not persisted, so a restart of the app also
    /// begins at 1.
    /// </summary>
    public static void LogPlayedDailyRaid( uint numWavesCompleted )
    {
        // Only equality of this string matters. DateTime.Now is local time, so the day boundary
        // follows the device's clock and time zone.
        string attemptDateStr = DateTime.Now.ToString( "M/d/yyyy" );
        if( m_dailyRaidDateStr == attemptDateStr )
        {
            m_dailyRaidAttemptCount++;
        }
        else
        {
            m_dailyRaidDateStr = attemptDateStr;
            m_dailyRaidAttemptCount = 1;
        }

        LogDKEvent( DKTrackingEvent.EVT_PLAYED_DAILY_RAID, numWavesCompleted.ToString(), GameManager.CombatManager.GetSpellsUsed().Count.ToString(), m_dailyRaidAttemptCount.ToString() );
        
        // Reads GameManager.DefenseRaid.raid_name, so the defence raid must still be set. It is
        // when OnCombatResults calls this.
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "name", GameManager.DefenseRaid.raid_name
            },
            {
                "waves_completed", numWavesCompleted.ToString()
            },
            {
                "num_attempts", m_dailyRaidAttemptCount.ToString()
            },
            {
                "spells_cast", GameManager.CombatManager.GetSpellsUsed().Count.ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "combat.daily_raid", flurryParamMap );        
    }

    /// <summary>
    /// Casts a DKTrackingEvent value into SynergyTrackingEventType and goes through LogEAEvent. The
    /// debug-log name therefore comes from SynergyTrackingEventType's ToString for that number, not
    /// from the DKTrackingEvent name that LogDKEvent would use. There is no Flurry event.
    /// </summary>
    public static void LogWorkaroundMTXTransaction( string storePrice, string appStoreName, string sellId )
    {
        LogEAEvent( ( SynergyTrackingEventType )DKTrackingEvent.EVT_WORKAROUND_MTX_TRANSACTION, SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, storePrice, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, appStoreName, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, sellId );
    }

    /// <summary>
    /// Requests the player's entry on five TOP_PLAYERS boards, reusing one request and changing
    /// score_type before each send. Nothing is logged here. Results arrive through
    /// OnReceivedLeaderboardData, which logs each board at most once and only while it is
    /// registered through RegisterForCurrentPlayerUpdates.
    /// </summary>
    public static void LogLeaderboardData()
    {
        dkprotocol.LeaderboardRequest request = new dkprotocol.LeaderboardRequest();
        request.id = ClientNet.PlayerAccountId;
        request.leaderboard_type = dkprotocol.LeaderboardType.TOP_PLAYERS;
        request.score_type = dkprotocol.ScoreType.PLAYER_EVIL;
        ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_LeaderboardRequest, request, ClientNet.Compression.None );
        request.score_type = dkprotocol.ScoreType.PLAYER_COMBAT_POINTS;
        ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_LeaderboardRequest, request, ClientNet.Compression.None );
        request.score_type = dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED;
        ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_LeaderboardRequest, request, ClientNet.Compression.None );
        request.score_type = dkprotocol.ScoreType.GUILD_EVIL;
        ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_LeaderboardRequest, request, ClientNet.Compression.None );
        request.score_type = dkprotocol.ScoreType.TOURNAMENT_POINTS;
        ClientNet.SendMessageToUEP( dkprotocol.MessageType.MsgType_LeaderboardRequest, request, ClientNet.Compression.None );
    }

    /// <summary>
    /// The caller passes preformatted strings, which go unchanged into three ENUMERATION slots and
    /// the Flurry map. Only the Flurry side adds the heart tier.
    /// </summary>
    public static void LogSpellUsage( string spellStr, string numUsesStr, string percDamageDoneStr )
    {
        LogDKEvent( DKTrackingEvent.EVT_SPELL_USAGE, spellStr, numUsesStr, percDamageDoneStr );
                
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "spell", spellStr
            },
            {
                "times_cast", numUsesStr
            },
            {
                "percent_damage", percDamageDoneStr
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "combat.spell_cast", flurryParamMap );        
    }

    /// <summary>
    /// Same pattern as LogSpellUsage, for deployed units, under combat.deploy_minion.
    /// </summary>
    public static void LogUnitUsage( string unitStr, string deployedStr, string percDamageDoneStr )
    {
        LogDKEvent( DKTrackingEvent.EVT_UNIT_USAGE, unitStr, deployedStr, percDamageDoneStr );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "minion", unitStr
            },
            {
                "num_deployed", deployedStr
            },
            {
                "percent_damage", percDamageDoneStr
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        Flurry.Instance.LogEvent( "combat.deploy_minion", flurryParamMap );        
    }

    /// <summary>
    /// Adds health to the player's immortal string and capture state to the opponent's, each only
    /// when that string is non-empty. For example, immortal "x" at 150 of 200 hit points becomes
    /// "x/75.0", and the opponent string gets "/True" or "/False".
    /// </summary>
    public static void LogEndRaidEarly( string playerImmortalStr, string opponentImmortal, bool opponentImmortalWasCaptured )
    {
        string resourceLogStr = string.Format( "{0}/{1}", GameManager.CombatManager.DestroyedHeart() ? "1" : "0", GameManager.CombatManager.GetDamagePercent( CombatManager.CalculateDamagePercentMode.TOTAL ) );

        // Health stays 0 when there is no immortal object or its maximum is 0, so the division
        // below never divides by zero.
        double healthPerc = 0;
        if( !string.IsNullOrEmpty( playerImmortalStr ) )
        {
            if( GameManager.CombatManager.PlayerImmortal != null &&
                GameManager.CombatManager.PlayerImmortal.MaxHitPoints > 0 )
            {
                healthPerc = ( (double)GameManager.CombatManager.PlayerImmortal.HitPoints / (double)GameManager.CombatManager.PlayerImmortal.MaxHitPoints ) * 100d;
            }
            // N1 formats with one decimal using the current culture, so the decimal mark can be a
            // comma on some devices.
            playerImmortalStr += string.Format( "/{0,0:N1}", healthPerc );
        }

        string oppImmortalStr = opponentImmortal;
        if( !string.IsNullOrEmpty( oppImmortalStr ) )
        {           
            oppImmortalStr += string.Format( "/{0}", opponentImmortalWasCaptured );
        }

        LogDKEvent( DKTrackingEvent.EVT_END_RAID_EARLY, resourceLogStr, playerImmortalStr, oppImmortalStr );

        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "minions_deployed", GameManager.CombatManager.GetMinionsDeployed().ToString()
            },
            {
                "heart_destroyed", GameManager.CombatManager.DestroyedHeart() ? "true" : "false"
            },
            {
                "damage_inflicted", GameManager.CombatManager.GetDamagePercent( CombatManager.CalculateDamagePercentMode.TOTAL ).ToString()
            },
            {
                "total_spells_cast", GameManager.CombatManager.GetSpellsUsed().Count.ToString()
            }
        };

        // This tests the already-extended string and reads PlayerImmortal.Type. A non-empty
        // playerImmortalStr therefore requires CombatManager.PlayerImmortal to be set.
        if( !string.IsNullOrEmpty( playerImmortalStr ) )
        {
            flurryParamMap.Add( "immortal_deployed", GameManager.CombatManager.PlayerImmortal.Type );
            flurryParamMap.Add( "immortal_health", healthPerc.ToString() );
        }
            
        // The captured immortal is added to Flurry only when it was captured, and the raw opponent
        // name is used rather than the extended string.
        if( opponentImmortalWasCaptured )
        {
            flurryParamMap.Add( "immortal_captured", opponentImmortal );
        }        
        Flurry.Instance.LogEvent( "combat.pvp.retreat", flurryParamMap );        
    }

    /// <summary>
    /// Tracking only. Each active perk is appended as "id:level|" with a trailing bar, so two perks
    /// give "a:2|b:1|" and no perks give an empty string.
    /// </summary>
    public static void LogGuildLogin()
    {        
        string guildLevelStr = GameManager.GuildData.GuildLevel.ToString();
        string guildPerksStr = string.Empty;
        foreach( PlayerData.ActivePerkData data in GameManager.CurrentPlayer.active_perks )
        {
            guildPerksStr += data.id + ":" + data.level + "|";
        }
        string guildNameStr = GameManager.GuildData.guildName;

        LogDKEvent( DKTrackingEvent.EVT_GUILD_LOGIN, guildLevelStr, guildPerksStr, guildNameStr );
    }

    /// <summary>
    /// Sends one tracking event and one Flurry event per creature entry, so a list of three types
    /// sends six events and an empty list sends none.
    /// </summary>
    public static void LogGuildCreatureDonations( List<dkprotocol.GuildCreatureCount> creatures )
    {
        foreach( dkprotocol.GuildCreatureCount creature in creatures )
        {
            LogDKEvent( DKTrackingEvent.EVT_GUILD_MINION_DONATE, creature.creature_type, creature.creature_count.ToString(), GameManager.GuildData.guildName );
           
            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "dungeon_heart_level", GetDungeonHeartLevel()
                },
                {
                    "minion", creature.creature_type
                },
                {
                    "count", creature.creature_count.ToString()
                }
            };           
            Flurry.Instance.LogEvent( "player.guild.donate", flurryParamMap );        
        }
    }
    /// <summary>
    /// Mirrors the donation logger entry by entry, under the withdrawal event type and
    /// player.guild.withdraw.
    /// </summary>
    public static void LogGuildCreatureWithdrawals( List<dkprotocol.GuildCreatureCount> creatures )
    {
        foreach( dkprotocol.GuildCreatureCount creature in creatures )
        {
            LogDKEvent( DKTrackingEvent.EVT_GUILD_MINION_WITHDRAWAL, creature.creature_type, creature.creature_count.ToString(), GameManager.GuildData.guildName );
            
            Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
            {
                {
                    "dungeon_heart_level", GetDungeonHeartLevel()
                },
                {
                    "minion", creature.creature_type
                },
                {
                    "count", creature.creature_count.ToString()
                }
            };           
            Flurry.Instance.LogEvent( "player.guild.withdraw", flurryParamMap );
        }
    }
    
    /// <summary>
    /// Guild size and name are read from GuildData at call time, so after a join they describe the
    /// new guild. The tracking side uses one event type with "Join" or "Leave" in its first slot.
    /// </summary>
    public static void LogGuildJoinLeave( bool joined )
    {
        LogDKEvent( DKTrackingEvent.EVT_GUILD_JOIN_LEAVE, joined ? "Join" : "Leave", GameManager.GuildData.GetGuildSize().ToString(), GameManager.GuildData.guildName );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "name", GameManager.GuildData.guildName
            },
            {
                "size", GameManager.GuildData.GetGuildSize().ToString()
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };           
        // Flurry uses two separate event names chosen by joined, where the tracking side uses a
        // single type.
        string flurryEventName = joined? "player.guild.joined" : "player.guild.left";
        Flurry.Instance.LogEvent( flurryEventName, flurryParamMap );
    }

    /// <summary>
    /// Tracking only, with guild name, member count and level in that order.
    /// </summary>
    public static void LogGuildStatus()
    {
        string guildNameStr = GameManager.GuildData.guildName;
        string guildSizeStr = GameManager.GuildData.GetGuildSize().ToString();
        string guildLevelStr = GameManager.GuildData.GuildLevel.ToString();

        LogDKEvent( DKTrackingEvent.EVT_GUILD_STATUS, guildNameStr, guildSizeStr, guildLevelStr );
    }

    /// <summary>
    /// Logs a guild invitation action, with the guild name, the action and the invited player's id.
    /// </summary>
    public static void LogGuildRequest( bool inviteSent, bool inviteRetracted, string invitedPlayerId )
    {
        string guildNameStr = GameManager.GuildData.guildName;
        string inviteResultStr = "unknown";
        if( inviteSent )
        {
            inviteResultStr = "invite_sent";
        }
        // The retracted check comes last, so when both flags are true the action is
        // invite_retracted. With neither flag set it stays "unknown".
        if( inviteRetracted )
        {
            inviteResultStr = "invite_retracted";
        }

        LogDKEvent( DKTrackingEvent.EVT_GUILD_REQUEST, guildNameStr, inviteResultStr, invitedPlayerId );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "name", GameManager.GuildData.guildName
            },
            {
                "size", GameManager.GuildData.GetGuildSize().ToString()
            },
            {
                "action", inviteResultStr
            }
        };           
        Flurry.Instance.LogEvent( "player.guild.request", flurryParamMap );
    }

    /// <summary>
    /// accepted maps to invite_accepted and anything else to invite_rejected. The inviter id is
    /// logged as its decimal string.
    /// </summary>
    public static void LogGuildInvite( bool accepted, ulong inviterPlayerId )
    {
        string guildNameStr = GameManager.GuildData.guildName;
        string inviteResultStr = "unknown";
        if( accepted)
        {
            inviteResultStr = "invite_accepted";
        }
        else
        {
            inviteResultStr = "invite_rejected";
        }

        LogDKEvent( DKTrackingEvent.EVT_GUILD_INVITE, guildNameStr, inviteResultStr, inviterPlayerId.ToString() );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "name", GameManager.GuildData.guildName
            },
            {
                "size", GameManager.GuildData.GetGuildSize().ToString()
            },
            {
                "action", inviteResultStr
            },
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };           
        Flurry.Instance.LogEvent( "player.guild.invite", flurryParamMap );
    }

    /// <summary>
    /// Tracking only. The earned achievement count is sent under the EVT_GUILD_LEVEL type, with the
    /// guild name first and the size last.
    /// </summary>
    public static void LogGuildAchievementCount()
    {
        string guildNameStr = GameManager.GuildData.guildName;
        string guildAchievementsStr = GameManager.GuildData.AchievmentsEarned.ToString();
        string guildSizeStr = GameManager.GuildData.GetGuildSize().ToString();

        LogDKEvent( DKTrackingEvent.EVT_GUILD_LEVEL, guildNameStr, guildAchievementsStr, guildSizeStr );
    }

    /// <summary>
    /// The typed overload fills two ENUMERATION slots. The Flurry event is sent through
    /// FlurryLogEvent with a null parameter map.
    /// </summary>
    public static void LogGuildCreated( string guildId, string guildName )
    {
        LogDKEvent( DKTrackingEvent.EVT_GUILD_CREATE, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, guildId, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, guildName, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );

        FlurryLogEvent( FlurryEventType.Basic, "player.guild.create", null );
    }

    /// <summary>
    /// Logs once per process, and only for a guild member whose status is in an open tournament
    /// state. If any check fails, the flag stays false so a later call can still log.
    /// </summary>
    public static void LogGuildTournamentLogin( GuildTournamentData.Status status )
    {
        if( m_loggedTournamentLogin || status == null || !GameManager.GuildData.IsInGuild() || status.state == dkprotocol.TournamentState.TOURNAMENT_NONE || status.state == dkprotocol.TournamentState.TOURNAMENT_CLOSED )
        {
            return;
        }

        // Joins "player points/guild points" from the player's guild entry and the tournament
        // status.
        string pointsStr = string.Format( "{0}/{1}", GameManager.GuildData.thisPlayer.tournamentPoints, status.tournamentPoints );
        // The type is "E" for the elite bracket and "N" for any other, followed by the tournament
        // id, for example "E/42".
        string typeStr = string.Format( "{0}/{1}", TournamentUtil.GetBracketType( status.bracketId ) == GuildTournamentData.BracketType.ELITE ? "E" : "N", status.tournamentId );
        string guildStr = GameManager.GuildData.guildName;
        
        LogDKEvent( DKTrackingEvent.EVT_GUILD_TOURNAMENT_LOGIN, pointsStr, typeStr, guildStr );
        m_loggedTournamentLogin = true;
    }

    /// <summary>
    /// Tracking only. Finds this guild's bracket entry by exact name match, taking the first match.
    /// </summary>
    public static void LogGuildTournamentResults( dkprotocol.TournamentResults results )
    {
        dkprotocol.TournamentEntry ourEntry = null;
        foreach( dkprotocol.TournamentEntry entry in results.bracket )
        {
            if( entry.guild_name == GameManager.GuildData.guildName )
            {
                ourEntry = entry;
                break;
            }
        }

        // If no bracket entry has the guild's name, nothing is logged.
        if( ourEntry == null )
        {
            // should not come here, but just to be safe
            return;
        }

        // Rewards are joined as "gems/dreadstones", and the next string joins standing, tournament
        // id and bracket id with slashes.
        string resultsWithRewardsStr = string.Format( "{0}/{1}", ourEntry.gem_payout_amount.ToString(), ourEntry.dreadstone_payout_amount.ToString() );
        string rankTournAndBracketIdsStr = string.Format( "{0}/{1}/{2}", ourEntry.final_standing, results.tournament_id, results.bracket_id );
        string guildNameStr = GameManager.GuildData.guildName;

        LogDKEvent( DKTrackingEvent.EVT_GUILD_TOURNAMENT_REWARD, resultsWithRewardsStr, rankTournAndBracketIdsStr, guildNameStr );
    }

    /// <summary>
    /// The typed overload fills only the first slot; Flurry gets the clicked menu as menu_clicked.
    /// </summary>
    public static void LogHelpUIClicked( string menuClicked )
    {
        LogDKEvent( DKTrackingEvent.EVT_HELP_UI, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, menuClicked, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "menu_clicked", menuClicked
            }
        };           
        Flurry.Instance.LogEvent( "ui.help", flurryParamMap );
    }

    /// <summary>
    /// All three values pass unchanged into ENUMERATION slots and the Flurry map.
    /// </summary>
    public static void LogCSTicketSubmitted( string ticketType, string platform, string clientVersion )
    {
        LogDKEvent( DKTrackingEvent.EVT_CS_TICKET, ticketType, platform, clientVersion );
        
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "type", ticketType
            },
            {
                "platform", platform
            },
            {
                "clientVersion", clientVersion
            }
        };        
        Flurry.Instance.LogEvent( "ui.cs_ticket", flurryParamMap );        
    }

    /// <summary>
    /// Tracking only. LogAppStart calls this for notification launches with the launch command and
    /// its options.
    /// </summary>
    public static void LogAcceptPushNote( string localOrRemote, string pushNoteString )
    {
        LogDKEvent( DKTrackingEvent.EVT_ACCEPT_PUSH_NOTE, localOrRemote, pushNoteString, string.Empty );
    }    

    // Generic pattern logging few common pieces of data
    public static void LogWindowDisplayed( string window, string subType = "", string param1 = "" )
    {
        // subType and param1 default to empty strings and every key is always sent, so an unset
        // value arrives as empty rather than missing.
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "window", window
            },
            {
                "sub_window", subType
            },
            {
                "extra", param1
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "ui.window.opened", flurryParamMap );
    }

    /// <summary>
    /// From here on most reporters are Flurry-only. Each one adds the heart tier first and passes
    /// its arguments as strings through FlurryLogEvent with the Basic type. All four building costs
    /// are sent even when they are 0.
    /// </summary>
    public static void LogBuildingPurchased( string building, uint goldCost, uint stoneCost, uint dreadstoneCost )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "building", building
            },
            {
                "gold_cost", goldCost.ToString()
            },
            {
                "stone_cost", stoneCost.ToString()
            },
            {
                "dreadstone_cost", dreadstoneCost.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.building.purchased", flurryParamMap );
    }

    /// <summary>
    /// The amount arrives already formatted as a string and is sent unchanged.
    /// </summary>
    public static void LogResourceHarvest( string resource, string harvestAmount )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "resource", resource
            },
            {
                "amount", harvestAmount
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.resource.harvested", flurryParamMap );
    }
    /// <summary>
    /// Amount and price both arrive as caller-formatted strings and are sent unchanged.
    /// </summary>
    public static void LogResourcePurchased( string resource, string amount, string price )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "resource", resource
            },
            {
                "amount", amount
            },
            {
                "price", price
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.resource.purchased", flurryParamMap );
    }

    /// <summary>
    /// success is the caller's string, not a bool, so its wording is up to the caller.
    /// </summary>
    public static void LogDungeonNameChanged( string success )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "success", success
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.name_changed", flurryParamMap );
    }

    /// <summary>
    /// Logs the unit under the key building. The next method differs only in its event name,
    /// show_info_window instead of show_info.
    /// </summary>
    public static void LogShowUnitInfo( string unit, string tier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "building", unit
            },
            {
                "tier", tier
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.building.show_info", flurryParamMap );
    }

    /// <summary>
    /// Identical map to LogShowUnitInfo under a different event name, so the two can be told apart
    /// only by name.
    /// </summary>
    public static void LogShowUnitInfoWindow( string unit, string tier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "building", unit
            },
            {
                "tier", tier
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.building.show_info_window", flurryParamMap );
    }

    /// <summary>
    /// Records the imp totals before and after bolstering as previous_imps and new_imps.
    /// </summary>
    public static void LogBuildingBolstered( string building, int oldTotal, int newTotal )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "building", building
            },
            {
                "previous_imps", oldTotal.ToString()
            },
            {
                "new_imps", newTotal.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.building.bolstered", flurryParamMap );
    }

    /// <summary>
    /// The start and complete reporters name the creature key minion, while the cancel reporter
    /// below uses creature for the same value.
    /// </summary>
    public static void LogTrainCreatureStart( string creature, uint tier, uint cost, string currency )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "minion", creature
            },
            {
                "tier", tier.ToString()
            },
            {
                "cost", cost.ToString()
            },
            {
                "currency", currency.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.train.start", flurryParamMap );
    }

    /// <summary>
    /// Sent under dungeon.creature.train.cancel with the same tier, cost and currency as the start
    /// event, but with the creature key in place of minion.
    /// </summary>
    public static void LogTrainCreatureCancel( string creature, uint tier, uint cost, string currency )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "creature", creature
            },
            {
                "tier", tier.ToString()
            },
            {
                "cost", cost.ToString()
            },
            {
                "currency", currency.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.train.cancel", flurryParamMap );
    }

    /// <summary>
    /// Logs only the tier reached when training completes; the costs are reported by the start
    /// event.
    /// </summary>
    public static void LogTrainCreatureComplete( string creature, uint currentTier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "minion", creature
            },
            {
                "tier", currentTier.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.train.complete", flurryParamMap );
    }

    /// <summary>
    /// Gem cost of rushing a training, with the minion and its tier.
    /// </summary>
    public static void LogRushTraining( string creature, uint tier, uint gemCost )
    {
        Dictionary<string, string> flurryParamMap = new Dictionary<string, string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "minion", creature
            },
            {
                "tier", tier.ToString()
            },
            {
                "gem_cost", gemCost.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.train.rush", flurryParamMap );
    }

    /// <summary>
    /// gemCost arrives as a preformatted string, unlike the uint costs used by most other
    /// reporters.
    /// </summary>
    public static void LogBoostPurchased( string boostID, string gemCost )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "boost_id", boostID
            },
            {
                "gem_cost", gemCost
            }
        };       
      
        FlurryLogEvent( FlurryEventType.Basic, "player.boost_purchased", flurryParamMap );
    }

    /// <summary>
    /// All four costs are sent even when zero, so a gold-only purchase still reports gem, stone and
    /// dreadstone costs of 0.
    /// </summary>
    public static void LogPurchaseMade( string what, uint gemCost, uint goldCost, uint stoneCost, uint dreadCost )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "what", what
            },
            {
                "gem_cost", gemCost.ToString()
            },
            {
                "gold_cost", goldCost.ToString()
            },
            {
                "stone_cost", stoneCost.ToString()
            },
            {
                "dreadstone_cost", dreadCost.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.store.purchase", flurryParamMap );
    }

    /// <summary>
    /// The gem id, sell id and price are all caller-formatted strings, sent under
    /// mtx.gems_purchased.
    /// </summary>
    public static void LogGemsPurchased( string gemId, string sellId, string price )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "gem_id", gemId
            },
            {
                "sell_id", sellId
            },
            {
                "price", price
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "mtx.gems_purchased", flurryParamMap );
    }

    /// <summary>
    /// Rank is sent as its decimal string next to the quest key.
    /// </summary>
    public static void LogQuestCompleted( string quest, uint rank )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "quest", quest
            },
            {
                "rank", rank.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.quest.complete", flurryParamMap );
    }

    /// <summary>
    /// Adds the progress reached before abandoning, as a decimal string.
    /// </summary>
    public static void LogQuestAbandoned( string quest, uint rank, uint progress )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "quest", quest
            },
            {
                "rank", rank.ToString()
            },
            {
                "progress", progress.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.quest.abandon", flurryParamMap );
    }

    /// <summary>
    /// Cost and currency of starting a summon, under dungeon.creature.summon.start.
    /// </summary>
    public static void LogSummonMinion( string minion, uint cost, string currency )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "minion", minion
            },
            {
                "cost", cost.ToString()
            },
            {
                "currency", currency.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.summon.start", flurryParamMap );
    }

    /// <summary>
    /// howLongAgo is logged under time as the raw number, with no unit conversion.
    /// </summary>
    public static void LogCancelSummonMinion( string minion, long howLongAgo )
    {
    Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "minion", minion
            },
            {
                "time", howLongAgo.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.summon.cancel", flurryParamMap );
    }

    /// <summary>
    /// Only the gem cost and the heart tier are sent when a summon is rushed.
    /// </summary>
    public static void LogRushSummon( uint gemCost )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }, 
            {
                "gem_cost", gemCost.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.summon.rush.start", flurryParamMap );
    }

    /// <summary>
    /// Sends only the heart tier under its fixed event name.
    /// </summary>
    public static void LogCancelRushSummon()
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.creature.sommon.rush.cancel", flurryParamMap );
    }

    /// <summary>
    /// Records which immortal was made active.
    /// </summary>
    public static void LogSetActiveImmortal( string immortal )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "immortal", immortal
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.immortal.set_active", flurryParamMap );
    }

    /// <summary>
    /// inCombat becomes "True" or "False" through bool.ToString.
    /// </summary>
    public static void LogReviveImmortal( string immortal, uint cost, bool inCombat )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "immortal", immortal
            },
            {
                "cost", cost.ToString()
            },
            {
                "in_combat", inCombat.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.immortal.revive", flurryParamMap );
    }

    /// <summary>
    /// fortified becomes "True" or "False"; the cost is sent as its decimal string.
    /// </summary>
    public static void LogNextRaidClicked( uint cost, bool fortified )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "cost", cost.ToString()
            },
            {
                "fortified", fortified.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.next_raid_clicked", flurryParamMap );
    }

    /// <summary>
    /// Sends eight keys. creatures and guildCreatures are signed ints while the costs are unsigned;
    /// the immortal names are passed through as given.
    /// </summary>
    public static void LogResupply( uint cost, uint discount, uint mana, int creatures, int guildCreatures, string immortal, string capturedImmortal )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "cost", cost.ToString()
            },
            {
                "discount", discount.ToString()
            },
            {
                "mana", mana.ToString()
            },
            {
                "minions", creatures.ToString()
            },
            {
                "guild_minions", guildCreatures.ToString()
            },
            {
                "immortal", immortal
            },
            {
                "captured_immortal", capturedImmortal
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.resupply", flurryParamMap );
    }
            
    /// <summary>
    /// Records the gem cost of the premium purchase and the four bonus amounts, each as a decimal
    /// string.
    /// </summary>
    public static void LogRaidPurchaseDKPremium( uint gemCost, uint bonusGold, uint bonusStone, uint bonusGems, uint bonusPoints )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "gem_cost", gemCost.ToString()
            },
            {
                "bonus_bold", bonusGold.ToString()
            },
            {
                "bonus_stone", bonusStone.ToString()
            },
            {
                "bonus_gems", bonusGems.ToString()
            },
            {
                "bonus_points", bonusPoints.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.purchase.dk_premium", flurryParamMap );
    }

    /// <summary>
    /// Records which social platform was shown and for what content.
    /// </summary>
    public static void LogShowSocial( string platform, string what )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "platform", platform
            },
            {
                "what", what
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "social.show", flurryParamMap );
    }

    /// <summary>
    /// succeeded becomes "True" or "False".
    /// </summary>
    public static void LogFacebookLogin( bool succeeded )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "success", succeeded.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "social.facebook.login", flurryParamMap );
    }

    /// <summary>
    /// Sends the published content description under content.
    /// </summary>
    public static void LogFacebookPublish( string what )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "content", what
            }
        };       
        FlurryLogEvent( FlurryEventType.Basic, "social.facebook.publish", flurryParamMap );
    }
            
    /// <summary>
    /// Opens a timed Flurry event through the StartTimer path; LogChallengeEnded goes through the
    /// EndTimer path.
    /// </summary>
    public static void LogChallengeStarted( string challenge )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "challenge", challenge
            }
        };        
        FlurryLogEvent( FlurryEventType.StartTimer, "combat.challenge.start", flurryParamMap );
    }

    /// <summary>
    /// EndTimedEvent closes a timed event by the name it is given, passing this map as well.
    /// </summary>
    public static void LogChallengeEnded()
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        FlurryLogEvent( FlurryEventType.EndTimer, "combat.challenge.end", flurryParamMap );
    }

    /// <summary>
    /// A plain event, not part of the timed challenge pair.
    /// </summary>
    public static void LogRetryChallenge( string challenge )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "challenge", challenge
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.challenge.retry", flurryParamMap );
    }

    /// <summary>
    /// Sends only the heart tier.
    /// </summary>
    public static void LogRaidSelf()
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.raid_self", flurryParamMap );
    }

    /// <summary>
    /// Records the raid name and type for campaign raids.
    /// </summary>
    public static void LogCampaignRaid( string which, string raidType )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "raid_name", which
            },
            {
                "raid_type", raidType
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.raid_campaign", flurryParamMap );
    }

    /// <summary>
    /// which identifies the replay that was chosen.
    /// </summary>
    public static void LogReplayClicked( string which )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "which", which
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.replay_clicked", flurryParamMap );
    }

    /// <summary>
    /// Sends only the heart tier when revenge is chosen.
    /// </summary>
    public static void LogRevengeClicked()
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.revenge_clicked", flurryParamMap );
    }

    /// <summary>
    /// Records the moved building and its tier, both as caller strings.
    /// </summary>
    public static void LogMoveBuilding( string which, string tier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "building", which
            },
            {
                "tier", tier
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.building.move", flurryParamMap );
    }

    /// <summary>
    /// Rearming all traps reports the number of traps, the cost and the gems spent.
    /// </summary>
    public static void LogRearmAllTraps( uint number, uint cost, uint gems )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "number", number.ToString()
            },
            {
                "cost", cost.ToString()
            },
            {
                "gems", gems.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.rearm_trap.all", flurryParamMap );
    }

    /// <summary>
    /// Single-trap counterpart of LogRearmAllTraps, naming the trap instead of a count.
    /// </summary>
    public static void LogRearmTrap( string which, uint cost, uint gems )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "which", which
            },
            {
                "cost", cost.ToString()
            },
            {
                "gems", gems.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "dungeon.rearm_trap", flurryParamMap );
    }

    /// <summary>
    /// inCombat separates mana bought during combat from mana bought outside it.
    /// </summary>
    public static void LogPurchaseMana( uint amount, uint cost, bool inCombat )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "amount", amount.ToString()
            },
            {
                "cost", cost.ToString()
            },
            {
                "in_combat", inCombat.ToString()
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.mana_purchase", flurryParamMap );
    }

    /// <summary>
    /// reason is passed through as given.
    /// </summary>
    public static void LogVisitDungeon( string reason )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "reason", reason
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "player.visit_dungeon", flurryParamMap );
    }

    /// <summary>
    /// The combat type string comes from the caller; the existing note gives its expected values.
    /// </summary>
    public static void LogDeployMinion( string creature, string subType, string combatType, int tier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "minion", creature
            },
            {
                "sub_type", subType
            },
            {
                "tier", tier.ToString()
            },
            {
                "combat_type", combatType // PVE or PVP
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.minion.deployed", flurryParamMap );
    }

    /// <summary>
    /// Same keys as LogDeployMinion except spell for minion and no sub_type.
    /// </summary>
    public static void LogCastSpell( string spell, string combatType, uint tier )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "spell", spell
            },
            {
                "tier", tier.ToString()
            },
            {
                "combat_type", combatType // PVE or PVP
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "combat.spell.cast", flurryParamMap );
    }

    /// <summary>
    /// All eight values are sent as strings, and the three bools as "True" or "False".
    /// </summary>
    public static void LogVictoryDefeat( int stars, int percent, int minionsDeployed, int spellUsed, bool premium, bool firstStrike, bool fortification )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "stars", stars.ToString()
            },
            {
                "percent", percent.ToString()
            },
            {
                "minions_used", minionsDeployed.ToString()
            },
            {
                "spells_used", spellUsed.ToString()
            },
            {
                "purchased_premium", premium.ToString()
            },
            {
                "first_strike", firstStrike.ToString()
            },
            {
                "target_fortified", fortification.ToString()
            }
        };       
         
        FlurryLogEvent( FlurryEventType.Basic, "combat.result", flurryParamMap );
    }

    /// <summary>
    /// Both the setting name and its new value are caller strings.
    /// </summary>
    public static void LogSettingChanged( string which, string newValue )
    {
        Dictionary<string,string> flurryParamMap = new Dictionary<string,string>()
        {
            {
                "dungeon_heart_level", GetDungeonHeartLevel()
            },
            {
                "setting", which
            },
            {
                "value", newValue
            }
        };        
        FlurryLogEvent( FlurryEventType.Basic, "ui.setting.changed", flurryParamMap );
    }
    #endregion

	#region Nimble Synergy Analytics


    /// <summary>
    /// Maps FlurryEventType onto the Flurry calls. Basic logs a plain event, StartTimer logs with
    /// the timed flag set to true, and EndTimer ends a timed event by name with the given map. Any
    /// other value logs nothing.
    /// </summary>
    public static void FlurryLogEvent( FlurryEventType type, string eventName, Dictionary<string, string> parms )
    {
        switch( type )
        {
        case FlurryEventType.Basic:
            Flurry.Instance.LogEvent( eventName, parms );
            break;

        case FlurryEventType.StartTimer:
            Flurry.Instance.LogEvent( eventName, parms, true );
            break;            

        case FlurryEventType.EndTimer:
            Flurry.Instance.EndTimedEvent( eventName, parms );
            break;            
        }
    }

    /// <summary>
    /// Sets m_applicationStartTime, the clock LogSinglePlayerTimeSpent measures from. It runs on
    /// launch and on each resume, so each foreground period counts as a separate session.
    /// </summary>
    public static void LogSinglePlayerStartGame()
    {
        m_applicationStartTime = SyncClock.Current;
        LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_SPGAME_START, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
    }
    /// <summary>
    /// Sends time spent first, then the score, then the quit event, all before OnApplicationPause
    /// saves prefs.
    /// </summary>
    public static void LogSinglePlayerQuitGame()
    {
        LogSinglePlayerTimeSpent();
        LogSinglePlayerGameplayScore();
        LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_SPGAME_QUIT, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
    }

    /// <summary>
    /// LogPvEBattle sends this once per install, guarded by the loggedGameCompleted pref.
    /// </summary>
    public static void LogSinglePlayerCompleteGame()
    {
        LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_SPGAME_COMPLETE, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
    }

    /// <summary>
    /// Computes the seconds since the last session start, or 0 when none was recorded. With
    /// MILLISECONDS_PER_SECOND at 1,000, a start at 5,000 and now 65,999 give 60.
    /// </summary>
    public static void LogSinglePlayerTimeSpent()
    {
        long sessionTimeSecs = 0;
        if( m_applicationStartTime > 0 )
        {
            sessionTimeSecs = ( SyncClock.Current - m_applicationStartTime ) / DateTimeUtil.MILLISECONDS_PER_SECOND;
        }

        LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_SPGAME_TIME_SPENT, SynergyTrackingEventKey.EVT_KEYTYPE_DURATION, string.Format( "{0}", sessionTimeSecs), SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty ); 
    }

    /// <summary>
    /// Skipped when there is no player. The slots are the evil score as ENUMERATION, then the
    /// deductable and lifetime combat points as SCORE.
    /// </summary>
    public static void LogSinglePlayerGameplayScore()
    {
        if( GameManager.CurrentPlayer != null )
        {
            LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_SPGAME_SCORE, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, GetEvilScore(), SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, string.Format( "{0}", GameManager.CurrentPlayer.combat_points_deductable ), SynergyTrackingEventKey.EVT_KEYTYPE_SCORE, string.Format( "{0}", GameManager.CurrentPlayer.combat_points_lifetime ) );        
        }
    }

    /// <summary>
    /// The first slot is typed ENUMERATION but left empty. This starts the timed Flurry event
    /// player.tutorial, which LogSinglePlayerCompleteTutorial ends.
    /// </summary>
    public static void LogSinglePlayerStartTutorial()
    {
        LogEAEvent( SynergyTrackingEventType.EVT_MULTITASKING_USER_START_TUTORIAL, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
        Flurry.Instance.LogEvent( "player.tutorial", true );
    }

    /// <summary>
    /// Ends the timed player.tutorial event with no parameters, pairing with
    /// LogSinglePlayerStartTutorial.
    /// </summary>
    public static void LogSinglePlayerCompleteTutorial()
    {
        LogEAEvent( SynergyTrackingEventType.EVT_GAMEPLAY_PROGRESSION_TUTORIAL_COMPLETE, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty, SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string.Empty );
        Flurry.Instance.EndTimedEvent( "player.tutorial", null );
    }

    /// <summary>
    /// Takes everything after the first '?'. When there is none, IndexOf's -1 plus 1 is 0, so the
    /// whole string is used. Only URL_REF and URL_CONTENT are read, and a later pair overwrites an
    /// earlier one. Values are not URL-decoded. For example,
    /// "a?URL_REF=mail&amp;x=1&amp;URL_CONTENT=promo" sets mail and promo.
    /// </summary>
    public static void ParseRefferURL( string url, ref string appURLRef, ref string appURLContent )
    {
        // Parse out our params
        string paramString = url.Substring( url.IndexOf( '?' ) + 1 );
        // A doubled or trailing '&' produces empty pieces, which the loop skips.
        string[] paramPairs = paramString.Split( '&' );

        foreach( string paramPair in paramPairs )
        {
            if( string.IsNullOrEmpty( paramPair ) )
            {
                continue;           // http://answers.unity3d.com/questions/513091/is-this-normal-or-a-bug-splitting-string-produces.html
            }

            // Only the text between the first and second '=' is kept, so a value that itself
            // contains '=' is cut at that point.
            string[] parts = paramPair.Split( '=' );
            if( parts.Length >= 2 && parts[0] == "URL_REF" )
            {
                appURLRef = parts[1];
            }
            if( parts.Length >= 2 && parts[0] == "URL_CONTENT" )
            {
                appURLContent = parts[1];
            }
        }
    }

    /// <summary>
    /// Returns 0 for a missing, empty or unparsable pref, because TryParse sets its output to 0
    /// when it fails.
    /// </summary>
    public static long GetPlayerPrefStringAsLong( string prefString )
    {
        long returnVal = 0;
        
        string getString = PlayerPrefs.GetString( prefString, string.Empty );
        if( !string.IsNullOrEmpty( getString ) )
        {
            // Allows a leading sign and the current culture's group separators, because the
            // provider is null. In a comma-grouping culture "-1,234" parses to -1234. Decimals and
            // surrounding whitespace are rejected.
            NumberStyles ns = NumberStyles.None;
            ns |= NumberStyles.AllowLeadingSign;
            ns |= NumberStyles.AllowThousands;
            long.TryParse( getString, ns, null, out returnVal );
        }
        return returnVal;
    }

    /// <summary>
    /// Returns the heart tier as text, or the literal "NULL" when there is no player or no heart,
    /// so callers can log it without checks.
    /// </summary>
    public static string GetDungeonHeartLevel()
    {
        if( GameManager.CurrentPlayer != null &&
            GameManager.CurrentPlayer.GetDungeonHeart() != null )
        {
            return GameManager.CurrentPlayer.GetDungeonHeart().tier.ToString();
        }
        else
        {
            return "NULL";
        }
    }
    
    /// <summary>
    /// Reads elo_rating without a null check, so callers need a current player.
    /// </summary>
    public static string GetEvilScore()
    {
        return GameManager.CurrentPlayer.elo_rating.ToString();
    }

    /// <summary>
    /// Returns the last elo_delta stored by OnCombatResults, or 0 before any combat result.
    /// </summary>
    public static string GetEvilGainLoss()
    {
        return m_savedPlayerELOChange.ToString();
    }

    /// <summary>
    /// Three-value overload in which every slot is typed ENUMERATION. The DKTrackingEvent number is
    /// cast unchanged into SynergyTrackingEventType, and the member's own name becomes the
    /// debug-log name.
    /// </summary>
    public static void LogDKEvent( DKTrackingEvent eventType, string param1, string param2, string param3 )
    {
        LogEvent( eventType.ToString(), ( SynergyTrackingEventType )eventType, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, param1, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, param2, SynergyTrackingEventKey.EVT_KEYTYPE_ENUMERATION, param3 );
    }

    /// <summary>
    /// Typed overload: the caller chooses each slot's key type, and omitted slots default to NONE
    /// with empty values. Passing a SynergyTrackingEventKey second selects this overload.
    /// </summary>
    public static void LogDKEvent( DKTrackingEvent eventType, SynergyTrackingEventKey param1Type = SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string param1 = "", SynergyTrackingEventKey param2Type = SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string param2 = "", SynergyTrackingEventKey param3Type = SynergyTrackingEventKey.EVT_KEYTYPE_NONE, string param3 = "" )
    {
        LogEvent( eventType.ToString(), ( SynergyTrackingEventType )eventType, param1Type, param1, param2Type, param2, param3Type, param3 );
    }

    /// <summary>
    /// Entry point for SynergyTrackingEventType events; the debug-log name is that enum's member
    /// name.
    /// </summary>
    public static void LogEAEvent( SynergyTrackingEventType eventType, SynergyTrackingEventKey param1Type, string param1, SynergyTrackingEventKey param2Type, string param2, SynergyTrackingEventKey param3Type, string param3 )
    {
        LogEvent( eventType.ToString(), eventType, param1Type, param1, param2Type, param2, param3Type, param3 );
    }

    /// <summary>
    /// Every tracking event funnels through here. The event type and the three key types are sent
    /// as their integer values, and the values as given, under fixed attribute names. Flurry is not
    /// involved. A Debug.Log line repeats the name and values for local inspection.
    /// </summary>
    public static void LogEvent( string eventName, SynergyTrackingEventType eventType, SynergyTrackingEventKey param1Type, string param1, SynergyTrackingEventKey param2Type, string param2, SynergyTrackingEventKey param3Type, string param3 )
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        // Each fixed key is added once, so Add never meets a duplicate key. The values can be
        // empty strings.
        attributes.Add( "eventType", ( ( int )eventType ).ToString() );

        attributes.Add( "keyType01", ( ( int )param1Type ).ToString() );
        attributes.Add( "keyValue01", param1 );

        attributes.Add( "keyType02", ( ( int )param2Type ).ToString() );
        attributes.Add( "keyValue02", param2 );

        attributes.Add( "keyType03", ( ( int )param3Type ).ToString() );
        attributes.Add( "keyValue03", param3 );

		// Every type goes to the bridge under the same custom event name, so the eventType
		// attribute is what tells events apart.
		NimbleBridge_Tracking.GetComponent().LogEvent( "SYNERGYTRACKING::CUSTOM", attributes );
        Debug.Log( "LogEvent: Name [" + eventName + "] ID [" + eventType.GetHashCode() + "] Param1 [" + param1 + "] Param 2 [" + param2 + "] Param 3 [" + param3 +"]");        
    }

    /// <summary>
    /// Computes the answer once per process and caches it in m_isFirstRun. Every call during the
    /// launch that found no "firstRun" pref returns true, even after the pref is written. The write
    /// is not saved here; the final PlayerPrefs.Save in LogAppStart persists it.
    /// </summary>
    public static bool IsFirstRun()
    {
        if( m_isFirstRun == null )
        {            
            string savedVal = PlayerPrefs.GetString( "firstRun", string.Empty );
            if( string.IsNullOrEmpty( savedVal ) )
            {
                // Save playerpref to let us know the app has run ONCE
                PlayerPrefs.SetString( "firstRun", "false" );

                m_isFirstRun = true;
            }
            else
            {
                m_isFirstRun = false;
            }
        }

        return m_isFirstRun.Value;
    }

    /// <summary>
    /// Stores the opponent whose immortal was captured, for LogRaidDungeonResult to compare with
    /// ClientNet.MatchedPlayerId. That method resets it to 0 after each raid.
    /// </summary>
    public static void SetRevengeCapturedImmortalPlayerId( ulong playerId )
    {
        m_revengeCapturedImmortalPlayerId = playerId;
    }

	/// <summary>
	/// Each member's numeric value is sent as the event type after a cast to
	/// SynergyTrackingEventType, and its name becomes the debug-log name. Renumbering a member
	/// changes what is reported; renaming changes only the log text. Values are not in numeric
	/// order within the groups.
	/// </summary>
	public enum DKTrackingEvent
	{
		//PLAYER:
		EVT_ACHIEVEMENT = 2297,
		EVT_USER_ID_ASSOCIATION = 2298,

			//COMBAT:
		EVT_RAID_DUNGEON = 2299,
			EVT_SPELL_UNIT_B = 2300,
			EVT_STEAL_RESOURCES = 2301,
			EVT_DEFEND_DUNGEON_STOLEN = 2302,
			EVT_DEFEND_DUNGEON_STRENGTH = 2303,
			EVT_RETREAT_WHEN_ATTACKING = 2304,
			EVT_PVE_BATTLE = 2306,
			EVT_PLAYED_DAILY_RAID = 2370,

        //DUNGEON:
        EVT_UPGRADE_ROOM = 2305,
        EVT_IMP_SLAP_BUFF = 2307,
        EVT_DUNGEON_DUG_OUT_SOFT = 2308,
        EVT_DUNGEON_DUG_OUT_HARD = 2309,
        EVT_DUNGEON_FILL_RESULT = 2310,
        EVT_DUNGEON_DIG_RESULT = 2311,

        //METAGAME:
        EVT_LEADER_BOARD_EVIL = 2312,
        EVT_LEADER_BOARD_ATTACK_PTS = 2313,
        EVT_LEADER_BOARD_DEFENSE_PTS = 2314,

        //GUILD/CLAN:
		EVT_GUILD_LOGIN = 2522,
		EVT_GUILD_MINION_DONATE = 2523,
		EVT_GUILD_MINION_WITHDRAWAL = 2524,
		EVT_GUILD_JOIN_LEAVE = 2525,
		EVT_GUILD_STATUS = 2532,
        EVT_GUILD_REQUEST = 2533,
		EVT_GUILD_INVITE = 2534,
		EVT_GUILD_LEVEL = 2535,
		EVT_GUILD_PERKS = 2536,
		EVT_GUILD_CREATE = 2537,
        EVT_GUILD_TOURNAMENT_LOGIN = 2636,
        EVT_GUILD_TOURNAMENT_REWARD = 2637,

		//GENERAL:
		EVT_HELP_UI = 2538,
		EVT_CS_TICKET = 2539,
		EVT_ACCEPT_PUSH_NOTE = 2540,
		EVT_WORKAROUND_MTX_TRANSACTION = 2435,

        EVT_SPELL_USAGE = 2471,
        EVT_UNIT_USAGE = 2472,
		EVT_END_RAID_EARLY = 2490
	}

	#endregion

    /// <summary>
    /// Selects the call FlurryLogEvent makes: a plain event, the start of a timed event, or the end
    /// of a timed event.
    /// </summary>
    public enum FlurryEventType
    {
        Basic,
        StartTimer,
        EndTimer,
    }

	/// <summary>
	/// True while the player, leaderboard and guild handlers are attached. It guards against
	/// subscribing twice.
	/// </summary>
	private static bool m_registeredForCurrentPlayerUpdates;
	/// <summary>
	/// The same guard for the OnCombatResults handler.
	/// </summary>
	private static bool m_registeredForCombatManagerUpdates;
	/// <summary>
	/// Rating change from the last combat summary, read back through GetEvilGainLoss.
	/// </summary>
	private static int m_savedPlayerELOChange;
    /// <summary>
    /// Set after the first starting-balance log; nothing in this class clears it.
    /// </summary>
    private static bool m_loggedBalancesOnAppStart;
    /// <summary>
    /// Local date string of the last daily raid attempt. It starts empty, so the first attempt
    /// always sets the count to 1.
    /// </summary>
    private static string m_dailyRaidDateStr = string.Empty;

    // Constants
    const string m_timeStartAtLevelPrefString = "time_start_at_level";
    /// <summary>
    /// Pref key for the game-only seconds counter kept by SaveGameSessionTime; the constant above
    /// holds the wall-clock start of the current level. Both values are stored as strings and read
    /// back through GetPlayerPrefStringAsLong.
    /// </summary>
    const string m_gameOnlyTimePrefString = "game_only_time_at_level_secs";
    
    // Variables
    private static TutorialSequenceID m_currentTutorialSequence;
    /// <summary>
    /// SyncClock value recorded by MarkTutorialStart, paired with m_currentTutorialSequence.
    /// </summary>
    private static long m_currentTutorialStartTime;
    /// <summary>
    /// Start of the current foreground span for game-only time. A value of 0 means the clock has
    /// not started, and SaveGameSessionTime then adds nothing.
    /// </summary>
    private static long m_gameSessionStartTime;
    /// <summary>
    /// Start of the current single-player session, set by LogSinglePlayerStartGame.
    /// </summary>
    private static long m_applicationStartTime;
    /// <summary>
    /// Makes LogAppStart run only once per process.
    /// </summary>
    private static bool m_loggedAppStart;
    /// <summary>
    /// One flag per leaderboard type, so that OnReceivedLeaderboardData logs each board at most
    /// once per process.
    /// </summary>
    private static bool m_loggedEvil;
    private static bool m_loggedCombatPoints;
    private static bool m_loggedHeartsDestroyed;
    private static bool m_loggedGuildEvil;
    private static bool m_loggedTournamentPoints;
    /// <summary>
    /// Once-per-process guard for LogGuildLoginEvents.
    /// </summary>
    private static bool m_loggedGuildLogin;
    /// <summary>
    /// Once-per-process guard for LogGuildTournamentLogin, set only after a successful log.
    /// </summary>
    private static bool m_loggedTournamentLogin;
    /// <summary>
    /// Null until IsFirstRun first reads the pref.
    /// </summary>
    private static bool? m_isFirstRun;
    /// <summary>
    /// Attempts made on the day in m_dailyRaidDateStr, kept in memory only.
    /// </summary>
    private static uint m_dailyRaidAttemptCount;
    /// <summary>
    /// Opponent whose immortal was captured. SetRevengeCapturedImmortalPlayerId sets it and
    /// LogRaidDungeonResult clears it.
    /// </summary>
    private static ulong m_revengeCapturedImmortalPlayerId;
    /// <summary>
    /// Defending population saved by SaveDefendDungeonStrength, 0 until it is first set.
    /// </summary>
    private static uint m_popSizeOnStartDefendDungeon;
}
