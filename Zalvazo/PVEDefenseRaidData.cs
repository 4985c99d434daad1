/*
 * A PvE defense raid as the server (or a tutorial bundle) sends it in JSON: its name, its reward
 * and its waves of attackers. IsScheduleRaid marks the daily exclusive raid, and NumWavesCompleted
 * counts the waves the player has beaten; neither comes from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class PVEDefenseRaidData
{
    public class Wave
    {
        /// <summary>Seconds after the raid starts that this wave comes in.</summary>
        public float delay_s;
        public List<ArmyData.ArmyCreature> creatures = new List<ArmyData.ArmyCreature>();
    }

    public string raid_name;
    public RewardData reward = new RewardData();
    public List<Wave> waves = new List<Wave>();

    [JsonIgnore]
    public bool IsScheduleRaid { get; set; }

    [JsonIgnore]
    public uint NumWavesCompleted { get; set; }

    /// <summary>
    /// What the raid pays in the resource; 0 for a resource it does not pay.
    /// </summary>
    public uint GetTotalResourceReward(DungeonCubeResourceType resource)
    {
        if (reward == null)
        {
            return 0;
        }
        switch (resource)
        {
            case DungeonCubeResourceType.DCRT_GOLD:
                return reward.gold;
            case DungeonCubeResourceType.DCRT_STONE:
                return reward.stone;
            case DungeonCubeResourceType.DCRT_GEMS:
                return reward.gems;
            default:
                return 0;
        }
    }
}
