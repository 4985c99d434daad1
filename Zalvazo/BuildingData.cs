using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Each BuildingData object represents a tier of a building, but not the full building.
/// The TieredBuildingData encapsulates all the tiers of a specific building.
/// </summary>
public class BuildingData
{
    public int display_tier = -1;                                           // the tier offset displayed to the player, hiding the actual xml tiers
    public int hit_points;								                    // How much damage can this building sustain before it collapses?  
    public uint power_rating;                                               // How much of an impact on dungeon rating does this building have?  
    public uint build_time_m;			            			            // how long does it take to build this tier of the building  
    public uint gold_cost;				            			            // cost (in gold) to build this tier of the building  
    public uint stone_cost;                                                 // cost (in stone) to build this tier of the building
    public uint gold_rearm_cost;                                            // cost (in gold) to rearm this building
    public uint combat_points_cost;                                         // cost (in battle points) to buidl this tier of the building
    public uint gem_cost;                                                   // cost (in gems) to build this tier of the building
    public uint dreadstone_cost;                                                    // cost (in dreadstones) to build this tier of the building
    public uint evil_granted;                                               // how much evil does this tier of the building grant?
    public uint pop_cap;                                                    // added to the currently available pool, increases the max population
    public uint guild_pop_cap ;                                             // added to the currently available guild pool, increases the max guild population
    public uint gold_storage;											    // added to the currently available pool, increases the max gold
    public uint stone_storage;                                              // added to the currently available stone, increases the max stone
    public uint mana_storage;                                               // added to the currently available pool, increases the max mana 
    public string defender;												    // what enemy spawns when this tier is built (default defender for tier, if any)
    public uint defender_active_quantity;                                   // how many defenders spawn initially in a room.
    public uint defender_respawn_timer;                                     // how long after death before a defender spawn re-respawns in this room, if at all.
    public uint defender_max_spawns;                                        // how many defenders can be built in this room
    public int defender_level = -1;                                         // what level is each of the configured defenders in this room.
    public uint lootable_resources_percent;             					// what percentage of resources are lootable from this structure
    public uint lootable_resources_cap;                                 	// What is the cap a raider can steal from this structure
    public bool show_upgrade;                                               // does the upgrade button show for this tier?
    public uint imp_bolster_gold_cost;                                      // cost (in gold) to add an imp to the bolster list.
    public Dictionary<string, string> ui_data;								// a general purpose dictionary of key values for various UI, generally this will come from an XML 
    public Dictionary<string, string> unlock_ui_data;                       // Settings to show when an object has not been unlocked.
    public List<BuildingCap> building_caps = new List<BuildingCap>();
    [Newtonsoft.Json.JsonProperty(ItemConverterType = typeof(BehaviorBaseConverter))]
    public List<IBehaviorHack> behaviors = new List<IBehaviorHack>();       // Each behavior is responsible for tracking its state over time for its internal usage.
    public RequirementsData requirements = new RequirementsData();			// For each requirement in this list, if any of the requirement is not met, the building operates in a defunct mode.
    public List<DamageModifierData> damage_modifiers = new List<DamageModifierData>();  // the general purpose list of damage modifiers


    /// <summary>
    /// Capacity this tier grants to the named building type.
    /// </summary>
    public class BuildingCap
    {
        public string building_type;
        public uint building_cap;
    }


    /// <summary>
    /// Returns the power of an attack, if the building has an attack.
    /// </summary>
    public uint GetAttackPower()
    {
        // Highest damage among Trap behaviours only; other sensors count as 0.
        var damage = 0;
        foreach (var behavior in behaviors)
        {
            var trap = behavior as Trap;
            if (trap != null)
            {
                damage = Math.Max(trap.damage, damage);
            }
        }
        // A negative trap damage stays at the starting 0, so the cast cannot wrap.
        return (uint)damage;
    }

    /// <summary>
    /// Returns whether or not this building has some attack capability.
    /// </summary>
    /// <returns>True if this building has an attack, false otherwise.</returns>
    public bool HasAttack()
    {
        foreach (var behavior in behaviors)
        {
            // Any Sensor counts, even one that is not a Trap and does no damage.
            if (behavior is Sensor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the largest sensor radius of the building's sensors, 0 if it has none.
    /// </summary>
    public int GetSensorRadius()
    {
        var sensorRadius = 0;
        foreach (var behavior in behaviors)
        {
            if (behavior is Sensor)
            {
                sensorRadius = Mathf.Max(sensorRadius, (behavior as Sensor).sensor_radius);
            }
        }
        return sensorRadius;
    }

    /// <summary>
    /// Returns only the first sensor's mode; null when there is none.
    /// </summary>
    public SensorMode? GetSensorMode()
    {
        foreach (var behavior in behaviors)
        {
            if (behavior is Sensor)
            {
                return (SensorMode)((behavior as Sensor).sensor_mode);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a bool indicating whether this tier of this building is in the correct state to have an impact on the dungeon heart.  
    /// You can never reduce a building tier through upgrade - you must destroy one first, though - so this issue can simply be handled
    /// by removing the old value from the computed total and then adding this new value.  When a player tries to affect a dungeon heart
    /// that is off limits (will drop them to another League) the building placing/upgrading logic realizes it doesn't meet the dungeon heart
    /// requirements and ceases operation in cleaning up the game state.
    /// </summary>
    /// <returns></returns>
    public bool MeetsDungeonHeartRequirements()
    {
        foreach (var requirement in requirements.requirements)
        {
            // Only these two keys are checked; all other requirements are ignored here.
            if ((requirement.key == "dungeon_heart_built" || requirement.key == "dungeon_heart_tier") && !requirement.MeetsRequirement(GameManager.CurrentPlayer))
            {
                return false;
            }
        }
        return true;
    }

    public uint ContributingCapacityTo(string inquiringBuilding)
    {
        var contributingCapacity = 0u;
        // First matching cap wins; missing types contribute 0.
        var cap = this.building_caps.Find(buildingCap => buildingCap.building_type == inquiringBuilding);
        if (cap != null)
        {
            contributingCapacity = cap.building_cap;
        }

        return contributingCapacity;
    }

    /// <summary>
    /// Returns a Currency object representing the actual cost to construct this building.
    /// </summary>
    public Currency GetCost()
    {
        // Only the first non-zero cost is returned in this fixed order, so a tier costing both
        // gold and stone reports gold alone.
        if (this.gold_cost > 0)
        {
            return new Currency(this.gold_cost, ResourceMeter.Resource.Gold);
        }
        else if (this.stone_cost > 0)
        {
            return new Currency(this.stone_cost, ResourceMeter.Resource.Stone);
        }
        else if (this.gem_cost > 0)
        {
            return new Currency(this.gem_cost, ResourceMeter.Resource.Gems);
        }
        else if (this.combat_points_cost > 0)
        {
            return new Currency(this.combat_points_cost, ResourceMeter.Resource.Battle);
        }
        else if (this.dreadstone_cost > 0)
        {
            return new Currency(this.dreadstone_cost, ResourceMeter.Resource.Dreadstones);
        }
        else
        {
            // Empty Currency when every cost is zero.
            return new Currency();
        }
    }
}
