/*
 * Building wraps one serialized DungeonData.Building record and exposes its type, tier, tile
 * position and construction timing, reading most per-type flags from tiered data that is fetched
 * from GameManager.CoreData and cached on first use. In combat it takes damage and healing through
 * its BuildingStats, and once its hit points run out it sets State to Claimed or Destroyed, which
 * removes it from the layout. It raises events for controllers and other listeners, and records
 * trap, hit point, status and attack changes to ReplayRecorder whenever an instance exists. It
 * hands attacking creatures tiles on its perimeter, spreading them out and remembering each
 * attacker's tile by combat id. Each turn update runs its behavior list in order until one
 * behavior halts, and BuildingDistComparer orders buildings by rough distance from a point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class Building : IAcceleratedData, IDungeonObject, IStatusObject, ITurnObject
{
    /// <summary>
    /// Filled lazily on first read. The type-keyed caches (tiered data, stripped type,
    /// claimability, trap-or-door) are never reset, while the attack and sensor caches depend on
    /// Tier and are reset to null in Upgraded.
    /// </summary>
    TieredBuildingData m_cachedTieredBuildingData;
    string m_cachedStrippedType;
    bool? m_cachedIsTypeClaimable = null;
    bool? m_cachedIsTrapOrDoor = null;
    bool? m_cachedHasAttack = null;
    int? m_cachedMaxSensorRadius = null;
    SensorMode? m_cachedSensorMode = null;
    DungeonData.Building m_data;
    BuildingStats m_stats;
    bool m_isMoving = false;
    bool m_isRevealed = false;
    /// <summary>
    /// A negative value means no display override is set, so DisplayTier falls back to Tier.
    /// </summary>
    int m_displayTier = -1;
    List<BehaviorBase> m_behaviors = new List<BehaviorBase>();
    /// <summary>
    /// Maps each attacker's combat id to the perimeter tile it was given, and is filled only
    /// through AddAttacker.
    /// </summary>
    Dictionary<uint, IntVector2> m_attackers = new Dictionary<uint, IntVector2>();
    /// <summary>
    /// Holds how many attackers have been assigned to each tile. AddAttacker raises these counts
    /// and GetAttackPosition reads them to spread attackers out.
    /// </summary>
    Dictionary<IntVector2, int> m_numAttackersPerLoc = new Dictionary<IntVector2, int>();
    /// <summary>
    /// Holds the largest per-tile count met while scanning in GetAttackPosition. It is never
    /// lowered here, so it stays the highest count seen across all calls.
    /// </summary>
    int m_highestPopulationTile = 0;

    public enum BuildingState
    {
        UnderConstruction,
        Built,
        Destroyed,
        Claimed
    }

    /// <summary>
    /// Holds an immutable pair of a combat id and the tile that attacker uses.
    /// </summary>
    private class Attacker
    {
        uint m_combatId;
        IntVector2 m_position;

        public Attacker(uint combatId, IntVector2 position)
        {
            this.m_combatId = combatId;
            this.m_position = position;
        }

        public uint CombatId
        {
            get { return m_combatId; }
        }

        public IntVector2 Position
        {
            get { return m_position; }
        }
    }

    /// <summary>
    /// Holds a candidate attack tile together with its squared distance to the requestor, and is
    /// built only by GetAttackPosition.
    /// </summary>
    private class PathTarget
    {
        private IntVector2 m_position;
        private int m_distance = Int32.MaxValue;

        public PathTarget(IntVector2 position, int distance)
        {
            m_position = position;
            m_distance = distance;
        }

        public int Distance
        {
            get { return m_distance; }
        }

        public IntVector2 Position
        {
            get { return m_position; }
        }
    }

    /// <summary>
    /// Orders candidates by ascending distance. List.Sort is not stable, so tiles at equal distance
    /// may end up in any order.
    /// </summary>
    private class SortByDistance : IComparer<PathTarget>
    {
        public int Compare(PathTarget a, PathTarget b)
        {
            return a.Distance.CompareTo(b.Distance);
        }
    }

    public event BuildingStateChangedHandler BuildingStateChanged;
    public event BuildingSelectedHandler BuildingSelected;
    public event BuildingEventHandler TrapPlaced;
    public event BuildingEventHandler TrapCountDownTriggered;
    public event BuildingEventHandler TrapTriggered;
    public event BuildingEventHandler TrapReady;
    public event BuildingEventHandler TrapRearmed;
    public event BuildingProjectileFiredHandler ProjectileFired;
    public event BuildingMovingHandler Moving;
    public event BuildingCanceledHandler Canceled;
    public event Action RegenConstruction;
    public event Action<int> RegenFinished;
    public event Action Revealed;
    public event BuildingAttackHandler Attack;
    public event Action<DungeonCubeResourceType, uint, uint> OnReadyToHarvest;
    public event Action<uint> OnHarvested;
    public event Action OnUpgrading;
    public event Action OnUpgraded;
    public event DungeonObjectDestroyedHandler DungeonObjectDestroyed;
    public event RewardResourceHandler ResourceAwarded;
    public event DamageReceivedHandler DamageReceived;
    public event HealingReceivedHandler HealingReceived;
    /// <summary>
    /// Static events fire for the destruction of any building. Subscribers need no per-building
    /// hookup, but they stay referenced until they unsubscribe.
    /// </summary>
    public static event DungeonObjectHandler SomeBuildingDestroyed;
    public static event DungeonObjectDestroyedHandler SomeBuildingDestroyedDetailed;
    public event StatusFlagChangedHandler StatusFlagChanged;

    private BuildingState m_state;
    /// <summary>
    /// The setter runs on every assignment, even with an unchanged value. When the new state counts
    /// as Dead it calls Layout.DestroyBuilding before raising BuildingStateChanged, so listeners
    /// see the layout already updated, and repeating Destroyed calls DestroyBuilding again.
    /// </summary>
    public BuildingState State
    {
        get
        {
            return m_state;
        }
        set
        {
            m_state = value;

            // if this building no longer has hitpoints, remove it from the dungeonlayout and simulation engine
            if (Dead)
            {
                GameManager.Layout.DestroyBuilding(this);
            }

            OnBuildingStateChanged();
        }
    }

    /// <summary>
    /// OnRevealed runs only on a false-to-true change. Setting true again, or setting false, raises
    /// nothing.
    /// </summary>
    public bool IsRevealed
    {
        get
        {
            return m_isRevealed;
        }
        set
        {
            bool wasRevealed = m_isRevealed;
            m_isRevealed = value;
            if (!wasRevealed && m_isRevealed)
            {
                OnRevealed();
            }
        }
    }

    /// <summary>
    /// m_data must be set first because IsTrap and IsHidden read the type through it. Outside
    /// VisitDungeonState revealHidden is true; while visiting, it is true only when the player's
    /// guild name matches the dungeon's guild and is not empty.
    /// </summary>
    public Building(DungeonData.Building dungeonBuilding)
        : this()
    {
        m_data = dungeonBuilding;
        bool revealHidden = !DkUtil.IsCurrentGameState<VisitDungeonState>();
        if (!revealHidden && GameManager.GuildData != null && GameManager.CurrentPlayer != null)
        {
            revealHidden = GameManager.GuildData.guildName == GameManager.CurrentPlayer.guild_name && !string.IsNullOrEmpty(GameManager.GuildData.guildName);
        }
        
        // Only a hidden trap can start unrevealed, because for every other building !IsTrap or
        // !IsHidden is true. For example, a hidden trap with a CombatManager present always starts
        // hidden.
        m_isRevealed = GameManager.CombatManager == null && revealHidden || !IsTrap || !IsHidden;
	}

    /// <summary>
    /// This constructor is only for serialization.  Don't want to create an
    /// additional lvalue for the BuildingData field.
    /// </summary>
    Building()
    {
    }

    /// <summary>
    /// Gives the inclusive far corner of the footprint: a Tile of (3,4) with a footprint of (2,3)
    /// gives (4,6).
    /// </summary>
    public IntVector2 Extent
    {
        get
        {
            return Tile + TileFootprint - IntVector2.One;
        }
    }

    public string Type
    {
        get
        {
            return m_data.type;
        }
    }

    public BuildingController BuildingController
    {
        get;
        set;
    }

    public BuildingMeshController BuildingMeshController
    {
        get;
        set;
    }

    public DungeonData.Building BuildingData
    {
        get
        {
            return m_data;
        }
    }

    /// <summary>
    /// A null lookup result is not cached, so the lookup is tried again on the next read.
    /// </summary>
    public TieredBuildingData TieredBuildingData
    {
        get
        {
            if (m_cachedTieredBuildingData == null)
            {
                m_cachedTieredBuildingData = GameManager.CoreData.GetTieredBuildingData(m_data.type);
            }
            return m_cachedTieredBuildingData;
        }
    }

    public string StrippedType
    {
        get
        {
            if (m_cachedStrippedType == null)
            {
                m_cachedStrippedType = DkUtil.StripPrefabName(m_data.type);
            }
            return m_cachedStrippedType;
        }
    }

    public bool IsTypeClaimable
    {
        get
        {
            if (m_cachedIsTypeClaimable == null)
            {
                m_cachedIsTypeClaimable = DkUtil.IsTypeClaimable(StrippedType);
            }
            return m_cachedIsTypeClaimable.Value;
        }
    }

    /// <summary>
    /// Writes into the serialized record only when the value differs. It does not clear the
    /// tier-dependent caches, which is left to Upgraded. A negative Tier is excluded by
    /// IsAttackable, IsBombable, CanUpgrade, ShouldShowUpgrade and IsVaildControlTarget, and makes
    /// Cancel request removal.
    /// </summary>
    public int Tier
    {
        get
        {
            return m_data.tier;
        }
        set
        {
            if (m_data.tier != value)
            {
                m_data.tier = value;
            }
        }
    }

    public int NumericTier
    {
        get
        {
            return DkUtil.NumericTier(StrippedType, m_data.tier);
        }
    }

    public int DisplayTier
    {
        get
        {
            return m_displayTier < 0 ? Tier : m_displayTier;
        }
        set
        {
            m_displayTier = value;
        }
    }

    public long TimeOfLastHarvest
    {
        get
        {
            return m_data.time_of_last_harvest;
        }
        set
        {
            m_data.time_of_last_harvest = value;
        }
    }

    public BuildingFloorType FloorType
    {
        get
        {
            return (BuildingFloorType)TieredBuildingData.floor_type;
        }
    }

    public long BuildStartTime
    {
        get
        {
            return m_data.build_start_time;
        }
        set
        {
            m_data.build_start_time = value;
        }
    }

    /// <summary>
    /// A start time of zero means no construction is running, and any positive time means one is in
    /// progress.
    /// </summary>
    public bool IsBuilding
    {
        get
        {
            return BuildStartTime > 0;
        }
    }

    /// <summary>
    /// Uses the next tier's build time, converted from minutes to milliseconds: 5 minutes gives 5 *
    /// 60 * 1000 = 300000.
    /// </summary>
    public uint TotalBuildDurationMS
    {
        get
        {
            // The building next tier is what we're constructing, use its
            // build time as the total.
            BuildingData nextTierBuildingData = GameManager.CoreData.GetBuildingData(Type, Tier + 1);
            return nextTierBuildingData.build_time_m * 60 * 1000;
        }
    }

    /// <summary>
    /// Before construction starts, this returns the full duration. After that it returns start +
    /// total - now: a start of 1000000, a total of 300000 and a current time of 1200000 leave
    /// 100000. The result is not clamped, so it goes negative once the time has passed, and
    /// AcceleratedMS is not taken into account.
    /// </summary>
    public long BuildTimeRemainingMS
    {
        get
        {
            if (BuildStartTime == 0)
            {
                return TotalBuildDurationMS;
            }

            return BuildStartTime + TotalBuildDurationMS - SyncClock.Current;
        }
    }

    public uint AcceleratedMS
    {
        get
        {
            return m_data.build_acceleration_ms;
        }
    }

    public List<BehaviorBase> Behaviors
    {
        get
        {
            return m_behaviors;
        }
    }

    /// <summary>
    /// Only forwards the values to OnReadyToHarvest listeners; nothing is stored on the building.
    /// </summary>
    public void SetReadyToHarvest(DungeonCubeResourceType resource, uint amount, uint max)
    {
        if (OnReadyToHarvest != null)
        {
            OnReadyToHarvest(resource, amount, max);
        }
    }

    /// <summary>
    /// Attackability and bombability also require a non-negative Tier, unlike the other flags,
    /// which come straight from tiered data.
    /// </summary>
    public bool IsAttackable
    {
        get { return TieredBuildingData.is_attackable && Tier >= 0; }
    }

    public bool IsBombable
    {
        get { return TieredBuildingData.is_bombable && Tier >= 0; }
    }

    public bool IsBurrowable
    {
        get { return TieredBuildingData.is_burrowable; }
    }

    public bool IsDisableable
    {
        get { return TieredBuildingData.is_disableable; }
    }

    public bool IsHidden
    {
        get { return TieredBuildingData.is_hidden; }
    }

    public bool IsImmobile
    {
        get { return TieredBuildingData.is_immobile; }
    }

    public bool IsSpawnLocation
    {
        get { return TieredBuildingData.is_spawn_location; }
    }

    public bool IsClaimable
    {
        get { return TieredBuildingData.is_claimable; }
    }

    public bool IsConsumable
    {
        get { return TieredBuildingData.is_consumable; }
    }

    public bool IsSwappable
    {
        get { return TieredBuildingData.is_swappable; }
    }

    public bool IgnoreHealthBoosts
    {
        get { return TieredBuildingData.ignore_health_boosts; }
    }

    /// <summary>
    /// A Dead building never obstructs, whatever its tiered data says.
    /// </summary>
    public bool IsObstruction
    {
        get
        {
            return !Dead && TieredBuildingData.IsObstruction;
        }
    }

    public bool BlocksLineOfSight
    {
        get { return TieredBuildingData.blocks_los; }
    }

    public bool IsScorable
    {
        get { return !TieredBuildingData.ignore_for_scoring; }
    }

    public List<DungeonCubeResourceType> ResourcesToSteal
    {
        get { return TieredBuildingData.resources_to_steal; }
    }

    public int PathingWeight
    {
        get { return TieredBuildingData.pathing_weight; }
    }

    public int DefenderRetargetMaxDistance
    {
        get { return TieredBuildingData.defender_retarget_max_distance; }
    }

    /// <summary>
    /// Moving is raised on every assignment, even when the value does not change.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            return m_isMoving;
        }
        set
        {
            m_isMoving = value;
            OnMoving(value);
        }
    }

    /// <summary>
    /// IsTrap and IsDoor strip and compare the name on every read, while IsTrapOrDoor caches its
    /// result.
    /// </summary>
    public bool IsTrap
    {
        get
        {
            return IsTrapByName(Type);
        }
    }

    public bool IsDoor
    {
        get
        {
            return IsDoorByName(Type);
        }
    }


    public bool IsTrapOrDoor
    {
        get
        {
            if (m_cachedIsTrapOrDoor == null)
            {
                m_cachedIsTrapOrDoor = IsTrapOrDoorByName(Type);
            }

            return m_cachedIsTrapOrDoor.Value;
        }
    }

    /// <summary>
    /// This cache and the two below read the BuildingData for the current Tier, and stay valid
    /// until Upgraded clears them.
    /// </summary>
    public bool HasAttack
    {
        get
        {
            if (m_cachedHasAttack == null)
            {
                m_cachedHasAttack = GameManager.CoreData.GetBuildingData(m_data.type, Tier).HasAttack();
            }
            return m_cachedHasAttack.Value;
        }
    }

    public int MaxSensorRadius
    {
        get
        {
            if (m_cachedMaxSensorRadius == null)
            {
                m_cachedMaxSensorRadius = GameManager.CoreData.GetBuildingData(m_data.type, Tier).GetSensorRadius();
            }
            return m_cachedMaxSensorRadius.Value;
        }
    }

    public SensorMode SensorMode
    {
        get
        {
            if (m_cachedSensorMode == null)
            {
                m_cachedSensorMode = GameManager.CoreData.GetBuildingData(m_data.type, Tier).GetSensorMode();
            }
            return m_cachedSensorMode.Value;
        }
    }

    /// <summary>
    /// Reads the STATUS_DISABLE flag, and returns false while no stats object has been assigned.
    /// </summary>
    public bool Disabled
    {
        get
        {
            if (Stats != null)
            {
                return Stats.StatusFlags[StatusFlag.STATUS_DISABLE];
            }
            return false;
        }
    }

    public bool DisabledTrap
    {
        get
        {
            return IsTrap && this.Disabled;
        }
    }

    /// <summary>
    /// Same as Disabled, but for the STATUS_TAPPING flag.
    /// </summary>
    public bool FlaggedForDisableTap
    {
        get
        {
            if (Stats != null)
            {
                return Stats.StatusFlags[StatusFlag.STATUS_TAPPING];
            }
            return false;
        }
    }

    public bool IsConsumedTrap
    {
        get
        {
            return m_data.consumed;
        }
    }

    /// <summary>
    /// Dead buildings, traps, doors, spawn locations and negative tiers are all excluded.
    /// </summary>
    public bool IsVaildControlTarget
    {
        get
        {
            return !Dead && !IsTrapOrDoor && !IsSpawnLocation && Tier >= 0;
        }
    }

    /// <summary>
    /// Returns the cost of the next tier, which is what an upgrade or construction from the current
    /// tier charges.
    /// </summary>
    public Currency Cost
    {
        get
        {
            BuildingData data = GameManager.CoreData.GetBuildingData(Type, Tier + 1);
            return data.GetCost();
        }
    }

    public bool HasUpgradeTier()
    {
        return (GameManager.CoreData.GetBuildingData(Type, Tier + 1) != null);
    }


    /// <summary>
    /// Requires data for the current tier and a building that is not a trap or door, then defers to
    /// CanUpgrade.
    /// </summary>
    public bool ShouldShowUpgrade()
    {
        if (Tier < 0)
        {
            return false;
        }

        BuildingData data = GameManager.CoreData.GetBuildingData(Type, Tier);
        if (data != null && !IsTrapOrDoor)
        {
            return CanUpgrade();
        }
        return false;
    }

    /// <summary>
    /// Rejects negative tiers and builds already in progress. It then requires next-tier data, a
    /// dungeon heart in the layout, a current player, met requirements, and enough of each of the
    /// four currencies: a gold_cost of 500 against 400 gold returns false. Combat points are
    /// checked against combat_points_deductable.
    /// </summary>
    public bool CanUpgrade()
    {
        if (Tier < 0)
        {
            return false;
        }

        if (IsBuilding)
        {
            return false;
        }

        int nextTier = Tier + 1;
        BuildingData data = GameManager.CoreData.GetBuildingData(Type, nextTier);
        Building dungeonHeart = GameManager.Layout.GetDungeonHeart();
        return data != null && dungeonHeart != null && GameManager.CurrentPlayer != null
            && data.requirements.MeetsRequirements(GameManager.CurrentPlayer)
            && data.gold_cost <= GameManager.CurrentPlayer.gold
            && data.stone_cost <= GameManager.CurrentPlayer.stone
            && data.combat_points_cost <= GameManager.CurrentPlayer.combat_points_deductable
            && data.dreadstone_cost <= GameManager.CurrentPlayer.dreadstones;
    }

    /// <summary>
    /// A negative Tier tells Canceled listeners to remove the building entirely.
    /// </summary>
    public void Cancel()
    {
        OnCanceled(Tier < 0);
    }

    /// <summary>
    /// This and OnTrapTriggered notify listeners first, then record the trigger for replay.
    /// </summary>
    public void OnTrapCountDownTriggered()
    {
        if (TrapCountDownTriggered != null)
        {
            TrapCountDownTriggered(this);
        }

        // replay code
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordBuildingTrapCountdownTriggered(this);
        }
    }

    public void OnTrapTriggered()
    {
        if (TrapTriggered != null)
        {
            TrapTriggered(this);
        }

        // replay code
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordBuildingTrapTriggered(this);
        }
    }

    public void OnBuildingSelected(bool selected)
    {
        if (BuildingSelected != null)
        {
            BuildingSelected(this, selected);
        }
    }

    public override string ToString()
    {
        return string.Format("\"{0}\" (tier {1}) [{2} to {3}]", Type, Tier, Tile, Extent);
    }

	// --- IsTileWithinFootprint
	// Determine if the given tile is within the footprint of this building (the tiles the building occupies).
	public bool IsTileWithinFootprint( IntVector2 tile )
	{
		// Both ends are inclusive because Extent is inclusive: with Tile (3,4) and Extent (4,6),
		// the tile (4,6) is inside and (5,6) is not.
		if( ( tile.x >= Tile.x) && ( tile.y >= Tile.y) && ( tile.x <= Extent.x) && ( tile.y <= Extent.y) )
			return( true );
		return( false );
	}

	// ------- GetNumBorderTiles
	// Get the number of tiles around the border of this building location.
	public int	GetNumBorderTiles()
	{
		// Perimeter size of the footprint: a 3x3 footprint gives (3+3)*2-4 = 8, and a 1x1
		// footprint gives 0.
		return( ( TileFootprint.x + TileFootprint.y ) * 2 - 4 );
	}

	// --------- GetBorderTileByIndex
	// Get one of the tiles that is on the building's border.
	public IntVector2 GetBorderTileByIndex( int index )
	{
		int numBorderTiles = GetNumBorderTiles();
		// A zero border count would make the modulo divide by zero, so that case returns Tile
		// instead.
		if( numBorderTiles != 0 )
		{
			index %= numBorderTiles;
		}
		else
			return( Tile + new IntVector2( 0, 0 ) );

		if( index < ( TileFootprint.y - 1 ) )
			return( Tile + new IntVector2 ( 0, index ) );
		index -= ( TileFootprint.y - 1 );
		if( index < ( TileFootprint.x - 1 ) )
			return( Tile + new IntVector2( index, TileFootprint.y - 1 ) );
		index -= ( TileFootprint.x - 1 );
		if( index < ( TileFootprint.y - 1 ) )
			return( Tile + new IntVector2( TileFootprint.x - 1, TileFootprint.y - 1 - index ) );
		index -= ( TileFootprint.y - 1 );
		return( Tile + new IntVector2( TileFootprint.x - 1 - index, 0 ) );
	}

    /// <summary>
    /// Status effects are advanced before the behaviors run. Behaviors run in list order, and one
    /// returning Halt skips the rest for this upkeep step.
    /// </summary>
    public void UpkeepUpdate(int turnDeltaMS)
    {
        Stats.UpdateStatusEffects();

        for (int i = 0; i < m_behaviors.Count; i++)
        {
            BehaviorBase updatable = m_behaviors[i];
            BehaviorBase.UpdateResult result = updatable.UpkeepUpdate(this, turnDeltaMS);
            if (result == BehaviorBase.UpdateResult.Halt)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Only the first ResourceDrip in the list is asked, and it returns false when there is none.
    /// </summary>
    public bool IsBuildingDripMaxedOut()
    {
        for (int i = 0; i < m_behaviors.Count; i++)
        {
            BehaviorBase updatable = m_behaviors[i];
            if (updatable is ResourceDrip)
            {
                return updatable.IsBuildingDripMaxedOut(this);
            }
        }
        return false;
    }

    /// <summary>
    /// Has no body, so the movement phase of a turn leaves buildings unchanged.
    /// </summary>
    public void MovementUpdate(int turnDeltaMS)
    {
    }

    /// <summary>
    /// Uses foreach, so m_behaviors must not change during the loop or enumeration throws. Halt
    /// stops the remaining behaviors for this turn.
    /// </summary>
    public void CombatUpdate(int turnDeltaMS)
    {
        foreach (BehaviorBase updatable in m_behaviors)
        {
            BehaviorBase.UpdateResult result = updatable.CombatUpdate(this, turnDeltaMS);
            if (result == BehaviorBase.UpdateResult.Halt)
            {
                break;
            }
        }
    }

    /// <summary>
    /// During replay only status effects advance, and behaviors do not run.
    /// </summary>
    public void ReplayUpdate(int turnDeltaMS)
    {
        Stats.UpdateStatusEffects();
    }

    public uint CombatId
    {
        get;
        set;
    }

    public IntVector2 Tile
    {
        get { return m_data.position; }
        set
        {
            if (m_data.position != value)
            {
                m_data.position = value;
            }
        }
    }

    public IntVector2 TileFootprint
    {
        get { return new IntVector2(TieredBuildingData.size_x, TieredBuildingData.size_y); }
    }

    /// <summary>
    /// Returns the footprint centre in units of 100 per tile: Tile (3,4) with footprint (2,3) gives
    /// (300,400) + (100,150) = (400,550) in x and y.
    /// </summary>
    public IntVector3 Position
    {
        get { return Tile.ToIntVector3() * 100 + TileFootprint.ToIntVector3() * 100 / 2; }
    }

    /// <summary>
    /// A BFT_BORDER_PASSABLE floor shrinks the bounds by one tile on every side: a 4x4 at (2,2)
    /// gives a minimum of (300,300) and a size of (200,200) instead of (200,200) and (400,400).
    /// </summary>
    public IntBounds Bounds
    {
        get
        {
            IntVector2 tileMin = Tile * 100;
            IntVector2 actualSize = TileFootprint * 100;

            if (FloorType == BuildingFloorType.BFT_BORDER_PASSABLE)
            {
                return new IntBounds(tileMin + new IntVector2 (1, 1) * 100, actualSize - new IntVector2(2, 2) * 100);
            }
            return new IntBounds(tileMin, actualSize);
        }
    }

    public int MaxHitPoints
    {
        get { return BuildingStats.MaxHitPoints; }
        set
        {
            BuildingStats.MaxHitPoints = value;
        }
    }

    /// <summary>
    /// The replay records only changes that actually happen, so assigning the same value is not
    /// recorded.
    /// </summary>
    public int HitPoints
    {
        get { return BuildingStats.HitPoints; }
        set
        {
            if (BuildingStats.HitPoints != value)
            {
                BuildingStats.HitPoints = value;
                if (ReplayRecorder.Instance != null)
                {
                    ReplayRecorder.Instance.RecordHitPointsChanged(this);
                }
            }
        }
    }

    public bool Dead
    {
        get { return State == BuildingState.Claimed || State == BuildingState.Destroyed; }
    }

    /// <summary>
    /// Always reads null and discards any assignment, so buildings never track a last target.
    /// </summary>
    public IDungeonObject LastBuildingAttacked
    {
        get { return null; }
        set { }
    }

    /// <summary>
    /// The sender's LastBuildingAttacked is set even when this building is already dead. A dead
    /// building then absorbs nothing and returns 0.
    /// </summary>
    public uint ReceiveDamage(uint damage, IDungeonObject sender, DamageType damageType, string spellCast = "")
    {
        if (sender != null)
        {
            sender.LastBuildingAttacked = this;
        }

        if (Dead)
        {
            return 0;
        }

        // Any damage reveals a hidden trap, which runs OnRevealed through the property setter.
        if (!IsRevealed)
        {
            IsRevealed = true;
        }

        // Stats may scale the damage by damage type before it is clamped. Hit points are clamped
        // so they never go below zero: 50 damage against 30 hit points removes 30.
        Stats.ModifyDamage(ref damage, damageType);
        uint hitPointsChange = System.Math.Min(damage, (uint)HitPoints);

        HitPoints -= (int)(hitPointsChange);

        // Damage is credited to the spell when spellCast is given, or else to the sender's
        // creature type. Zero damage credits nothing and raises no DamageReceived.
        if (hitPointsChange > 0)
        {
            if (string.IsNullOrEmpty(spellCast))
            {
                if (sender != null)
                {
                    GameManager.CombatManager.AddCreatureTypeDamage(sender.CombatId, sender.Type, hitPointsChange);
                }
            }
            else
            {
                GameManager.CombatManager.AddSpellTypeDamage(spellCast, hitPointsChange);
            }
            OnDamageReceived(sender, (int)hitPointsChange);
        }

        // Raised with amount 0 for each stealable resource type on every hit, even one that
        // removes no hit points.
        if (ResourceAwarded != null)
        {
            foreach (var resourceType in ResourcesToSteal)
            {
                ResourceAwarded(resourceType, 0);
            }
        }
        // Reaching zero destroys the building only if it is attackable, or if the damage type
        // matches its burrowable or bombable flag. Otherwise it stays alive at zero hit points.
        if (HitPoints <= 0)
        {
            if (IsAttackable ||
                ((IsBurrowable && damageType == DamageType.DMG_BURROW) ||
                 (IsBombable && damageType == DamageType.DMG_SPELL_BOMB_WALL)) )
            { 
                // The state is set before the destruction events, so the layout removal has
                // already happened when listeners run.
                State = IsClaimable ? BuildingState.Claimed : BuildingState.Destroyed;

                if (DungeonObjectDestroyed != null)
                {
                    DungeonObjectDestroyed(this, sender, damageType);
                }
                if (SomeBuildingDestroyed != null)
                {
                    SomeBuildingDestroyed(this);
                }
                if (SomeBuildingDestroyedDetailed != null)
                {
                    SomeBuildingDestroyedDetailed(this, sender, damageType);
                }
            }
        }
        return hitPointsChange;
    }

    /// <summary>
    /// Heals at most the missing hit points: with 90 of 100 and a gain of 25, only 10 is applied
    /// and returned.
    /// </summary>
    public uint ReceiveHealing(uint lifeGain, IDungeonObject sender, HealingType healingType = HealingType.HEAL_NORMAL)
    {
        uint hitPointsChange = System.Math.Min(lifeGain, (uint)(MaxHitPoints - HitPoints));
        HitPoints += (int)hitPointsChange;

        if (hitPointsChange > 0)
        {
            OnHealingReceived(sender, (int)hitPointsChange);
        }

        return hitPointsChange;
    }

    /// <summary>
    /// A creature that does not surround buildings gets its own tile clamped into the pathing
    /// target rectangle. With a target of (5,5), an area of (3,3) and a creature at (2,6), the
    /// result is (5,6). Other requestors get their assigned tile if they have one, or else Tile; no
    /// new assignment is made here.
    /// </summary>
    public IntVector2 GetClosestAttackableTile(IDungeonObject requestor)
    {
        Creature creature = requestor as Creature;
        if (creature != null && !creature.ShouldSurroundBuildings)
        {
            IntVector2 creatureTile = creature.Tile;
            IntVector2 targetTile;
            IntVector2 targetArea;
            GetPathingTarget(out targetTile, out targetArea);
            creatureTile.Clamp(targetTile, targetTile + targetArea - IntVector2.One);
            return creatureTile;
        }

        IntVector2 pos;
        if (GetAttackerPos(requestor.CombatId, out pos))
        {
            return pos;
        }

        return Tile;
    }

    /// <summary>
    /// A 1x1 building is targeted whole. Larger ones shrink the target by one tile on each side
    /// when the layout cell at Tile is passable: a 4x4 at (2,2) becomes (3,3) with an area of
    /// (2,2).
    /// </summary>
    public void GetPathingTarget(out IntVector2 targetTile, out IntVector2 targetArea)
    {
        targetTile = Tile;
        targetArea = TileFootprint;

        if (TileFootprint == IntVector2.One) { return; }

        if (GameManager.Layout[Tile].IsPassable)
        {
            targetTile = targetTile + IntVector2.One;
            targetArea = targetArea - new IntVector2(2, 2);
        }
    }

    /// <summary>
    /// An attacker keeps the tile it was assigned earlier. Otherwise the perimeter tiles are ranked
    /// by squared distance, and the nearest one that is empty, or less crowded than the highest
    /// count seen so far, is taken and recorded through AddAttacker.
    /// </summary>
    public IntVector2 GetAttackPosition(IDungeonObject requestor)
    {
        IntVector2 pos;
        if (GetAttackerPos(requestor.CombatId, out pos))
        {
            return pos;
        }
        
        pos = Tile;

        List<PathTarget> pathTiles = new List<PathTarget>();
        for (int x = Tile.x ; x < Tile.x + TileFootprint.x; x++)
		{
            for (int y = Tile.y ; y < Tile.y + TileFootprint.y; y++)
            {
                if (x == Tile.x ||
                    x == Tile.x + TileFootprint.x - 1 ||
                    y == Tile.y       ||
                    y == Tile.y + TileFootprint.y - 1)
                {
                    // Squared Euclidean distance keeps the same ordering as true distance without
                    // a square root.
                    int distance = ((requestor.Tile.x - x) * (requestor.Tile.x - x) + (requestor.Tile.y - y) * (requestor.Tile.y - y));
                    pathTiles.Add(new PathTarget(new IntVector2(x, y), distance));
                }
            }
        }

        // if there were no target locations, then this attack position is invalid
        if (pathTiles.Count == 0)
            return pos;

        pathTiles.Sort(new SortByDistance());

        PathTarget newTarget = pathTiles[0];
        bool targetResolved = false;
        for (int i = 0; i < pathTiles.Count; i++)
        {
            PathTarget target = pathTiles[i];

            int numAttackers = 0;
            m_numAttackersPerLoc.TryGetValue(target.Position, out numAttackers);
            // The maximum is raised before comparing, so a tile whose count equals the maximum is
            // passed over. With nearest-first counts of 2, 2, 1 and a maximum of 2, the third tile
            // is picked.
            if (numAttackers > m_highestPopulationTile)
            {
                m_highestPopulationTile = numAttackers;
            }
            if (numAttackers == 0)
            {
                pos = new IntVector2(target.Position.x, target.Position.y);
                AddAttacker(requestor.CombatId, target.Position);
                targetResolved = true;
                break;
            }
            else if (numAttackers < m_highestPopulationTile)
            {
                pos = new IntVector2(target.Position.x, target.Position.y);
                AddAttacker(requestor.CombatId, target.Position);
                targetResolved = true;
                break;
            }
        }

        // If every tile is at the maximum count, the nearest tile is shared anyway.
        if (!targetResolved)
        {
            pos = new IntVector2(newTarget.Position.x, newTarget.Position.y);
            AddAttacker(requestor.CombatId, newTarget.Position);
        }

        return pos;
    }

    bool GetAttackerPos(uint combatId, out IntVector2 pos)
    {
        return m_attackers.TryGetValue(combatId, out pos);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate combat id. GetAttackPosition calls this only after its
    /// lookup for that id has failed.
    /// </summary>
    void AddAttacker(uint combatId, IntVector2 pos)
    {
        m_attackers.Add(combatId, pos);

        int numAttackers = 0;
        if (m_numAttackersPerLoc.TryGetValue(pos, out numAttackers))
        {
            m_numAttackersPerLoc[pos] = numAttackers + 1;
        }
        else
        {
            m_numAttackersPerLoc.Add(pos, 1);
        }
    }

    /// <summary>
    /// Drops only the id's tile assignment, so a later GetAttackPosition for that id picks a tile
    /// afresh. The per-tile counts in m_numAttackersPerLoc are not changed here.
    /// </summary>
    public void RemoveAttacker(IDungeonObject requestor)
    {
        if (m_attackers.ContainsKey(requestor.CombatId))
        {
            m_attackers.Remove(requestor.CombatId);
        }
    }

    public Stats Stats
    {
        get { return m_stats; }
    }

    /// <summary>
    /// When a disable with positive duration lands on a building that is not disabled yet, every
    /// creature targeting it is cleared first. Disabled is read before the effect is added, so the
    /// creature loop does not run for a building that is already disabled.
    /// </summary>
    public void AddStatusEffect(StatusFlag flag, int durationMS)
    {
        if (!Disabled && flag == StatusFlag.STATUS_DISABLE && durationMS > 0)
        {
            foreach (Creature creature in GameManager.CreatureManager.Creatures)
            {
                if (creature.Target == this)
                {
                    creature.Target = null;
                }
            }
        }

        Stats.AddStatusEffect(this, flag, durationMS);

        // replay code
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordAddStatusEffect(this, flag, durationMS);
        }
    }

    /// <summary>
    /// The removal is recorded for replay before it is attempted, whether or not anything is
    /// removed.
    /// </summary>
    public bool RemoveStatusEffect(StatusFlag flag, int count)
    {
        // replay code
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordRemoveStatusEffect(this, flag, count);
        }

        return Stats.RemoveStatusEffect(flag, count);
    }

    /// <summary>
    /// Re-raises the stats object's flag change with this building as the sender.
    /// </summary>
    private void OnStatusFlagChanged(StatusFlag flag, bool value)
    {
        if (StatusFlagChanged != null)
        {
            StatusFlagChanged(this, flag, value);
        }
    }

    public BuildingStats BuildingStats
    {
        get { return m_stats; }
        set { SetStats(value); }
    }

    /// <summary>
    /// Moves the StatusFlagChanged subscription from the old stats object to the new one. Assigning
    /// the same object returns early, so its handler is never attached twice.
    /// </summary>
    private void SetStats(BuildingStats stats)
    {
        if (m_stats == stats)
        {
            return;
        }

        if (m_stats != null)
        {
            m_stats.StatusFlagChanged -= OnStatusFlagChanged;
        }

        m_stats = stats;

        if (m_stats != null)
        {
            m_stats.StatusFlagChanged += OnStatusFlagChanged;
        }
    }

    /// <summary>
    /// This coroutine must be run by a MonoBehaviour, and it needs a DungeonBuildingController in
    /// the scene. Healing per step is MaxHitPoints divided by the number of intervals, at least 1:
    /// 1000 hit points with a 10 second duration and a 1 second interval heals 100 per step.
    /// </summary>
    public IEnumerator RegenPvPDamage()
    {
        DungeonBuildingController dc = (DungeonBuildingController)UnityEngine.Object.FindObjectOfType(typeof(DungeonBuildingController));
        float healPerInterval = Mathf.Max(1, MaxHitPoints / (dc.RegenDurationS / dc.RegenIntervalS));

        //walls are fully constructed after regen, not just partially constructed, even if they go down from tier 2 to tier 0
        bool doConstruction = (HitPoints == 0);
        int initialTier = Tier;
        
        while (HitPoints < MaxHitPoints)
        {
            ReceiveHealing((uint)healPerInterval, this);
            // RegenConstruction fires once, only when regeneration began from zero hit points and
            // the healed fraction passes RegenConstructionPercent.
            if (doConstruction && RegenConstruction != null && ((float)HitPoints / (float)MaxHitPoints) > dc.RegenConstructionPercent)
            {
                RegenConstruction();
                doConstruction = false;
            }

            yield return new WaitForSeconds(dc.RegenIntervalS);
        }

        // Passes the tier held when regeneration started, not the current one.
        if (RegenFinished != null)
        {
            RegenFinished(initialTier);
        }
        yield return null;
    }

    /// <summary>
    /// The harvest time is stored in the serialized record before listeners are told the amount.
    /// </summary>
    public void Harvest(long harvestTime, uint amount)
    {
        TimeOfLastHarvest = harvestTime;
        if (OnHarvested != null)
        {
            OnHarvested(amount);
        }
    }

    public void Upgrading()
    {
        if (OnUpgrading != null)
        {
            OnUpgrading();
        }
    }

    public void Upgraded()
    {
        // This building's attack may have changed with the upgrade, clear cached
        // values in case they changed.
        m_cachedHasAttack = null;
        m_cachedMaxSensorRadius = null;
        m_cachedSensorMode = null;

        // clear cached path data because something changed
        GameManager.Layout.UpgradeBuilding(this);

        if (OnUpgraded != null)
        {
            OnUpgraded();
        }
    }

    /// <summary>
    /// Only a consumed trap is rearmed, so TrapRearmed fires only when the flag actually changes.
    /// </summary>
    public void RearmTrap()
    {
        if (IsConsumedTrap)
        {
            m_data.consumed = false;
            OnTrapRearmed();
        }
    }

    /// <summary>
    /// This On method and the ones below only raise their event when it has listeners. Those marked
    /// virtual can be overridden by subclasses.
    /// </summary>
    protected virtual void OnDamageReceived(IDungeonObject sender, int delta)
    {
        if (DamageReceived != null)
        {
            DamageReceived(this, sender, delta);
        }
    }

    protected virtual void OnHealingReceived(IDungeonObject sender, int delta)
    {
        if (HealingReceived != null)
        {
            HealingReceived(this, sender, delta);
        }
    }

    protected virtual void OnBuildingStateChanged()
    {
        if (BuildingStateChanged != null)
        {
            BuildingStateChanged(this);
        }
    }

    public virtual void OnTrapReady()
    {
        if (TrapReady != null)
        {
            TrapReady(this);
        }
    }

    public void OnTrapPlaced()
    {
        if (TrapPlaced != null)
        {
            TrapPlaced(this);
        }
    }

    public void OnTrapRearmed()
    {
        if (TrapRearmed != null)
        {
            TrapRearmed(this);
        }
    }

    void OnMoving(bool isMoving)
    {
        if (Moving != null)
        {
            Moving(this, isMoving);
        }
    }

    void OnCanceled(bool removeBuilding)
    {
        if (Canceled != null)
        {
            Canceled(this, removeBuilding);
        }
    }

    protected virtual void OnProjectileFired(Projectile projectile)
    {
        if (ProjectileFired != null)
        {
            ProjectileFired(this, projectile);
        }
    }

    public void FireProjectile(Projectile projectile)
    {
        OnProjectileFired(projectile);
    }

    /// <summary>
    /// Notifies listeners, then records the attack for replay.
    /// </summary>
    public void OnAttack(IDungeonObject target)
    {
        if (Attack != null)
        {
            Attack(this, target);
        }

        // replay code
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordBuildingAttacked(this, target);
        }
    }

    /// <summary>
    /// For an attackable building, cached paths are cleared and every creature with a settled
    /// building target, except those whose type ignores this one, is queued to re-path with
    /// AttackObstacles mode. Its TargetPending flag keeps it from being queued twice. Calling this
    /// directly repeats the work even if the building was already revealed.
    /// </summary>
    public void OnRevealed()
    {
        if (IsAttackable)
        {
            GameManager.Layout.ClearCachedPaths();

            for (int i = 0; i < GameManager.CreatureManager.Creatures.Count; i++) 
            {
                Creature creature = GameManager.CreatureManager.Creatures[i];

                if (!creature.TargetPending && creature.Target != null && creature.Target is Building)
                {
                    if (creature.TieredCreatureData.ignore.Contains(Type))
                    {
                        continue;
                    }

                    creature.TargetPending = true;
                    GameManager.Layout.QueueRedirectToBuildingBasedOnPath(creature, this, creature.TieredCreatureData.priority_targets, creature.TieredCreatureData.secondary_priority_targets, DungeonLayout.PathMode.AttackObstacles);
                }
            }
        }
        
        if (GameManager.Spellbook != null && GameManager.Spellbook.ActiveSpell != null)
        {
            GameManager.Spellbook.ActiveSpell.HandleTrapReveal(this);
        }

        if (Revealed != null)
        {
            Revealed();
        }
    }

    public static bool IsTrapByName(string name)
    {
        // The name is compared after prefab stripping and ignoring case. Traps need the "trap_"
        // prefix, while doors match any name starting with "door", underscore or not.
        return DkUtil.StripPrefabName(name).StartsWith("trap_", StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsDoorByName(string name)
    {
        return DkUtil.StripPrefabName(name).StartsWith("door", StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsTrapOrDoorByName(string name)
    {
        return IsTrapByName(name) || IsDoorByName(name);
    }
}

/// <summary>
/// Sorts buildings nearest first from a fixed tile, using an approximate distance that accounts for
/// footprint size.
/// </summary>
public class BuildingDistComparer : IComparer<Building>
{
    IntVector2 m_pos = IntVector2.Zero;

    public BuildingDistComparer(IntVector2 pos)
    {
        m_pos = pos;
    }

    /// <summary>
    /// The key is the squared distance from the integer centre minus the square of half the x
    /// footprint. From (0,0), a 2x2 building at (4,0) scores 26 - 1 = 25 and a 1x1 at (3,0) scores
    /// 9, so the 1x1 sorts first.
    /// </summary>
    public int Compare(Building a, Building b)
    {
        IntVector2 aCenter = a.Tile + (a.TileFootprint / 2);
        int aRadius = a.TileFootprint.x / 2;

        IntVector2 bCenter = b.Tile + (b.TileFootprint / 2);
        int bRadius = b.TileFootprint.x / 2;

        int testa = (aCenter - m_pos).sqrMagnitude - (aRadius * aRadius);
        int testb = (bCenter - m_pos).sqrMagnitude - (bRadius * bRadius);
        if (testa > testb)
            return 1;
        else if (testb > testa)
            return -1;

        return 0;
    }

}
