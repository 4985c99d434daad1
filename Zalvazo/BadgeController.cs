/*
 * Keeps a set of saved badge keys and shows or hides the badge GameObjects registered under each
 * key. Awake registers the inspector objects under normalized keys, loads the saved key list from
 * PlayerPrefs and sets each object's visibility from it, first dropping that list if a different
 * account id was stored. The static entry points normalize names through BadgeKey and forward to
 * the singleton instance, and do nothing when there is no instance. The game-event helpers work
 * out from achievements, challenges, spells, unlocks and building tiers which names to enable. A
 * disable cache lets a badge stay visible while it is already left out of the saved list, until
 * ClearDisableCache hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BadgeController : MonoSingleton<BadgeController>
{
	public GameObject ShopButtonBadge;
	public GameObject RaidButtonBadge;
	public GameObject SummonButtonBadge;
	public GameObject ImmortalsButtonBadge;
	public GameObject LibraryButtonBadge;
	public GameObject TrapButtonBadge;
	public GameObject TrainingButtonBadge;
	public GameObject AchievementButtonBadge;
	public GameObject MenuBarAchievementButtonBadge;
	public GameObject ExclusiveRaidButtonBadge;
	public GameObject LeaderboardButtonBadge;
	public GameObject QuestButtonBadge;
	public GameObject ChallengeButtonBadge;

	/// <summary>
	/// Maps a normalized key to every object it shows. One key can drive several objects
	/// (achievement_button, challenge_button), and one object can sit under several keys:
	/// LeaderboardButtonBadge is under tournament and league_of_evil, and RaidButtonBadge is under
	/// raid_button and challenge_button.
	/// </summary>
	private Dictionary<string, List<GameObject>> m_badgeObjects = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Keys that are currently enabled, including keys with no registered object, such as building,
	/// spell or creature names. This list, minus m_cachedForDisable, is what
	/// SaveBadgesToPlayerPrefs writes.
	/// </summary>
	private List<string> m_cachedBadgeKeys = new List<string>();
	/// <summary>
	/// Keys marked for later disabling. They are left out of every save but stay shown and stay in
	/// m_cachedBadgeKeys until HandleClearDisableCache runs.
	/// </summary>
	private List<string> m_cachedForDisable = new List<string>();

	protected override void SingletonAwake()
	{
		// The stored id is compared with the current account so that one account's saved badges
		// are not applied to another; the id is rewritten at the end of this method.
		if( PlayerPrefs.HasKey( "badge_player_id" ) && (int)ClientNet.PlayerAccountId != PlayerPrefs.GetInt( "badge_player_id" ) )
		{
			PlayerPrefs.DeleteKey( "badge_array" );
		}

		this.AddBadge( BadgeKey( "shop_button" ),						this.ShopButtonBadge );
		this.AddBadge( BadgeKey( "raid_button" ),						this.RaidButtonBadge );
		this.AddBadge( BadgeKey( "summon_button" ),						this.SummonButtonBadge );
		this.AddBadge( BadgeKey( "immortals_button" ),					this.ImmortalsButtonBadge );
		this.AddBadge( BadgeKey( "library_button" ),					this.LibraryButtonBadge );
		this.AddBadge( BadgeKey( "trap_button" ),						this.TrapButtonBadge );
		this.AddBadge( BadgeKey( "training_button" ),					this.TrainingButtonBadge );
		this.AddBadge( BadgeKey( "achievement_button" ),				this.AchievementButtonBadge );
		this.AddBadge( BadgeKey( "achievement_button" ),				this.MenuBarAchievementButtonBadge );
		this.AddBadge( BadgeKey( "exclusive_raid" ),					this.ExclusiveRaidButtonBadge );
		this.AddBadge( BadgeKey( "tournament" ),						this.LeaderboardButtonBadge );
		this.AddBadge( BadgeKey( "league_of_evil" ),					this.LeaderboardButtonBadge );
		this.AddBadge( BadgeKey( "quest_button" ),						this.QuestButtonBadge );
		this.AddBadge( BadgeKey( "challenge_button" ),					this.RaidButtonBadge );
		this.AddBadge( BadgeKey( "challenge_button" ),					this.ChallengeButtonBadge );

		// Loading happens after every AddBadge call so that each registered object gets its
		// visibility from the saved list; objects whose key is absent are deactivated.
		this.m_cachedBadgeKeys = new List<string>( DkUtil.GetPlayerPrefStringArray( "badge_array" ) );
		foreach( KeyValuePair<string, List<GameObject>> kvp in this.m_badgeObjects )
		{
			List<GameObject> badges = kvp.Value;
			foreach( GameObject badge in badges )
			{
				// An object registered under two keys is set once per key, so its final state
				// comes from whichever of its keys the dictionary enumerates last.
				badge.SetActive( this.m_cachedBadgeKeys.Contains( kvp.Key ) );
			}
		}

		PlayerPrefs.SetInt( "badge_player_id", (int)ClientNet.PlayerAccountId );
	}

	public static bool IsBadgeEnabled( string badgeName )
	{
		if( null != BadgeController.Instance )
		{
			return BadgeController.Instance.HandleIsBadgeEnabled( BadgeKey( badgeName ) );
		}
		return false;
	}

	public static void EnableBadgesFromAchievement( string achievementKey, uint rank )
	{
		// The rank is looked up below as rank - 1, so this early return also keeps that uint
		// subtraction from wrapping.
		if( rank == 0 )		// Achievements start at rank 0, so no need to badge until rank1
		{
			return;
		}

		AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement( achievementKey );
		AchievementsData.Rank achievementRank = GameManager.CoreData.Achievements.GetAchievementRank( achievementKey, rank - 1 );

		// The achievement button is badged only when neither the achievement nor the rank just
		// reached skips the achievement window.
		if( achievement != null &&									// Backup; array not initialized sometimes
			achievement.skip_achievement_window == false &&
			achievementRank != null &&
			achievementRank.skip_achievement_window == false )
		{
			BadgeController.EnableBadge( "achievement_button" );
		}

		// This reads achievement.type only when the lookup above found the achievement.
		if( achievement != null )
		switch( achievement.type )
		{
			case AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING:
			case AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING:
			case AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING:
			{
				string buildingType = achievement.param1;
				// For these building achievement types, param1 holds the building type. The
				// player's highest tier of it is passed on so that raised caps and newly trainable
				// creatures can be badged.
				int buildingTier = (int)GameManager.CurrentPlayer.GetHighestBuildingTier( achievement.param1 );
				BadgeController.EnableBadgeFromBuildingUpgrade( buildingType, buildingTier );
				break;
			}
		}

		List<ChallengeData> challengesFromAchievement = GameManager.CoreData.Challenges.GetChallengesFromAchievementKey( achievementKey );
		if( challengesFromAchievement != null )
		{
			foreach( ChallengeData challengeData in challengesFromAchievement )
			{
				RequirementsData.Requirement unmetRequirement;
				if( challengeData.requirements.MeetsRequirements( GameManager.CurrentPlayer, out unmetRequirement ) )
				{
					BadgeController.EnableBadge(  "challenge_button" );
					// The challenge button is one badge, so the loop stops at the first challenge
					// whose requirements are met.
					break;		// One challenge is enough
				}
			}
		}

		foreach( string spellType in GameManager.CoreData.SpellTypes )
		{
			TieredSpellData tspellData = GameManager.CoreData.GetTieredSpellData( spellType );

			// Check if we're waiting on this achievement
			bool waitingOnThisAchievement = false;
			foreach( RequirementsData.Requirement req in tspellData.requirements.requirements )
			{
				if( string.IsNullOrEmpty( req.key ) == true )
				{
					continue;
				}

				// Requirement ranks are zero-based while rank is one-based here, so a requirement
				// with rank 2 matches when rank is 3.
				waitingOnThisAchievement = ( true == req.key.Equals( achievementKey ) && (req.rank + 1) == rank );

				if( waitingOnThisAchievement == true )
				{
					break;
				}
			}

			if( waitingOnThisAchievement == false )
			{
				continue;
			}

			// Only spells waiting on this exact achievement rank are checked, and they are badged
			// only if all their requirements are now met; both the library button and the spell's
			// own name key are enabled.
			if( tspellData.requirements.MeetsRequirements( GameManager.CurrentPlayer ) )
			{
				BadgeController.EnableBadge( "library_button" );
				BadgeController.EnableBadge( tspellData.spell_name );
			}
		}
	}

	// Final configuration of player's badges. Should be last call made to init final badges state
	public static void EnableBadgesFromUnlocks( List<UnlockWindow.UnlockData> unlockDataList )
	{
		// A set, so each base button is enabled once after the loop however many unlocks point to
		// it.
		HashSet<string> baseButtonEffectsList = new HashSet<string>();
		foreach( UnlockWindow.UnlockData unlockData in unlockDataList )
		{
			// Skip all non-unlocked data
			if( 0 != unlockData.tier || UnlockWindow.UnlockType.Purchasable != unlockData.type )
			{
				continue;
			}

			if( unlockData.data is TieredBuildingData )
			{
				TieredBuildingData tb = (TieredBuildingData)unlockData.data;

				// Traps and doors badge the defense and trap buttons, and other buildings badge
				// rooms; every building badges the shop button and its own name key.
				if( Building.IsTrapOrDoorByName( tb.building_name ) )
				{
					baseButtonEffectsList.Add( "defense" );
					baseButtonEffectsList.Add( "trap_button" );
				}
				else
				{
					baseButtonEffectsList.Add( "rooms" );
				}
				baseButtonEffectsList.Add( "shop_button" );
				BadgeController.EnableBadge( tb.building_name );
			}
			else if( unlockData.data is TieredCreatureData )
			{
				TieredCreatureData tcd = (TieredCreatureData)unlockData.data;
				if( Creature.IsImmortalByName( tcd.unit_name ) )
				{
					baseButtonEffectsList.Add( "immortals_button" );
					BadgeController.EnableBadge( "guardpost_" + tcd.unit_name );
				}
				else
				{
					uint totalPopulation = GameManager.CreatureManager.GetTotalPopulation();
					uint totalMinionCap = GameManager.DungeonData.PopCap;
					// The summon button is badged only while the population is below the cap, but
					// the per-creature summon key is enabled either way.
					if( totalPopulation < totalMinionCap )
					{
						baseButtonEffectsList.Add( "summon_button" );
					}
					BadgeController.EnableBadge( "summon_" + tcd.unit_name );
				}
				
				// Reads the train_ key that EnableBadgeFromBuildingUpgrade may have set earlier,
				// so the training button follows an already enabled creature training badge.
				if( IsBadgeEnabled( "train_" + tcd.unit_name ) )
				{
					BadgeController.EnableBadge( "training_button" );
				}
			}
		}
		
		foreach( string effect in baseButtonEffectsList )
		{
			BadgeController.EnableBadge( effect );
		}
	}

	public static void EnableBadge( string badgeName )
	{
		if( null != BadgeController.Instance )
		{
			// A key with no registered object is still recorded and saved, so IsBadgeEnabled can
			// report it later.
			BadgeController.Instance.HandleEnableBadge( BadgeKey( badgeName ) ); 
		}
	}

	public static void DisableBadge( string badgeName )	// Will remove badge and save preferences
	{
		if( null != BadgeController.Instance )
		{
			BadgeController.Instance.HandleDisableBadge( BadgeKey( badgeName ) ); // this will automatically execute the REMOVE_FROM_CACHE_AND_PLAYER_PREF param
		}
	}
	
	public static void AddToDisableCache( string badgeName )
	{
		if( null != BadgeController.Instance )
		{
			BadgeController.Instance.HandleAddToDisableCache( BadgeKey( badgeName ) );
		}
	}

	public static void ClearDisableCache()
	{
		if( null != BadgeController.Instance )
		{
			BadgeController.Instance.HandleClearDisableCache();
		}
	}

	private static string BadgeKey( string badgeName )
	{
		// Appends "_badged" and lowercases, so "Shop_Button" and "shop_button" both become
		// "shop_button_badged".
		return ( badgeName + "_badged" ).ToLower();
	}
	
	private bool HandleIsBadgeEnabled( string badgeKey )
	{
		return( this.m_cachedBadgeKeys.Contains(  badgeKey ) );
	}

	private void HandleEnableBadge( string badgeKey )
	{
		
		// Returning early keeps duplicates out of the list and skips a needless save.
		if( true == this.m_cachedBadgeKeys.Contains( badgeKey ) )					// This badge is already showing; bail out
		{
			return;
		}
		
		if( true == this.m_badgeObjects.ContainsKey( badgeKey ) )
		{
			List<GameObject> badges = this.m_badgeObjects[badgeKey];
			foreach( GameObject badge in badges )
			{
				badge.SetActive( true );
			}
		}
		this.m_cachedBadgeKeys.Add( badgeKey );

		this.SaveBadgesToPlayerPrefs();
	}

	private enum DisableBadgeType
	{
		REMOVE_FROM_CACHE_ONLY,
		REMOVE_FROM_CACHE_AND_PLAYER_PREF
	}
	
	private void HandleDisableBadge(string badgeKey, DisableBadgeType disableType = DisableBadgeType.REMOVE_FROM_CACHE_AND_PLAYER_PREF)
	{
		if( true == this.m_badgeObjects.ContainsKey( badgeKey ) )
		{
			List<GameObject> badges = this.m_badgeObjects[badgeKey];
			foreach( GameObject badge in badges )
			{
				badge.SetActive( false );
			}
		}
		this.m_cachedBadgeKeys.Remove( badgeKey );
		// With REMOVE_FROM_CACHE_ONLY the saved list is not rewritten. HandleClearDisableCache
		// uses this because its keys were already left out of the saves made while they sat in
		// m_cachedForDisable.
		if( DisableBadgeType.REMOVE_FROM_CACHE_AND_PLAYER_PREF == disableType )
		{
			this.SaveBadgesToPlayerPrefs();
		}
	}
	
	private void HandleAddToDisableCache(string badgeKey)
	{
		// Adding a key that is already in the cache does nothing.
		if( false == this.m_cachedForDisable.Contains( badgeKey ) )
		{
			// Badges in this cache stay visible until ClearDisableCache() is called, so they can animate before disabling.
			this.m_cachedForDisable.Add( badgeKey );
			// A save only changes anything if the key is enabled; it then drops the key from
			// PlayerPrefs while the badge stays visible.
			if( true == this.m_cachedBadgeKeys.Contains( badgeKey ) )
			{
				this.SaveBadgesToPlayerPrefs(); // will remove the badges in the cache from the cached badges
			}
		}
	}
	
	private void SaveBadgesToPlayerPrefs()
	{
		List<string> badgesToCache = new List<string>();
		for(int i = 0; i < m_cachedBadgeKeys.Count; i++)
		{
			if(m_cachedForDisable.Contains(m_cachedBadgeKeys[i]) == false)
			{
				badgesToCache.Add(m_cachedBadgeKeys[i]);
			}
		}
		DkUtil.SetPlayerPrefStringArray( "badge_array", badgesToCache.ToArray(), ";" );
	}
	
	private void HandleClearDisableCache()
	{
		// Each cached key is hidden and removed from m_cachedBadgeKeys. The cache is cleared after
		// the loop, not during it, so the indices stay valid.
		for (int i = 0; i < m_cachedForDisable.Count; i++)
		{
			HandleDisableBadge(m_cachedForDisable[i], DisableBadgeType.REMOVE_FROM_CACHE_ONLY);
		}
		m_cachedForDisable.Clear();
	}
	
	// This function will badge the buildings that caps the player's just leveled up building tier, IF the player has the requirements to build that building
	private static void EnableBadgeFromBuildingUpgrade(string buildingType, int buildingTier)
	{
		// Data for the player's highest tier, compared below with the tier under it to find caps
		// that rose.
		BuildingData bd = GameManager.CoreData.GetBuildingData(buildingType, buildingTier);
		if(bd != null)
		{
			BuildingData bd2 = null;
			if(buildingTier > 0)
			{
				bd2 = GameManager.CoreData.GetBuildingData(buildingType, buildingTier - 1);
			}
			
			// Determine the new cap; if it's higher, badge it
			for(int i=0; i<bd.building_caps.Count; i++)
			{
				if(bd.building_caps[i].building_cap > 0)
				{
					if(null != bd2)
					{
						BuildingData.BuildingCap bc = bd2.building_caps.Find (delegate(BuildingData.BuildingCap cap) { 
							return cap.building_type == bd.building_caps[i].building_type; } );
						if(null != bc)
						{//If the one we're looking for exists, compare to see if we've increased building cap
							// For example, a cap of 2 at this tier against 2 at the tier below is
							// skipped, while 3 is treated as an increase. At tier 0, or when the
							// lower tier has no entry for that type, any positive cap counts as
							// new.
							if(bd.building_caps[i].building_cap <= bc.building_cap)
							{//Not an increase, go on
								continue;
							}
						}
					}
					
					// Determine if we can build more of the base building in question
					uint cap = bd.building_caps[i].building_cap;
					uint count = (uint)GameManager.DungeonData.GetBuildingCount(bd.building_caps[i].building_type);
					
					// For example, 3 built against a cap of 3 means nothing more can be built, so
					// no badge.
					if(count >= cap)
					{//no more to build
						continue;
					}
					// Buildability is judged by the requirements of the capped building's tier 0
					// data.
					BuildingData bdBase = GameManager.CoreData.GetBuildingData(bd.building_caps[i].building_type, 0);
					if(bdBase.requirements.MeetsRequirements(GameManager.CurrentPlayer))
					{
						BadgeController.EnableBadge( bd.building_caps[i].building_type );
					}
				}
			}
			
			// Check the creatures in the database that can be trained at this new building tier; if they can be trained, badge 'em
			List<string> ctypes = DkUtil.GetTrainableCreatures();
			for (int i = 0; i < ctypes.Count; i++)
			{
				TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData(ctypes[i]);
				if (null == tcd)
				{
					continue;
				}
				else if (tcd.home_building != buildingType)
				{
					continue;
				}
				uint currentTier = GameManager.CurrentPlayer.GetCreatureTier(ctypes[i]);
				int nextTier = (int)currentTier + 1;
				// The creature's next tier after its current one; null means there is no further
				// tier, so there is nothing to badge.
				CreatureData cd = tcd.GetTier(nextTier);
				if (null == cd)
				{
					continue;
				}
				// The creature's training badge is set once the home building reaches the required
				// tier. The training button is badged only when GetRequirementText returns empty,
				// meaning no unmet requirement text.
				if (buildingTier >= cd.train_required_home_tier)
				{//Requirement achieved, Badge Training
					BadgeController.EnableBadge("train_" + tcd.unit_name);
					string text = CreatureGrid.GetRequirementText(ctypes[i], currentTier);

					bool unfulfilledRequirement = string.IsNullOrEmpty(text) == false;
					if(false == unfulfilledRequirement)
					{
						BadgeController.EnableBadge("training_button");
					}
				}
			}
		}
	}
	
	private void AddBadge(string key, GameObject badge)
	{
		List<GameObject> badges;
		// Creates the list the first time a key is used, so later calls append to it.
		if( false == this.m_badgeObjects.TryGetValue( key, out badges ) )
		{
			badges = new List<GameObject>();
			this.m_badgeObjects.Add( key, badges );
		}
		badges.Add( badge );
	}
}
