/// <summary>
/// The game's record of a PvE attack raid: the dungeon raided, the gold and stone it holds as
/// loot, and the immortal it guards (null when none). Made from the protocol summary of the full
/// data set, or from a tutorial dungeon.
/// </summary>
public class PVEAttackRaidSummary
{
    public string dungeon_name;
    public uint gold_reward;
    public uint stone_reward;
    public string immortal_type;

    public PVEAttackRaidSummary(string dungeonName, uint gold, uint stone, string immortalType)
    {
        dungeon_name = dungeonName;
        gold_reward = gold;
        stone_reward = stone;
        immortal_type = immortalType;
    }

    public PVEAttackRaidSummary(dkprotocol.PVEAttackRaidSummary summary)
        : this(summary.dungeon_name, summary.gold, summary.stone, summary.immortal_type)
    {
    }
}
