using System;

/// <summary>
/// This behavior controls the resource dripping (dripping gold or stone resources) that occurs for a building
/// </summary>
public class ResourceDrip : BehaviorBase
{
    /// <summary>
    /// Used to scale the hourly rate to milliseconds.
    /// </summary>
    private const long MILLISECONDS_IN_HOUR = 3600000;

    public DungeonCubeResourceType resource;        // Resource produced by this dripping building 
    public uint max_stored = 0;                     // Maximum amount of resource that can accumulate
    public uint drip_rate_h = 0;                    // Resources accumulated per hour

    private uint m_lastAmount;

    public ResourceDrip()
        : base()
    {
    }

    public ResourceDrip( ResourceDrip other )
        : base( other )
    {
        this.drip_rate_h = other.drip_rate_h;
        this.max_stored = other.max_stored;
        this.resource = other.resource;
    }

    public override BehaviorBase Clone()
    {
        return new ResourceDrip( this );
    }

    #region Callbacks (need to override if inherited)

    public override UpdateResult UpkeepUpdate(Building owner, int turnDeltaMS)
    {
        uint currLevel = this.CalcAmount(owner, SyncClock.Current);
        // Zero is not redisplayed, so just after a harvest the display keeps its last value until
        // new stock appears.
        if (currLevel > 0 && currLevel != m_lastAmount)
        {
            m_lastAmount = currLevel;

            // Display drip level
            owner.SetReadyToHarvest( this.resource, currLevel, this.max_stored );

            // Check if reached max
            if (currLevel >= this.max_stored)
            {
                NotificationController.FireQuarryFullNotification(owner);
            }

            return UpdateResult.Exec;
        }

        return UpdateResult.NoOp;
    }

    /// <summary>
    /// Calculate amount and compare to max storage
    /// </summary>
    public override bool IsBuildingDripMaxedOut(Building owner)
    {
        // The bolster bonus is added after the cap, so the capped amount before it is compared.
        return CalcAmount(owner.TimeOfLastHarvest, this.drip_rate_h, this.max_stored, SyncClock.Current, GameManager.CurrentPlayer) == this.max_stored;
    }


    public override UpdateResult HarvestBuilding(Building owner, long harvestTime, HarvestController.HarvestReason harvestReason)
    {
        uint amount = this.CalcAmount(owner, harvestTime);
        uint harvestAmount = amount;

        // play appropriate vo cue if player does not have enough storage for the resource before allowing harvesting at all
	    bool haveStorage = true;
	    string centerScreenStorageReasoning = null;
	    string voCueStorageReasoning = null;

        switch (this.resource)
        {
            case DungeonCubeResourceType.DCRT_GOLD:
                haveStorage = GameManager.CurrentPlayer.gold < GameManager.CurrentPlayer.MaxGold;
                centerScreenStorageReasoning = "GOLD_STORAGE";
                voCueStorageReasoning = AudioController.VoiceError.LowGoldStorage;
                // Perks are applied first, then the result is limited by total capacity and, when
                // there is room, by the free space.
                harvestAmount = Math.Min(GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_STONE_GOLD, harvestAmount), 
                                        GameManager.CurrentPlayer.MaxGold);
                if (GameManager.CurrentPlayer.MaxGold - GameManager.CurrentPlayer.gold > 0)
                {
                    harvestAmount = Math.Min(harvestAmount, GameManager.CurrentPlayer.MaxGold - GameManager.CurrentPlayer.gold);
                }
                break;
            case DungeonCubeResourceType.DCRT_STONE:
                haveStorage = GameManager.CurrentPlayer.stone < GameManager.CurrentPlayer.MaxStone;
                centerScreenStorageReasoning = "STONE_STORAGE";
                voCueStorageReasoning = AudioController.VoiceError.LowStoneStorage;
                harvestAmount = Math.Min(GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_STONE_GOLD, harvestAmount),
                                        GameManager.CurrentPlayer.MaxStone);
                if (GameManager.CurrentPlayer.MaxStone - GameManager.CurrentPlayer.stone > 0)
                {
                    harvestAmount = Math.Min(harvestAmount, GameManager.CurrentPlayer.MaxStone - GameManager.CurrentPlayer.stone);
                }
                break;
            case DungeonCubeResourceType.DCRT_MANA:
                haveStorage = GameManager.CurrentPlayer.mana < GameManager.CurrentPlayer.MaxMana;
                centerScreenStorageReasoning = "MANA_POOL";
                voCueStorageReasoning = AudioController.VoiceError.LowManaStorage;
                harvestAmount = Math.Min(GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_MANA, harvestAmount),
                                        GameManager.CurrentPlayer.MaxMana);
                if (GameManager.CurrentPlayer.MaxMana - GameManager.CurrentPlayer.mana > 0)
                {
                    harvestAmount = Math.Min(harvestAmount, GameManager.CurrentPlayer.MaxMana - GameManager.CurrentPlayer.mana);
                }
                break;
        }

        if (harvestAmount > 0)
        {
            // With full storage this branch runs only for upgrades, and the upgrade path then
            // returns with nothing harvested.
            if (haveStorage || harvestReason == HarvestController.HarvestReason.BUILDING_UPGRADE) // if having a full storage during upgrade, then leave the harvest untouched
            {
                // We give the player all the resources, so that player can't just double-harvest for max total storage 
                // Then if we don't have enough storage for all of the harvest we need to adjust the harvest time so the player gets the resources
                // back as soon as possible, so they don't have to wait for all of their storage to run out before the building can gain resources again
                if (!haveStorage && harvestReason == HarvestController.HarvestReason.BUILDING_UPGRADE)
                {
                    // early out for full storage on upgrade
                    return UpdateResult.NoOp;
                }
                else
                {
                    long adjustedHarvestTime = harvestTime;
                    if (harvestAmount < amount)
                    {
                        // Moves the harvest time back by the time needed to produce what was left
                        // over, so that amount is still in stock afterwards.
                        adjustedHarvestTime = ReduceAmount(harvestTime, amount - harvestAmount, drip_rate_h);
                    }
                    owner.Harvest(adjustedHarvestTime, harvestAmount);

                    switch (this.resource)
                    {
                        case DungeonCubeResourceType.DCRT_GOLD:
                            GameManager.CurrentPlayer.AddResource(
                                ResourceMeter.Resource.Gold, harvestAmount, "harvest_" + owner.Type);
                            break;
                        case DungeonCubeResourceType.DCRT_STONE:
                            GameManager.CurrentPlayer.AddResource(
                            ResourceMeter.Resource.Stone, harvestAmount, "harvest_" + owner.Type);
                            break;
                        case DungeonCubeResourceType.DCRT_MANA:
                            GameManager.CurrentPlayer.AddResource(
                            ResourceMeter.Resource.Mana, harvestAmount, "harvest_" + owner.Type);
                            break;
                    }
                    return UpdateResult.Exec;
                }
            }
        }

	    // Reached only when storage was full and the harvest was not for an upgrade.
	    if (harvestAmount > 0) // not having enough space to store the amount the player can harvest
	    {
		    CenterScreenMessage.QueueCenterMessage( StringTables.CenterScreenMessage.GetValue( centerScreenStorageReasoning + "_FULL" ), voCueStorageReasoning, false);
	    }
	    return UpdateResult.NoOp;
    }

    #endregion

    #region Static Utility Functions

    /// <summary>
    /// Calculate how much of a resource a building can generate over time
    /// </summary>
    /// <param name="owner">Building to calculate for</param>
    /// <param name="currTime">Time to check</param>
    /// <returns>Amount returned by building</returns>
    public uint CalcAmount(Building owner, long currTime)
    {
        uint amount = CalcAmount(owner.TimeOfLastHarvest, this.drip_rate_h, this.max_stored, currTime, GameManager.CurrentPlayer);

        // Is this building bolstered?
        if (owner.BuildingData.num_bolstering_imps != 0)
        {
            TieredBuildingData data = GameManager.CoreData.GetTieredBuildingData( owner.Type );
            int totalPercent = 0;
            // Calculate an emormous boost for this quarry from bolstering imps
            if (data.primary_imp_bolster_type == BolsterType.BOLSTER_RESOURCE_DRIP)
            {
                // The percent tables are indexed by the imp count minus one, so they must have an
                // entry for every possible count.
                totalPercent += data.primary_imp_bolster_percents[owner.BuildingData.num_bolstering_imps - 1];
            }

            if (data.secondary_imp_bolster_type == BolsterType.BOLSTER_RESOURCE_DRIP)
            {
                totalPercent += data.secondary_imp_bolster_percents[owner.BuildingData.num_bolstering_imps - 1];
            }

            // Truncated: 75 with 50 percent gives 112.
            amount += (uint)(amount * (totalPercent / 100.0f));
        }

        return amount;
    }

    /// <summary>
    /// Calculate how much of a resource a building can generate over time (static version).
    /// </summary>
    /// <param name="timeOfLastHarvest">Last harvest time</param>
    /// <param name="dripRateH">Drip rate</param>
    /// <param name="maxStored">Maximum amount able to be stored</param>
    /// <param name="currTime">Time to check</param>
    /// <param name="player">PlayerData to use</param>
    /// <returns>Amount returned by building</returns>
    private static uint CalcAmount(long timeOfLastHarvest, uint dripRateH, uint maxStored, long currTime, PlayerData player = null)
    {
        // A zero or negative timestamp, or time not moving forward, yields nothing.
        if (timeOfLastHarvest <= 0 ||
            currTime <= timeOfLastHarvest ||
            currTime <= 0)
        {
            return 0;
        }

        // Dereference timestamp
        long timeSpentMS = currTime - timeOfLastHarvest;

        // Calculate difference between current time and previous checkpoint
        long timeSinceLastHarvest = timeSpentMS;

        // Figure out how much will drop within that time delta (based on building type)
        long result = (long)dripRateH * timeSinceLastHarvest / MILLISECONDS_IN_HOUR; // calculate per milliseconds accrued, and scale drip rate hours to milliseconds, order of operations important to keep the millisecond accrual accurate

        // Check for production increase
        if (player != null)
        {
            BoostResource harvestBoost = GameManager.CoreData.Boosts.GetActiveResourceBoost(player);
            if (harvestBoost != null)
            {
                // Integer boost, rounded down: 150 with 10 percent gives 165.
                result += result * harvestBoost.bonus / 100;
            }
        }

        uint ret = 0;

        // Cap to max
        if( result < maxStored )
        {
            ret = (uint)result;
        }
        else
        {
            ret = maxStored;
        }

        return ret;
    }

    private static long ReduceAmount( long harvestTime, uint harvestAmount, uint dripRateH )
    {
        // Calculate the amount of timeSpent to results
        long timeSpentMS = (long)harvestAmount * MILLISECONDS_IN_HOUR / dripRateH;
        return harvestTime - timeSpentMS;
    }

    #endregion
}
