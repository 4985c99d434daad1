/*
 * Maps the game's sound cues to event names of the AkSoundEngine sound engine and posts them in
 * one of three ways: globally, on a given game object, or at a world or tile position through one
 * shared emitter object. The nested static classes are name tables for callers to pass in, and the
 * two serializable classes carry per-prefab names that go through the same PostEvent checks.
 * Settings are read from and written to PlayerPrefs on every access, with no cached copy, and
 * SetVolume also pushes each volume to the engine. Positioned and delayed posts need a live
 * controller, which the private Instance property creates on first use.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's front to the sound engine. Sounds are named events (the tables below) posted on a
/// game object, or globally; generic building and creature events pick their variant from the
/// switch set on the object (Groups). Volumes, the listening-device optimisation, the
/// notification sound choice and subtitles are player settings kept in PlayerPrefs; volumes reach
/// the engine as game parameters.
/// </summary>
public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Each member's name is part of two strings: the PlayerPrefs key (c_VOLUME_KEY + name, e.g.
    /// "audio_volume_MUSIC") and the engine parameter (c_VOLUME_PARAMETER + name, e.g.
    /// "VOLUME_MUSIC"). Renaming a member loses the saved volume and targets a different parameter.
    /// </summary>
    public enum SoundType
    {
        MASTER,
        UI,
        MUSIC,
        VOICE,
        SFX
    }

    /// <summary>
    /// Who changes a volume: a USER change is the player's setting and is saved.
    /// </summary>
    public enum VolumeSetter
    {
        /// <summary>
        /// SetVolume saves only when the setter equals USER. Any other value would reach the engine
        /// without being stored, so it would be lost on the next launch.
        /// </summary>
        USER
    }

    /// <summary>
    /// Saved in PlayerPrefs by ordinal (EARBUDS 0, HEADPHONES 1, SPEAKERS 2). Reordering or
    /// inserting members changes what a stored setting means.
    /// </summary>
    public enum OptimizeOption
    {
        EARBUDS,
        HEADPHONES,
        SPEAKERS
    }

    /// <summary>
    /// The sound of local notifications: a voice line, a sound effect or none.
    /// </summary>
    public enum NotificationOption
    {
        /// <summary>
        /// Stored by ordinal like OptimizeOption (SFX 0, VOICE 1, SILENT 2), so keep this order for
        /// settings already saved on devices.
        /// </summary>
        SFX,
        VOICE,
        SILENT
    }

    /// <summary>
    /// Per-building events set on the building's prefab, posted beside the generic ones.
    /// </summary>
    [System.Serializable]
    public class BuildingAudioEvents
    {
        /// <summary>
        /// Field names match the Buildings constants one for one. A field left empty on a prefab
        /// posts nothing, because every PostEvent overload returns early on a null or empty name.
        /// </summary>
        [AudioEvent] public string Damaged;
        [AudioEvent] public string Destroyed;
        [AudioEvent] public string FinishActiveUpgrade;
        [AudioEvent] public string FinishUpgrade;
        [AudioEvent] public string StartActiveUpgrade;
        [AudioEvent] public string StartAmb;
        [AudioEvent] public string StartConstruction;
        [AudioEvent] public string StartUpgrade;
        [AudioEvent] public string StopAmb;
        [AudioEvent] public string StopConstruction;
        [AudioEvent] public string Touched;
        [AudioEvent] public string TrapCountdownTriggered;
        [AudioEvent] public string TrapPlaced;
        [AudioEvent] public string TrapReady;
        [AudioEvent] public string TrapReadyTransition;
        [AudioEvent] public string TrapSelected;
        [AudioEvent] public string TrapTriggered;
        [AudioEvent] public string ZoomIn;
        [AudioEvent] public string ZoomOut;
    }

    /// <summary>
    /// Per-creature events set on the creature's prefab, posted beside the generic ones.
    /// </summary>
    [System.Serializable]
    public class CreatureAudioEvents
    {
        /// <summary>
        /// Matches the Creatures constants by name except Info, which has no per-creature field.
        /// Empty fields post nothing.
        /// </summary>
        [AudioEvent] public string Attack;
        [AudioEvent] public string Burn;
        [AudioEvent] public string Death;
        [AudioEvent] public string Fling;
        [AudioEvent] public string Pain;
        [AudioEvent] public string Shock;
        [AudioEvent] public string Spawn;
    }

    /// <summary>
    /// Interface sounds.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Every string in these tables is an engine event name and must match a name in the loaded
        /// sound banks exactly. Only the constant names are for code; renaming a string value
        /// changes the sound that plays.
        /// </summary>
        public const string BuyBoost = "PLAY_UI_BUY_BOOST";
        public const string BuyCaveIn = "PLAY_UI_BUY_CAVE_IN";
        public const string BuyGems = "PLAY_UI_BUY_GEMS";
        public const string BuyGold = "PLAY_UI_BUY_GOLD";
        public const string BuyStone = "PLAY_UI_BUY_STONE";
        public const string CancelBuild = "PLAY_UI_CANCEL_BUILD";
        public const string Clicked = "PLAY_UI_CLICKED";
        public const string DialogueClick = "PLAY_UI_DIALOGUE_CLICK";
        public const string DungeonRecover = "PLAY_UI_DUNGEON_RECOVER";
        public const string EarnGems = "PLAY_UI_EARN_GEMS";
        public const string EarnStar = "PLAY_UI_EARN_STAR";
        public const string FastForwardOff = "PLAY_UI_FAST_FORWARD_OFF";
        public const string FastForwardOn = "PLAY_UI_FAST_FORWARD_ON";
        public const string GridSelect = "PLAY_UI_GRID_SELECT";
        public const string GuildDonate = "PLAY_UI_GUILD_DONATE";
        public const string GuildJoin = "PLAY_UI_GUILD_JOIN";
        public const string GuildLeave = "PLAY_UI_GUILD_LEAVE";
        public const string GuildWithdraw = "PLAY_UI_GUILD_WITHDRAW";
        public const string ImmortalActivate = "PLAY_UI_IMMORTAL_ACTIVATE";
        public const string LeagueDemote = "PLAY_UI_LEAGUE_DEMOTE";
        public const string LeaguePromote = "PLAY_UI_LEAGUE_PROMOTE";
        public const string LevelUp = "PLAY_UI_LEVEL_UP";
        public const string MenuClose = "PLAY_UI_MENU_CLOSE";
        public const string MenuOpen = "PLAY_UI_MENU_OPEN";
        public const string MinionIcon = "PLAY_UI_MINION_ICON";
        public const string OverlayClose = "PLAY_UI_OVERLAY_CLOSE";
        public const string PopupClose = "PLAY_UI_POPUP_CLOSE";
        public const string PopupOpen = "PLAY_UI_POPUP_OPEN";
        public const string ProgressBar = "PLAY_UI_PROGRESS_BAR";
        public const string QuestAccept = "PLAY_UI_QUEST_ACCEPT";
        public const string QuestComplete = "PLAY_UI_QUEST_COMPLETE";
        public const string QuestQuit = "PLAY_UI_QUEST_QUIT";
        public const string ReconnectApp = "PLAY_UI_RECONNECT_APP";
        public const string ResourceIcon = "PLAY_UI_RESOURCE_ICON";
        public const string ShowCapture = "PLAY_UI_SHOW_CAPTURE";
        public const string ShowHeader = "PLAY_UI_SHOW_HEADER";
        public const string ShowIcon = "PLAY_UI_SHOW_ICON";
        public const string ShowStats = "PLAY_UI_SHOW_STATS";
        public const string SpellIcon = "PLAY_UI_SPELL_ICON";
        public const string SpendCombatPoints = "PLAY_UI_SPEND_COMBAT_POINTS";
        public const string SpendDreadstones = "PLAY_UI_SPEND_DREADSTONES";
        public const string SpendGems = "PLAY_UI_SPEND_GEMS";
        public const string SpendGold = "PLAY_UI_SPEND_GOLD";
        public const string SpendStone = "PLAY_UI_SPEND_STONE";
        public const string TargetArrow = "PLAY_UI_TARGET_ARROW";
        public const string Ticked = "PLAY_UI_TICKED";
        public const string TimeCount = "PLAY_UI_TIME_COUNT";
        public const string TimeFinish = "PLAY_UI_TIME_FINISH";
        public const string TimeStart = "PLAY_UI_TIME_START";
        public const string TrophyIcon = "PLAY_UI_TROPHY_ICON";
        public const string UnlockClose = "PLAY_UI_UNLOCK_CLOSE";
        public const string UnlockOpen = "PLAY_UI_UNLOCK_OPEN";
    }

    /// <summary>
    /// Windows opening and closing.
    /// </summary>
    public static class UiPanels
    {
        /// <summary>
        /// Open and close cues are separate events, and some windows have only one of the pair
        /// here.
        /// </summary>
        public const string AchievementsClose = "PLAY_UI_PANEL_ACHIEVEMENTS_CLOSE";
        public const string AchievementsOpen = "PLAY_UI_PANEL_ACHIEVEMENTS_OPEN";
        public const string BoostOpen = "PLAY_UI_PANEL_BOOST_OPEN";
        public const string GemshopClose = "PLAY_UI_PANEL_GEMSHOP_CLOSE";
        public const string GemshopOpen = "PLAY_UI_PANEL_GEMSHOP_OPEN";
        public const string GuildClose = "PLAY_UI_PANEL_GUILD_CLOSE";
        public const string GuildDonate = "PLAY_UI_PANEL_GUILD_DONATE";
        public const string GuildOpen = "PLAY_UI_PANEL_GUILD_OPEN";
        public const string GuildWithdraw = "PLAY_UI_PANEL_GUILD_WITHDRAW";
        public const string ImmortalClose = "PLAY_UI_PANEL_IMMORTAL_CLOSE";
        public const string ImmortalOpen = "PLAY_UI_PANEL_IMMORTAL_OPEN";
        public const string InfoClose = "PLAY_UI_PANEL_INFO_CLOSE";
        public const string InfoOpen = "PLAY_UI_PANEL_INFO_OPEN";
        public const string LeadersClose = "PLAY_UI_PANEL_LEADERS_CLOSE";
        public const string LeadersOpen = "PLAY_UI_PANEL_LEADERS_OPEN";
        public const string LibraryClose = "PLAY_UI_PANEL_LIBRARY_CLOSE";
        public const string LibraryOpen = "PLAY_UI_PANEL_LIBRARY_OPEN";
        public const string MailClose = "PLAY_UI_PANEL_MAIL_CLOSE";
        public const string MailOpen = "PLAY_UI_PANEL_MAIL_OPEN";
        public const string MinionClose = "PLAY_UI_PANEL_MINION_CLOSE";
        public const string MinionOpen = "PLAY_UI_PANEL_MINION_OPEN";
        public const string QuestClose = "PLAY_UI_PANEL_QUEST_CLOSE";
        public const string QuestOpen = "PLAY_UI_PANEL_QUEST_OPEN";
        public const string RaidClose = "PLAY_UI_PANEL_RAID_CLOSE";
        public const string RaidOpen = "PLAY_UI_PANEL_RAID_OPEN";
        public const string RearmClose = "PLAY_UI_PANEL_REARM_CLOSE";
        public const string RearmOpen = "PLAY_UI_PANEL_REARM_OPEN";
        public const string ShopClose = "PLAY_UI_PANEL_SHOP_CLOSE";
        public const string ShopOpen = "PLAY_UI_PANEL_SHOP_OPEN";
        public const string SummonClose = "PLAY_UI_PANEL_SUMMON_CLOSE";
        public const string SummonOpen = "PLAY_UI_PANEL_SUMMON_OPEN";
        public const string TrainingClose = "PLAY_UI_PANEL_TRAINING_CLOSE";
        public const string TrainingOpen = "PLAY_UI_PANEL_TRAINING_OPEN";
        public const string UnlockClose = "PLAY_UI_PANEL_UNLOCK_CLOSE";
        public const string UnlockOpen = "PLAY_UI_PANEL_UNLOCK_OPEN";
        public const string UpgradeClose = "PLAY_UI_PANEL_UPGRADE_CLOSE";
        public const string UpgradePrompt = "PLAY_UI_PANEL_UPGRADE_PROMPT";
        public const string WorkshopOpen = "PLAY_UI_PANEL_WORKSHOP_OPEN";
    }

    /// <summary>
    /// Touching the dungeon: claiming cubes, moving rooms and traps.
    /// </summary>
    public static class UiInteraction
    {
        /// <summary>
        /// Room and trap handling share the same pickup, move, drop and swap stages, one event
        /// each.
        /// </summary>
        public const string CubeClaimed = "PLAY_UI_INTERACT_CUBE_CLAIMED";
        public const string CubeFlattened = "PLAY_UI_INTERACT_CUBE_FLATTENED";
        public const string RoomSwap = "PLAY_UI_INTERACT_ROOM_SWAP";
        public const string RoomTouchDrop = "PLAY_UI_INTERACT_ROOM_TOUCH_DROP";
        public const string RoomTouchMove = "PLAY_UI_INTERACT_ROOM_TOUCH_MOVE";
        public const string RoomTouchPickup = "PLAY_UI_INTERACT_ROOM_TOUCH_PICKUP";
        public const string TrapSwap = "PLAY_UI_INTERACT_TRAP_SWAP";
        public const string TrapTouchDrop = "PLAY_UI_INTERACT_TRAP_TOUCH_DROP";
        public const string TrapTouchMove = "PLAY_UI_INTERACT_TRAP_TOUCH_MOVE";
        public const string TrapTouchPickup = "PLAY_UI_INTERACT_TRAP_TOUCH_PICKUP";
    }

    /// <summary>
    /// Voice lines. The *Holder fields carry a line chosen at run time until it is posted.
    /// </summary>
    public static class Voice
    {
        /// <summary>
        /// Fixed lines; the chosen-at-run-time lines go through the holder fields at the end of
        /// this class.
        /// </summary>
        public const string ArmyComplete = "PLAY_VO_ARMY_COMPLETE";
        public const string AttackLabel = "PLAY_VO_ATTACK_LABEL";
        public const string BeenAttacked = "PLAY_VO_BEEN_ATTACKED";
        public const string BuyBoost = "PLAY_VO_BUY_BOOST";
        public const string BuyCaveIn = "PLAY_VO_BUY_CAVE_IN";
        public const string BuyGems = "PLAY_VO_BUY_GEMS";
        public const string BuyGold = "PLAY_VO_BUY_GOLD";
        public const string BuyImp = "PLAY_VO_BUY_IMP";
        public const string BuyPremium = "PLAY_VO_BUY_PREMIUM";
        public const string BuyStone = "PLAY_VO_BUY_STONE";
        public const string CastSpell = "PLAY_VO_CAST_SPELL";
        public const string ChestOpen = "PLAY_VO_CHEST_OPEN";
        public const string DefendLabel = "PLAY_VO_DEFEND_LABEL";
        public const string DungeonRecovering = "PLAY_VO_DUNGEON_RECOVERING";
        public const string GameQuit = "PLAY_VO_GAME_QUIT";
        public const string GemStoreShow = "PLAY_VO_GEM_STORE_SHOW";
        public const string GuideSuggest = "PLAY_VO_GUIDE_SUGGEST";
        public const string GuildAchieve = "PLAY_VO_GUILD_ACHIEVE";
        public const string GuildExclusive = "PLAY_VO_GUILD_EXCLUSIVE";
        public const string GuildKicked = "PLAY_VO_GUILD_KICKED";
        public const string GuildLend = "PLAY_VO_GUILD_LEND";
        public const string GuildPerks = "PLAY_VO_GUILD_PERKS";
        public const string GuildPromote = "PLAY_VO_GUILD_PROMOTE";
        public const string GuildRoster = "PLAY_VO_GUILD_ROSTER";
        public const string GuildSearch = "PLAY_VO_GUILD_SEARCH";
        public const string GuildTake = "PLAY_VO_GUILD_TAKE";
        public const string GuildWelcome = "PLAY_VO_GUILD_WELCOME";
        public const string HeartUpgradeable = "PLAY_VO_HEART_UPGRADEABLE";
        public const string ImmortalCaptured = "PLAY_VO_IMMORTAL_CAPTURED";
        public const string ImmortalStunned = "PLAY_VO_IMMORTAL_STUNNED";
        public const string JobDone = "PLAY_VO_JOB_DONE";
        public const string LeaderboardShow = "PLAY_VO_LEADERBOARD_SHOW";
        public const string LeaderboardVisit = "PLAY_VO_LEADERBOARD_VISIT";
        public const string MinionNew = "PLAY_VO_MINION_NEW";
        public const string QuestAccept = "PLAY_VO_QUEST_ACCEPT";
        public const string QuestComplete = "PLAY_VO_QUEST_COMPLETE";
        public const string QuestQuit = "PLAY_VO_QUEST_QUIT";
        public const string RaidFail = "PLAY_VO_RAID_FAIL";
        public const string RaidGuildTest = "PLAY_VO_RAID_GUILD_TEST";
        public const string RaidPVP = "PLAY_VO_RAID_PVP";
        public const string RaidQuit = "PLAY_VO_RAID_QUIT";
        public const string RaidSandbag = "PLAY_VO_RAID_SANDBAG";
        public const string RaidSelfTest = "PLAY_VO_RAID_SELF_TEST";
        public const string RaidSurvival = "PLAY_VO_RAID_SURVIVAL";
        public const string RaidWin = "PLAY_VO_RAID_WIN";
        public const string Revenge = "PLAY_VO_REVENGE";
        public const string ScoutLong = "PLAY_VO_SCOUT_LONG";
        public const string SlapImp = "PLAY_VO_SLAP_IMP";
        public const string StealGold = "PLAY_VO_STEAL_GOLD";
        public const string StealStone = "PLAY_VO_STEAL_STONE";
        public const string TournFailedShow = "PLAY_VO_TOURN_FAILED_SHOW";
        public const string TournamentQualify = "PLAY_VO_TOURNAMENT_QUALIFY";
        public const string TournamentShow = "PLAY_VO_TOURNAMENT_SHOW";
        public const string TournamentStart = "PLAY_VO_TOURNAMENT_START";
        public const string WhatsNew = "PLAY_VO_WHATS_NEW";
        /// <summary>
        /// Plain mutable statics shared by the whole game with no default, so they are null until
        /// something assigns them. A post of a null holder does nothing, because of the empty-name
        /// check.
        /// </summary>
        public static string AchievementHolder;
        public static string TournamentHolder;
    }

    /// <summary>
    /// Voice lines for refused actions. ErrorHolder carries the line chosen for the current message.
    /// </summary>
    public static class VoiceError
    {
        public const string CapacityMinion = "PLAY_VO_ERROR_CAPACITY_MINION";
        public const string CapacityRooms = "PLAY_VO_ERROR_CAPACITY_ROOMS";
        public const string CapacityTraps = "PLAY_VO_ERROR_CAPACITY_TRAPS";
        public const string ErrorGeneric = "PLAY_VO_ERROR_ERROR_GENERIC";
        public const string IdleConnection = "PLAY_VO_ERROR_IDLE_CONNECTION";
        public const string ImpExpired = "PLAY_VO_ERROR_IMP_EXPIRED";
        public const string InvalidLocation = "PLAY_VO_ERROR_INVALID_LOCATION";
        public const string LowCombat = "PLAY_VO_ERROR_LOW_COMBAT";
        public const string LowDreadstones = "PLAY_VO_ERROR_LOW_DREADSTONES";
        public const string LowGems = "PLAY_VO_ERROR_LOW_GEMS";
        public const string LowGold = "PLAY_VO_ERROR_LOW_GOLD";
        public const string LowGoldStorage = "PLAY_VO_ERROR_LOW_GOLD_STORAGE";
        public const string LowManaStorage = "PLAY_VO_ERROR_LOW_MANA_STORAGE";
        public const string LowStone = "PLAY_VO_ERROR_LOW_STONE";
        public const string LowStoneStorage = "PLAY_VO_ERROR_LOW_STONE_STORAGE";
        public const string NoMinions = "PLAY_VO_ERROR_NO_MINIONS";
        public const string NoSpace = "PLAY_VO_ERROR_NO_SPACE";
        public const string NoWorkers = "PLAY_VO_ERROR_NO_WORKERS";
        public const string PlayerOnline = "PLAY_VO_ERROR_PLAYER_ONLINE";
        public const string RefundLow = "PLAY_VO_ERROR_REFUND_LOW";
        public const string RefundWarn = "PLAY_VO_ERROR_REFUND_WARN";
        public const string UnderAttack = "PLAY_VO_ERROR_UNDER_ATTACK";
        /// <summary>
        /// Starts as the generic error line, so posting it before any message has set it still
        /// plays a sound.
        /// </summary>
        public static string ErrorHolder = ErrorGeneric;
    }

    /// <summary>
    /// Voice lines about buildings.
    /// </summary>
    public static class BuildingVoice
    {
        /// <summary>
        /// Building voice lines, posted by name like the other tables; the per-building event
        /// fields take no part in them.
        /// </summary>
        public const string VoiceClaimGoldmine = "PLAY_VO_BUILDING_CLAIM_GOLDMINE";
        public const string VoiceClaimQuarry = "PLAY_VO_BUILDING_CLAIM_QUARRY";
        public const string VoiceDamaged = "PLAY_VO_BUILDING_DAMAGED";
        public const string VoiceFinishConstruction = "PLAY_VO_BUILDING_FINISH_CONSTRUCTION";
        public const string VoiceFinishUpgrade = "PLAY_VO_BUILDING_FINISH_UPGRADE";
        public const string VoiceHeartDamaged = "PLAY_VO_BUILDING_HEART_DAMAGED";
        public const string VoiceHeartDestroyed = "PLAY_VO_BUILDING_HEART_DESTROYED";
        public const string VoiceHeartFinishUpgrade = "PLAY_VO_BUILDING_HEART_FINISH_UPGRADE";
        public const string VoiceHeartStartUpgrade = "PLAY_VO_BUILDING_HEART_START_UPGRADE";
        public const string VoiceRoomDestroyed = "PLAY_VO_BUILDING_ROOM_DESTROYED";
        public const string VoiceStartUpgrade = "PLAY_VO_BUILDING_START_UPGRADE";
        public const string VoiceTrapDestroyed = "PLAY_VO_BUILDING_TRAP_DESTROYED";
    }

    /// <summary>
    /// Music cues.
    /// </summary>
    public static class Music
    {
        /// <summary>
        /// Music is posted as events like any other sound, so starting a cue needs no separate
        /// music API.
        /// </summary>
        public const string BuildmodeFinishHeartUpgrade = "PLAY_MUS_BUILDMODE_FINISH_HEART_UPGRADE";
        public const string BuildmodeFinishUpgrade = "PLAY_MUS_BUILDMODE_FINISH_UPGRADE";
        public const string BuildmodeStartUpgrade = "PLAY_MUS_BUILDMODE_START_UPGRADE";
        public const string RaidmodeHeartDamaging = "PLAY_MUS_RAIDMODE_HEART_DAMAGING";
        public const string RaidmodeRegularLoop = "PLAY_MUS_RAIDMODE_REGULAR_LOOP";
    }

    /// <summary>
    /// Game-wide cues: transitions, raids, fast-forward, the heart in danger.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Most of these come in start/stop or on/off pairs (curtain, fast-forward, heart critical,
        /// load transition); a caller that posts one half should post the other.
        /// </summary>
        public const string CurtainDown = "PLAY_GLOBAL_CURTAIN_DOWN";
        public const string CurtainUp = "PLAY_GLOBAL_CURTAIN_UP";
        public const string EmphasizeEvent = "PLAY_GLOBAL_EMPHASIZE_EVENT";
        public const string FastForwardOff = "PLAY_GLOBAL_FAST_FORWARD_OFF";
        public const string FastForwardOn = "PLAY_GLOBAL_FAST_FORWARD_ON";
        public const string HeartCritOff = "PLAY_GLOBAL_HEART_CRIT_OFF";
        public const string HeartCritOn = "PLAY_GLOBAL_HEART_CRIT_ON";
        public const string ImpSlapped = "PLAY_GLOBAL_IMP_SLAPPED";
        public const string ImpSpawned = "PLAY_GLOBAL_IMP_SPAWNED";
        public const string LoadTransFinish = "PLAY_GLOBAL_LOAD_TRANS_FINISH";
        public const string LoadTransStart = "PLAY_GLOBAL_LOAD_TRANS_START";
        public const string RaidDomestic = "PLAY_GLOBAL_RAID_DOMESTIC";
        public const string RaidForeign = "PLAY_GLOBAL_RAID_FOREIGN";
        public const string RaidSelf = "PLAY_GLOBAL_RAID_SELF";
        public const string WorkerTitle = "PLAY_GLOBAL_WORKER_TITLE";
    }

    /// <summary>
    /// Output tuning for the listening device.
    /// </summary>
    public static class Options
    {
        /// <summary>
        /// One event per OptimizeOption member, named after it.
        /// </summary>
        public const string UseEarbuds = "SET_OPTIONS_USE_EARBUDS";
        public const string UseHeadphones = "SET_OPTIONS_USE_HEADPHONES";
        public const string UseSpeakers = "SET_OPTIONS_USE_SPEAKERS";
    }

    /// <summary>
    /// Generic building sounds, posted on the building's object after its switch is set.
    /// </summary>
    public static class Buildings
    {
        /// <summary>
        /// Posted on the building's own game object, so a SetSwitch on that object with the
        /// Building group must come first to pick the variant.
        /// </summary>
        public const string Damaged = "PLAY_BUILDING_DAMAGED";
        public const string Destroyed = "PLAY_BUILDING_DESTROYED";
        public const string FinishActiveUpgrade = "PLAY_BUILDING_FINISH_ACTIVE_UPGRADE";
        public const string FinishUpgrade = "PLAY_BUILDING_FINISH_UPGRADE";
        public const string StartActiveUpgrade = "PLAY_BUILDING_START_ACTIVE_UPGRADE";
        public const string StartAmb = "PLAY_BUILDING_START_AMB";
        public const string StartConstruction = "PLAY_BUILDING_START_CONSTRUCTION";
        public const string StartUpgrade = "PLAY_BUILDING_START_UPGRADE";
        public const string StopAmb = "PLAY_BUILDING_STOP_AMB";
        public const string StopConstruction = "PLAY_BUILDING_STOP_CONSTRUCTION";
        public const string Touched = "PLAY_BUILDING_TOUCHED";
        public const string TrapCountdownTriggered = "PLAY_BUILDING_TRAP_COUNTDOWN_TRIGGERED";
        public const string TrapPlaced = "PLAY_BUILDING_TRAP_PLACED";
        public const string TrapReady = "PLAY_BUILDING_TRAP_READY";
        public const string TrapReadyTransition = "PLAY_BUILDING_TRAP_READY_TRANSITION";
        public const string TrapSelected = "PLAY_BUILDING_TRAP_SELECTED";
        public const string TrapTriggered = "PLAY_BUILDING_TRAP_TRIGGERED";
        public const string ZoomIn = "PLAY_BUILDING_ZOOM_IN";
        public const string ZoomOut = "PLAY_BUILDING_ZOOM_OUT";
    }

    /// <summary>
    /// Generic creature sounds, posted on the creature's object after its switch is set.
    /// </summary>
    public static class Creatures
    {
        /// <summary>
        /// Same rule as Buildings: set the Creature group switch on the object before posting.
        /// </summary>
        public const string Attack = "PLAY_CREATURE_ATTACK";
        public const string Burn = "PLAY_CREATURE_BURN";
        public const string Death = "PLAY_CREATURE_DEATH";
        public const string Fling = "PLAY_CREATURE_FLING";
        public const string Info = "PLAY_CREATURE_INFO";
        public const string Pain = "PLAY_CREATURE_PAIN";
        public const string Shock = "PLAY_CREATURE_SHOCK";
        public const string Spawn = "PLAY_CREATURE_SPAWN";
    }

    /// <summary>
    /// Immortal (hero) sounds.
    /// </summary>
    public static class Immortals
    {
        /// <summary>
        /// Hero sounds, posted by name like the other tables; no switch group of this class is tied
        /// to them.
        /// </summary>
        public const string Daze = "PLAY_IMMORTAL_DAZE";
        public const string Deploy = "PLAY_IMMORTAL_DEPLOY";
        public const string Flatten = "PLAY_IMMORTAL_FLATTEN";
        public const string GuildDeploy = "PLAY_IMMORTAL_GUILD_DEPLOY";
        public const string GuildSpawn = "PLAY_IMMORTAL_GUILD_SPAWN";
        public const string Rampage = "PLAY_IMMORTAL_RAMPAGE";
        public const string Revive = "PLAY_IMMORTAL_REVIVE";
    }

    /// <summary>
    /// Switch groups: which variant of the generic sounds an object plays.
    /// </summary>
    public static class Groups
    {
        /// <summary>
        /// Switch group names passed as the first argument to SetSwitch.
        /// </summary>
        public const string Building = "BUILDING";
        public const string Component = "COMPONENT";
        public const string Creature = "CREATURE";
    }

    /// <summary>
    /// States of the Component switch group (the two stages of an effect).
    /// </summary>
    public static class Components
    {
        /// <summary>
        /// Switch states for the Component group, one per stage.
        /// </summary>
        public const string S1Begin = "S1_BEGIN";
        public const string S2End = "S2_END";
    }

    /// <summary>
    /// Counters and flags that decide when some lines play.
    /// </summary>
    public static class Gamestats
    {
        /// <summary>
        /// Dungeons skipped while scouting for a raid; the long-scout line plays when it reaches
        /// LongScoutSkipNumber.
        /// </summary>
        public static int DungeonsSkipped;
        /// <summary>
        /// With the count starting at 0, the line plays on the fifth skipped dungeon. Nothing in
        /// this class resets DungeonsSkipped.
        /// </summary>
        public const int LongScoutSkipNumber = 5;
        /// <summary>
        /// Set once the dungeon-recovering sequence has played, so it plays once.
        /// </summary>
        public static bool RegenSeqPlaying;
    }

    /// <summary>
    /// PlayerPrefs keys. Changing one orphans the value already saved under the old key and falls
    /// back to the default.
    /// </summary>
    private const string c_VOLUME_KEY = "audio_volume_";
    private const string c_OPTIMIZE_KEY = "audio_optimize";
    private const string c_NOTIFY_KEY = "audio_notify";
    private const string c_SUBTITLES_KEY = "audio_subtitles";
    /// <summary>
    /// Prefix of the engine game parameter that SetVolume sets, followed by the SoundType member
    /// name.
    /// </summary>
    private const string c_VOLUME_PARAMETER = "VOLUME_";
    /// <summary>
    /// Volumes are saved as whole thousandths.
    /// </summary>
    private const int c_VOLUME_STEPS = 1000;

    /// <summary>
    /// Set only by the Instance getter. A controller placed in a scene by hand is not registered
    /// here.
    /// </summary>
    private static AudioController s_instance;
    /// <summary>
    /// The one object that every positioned post uses as its sound source, moved to each new
    /// position before the post.
    /// </summary>
    private GameObject m_tileEmitter;

    /// <summary>
    /// The stored ordinal is cast straight back to the enum with no range check. A missing key
    /// gives SPEAKERS.
    /// </summary>
    public static OptimizeOption SoundOptimizeOption
    {
        // The default is passed as an int because PlayerPrefs stores only int, float and string.
        get { return (OptimizeOption)PlayerPrefs.GetInt(c_OPTIMIZE_KEY, (int)OptimizeOption.SPEAKERS); }
        // Save writes the preference at once instead of waiting for a normal application quit.
        set { PlayerPrefs.SetInt(c_OPTIMIZE_KEY, (int)value); PlayerPrefs.Save(); }
    }

    /// <summary>
    /// A missing key gives VOICE, so notifications speak until the player picks otherwise.
    /// </summary>
    public static NotificationOption AudioNotifyOption
    {
        get { return (NotificationOption)PlayerPrefs.GetInt(c_NOTIFY_KEY, (int)NotificationOption.VOICE); }
        set { PlayerPrefs.SetInt(c_NOTIFY_KEY, (int)value); PlayerPrefs.Save(); }
    }

    /// <summary>
    /// Stored as 0 or 1 and read as any nonzero value, so a missing key means subtitles off.
    /// </summary>
    public static bool Subtitles
    {
        get { return PlayerPrefs.GetInt(c_SUBTITLES_KEY, 0) != 0; }
        set { PlayerPrefs.SetInt(c_SUBTITLES_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }

    /// <summary>
    /// The volume of a sound type, 0 to 1; 1 until the player changes it.
    /// </summary>
    public static float GetVolume(SoundType type)
    {
        // The integer division is done in float after the cast. A stored 457 reads as 0.457, and a
        // missing key reads 1000 / 1000 = 1.
        return PlayerPrefs.GetInt(c_VOLUME_KEY + type, c_VOLUME_STEPS) / (float)c_VOLUME_STEPS;
    }

    /// <summary>
    /// Takes effect in the engine at once, whatever the setter. Only the setter decides whether the
    /// value outlives this session.
    /// </summary>
    public static void SetVolume(SoundType type, float volume, VolumeSetter setter)
    {
        // Out-of-range input is pinned before both storing and sending, so 1.5 becomes 1 and -0.2
        // becomes 0.
        volume = Mathf.Clamp01(volume);
        if (setter == VolumeSetter.USER)
        {
            // The stored value is rounded to thousandths, e.g. 0.4567 becomes 457 and later reads
            // back as 0.457.
            PlayerPrefs.SetInt(c_VOLUME_KEY + type, Mathf.RoundToInt(volume * c_VOLUME_STEPS));
            PlayerPrefs.Save();
        }
        // The engine gets the unrounded value on a 0–100 scale, e.g. 0.4567 becomes 45.67. The
        // live volume can therefore differ slightly from the saved one until the next launch
        // applies the saved value.
        AkSoundEngine.SetRTPCValue(c_VOLUME_PARAMETER + type, volume * 100f);
    }

    /// <summary>
    /// Posts a global event. An empty name (an event not set on a prefab) posts nothing.
    /// </summary>
    public static void PostEvent(string eventName)
    {
        // The cast picks the GameObject overload for the null argument; a null object is what
        // makes the post global.
        PostEvent(eventName, (GameObject)null);
    }

    /// <summary>
    /// Every other PostEvent overload ends here, so this empty-name check covers them all.
    /// </summary>
    public static void PostEvent(string eventName, GameObject gameObject)
    {
        // Prefab event fields and the voice holders can be empty or null; those skip the engine
        // call instead of posting an empty name.
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        AkSoundEngine.PostEvent(eventName, gameObject);
    }

    /// <summary>
    /// Posts an event where a dungeon tile is: on an emitter object moved to the tile's centre.
    /// </summary>
    public static void PostEvent(string eventName, IntVector2 tile)
    {
        // Checked before the position is worked out, so an empty name never creates the
        // controller.
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        // Half a unit is added on x and z to reach the centre of a one-unit tile. If ToVector3
        // gives (3, 0, 7), the emitter goes to (3.5, 0, 7.5).
        PostEvent(eventName, tile.ToVector3() + new Vector3(0.5f, 0f, 0.5f));
    }

    /// <summary>
    /// Posts an event at a world position: on an emitter object moved there.
    /// </summary>
    public static void PostEvent(string eventName, Vector3 position)
    {
        // Returning here keeps an empty name from moving the shared emitter or creating the
        // controller.
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        // Reading Instance creates the controller and its emitter on the first positioned post.
        // Two posts at different positions both use this one object, each moving it before its own
        // post.
        GameObject emitter = Instance.m_tileEmitter;
        emitter.transform.position = position;
        PostEvent(eventName, emitter);
    }

    /// <summary>
    /// Posts a global event after delaySeconds of game time (at once for 0).
    /// </summary>
    public static void PostEvent(string eventName, float delaySeconds)
    {
        // Zero and negative delays both post at once, without starting a coroutine.
        if (delaySeconds <= 0f)
        {
            PostEvent(eventName);
            return;
        }
        // Checked only on the delayed path, since the immediate path checks inside PostEvent. A
        // coroutine is never started for nothing.
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        // The coroutine runs on the lasting controller object, so a scene change during the wait
        // does not cancel the post.
        Instance.StartCoroutine(Instance.PostAfter(eventName, delaySeconds));
    }

    /// <summary>
    /// No empty-name check here: the group, state and object go to the engine as given. Call it
    /// before posting an event whose variant depends on the switch.
    /// </summary>
    public static void SetSwitch(string switchGroup, string switchState, GameObject gameObject)
    {
        AkSoundEngine.SetSwitch(switchGroup, switchState, gameObject);
    }

    /// <summary>
    /// Unloads every bank at once, whoever loaded it. Nothing here reloads them, so events posted
    /// afterwards have no banks behind them until a reload.
    /// </summary>
    public static void UnloadAllAudioBanks()
    {
        AkSoundEngine.ClearBanks();
    }

    /// <summary>
    /// The object that runs delayed posts and carries the tile emitter; made on first use and
    /// kept across scenes.
    /// </summary>
    private static AudioController Instance
    {
        get
        {
            // Lazy creation: the first positioned or delayed post builds the controller, and every
            // later one reuses it.
            if (s_instance == null)
            {
                GameObject go = new GameObject("AudioController");
                // Called on the new root object before anything is attached, so the controller and
                // its emitter both outlive scene loads.
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioController>();
                // The emitter is made a child of the controller, so it survives scene loads and is
                // destroyed along with it.
                s_instance.m_tileEmitter = new GameObject("TileEmitter");
                s_instance.m_tileEmitter.transform.parent = go.transform;
            }
            return s_instance;
        }
    }

    private IEnumerator PostAfter(string eventName, float delaySeconds)
    {
        // WaitForSeconds counts scaled game time, so a changed time scale lengthens or shortens
        // the wait.
        yield return new WaitForSeconds(delaySeconds);
        // Goes back through the global overload, which checks the name again and posts with no
        // game object.
        PostEvent(eventName);
    }
}
