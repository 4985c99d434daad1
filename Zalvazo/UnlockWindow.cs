using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains information about what was unlocked by a specific achievement rank.
/// </summary>
public static class UnlockWindow
{
    /// <summary>
    /// One thing the unlock window shows: the tiered data object (building, creature or spell), the
    /// zero-based tier, and how it became available.
    /// </summary>
    public class UnlockData
    {
        public object data;
        public int tier;
        public UnlockType type;

        public UnlockData(object data, int tier, UnlockType type)
        {
            this.data = data;
            this.tier = tier;
            this.type = type;
        }

        /// <summary>
        /// Equality compares data by reference, so two entries match only when they point at the
        /// same tiered data object, tier and type.
        /// </summary>
        public override bool Equals(object obj)
        {
            UnlockData compare = obj as UnlockData;
            return compare != null && data == compare.data && tier == compare.tier && type == compare.type;
        }

        public override int GetHashCode()
        {
            // Combining with & clears bits, so many entries share a hash code; lookups still work,
            // only more slowly.
            return data.GetHashCode() & tier.GetHashCode() & type.GetHashCode();
        }
    }

    /// <summary>
    /// How much a building's cap rises; increase is the difference over the current cap, not the
    /// new cap itself.
    /// </summary>
    public class CapacityIncreaseData
    {
        public string building;
        public uint increase;
        public bool isBeingUnlocked;

        /// <summary>
        /// isBeingUnlocked is left false here, so a fresh instance never equals one that has it
        /// set.
        /// </summary>
        public CapacityIncreaseData(string building, uint increase)
        {
            this.building = building;
            this.increase = increase;
        }

        public override bool Equals(object obj)
        {
            CapacityIncreaseData compare = obj as CapacityIncreaseData;
            return compare != null && building == compare.building && increase == compare.increase && isBeingUnlocked == compare.isBeingUnlocked;
        }

        public override int GetHashCode()
        {
            return building.GetHashCode() & increase.GetHashCode() & isBeingUnlocked.GetHashCode();
        }
    }

    /// <summary>
    /// Marks the portal entry so the UI can show the raid portal icon instead of a building sprite.
    /// </summary>
    public class PortalCapacityIncrease : CapacityIncreaseData
    {
        public const string c_SPRITE_NAME = "icon_raid_portal";

        public PortalCapacityIncrease(string building, uint increase) : base(building, increase)
        {
        }
    }

    public enum UnlockFilter
    {
        All,
        Earned,
    }

    public enum UnlockType
    {
        Purchasable,
        Purchased,
        Upgraded,
        UpgradePurchasable,
    }

    /// <summary>
    /// Returns null when nothing should be shown at all (no core data, rank zero, or a skip flag),
    /// and a list, possibly empty, otherwise. rank is one-based: rank 1 means the first rank entry
    /// was completed.
    /// </summary>
    public static List<UnlockData> CheckForUnlocks(string achievement, uint rank, UnlockFilter filter)
    {
        // If the game data hasn't been tied up or if it's rank zero, there's no point in even going further.
        if (GameManager.CoreData == null || rank == 0)
        {
            return null;
        }

        // Check if the achievement itself is set to skip
        AchievementsData.Achievement a = GameManager.CoreData.Achievements.GetAchievement(achievement);
        if (a != null && a.skip_unlock_window)
        {
            return null;
        }

        // Check if the achievement rank is set to skip
        AchievementsData.Rank r = null;
        bool isFullyComplete = false;
        if (a != null)
        {
            // A rank below the count picks the next rank entry; a rank equal to the count means
            // every rank is done, so the last entry is used and flagged complete. Any higher rank
            // leaves r null.
            if (rank < a.ranks.Count)
            {
                r = a.ranks[(int)rank];
            }
            else if (rank == a.ranks.Count)
            {
                isFullyComplete = true;
                r = a.ranks[a.ranks.Count - 1];
            }
        }
        if (r != null && r.skip_unlock_window)
        {
            return null;
        }

        // First check if the achievement itself lRnks you to something that you can purchase/upgrade
        List<UnlockData> unlockables = new List<UnlockData>();

        // Purchase building
        // Check if a building gets 'unlocked' by this achievement that we can purchase.
        if (a != null && a.type == AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING)
        {
            TieredBuildingData unlock = GameManager.CoreData.GetTieredBuildingData(a.param1);
            unlockables.Add(new UnlockData(unlock, 0, UnlockType.Purchased));
        }

        // Upgrade building
        // Check if a building gets 'unlocked' by this achievement to upgrade.
        if (a != null && (a.type == AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING || a.type == AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING))
        {
            if (r != null)
            {
                string buildingType = a.param1;

                // If this is a mine/quarry, don't do anything as we don't want to show the upgrade panel as it's super confusing.
                if (DkUtil.IsMineOrQuarry(buildingType) && DkUtil.InMainTutorial)
                {
                    // An empty list, unlike null, still counts as a result, but gives the window
                    // nothing to show.
                    return new List<UnlockData>();
                }

                TieredBuildingData unlock = GameManager.CoreData.GetTieredBuildingData(buildingType);
                // The rank value is the tier the building reaches; it is one-based until the final
                // rank, so it is stepped down to a zero-based tier. Example: value 3 on a middle
                // rank gives tier 2, on the final rank it stays 3.
                int tier = (int)r.value;
                if (!isFullyComplete)
                {
                    tier--;
                }

                UnlockType type = UnlockType.Upgraded;
                if (a.type == AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING)
                {
                    // Claiming a resource building is shown as its first purchased tier whatever
                    // the rank value says.
                    tier = 1;
                    type = UnlockType.Purchased;
                }

                unlockables.Add(new UnlockData(unlock, tier, type));

                int highestTier = GameManager.DungeonData.GetHighestBuildingTier(buildingType);
                // Creature upgrades are listed only when this tier is above the best one already
                // built, so nothing already available is announced again.
                if (tier > highestTier)
                {
                    // Figure out if this building unlocked an upgrade to a creature.
                    foreach (string creatureType in DkUtil.GetTrainableCreatures())
                    {
                        TieredCreatureData creature = GameManager.CoreData.GetTieredCreatureData(creatureType);
                        if (string.IsNullOrEmpty(creature.home_building) == false && creature.home_building == buildingType)
                        {
                            for (int i = 0; i < creature.tiers.Count; ++i)
                            {
                                CreatureData data = creature.GetTier(i);
                                if (data.train_required_home_tier == tier && data.requirements.MeetsRequirements(GameManager.CurrentPlayer))
                                {
                                    unlockables.Add(new UnlockData(creature, i, UnlockType.UpgradePurchasable));
                                }
                            }
                        }
                    }
                }
            }
        }

        // BUILDING: Walk through all the different types of buildings and look for ones that get 'unlocked'
        // Stuff that doesn't have an unlock criteria is fine, but we should probably exclude things
        // that can only get unlocked via spells and things like that.
        foreach (string buildingType in GameManager.CoreData.BuildingTypes)
        {
            if (DkUtil.IsTypeClaimable(buildingType))
            {
                continue;   // Skip mines and quarries as this is really weird to tutorial with.
            }

            TieredBuildingData building = GameManager.CoreData.GetTieredBuildingData(buildingType);
            for (int i = 0, tierCount = building.tiers.Count; i < tierCount; i++)
            {
                BuildingData data = building.GetTier(i);

                bool canUnlock = false;
                foreach (RequirementsData.Requirement req in data.requirements.requirements)
                {
                    if (string.IsNullOrEmpty(req.key))      // Optional requirement, skip this one as it's meaningless
                    {
                        continue;
                    }

                    // A requirement rank is zero-based while rank is one-based, hence the +1.
                    // Later non-empty requirements overwrite canUnlock until one matches.
                    canUnlock = req.key.Equals(achievement) && req.rank + 1 == rank;
                    if (canUnlock)
                    {
                        break;
                    }
                }

                // The building doesn't unlock anything, the index is not the first tier, OR it's dependent on
                // the achievement and this isn't the achievement we are completing, skip.
                if (canUnlock == false || i != 0)
                {
                    continue;
                }

                // Somewhat duplicative of the logic above, but it's easy to filter out NPCs.
                if (filter == UnlockFilter.Earned)
                {
                    // required filter BUT building's reqs are met so add it
                    if ( data.requirements.MeetsRequirements(GameManager.CurrentPlayer) )
                    {
                        unlockables.Add(new UnlockData(building, i, UnlockType.Purchasable));
                        // With the Earned filter the tier loop stops at the first qualifying tier.
                        break;
                    }
                }
                else if (filter == UnlockFilter.All)
                {
                    // Inclusive so we're adding everything
                    unlockables.Add(new UnlockData(building, i, UnlockType.Purchasable));
                }
            }
        }

        // CREATURE: Check if the achievement grants an upgrade to a creature
        if (a != null && a.type == AchievementEvent.AE_TRAIN_BY_CREATURE && r != null)
        {
            TieredCreatureData creature = GameManager.CoreData.GetTieredCreatureData(a.param1);

            int tier = (int)r.value;
            if (!isFullyComplete)
            {
                tier--;
            }
            
            unlockables.Add(new UnlockData(creature, tier, UnlockType.Upgraded));
        }
        
        // Walk through all the different types of creatures and look for ones that get 'unlocked'
        // Stuff that doesn't have an unlock criteria is fine, but we should probably exclude things
        // that can only get unlocked via spells and things like that.
        foreach (string creatureType in GameManager.CoreData.CreatureTypes)
        {
            TieredCreatureData creature = GameManager.CoreData.GetTieredCreatureData(creatureType);
            for (int i = 0, tierCount = creature.tiers.Count; i < tierCount; i++)
            {
                CreatureData data = creature.GetTier(i);

                bool canUnlock = false;
                foreach (RequirementsData.Requirement req in data.requirements.requirements)
                {
                    if (string.IsNullOrEmpty(req.key))      // Optional requirement, skip this one as it's meaningless
                    {
                        continue;
                    }

                    canUnlock = req.key.Equals(achievement) && req.rank + 1 == rank;
                    if (canUnlock)
                    {
                        break;
                    }
                }

                // The creature doesn't unlock anything or it's dependent on the achievement and this isn't the achievement.
                if (canUnlock == false || (i > 0 && creature.immortal && GameManager.CurrentPlayer.army.OwnsImmortal(creature.unit_name) == false))
                {
                    continue;
                }

                // Somewhat duplicative of the logic above, but it's easy to filter out NPCs.
                if (filter == UnlockFilter.Earned)
                {
                    // required filter BUT creature's reqs are met so add it
                    if ( data.requirements.MeetsRequirements(GameManager.CurrentPlayer))
                    {
                        // Tier 0 means the creature can be bought; higher tiers mean an upgrade
                        // for a creature already owned.
                        unlockables.Add(new UnlockData(creature, i, i > 0 ? UnlockType.UpgradePurchasable : UnlockType.Purchasable));
                        break;
                    }
                }
                else if (filter == UnlockFilter.All)
                {
                    // Inclusive so we're adding everything
                    unlockables.Add(new UnlockData(creature, i, i > 0 ? UnlockType.UpgradePurchasable : UnlockType.Purchasable));
                }
            }
        }

        // Another pass for spell upgrades & researches
        
        // Check if the achievement itself lets you upgrade a spell
        if (a != null && a.type == AchievementEvent.AE_SPELL_UPGRADE_BY_SPELL && r != null)
        {
            TieredSpellData unlock = GameManager.CoreData.GetTieredSpellData(a.param1);
            // Same one-based to zero-based step as the building upgrade above.
            int tier = (int)r.value;
            if (!isFullyComplete)
            {
                tier--;
            }
            
            unlockables.Add(new UnlockData(unlock, tier, UnlockType.Upgraded));
        }

        // Check if the achievement itself lets you research a spell
        if (a != null && a.type == AchievementEvent.AE_SPELL_RESEARCH_BY_SPELL)
        {
            TieredSpellData unlock = GameManager.CoreData.GetTieredSpellData(a.param1);
            unlockables.Add(new UnlockData(unlock, 0, UnlockType.Purchased));
        }

        // Walk through all the different types of spells and look for ones that get 'unlocked'
        foreach (string spellType in GameManager.CoreData.SpellTypes)
        {
            TieredSpellData spell = GameManager.CoreData.GetTieredSpellData(spellType);

            bool canUnlock = false;
            foreach (RequirementsData.Requirement req in spell.requirements.requirements)
            {
                if (string.IsNullOrEmpty(req.key))      // Optional requirement, skip this one as it's meaningless
                {
                    continue;
                }

                canUnlock = req.key.Equals(achievement) && req.rank + 1 == rank;
                if (canUnlock)
                {
                    break;
                }
            }

            // The spell doesn't unlock anything or it's dependent on the achievement and this isn't the achievement.
            if (canUnlock == false) 
            {
                continue;
            }

            // Somewhat duplicative of the logic above, but it's easy to filter out NPCs.
            if (filter == UnlockFilter.Earned)
            {
                if (spell.requirements.MeetsRequirements(GameManager.CurrentPlayer))
                {
                    unlockables.Add(new UnlockData( spell, 0, UnlockType.Purchasable));
                    // This break leaves the whole spell loop, so with the Earned filter at most
                    // one matching spell is listed.
                    break;
                }
            }
            else if (filter == UnlockFilter.All)
            {
                // Inclusive so we're adding everything
                unlockables.Add(new UnlockData(spell, 0, UnlockType.Purchasable));
            }
        }

        if (a != null)
        {
            if (a.type == AchievementEvent.AE_IMMORTAL_BOUGHT_BY_IMMORTAL)
            {
                // Purchase immortal
                TieredCreatureData unlock = GameManager.CoreData.GetTieredCreatureData(a.param1);
                unlockables.Add(new UnlockData(unlock, 0, UnlockType.Purchasable));
            }
        }



        return unlockables;
    }

    /// <summary>
    /// Takes a specific building and tier and gets a list of increases to building caps
    /// </summary>
    /// <param name="building">Building unlocked</param>
    /// <param name="tier">Tier unlocked</param>
    /// <returns>List of building caps that are unlocked.</returns>
    public static List<CapacityIncreaseData> GetBuildingCapacityIncreasesFromBuildingUpgrade(string building, int tier)
    {
        if (DkUtil.InMainTutorial)
        {
            return new List<CapacityIncreaseData>();
        }

        List<CapacityIncreaseData> increases = new List<CapacityIncreaseData>();
        TieredBuildingData buildingData = GameManager.CoreData.GetTieredBuildingData(building);
        if (buildingData != null)
        {
            BuildingData tierData = buildingData.GetTier(tier);
            if (tierData != null)
            {
                foreach (BuildingData.BuildingCap cap in tierData.building_caps)
                {
                    // Not sure if this is count or cap, but it seems to work as a cap.
                    string type = cap.building_type;
                    uint increase = cap.building_cap;
                    uint existingCap = GameManager.DungeonData.GetBuildingCap(type);
                    // The capped value is unsigned, so the subtraction must only run when it
                    // cannot go below zero.
                    if (increase > existingCap)     // Only add something to the list if the cap increases
                    {
                        increase -= existingCap;
                        // Several cap entries for one building type are merged into one entry with
                        // the summed increase.
                        CapacityIncreaseData increaseData = increases.Find((CapacityIncreaseData c) => { return c.building == type; });  // see if we're already adding cap for this building.
                        if (increaseData != null)
                        {
                            increaseData.increase += increase;  // update if it's already in our list
                        }
                        else
                        {
                            increases.Add( new CapacityIncreaseData( type, increase ) );  // add if it's not
                        }
                    }
                }

                // Special Case: Check if that building is a dungeon heart and if we're getting more portals
                if (buildingData.building_name == "dungeon_heart")
                {
                    SetPortals dungeonHeartSetPortalBehavior = DkUtil.FindBehaviorOfType<SetPortals>(tierData.behaviors);   // Note that this does not actually setup the set portals object, but works for iterating. DkUtil's GetBehaviors handles this, but assumes a building object which we don't have.
                    int lastTierPortals = 0;
                    // Walks down from the tier just below this one to the nearest tier that sets
                    // portals; tier 0 with no such behaviour leaves the baseline at zero.
                    for (int fallbackTier = tier; --fallbackTier >= 0; )
                    {
                        SetPortals lastTierSetPortals = DkUtil.FindBehaviorOfType<SetPortals>(GameManager.CoreData.GetBuildingData("dungeon_heart", fallbackTier).behaviors);
                        if (lastTierSetPortals != null)
                        {
                            lastTierPortals = lastTierSetPortals.quantity;
                            break;
                        }
                    }

                    if (dungeonHeartSetPortalBehavior != null)
                    {
                        increases.Add(new PortalCapacityIncrease("portal", (uint)Mathf.Clamp((float)(dungeonHeartSetPortalBehavior.quantity - lastTierPortals), 0.0f, 4.0f)));    // In order to support the fact that the player could skip levels, we work backwards to find the highest tier that had SetPortals behavior and use that value instead which means we're always looking for the difference between the available amount we know and want to show that to the player. Note that the clamp is always between zero and four because it doesn't make any senese to update the dungeon heart window with more portals if the player has skipped levels.
                    }
                }
            }
        }

        return increases;
    }

    /// <summary>
    /// Finds the achievements whose rank values equal the new tier for this building and gathers
    /// what those ranks unlock. Rank index i maps to rank number i+1 for CheckForUnlocks.
    /// </summary>
    public static List<UnlockData> GetUnlocksFromBuildingUpgrade(string building, int tier)
    {
        // Max keeps tier 0 from becoming a negative value before the unsigned cast; tiers 0 and 1
        // both give an old tier of 0.
        uint oldTier = (uint)System.Math.Max(0, tier - 1);
        uint newTier = (uint)tier;
        bool isFirstUpgrade = (oldTier == 0);

        // Loop through games and find achievements that have relevant unlocks
        // then check to see if the tier that they unlock is a tier that has been 
        // unlocked by this building.
        List<UnlockData> results = new List<UnlockData>();
        List<AchievementsData.Achievement> achievements = GameManager.CoreData.Achievements.achievements;
        foreach (AchievementsData.Achievement achievement in achievements)
        {
            if (achievement.param1 == building)
            {
                // && binds before ||, so claim achievements count only on the first upgrade while
                // upgrade achievements always count.
                if (achievement.type == AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING && isFirstUpgrade || achievement.type == AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING)
                {
                    List<AchievementsData.Rank> ranks = achievement.ranks;
                    for (int i = 0; i < ranks.Count; ++i)
                    {
                        if (ranks[i].value == newTier)
                        {
                            List<UnlockData> unlocks = CheckForUnlocks(achievement.key, (uint)(i+1), UnlockFilter.All);
                            if (unlocks != null)
                            {
                                results.AddRange(unlocks);
                            }
                            // Only the first rank with a matching value is used per achievement.
                            break;
                        }
                    }
                }
            }
        }

        return results;
    }

}
