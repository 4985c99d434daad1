using System.Collections.Generic;

/// <summary>
/// Guild achievement definitions from the full data set (JSON), each with ordered ranks. The
/// guild's progress comes separately from the server as dkprotocol.GuildAchievement records,
/// matched by key.
/// </summary>
public class GuildAchievementsData
{
    public class GuildRank
    {
        public uint value;
        /// <summary>
        /// When set, the number of members that must reach value; it is then the rank's target.
        /// </summary>
        public uint? num_members;
    }

    public class GuildAchievement
    {
        public string key;
        public string icon;
        public GuildAchievementType type;
        public string param1;
        public List<GuildRank> ranks = new List<GuildRank>();
    }

    public List<GuildAchievement> guild_achievements = new List<GuildAchievement>();
}
