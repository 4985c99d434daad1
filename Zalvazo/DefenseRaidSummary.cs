/// <summary>
/// The game's record of a PvE defense raid: what surviving it pays. Made from the protocol summary
/// of the full data set, or from a tutorial defense raid.
/// </summary>
public class DefenseRaidSummary
{
    public string raid_name;
    public uint total_gold_reward;
    public uint total_stone_reward;
    public uint total_gem_reward;
    public uint total_dreadstone_reward;

    public DefenseRaidSummary(string raidName, uint gold, uint stone)
    {
        raid_name = raidName;
        total_gold_reward = gold;
        total_stone_reward = stone;
    }

    public DefenseRaidSummary(dkprotocol.PVEDefenseRaidSummary summary)
        : this(summary.raid_name, summary.gold, summary.stone)
    {
        total_gem_reward = summary.gem;
        total_dreadstone_reward = summary.dreadstone;
    }
}
