using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#if UNITY_ANDROID
using JNIGLUE_JNIOBJECT = System.IntPtr;
using JNIGLUE_JNIENV = System.IntPtr;
#else
using JNIGLUE_JNIENV = System.IntPtr;
#endif


public enum PerkType {
    PT_NONE = 0,
    PT_MANA = 1,
    PT_IMP_DIG = 2,
    PT_MINION_TRAINING = 3,
    PT_IMP_MOTIVATION = 4,
    PT_SPELL_EXPERIENCE = 5,
    PT_MINION_DONATION_WITHDRAW_COOLDOWN = 6,
    PT_STONE_GOLD = 7,
    PT_MINION_SUMMON = 8,
    PT_BOOST_DURATION = 9,
    PT_IMMORTAL_INCAPACITY = 10,
}
public enum QuestType {
    QT_NONE = 0,
    QT_PVP_DESTROY_BY_BUILDING = 1,
    QT_EARN_STARS = 2,
    QT_ANY_TROOPS_DONATED = 3,
    QT_PVP_VICTORY = 4,
    QT_REVENGE_VICTORY = 5,
    QT_MINION_IN_ARMY_VICTORY_BY_CREATURE = 6,
    e_maxQuestCategory = 7,
}
public enum QuestCategory {
    QC_NON_REPEATABLE = 0,
    QC_LIMITED_REPEATABLE = 1,
    QC_REPEATABLE = 2,
    e_maxQuestCategory = 3,
}
public enum RaidType {
    RAID_DEFEND = 0,
    RAID_ATTACK = 1,
}
public enum SpawnType {
    ST_INIT = 0,
    ST_BUILD_MODE = 1,
    ST_DEFENDER = 2,
    ST_DEPLOY = 3,
    ST_RAISED = 4,
    ST_CONVERTED = 5,
    ST_ATTACKER_DEPLOY = 6,
    ST_REVIVE = 7,
    ST_GUILD_DEFENDER = 8,
    ST_GUILD_ATTACKER = 9,
    ST_NUM_TYPES = 10,
}
public enum MinionType {
    MT_MINION = 0,
    MT_ACTIVE_IMMORTAL = 1,
    MT_CAPTURED_IMMORTAL = 2,
    MT_GUILD_BANNER_HOLDER = 3,
    MT_NUM_TYPES = 4,
}
public enum MultiPositionTypeLabel {
    Simple_Mode = 0,
    Large_Mode = 1,
    MultiPosition_Mode = 2,
}
public enum MultiPositionType {
    MultiPositionType_SingleSource = 0,
    MultiPositionType_MultiSources = 1,
    MultiPositionType_MultiDirections = 2,
}
public enum SensorMode {
    SENSOR_STANDARD = 0,
    SENSOR_CARDINAL = 1,
    NUM_SENSOR_MODES = 2,
}
public enum PointAtGameObjectType {
    None = 0,
    AllCreatures = 1,
    Tiles = 2,
}
public enum PreparationType {
    Preparation_Load = 0,
    Preparation_Unload = 1,
}
public enum RTPCValue_type {
    RTPCValue_Default = 0,
    RTPCValue_Global = 1,
    RTPCValue_GameObject = 2,
    RTPCValue_Unavailable = 3,
}
public enum PlatformType
{
	PT_ALL = 0,
	PT_IOS = 1,
	PT_ANDROID = 2,
	PT_AMAZON = 3,
	PT_NUM_TYPES = 4
}
public enum AdProviderType {
    AP_CHARTBOOST = 1,
    AP_GOOGLE_ADMOB = 2,
    AP_MAX = 3,
}
public enum FlickPlatformType
{
	FPT_TRAP = 0,
	FPT_MATCH = 1,
	FPT_TRAP_SHELL = 2
}

#region Purchase/Punchout Listeners
public enum EmailListType {
	ELT_CUSTOMER_INPUT = 0,
	ELT_FACEBOOK = 1,
	ELT_DEMO_GAME = 2,
	ELT_SYNERGY_KINEX = 3,
	ELT_GUERRILLA = 4,
	ELT_SCIRRUS = 5,
	ELT_MOVE_TO_CLOUD = 6,
}

public enum eKindlePurchaseResult {
	KINDLE_PURCHSE_RESULT_SUCCESS,
	KINDLE_PURCHASE_RESULT_ALREADY_PURCHASED,
	KINDLE_PURCHASE_RESULT_INVALID_SKU,
	KINDLE_PURCHASE_RESULT_FAILED,
}

#endregion

public enum GCFeatureStatus
{
	GC_FEATURE_UNKNOWN = 0,    // Status unresolved because the user is signed out.
	GC_FEATURE_ENABLED = 1,    // Feature is on.
	GC_FEATURE_DISABLED = 2    // Feature is off.
}

public enum DataChooseCache {
	DT_IS_SERVER_DATA = 0,
	DT_IS_CACHE_DATA = 1,
}

public enum HTTPMethodType{
	HTTP_GET = 0,
	HTTP_POST = 1,
	HTTP_DELETE = 2,
}

public delegate void MTXTransactionCallback(NimbleBridge_MTXTransaction transaction);
public delegate void NetworkConnectionCallback(NimbleBridge_NetworkConnectionHandle handle);
public delegate void NotificationCallback(string name, Dictionary<string, object> userData, NimbleBridge_NotificationListener listener);
public delegate void SynergyNetworkConnectionCallback(NimbleBridge_SynergyNetworkConnectionHandle handle);
public delegate void SynergyRequestPreparingCallback(NimbleBridge_SynergyRequest request);

internal interface NimbleBridge_Callback
{
	void Callback(IntPtr id);
}

internal struct NimbleBridge_Data
{
	public int length;
	public IntPtr bytes;
}

internal struct NimbleBridge_Map
{
	public int length;
	public IntPtr keys;
	public IntPtr values;
}

public interface NimbleBridge_LogSource
{
	string GetLogSourceTitle();
}

//! Enum used to represent synergy event types
public enum SynergyTrackingEventType
{
	EVT_UNDEFINED = -1,    //!< Undefined event type
	
	//Application start/exit events
	EVT_APPSTART_NORMALLY                   = 10000,    //!< A normal start of the application when application is launched from the launcher menu or other normal means
	EVT_APPSTART_FROMPUSH                   = 10001,    //!< Application start is from a push notification
	EVT_APPSTART_AFTERINSTALL               = 10002,    //!< Reserved
	EVT_APPSTART_AFTERUPGRADE               = 10003,    //!< Reserved
	EVT_APP_SESSION_START                   = 10004,
	EVT_APP_SESSION_TIME                    = 10005,
	EVT_APPSTART_FROM_URL                   = 10009,
	EVT_APP_ENTER_FOREGROUND_FROM_URL       = 10010,
	
	EVT_APPEND_NORMALLY                     = 20000,
	EVT_APPEND_ABNORMALLY                   = 20001,
	EVT_APP_INTERRUPTED                     = 20002,
	EVT_APP_SESSION_END                     = 20003,
	EVT_APP_ENTER_FOREGROUND_FROM_EBISU     = 20004,
	EVT_APP_SESSION_START_EMBED             = 20005,
	EVT_EMBED_OTD_UPGRADE                   = 20006,
	
	//More Games events
	EVT_OPT_FULL_PURCHASE                   = 30000,
	EVT_MOREGAMES_ENTER                     = 30001,    //!< Entering into More Games catalog area
	EVT_MOREGAMES_CLICKTHROUGH              = 30002,    //!< Leaving the App to go to the download page
	EVT_MOREGAMES_GAMESELECT                = 30004,
	EVT_MOREGAMES_CATEGORYSELECT            = 30005,
	EVT_MOREGAMES_OVERLAY_APPEARS           = 30006,
	EVT_MOREGAMES_OVERLAY_BUYCLICK          = 30007,
	EVT_ENTER_FULL_GAME_OVERVIEW_SCREEN     = 30008,
	EVT_LITE_ED_GAME_DEMO_START             = 30009,
	EVT_LITE_ED_GAME_DEMO_END               = 30010,
	EVT_MAINMENU_BANNER_CLICK               = 30011,
	EVT_MAINMENU_TICKER_CLICK               = 30012,
	EVT_INSTORE_BANNER_CLICK                = 30013,
	EVT_INSTORE_TICKER_CLICK                = 30014,
	EVT_FEATURED_BANNER_CLICK               = 30015,
	EVT_MOREGAMES_CLICKTHROUGH_FEATURED     = 30017,
	EVT_MOREGAMES_CLICKTHROUGH_SIDEBANNER   = 30018,
	
	//Upsell Events
	EVT_IPAD_UPSELL_MESSAGE_DISPLAYED       = 30019,
	EVT_IPAD_UPSELL_MESSAGE_NOTHANKS_CLICKED= 30020,
	EVT_IPAD_UPSELL_MESSAGE_OK_CLICKED      = 30021,
	EVT_IPAD_UPSELL_MESSAGE_LATER_CLICKED   = 30022,
	EVT_UPSELL_VIDEO_CLICKED                = 30023,
	
	//User Tracking
	EVT_USER_TRACKING_OPTOUT                = 30024,    //!< User chose to opt out of background user tracking
	
	//Gameplay progression
	EVT_GAMEPLAY_PROGRESSION_SPGAME_START           = 30025,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_RESTART         = 30026,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_SAVE            = 30027,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_CONTINUE        = 30028,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_QUIT            = 30029,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_COMPLETE        = 30030,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_TIME_SPENT      = 30031,
	EVT_GAMEPLAY_PROGRESSION_SPGAME_SCORE           = 30032,
	
	EVT_GAMEPLAY_PROGRESSION_TUTORIAL_SKIP          = 30033,
	EVT_GAMEPLAY_PROGRESSION_TUTORIAL_COMPLETE      = 30034,
	
	EVT_GAMEPLAY_PROGRESSION_CUTSCENE_SKIP          = 30035,
	EVT_GAMEPLAY_PROGRESSION_CONTROLSCHEME_USED     = 30036,
	EVT_GAMEPLAY_PROGRESSION_CHARACTER              = 30037,
	EVT_GAMEPLAY_PROGRESSION_MPGAME_START           = 30038,
	EVT_GAMEPLAY_PROGRESSION_MPGAME_QUIT            = 30039,
	EVT_GAMEPLAY_PROGRESSION_MPGAME_DISCONNECT      = 30040,
	EVT_GAMEPLAY_PROGRESSION_MPGAME_COMPLETE        = 30041,
	EVT_GAMEPLAY_PROGRESSION_MPGAME_TIME_SPENT      = 30042,
	//Multi Tasking
	//Event triggered when user minimize the current application/game.
	EVT_MULTITASKING_USER_APP_MINIMIZED             = 30043,
	//Event triggered when the minimized game/app resumes.
	EVT_MULTITASKING_USER_APP_RESUMED               = 30044,
	//Event to track start tutorial event in game
	EVT_MULTITASKING_USER_START_TUTORIAL            = 30045,
	
	//MTX event
	EVT_MTXVIEW_ENTER                       = 40000,
	EVT_MTXVIEW_GAMECATEGORY                = 40001,
	EVT_MTXVIEW_ITEMSELECT                  = 40002,
	EVT_MTXVIEW_ITEMPURCHASE                = 40003,
	EVT_MTXVIEW_ENTER_FROMCTX               = 40004,
	EVT_MTXVIEW_FREEITEM_DOWNLOADED         = 40005,
	EVT_MTXVIEW_ITEM_PURCHASED              = 40006,
	EVT_IAC_MTX_ITEM_USED                   = 40007,    //!< Item used outside of MTX
	EVT_MTXVIEW_ITEM_PURCHASED_REFERRERDATA = 40008,    //!< Item purchased referrer data event
	EVT_MTXVIEW_ITEMPURCHASE_SLOTDATA       = 40009,    //!< MTXview itempurchase slotdata event
	EVT_MTXVIEW_ITEDISPLAYED                = 40010,    //!< MTXview item displayed event
	// IGE A4S1
	EVT_IGE_FREE_CREDITS_EARNED                     = 40011,    //!< IGE Free Credit eal event
	EVT_IGE_PAID_CREDITS_EARNED                     = 40012,    //!< IGE Paid Credit eal event
	EVT_IGE_GIFT_RECEIVED                           = 40013,    //!< IGE Gift Recieved eal event
	EVT_IGE_GIFT_SENT                               = 40014,    //!< IGE Gift Sent eal event
	EVT_IGE_FREE_CREDITS_ITEMS_CLICK                = 40015,    //!< IGE Free credit click eal event
	EVT_IGE_PAID_CREDITS_ITEMS_CLICK                = 40016,    //!< IGE Paid credit click eal event
	EVT_IGE_STORE_VISIT                             = 40017,    //!< IGE Store visit eal event
	EVT_IGE_PAID_CREDITS_PURCHASE_REVENUE           = 40018,    //!< IGE Paied Credits purchase revenue eal event
	EVT_IGE_PAID_CREDITS_PURCHASE_LEVEL             = 40019,    //!< IGE Paied Credites purchase user level eal event
	EVT_IGE_FREE_CREDITS_PURCHASE_REVENUE           = 40020,    //!< IGE Free Credites purchase revenue eal event
	EVT_IGE_FREE_CREDITS_PURCHASE_LEVEL             = 40021,    //!< IGE Free Credites purchase user level eal event
	EVT_IGE_GAME_START_CASH_DETAIL                  = 40022,    //!< IGE Game Start 1st Currency detail eal event
	EVT_OFFERWALL_ITEM_REDEEMED_STORE_EAL           = 40023,    //!< Offerwall Item Redeemed store eal event
	EVT_OFFERWALL_ITEM_REDEEMED_USER_LEVEL_EAL      = 40024,    //!< Offerwall Item Redeemed user level eal event
	EVT_OFFERWALL_ITEM_CLICK_EAL                    = 40025,    //!< Game data is availabe even without launching the offerwall
	EVT_OFFERWALL_STORE_VISIT_EAL                   = 40026,    //!< Stoer visit when launching the offerwall
	EVT_INGAME_AD_CLICK                             = 40027,    //!< User ingame Ad click eal event
	EVT_INGAME_LEVEL_FREE_CREDITS_COUNT             = 40028,    //!< User level free currency count
	EVT_INGAME_LEVEL_PAID_CREDITS_COUNT             = 40029,    //!< User level paid currency count
	EVT_USER_LEVEL_MTX_ITEM_PURCHASED               = 40030,    //!< User level ingame mtx item purchase event
	EVT_IGE_GAME_START_FREE_CREDIT                  = 40031,    //!< IGE vitrual currency detail at starting
	EVT_IGE_GAME_START_PAID_CREDIT                  = 40032,    //!< IGE virtual currency detail at starting
	
	//In Game Events
	EVT_INGAME_EMAIL_OPEN                   = 50001,    //!< Email open 
	EVT_INGAME_EMAIL_SEND                   = 50002,    //!< Email send 
	EVT_INGAME_EMAIL_RECEIEVE               = 50003,    //!< Email receive 
	EVT_MEDIAPICKER_OPEN                    = 50004,    //!< Mediapicker open 
	EVT_ACCESS_BT_MENU                      = 50005,    //!< Bluetooth menu open 
	EVT_BEGIN_BT_SESSION                    = 50006,    //!< When a bt session is started by sending or receiving 
	EVT_COMPLETE_BT_SESSION                 = 50007,    //!< Successful end to a bt session 
	EVT_ACCESS_WIFI_MENU                    = 50008,    //!< Wifi menu open 
	EVT_BEGIN_WIFI_SESSION                  = 50009,    //!< When a wifi session is started by sending or receiving 
	EVT_COMPLETE_WIFI_SESSION               = 50010,    //!< Successful end to a wifi session 
	EVT_USR_ISSUE_PUSH_NOTIFICATION_CHALLENGE = 50011,
	EVT_LANGUAGE_SELECTED                   = 50012,
	EVT_MENU_PROGRESSION_MAINMENU_SELECTED  = 50013,
	EVT_MENU_PROGRESSION_MAINMENU_SUBMENU_SELECTED = 50014,
	EVT_MENU_PROGRESSION_GAMEMENU_SELECTED         = 50015,
	EVT_MENU_PROGRESSION_GAMEMENU_SUBMENU_SELECTED = 50016,
	EVT_DEVICE_ORIENTATION_CHANGED                 = 50017,    //!< Device orientation changed
	EVT_ERROR_BLUETOOTH_WIFI_BOTH_ACTIVE           = 50018,    //!< Bluetooth/Wifi error
	
	//Eal events
	EVT_ACCESS_INGAME_SCREEN                = 60001,    //!< Used for EAL event user dashboard update 
	EVT_LEAVE_INGAME_SCREEN                 = 60002,
	EVT_USER_GAMEPLAY_FUNNEL_EAL            = 60003,
	EVT_USER_TUTORIAL_FUNNEL_EAL            = 60004,
	EVT_USER_TRANSACTION_FUNNEL             = 60005,
	EVT_USER_MESSAGING_FUNNEL               = 60006,
	EVT_USER_SIGNUP_FUNNEL                  = 60007,
	EVT_USER_GAME_LOAD_FUNNEL               = 60008,
	EVT_USER_GAME_DOWNLOAD_FUNNEL           = 60009,
	EVT_EVENTS_PURGED                       = 70000,
	EVT_GP_LEVEL_PROMOTION_DAYS_TOTAL_EAL   = 70005,
	EVT_GP_LEVEL_PROMOTION_GAMEPLAY_TIME_TOTAL_EAL = 70006,
	EVT_GP_ACHIEVEMENTS_CHECKPOINTS_EAL         = 70007,
	EVT_GP_XPGAIN_EVENT_EAL                     = 70008,
	EVT_GP_EVENT_USER_EAL                       = 70009,
	EVT_GP_APP_START_USER_LEVEL_EAL             = 70010,

	//Ebisu Tracking Events
	EVT_EBISU_EMAIL_PROMPT                  = 80032,
	EVT_EBISU_PROMPT_INPUT                  = 80033,
	EVT_EBISU_REGISTRATION_FUNNEL           = 80034,
	EVT_EBISU_OPTIONAL_REGISTRATION_FIELDS  = 80035,
	EVT_EBISU_REGISTRATION_ERROR            = 80036,
	EVT_EBISU_SIGNIN_FUNNEL                 = 80037,
	EVT_EBISU_SIGNIN_ERROR                  = 80038,
	EVT_EBISU_USER_SIGNIN                   = 80039,
	EVT_EBISU_USER_FRIENDS_COUNT            = 80040,
	EVT_EBISU_ENTER_EBISUUI                 = 80041,
	EVT_EBISU_FRIENDS_VISIT                 = 80042,
	EVT_EBISU_FRIEND_SEARCH                 = 80043,
	EVT_EBISU_FRIEND_INVITE_SENT            = 80044,
	EVT_EBISU_FRIEND_INVITE_ACCPTED         = 80045,
	EVT_EBISU_NEWSFEED_VISIT                = 80046,
	EVT_EBISU_NEWSFEED_TILE_BUTTON_CLICK    = 80047,
	EVT_EBISU_NEWSFEED_BANNER_CLICK         = 80048,
	EVT_EBISU_NEWSFEED_UPDATES              = 80049,
	EVT_EBISU_PROFILE_VISIT                 = 80050,
	EVT_EBISU_LOGO_YES_CLICK                = 80051,
	EVT_EBISU_LOGO_NO_CLICK                 = 80052,
	EVT_EBISU_RECOVER_PASSWORD_FUNNEL       = 80053,
	EVT_EBISU_USER_SIGNOUT                  = 80054,
	EVT_EBISU_LOAD_FAIL                     = 80055,
	EVT_EBISU_FRIEND_PROFILE_BANNER_CLICK   = 80056,
	EVT_EBISU_FRIEND_PROFILE_GAME_ICON_CLICK= 80057,
	EVT_EBISU_FRIEND_INVITE_REJECTED        = 80058,
	EVT_EBISU_PROFILE_BANNER_CLICK          = 80059,
	EVT_EBISU_PROFILE_GAME_ICON_CLICK       = 80060,

	EVT_GAME_ERROR_CONNECTIVITY             = 90000,
	EVT_GAME_ERROR_GAMEPLAY                 = 90001,
	
	//White label
	EVT_3RD_CURRENCY_CREDITS_EARNED         = 2365,     //!< Currency 3 credit earned event
	EVT_3RD_CURRENCY_CREDITS_USED           = 2366,     //!< Currency 3 credit used event ,
	EVT_4TH_CURRENCY_CREDITS_EARNED         = 2673,     //!< Currency 4 credit earned event
	EVT_4TH_CURRENCY_CREDITS_USED           = 2674,     //!< Currency 4 credit used event
	EVT_5TH_CURRENCY_CREDITS_EARNED         = 40034,    //!< Currency 5 credit earned event
	EVT_5TH_CURRENCY_CREDITS_USED           = 40036,    //!< Currency 5 credit used event
	EVT_USER_ADDTL_CREDITS_WALLET_DETAIL_AT_APP_START = 40037,    //!< Balance detail for Currency 3 and Currency 4
};


//! Enum used to represent synergy event keys
public enum SynergyTrackingEventKey
{
	EVT_KEYTYPE_NONE        = 0,
	EVT_KEYTYPE_GAME_SELLID = 1,
	EVT_KEYTYPE_MTX_SELLID  = 2,
	EVT_KEYTYPE_MTX_CATEGORY= 3,
	EVT_KEYTYPE_SCREEN_NAME = 4,    //!< Indicates the name of the app screen for EVT_ACCESS_INGAME_SCREEN
	EVT_KEYTYPE_EVENT_COUNT = 5,
	
	
	EVT_KEYTYPE_DURATION    = 7,
	EVT_KEYTYPE_FREQUENCY   = 8,
	
	
	EVT_KEYTYPE_FEATURED    = 10,
	EVT_KEYTYPE_DMG_SECTION = 11,
	EVT_KEYTYPE_GAME_PRODUCTID=12,  //!< Keytype to store the game product id 
	
	EVT_KEYTYPE_DMG_CATEGORY= 13,
	EVT_KEYTYPE_SCORE       = 14,
	EVT_KEYTYPE_ENUMERATION = 15,
	EVT_KEYTYPE_TICKERID    = 16,
	EVT_KEYTYPE_BANNERID    = 17,
	EVT_KEYTYPE_MESSAGEID   = 18,
	EVT_KEYTYPE_BANNER_POSITION     = 19,
	EVT_KEYTYPE_LANGUAGE            = 20,
	EVT_KEYTYPE_USER_LEVEL_DATA     = 21,   //!< user level data key type
	EVT_KEYTYPE_FIELD_ID            = 22,   //!< Field ID key type
	EVT_KEYTYPE_LOGO_MESSAGE_ID     = 23,   //!< Logo message ID key type
	EVT_KEYTYPE_FIELD_TYPE          = 24,   //!< Field type data
	EVT_KEYTYPE_LAST_EVENT          = 25,
};

public enum AndroidLocalPushType
{
	LocalPushType_Alert = 0,
	LocalPushType_Silent = 1,
};

public enum BundleForiOSInternal {
    BundleForiOS_default = 0,
    BundleForiOS_Embedded = 1,
    BundleForiOS_TestFlight = 2,
    BundleForiOS_size = 3,
}

#region Server interface

public enum DataFilterType
{
	MP_DATACOLLECTION_CONTROL = 0,  //!< We can use this filterType to turn On/Off CiMP SDK data collection
	MP_DEVICE_INFORMATION,          //!< We can use this filterType to turn On/Off Device Information collection
	MP_LOCATION_INFORMATION,        //!< We can use this filterType to turn On/Off Location Information collection
	MP_VENDOR_ID_INFORMATION,       //!< We can use this filterType to turn On/Off Vendor Id Information collection
	UNMP_DEVICE_INFORMATION = MP_DEVICE_INFORMATION,    	//!< We can use this filterType to turn On/Off Device Information collection
	UNMP_LOCATION_INFORMATION = MP_LOCATION_INFORMATION, 	//!< We can use this filterType to turn On/Off Location Information collection
	UNMP_VENDOR_ID_INFORMATION = MP_VENDOR_ID_INFORMATION,  //!< We can use this filterType to turn On/Off Vendor Id Information collection
	UNMP_NON_MP_DATACOLLECTION_CONTROL = 3, //!< We can use this filterType to turn On/Off Non CiMP SDK (CiMP2, CiNMI) data collection
	UNMP_USER_DATA      = 4,        //!< We can use this filterType to turn Off User Data Information collection
	UNMP_USER_IDENTIFIER_INFORMATION    = 5,   //!< We can use this filterType to turn Off User Identifier Information Collection
	UNMP_WIFI_BEACON_INFO               = 6,   //!< We can use this filterType to turn Off WiFi Beacon Information Collection
	UNMP_CELLID_BEACON_INFO             = 7,   //!< We can use this filterType to turn Off CellID Beacon Information Collection
	INVALID,                        //!< filter is invalid
};
#endregion

public enum CoreBridgeInitBO {
    CoreBridgeInit_No_BO = 0,
    CoreBridgeInit_BO = 1,
    CoreBridgeInit_Size = 2,
}
