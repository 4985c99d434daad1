using System;

/// <summary>
/// Store selected raid data for later sending to server when EXPLORE button is clicked
/// </summary>
public class SelectedRaid {
    /// <summary>
    /// A null type defaults to RAID_ATTACK.
    /// </summary>
    public SelectedRaid(string name, RaidType? type, RaidMode mode, UInt64 revengeID = 0) {
        m_name = name;
        m_type = type.HasValue ? type.Value : RaidType.RAID_ATTACK;
        m_mode = mode;
        m_revengeID = revengeID;
    }
    public string m_name;
    public RaidType m_type;
    public RaidMode m_mode;
    public UInt64 m_revengeID;

    public enum RaidMode {
        NONE,
        PVP_RAID,
        EXCLUSIVE_RAID,
        PVE_RAID,
        TEST_SELF,
        TEST_GUILD,
        TEST_FRIEND
    }

    /// <summary>
    /// The player defends in exclusive raids and in PVE defend raids.
    /// </summary>
    public bool IsPlayerOnDefense {
        get { return m_mode == RaidMode.EXCLUSIVE_RAID || (m_mode == RaidMode.PVE_RAID && m_type == RaidType.RAID_DEFEND); }
    }
}
