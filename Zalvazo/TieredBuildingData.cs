using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines a building that has several tiers, each tier is upgraded to from the lower tier,
/// generally by spending some resources.
/// 
/// Various getters are used to provide access to details of
/// specific building tiers that may need to be read into the system
/// </summary>
public class TieredBuildingData
{
    public string building_name;					// name of this building type (all teirs of the building have this name) 
    public int size_x;	                            // all tiers of a building type must be the same size
    public int size_y;
    public int floor_type;
    public bool is_attackable;
    public bool is_bombable;
    public bool is_burrowable;
    public bool is_disableable;
    public bool is_hidden;
    public bool is_spawn_location;
    public bool is_claimable;
    public bool is_immobile;
    public bool is_consumable;
    public bool ignore_health_boosts;
    public bool ignore_for_scoring;
    public bool blocks_los;
    public StoreLayout store_layout;
    public bool is_swappable = true;							// if false, this tiered building does not allow any swaps in or out from rank up/storage
    public bool requires_imp_to_build = true;                   // Building will use imp;
    public bool requires_imp_to_upgrade = true;                 // Upgrading building will use imp;
    public int pathing_weight = 1;
    public int defender_retarget_max_distance = 20;				// this is a maximum search distance, at which point the defender will not retarget but will remain in its combat state.
    public Dictionary<string, string> ui_data;						// a general purpose dictionary of key values for various UI, generally this will come from an XML 
    public Dictionary<string, string> unlock_ui_data;               // Settings to show when an object has not been unlocked.
    public Dictionary<string, CameraShakeData> camera_shakes;		// a general purpose dictionary of key values for game camera shakes 
    public BolsterType primary_imp_bolster_type;                    // type of bolster to apply to imp given to this building
    public BolsterType secondary_imp_bolster_type;                  // another form of bolster for Library
    public List<int> primary_imp_bolster_percents = new List<int>();     // bolster application percentages per Imp
    public List<int> secondary_imp_bolster_percents = new List<int>();   // another set of application percentages for the secondary bolster.
    public List<DungeonCubeResourceType> resources_to_steal = new List<DungeonCubeResourceType>();
    public List<BuildingData> tiers = new List<BuildingData>();			// The array of tiered data, ordered so that lower cost tiers are earlier in the list (lower index), higher costs as the list goes on.

    /// <summary>
    /// Returns the building information for a specific tier.  Tiers are 0 indexed.
    /// </summary>
    /// <param name="tier">0 indexed tier</param>
    /// <returns></returns>
    public BuildingData GetTier(int tier)
    {
        // Negative tiers clamp to 0; tiers past the end return null.
        tier = Mathf.Max(0, tier);

        if (tier < tiers.Count)
        {
            return tiers[tier];
        }

        return null;
    }

    /// <summary>
    /// Returns true unless this building is a trap or a door.
    /// </summary>
    /// <returns></returns>
    public bool CancelsBuildMode()
    {
        return !Building.IsTrapOrDoorByName(this.building_name);
    }

    /// <summary>
    /// Substring match on the name, so any building whose name contains trap_fill counts.
    /// </summary>
    public bool UnlimitedCapacity { get { return this.building_name.Contains("trap_fill"); } }
    /// <summary>
    /// -1 when no tiers are defined.
    /// </summary>
    public int MaxTier { get { return this.tiers.Count - 1; } }

    /// <summary>
    /// Is this building obstructing the flow of combating creatures?
    /// </summary>
    public bool IsObstruction { get { return this.is_attackable && this.floor_type == 1; } }

    /// <summary>
    /// Returns the first higher tier whose capacity for inquiringBuilding beats fromTier's, or -1
    /// if none does.
    /// </summary>
    public int NextTierToIncreaseCapacityOf(string inquiringBuilding, int fromTier)
    {
        // Throws if fromTier is beyond the last tier, since GetTier then returns null.
        uint capForThisBuilding = this.GetTier(fromTier).ContributingCapacityTo(inquiringBuilding);
        while (++fromTier < this.tiers.Count)
        {
            BuildingData tier = this.GetTier(fromTier);
            uint capAtIndex = tier.ContributingCapacityTo(inquiringBuilding);
            // Strictly greater, so tiers with equal capacity are skipped.
            if (capAtIndex > capForThisBuilding)
            {
                return fromTier;
            }
        }

        return -1;
    }
}
