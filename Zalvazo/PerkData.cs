using System.Collections.Generic;

/// <summary>
/// One guild perk from the guild perk data (JSON): its id and name, the perk types it boosts and,
/// per perk level, the bonus percentage (param1).
/// </summary>
public class PerkData
{
    public int id;
    public string name;
    public List<PerkType> types = new List<PerkType>();
    public List<uint> param1 = new List<uint>();

    public bool HasType(PerkType type)
    {
        return types != null && types.Contains(type);
    }

    /// <summary>
    /// The bonus at a zero-based perk level; a level outside the list gives 0.
    /// </summary>
    public uint GetParam1(int level)
    {
        if (param1 == null || level < 0 || level >= param1.Count)
        {
            return 0;
        }

        return param1[level];
    }
}
