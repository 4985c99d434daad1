/// <summary>
/// One raid of a PvE campaign or of the tutorial raid progression: which raid it is (the name of its
/// attack or defense raid summary) and whether the player attacks or defends.
/// </summary>
public class PVERaid
{
    public string raid_name;
    public RaidType type;
}
