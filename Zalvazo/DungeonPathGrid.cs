/*
 * Keeps a grid of path nodes that mirrors the dungeon layout and runs a best-first search over it
 * with four-way moves. Each public HasPath or GetPath variant only fills a PathParams and hands it
 * to GetFullPath. GetFullPath reads and writes the shared node grid and open lists, so searches
 * must not overlap. Nodes are reset lazily through a pass counter rather than by clearing the
 * grid. Layout events keep passability and tile weights current after construction, and combat
 * variants may cross impassable tiles at a heavy weight when no other route exists.
 */
using System;
using System.Collections.Generic;
using dkprotocol;

public class DungeonPathGrid
{
	private readonly int m_width;
	private readonly int m_height;
	private readonly PathNode[,] m_pathGrid;
	private readonly List<PathNode> m_openList = new List<PathNode>(50);
	private readonly List<PathNode> m_forcedOpenList = new List<PathNode>(50);
	/// <summary>
	/// True once the forced list has been merged into the open list for the current search; after
	/// that, forced nodes go straight to the open list.
	/// </summary>
	private bool m_swappedToForcedOpenList;
	public const int c_defaultTileWeight = 10;
	private const int c_defaultRaisedTileWeight = 50;
	/// <summary>
	/// Weight of a step onto an impassable tile in ALWAYS_PATH mode; DoesNodePass writes the
	/// literal 100000.
	/// </summary>
	private const int c_impassableTileWeight = 100000;
	/// <summary>
	/// Search generation: a node whose Pass is below this value counts as unvisited in the current
	/// search.
	/// </summary>
	private uint m_pass;

	public DungeonPathGrid(DungeonLayout layout)
	{
		m_width = layout.Width;
		m_height = layout.Height;
		m_pathGrid = new PathNode[m_width, m_height];
		// Building and raised-cube weights are applied only outside build mode; in build mode
		// every node keeps the default weight of 10.
		bool outsideBuildMode = !DkUtil.IsCurrentGameState<BuildModeState>();
		for (int tileX = 0; tileX < m_width; ++tileX)
		{
			for (int tileY = 0; tileY < m_height; ++tileY)
			{
				DungeonCube dungeonCube = layout[tileX, tileY];
				PathNode pathNode = new PathNode(tileX, tileY);
				if (outsideBuildMode)
				{
					Building building = layout.GetBuildingAt(pathNode.Position);
					if (building != null)
					{
						// Buildings that are neither obstructions nor burrowable leave the default
						// weight. The raised-cube check below runs afterwards and overrides any
						// building weight with 50.
						if (building.IsObstruction || building.IsBurrowable)
							pathNode.Weight = building.PathingWeight;
						// A tier -1 building whose type contains trap_barrier marks the node, so
						// IsPassable always accepts it.
						if (building.Tier == -1 
						    && building.Type.Contains("trap_barrier"))
						{
							pathNode.IsBarrierUnderConstruction = true;
						}
					}
					if (!dungeonCube.IsFlat)
						pathNode.Weight = 50;
				}
				pathNode.IsPassable = dungeonCube.IsPassable;
				pathNode.Cube = dungeonCube;
				pathNode.ContainsObstruction = dungeonCube.ContainsObstruction;
				m_pathGrid[tileX, tileY] = pathNode;
			}
		}
		// Building removal is only tracked when weights came from buildings, which matches the
		// outsideBuildMode flag used above.
		layout.CubeStateChanged += new CubeStateChangedHandler(layout_CubeStateChanged);
		if (!outsideBuildMode)
			return;
		layout.BuildingRemoved += new BuildingRemovedHandler(layout_BuildingRemoved);
	}

	private DungeonPathGrid()
	{
	}

	/// <summary>
	/// A weight set here can later be reset by layout_CubeStateChanged or layout_BuildingRemoved.
	/// </summary>
	public void SetCubeWeight(DungeonCube cube, int weight)
	{
		m_pathGrid[cube.Position.x, cube.Position.y].Weight = weight;
	}

	public bool HasPath(IntVector2 pathStart, IntVector2 tileEnd, bool removeLastNode = false, CanBurrow canBurrow = CanBurrow.DISALLOW_BURROW)
	{
		return HasPath(pathStart, tileEnd, 1, 1, removeLastNode, canBurrow);
	}

	public bool HasPath(
		IntVector2 pathStart, 
		IntVector2 tileEnd, 
		int endWidth, 
		int endHeight, 
		bool removeLastNode,
		CanBurrow canBurrow = CanBurrow.DISALLOW_BURROW)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.CanBurrow = canBurrow;
		return GetFullPath(pathParams);
	}

	/// <summary>
	/// Passable overrides make the listed tiles walkable for this search only. Impassable overrides
	/// are stamped as visited before the search, so it never enters them. The goal is a single tile
	/// and no path list is built.
	/// </summary>
	public bool HasPathWithOverrides(
		IntVector2 pathStart, 
		IntVector2 tileEnd, 
		bool removeLastNode, 
		IntVector2[] passableOverrideTiles, 
		params IntVector2[] impassableOverrideTiles)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.PassableOverrideTiles = passableOverrideTiles;
		pathParams.ImpassableOverrideTiles = impassableOverrideTiles;
		return GetFullPath(pathParams);
	}

	public List<IntVector2> GetPath(
		IntVector2 pathStart, 
		IntVector2 tileEnd, 
		bool removeLastNode, 
		CanBurrow canBurrow = CanBurrow.DISALLOW_BURROW)
	{
		return GetPath(pathStart, tileEnd, 1, 1, removeLastNode, canBurrow);
	}

	public List<IntVector2> GetPath(
		IntVector2 pathStart, 
		IntVector2 tileEnd, 
		int endWidth, 
		int endHeight, 
		bool removeLastNode,
		CanBurrow canBurrow = CanBurrow.DISALLOW_BURROW)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.CanBurrow = canBurrow;
		pathParams.ReturnPath = true;
		GetFullPath(pathParams);
		// Path stays null when no route is found and is an empty list when the start is already at
		// the goal.
		return pathParams.Path;
	}

	public List<IntVector2> GetCombatPath(
		IntVector2 pathStart, 
		IntVector2 tileEnd, 
		int endWidth, 
		int endHeight, 
		bool removeLastNode,
		CanBurrow canBurrow = CanBurrow.DISALLOW_BURROW)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.CanBurrow = canBurrow;
		pathParams.ReturnPath = true;
		// ALWAYS_PATH lets the search step onto impassable tiles at weight 100000 once ordinary
		// routes are exhausted, so a route through blocked tiles can still be returned.
		pathParams.Force = ForcePath.ALWAYS_PATH;
		GetFullPath(pathParams);
		return pathParams.Path;
	}

	public List<IntVector2> GetCombatPath(
		IntVector2 pathStart,
		IntVector2 tileEnd,
		int endWidth,
		int endHeight,
		bool removeLastNode,
		CanBurrow canBurrow,
		int goalRadius)
	{
		// The five-argument PathParams constructor switches the goal test to WithinRadiusOfGoal
		// with this radius.
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight, goalRadius);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.CanBurrow = canBurrow;
		pathParams.ReturnPath = true;
		pathParams.Force = ForcePath.ALWAYS_PATH;
		GetFullPath(pathParams);
		return pathParams.Path;
	}

	/// <summary>
	/// CanBurrow stays at DISALLOW_BURROW. pathCost receives the summed weight of the returned
	/// route, or 0 when no route is found or the start is already at the goal.
	/// </summary>
	public List<IntVector2> GetCombatPathWithCost(IntVector2 pathStart, out int pathCost, IntVector2 tileEnd, int endWidth, int endHeight, bool removeLastNode)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.ReturnPath = true;
		pathParams.Force = ForcePath.ALWAYS_PATH;
		GetFullPath(pathParams);
		pathCost = pathParams.PathCost;
		return pathParams.Path;
	}

	public List<IntVector2> GetCombatPathWithCost(IntVector2 pathStart, out int pathCost, IntVector2 tileEnd, int endWidth, int endHeight, bool removeLastNode, int goalRadius)
	{
		PathParams pathParams = new PathParams(pathStart, tileEnd, endWidth, endHeight, goalRadius);
		pathParams.RemoveLastNode = removeLastNode;
		pathParams.ReturnPath = true;
		pathParams.Force = ForcePath.ALWAYS_PATH;
		GetFullPath(pathParams);
		pathCost = pathParams.PathCost;
		return pathParams.Path;
	}

	/// <summary>
	/// Runs the search described by pathParams and returns whether the goal area was reached;
	/// results come back through pathParams.Path and PathCost.
	/// </summary>
	private bool GetFullPath(PathParams pathParams)
	{
		if (GameManager.Layout == null)
			return false;
		if (pathParams.EndWidth <= 0 || pathParams.EndHeight <= 0)
			return false;
		// For a single-tile goal, a missing goal tile or one blocked after overrides fails at
		// once; larger footprints skip this check.
		if (pathParams.EndWidth == 1 && 
		    pathParams.EndHeight == 1 
		    && (GameManager.Layout[pathParams.TileEnd] == null 
		        || GameManager.Layout.IsCubeBlocked(pathParams.TileEnd, pathParams.PassableOverrideTiles, pathParams.ImpassableOverrideTiles)))
		{
			return false;
		}
		// The start is indexed directly, so it must lie inside the grid.
		PathNode startNode = m_pathGrid[pathParams.PathStart.x, pathParams.PathStart.y];
		if (pathParams.AtGoal(startNode))
		{
			if (pathParams.ReturnPath)
				pathParams.Path = new List<IntVector2>();
			return true;
		}
		// Bumping the pass makes every node from earlier searches count as unvisited without
		// touching those nodes.
		++m_pass;
		m_openList.Clear();
		m_forcedOpenList.Clear();
		m_swappedToForcedOpenList = false;
		if (pathParams.ImpassableOverrideTiles != null && pathParams.ImpassableOverrideTiles.Length > 0)
		{
			for (int index = 0; index < pathParams.ImpassableOverrideTiles.Length; ++index)
			{
				IntVector2 overrideTile = pathParams.ImpassableOverrideTiles[index];
				// Stamping impassable overrides with the current pass makes them look already
				// visited, so DoesNodePass never admits them.
				m_pathGrid[overrideTile.x, overrideTile.y].Pass = m_pass;
			}
		}
		startNode.Pass = m_pass;
		startNode.Steps = 0;
		startNode.PathWeight = 0;
		CalcDist(startNode, pathParams.TileEnd);
		m_openList.Add(startNode);
		while (m_openList.Count > 0)
		{
			PathNode nextOpenNode = GetNextOpenNode();
			// Neighbours are tried at y+1, x+1, y-1 and x-1. Each node is stamped when first
			// reached and never revisited, so the first parent found is kept.
			if (!pathParams.AtGoal(nextOpenNode))
			{
				IntVector2 position = nextOpenNode.Position;
				if(position.y + 1 < m_height)
				{
					PathNode testNode = m_pathGrid[position.x, position.y + 1];
					int weightOverride;
					if (DoesNodePass(nextOpenNode, testNode, pathParams, out weightOverride))
						MarkNode(nextOpenNode, testNode, pathParams.TileEnd, weightOverride);
				}
				if (position.x + 1 < m_width)
				{
					PathNode testNode = m_pathGrid[position.x + 1, position.y];
					int weightOverride;
					if (DoesNodePass(nextOpenNode, testNode, pathParams, out weightOverride))
						MarkNode(nextOpenNode, testNode, pathParams.TileEnd, weightOverride);
				}
				if (position.y - 1 >= 0)
				{
					PathNode testNode = m_pathGrid[position.x, position.y - 1];
					int weightOverride;
					if (DoesNodePass(nextOpenNode, testNode, pathParams, out weightOverride))
						MarkNode(nextOpenNode, testNode, pathParams.TileEnd, weightOverride);
				}
				if (position.x - 1 >= 0)
				{
					PathNode testNode = m_pathGrid[position.x - 1, position.y];
					int weightOverride;
					if (DoesNodePass(nextOpenNode, testNode, pathParams, out weightOverride))
						MarkNode(nextOpenNode, testNode, pathParams.TileEnd, weightOverride);
				}
			}
			else
			{
				if (pathParams.ReturnPath)
				{
					BuildPath(nextOpenNode, pathParams);
					return true;
				}
				// Without a path list, the cost still comes from the goal node or, with
				// RemoveLastNode, from its parent, found through the stored offsets.
				PathNode finalNode = !pathParams.RemoveLastNode ? nextOpenNode : m_pathGrid[nextOpenNode.Position.x + nextOpenNode.ParentX, nextOpenNode.Position.y + nextOpenNode.ParentY];
				pathParams.PathCost = finalNode.Steps > 0 ? finalNode.PathWeight : 0;
				return true;
			}
			// Forced nodes are held back until the ordinary open list runs dry and are then merged
			// in once. Blocked tiles are therefore crossed only after every ordinarily reachable
			// node has been expanded.
			if (pathParams.Force == ForcePath.ALWAYS_PATH
			    && m_openList.Count == 0 
			    && !m_swappedToForcedOpenList)
			{
				for (int index = 0; index < m_forcedOpenList.Count; ++index)
					AddOpenNode(m_forcedOpenList[index], false);
				m_forcedOpenList.Clear();
				m_swappedToForcedOpenList = true;
			}
		}
		return false;
	}

	private void MarkNode(PathNode currentNode, PathNode testNode, IntVector2 tileEnd, int weightOverride = -1)
	{
		// ParentX and ParentY store the offset back to the parent; moving from (4,5) to (5,5)
		// stores (-1,0).
		testNode.Pass = m_pass;
		testNode.ParentX = (short)(currentNode.Position.x - testNode.Position.x);
		testNode.ParentY = (short)(currentNode.Position.y - testNode.Position.y);
		testNode.Steps = currentNode.Steps + 1;
		// A forced step adds 100000 instead of the tile's own weight.
		testNode.PathWeight = currentNode.PathWeight + (weightOverride >= 0 ? weightOverride : testNode.Weight);
		CalcDist(testNode, tileEnd);
		AddOpenNode(testNode, weightOverride >= 0);
	}

	/// <summary>
	/// Distance part of Cost. Math.Min(d, d - 1) is always d - 1, so each axis gets |d - 1|: dX = 3
	/// gives 2, dX = 0 gives 1 and dX = -2 gives 3.
	/// </summary>
	private void CalcDist(PathNode node, IntVector2 tileEnd)
	{
		int dX = tileEnd.x - node.Position.x;
		int dY = tileEnd.y - node.Position.y;
		node.DistX = Math.Abs(Math.Min(dX, dX - 1));
		node.DistY = Math.Abs(Math.Min(dY, dY - 1));
	}

	/// <summary>
	/// Decides whether an unvisited neighbour may be entered; weightOverride is set only for forced
	/// steps.
	/// </summary>
	private bool DoesNodePass(PathNode currentNode, PathNode testNode, PathParams pathParams, out int weightOverride)
	{
		weightOverride = -1;
		if (testNode.Pass < m_pass)
		{
			if (IsPassable(testNode, pathParams))
				return true;
			// With RemoveLastNode the goal tile itself may be blocked, since the path stops short
			// of it.
			if (pathParams.RemoveLastNode 
			    && pathParams.AtGoal(testNode))
			{
				return true;
			}
			if (pathParams.Force == ForcePath.ALWAYS_PATH)
			{
				weightOverride = 100000;
				return true;
			}
			// Under the default RESPECT_PASSABLE, a blocked tile can still be entered from another
			// blocked tile, which lets a search that starts inside blocked ground walk out of it.
			if (pathParams.Force == ForcePath.RESPECT_PASSABLE
			    && !IsPassable(currentNode, pathParams))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Treats as passable any tile with an obstruction, any barrier under construction, burrowable
	/// cubes when burrowing is allowed, and passable-override tiles.
	/// </summary>
	private bool IsPassable(PathNode node, PathParams pathParams)
	{
		if (node.IsBarrierUnderConstruction)
			return true;
		if (pathParams.CanBurrow == CanBurrow.ALLOW_BURROW 
		    && node.Cube.IsBurrowable)
		{
			return true;
		}
		if (node.IsPassable)
			return true;
		if (node.ContainsObstruction)
			return true;
		if (pathParams.PassableOverrideTiles != null 
		    && Array.IndexOf(pathParams.PassableOverrideTiles, node.Position) >= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Walks parent offsets back from the goal, inserting at the front, until it reaches the start
	/// node (Steps 0), which is left out. With RemoveLastNode the walk begins at the goal's parent,
	/// so the goal tile is dropped.
	/// </summary>
	private void BuildPath(PathNode lastNode, PathParams pathParams)
	{
		pathParams.Path = new List<IntVector2>(lastNode.Steps);
		PathNode node = lastNode;
		pathParams.PathCost = 0;
		if (pathParams.RemoveLastNode)
			node = m_pathGrid[node.Position.x + node.ParentX, node.Position.y + node.ParentY];
		if (node.Steps > 0)
			pathParams.PathCost = node.PathWeight;
		while(node.Steps > 0)
		{
			pathParams.Path.Insert(0, node.Position);
			node = m_pathGrid[node.Position.x + node.ParentX, node.Position.y + node.ParentY];
		}
	}

	/// <summary>
	/// The open list is kept sorted by descending Cost, so the last entry is the cheapest and
	/// removing it takes constant time.
	/// </summary>
	private PathNode GetNextOpenNode()
	{
		int index = m_openList.Count - 1;
		PathNode openNode = m_openList[index];
		m_openList.RemoveAt(index);
		return openNode;
	}

	private void AddOpenNode(PathNode node, bool wasForced)
	{
		if (wasForced && !m_swappedToForcedOpenList)
		{
			m_forcedOpenList.Add(node);
		}
		else
		{
			int index = 0;
			// A new node goes before the first entry whose Cost is not greater, so among equal
			// costs the older node sits later and is popped first. Costs [40, 30, 20] with a new
			// 30 become [40, 30(new), 30, 20].
			while (index < m_openList.Count && m_openList[index].Cost > node.Cost)
				++index;
			m_openList.Insert(index, node);
		}
	}

	/// <summary>
	/// Refreshes passability from the cube. The weight resets to 10 for a flat cube or 50 for a
	/// raised one only outside build mode and when no building is on the tile, so building weights
	/// survive cube changes.
	/// </summary>
	public void layout_CubeStateChanged(DungeonCube cube)
	{
		IntVector2 tile = new IntVector2(cube.Position.x, cube.Position.y);
		PathNode pathNode = m_pathGrid[tile.x, tile.y];
		pathNode.IsPassable = cube.IsPassable;
		pathNode.ContainsObstruction = cube.ContainsObstruction;
		if (DkUtil.IsCurrentGameState<BuildModeState>() || GameManager.Layout.GetBuildingOn(tile) != null)
			return;
		pathNode.Weight = cube.IsFlat ? 10 : 50;
	}

	/// <summary>
	/// Resets every tile from Tile to Extent, both ends inclusive, to the default weight 10.
	/// </summary>
	public void layout_BuildingRemoved(Building building)
	{
		for (int x = building.Tile.x; x <= building.Extent.x; ++x)
		{
			for (int y = building.Tile.y; y <= building.Extent.y; ++y)
			{
				PathNode pathNode = m_pathGrid[x, y];
				pathNode.Weight = 10;
			}
		}
	}

	/// <summary>
	/// One grid cell. Its search fields (Pass, parent offsets, Steps, PathWeight, distances) mean
	/// something only while Pass equals the current search's pass.
	/// </summary>
	private class PathNode
	{
		public readonly IntVector2 Position;
		public int Weight = 10;
		public DungeonCube Cube;
		public bool IsPassable;
		public bool ContainsObstruction;
		public uint Pass;
		public short ParentX;
		public short ParentY;
		public int DistX;
		public int DistY;
		public int Steps;
		public int PathWeight;
		public bool IsBarrierUnderConstruction;

		public PathNode(int x, int y)
		{
			Position = new IntVector2(x, y);
		}

		/// <summary>
		/// PathWeight 30, DistX 2, DistY 1 and Weight 10 give a Cost of 43.
		/// </summary>
		public int Cost
		{
			get
			{
				return PathWeight + DistX + DistY + Weight;
			}
		}
	}

	/// <summary>
	/// Inputs and outputs of one search, built fresh for each public call.
	/// </summary>
	private class PathParams
	{
		public IntVector2 PathStart;
		public IntVector2 TileEnd;
		public int EndWidth;
		public int EndHeight;
		public bool ReturnPath;
		public IntVector2[] PassableOverrideTiles;
		public IntVector2[] ImpassableOverrideTiles;
		public bool RemoveLastNode;
		public CanBurrow CanBurrow;
		public ForcePath Force = ForcePath.RESPECT_PASSABLE;
		public int GoalRadius;
		public int PathCost;
		public List<IntVector2> Path;
		private Func<PathNode, PathParams, bool> m_goalFunc;

		public PathParams(IntVector2 pathStart, IntVector2 tileEnd) 
			: this(pathStart, tileEnd, 1, 1)
		{
		}

		public PathParams(IntVector2 pathStart, IntVector2 tileEnd, int endWidth, int endHeight)
		{
			PathStart = pathStart;
			TileEnd = tileEnd;
			EndWidth = endWidth;
			EndHeight = endHeight;
			m_goalFunc = OnGoal;
		}

		public PathParams(IntVector2 pathStart, IntVector2 tileEnd, int endWidth, int endHeight, int goalRadius)
		{
			PathStart = pathStart;
			TileEnd = tileEnd;
			EndWidth = endWidth;
			EndHeight = endHeight;
			m_goalFunc = WithinRadiusOfGoal;
			GoalRadius = goalRadius;
		}

		public bool AtGoal(PathNode pathNode)
		{
			return m_goalFunc(pathNode, this);
		}

		/// <summary>
		/// The goal is the inclusive rectangle starting at TileEnd with size EndWidth by EndHeight;
		/// TileEnd (4,6) at 2x3 covers x 4..5 and y 6..8.
		/// </summary>
		private bool OnGoal(PathNode node, PathParams pathParams)
		{
			IntVector2 tileEnd = pathParams.TileEnd;
			tileEnd.x += pathParams.EndWidth - 1;
			tileEnd.y += pathParams.EndHeight - 1;
			return node.Position.x >= pathParams.TileEnd.x 
				&& node.Position.x <= tileEnd.x 
				&& node.Position.y >= pathParams.TileEnd.y 
				&& node.Position.y <= tileEnd.y;
		}

		/// <summary>
		/// Passes both corners of the same rectangle, together with GoalRadius, to
		/// IsWithinRadiusOf.
		/// </summary>
		private bool WithinRadiusOfGoal(PathNode node, PathParams pathParams)
		{
			IntVector2 tileEnd = pathParams.TileEnd;
			tileEnd.x += pathParams.EndWidth - 1;
			tileEnd.y += pathParams.EndHeight - 1;
			return node.Position.IsWithinRadiusOf(pathParams.TileEnd, tileEnd, pathParams.GoalRadius);
		}
	}

	public enum CanBurrow
	{
		DISALLOW_BURROW,
		ALLOW_BURROW
	}

	private enum ForcePath
	{
		ALWAYS_PATH,
		RESPECT_PASSABLE
	}
}
