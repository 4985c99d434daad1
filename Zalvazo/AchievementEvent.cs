/// <summary>
/// Achievement event kinds, numbered implicitly from 0 in declaration order; each member's trailing
/// comment says what its target value counts.
/// </summary>
public enum AchievementEvent
{
	/// <summary>
	/// Value 0, the placeholder meaning no achievement event.
	/// </summary>
	NONE,

    /// <summary>
    /// Values follow declaration order, so inserting a member anywhere shifts every later value;
    /// appending just before e_maxAchievementEvent keeps all existing values unchanged.
    /// </summary>
    AE_BUILDING_UPGRADE_BY_BUILDING,    //The number of buildings built with at least 1 upgrade. E.g. 35 == Build 35 buildings with at least 1 upgrade.
	AE_BUILDING_BUILD_BY_BUILDING,      //Total Number of buildings built in the Dungeon
	AE_CLAIM_RESOURCE_BY_BUILDING,      //Claim from a specific Building
	AE_FTUE_COMPLETE,					//Total number of steps in the FTUE is 15. E.g. 15 == passed the entire tutorial
	AE_SPELL_RESEARCH_BY_SPELL,			//The number of spells researched. E.g. 15 == research 15 spells
	AE_SPELL_UPGRADE_BY_SPELL,			//The number of spells upgraded.
	AE_SUMMON_BY_CREATURE,				//The number of creatures summoned.
	AE_SUMMON,							//Total Number of Summons (increment only)
	AE_ATTACK_POINTS,					//The number of points required to reach level 5, 10, and 15. 
	AE_DEFENSE_POINTS,					//The number of points required to reach level 5, 10, and 15. 
	AE_EVIL,							//The number of evil points required to reach level 2, 4, and 6. 
	AE_DIG_FINISH,						//The number of rooms dug out. E.g. 5 == 5 rooms dug
	AE_PVP_ATTACK,						//Number of dungeons invaded
	AE_PVP_DEFEND,						//Number of invaders defended against
	AE_HARVEST_GOLD,					//Amount of gold harvested
	AE_HARVEST_STONE,					//Amount of stone harvested
	AE_STEAL_GOLD,						//Amount of gold stolen
	AE_STEAL_STONE,						//Amount of stone stolen
	AE_CAMPAIGN_WIN,					//The number of campaign battles won. 
	AE_PVP_DESTROY_BY_BUILDING,			//Number of attack structures you destroy
	AE_BUY_IMP,							//Number of bought imps (per IMP)
	AE_COMBAT_POINTS,					//Number of combat points gained on attack or defense (always increase)
	AE_SCHEDULED_RAID,					//Number of campaign battles started
	AE_TRAIN_BY_CREATURE,				//Number of minions trained by Creature
	AE_IMMORTALS_BOUGHT,				//Number of Immortals Hatched at Temple
	AE_IMMORTAL_BOUGHT_BY_IMMORTAL,		//Number of Immortals Hatched for Specific Type
	AE_DONATE_GUILD_CREATURE,			//Number of Specific Troops Donated to Guild
	AE_REACH_RANK_BY_LEAGUE,			//Rank Value E.g. 1, 8
	AE_CHALLENGE_COMPLETE,				//Challenge Completed (for reference only, use AE_REACH_RANK_BY_LEAGUE)
	AE_GUILD_JOINED,					//A user has joined any guild or created one (for reference only)
	/// <summary>
	/// Equals 31, one more than AE_GUILD_JOINED, so it bounds the real event values and can size
	/// per-event arrays.
	/// </summary>
	e_maxAchievementEvent
}
