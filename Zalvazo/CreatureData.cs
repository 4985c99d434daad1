/*
 * TieredCreatureData holds settings shared by one creature type plus its list of per-tier
 * CreatureData, and CoreData stores it under unit_name. CreatureData holds one tier's stats and
 * costs, and its helpers convert minute fields to milliseconds and reduce several cost fields to a
 * single Currency. CreatureDataOverride pushes a list of tiered definitions into CoreData,
 * replacing any same-named ones. DamageModifierData pairs a damage type with a scale for use in a
 * tier's modifier list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class TieredCreatureData
{
    public string unit_name;
    public uint summon_time_s;
    public uint pop_cost;
    public uint summon_limit;
    public bool cant_be_converted = false;
    public uint convert_on_death_time = 0;
    public bool doesnt_drop_tombstone = false;
    public bool lifesteal_immune = false;
    public bool flying = false;
    public bool immortal = false;
    public string home_building;
    public List<TutorialSequenceID> deploy_tutorial_sequences = new List<TutorialSequenceID>();
    public StoreLayout store_layout = null;
    public int unit_scale = 1;
    public bool ignore_buildings = false;
    public List<string> ignore = new List<string>();
    public List<string> threats = new List<string>();
    public Dictionary<string, int> priority_targets = new Dictionary<string, int>();
    public Dictionary<string, int> secondary_priority_targets = new Dictionary<string, int>();
    public Dictionary<string, CameraShakeData> camera_shakes = null;
    public Dictionary<string, string> ui_data = null;
    public Dictionary<string, string> unlock_ui_data = null;
    /// <summary>
    /// The list index is the tier number; GetTier needs at least one entry, and MaxTier is -1 when
    /// the list is empty.
    /// </summary>
    public List<CreatureData> tiers = new List<CreatureData>();

    #region Tiered Lookup
    /// <summary>
    /// Tiers past the end fall back to the last one, so with 3 tiers a request for tier 5 returns
    /// tiers[2]; callers should pass a non-negative tier.
    /// </summary>
    public CreatureData GetTier(int tier)
    {
        if (tier < this.tiers.Count)
            return this.tiers[tier];
        return this.tiers[this.tiers.Count - 1];
    }
    /// <summary>
    /// Pins a tier into 0..Count-1; with 3 tiers, -2 gives 0, 7 gives 2 and 1 stays 1.
    /// </summary>
    public uint ClampTier(int tier)
    {
        if (tier < 0)
            return 0;
        if (tier >= this.tiers.Count)
            return (uint)(this.tiers.Count - 1);
        return (uint)tier;
    }
    /// <summary>
    /// The multiplication happens in uint before widening to long.
    /// </summary>
    public long SummonTimeMS
    {
        get { return this.summon_time_s * 1000; }
    }
    public int MaxTier
    {
        get { return this.tiers.Count - 1; }
    }
    #endregion
}

public class CreatureData
{
    public int display_status;
    public int display_tier = -1;
    public float display_scale = 1.0f;
    public float display_scale_x = 1.0f;
    public float display_scale_y = 1.0f;
    public float display_scale_z = 1.0f;

    public int base_health;
    public uint power_rating;
    public int base_move_speed;
    public int base_attack;
    public int base_cooldown;

    /// <summary>
    /// GetCost and HasCost treat these as alternatives; GetCost uses only the first non-zero one,
    /// in the order gold, stone, gems, combat points, dreadstone.
    /// </summary>
    public uint gold_cost, stone_cost, combat_points_cost, gem_cost, dreadstone_cost = 0;
    public uint train_gold_cost = 0;
    public uint train_stone_cost = 0;
    public uint train_combat_points_cost = 0;
    public uint train_gem_cost = 0;
    public uint train_dreadstone_cost = 0;
    public uint train_time_m = 0;
    public uint knock_down_time_m;
    public uint train_required_home_tier = 0;

    public int wander_distance;
    public uint burrow_damage;
    public uint burrow_cooldown_ms;

    public Dictionary<string, int> breeding_costs;

    public List<DamageModifierData> damage_modifiers = new List<DamageModifierData>();

    public Dictionary<string, string> ui_data = null;
    public Dictionary<string, string> unlock_ui_data = null;

    /// <summary>
    /// Each list item is read through BehaviorBaseConverter rather than the default deserializer.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(ItemConverterType = typeof(BehaviorBaseConverter))]
    public List<IBehaviorHack> behaviors = new List<IBehaviorHack>();

    public RequirementsData requirements = new RequirementsData();

    /// <summary>
    /// Multiplying by a long constant widens first, so 90 minutes becomes 5,400,000 ms without uint
    /// wrap.
    /// </summary>
    public long TrainTimeMS
    {
        get { return train_time_m * 60000L; }
    }

    /// <summary>
    /// Derives the time by starting a throwaway timer with the base duration and the current
    /// player's training speed, then reading its duration; GameManager.CurrentPlayer must be set.
    /// </summary>
    public long TrainTimeForCurrentPlayerMS
    {
        get {
            AdjustableTimer trainTimer = new AdjustableTimer();
            trainTimer.Start(TrainTimeMS, GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.Training));
            return trainTimer.DurationMS;
        }
    }

    /// <summary>
    /// Takes the largest base_attack among attack behaviors not hidden from the UI, or 0 if there
    /// are none; the tier's own base_attack field plays no part here.
    /// </summary>
    public uint GetAttackPower()
    {
        uint atkPower = 0;
        foreach (IBehaviorHack behavior in this.behaviors)
        {
            AttackBehavior attackBehavior = behavior as AttackBehavior;
            if (attackBehavior != null && attackBehavior.ignore_ui == false)
            {
                atkPower = System.Math.Max(attackBehavior.base_attack, atkPower);
            }
        }
        return atkPower;
    }

    public bool HasCost()
    {
        return this.gold_cost > 0 || this.gem_cost > 0 || this.stone_cost > 0 || this.combat_points_cost > 0 || this.dreadstone_cost != 0;
    }

    /// <summary>
    /// Example: gold 100 and stone 50 return 100 gold and ignore the stone; no cost at all returns
    /// a default Currency.
    /// </summary>
    public Currency GetCost()
    {
        if (this.gold_cost > 0)
            return new Currency(this.gold_cost, ResourceMeter.Resource.Gold);
        if (this.stone_cost > 0)
            return new Currency(this.stone_cost, ResourceMeter.Resource.Stone);
        if (this.gem_cost > 0)
            return new Currency(this.gem_cost, ResourceMeter.Resource.Gems);
        if (this.combat_points_cost > 0)
            return new Currency(this.combat_points_cost, ResourceMeter.Resource.Battle);
        if (this.dreadstone_cost > 0)
            return new Currency(this.dreadstone_cost, ResourceMeter.Resource.Dreadstones);

        return new Currency();
    }

    /// <summary>
    /// Same priority as GetCost, but with no training cost the result is amount 0 with
    /// Resource.None.
    /// </summary>
    public Currency GetTrainCost()
    {
        Currency cost = new Currency();

        ResourceMeter.Resource r = ResourceMeter.Resource.None;
        uint amount = 0;
        if (this.train_gold_cost > 0)
        {
            amount = this.train_gold_cost;
            r = ResourceMeter.Resource.Gold;
        }
        else if (this.train_stone_cost > 0)
        {
            amount = this.train_stone_cost;
            r = ResourceMeter.Resource.Stone;
        }
        else if (this.train_gem_cost > 0)
        {
            amount = this.train_gem_cost;
            r = ResourceMeter.Resource.Gems;
        }
        else if (this.train_combat_points_cost > 0)
        {
            amount = this.train_combat_points_cost;
            r = ResourceMeter.Resource.Battle;
        }
        else if (this.train_dreadstone_cost > 0)
        {
            amount = this.train_dreadstone_cost;
            r = ResourceMeter.Resource.Dreadstones;
        }

        cost.amount = amount;
        cost.currencyType = r;

        return cost;
    }
}

public class CreatureDataOverride
{
    public List<TieredCreatureData> creatures;

    /// <summary>
    /// Each override goes through AddCreature, so it replaces the stored definition with the same
    /// unit_name or adds a new one; creatures must not be null.
    /// </summary>
    public void UpdateCreatureDataFromOverrides(CoreData data)
    {
        foreach (TieredCreatureData c in creatures)
        {
            data.AddCreature(c);
        }
    }
}

public class DamageModifierData
{
    public int damage_type;
    public float damage_scale;
}
