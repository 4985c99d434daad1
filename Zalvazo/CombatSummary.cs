using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Results, scoring and rewards of one raid.
/// </summary>
public class CombatSummary
{
    // General player data
    public ulong player_id;
    public string player_name = string.Empty;
    public uint player_elo;
    /// <summary>
    /// All-bits-set stands for no icon or league assigned.
    /// </summary>
    public uint guild_icon = 0xffffffff;
    public string guild_name;
    public uint attacker_guild_icon;
    public uint attacker_league_id = 0xffffffff;
    public uint defender_league_id = 0xffffffff;

    // Combat results
    public Dictionary<string, uint> creatures = new Dictionary<string, uint>();
    public Dictionary<string, uint> spells = new Dictionary<string, uint>();
    public List<ResourceBonus> resource_bonuses = new List<ResourceBonus>();
    /// <summary>
    /// Defaults to true, so a summary built without this field reports the heart destroyed.
    /// </summary>
    public bool destroyed_heart = true;

    // Active Immortal did damage (was converted to active by enemy rescue
    public string active_immortal_used;         // types of active Immortals used
    // Captured Immortal did damage in this attack
    public string captured_immortal_used;       // types of captured Immortals used
    public bool rescued_player_immortal;        // if the player rescued their own Immortal
    public string captured_target_immortal;     // types of captured Immortals on target that were rescued
    public uint captured_target_immortal_tier;  // tier of captured Immortals on target that were rescued

    // did attacker use Guild Banner
    public bool used_guild_banner;

    // Rewards/scoring data
    public string replay_name;					// name of the replay - sanity check the user outcome
    public uint replay_version;					// original version of the replay file
    public uint client_replay_version;			// version of the replay that client believes the file was on end of combat
    public long replay_exp;						// what was stored in replay data. 
    public long attack_time;
    public bool victory;
    public uint max_lootable_gold;				// what is the maximum amount that could have been stolen in combat
    public uint max_lootable_stone;             // what is the maximum amount that could have been stolen in combat
    /// <summary>
    /// Signed unlike the other rewards, so gold and stone can record losses.
    /// </summary>
    public int gold;
    public int stone;
    public uint dreadstone;
    public uint gems;
    public uint battle_points_delta;
    public uint damage_percent;						// score of the users combat
    public int elo_delta;
    public uint boost_id;                       // champion id for any boost used
    public bool allow_revenge;                  // Whether the revenge button should be active on the post-battle screen

    public int bonus_gold;
    public int bonus_stone;
    public int bonus_bp;
    public int bonus_gems;
    public bool resource_bonus_awarded;
    public bool bp_bonus_awarded;
    public bool bonus_gems_awarded;

    // Rank delta info
    public uint attacker_rank_id;
    public bool was_promoted;
    public bool was_demoted;
    public uint defender_rank_id;

    // New rank-based scoring system
    public uint heart_bonus_stars;              // bonus setting on dungeon heart builder
	public uint league_bonus_stars;
	public uint modifier_bonus_stars;			// sensorium, active Immortals, etc
    public uint heart_target_bonus_stars;      // bonus setting on the target dungeon heart
	public uint league_target_bonus_stars;

    // used for reporting battle results - not saved to the replay
    [JsonIgnore]
    public RaidType raid_type = RaidType.RAID_ATTACK;

    /// <summary>
    /// did the attacker used an Immortal in combat this raid
    /// </summary>
    /// <returns></returns>
    public bool UsedActiveImmortal() { return !String.IsNullOrEmpty(active_immortal_used); }

    /// <summary>
    /// did the attacker captured an Immortal from another player
    /// </summary>
    /// <returns></returns>
    public bool UsedCapturedImmortal() { return !String.IsNullOrEmpty(captured_immortal_used); }

    /// <summary>
    /// did the attacker rescued a captured enemy Immortal
    /// </summary>
    /// <returns></returns>
    public bool CapturedTargetImmortal() { return !String.IsNullOrEmpty(captured_target_immortal); }

    /// <summary>
    /// did the attacker use the Guild Banner
    /// </summary>
    /// <returns></returns>
    public bool UsedGuildBanner() { return used_guild_banner; }

    public class ResourceBonus
    {
        public string type;
        public uint gold;
        public uint stone;
        public uint points;
        public uint dreadstone;
        public uint gems;
    }
}
