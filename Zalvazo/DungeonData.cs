using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The saved dungeon of a player, as the server sends it inside the player JSON ("dungeons"):
/// its size, the rock type of every tile (rocks[x][y]), the digs in progress and the buildings.
/// DungeonLayout is built from it; the Building records are shared with the layout's Building
/// objects, so changes made through those land here too.
/// </summary>
public class DungeonData
{
    /// <summary>
    /// One placed building. A negative tier means its first construction has not finished yet;
    /// build_start_time is non-zero while a construction or upgrade runs.
    /// </summary>
    public class Building
    {
        public string type;
        public int tier;
        public IntVector2 position;
        public long build_start_time;
        public uint build_acceleration_ms;
        public long time_of_last_harvest;
        public int num_bolstering_imps;
        public uint pvp_damage_percent;
        public bool consumed;
    }

    /// <summary>
    /// A tile the imps are digging out.
    /// </summary>
    public class DigTag : IAcceleratedData
    {
        public IntVector2 position;
        public long time_started_digging;
        public uint dig_acceleration_ms;

        [JsonIgnore]
        public uint AcceleratedMS
        {
            get { return dig_acceleration_ms; }
        }
    }

    public int size_x;
    public int size_y;
    public DungeonTileType[,] rocks;
    public List<DigTag> dig_tags = new List<DigTag>();
    public List<Building> buildings = new List<Building>();

    /// <summary>
    /// The population the dungeon holds: the sum of pop_cap over its finished buildings' tiers.
    /// </summary>
    [JsonIgnore]
    public uint PopCap
    {
        get
        {
            uint cap = 0;
            foreach (BuildingData data in FinishedTierData())
            {
                cap += data.pop_cap;
            }
            return cap;
        }
    }

    /// <summary>
    /// The guild troops the dungeon holds: the sum of guild_pop_cap over its finished buildings.
    /// </summary>
    [JsonIgnore]
    public uint GuildPopCap
    {
        get
        {
            uint cap = 0;
            foreach (BuildingData data in FinishedTierData())
            {
                cap += data.guild_pop_cap;
            }
            return cap;
        }
    }

    /// <summary>
    /// The largest population any dungeon can reach: every building type's last tier pop_cap
    /// times the most buildings of that type a dungeon may have.
    /// </summary>
    public static uint MaxPossiblePopCap
    {
        get
        {
            uint cap = 0;
            foreach (string type in GameManager.CoreData.BuildingTypes)
            {
                TieredBuildingData tiered = GameManager.CoreData.GetTieredBuildingData(type);
                if (tiered == null || tiered.tiers.Count == 0)
                {
                    continue;
                }
                BuildingData lastTier = tiered.GetTier(tiered.tiers.Count - 1);
                if (lastTier != null && lastTier.pop_cap > 0)
                {
                    cap += lastTier.pop_cap * DkUtil.GetMaxBuildingCap(type);
                }
            }
            return cap;
        }
    }

    private IEnumerable<BuildingData> FinishedTierData()
    {
        foreach (Building building in buildings)
        {
            if (building == null || building.tier < 0)
            {
                continue;
            }
            BuildingData data = GameManager.CoreData.GetBuildingData(building.type, building.tier);
            if (data != null)
            {
                yield return data;
            }
        }
    }

    public Building GetDungeonHeart()
    {
        return GetBuildingByType("dungeon_heart");
    }

    public Building GetBuildingByType(string type)
    {
        return buildings.Find(b => b != null && b.type == type);
    }

    public List<Building> GetBuildingsByType(string type)
    {
        return buildings.FindAll(b => b != null && b.type == type);
    }

    /// <summary>
    /// Counts every building of the type, those still under construction included.
    /// </summary>
    public int GetBuildingCount(string type)
    {
        return GetBuildingsByType(type).Count;
    }

    /// <summary>
    /// True once a building of the type has finished its first construction.
    /// </summary>
    public bool HasCompletedBuildingOfType(string type)
    {
        return buildings.Exists(b => b != null && b.type == type && b.tier >= 0);
    }

    /// <summary>
    /// The highest tier among the buildings of the type; -1 when there is none.
    /// </summary>
    public int GetHighestBuildingTier(string type)
    {
        int highest = -1;
        foreach (Building building in GetBuildingsByType(type))
        {
            if (building.tier > highest)
            {
                highest = building.tier;
            }
        }
        return highest;
    }

    /// <summary>
    /// How many buildings of the type the dungeon may have: the sum of what its finished
    /// buildings' tiers grant to that type.
    /// </summary>
    public uint GetBuildingCap(string type)
    {
        uint cap = 0;
        foreach (BuildingData data in FinishedTierData())
        {
            cap += data.ContributingCapacityTo(type);
        }
        return cap;
    }

    public void AddBuilding(Building building)
    {
        if (!buildings.Contains(building))
        {
            buildings.Add(building);
        }
    }

    public void RemoveBuilding(Building building)
    {
        buildings.Remove(building);
    }

    /// <summary>
    /// Stores the upgraded record in place of the one held for it: the same record, or else the
    /// building of the same type at the same tile.
    /// </summary>
    public void UpgradeBuilding(Building building)
    {
        int index = buildings.IndexOf(building);
        if (index < 0)
        {
            index = buildings.FindIndex(b => b != null && b.type == building.type && b.position == building.position);
        }
        if (index >= 0)
        {
            buildings[index] = building;
        }
    }
}
