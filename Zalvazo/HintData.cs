/*
 * Holds hint configuration as plain public fields with no logic of its own. Each single field
 * names one sequence. Each dictionary maps a string or DungeonTileType key to a sequence.
 * Achievement keys map to a list of AchievementHintData, so one key can carry several ranked
 * entries. Nothing here checks or reads the data; callers read the fields directly.
 */
using System.Collections.Generic;

public class HintData
{
    /// <summary>
    /// Fields that are never assigned keep default(TutorialSequenceID). Only that value tells an
    /// unset field apart from a set one.
    /// </summary>
    public TutorialSequenceID daily_raid_hint_sequence;
    public TutorialSequenceID tournament_start_hint_sequence;
    public TutorialSequenceID tournament_closed_hint_sequence;
    public TutorialSequenceID league_hint_sequence;
    public TutorialSequenceID fill_hint_sequence;

    public TutorialSequenceID self_raid_hint;
    public TutorialSequenceID test_guild_hint;
    public TutorialSequenceID test_friend_hint;
    
    public TutorialSequenceID raid_victory_hint;
    
    public TutorialSequenceID before_start_daily_raid_hint_sequence;
    
    public TutorialSequenceID form_confirmation_error;
    public TutorialSequenceID already_completed_raid_hint_seqeuence;
    public TutorialSequenceID first_immortal_bought;
    public TutorialSequenceID first_raid_with_immortal;
    public TutorialSequenceID first_pve_immortal_without_guard_post;
    public TutorialSequenceID first_pve_immortal_with_guard_post;
    public TutorialSequenceID first_raid_with_guild_banner;
    public TutorialSequenceID first_tournament_hint_sequence;
    public TutorialSequenceID rearm_hint_sequence;
    public TutorialSequenceID resupply_hint_sequence;
    public TutorialSequenceID daily_attack_bonus_hint_sequence;
    public TutorialSequenceID win_streak_bonus_hint_sequence;
    public TutorialSequenceID revenge_bonus_hint_sequence;
    public TutorialSequenceID first_dungeon_heart_upgrade_available_hint_sequence;
    public TutorialSequenceID collect_mana_before_unlocking_a_spell_hint_sequence;
    public TutorialSequenceID open_challenge_window_hint_sequence;

    /// <summary>
    /// Every dictionary starts empty rather than null, so lookups work before any data is filled
    /// in. String keys use the default case-sensitive comparer. The indexer throws on a missing
    /// key, so TryGetValue avoids that.
    /// </summary>
    public Dictionary<string, TutorialSequenceID> loss_hint_sequences = new Dictionary<string, TutorialSequenceID>();
    public Dictionary<string, TutorialSequenceID> victory_hint_sequences = new Dictionary<string, TutorialSequenceID>();

    public Dictionary<string, TutorialSequenceID> before_start_hint_sequences = new Dictionary<string, TutorialSequenceID>();

    /// <summary>
    /// Each key maps to a list, so one key can hold several entries that differ by rank, or an
    /// empty list.
    /// </summary>
    public Dictionary<string, List<AchievementHintData>> achievement_unlocked_hint_seqeuences = new Dictionary<string, List<AchievementHintData>>();
    public Dictionary<string, TutorialSequenceID> first_summon_hint_sequences = new Dictionary<string, TutorialSequenceID>();
    
    public Dictionary<string, TutorialSequenceID> form_confirmation_hint_sequences = new Dictionary<string, TutorialSequenceID>();
    public Dictionary<string, TutorialSequenceID> creature_limit_hint_sequences = new Dictionary<string, TutorialSequenceID>();
    
    public Dictionary<string, TutorialSequenceID> immortal_purchased_hint_sequences = new Dictionary<string, TutorialSequenceID>();

    public Dictionary<string, TutorialSequenceID> guild_window_hint_sequences = new Dictionary<string, TutorialSequenceID>();

    /// <summary>
    /// Keyed by DungeonTileType rather than a string. The two dig maps are separate and can give
    /// different sequences for the same tile type.
    /// </summary>
    public Dictionary<DungeonTileType, TutorialSequenceID> dig_hint_sequences = new Dictionary<DungeonTileType, TutorialSequenceID>();
    public Dictionary<DungeonTileType, TutorialSequenceID> dig_gate_hint_sequences = new Dictionary<DungeonTileType, TutorialSequenceID>();
}
