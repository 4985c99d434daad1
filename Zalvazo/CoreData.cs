/*
 * Holds game balancing values and lists of type names that Newtonsoft.Json fills from JSON, plus
 * per-type definitions added afterwards into private dictionaries keyed by each definition's name.
 * HaveAllData checks that every listed name has a definition and that the achievement, guild
 * achievement and store sections are set. MergeWith pulls sections and definitions from another
 * instance, with incoming definitions replacing same-named ones. The remaining methods turn the
 * array tables into costs, mine times and levels, mostly by picking a slot from a threshold array
 * and reading parallel arrays at that slot.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

public class CoreData
{
    public class CombatScoreVars
    {
        public  uint combat_score_power_rating_percent_tenths;
    }

    /// <summary>
    /// Initializers here stay in effect whenever the JSON leaves a field out, since Newtonsoft.Json
    /// only assigns members it finds.
    /// </summary>
    public class GuildVariables
    {
        public uint deposit_cooldown_time_secs = 1200u;
        public uint withdrawl_cooldown_time_secs = 1200u;
        public uint donation_travel_time_secs = 60u;
        public uint max_troop_deposit_amount = 5u;
        public uint withdrawal_accelerate_cost = 200u;
        public uint donation_accelerate_cost = 200u;
        public uint[] population_cap_per_guild_level = null;
        public List<string> guild_creatures = new List<string>();
    }

    public class WinStreakRaidBonus
    {
        public uint streak;
        public uint bonus_percent;
    }

    public class WhatsNewEntry
    {
        public string icon;
        public string title;
        public string desc;
        public string func;
        public string param;
    }

    // these constants aren't meant to be changed in balancing
    // these don't appear in the json
    public uint replay_version = 0;

    // balancing constants
    public uint rename_dungeon_gem_cost = 0;
    /// <summary>
    /// The length of this array is what max_imps reports; GetImpGemCost reads it without a null
    /// check, so it must be set before that call.
    /// </summary>
    public uint[] imp_gem_costs = null;
    public uint[] imp_slap_durations_m = null;
    public uint tutorial_defense_raid_reward_gold_amount = 0;
    public uint tutorial_defense_raid_reward_stone_amount = 0;
    public uint tutorial_attack_raid_reward_gold_amount = 0;
    public uint tutorial_attack_raid_reward_stone_amount = 0;
    /// <summary>
    /// These mine times are in seconds; GetRockMineTimeMS multiplies by 1000, so the default of 1
    /// gives 1000 ms.
    /// </summary>
    public uint mine_time_soft_rock = 1;
    public uint mine_time_alt_rock = 1;
    public uint mine_time_hard_rock = 1;
    public uint mine_time_golden_oldie = 1;
    public uint mine_time_punk_rock = 1;
    public uint health_soft_rock = 100;
    public uint health_alt_rock = 150;
    public uint health_hard_rock = 200;
    public uint health_golden_oldie_rock = 250;
    public uint health_punk_rock = 300;
    public uint heart_req_alt_rock = 3;
    public uint heart_req_hard_rock = 6;
    public uint working_imp_move_speed = 400;
    /// <summary>
    /// Parallel tables for GetRushGems: entry i of the first holds a threshold in minutes, and the
    /// other two hold the hourly rate and flat add for that slot.
    /// </summary>
    public uint[] rush_gems_at_m = null;
    public uint[] rush_gems_h_multiply = null;
    public uint[] rush_gems_add = null;
    /// <summary>
    /// Parallel tables for GetResourceCost: thresholds in resource units, then the divisor and flat
    /// add for each slot.
    /// </summary>
    public uint[] purchase_resources_at = null;
    public uint[] purchase_resources_divide = null;
    public uint[] purchase_resources_add = null;
    public uint social_incentive_gem_rewards = 10;
    public int social_incentive_login_count = 8;
    public int starting_gems = 0;
    public uint[] matchmaking_gold_cost = null;
    public ulong spender_conversion_offer_duration_h = 72;
    public ulong spender_conversion_offer_visible_h = 24;
    public uint refill_mana_gem_cost_base = 0;
    public float refill_mana_gem_cost_per_mana = 1;
    public uint capture_immortal_gold_cost = 0;
    public uint capture_immortal_gem_cost = 0;
    public uint capture_knockdown_time_mult = 0;
    public uint cancel_building_refund_percent = 0;
    public uint research_spell_refund_percent = 0;
    public uint train_creature_refund_percent = 0;
    public float rush_timer_s = 2;
    public uint rush_timer_min_gems = 100;
    public uint percent_gold_in_treasuries = 0;
    public uint percent_stone_in_warehouses = 0;
    public uint percent_gold_from_collectors = 0;
    public uint percent_stone_from_collectors = 0;

    public uint daily_raid_bonus_gems_per_day = 0;
    public uint daily_raid_bonus_gems_per_star = 0;
    public uint revenge_bonus_gems_per_star = 0;

    public uint test_your_dungeon_gold_cost = 200;
    public uint post_combat_premium_boost_id = uint.MaxValue;
    public uint pre_combat_first_strike_boost_id = 0;
    public uint pre_combat_scouting_boost_id = 0;
    public uint dungeon_name_min_length = 2;
    public uint dungeon_name_max_length = 16;

    public uint guild_name_min_length = 3;
    public uint guild_name_max_length = 32;

    public uint tournament_start_lead_time_h = 0;
    public uint tournament_end_lead_time_h = 0;     // in case a tournament ends soon before a season might end
    
    public uint form_message_character_limit = 4096;
    public uint form_email_character_limit = 64;

    public float raid_duration_s = 60f;

    /// <summary>
    /// Entry level-1 is the experience needed to reach that level, so the array length is also the
    /// highest level CalculateLevel can return.
    /// </summary>
    public uint[] level_thresholds;
    public uint days_to_delay_rate_my_app = 5;
    public uint num_raids_to_supress_rate_my_app = 3;
    public uint email_sign_up_gem_reward_amount = 5;
    public long unlock_leaderboard_min_account_age_h;
    public uint unlock_leaderboard_min_trophies;
    public long unlock_notifications_min_account_age_h;
    public uint guild_creation_gem_cost = 200;
    public uint days_between_combat_reminders = 3;

    public List<string> creatures = new List<string>();
    public List<string> additional_creature_skins = new List<string>();
    public List<string> buildings = new List<string>();
    public List<string> spells = new List<string>();
    public List<string> statuses = new List<string>();
    public List<string> defense_raids = new List<string>();
    public List<string> attack_raids = new List<string>();
    public List<List<PVERaid>> pve_campaigns = new List<List<PVERaid>>();
    public uint[] boosts_in_shop = new uint[0];
    public CombatScoreVars combat_score_variables = new CombatScoreVars();
    public GuildVariables guild_variables = new GuildVariables();
    public List<WinStreakRaidBonus> win_streak_raid_bonuses = new List<WinStreakRaidBonus>();
    public List<WhatsNewEntry> new_features = new List<WhatsNewEntry>(); 

    // these get tagged on post-deserialize, we don't really need to be sent
    private readonly Dictionary<string, TieredCreatureData> m_creatureDefs = new Dictionary<string, TieredCreatureData>();
    /// <summary>
    /// Like the creature map, keyed by the definition's own name field; adding another definition
    /// with the same name replaces the old one.
    /// </summary>
    private readonly Dictionary<string, TieredBuildingData> m_buildingDefs = new Dictionary<string, TieredBuildingData>();
    private readonly Dictionary<string, TieredSpellData> m_spellDefs = new Dictionary<string, TieredSpellData>();
    private readonly Dictionary<string, StatusData> m_statusDefs = new Dictionary<string, StatusData>();
    private readonly Dictionary<string, DefenseRaidSummary> m_defenseRaidSummaries = new Dictionary<string, DefenseRaidSummary>();
    private readonly Dictionary<string, PVEAttackRaidSummary> m_attackRaidSummaries = new Dictionary<string, PVEAttackRaidSummary>();

    /// <summary>
    /// These sections are assigned from outside and copied wholesale by MergeWith; only
    /// Achievements, GuildAchievements and Store are required by HaveAllData.
    /// </summary>
    public AchievementsData Achievements { get; set; }
    public GuildAchievementsData GuildAchievements { get; set; }
    public BoostData Boosts { get; set; }
    public StoreData Store { get; set; }
    public GuildPerkData GuildPerks { get; set; }
    public ScheduledEventData ScheduledEvents { get; set; }
    public ScheduledTournamentData ScheduledTournaments { get; set; }
    public LeagueData League { get; set; }
    public Challenges Challenges { get; set; }
    public QuestData Quests { get; set; }

    // cached type lists without PVE and FTUE entries
    private readonly List<string> m_strippedCreatures = new List<string>();
    /// <summary>
    /// A cache counts as empty when it has no entries, so if every name in a list is PVE or FTUE it
    /// is rebuilt on each access; once filled, later edits to the source list are not reflected.
    /// </summary>
    private readonly List<string> m_strippedBuildings = new List<string>();
    private readonly List<string> m_strippedSpells = new List<string>();

    /// <summary>
    /// Each of these is true when every name in the list has a stored definition, so an empty list
    /// counts as complete.
    /// </summary>
    public bool HaveAllCreatures() { return this.HaveAllDefs(creatures, m_creatureDefs); }
    public bool HaveAllBuildings() { return this.HaveAllDefs(buildings, m_buildingDefs); }
    public bool HaveAllSpells() { return this.HaveAllDefs(spells, m_spellDefs); }
    public bool HaveAllStatuses() { return this.HaveAllDefs(statuses, m_statusDefs); }
    public bool HaveAllDefenseRaidSummaries() { return this.HaveAllDefs(defense_raids, m_defenseRaidSummaries); }
    public bool HaveAllAttackRaidSummaries() { return this.HaveAllDefs(attack_raids, m_attackRaidSummaries); }

    /// <summary>
    /// Short-circuits at the first missing piece; the other sections such as Boosts may still be
    /// null when this returns true.
    /// </summary>
    public bool HaveAllData()
    {
        return this.HaveAllCreatures()
               && this.HaveAllBuildings()
               && this.HaveAllSpells()
               && this.HaveAllStatuses()
               && this.HaveAllDefenseRaidSummaries()
               && this.HaveAllAttackRaidSummaries()
               && this.Achievements != null
               && this.GuildAchievements != null
               && this.Store != null;
    }

    /// <summary>
    /// Each definition is keyed by its own name field, so a later add with the same name replaces
    /// the earlier one.
    /// </summary>
    public void AddCreature(TieredCreatureData creature) { this.AddDef(creature, creature.unit_name, m_creatureDefs); }
    public void AddBuilding(TieredBuildingData building) { this.AddDef(building, building.building_name, m_buildingDefs); }
    public void AddSpell(TieredSpellData spell) { this.AddDef(spell, spell.spell_name, m_spellDefs); }
    public void AddStatus(StatusData status) { this.AddDef(status, status.status_name, m_statusDefs); }
    public void AddDefenseRaidSummary(DefenseRaidSummary raid) { this.AddDef(raid, raid.raid_name, m_defenseRaidSummaries); }
    public void AddAttackRaidSummary(PVEAttackRaidSummary raid) { this.AddDef(raid, raid.dungeon_name, m_attackRaidSummaries); }

    /// <summary>
    /// Each returns null for a name that has no definition.
    /// </summary>
    public TieredCreatureData GetTieredCreatureData(string name) { return this.GetDef(name, m_creatureDefs); }
    public TieredBuildingData GetTieredBuildingData(string name) { return this.GetDef(name, m_buildingDefs); }
    public TieredSpellData GetTieredSpellData(string name) { return this.GetDef(name, m_spellDefs); }
    public StatusData GetStatusData(string name) { return this.GetDef(name, m_statusDefs); }
    public DefenseRaidSummary GetDefenseRaidSummary(string name) { return this.GetDef(name, m_defenseRaidSummaries); }
    public PVEAttackRaidSummary GetAttackRaidSummary(string name) { return this.GetDef(name, m_attackRaidSummaries); }
    
    /// <summary>
    /// Section references are overwritten even when the incoming value is null, while definitions
    /// are merged: incoming ones win on a shared name and the ones only this instance has are kept.
    /// Name lists and balancing fields are not copied.
    /// </summary>
    public void MergeWith(CoreData mergeWith)
    {
        this.Achievements = mergeWith.Achievements;
        this.GuildAchievements = mergeWith.GuildAchievements;
        this.Boosts = mergeWith.Boosts;
        this.Store = mergeWith.Store;
        this.GuildPerks = mergeWith.GuildPerks;
        this.ScheduledEvents = mergeWith.ScheduledEvents;
        this.ScheduledTournaments = mergeWith.ScheduledTournaments;
        this.League = mergeWith.League;
        this.Challenges = mergeWith.Challenges;
        this.Quests = mergeWith.Quests;

        // tiered creature data
        foreach (KeyValuePair<string, TieredCreatureData> keyValuePair in mergeWith.m_creatureDefs)
            this.AddCreature(keyValuePair.Value);

        // tiered building data
        foreach (KeyValuePair<string, TieredBuildingData> keyValuePair in mergeWith.m_buildingDefs)
            this.AddBuilding(keyValuePair.Value);

        // tiered spell data
        foreach (KeyValuePair<string, TieredSpellData> keyValuePair in mergeWith.m_spellDefs)
            this.AddSpell(keyValuePair.Value);

        // status data
        foreach (KeyValuePair<string, StatusData> keyValuePair in mergeWith.m_statusDefs)
            this.AddStatus(keyValuePair.Value);

        // defense raid summaries
        foreach (KeyValuePair<string, DefenseRaidSummary> keyValuePair in mergeWith.m_defenseRaidSummaries)
            this.AddDefenseRaidSummary(keyValuePair.Value);

        // attack campaign summaries
        foreach (KeyValuePair<string, PVEAttackRaidSummary> keyValuePair in mergeWith.m_attackRaidSummaries)
            this.AddAttackRaidSummary(keyValuePair.Value);
    }

    #region Scheduled Events
    /// <summary>
    /// Null when no scheduled event data has been assigned.
    /// </summary>
    public ScheduledEventData.ScheduledEvent CurrentEvent
    {
        get { return this.ScheduledEvents != null ? this.ScheduledEvents.CurrentEvent : null; }
    }
    #endregion // Scheduled Events

    /// <summary>
    /// Zero when imp_gem_costs is null.
    /// </summary>
    public uint max_imps
    {
        get { return (uint)(this.imp_gem_costs != null ? this.imp_gem_costs.Length : 0); }
    }

    /// <summary>
    /// The per-mana part is truncated to a whole number and raised to at least 1 before the base is
    /// added. Example: base 5, rate 0.1, 3 mana gives 0.3, truncated to 0, raised to 1, so 6 gems.
    /// Zero mana returns 0 without charging the base.
    /// </summary>
    public uint GetRefillManaGemCost(uint manaToFill)
    {
        if (manaToFill == 0)
            return 0;

        uint manaCost = (uint)((float)manaToFill * this.refill_mana_gem_cost_per_mana);
        manaCost = System.Math.Max(1, manaCost);        // Force min of 1 gem.

        return this.refill_mana_gem_cost_base + manaCost;
    }

    /// <summary>
    /// numImps indexes the table directly; any count at or past the end costs 0.
    /// </summary>
    public uint GetImpGemCost(int numImps)
    {
        if (numImps < this.imp_gem_costs.Length)
            return this.imp_gem_costs[numImps];

        return 0;
    }

    /// <summary>
    /// A tutorial dig-time override, when present, replaces the table value for every tile type.
    /// The override is multiplied as a long before narrowing to uint. Tile types outside the five
    /// rock kinds return 0.
    /// </summary>
    public uint GetRockMineTimeMS(DungeonTileType tileType)
    {
        if (DkUtil.InAnyTutorial)
        {
            int seconds;
            if (MonoSingleton<TutorialController>.Instance.TryGetDigTimeOverride(out seconds))
                return (uint)(seconds * 1000L);
        }

        switch (tileType)
        {
            case DungeonTileType.DTT_SOFT_ROCK: return this.mine_time_soft_rock * 1000;
            case DungeonTileType.DTT_ALT_ROCK: return this.mine_time_alt_rock * 1000;
            case DungeonTileType.DTT_HARD_ROCK: return this.mine_time_hard_rock * 1000;
            case DungeonTileType.DTT_GOLDEN_OLDIE: return this.mine_time_golden_oldie * 1000;
            case DungeonTileType.DTT_PUNK_ROCK: return this.mine_time_punk_rock * 1000;
            default: return 0;
        }
    }

    /// <summary>
    /// Unlike mine time, rock health ignores tutorial overrides; any other tile type returns 0.
    /// </summary>
    public uint GetRockHealth(DungeonTileType tileType)
    {
        switch (tileType)
        {
            case DungeonTileType.DTT_SOFT_ROCK: return this.health_soft_rock;
            case DungeonTileType.DTT_ALT_ROCK: return this.health_alt_rock;
            case DungeonTileType.DTT_HARD_ROCK: return this.health_hard_rock;
            case DungeonTileType.DTT_GOLDEN_OLDIE: return this.health_golden_oldie_rock;
            case DungeonTileType.DTT_PUNK_ROCK: return this.health_punk_rock;
            default: return 0;
        }
    }

    /// <summary>
    /// Same indexing as GetImpGemCost, with 0 past the end; imp_slap_durations_m must be set.
    /// </summary>
    public uint GetImpSlapDurationM(int numImps)
    {
        if (numImps < this.imp_slap_durations_m.Length)
            return this.imp_slap_durations_m[numImps];

        return 0;
    }

    /// <summary>
    /// List.Find returns null when no boost has the id; Boosts must already be assigned.
    /// </summary>
    public Boost GetBoost(uint id)
    {
        return this.Boosts.boosts.Find((b) => { return b.id == id; });
    }

    /// <summary>
    /// Slot 0 is picked for any time below the threshold at index 1, and the last slot for anything
    /// past the final threshold. The gems are the hourly rate times the time left, integer-divided
    /// by an hour, plus the flat add, with a floor of 1. Example: thresholds [0, 60, 1440], rates
    /// [10, 8, 5], adds [1, 2, 3], 90 minutes left: 5,399,999 ms lands in slot 1, and 8 × 5,399,999
    /// / 3,600,000 = 11, plus 2 gives 13.
    /// </summary>
    public uint GetRushGems(long timeLeftMS)
    {
        // Taking off 1 ms makes a time sitting exactly on a minute threshold fall into the lower
        // slot, and an exact whole number of hours divide down by one.
        if (timeLeftMS > 0)
            timeLeftMS -= 1; // fixed weird floating point issue.
        // find the right slot
        int i = 1;
        for (; i < this.rush_gems_at_m.Length; ++i)
        {
            if (timeLeftMS < this.rush_gems_at_m[i] * 60 * 1000)
                break;
        }
        // The loop stops one past the slot whose threshold the time has reached, so stepping back
        // gives that slot; a threshold table of length 0 or 1 ends at slot 0.
        i -= 1;

        // if we have a valid slot, use it to calculate the required gems
        if (i < this.rush_gems_h_multiply.Length && 
            i < this.rush_gems_add.Length)
        {
            // The rate is multiplied in 64 bits so long timers do not wrap before the division.
            ulong total = this.rush_gems_h_multiply[i] * (ulong)timeLeftMS;
            total = total / (60*60*1000);
            total += this.rush_gems_add[i];
            return System.Math.Max((uint)total, 1u);
        }
        return 0;
    }

    /// <summary>
    /// Slot selection matches GetRushGems, but on a resource amount. Example: thresholds [0, 1000,
    /// 10000], divisors [10, 20, 40], adds [1, 5, 20] and 5000 resources select slot 1, so 5000 /
    /// 20 + 5 = 255. A zero divisor or a slot missing from either table returns 0.
    /// </summary>
    public uint GetResourceCost(uint resources)
    {
        // find the right slot
        int i = 1;
        for (; i < this.purchase_resources_at.Length; ++i)
        {
            if (resources < this.purchase_resources_at[i])
                break;
        }
        i -= 1;

        // if we have a valid slot, use it to calculate the required gems
        if (i < this.purchase_resources_divide.Length && 
            i < this.purchase_resources_add.Length && 
            this.purchase_resources_divide[i] != 0)
        {
            return resources / this.purchase_resources_divide[i] + this.purchase_resources_add[i];
       }
        return 0;
    }

    ////////////////////////////////////////////XP

    public uint CalculateLevel(uint experience)
    {
        // Climbs from level 1 while the experience reaches the next level's threshold. Example:
        // thresholds [0, 100, 250] and 120 experience reach level 2 (needs 100), stop at level 3
        // (needs 250), so the result is 2. A level past the table needs uint.MaxValue, which ends
        // the climb.
        uint result = 1;
        while (experience >= GetRequiredExperience(result + 1))
            result++;

        return result;
    }

    public uint GetRequiredExperience(uint level)
    {
        // Level 0 maps to index -1 and needs no experience; level 1 reads the first entry.
        int index = ((int)level) - 1;
        if (index < 0)
            return 0;

        // A missing table or a level past its end yields uint.MaxValue, so that level counts as
        // unreachable.
        if (this.level_thresholds == null || index >= this.level_thresholds.Length)
            return uint.MaxValue;

        return this.level_thresholds[index];
    }

    /////////////////////////////////////////////////////////////////

    ///////////////////////////////////////////////////////////////
    ////////// Static and Tiered Data Combination crap/////////////
    public CreatureData GetCreatureData(string name, int tier)
    {
        // Null when the name is unknown; otherwise the tier lookup is left to the tiered
        // definition, which for creatures falls back to the last tier.
        TieredCreatureData tiered = this.GetTieredCreatureData(name);
        return (tiered != null) ? tiered.GetTier(tier) : null;
    }

    public BuildingData GetBuildingData(string name, int tier)
    {
        TieredBuildingData tiered = this.GetTieredBuildingData(name);
        return (tiered != null) ? tiered.GetTier(tier) : null;
    }

    /// <summary>
    /// Tier defaults to 0, the first spell tier.
    /// </summary>
    public SpellData GetSpellData(string name, int tier = 0)
    {
        TieredSpellData tiered = this.GetTieredSpellData(name);
        return (tiered != null) ? tiered.GetTier(tier) : null;
    }

    /// <summary>
    /// The returned list is the cache itself, so changes a caller makes to it persist for later
    /// readers.
    /// </summary>
    public List<string> CreatureTypes
    {
        get
        {
            if (m_strippedCreatures.Count == 0)
                this.PopulateStrippedTypes(creatures, m_strippedCreatures);
            return m_strippedCreatures;
        }
    }

    public List<string> BuildingTypes
    {
        get
        {
            if (m_strippedBuildings.Count == 0)
                this.PopulateStrippedTypes(buildings, m_strippedBuildings);
            return m_strippedBuildings;
        }
    }

    public List<string> SpellTypes
    {
        get
        {
            if (m_strippedSpells.Count == 0)
                this.PopulateStrippedTypes(spells, m_strippedSpells);
            return m_strippedSpells;
        }
    }

    #region Helpers
    /// <summary>
    /// A stored null counts the same as a missing key, though AddDef never stores null.
    /// </summary>
    private bool HaveAllDefs<T>(List<string> keys, Dictionary<string, T> defs) where T : class
    {
        foreach (string key in keys)
        {
            T def = null;
            defs.TryGetValue(key, out def);

            if (def == null)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Null definitions are skipped; removing first lets Add replace an existing key instead of
    /// throwing on a duplicate.
    /// </summary>
    private void AddDef<T>(T def, string key, Dictionary<string, T> defs) where T : class
    {
        if (def != null)
        {
            if (defs.ContainsKey(key))
            {
                defs.Remove(key);
            }

            defs.Add(key, def);
        }
    }

    private T GetDef<T>(string key, Dictionary<string, T> defs) where T : class
    {
        T result = null;
        if (defs.TryGetValue(key, out result))
            return result;

        return null;
    }

    /// <summary>
    /// Clearing first keeps a rebuild from duplicating entries; names keep their source order.
    /// </summary>
    private void PopulateStrippedTypes(List<string> types, List<string> strippedTypes)
    {
        strippedTypes.Clear();

        foreach (string type in types)
        {
            if (DkUtil.IsPVEOrFTUEType(type))
                continue;

            strippedTypes.Add(type);
        }
    }
    #endregion
}
