/*
 * Gathers shared game constants in one static class: lists of achievement, guild achievement and
 * quest types marked as pluralizable, regional store identifiers, ambient color set keys, numeric
 * limits, share icon file names, key strings for stored settings and badges, scoreboard bonus text
 * keys and the icon resource root. It also exposes an email-format regex and a Platform property
 * that picks the platform type from a device check. Everything is a compile-time constant except
 * the three lists and the regex, which are static fields, and Platform, which is computed on each
 * read.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class DKConsts
{
    /// <summary>
    /// readonly fixes only the list reference; calling Add or Remove on the list itself still
    /// changes the pluralizable set for every caller.
    /// </summary>
    public static readonly List<AchievementEvent> c_PLURALIZABLE_ACHIEVEMENTS = new List<AchievementEvent>()
    {
        AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING,
        AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING,
        AchievementEvent.AE_SUMMON_BY_CREATURE,
        AchievementEvent.AE_SUMMON,
        AchievementEvent.AE_ATTACK_POINTS,
        AchievementEvent.AE_DEFENSE_POINTS,
        AchievementEvent.AE_DIG_FINISH,
        AchievementEvent.AE_PVP_ATTACK,
        AchievementEvent.AE_PVP_DEFEND,
        AchievementEvent.AE_PVP_DESTROY_BY_BUILDING,
        AchievementEvent.AE_BUY_IMP,
        AchievementEvent.AE_COMBAT_POINTS,
        AchievementEvent.AE_SCHEDULED_RAID,
        AchievementEvent.AE_IMMORTALS_BOUGHT,
        AchievementEvent.AE_DONATE_GUILD_CREATURE
    };

    /// <summary>
    /// Guild counterpart of the list above; only the two troop donation types are in it.
    /// </summary>
    public static readonly List<GuildAchievementType> c_PLURALIZABLE_GUILD_ACHIEVEMENTS = new List<GuildAchievementType>()
    {
        GuildAchievementType.GA_ANY_TROOPS_DONATED,
        GuildAchievementType.GA_SPECIFIC_TROOPS_DONATED_BY_CREATURE
    };

    /// <summary>
    /// Quest counterpart, holding four quest types.
    /// </summary>
    public static readonly List<QuestType> c_PLURALIZABLE_QUESTS = new List<QuestType>()
    {
        QuestType.QT_PVP_VICTORY,
        QuestType.QT_EARN_STARS,
        QuestType.QT_ANY_TROOPS_DONATED,
        QuestType.QT_PVP_DESTROY_BY_BUILDING
    };

    public const string c_NA_IOS_BUNDLE_ID = "com.example.dungeonkeeper.inc";
    public const string c_ROW_IOS_BUNDLE_ID = "com.example.dungeonkeeper.bv";
    public const uint c_NA_ITUNES_APP_ID = 0u;
    public const uint c_ROW_ITUNES_APP_ID = 0u;

    /// <summary>
    /// Each key names an ambient color set, one for each raid or visit mode.
    /// </summary>
    public const string c_PVP_ATTACK_AMBIENT_COLOR_SET_KEY = "pvp_attack_raid";
    public const string c_VISIT_DUNGEON_AMBIENT_COLOR_SET_KEY = "visit_dungeon";
    public const string c_PVE_ATTACK_DEFAULT_AMBIENT_COLOR_SET_KEY = "pve_attack_raid_default";
    public const string c_PVE_DEFENSE_DEFAULT_AMBIENT_COLOR_SET_KEY = "pve_defense_raid_default";

    /// <summary>
    /// const values are copied into calling code when it is compiled, so a change here takes effect
    /// only in code rebuilt against it.
    /// </summary>
    public const uint c_MAX_GUILD_MEMBER_SIZE = 50u;
    public const float c_MIN_TABLET_HEIGHT_INCHES = 2.8f;

    public const uint c_MAX_WAIT_FOR_COUNTRY_CODE_SECS = 4u;

    public const int c_MAX_NOTIFICATIONS = 15;

    public const string c_PLURAL_KEY_SUFFIX = "_PLURAL";

    public const string c_FacebookIcon_Guild = "facebook_guild.png";
    public const string c_FacebookIcon_ImmortalBull = "facebook_immortal_bull.png";
    public const string c_FacebookIcon_ImmortalDoomImp = "facebook_immortal_doomimp.png";
    public const string c_FacebookIcon_ImmortalDragon = "facebook_immortal_dragon.png";
    public const string c_FacebookIcon_ImmortalKeeper = "facebook_immortal_keeper.png";
    public const string c_FacebookIcon_ImmortalManiac = "facebook_immortal_maniac.png";
    public const string c_FacebookIcon_ImmortalMudMonster = "facebook_immortal_mudmonster.png";
    public const string c_FacebookIcon_ImmortalMummy = "facebook_immortal_mummy.png";
    public const string c_FacebookIcon_ImmortalSeaMonster = "facebook_immortal_seamonster.png";
    public const string c_FacebookIcon_PlayerLevelUp = "facebook_player_levelup.png";
    public const string c_FacebookIcon_HeartLevelUp = "facebook_room_dungeonheart.png";

    public const uint c_MAX_PORTALS = 4U;

    /// <summary>
    /// Key strings for stored values; changing a string means values written under the old string
    /// are no longer found through it.
    /// </summary>
    public const string c_TUTORIAL_FINISHED_AT_PLAYER_PREF_KEY = "finished_tutorial_at";
    public const string c_HAS_RATED_APP_KEY = "has_rated_app";
    public const string c_HAS_WON_RAID_AFTER_DELAY_KEY = "has_won_raid_after_delay";
    public const string c_HAS_DECLINED_RATE_APP = "has_declined_rate_app";
    public const string c_RATE_APP_SUPPRESS_COUNTER_KEY = "rate_app_suppress_counter";
    public const string c_AUDIO_NOTIFIES_SETTING = "AUDIO_NOTIFIES_SETTING";

    public const string c_LAST_SEEN_COMBAT_SUMMARY_STRING = "last_seen_combat_summary_string";

    public const string c_LAST_COMBAT_TIME_FOR_REMINDER = "last_combat_time_stamp";

    public const string c_FACEBOOK_ID_KEY = "FACEBOOK_ID_KEY";

    public const string c_LAST_QUALIFIED_TOURNAMENT_ID_KEY = "last_qualified_tournament_id";
    public const string c_LAST_ACTIVE_TOURNAMENT_ID_KEY = "last_active_tournament_id";
    public const string c_LAST_RESULTS_TOURNAMENT_ID_KEY = "last_results_tournament_id";
    public const string c_LAST_TOURNAMENT_STATUS_KEY = "last_tournament_status";

    public const string c_SHOWN_HINTS_PLAYER_PREF_ARRAY_KEY = "seen_hints_array";

    /// <summary>
    /// Badge keys are kept apart from each other by their distinct strings, so two badges sharing a
    /// string would read and write the same entry.
    /// </summary>
    public const string c_BADGE_PLAYER_ID_KEY = "badge_player_id";
    public const string c_BADGE_PLAYER_PREF_ARRAY_KEY = "badge_array";
    public const string c_IS_SHOP_BUTTON_BADGED_KEY = "shop_button";
    public const string c_IS_SUMMON_BUTTON_BADGED_KEY = "summon_button";
    public const string c_IS_IMMORTALS_BUTTON_BADGED_KEY = "immortals_button";
    public const string c_IS_LIBRARY_BUTTON_BADGED_KEY = "library_button";
    public const string c_IS_TRAP_BUTTON_BADGED_KEY = "trap_button";
    public const string c_IS_TRAINING_BUTTON_BADGED_KEY = "training_button";
    public const string c_IS_ACHIEVEMENTS_BUTTON_BADGED_KEY = "achievement_button";
    public const string c_IS_RAID_BUTTON_BADGED_KEY = "raid_button";
    public const string c_IS_EXCLUSIVE_RAID_BADGED_KEY = "exclusive_raid";
    public const string c_IS_TOURNAMENT_BADGED_KEY = "tournament";
    public const string c_IS_LEAGUE_OF_EVIL_BADGED_KEY = "league_of_evil";
    public const string c_IS_QUEST_BUTTON_BADGED_KEY = "quest_button";
    public const string c_IS_CHALLENGE_BUTTON_BADGED_KEY = "challenge_button";

    /// <summary>
    /// Text keys for the scoreboard resource bonus lines, one per bonus source plus an opt-in
    /// variant.
    /// </summary>
    public const string c_DK_PREMIUM_RESOURCE_BONUS = "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM";
    public const string c_LEAGUE_OF_EVIL_RESOURCE_BONUS = "SCOREBOARD_RESOURCE_BONUS_LEAGUE_OF_EVIL";
    public const string c_WIN_STREAK_RESOURCE_BONUS = "SCOREBOARD_RESOURCE_BONUS_WIN_STREAK";
    public const string c_DAILY_RAID_RESOURCE_BONUS = "SCOREBOARD_RESOURCE_BONUS_DAILY_RAID";
    public const string c_REVENGE_RESOURCE_BONUS = "SCOREBOARD_RESOURCE_BONUS_REVENGE";
    public const string c_DK_PREMIUM_RESOURCE_BONUS_OPT_IN = "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN";

    public const string c_ICON_ROOT = "UI/Icons";

    public static Regex c_EMAIL_REGEX = new Regex("^[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\\.[A-Za-z]{2,}$");

    /// <summary>
    /// Evaluated on every read, so it follows the SocialController device check at that moment;
    /// every device not reported by that check gets PT_ANDROID.
    /// </summary>
    public static PlatformType Platform
    {
        get
        {
            return SocialController.isDeviceAmazon() ?
                PlatformType.PT_AMAZON :
                PlatformType.PT_ANDROID;
        }
    }
}
