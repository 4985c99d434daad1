/*
 * Builds the runtime dungeon from saved dungeon data. It creates a grid of cubes, turns each saved
 * building into a Building with computed hit points, marks building footprints on the cubes, and
 * then creates the path, creature and tombstone grids from the finished layout. Add, move, swap,
 * remove and destroy operations update the saved data, the building list and the cube flags, then
 * raise events; any cube change raised through OnCubeStateChanged also empties the per-bucket
 * cache of chosen target buildings. Creature targeting runs pathfinding on the large path grid at
 * up to seven requests per tick. Requests past that cap wait in a first-in, first-out queue that
 * ExecuteQueuedPathRequests drains after ClearPathRequests resets the counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DungeonLayout
{
    /// <summary>
    /// The order of steps matters: cubes first, then buildings, then footprint flags, and only then
    /// the three grids, which are handed this layout once its cubes and flags are in place.
    /// </summary>
    public DungeonLayout(DungeonData dungeonData)
    {
        m_width = dungeonData.size_x;
        m_height = dungeonData.size_y;
        m_cubes = new DungeonCube[m_width, m_height];
        m_buildings = new List<Building>();

        for (int x = 0; x < m_width; ++x)
        {
            for (int y = 0; y < m_height; ++y)
            {
                // Each cube gets its grid position and the rock value at the same index, so
                // dungeonData.rocks must be at least size_x by size_y.
                m_cubes[x, y] = new DungeonCube(new IntVector2(x, y), dungeonData.rocks[x, y]);
            }
        }

        for (int i = 0; i < dungeonData.buildings.Count; ++i)
        {
            DungeonData.Building savedBuilding = dungeonData.buildings[i];
            // Null entries in the saved list, and types with no tiered data, are skipped, so they
            // never reach m_buildings and get no footprint.
            if (savedBuilding == null)
            {
                continue;
            }

            TieredBuildingData tieredData = GameManager.CoreData.GetTieredBuildingData(savedBuilding.type);
            if (tieredData == null)
            {
                continue;
            }

            // In combat, consumed buildings and unbuilt traps are left out
            if (GameManager.CombatManager != null)
            {
                if (savedBuilding.consumed)
                {
                    continue;
                }
                if (Building.IsTrapByName(savedBuilding.type) && savedBuilding.tier < 0)
                {
                    continue;
                }
            }

            Building building = new Building(savedBuilding);
            BuildingStats baseStats = new BuildingStats();
            // A negative tier is read as tier 0 for the stats lookup, so an unbuilt trap loaded
            // outside combat still gets tier 0 hit points and damage modifiers.
            BuildingData tierData = tieredData.GetTier(building.Tier < 0 ? 0 : building.Tier);
            baseStats.HitPoints = baseStats.MaxHitPoints = tierData.hit_points;
            if (tierData.damage_modifiers != null)
            {
                for (int j = 0; j < tierData.damage_modifiers.Count; ++j)
                {
                    DamageModifierData modifier = tierData.damage_modifiers[j];
                    // Each modifier writes by damage type, so if two entries share a type, the
                    // later one wins.
                    baseStats.DamageModifiers[(DamageType)modifier.damage_type] = modifier.damage_scale;
                }
            }

            // Integer percent boost for defensive rooms, skipped for buildings that ignore health
            // boosts. Example: 500 hit points with a 20 bonus gives 500 + 500 * 20 / 100 = 600;
            // integer division truncates, so 333 with 10 gives 333 + 33 = 366.
            BoostCombat boost = GameManager.CoreData.Boosts.GetActiveCombatBoost(Creature.TeamType.Defensive);
            if (boost != null && !building.IgnoreHealthBoosts && boost.room_hp_bonus != 0)
            {
                baseStats.HitPoints += baseStats.HitPoints * boost.room_hp_bonus / 100;
                baseStats.MaxHitPoints += baseStats.MaxHitPoints * boost.room_hp_bonus / 100;
            }

            // num_bolstering_imps is a 1-based count used as an index, so one imp reads entry 0
            // and the percent arrays need at least that many entries. Both percents add together
            // when both bolster types are room hit points. The bonus applies on top of the boosted
            // value, so 600 with 15 percent gives 600 + (int)(90f) = 690.
            if (savedBuilding.num_bolstering_imps != 0)
            {
                int bolsterPercent = 0;
                if (tieredData.primary_imp_bolster_type == BolsterType.BOLSTER_ROOM_HP)
                {
                    bolsterPercent += tieredData.primary_imp_bolster_percents[savedBuilding.num_bolstering_imps - 1];
                }
                if (tieredData.secondary_imp_bolster_type == BolsterType.BOLSTER_ROOM_HP)
                {
                    bolsterPercent += tieredData.secondary_imp_bolster_percents[savedBuilding.num_bolstering_imps - 1];
                }
                baseStats.HitPoints += (int)(baseStats.HitPoints * bolsterPercent / 100f);
                baseStats.MaxHitPoints += (int)(baseStats.MaxHitPoints * bolsterPercent / 100f);
            }

            // BaseStats keeps the computed maximums; current HitPoints is set on its own just
            // below, so it can start lower than the maximum.
            building.BuildingStats = new BuildingStats();
            building.BuildingStats.BaseStats = baseStats;
            // In build mode, a stored PvP damage percent lowers current hit points. Example: if
            // MaxHitPoints is 690 and the percent is 25, damage is 690 * 25 / 100 = 172 and hit
            // points start at 518. Otherwise they start full.
            if (DkUtil.IsCurrentGameState<BuildModeState>() && building.BuildingData.pvp_damage_percent > 0u)
            {
                int damage = (int)building.BuildingData.pvp_damage_percent * building.MaxHitPoints / 100;
                building.BuildingStats.HitPoints = building.MaxHitPoints - damage;
            }
            else
            {
                building.BuildingStats.HitPoints = baseStats.HitPoints;
            }

            m_buildings.Add(building);
        }

        // Footprints are marked only after every saved building is in the list. Nothing can have
        // subscribed to CubeStateChanged yet, so these notifications only clear the still-empty
        // path cache.
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            UpdateBuildingFootprintCubes(m_buildings[i]);
        }

        // The grids get this layout only after cubes and footprint flags exist.
        m_largePathGrid = new DungeonPathGrid(this);
        m_creatureGrid = new DungeonCreatureGrid(this);
        m_tombstoneGrid = new DungeonTombstoneGrid(this);
    }

    private DungeonLayout()
    {
    }

    /// <summary>
    /// CubeStateChanged fires once per changed cube through OnCubeStateChanged; the building events
    /// fire through their matching On methods after the layout has been updated.
    /// </summary>
    public event CubeStateChangedHandler CubeStateChanged;
    public event BuildingAddedHandler BuildingAdded;
    public event BuildingMovedHandler BuildingMoved;
    public event BuildingRemovedHandler BuildingRemoved;
    public event BuildingUpgradedHandler BuildingUpgraded;

    /// <summary>
    /// Matches by substring, so a short type name also matches every longer type that contains it.
    /// Returns a new list, which is empty when nothing matches.
    /// </summary>
    public List<Building> GetAllBuildingsOfType(string type)
    {
        return m_buildings.FindAll(delegate(Building b)
        {
            return b.Type.Contains(type);
        });
    }
    
    //
    //  Dimensions
    //
    public int Width
    {
        get { return m_width; }
    }

    public int Height
    {
        get { return m_height; }
    }

    /// <summary>
    /// Builds a new value on each call from the fixed width and height.
    /// </summary>
    public IntVector2 Dimensions
    {
        get { return new IntVector2(m_width, m_height); }
    }

    //
    //  Geometry
    //
    public DungeonCube[,] Cubes
    {
        // Returns the live array itself, so writes through it change the layout directly without
        // raising any event or clearing the path cache.
        get { return m_cubes; }
    }

    public DungeonCube this[IntVector2 pos]
    {
        get
        {
            // Out-of-bounds on X or Y is undefined and should be treated as a black (non-existent) cube, so return null
            if(pos.x < 0 || pos.x >= m_width || pos.y < 0 || pos.y >= m_height)
            {
                return null;
            }

            return m_cubes[pos.x, pos.y];
        }
    }

    public DungeonCube this[int x, int y]
    {
        get
        {
            // Out-of-bounds on X or Y is undefined and should be treated as a black (non-existent) cube, so return null
            return this[new IntVector2(x, y)];
        }
    }

    public IEnumerable<DungeonCube> Area(IntVector2 tile, IntVector2 footprint)
    {
        // Same as the four-integer overload, with tile as the corner and footprint as width and
        // height.
        return Area(tile.x, tile.y, footprint.x, footprint.y);
    }

    /// <summary>
    /// Lazily yields the cubes of the rectangle, column by column, skipping any outside the grid.
    /// Example: Area(-1, -1, 3, 3) yields (0,0), (0,1), (1,0), (1,1). A width or height of zero or
    /// less yields nothing. Cubes are read through GameManager.Layout's indexer.
    /// </summary>
    public IEnumerable<DungeonCube> Area(int x, int y, int width, int height)
    {
        for (int ix = x; ix < x + width; ++ix)
        {
            if (ix < 0 || ix >= Width)
            {
                continue;
            }
            
            for (int iy = y; iy < y + height; ++iy)
            {
                if (iy < 0 || iy >= Height)
                {
                    continue;
                }
                
                yield return GameManager.Layout[ix, iy];
            }
        }
    }

    //
    //  Buildings
    //
    public List<Building> Buildings
    {
        // The live list; its order decides which building wins in the first-match lookups below.
        get { return m_buildings; }
    }

    /// <summary>
    /// Flattens the cube at the specified position
    /// </summary>
    /// <param name="pos">Position of the cube to flatten.</param>
    public void FlattenCube(IntVector2 pos)
    {
        // pos must be inside the grid: the indexer returns null outside it, and reading IsFlat
        // would then throw.
        DungeonCube cube = this[pos];
        // Only a raised cube changes, so flattening an already flat cube records, logs, plays and
        // notifies nothing.
        if (cube.IsFlat == false)
        {
            cube.AudioHack = true; // Hack to get this to properly update the mesh for audio layering purposes.
                                        
            //record for replayability
            if (ReplayRecorder.Instance != null)
            {
                ReplayRecorder.Instance.RecordFlattenCube(cube.Position);
            }
            if (DkUtil.IsCurrentGameState<BuildModeState>())
            {
                // Logs the old tile type, which is why this comes before SetTileType replaces it
                // with floor.
                TelemetryManager.LogDungeonDigResult(cube.TileType);
            }
                        
            cube.SetTileType(DungeonTileType.DTT_FLOOR);
            // Notifies after the type change, so listeners and the cleared path cache see the new
            // floor.
            OnCubeStateChanged(cube);
            
            EffectController.Play(GameManager.DigController.DigEffect, pos, EffectController.EffectPriority.DEFAULT);

            AudioController.PostEvent(AudioController.UiInteraction.CubeFlattened, pos);
            // The claim sound is added only in build mode; the dig effect and flatten sound play
            // in every mode.
            if (DkUtil.IsCurrentGameState<BuildModeState>())
            {
                AudioController.PostEvent(AudioController.UiInteraction.CubeClaimed, 0.0f);
            }
        }
    }

    /// <summary>
    /// Raises a flat cube at the specified position
    /// </summary>
    /// <param name="pos">Position of the cube to raise.</param>
    public void RaiseCube(IntVector2 pos)
    {
        // pos must be inside the grid, as in FlattenCube.
        DungeonCube cube = this[pos];
        // Only flat cubes are raised; raising a raised cube does nothing.
        if (cube.IsFlat == true)
        {
            cube.AudioHack = true; // Hack to get this to properly update the mesh for audio layering purposes.
            cube.SetTileType(DungeonTileType.DTT_PUNK_ROCK);

            if (GameManager.CombatManager == null)
            {
                // Unlike FlattenCube, this logs after SetTileType, so it records the new tile
                // type, and only when no combat manager exists.
                TelemetryManager.LogDungeonFillResult((uint)cube.TileType);
            }
            
            OnCubeStateChanged(cube);        
        }
    }

    /// <summary>
    /// Removes an obstruction from a floor the specified position
    /// </summary>
    /// <param name="pos">Position of the cube to clear the ContainsObstruction flag.</param>
    public void RemoveObstruction(IntVector2 pos)
    {
        // Clears all four building flags even if a building is still listed on this tile.
        // BlocksLineOfSight, BuildingWallType, the tile type and m_buildings are left unchanged.
        DungeonCube cube = this[pos];

        cube.ContainsPassableBuilding = false;
        cube.ContainsBuilding = false;
        cube.ContainsBurrowableBuilding = false;
        cube.ContainsObstruction = false;
        OnCubeStateChanged(cube);
    }

    /// <summary>
    /// Finds all the valid cubes around the specified position
    /// </summary>
    /// <param name="pos">The position of the cube to search for valid cubes around</param>
    public List<DungeonCube> GetSurroundingCubes(IntVector2 pos, bool diagonals = true)
    {
        // An out-of-range pos gives an empty list. Orthogonal cubes come first in the order
        // (x,y+1), (x+1,y), (x,y-1), (x-1,y), then corners (x-1,y+1), (x+1,y+1), (x+1,y-1),
        // (x-1,y-1). Example: (0,0) with diagonals gives (0,1), (1,0), (1,1).
        List<DungeonCube> cubes = new List<DungeonCube>();

        // Check that the position is valid
        if (pos.x < 0 || pos.x >= m_width || pos.y < 0 || pos.y >= m_height)
        {
            return cubes;
        }

        if ((pos.y + 1) < m_height)
        {
            cubes.Add(m_cubes[pos.x, pos.y+1]);
        }
        if ((pos.x + 1) < m_width)
        {
            cubes.Add(m_cubes[pos.x + 1, pos.y]);
        }
        if ((pos.y - 1) >= 0)
        {
            cubes.Add(m_cubes[pos.x, pos.y-1]);
        }
        if ((pos.x - 1) >= 0)
        {
            cubes.Add(m_cubes[pos.x - 1, pos.y]);
        }

        if (diagonals)
        {
            // Corner tiles
            if ((pos.x - 1) >= 0 && (pos.y + 1) < m_height)
            {
                cubes.Add(m_cubes[pos.x - 1, pos.y + 1]);
            }
            if ((pos.x + 1) < m_width && (pos.y + 1) < m_height)
            {
                cubes.Add(m_cubes[pos.x + 1, pos.y + 1]);
            }
            if ((pos.x + 1) < m_width && (pos.y - 1) >= 0)
            {
                cubes.Add(m_cubes[pos.x + 1, pos.y - 1]);
            }
            if ((pos.x - 1) >= 0 && (pos.y - 1) >= 0)
            {
                cubes.Add(m_cubes[pos.x - 1, pos.y - 1]);
            }
        }

        return cubes;
    }

    /// <summary>
    /// Finds whether there is a spot available for a building around a cube
    /// </summary>
    /// <param name="pos">Initial tile to check around</param>
    /// <param name="passableOverrideTiles">Additional tiles that should be treated like they are passable</param>
    /// <param name="impassableOverrideTiles">Additional tiles that should be treated like they are impassable</param>
    public bool IsCubeBlocked(IntVector2 pos, IntVector2[] passableOverrideTiles, IntVector2[] impassableOverrideTiles)
    {
        // Returns true only when none of the up to four in-range orthogonal neighbours counts as
        // passable under the overrides; diagonals and off-grid neighbours are not considered. The
        // &= evaluates every neighbour. pos itself must be inside the grid, because its neighbours
        // are indexed directly. With a single open neighbour, the result is false.
        bool valid = true;

        if ((pos.y + 1) < m_height)
        {
            valid &= !IsCubePassableWithOverrides(m_cubes[pos.x, pos.y + 1], passableOverrideTiles, impassableOverrideTiles);
        }
        if ((pos.x + 1) < m_width)
        {
            valid &= !IsCubePassableWithOverrides(m_cubes[pos.x + 1, pos.y], passableOverrideTiles, impassableOverrideTiles);
        }
        if ((pos.y - 1) >= 0)
        {
            valid &= !IsCubePassableWithOverrides(m_cubes[pos.x, pos.y - 1], passableOverrideTiles, impassableOverrideTiles);
        }
        if ((pos.x - 1) >= 0)
        {
            valid &= !IsCubePassableWithOverrides(m_cubes[pos.x - 1, pos.y], passableOverrideTiles, impassableOverrideTiles);
        }

        return valid;
    }

    /// <summary>
    /// The passable list is checked first, so a tile in both arrays counts as passable. Without
    /// overrides, a cube that holds an obstruction also counts as passable. Positions are matched
    /// with Array.IndexOf, which uses IntVector2 equality.
    /// </summary>
    private bool IsCubePassableWithOverrides(DungeonCube cube, IntVector2[] passableOverrideTiles, IntVector2[] impassableOverrideTiles)
    {
        if (passableOverrideTiles != null && Array.IndexOf(passableOverrideTiles, cube.Position) >= 0)
        {
            return true;
        }

        if (impassableOverrideTiles != null && Array.IndexOf(impassableOverrideTiles, cube.Position) >= 0)
        {
            return false;
        }

        return (cube.IsPassable == true || cube.ContainsObstruction == true);
    }

    /// <summary>
    /// Returns the cost of rearming all the traps in the dungeon
    /// </summary>
    public int RearmAllTrapsCost()
    {
        // Sums the rearm gold of consumed traps at each trap's current tier, cast from unsigned to
        // int. It iterates GameManager.Layout's buildings rather than this instance's list.
        int cost = 0;
        for (int i = 0; i < GameManager.Layout.Buildings.Count; ++i)
        {
            Building building = GameManager.Layout.Buildings[i];

            if (building.IsConsumedTrap)
            {
                cost += (int)building.TieredBuildingData.GetTier(building.Tier).gold_rearm_cost;
            }
        }
        return cost;
    }

    /// <summary>
    /// Gets the building occupying the specified position, if one exists
    /// </summary>
    /// <param name="position">The tile to check for an occupying building</param>
    public Building GetBuildingAt(IntVector2 position)
    {
        // Matches only a building's anchor Tile, not the other cubes it covers; use GetBuildingOn
        // for any covered tile. The first match in list order wins.
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            if (building.Tile == position)
            {   
                return building;
            }
        }
        return null;
    }

    public Building GetBuildingOn(IntVector2 tile)
    {
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            // Extent is the inclusive last tile, so a 2x2 building at (4,4) with Extent (5,5)
            // covers x and y from 4 to 5. The first match in list order wins.
            if (tile.x >= building.Tile.x &&
                tile.y >= building.Tile.y &&
                tile.x <= building.Extent.x &&
                tile.y <= building.Extent.y)
            {
                return building;
            }
        }

        return null;
    }

    public List<Building> GetBuildingsInArea(IntVector2 pos, IntVector2 extent, bool onlyAttackable = false)
    {
        // Returns null rather than an empty list when nothing qualifies, so callers must check for
        // null.
        List<Building> buildings = null;

        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            
            // On each axis, a building is rejected only when pos and extent are both before its
            // Tile or both past its Extent. Example: a building from (4,4) to (5,5) and a query
            // from (0,0) to (3,3) fail the x test, because 0 < 4 and 3 < 4.
            if(pos.x < building.Tile.x)
            {
                if(extent.x < building.Tile.x)
                {
                    continue;
                }               
            }
            
            if(pos.y < building.Tile.y)
            {
                if(extent.y < building.Tile.y)
                {
                    continue;
                }
            }
            
            if(pos.x > building.Extent.x)
            {
                if(extent.x > building.Extent.x)
                {
                    continue;
                }
            }
            if(pos.y > building.Extent.y)
            {
                if(extent.y > building.Extent.y)
                {
                    continue;
                }
            }
            if (onlyAttackable && !building.IsAttackable)
            {
                continue;
            }
            if (buildings == null)
            {
                buildings = new List<Building>();
            }
            buildings.Add(building);
        }
        return buildings;
    }

    public List<Building> GetValidEntrances(string name = null)
    {
        // The heart is read only for candidates that pass the spawn, name and tier checks, because
        // && short-circuits. A null name accepts any spawn location; otherwise the type must
        // contain it. Tier must be above 0, and a path must exist from the heart's tile without
        // burrowing.
        Building heart = GameManager.Layout.GetDungeonHeart();
        List<Building> buildings = m_buildings.FindAll(delegate(Building b)
        {
            bool isStartingTrapDoor = b.IsSpawnLocation && (name != null ? b.Type.Contains(name) : true);
            return isStartingTrapDoor && (b.Tier > 0) && GameManager.Layout.LargePathGrid.HasPath(heart.Tile, b.Tile, true, DungeonPathGrid.CanBurrow.DISALLOW_BURROW);
        });

        return buildings;        
    }

    public Building GetDungeonHeart()
    {
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            // First building whose type contains the substring; null if there is none.
            if (building.Type.Contains("dungeon_heart"))
            {
                return building;
            }
        }
        return null;
    }

    public void ClearFootprintCubes(IntVector2 tile, IntVector2 footprint, bool obstruction = false)
    {
        // Always notifies every listener. Passing obstruction as true leaves the cubes marked as
        // obstructions instead of clear.
        ClearFootprintCubes(tile, footprint, Visibility.AllListeners, obstruction);
    }

    // Only clears building information on the cube, does not touch type
    // Pass in flag to change whether listeners will be informed of the cube state changes
    private void ClearFootprintCubes(IntVector2 tile, IntVector2 footprint, Visibility visibility, bool obstruction = false)
    {
        // AllListeners raises the cube event and clears the path cache. ForcePathGrids updates
        // only the large path grid directly, with no event and no cache clear. Cubes are reached
        // through Area, so an area that runs off the grid is clipped.
        foreach (DungeonCube cube in GameManager.Layout.Area(tile, footprint))
        {
            cube.ContainsBuilding = false;
            cube.ContainsBurrowableBuilding = false;
            cube.ContainsObstruction = obstruction;
            cube.ContainsPassableBuilding = false;
            cube.BlocksLineOfSight = false;
            cube.BuildingWallType = BuildingWallType.None;
            switch (visibility)
            {
                case Visibility.AllListeners:
                    OnCubeStateChanged(cube);
                    break;
                case Visibility.ForcePathGrids:
                    m_largePathGrid.layout_CubeStateChanged(cube);
                    break;
                default:
                    break;
            }
        }
    }

    public void UpdateBuildingFootprintCubes(Building building)
    {
        UpdateBuildingFootprintCubes(building, Visibility.AllListeners);
    }

    // Only updates building information in the cube, does not touch type
    // Pass in flag to change whether listeners will be informed of the cube state changes
    private void UpdateBuildingFootprintCubes(Building building, Visibility visibility)
    {
        // Do not update tile information if the building is moving
        if (building.IsMoving)
        {
            return;
        }

        // Walks Tile to Extent inclusive and indexes m_cubes directly, so the footprint must lie
        // inside the grid. Flags are only ever set to true here, which is why callers clear the
        // old footprint first.
        for (int x = building.Tile.x; x <= building.Extent.x; ++x)
        {
            for (int y = building.Tile.y; y <= building.Extent.y; ++y)
            {
                DungeonCube cube = m_cubes[x, y];

                cube.ContainsBuilding = true;
                if (building.IsBurrowable)
                {
                    cube.ContainsBurrowableBuilding = true;
                }
                if (building.BlocksLineOfSight)
                {
                    cube.BlocksLineOfSight = true;
                }
                if (building.BuildingMeshController != null)
                {
                    cube.BuildingWallType = building.BuildingMeshController.WallType;
                }
                // An obstruction makes its cubes non-passable obstructions. Non-obstructions never
                // touch ContainsObstruction, so a value left by ClearFootprintCubes stays.
                if (building.IsObstruction)
                {
                    cube.ContainsPassableBuilding = false;
                    cube.ContainsObstruction = building.IsObstruction;
                }
                else
                {
                    switch (building.FloorType)
                    {
                        case BuildingFloorType.BFT_PASSABLE:
                            cube.ContainsPassableBuilding = true;
                            break;
                        case BuildingFloorType.BFT_NOT_PASSABLE:
                            cube.ContainsPassableBuilding = false;
                            break;
                        case BuildingFloorType.BFT_BORDER_PASSABLE:
                            // Border-passable buildings block only interior cells. Example: 4x4 at
                            // (0,0) to (3,3) leaves the twelve edge cells passable and blocks
                            // (1..2,1..2); 3x3 blocks only the centre; 2x2 blocks nothing.
                            cube.ContainsPassableBuilding = !(x > building.Tile.x && y > building.Tile.y && x < building.Extent.x && y < building.Extent.y);
                            break;
                    }
                }

                switch (visibility)
                {
                    case Visibility.AllListeners:
                        OnCubeStateChanged(cube);
                        break;
                    case Visibility.ForcePathGrids:
                        m_largePathGrid.layout_CubeStateChanged(cube);
                        break;
                    default:
                        break;
                }
            } // End of Y loop
        } // End of X loop
    }

    public Building FindBuildingWithCombatId(uint combatId)
    {
        // Linear search; the first match wins, and the result is null when no building has this
        // combat id.
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            if (building.CombatId == combatId)
            {   
                return building;
            }
        }
        return null;
    }

    //
    //  Pathing
    //
    public DungeonPathGrid LargePathGrid
    {
        get { return m_largePathGrid; }
    }

    public DungeonPathGrid GetPathGrid()
    {
        // Returns the same object as LargePathGrid.
        return m_largePathGrid;
    }

    public void SetCubeWeight(DungeonCube cube, int weight)
    {
        // Ignored when no path grid exists, as with the private constructor.
        if(m_largePathGrid != null) m_largePathGrid.SetCubeWeight(cube, weight);
    }
    
    public DungeonCreatureGrid CreatureGrid
    {
        get { return m_creatureGrid; }
    }
    
    public DungeonTombstoneGrid TombstoneGrid
    {
        get { return m_tombstoneGrid; }
    }

    //
    //  Manipulation
    //
    public void AddBuilding(Building building)
    {
        // Saved data, then the list, then cube flags with notifications, then BuildingAdded, so
        // handlers see the building already placed.
        GameManager.DungeonData.AddBuilding(building.BuildingData);
        m_buildings.Add(building);
        UpdateBuildingFootprintCubes(building, Visibility.AllListeners);
        OnBuildingAdded(building);
    }

    public void AddBuildingQuietly(Building building)
    {
        GameManager.DungeonData.AddBuilding(building.BuildingData);
        m_buildings.Add(building);
        // ForcePathGrids keeps the path grid current while skipping cube events and the path-cache
        // clear; BuildingAdded is not raised either.
        UpdateBuildingFootprintCubes(building, Visibility.ForcePathGrids);
        // Do not inform listeners - the only listener looks for all cube changes and forces walls everywhere to update
        // This would be fine, except that the map-modes call this every time they load, so be silent
    }

    public void MoveBuilding(Building building, IntVector2 pos)
    {
        TelemetryManager.LogMoveBuilding(building.Type, building.Tier.ToString());
        
        // The old tile is captured before Tile changes, because it is needed to clear the old
        // footprint, move jobs and report the move.
        IntVector2 oldPos = building.Tile;

        building.Tile = pos;
        // Clearing before marking means that where old and new areas overlap, the shared cubes end
        // up occupied.
        ClearFootprintCubes(oldPos, building.TileFootprint);
        UpdateBuildingFootprintCubes(building);

        // Move jobs as well if they're seated on this
        if (GameManager.JobManager != null)
        {
            // Only a job anchored at the old Tile moves with the building; bolster jobs tied to
            // the building are moved as a separate step.
            Job job = GameManager.JobManager.GetJobAt(oldPos);
            if (job != null)
            {
                GameManager.JobManager.MoveJob(oldPos, pos);
            }

            GameManager.JobManager.MoveBolsterJobs(building);
        }
        OnBuildingMoved(building, oldPos);
    }

    public void SwapBuildings(Building building1, Building building2)
    {
        IntVector2 building1OldTile = building1.Tile;
        IntVector2 building2OldTile = building2.Tile;

        // Tiles are exchanged first, and sounds play at each building's new position. When both
        // arguments are the same building, its tile is unchanged and no sound plays, but its
        // footprint is still cleared and marked again.
        building1.Tile = building2OldTile;
        building2.Tile = building1OldTile;

        if (building1 != building2)
        {
            if (building1.IsTrapOrDoor == false)
            {
                AudioController.PostEvent(AudioController.UiInteraction.RoomSwap, building2OldTile);
            }
            else
            {
                AudioController.PostEvent(AudioController.UiInteraction.TrapSwap, building2OldTile);
            }

            if (building2.IsTrapOrDoor == false)
            {
                AudioController.PostEvent(AudioController.UiInteraction.RoomSwap, building1OldTile);
            }
            else
            {
                AudioController.PostEvent(AudioController.UiInteraction.TrapSwap, building1OldTile);
            }
        }

        // Both old footprints are cleared before either new one is marked, so cubes shared by an
        // old and a new area end up occupied.
        ClearFootprintCubes(building1OldTile, building1.TileFootprint);
        ClearFootprintCubes(building2OldTile, building2.TileFootprint);

        UpdateBuildingFootprintCubes(building1);
        UpdateBuildingFootprintCubes(building2);

        // Move jobs as well if they're seated on this
        if (GameManager.JobManager != null)
        {
            Job job1 = GameManager.JobManager.GetJobAt(building1OldTile);
            Job job2 = GameManager.JobManager.GetJobAt(building2OldTile);
            
            // Jobs follow their buildings: when both old tiles have jobs they are swapped, and
            // when only one does it is moved to the other tile.
            if (job1 != null && job2 != null)
            {
                GameManager.JobManager.SwapJobs(building1OldTile, building2OldTile);
            }
            else if (job1 != null)
            {
                GameManager.JobManager.MoveJob(building1OldTile, building2OldTile);
            }
            else if (job2 != null)
            {
                GameManager.JobManager.MoveJob(building2OldTile, building1OldTile);
            }
        }
        
        // Both moves are reported, each with its own old tile.
        OnBuildingMoved(building1, building1OldTile);
        OnBuildingMoved(building2, building2OldTile);
    }

    /// <summary>
    /// Destroy a building in the dungeon
    /// </summary>
    /// <param name="building">Pointer to building to destroy</param>
    public void DestroyBuilding(Building building)
    {
        // Remove from Turn Manager if required
        GameManager.TurnManager.Remove(building);

        // The building stays in m_buildings and the saved data; only its cubes change. Trap and
        // door cubes become destroyed floor with building flags and wall type cleared, while
        // BlocksLineOfSight is left as it was.
        if (building.IsTrapOrDoor)
        {
            bool wasRaised = building.BuildingMeshController != null && building.BuildingMeshController.WallType == BuildingWallType.RaisedBuilding;
            foreach(DungeonCube cube in GameManager.Layout.Area(building.Tile, building.TileFootprint))
            {
                cube.TileType               = DungeonTileType.DTT_DESTROYED_FLOOR;
                cube.ContainsBuilding       = false;
                cube.ContainsBurrowableBuilding = false;
                cube.ContainsObstruction    = false;
                cube.ContainsPassableBuilding = false;
                cube.BuildingWallType       = BuildingWallType.None;
                if (wasRaised)
                {
                    // Only update listeners when they are affected
                    OnCubeStateChanged(cube);
                }
            }

            // Trigger a mesh refresh
            foreach (DungeonCube cube in GameManager.Layout.Area(building.Tile - IntVector2.One, building.TileFootprint + new IntVector2(2, 2)))
            {
                GameManager.DungeonMeshController.UpdateCube(cube, false);
            }
        }
        else
        {
            // For other buildings, only the passable flag is set; no cube event fires and the
            // cache is not cleared.
            foreach (DungeonCube cube in GameManager.Layout.Area(building.Tile, building.TileFootprint))
            {
                cube.ContainsPassableBuilding   = true;
            }
        }

        // BuildingRemoved is raised in both branches.
        OnBuildingRemoved(building);
    }
    
    public void RemoveBuilding(Building building)
    {
        // Clears cubes with notifications, then drops the saved data and the list entry; this
        // method itself does not raise BuildingRemoved.
        ClearFootprintCubes(building.Tile, building.TileFootprint);
        GameManager.DungeonData.RemoveBuilding(building.BuildingData);
        m_buildings.Remove(building);
        // Leave it up to any managers that hold references to the building to handle the OnBuildingRemoved event
    }

    public void RemoveBuildingQuietly(Building building)
    {
        GameManager.DungeonData.RemoveBuilding(building.BuildingData);
        m_buildings.Remove(building);
        // Unlike RemoveBuilding, the cubes are cleared last and only the large path grid is told.
        ClearFootprintCubes(building.Tile, building.TileFootprint, Visibility.ForcePathGrids);
    }

    public void UpgradeBuilding(Building building)
    {
        // Changes only the saved data and raises the event; cube flags and stats are not
        // recomputed here.
        GameManager.DungeonData.UpgradeBuilding(building.BuildingData);
        OnBuildingUpgraded(building);
    }

    public int GetBuildingCount(string buildingType)
    {
        int count = 0;
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            // Exact type match, unlike the substring match in GetAllBuildingsOfType.
            if (building.Type.Equals(buildingType))
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Reads only the first building of exactly this type; returns 0 when none exists.
    /// </summary>
    public int GetNumBolsteredImps(string buildingType)
    {
        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            if (building.Type.Equals(buildingType))
            {
                return building.BuildingData.num_bolstering_imps;
            }
        }
        return 0;
    }

    public bool IsSpaceForBuilding(TieredBuildingData buildingData, Building swappableBuilding = null)
    {
        // No early exit: it scans the whole grid even though one valid tile would be enough.
        return GetValidSpacesForBuilding(buildingData, swappableBuilding).Count > 0;
    }

    public List<IntVector2> GetValidSpacesForBuilding(TieredBuildingData buildingData, Building swappableBuilding = null)
    {
        List<IntVector2> validTiles = new List<IntVector2>();
        
        // Asks BuildManager about every tile in x-major order, so the cost is Width times Height
        // checks.
        for (int x = 0; x < Width; ++x)
        {
            for (int y = 0; y < Height; ++y)
            {
                IntVector2 position = new IntVector2(x, y);

                if (GameManager.BuildManager.CanBuildAtLocation(position, buildingData, swappableBuilding))
                {
                    validTiles.Add(position);
                }
            }
        }

        return validTiles;
    }

    public void ClearCachedPaths()
    {
        // Empties each bucket's dictionary but keeps the bucket keys.
        foreach (Dictionary<IntVector2, Building> cachedPaths in m_cachedClosestBuildingPerCreatureType.Values)
        {
            cachedPaths.Clear();
        }
    }

    protected virtual void OnCubeStateChanged(DungeonCube cube)
    {
        // Runs before the event, so no cached target choice survives a change to any cube.
        ClearCachedPaths();

        if(CubeStateChanged != null)
        {
            CubeStateChanged(cube);
        }
    }

    protected virtual void OnBuildingAdded(Building building)
    {
        if(BuildingAdded != null)
        {
            BuildingAdded(building);
        }
    }

    protected virtual void OnBuildingMoved(Building building, IntVector2 previousPos)
    {
        if(BuildingMoved != null)
        {
            BuildingMoved(building, previousPos);
        }
    }

    protected virtual void OnBuildingRemoved(Building building)
    {
        if(BuildingRemoved != null)
        {
            BuildingRemoved(building);
        }
    }

    protected virtual void OnBuildingUpgraded(Building building)
    {
        if (BuildingUpgraded != null)
        {
            BuildingUpgraded(building);
        }
    }
    
    public Creature GetClosestCreature(IntVector3 moveGridPos, Creature.TeamType teamFilter,
        List<string> ignoreList = null, 
        List<string> threatList = null)
    {
        // The head of the distance-sorted list, or null when no creature matches.
        List<Creature> creatures = GetClosestCreatures(moveGridPos, teamFilter, ignoreList, threatList);
        if (creatures != null && creatures.Count > 0)
        {
            return creatures[0];
        }

        return null;
    }
    
    public List<Creature> GetClosestCreatures(IntVector3 moveGridPos, Creature.TeamType teamFilter,
        List<string> ignoreList = null, 
        List<string> threatList = null)
    {
        // Move-grid x and z divided by 100 give the tile, matching the 100-unit tiles in
        // HasLineOfSight. Example: (350, 0, 1220) gives tile (3, 12).
        IntVector2 tile = new IntVector2(moveGridPos.x / 100, moveGridPos.z / 100);

        List<Creature> creatures = GameManager.CreatureManager.Creatures;
        
        List<Creature> activeCreaturesOfTeam = creatures.FindAll(delegate(Creature creature)
        {
            // A null threat list allows every type, and a null ignore list excludes none. Dead
            // creatures and other teams are always dropped. The result is sorted by distance, and
            // it can be empty but is not null.
            bool allowInThreatList = threatList == null || threatList.Contains(creature.StrippedType);
            bool allowNotInIgnoreList = ignoreList == null || ignoreList.Contains(creature.StrippedType) == false;
            return !creature.Dead && 
                   creature.Team == teamFilter && 
                   allowInThreatList && 
                   allowNotInIgnoreList;
        });

        activeCreaturesOfTeam.Sort(new CreatureDistComparer(tile));

        return activeCreaturesOfTeam;
    }
    
    public Creature GetClosestCreature(IntVector3 moveGridPos, int radiusInTiles, Creature.TeamType teamFilter, 
        LineOfSight los, 
        List<string> ignoreList = null, 
        List<string> threatList = null)
    {
        // The search box is the tile plus or minus the radius, clamped to the grid. Example: tile
        // (2,9), radius 5 on a 20x10 grid gives corners (-3,4) to (0,4) and (7,14) to (7,9).
        // Despite their names, extent and usedExtent are the box's minimum and maximum corners.
        IntVector2 tile = new IntVector2(moveGridPos.x / 100, moveGridPos.z / 100);
        IntVector2 radius = new IntVector2(radiusInTiles, radiusInTiles);
        // Clamp the search area
        IntVector2 dungeonMax = new IntVector2(m_width - 1, m_height - 1);
        IntVector2 extent = tile - radius;
        extent.Clamp(IntVector2.Zero, dungeonMax);
        IntVector2 usedExtent = tile + radius;
        usedExtent.Clamp(IntVector2.Zero, dungeonMax);

        // Clamp it between 0 and width/height before getting in creature grids
        List<Creature> creatures = CreatureGrid.GetCreaturesInArea(extent, usedExtent, teamFilter, ignoreList: ignoreList, threatList: threatList);

        if (creatures != null)
        {
            CreatureDistComparer dc = new CreatureDistComparer(tile);
            creatures.Sort(dc);
            // Sorted by distance, the loop stops at the first creature outside the radius and
            // treats all later ones as farther. Unless los is Ignore, blocked creatures are passed
            // over and the next closest is tried.
            for (int i = 0; i < creatures.Count; ++i)
            {
                Creature creature = creatures[i];
                if (!creature.Tile.IsWithinRadiusOf(tile, radiusInTiles))
                {
                    break;
                }

                if (los != LineOfSight.Ignore)
                {
                    if (!HasLineOfSight(moveGridPos, creature.Position))
                    {
                        continue;
                    }
                }

                return creature;
            }
        }

        return null;
    }
    
    public Creature GetClosestVisibleCreature(IntVector3 moveGridPos, int radiusInTiles, Creature.TeamType teamFilter, List<string> ignoreList = null, List<string> threatList = null)
    {
        // Uses Observe so line of sight is checked.
        return GetClosestCreature(moveGridPos, radiusInTiles, teamFilter, LineOfSight.Observe, ignoreList, threatList);        
    }

    public List<Creature> GetClosestVisibleCreatures(IntVector3 moveGridPos, int radiusInTiles, Creature.TeamType teamFilter, 
        List<string> ignoreList = null, 
        List<string> threatList = null)
    {
        // Uses the same box and radius rules as GetClosestCreature, but collects every creature
        // with line of sight in distance order. The result is an empty list, not null, when none
        // qualify.
        IntVector2 tile = new IntVector2(moveGridPos.x / 100, moveGridPos.z / 100);
        IntVector2 radius = new IntVector2(radiusInTiles, radiusInTiles);
        // Clamp the search area
        IntVector2 dungeonMax = new IntVector2(m_width - 1, m_height - 1);
        IntVector2 extent = tile - radius;
        extent.Clamp(IntVector2.Zero, dungeonMax);
        IntVector2 usedExtent = tile + radius;
        usedExtent.Clamp(IntVector2.Zero, dungeonMax);

        // Clamp it between 0 and width/height before getting in creature grids
        List<Creature> creatures = CreatureGrid.GetCreaturesInArea(extent, usedExtent, teamFilter, ignoreList:ignoreList, threatList: threatList);
        int totalCreatures = 0;
        if ( creatures != null)
        {
            totalCreatures = creatures.Count;
        }

        List<Creature> visibleCreatures = new List<Creature>(totalCreatures);
        if (creatures != null)
        {
            CreatureDistComparer dc = new CreatureDistComparer(tile);
            creatures.Sort(dc);
            for (int i = 0; i < creatures.Count; ++i)
            {
                Creature creature = creatures[i];
                if (!creature.Tile.IsWithinRadiusOf(tile, radiusInTiles))
                {
                    break;
                }

                if (HasLineOfSight(moveGridPos, creature.Position))
                {
                    visibleCreatures.Add(creature);
                }
            }
        }
        return visibleCreatures;
    }

    public Building GetClosestBuilding(IDungeonObject origin, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities)
    {
        // All four best values start at int.MaxValue, so the first eligible building always wins
        // the first comparison. The result is null when no living, attackable, non-door building
        // exists.
        Building closestBuilding = null;
        int closestDistance = int.MaxValue;
        int closestPriority = int.MaxValue;
        int closestSecondaryPriority = int.MaxValue;

        for (int i = 0; i < m_buildings.Count; ++i)
        {
            Building building = m_buildings[i];
            if (building.Dead == false && building.IsAttackable && building.IsDoor == false)
            {
                // First decide if this building is eligible based on building priority vs best so far
                int buildingPriority;
                // A type missing from the priorities gets int.MaxValue, the worst rank, since
                // lower priority values win.
                if (!buildingPriorities.TryGetValue(building.StrippedType, out buildingPriority))
                {
                    buildingPriority = int.MaxValue;
                }
                if (buildingPriority > closestPriority)
                {
                    continue;
                }
                // If it passed, collect the secondary priority (which determines which wins in a tiebreak)
                int secondaryBuildingPriority;
                if (!secondaryBuildingPriorities.TryGetValue(building.StrippedType, out secondaryBuildingPriority))
                {
                    secondaryBuildingPriority = int.MaxValue;
                }
                // Then check distance
                IntVector2 tile = building.Tile + (building.TileFootprint / 2);
                // However, pretend the building is quite small, since we want to count visible "edges" as well.
                int halfFootprintInTiles = building.TileFootprint.x / 2;
                int distance = (tile - origin.Tile).sqrMagnitude - (halfFootprintInTiles * halfFootprintInTiles);

                // A better priority replaces the best even if farther. At equal distance, the
                // secondary priority decides, with <= letting the later building in list order win
                // exact ties.
                if (distance < closestDistance || (distance == closestDistance && secondaryBuildingPriority <= closestSecondaryPriority) || buildingPriority < closestPriority)
                {
                    closestBuilding = building;
                    closestDistance = distance;
                    closestPriority = buildingPriority;
                    closestSecondaryPriority = secondaryBuildingPriority;
                }
            }
        }

        return closestBuilding;
    }

    public void QueueClosestBuildingBasedOnPath(Creature creature, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities, PathMode pathMode)
    {
        // only insert if there is not already a request to retarget this building
        if (!m_pathRequestQueue.Any(r => r.Creature == creature))
        {
            PathRequest request;
            if (creature.Team == Creature.TeamType.Offensive && creature.IsRanged && creature.CombatMovement.ignore_los)
            {
                if (creature.OverrideDesiredDistance >= 0)
                {
                    request = new PathRequest(creature, buildingPriorities, secondaryBuildingPriorities, pathMode, creature.OverrideDesiredDistance);
                }
                else
                {
                    request = new PathRequest(creature, buildingPriorities, secondaryBuildingPriorities, pathMode, creature.CombatMovement.desired_distance);
                }
            }
            else
            {
                request = new PathRequest(creature, buildingPriorities, secondaryBuildingPriorities, pathMode);
            }

            // Under the per-tick cap, the request runs at once; otherwise it joins the tail of the
            // queue.
            if (m_pathRequestsThisTick < c_MAX_PATH_REQUESTS_PER_TICK)
            {
                ExecutePathRequest(request);
            }
            else
            {
                m_pathRequestQueue.AddLast(request);
            }
        }
    }

    /// <summary>
    /// Runs at once, neither queued nor counted against the per-tick cap, and compares only the
    /// current target with the new building.
    /// </summary>
    public void QueueRedirectToBuildingBasedOnPath(Creature creature, Building building, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities, PathMode pathMode)
    {
        // Just in case the target got changed somewhere along the way
        if (!(creature.Target is Building))
            return;

        int? goalRadius = null;
        // Uses the same goal-radius rule as QueueClosestBuildingBasedOnPath.
        if (creature.Team == Creature.TeamType.Offensive && creature.IsRanged && creature.CombatMovement.ignore_los) {
            if (creature.OverrideDesiredDistance >= 0)
            {
                goalRadius = creature.OverrideDesiredDistance;
            }
            else
            {
                goalRadius = creature.CombatMovement.desired_distance;
            }
        }

        creature.NextTargetBuilding = GetCloserBuildingBasedOnPath(creature.Tile, buildingPriorities, secondaryBuildingPriorities, pathMode, creature.Target as Building, building, goalRadius);
        // Clears the pending flag even when the current target is kept.
        creature.TargetPending = false;
    }

    private Building GetClosestBuildingBasedOnPath(PathRequest pathRequest)
    {
        return GetClosestBuildingBasedOnPath(
                pathRequest.Creature,
                pathRequest.BuildingPriorities,
                pathRequest.SecondaryBuildingPriorities,
                pathRequest.PathMode,
                pathRequest.GoalRadius
        );
    }

    /// <summary>
    /// Returns null when no building is reachable. The chosen building goes into the cache before
    /// any obstacle redirect, so the cache holds the real target, not the wall in front of it.
    /// </summary>
    private Building GetClosestBuildingBasedOnPath(IDungeonObject origin, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities, PathMode pathMode, int? goalRadius)
    {
        List<IntVector2> closestPath = null;
        Building closestBuilding = null;

        Creature originCreature = origin as Creature;
        // The cache is consulted only for a creature with a LastBuildingAttacked. It is keyed by
        // the creature's bucket, then by that building's tile. If the cached building still
        // qualifies but is unreachable, closestPath stays null and the full search below runs.
        if (originCreature != null && originCreature.LastBuildingAttacked != null)
        {
            Dictionary<IntVector2, Building> cachedCreaturePaths = null;
            if (m_cachedClosestBuildingPerCreatureType.TryGetValue(originCreature.BuildingChoiceBucket, out cachedCreaturePaths))
            {
                Building cachedClosestBuilding = null;
                cachedCreaturePaths.TryGetValue(originCreature.LastBuildingAttacked.Tile, out cachedClosestBuilding);
                if (cachedClosestBuilding != null && cachedClosestBuilding.Dead == false && cachedClosestBuilding.IsAttackable && cachedClosestBuilding.DisabledTrap == false)
                {
                    int cost;
                    closestPath = GetCombatPathWithCost(origin.Tile, out cost, cachedClosestBuilding, goalRadius);
                    closestBuilding = cachedClosestBuilding;
                }
            }
        }

        if (closestPath == null)
        {
            // Candidates must be alive, attackable, not disabled and revealed. An obstruction
            // qualifies only when its type appears in the priorities.
            List<Building> potentialTargets = new List<Building>();
            for (int i = 0; i < m_buildings.Count; ++i)
            {
                Building building = m_buildings[i];
                if (building.Dead == true || building.IsAttackable == false || building.DisabledTrap == true || !building.IsRevealed)
                {
                    continue;
                }
                if (building.IsObstruction && !buildingPriorities.ContainsKey(building.StrippedType))
                {
                    continue;
                }
                potentialTargets.Add(building);
            }
            // Sorted by priority, then Manhattan distance to the footprint, with secondary
            // priority used only on exact distance ties.
            potentialTargets.Sort(new BuildingPathComparer(origin.Tile, buildingPriorities, secondaryBuildingPriorities));
            int closestPathCost = int.MaxValue;
            int closestPriority = int.MaxValue;
            int closestSecondaryPriority = int.MaxValue;
            for (int i = 0; i < potentialTargets.Count; ++i)
            {
                Building building = potentialTargets[i];
                int buildingPriority;
                if (!buildingPriorities.TryGetValue(building.StrippedType, out buildingPriority))
                {
                    buildingPriority = int.MaxValue;
                }
                // Because the list is sorted by priority, a priority worse than the best found
                // ends the search. closestPriority changes only when a path is found, so
                // unreachable high-priority buildings let lower ones be tried.
                if (buildingPriority > closestPriority)
                {
                    break;
                }
                // Tile distance is scaled by 10 to compare it with path cost. Example: with the
                // best cost at 80, a building 9 tiles away gives 90 > 90, which is false, so it is
                // tried; at 10 tiles, 100 > 90 skips it.
                if (closestPathCost < int.MaxValue && IntVector2.ManhattanDistanceToArea(origin.Tile, building.Tile, building.TileFootprint) * 
                    10 > closestPathCost + 10)
                {
                    continue;
                }

                int cost;
                List<IntVector2> combatPath = GetCombatPathWithCost(origin.Tile, out cost, building, goalRadius);
                int secondaryBuildingPriority;
                if (!secondaryBuildingPriorities.TryGetValue(building.StrippedType, out secondaryBuildingPriority))
                {
                    secondaryBuildingPriority = int.MaxValue;
                }
                // At equal cost, a worse secondary priority is skipped without further checks.
                if (cost == closestPathCost && secondaryBuildingPriority > closestSecondaryPriority)
                {
                    continue;
                }
                // With no combat manager, or EquidistantPathChoice at 0, only a strictly cheaper
                // path replaces the best. Otherwise equal cost also replaces it, so the later
                // building in sorted order wins ties.
                bool shouldUseEquidistantResult = GameManager.CombatManager == null || GameManager.CombatManager.EquidistantPathChoice == 0 ? cost < closestPathCost : cost <= closestPathCost;
                // A building with no path is never chosen; a better priority wins even at a higher
                // cost.
                if (combatPath != null && ((buildingPriority < closestPriority) || shouldUseEquidistantResult))
                {
                    closestPathCost = cost;
                    closestBuilding = building;
                    closestPriority = buildingPriority;
                    closestSecondaryPriority = secondaryBuildingPriority;
                    closestPath = combatPath;
                }
            }
        }
        
        // record the building in the cache if the valid path was to a building we attacked
        if (closestPath != null)
        {
            Creature creature = origin as Creature;
            if (creature != null && creature.LastBuildingAttacked != null)
            {
                Dictionary<IntVector2, Building> cachedBuildingsPerCreature = null;
                if (!m_cachedClosestBuildingPerCreatureType.TryGetValue(creature.BuildingChoiceBucket, out cachedBuildingsPerCreature))
                {
                    cachedBuildingsPerCreature = new Dictionary<IntVector2, Building>();
                    m_cachedClosestBuildingPerCreatureType.Add(creature.BuildingChoiceBucket, cachedBuildingsPerCreature);
                }

                IntVector2 lastAttackedBuildingTile = creature.LastBuildingAttacked.Tile;
                // Stores this result against the last-attacked tile, then clears
                // LastBuildingAttacked, so later calls skip the cache until it is set again.
                if (cachedBuildingsPerCreature.ContainsKey(lastAttackedBuildingTile))
                {
                    cachedBuildingsPerCreature[lastAttackedBuildingTile] = closestBuilding;
                }
                else
                {
                    cachedBuildingsPerCreature.Add(lastAttackedBuildingTile, closestBuilding);
                }
                creature.LastBuildingAttacked = null;
            }
        }

        // In AttackObstacles mode, the first live, built obstruction along the path becomes the
        // target instead.
        if (closestPath != null && pathMode == PathMode.AttackObstacles)
        {
            Building obstacle = RedirectPathToObstacles(closestPath);
            if (obstacle != null)
            {
                closestBuilding = obstacle;
            }
        }

        return closestBuilding;
    }

    private List<IntVector2> GetCombatPathWithCost(IntVector2 originTile, out int pathCost, Building targetBuilding, int? goalRadius)
    {
        List<IntVector2> combatPath = null;
        IntVector2 targetTile;
        IntVector2 targetExtent;
        // The building supplies its own pathing tile and extent. With a goal radius, the grid is
        // called with false and the radius; without one, with true. pathCost comes from the grid
        // call.
        targetBuilding.GetPathingTarget(out targetTile, out targetExtent);
        if (goalRadius != null)
        {
            combatPath = m_largePathGrid.GetCombatPathWithCost(originTile, out pathCost, targetTile, targetExtent.x, targetExtent.y, false, goalRadius.Value);
        }
        else
        {
            combatPath = m_largePathGrid.GetCombatPathWithCost(originTile, out pathCost, targetTile, targetExtent.x, targetExtent.y, true);
        }
        
        return combatPath;
    }

    private Building GetCloserBuildingBasedOnPath(IntVector2 originTile, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities, PathMode pathMode, Building currentBuilding, Building newBuilding, int? goalRadius)
    {
        List<IntVector2> closestPath = null;
        Building closestBuilding = null;

        // weed out invalid building types first
        if (newBuilding.Dead == true || newBuilding.IsAttackable == false || newBuilding.DisabledTrap == true || !newBuilding.IsRevealed)
        {
            return currentBuilding;
        }
        if (newBuilding.IsObstruction && !buildingPriorities.ContainsKey(newBuilding.StrippedType))
        {
            return currentBuilding;
        }

        int currentPathCost, currentBuildingPriority;
        if (!buildingPriorities.TryGetValue(currentBuilding.StrippedType, out currentBuildingPriority))
        {
            currentBuildingPriority = int.MaxValue;
        }
        int newBuildingPriority;
        if (!buildingPriorities.TryGetValue(newBuilding.StrippedType, out newBuildingPriority))
        {
            newBuildingPriority = int.MaxValue;
        }

        // When priorities differ, only the winner's path is computed. That building is chosen even
        // if its path is null, but the obstacle redirect below then does not run.
        if (currentBuildingPriority < newBuildingPriority)
        {
            closestBuilding = currentBuilding;
            closestPath = GetCombatPathWithCost(originTile, out currentPathCost, closestBuilding, goalRadius);
        }
        else if (newBuildingPriority < currentBuildingPriority)
        {
            closestBuilding = newBuilding;
            closestPath = GetCombatPathWithCost(originTile, out currentPathCost, closestBuilding, goalRadius);
        }
        else
        {
            int newPathCost;
            List<IntVector2> currentCombatPath = GetCombatPathWithCost(originTile, out currentPathCost, currentBuilding, goalRadius);
            // Uses the same distance-times-10 pruning as the full search: a new building whose
            // tile distance already exceeds the current cost plus 10 keeps the current one.
            if (IntVector2.ManhattanDistanceToArea(originTile, newBuilding.Tile, newBuilding.TileFootprint) * 10 > currentPathCost + 10)
            {
                closestBuilding = currentBuilding;
                closestPath = currentCombatPath;
            }
            else
            {
                List<IntVector2> newCombatPath = GetCombatPathWithCost(originTile, out newPathCost, newBuilding, goalRadius);

                if (currentPathCost < newPathCost)
                {
                    closestPath = currentCombatPath;
                    closestBuilding = currentBuilding;
                }
                else if (currentPathCost == newPathCost)
                {
                    int closestSecondaryPriority;
                    if (!secondaryBuildingPriorities.TryGetValue(currentBuilding.StrippedType, out closestSecondaryPriority))
                    {
                        closestSecondaryPriority = int.MaxValue;
                    }
                    int newSecondaryPriority;
                    if (!secondaryBuildingPriorities.TryGetValue(newBuilding.StrippedType, out newSecondaryPriority))
                    {
                        newSecondaryPriority = int.MaxValue;
                    }

                    // At equal cost, the current building wins secondary-priority ties because of
                    // <=.
                    if (closestSecondaryPriority <= newSecondaryPriority)
                    {
                        closestPath = currentCombatPath;
                        closestBuilding = currentBuilding;
                    }
                    else
                    {
                        closestPath = newCombatPath;
                        closestBuilding = newBuilding;
                    }
                }
                else
                {
                    closestPath = newCombatPath;
                    closestBuilding = newBuilding;
                }
            }
        }

        if (closestPath != null && pathMode == PathMode.AttackObstacles)
        {
            Building obstacle = RedirectPathToObstacles(closestPath);
            if (obstacle != null)
            {
                closestBuilding = obstacle;
            }
        }

        return closestBuilding;
    }

    public Building RedirectPathToObstacles(List<IntVector2> path)
    {
        Building obstacle = null;
        // Walls and other obstacles override the path to targets beyond them
        for (int j = 0; j < path.Count; ++j)
        {
            IntVector2 position = path[j];
            DungeonCube cube = this[position];
            if (cube.ContainsObstruction)
            {
                Building obstructionBuilding = GetBuildingAt(position);
                if (obstructionBuilding != null && obstructionBuilding.Dead == false && obstructionBuilding.Tier >= 0)
                {
                    obstacle = obstructionBuilding;
                    break;
                }
            }
        }
        return obstacle;
    }

    public void ClearPathRequests()
    {
        // The counter is reset only here, so this must run each tick before
        // ExecuteQueuedPathRequests. Without it, no further requests run after seven, and the
        // queue only grows.
        m_pathRequestsThisTick = 0;
    }

    public void ExecuteQueuedPathRequests()
    {
        // First-in, first-out. Requests that ExecutePathRequest drops are not counted, so the loop
        // continues until seven have run or the queue is empty.
        while (m_pathRequestsThisTick < c_MAX_PATH_REQUESTS_PER_TICK && m_pathRequestQueue.Count > 0)
        {
            PathRequest pathRequest = m_pathRequestQueue.First.Value;
            m_pathRequestQueue.RemoveFirst();
            ExecutePathRequest(pathRequest);
        }
    }

    private void ExecutePathRequest(PathRequest pathRequest)
    {
        // A request is dropped without counting when its creature is null, dead, no longer
        // pending, or has an aggro target building. Only requests that compute a target count
        // toward the cap.
        if (pathRequest.Creature != null && !pathRequest.Creature.Dead && pathRequest.Creature.TargetPending && pathRequest.Creature.AggroTargetBuilding == null)
        {
            pathRequest.Creature.NextTargetBuilding = GetClosestBuildingBasedOnPath(pathRequest);
            pathRequest.Creature.TargetPending = false;
            ++m_pathRequestsThisTick;
        }
    }

    public bool HasLineOfSight(IntVector3 start, IntVector3 end, IntVector2? ignoreCube = null)
    {
        // Projects both points onto XZ. Off-grid tiles and the ignored cube are skipped, and an
        // opaque cube blocks only if the segment really crosses its square. Example: tile (3,2)
        // covers (300,200) with size (100,100).
        IntVector2 startFlat = start.XZ();
        IntVector2 endFlat = end.XZ();
        List<IntVector2> intersectedTiles = DkUtil.GetTilesTouchingLine(startFlat, endFlat);
        for (int i = 0; i < intersectedTiles.Count; ++i)
        {
            IntVector2 tile = intersectedTiles[i];
            DungeonCube cube = this[tile];

            if (cube == null)
            {
                continue;
            }

            if (ignoreCube != null && cube.Position == ignoreCube.Value)
            {
                continue;
            }

            if (cube.CanSeeThrough == false)
            {
                IntBounds tileBounds = new IntBounds(tile * 100, IntVector2.One * 100);
                int t;
                if (DkUtil.BoundsSegmentIntersection(startFlat, endFlat, tileBounds, out t))
                {
                    return false;
                }
            }
        }

        return true;
    }

    private readonly int m_width;
    private readonly int m_height;
    /// <summary>
    /// Indexed as [x, y], with x in [0, m_width) and y in [0, m_height).
    /// </summary>
    private readonly DungeonCube[,] m_cubes;

    private readonly List<Building> m_buildings;

    private readonly DungeonPathGrid m_largePathGrid;

    private readonly DungeonCreatureGrid m_creatureGrid;

    private readonly DungeonTombstoneGrid m_tombstoneGrid;

    /// <summary>
    /// The number of path requests computed since the last ClearPathRequests.
    /// </summary>
    private int m_pathRequestsThisTick = 0;

    /// <summary>
    /// Maps creature bucket, then the tile of the building it last attacked, to the building then
    /// chosen. OnCubeStateChanged empties the inner dictionaries.
    /// </summary>
    private Dictionary<string, Dictionary<IntVector2, Building>> m_cachedClosestBuildingPerCreatureType = new Dictionary<string, Dictionary<IntVector2, Building>>();

    /// <summary>
    /// A linked list, so requests are removed from the head in the order they were queued.
    /// </summary>
    private readonly LinkedList<PathRequest> m_pathRequestQueue = new LinkedList<PathRequest>();

    /// <summary>
    /// The most path requests computed between two ClearPathRequests calls.
    /// </summary>
    private const int c_MAX_PATH_REQUESTS_PER_TICK = 7;

    private class PathRequest
    {
        public Creature Creature;
        public Dictionary<string, int> BuildingPriorities;
        public Dictionary<string, int> SecondaryBuildingPriorities;
        public PathMode PathMode;
        /// <summary>
        /// A null GoalRadius means pathing to the building's own extent rather than to within a
        /// distance of it.
        /// </summary>
        public int? GoalRadius;

        public PathRequest(Creature creature, Dictionary<string, int> buildingPriorities, Dictionary<string, int> secondaryBuildingPriorities, PathMode pathMode, int? goalRadius = null)
        {
            Creature = creature;
            BuildingPriorities = buildingPriorities;
            SecondaryBuildingPriorities = secondaryBuildingPriorities;
            PathMode = pathMode;
            GoalRadius = goalRadius;
        }
    }

    private class BuildingPathComparer : IComparer<Building>
    {
        public BuildingPathComparer(IntVector2 origin, Dictionary<string, int> priorities, Dictionary<string, int> secondaryPriorities)
        {
            m_origin = origin;
            m_priorities = priorities;
            m_secondaryPriorities = secondaryPriorities;
        }
        /// <summary>
        /// Orders by priority, with missing types last as int.MaxValue, then by Manhattan distance
        /// to the footprint. Secondary priority decides only when distances are exactly equal.
        /// Example: with equal priority, distances 3 and 5 sort the 3 first whatever their
        /// secondary values.
        /// </summary>
        public int Compare(Building a, Building b)
        {
            int p0;
            if(!m_priorities.TryGetValue(a.StrippedType, out p0))
            {
                p0 = int.MaxValue;
            }
            int p1;
            if(!m_priorities.TryGetValue(b.StrippedType, out p1))
            {
                p1 = int.MaxValue;
            }
            if(p0 != p1)
            {
                return p0 - p1;
            }

            int da = IntVector2.ManhattanDistanceToArea(m_origin, a.Tile, a.TileFootprint);
            int db = IntVector2.ManhattanDistanceToArea(m_origin, b.Tile, b.TileFootprint);
            if (da == db)
            {
                int s0;
                if (!m_secondaryPriorities.TryGetValue(a.StrippedType, out s0))
                {
                    s0 = int.MaxValue;
                }
                int s1;
                if (!m_secondaryPriorities.TryGetValue(b.StrippedType, out s1))
                {
                    s1 = int.MaxValue;
                }
                if (s0 != s1)
                {
                    return s0 - s1;
                }
            }

            return da - db;
        }
        private IntVector2 m_origin;
        private Dictionary<string, int> m_priorities;
        private Dictionary<string, int> m_secondaryPriorities;
    }

    public enum LineOfSight
    {
        /// <summary>
        /// Observe checks line of sight to each candidate; Ignore skips the check.
        /// </summary>
        Observe = 0,
        Ignore,
    }

    public enum PathMode
    {
        /// <summary>
        /// AttackObstacles retargets to the first obstruction along the chosen path;
        /// IgnoreObstacles keeps the chosen building.
        /// </summary>
        IgnoreObstacles = 0,
        AttackObstacles,
    }

    enum Visibility
    {
        /// <summary>
        /// AllListeners raises CubeStateChanged and clears the path cache; ForcePathGrids only
        /// tells the large path grid.
        /// </summary>
        AllListeners = 0,
        ForcePathGrids,
    }
}
