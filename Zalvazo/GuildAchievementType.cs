/// <summary>
/// Guild achievement kinds, numbered as in the trailing comments; e_maxGuildAchievementType is 8,
/// one past the last kind, and GA_NONE (0) means none.
/// </summary>
public enum GuildAchievementType
{
GA_NONE,				//  0
GA_GUILD_EVIL,			// (1) Evil gained by the Guild
GA_MEMBER_EVIL,			// (2) An individual member's contributed Evil
GA_GUILD_COMBAT_PTS,	// (3) Attack or defense combat points gained by the Guild  
GA_MEMBER_COMBAT_PTS,	// (4) An individual member's attack or defense contribution to the guild  
GA_ANY_TROOPS_DONATED,	// (5) Any minions donated to the guild
GA_SPECIFIC_TROOPS_DONATED_BY_CREATURE,	// (6) A particular minion is Donated (count / level)  
GA_GOLD_DONATED,			// (7) Guild Strength (level in bolster)  
e_maxGuildAchievementType,
}
