/*
 * Indexes creatures by dungeon tile at two resolutions, so spatial queries can skip most
 * creatures. Each creature is listed in a node for its tile and in a coarse node for the 5×5 block
 * of tiles around it. AddCreature, MoveCreature and RemoveCreature keep the two grids in step, so
 * every tile change must go through them. The cardinal line-of-sight search reads the per-tile
 * nodes. Area queries visit only the coarse cells that overlap the box, then filter each creature
 * by its exact tile.
 */
using System;
using System.Collections.Generic;

public class DungeonCreatureGrid
{
	/// <summary>
	/// One node per tile, indexed [x, y]. The constructor allocates every node, so an in-range
	/// lookup never returns null.
	/// </summary>
	private readonly CreatureGridNode[,] m_grid;
	/// <summary>
	/// Coarse nodes, each covering m_bigGridSize × m_bigGridSize tiles. A creature on tile (7, 12)
	/// is listed in cell (1, 2).
	/// </summary>
	private readonly CreatureGridNode[,] m_bigGrid;
	private readonly IntVector2 m_size;
	private readonly int m_bigGridSize = 5;

	public DungeonCreatureGrid(DungeonLayout layout)
	{
		m_size = new IntVector2(layout.Width, layout.Height);
		m_grid = new CreatureGridNode[m_size.x, m_size.y];

		for (int y = 0; y < layout.Height; ++y)
		{
			for (int x = 0; x < layout.Width; ++x)
			{
				m_grid[x, y] = new CreatureGridNode();
			}
		}

		// Dividing and adding one gives the last partial block its own cell. A width of 23 gives
		// 23 / 5 + 1 = 5 cells, covering tiles 0–24. An exact multiple such as 25 also gets a
		// sixth cell, which no tile maps to.
		int bigGridSizeX = m_size.x / m_bigGridSize + 1;
		int bigGridSizeY = m_size.y / m_bigGridSize + 1;
		m_bigGrid = new CreatureGridNode[bigGridSizeX, bigGridSizeY];

		for (int y = 0; y < bigGridSizeY; ++y)
		{
			for (int x = 0; x < bigGridSizeX; ++x)
			{
				m_bigGrid[x, y] = new CreatureGridNode();
			}
		}
	}

	private DungeonCreatureGrid()
	{
	}

	/// <summary>
	/// Returns null for an off-grid tile or for one that has never held a creature. Otherwise it
	/// returns a new filtered list, which is empty when nothing passes or when every creature has
	/// since been removed.
	/// </summary>
	public List<Creature> GetCreaturesAt(IntVector2 pos, List<string> ignoreList = null, List<string> threatList = null)
	{
		var node = this[pos];

		if (node == null || node.Creatures == null)
		{
			return null;
		}

		// A threat list keeps only the types it names, and an ignore list then drops the types it
		// names, so a type in both lists is excluded. Team and death state are not checked here.
		var list = node.Creatures.FindAll(c => (threatList != null ? threatList.Contains(c.StrippedType) : true) && (ignoreList != null ? !ignoreList.Contains(c.StrippedType) : true));
		return list ?? node.Creatures;
	}

	/// <returns>False if we're done searching, true otherwise</returns>
	private bool GetQualifiedCreaturesFromGridSquare(IntVector2 pos, ref List<Creature> result, int numberToFind, Creature.TeamType teamFilter, List<string> ignoreList = null, List<string> threatList = null)
	{
		var creatures = GetCreaturesAt(pos, ignoreList, threatList);

		if (creatures != null)
		{
			if (result == null)
			{
				result = new List<Creature>(numberToFind);
			}
			else
			{
				result.Capacity = result.Count + numberToFind;
			}

			for (int j = 0; j < creatures.Count; ++j)
			{
				var creature = creatures[j];

				if (creature.Dead == false && (creature.Team & teamFilter) != 0)
				{
					result.Add(creature);
					if (numberToFind > 0 && result.Count >= numberToFind)
					{
						return false;
					}
				}
			}
		}

		return true;
	}

	/// <returns>False if we're done searching, true otherwise</returns>
	private bool GetQualifiedCreaturesFromBigGridSquare(IntVector2 pos, ref List<Creature> result, int numberToFind, Creature.TeamType teamFilter, IntVector2 tileMin, IntVector2 tileMax, List<string> ignoreList = null, List<string> threatList = null)
	{
		// Scans one coarse cell for creatures whose tile lies in the inclusive box
		// tileMin..tileMax. A creature is kept only if it is alive, shares a bit with teamFilter
		// and passes the threat and ignore lists. pos is used as an array index directly, so
		// callers must pass an in-range cell.
		var creatures = m_bigGrid[pos.x, pos.y].Creatures;

		if (creatures != null)
		{
			// result is created only when a cell has a list. A query that touches only never-used
			// cells therefore yields null rather than an empty list. When numberToFind is 0, no
			// extra capacity is reserved.
			if (result == null)
			{
				result = new List<Creature>(numberToFind);
			}
			else
			{
				result.Capacity = result.Count + numberToFind;
			}

			for (int j = 0; j < creatures.Count; ++j)
			{
				var creature = creatures[j];

				if (creature.Tile.x >= tileMin.x && creature.Tile.x <= tileMax.x &&
					creature.Tile.y >= tileMin.y && creature.Tile.y <= tileMax.y &&
					creature.Dead == false && (creature.Team & teamFilter) != 0 &&
					(threatList != null ? threatList.Contains(creature.StrippedType) : true) && (ignoreList != null ? !ignoreList.Contains(creature.StrippedType) : true))
				{
					result.Add(creature);
					// Returning false tells the caller the quota is met. With numberToFind of 0
					// this never triggers, so every qualifying creature is collected.
					if (numberToFind > 0 && result.Count >= numberToFind)
					{
						return false;
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Walks outward up to radius tiles in the +y, -y, +x and -x directions, skipping the origin
	/// tile itself. It collects live, team-matching creatures that the layout reports as visible
	/// from the origin. Each direction stops at the map edge or after numberToFindPerDirection
	/// hits, so the result holds at most four times that many. A value of 0 yields an empty list,
	/// and an off-grid origin returns null.
	/// </summary>
	public List<Creature> GetCreaturesInCardinalDirectionsWithLOS(IDungeonObject origin, int radius, int numberToFindPerDirection, Creature.TeamType teamFilter = Creature.TeamType.All, List<string> ignoreList = null, List<string> threatList = null)
	{
		IntVector2 pos = origin.Tile;

		if (pos.x < 0 || pos.x >= m_size.x || pos.y < 0 || pos.y >= m_size.y)
		{
			return null;
		}

		var resultList = new List<Creature>(numberToFindPerDirection * 4);
		int numFound = 0;

		// Go North
		for (int distance = 1; distance <= radius && numFound < numberToFindPerDirection; ++distance)
		{
			var p = new IntVector2(pos.x, pos.y + distance);

			if (p.x < 0 || p.x >= m_size.x || p.y < 0 || p.y >= m_size.y)
			{
				break;
			}

			var creatures = GetCreaturesAt(p, ignoreList, threatList);

			if (creatures == null)
			{
				continue;
			}

			for (int i = 0; i < creatures.Count; ++i)
			{
				var creature = creatures[i];

				if (creature.Dead == false && (creature.Team & teamFilter) != 0 && GameManager.Layout.HasLineOfSight(origin.Position, creature.Position, origin.Tile))
				{
					resultList.Add(creature);
					numFound++;

					if (numFound >= numberToFindPerDirection)
					{
						// This break ends only the scan of the current tile. The outer loop
						// condition then stops the walk in this direction.
						break;
					}
				}
			}
		}

		// The quota applies per direction, so the count restarts before each walk.
		numFound = 0;

		// Go South
		for (int distance = 1; distance <= radius && numFound < numberToFindPerDirection; ++distance)
		{
			var p = new IntVector2(pos.x, pos.y - distance);

			if (p.x < 0 || p.x >= m_size.x || p.y < 0 || p.y >= m_size.y)
			{
				break;
			}

			var creatures = GetCreaturesAt(p, ignoreList, threatList);

			if (creatures == null)
			{
				continue;
			}

			for (int i = 0; i < creatures.Count; ++i)
			{
				var creature = creatures[i];

				if (creature.Dead == false && (creature.Team & teamFilter) != 0 && GameManager.Layout.HasLineOfSight(origin.Position, creature.Position, origin.Tile))
				{
					resultList.Add(creature);
					numFound++;

					if (numFound >= numberToFindPerDirection)
					{
						break;
					}
				}
			}
		}

		numFound = 0;

		// Go East
		for (int distance = 1; distance <= radius && numFound < numberToFindPerDirection; ++distance)
		{
			var p = new IntVector2(pos.x + distance, pos.y);

			if (p.x < 0 || p.x >= m_size.x || p.y < 0 || p.y >= m_size.y)
			{
				break;
			}

			var creatures = GetCreaturesAt(p, ignoreList, threatList);

			if (creatures == null)
			{
				continue;
			}

			for (int i = 0; i < creatures.Count; ++i)
			{
				var creature = creatures[i];

				if (creature.Dead == false && (creature.Team & teamFilter) != 0 && GameManager.Layout.HasLineOfSight(origin.Position, creature.Position, origin.Tile))
				{
					resultList.Add(creature);
					numFound++;

					if (numFound >= numberToFindPerDirection)
					{
						break;
					}
				}
			}
		}

		numFound = 0;

		// Go West
		for (int distance = 1; distance <= radius && numFound < numberToFindPerDirection; ++distance)
		{
			var p = new IntVector2(pos.x - distance, pos.y);

			if (p.x < 0 || p.x >= m_size.x || p.y < 0 || p.y >= m_size.y)
			{
				break;
			}

			var creatures = GetCreaturesAt(p, ignoreList, threatList);

			if (creatures == null)
			{
				continue;
			}

			for (int i = 0; i < creatures.Count; ++i)
			{
				var creature = creatures[i];

				if (creature.Dead == false && (creature.Team & teamFilter) != 0 && GameManager.Layout.HasLineOfSight(origin.Position, creature.Position, origin.Tile))
				{
					resultList.Add(creature);
					numFound++;

					if (numFound >= numberToFindPerDirection)
					{
						break;
					}
				}
			}
		}

		return resultList;
	}

	/// <param name="numberToFind">When 0, ignore this parameter, otherwise find only this number of items in the area</param>
	public List<Creature> GetCreaturesInArea(IntVector2 pos, IntVector2 extent, Creature.TeamType teamFilter = Creature.TeamType.All, int numberToFind = 0, List<string> ignoreList = null, List<string> threatList = null)
	{
		// When asking for an area, the extent will be 1 less than the size, or the actual area box will be further than expected.
		var max = m_size;
		// For a 40×30 grid, max is (39, 29). pos and extent are clamped into this range and then
		// serve as the inclusive corners of the box. For example, pos (3, 7) and extent (12, 9)
		// visit coarse cells x 0–2 at y 1, and the per-creature tile test drops the extra tiles
		// those cells cover. If pos exceeds extent on an axis, no cell is visited and null is
		// returned.
		max.x -= 1;
		max.y -= 1;
		pos.Clamp(IntVector2.Zero, max);
		extent.Clamp(IntVector2.Zero, max);
		List<Creature> result = null;
		var min = pos / m_bigGridSize;
		var max2 = extent / m_bigGridSize;

		for (int y = min.y; y <= max2.y; ++y)
		{
			for (int x = min.x; x <= max2.x; ++x)
			{
				if (GetQualifiedCreaturesFromBigGridSquare(new IntVector2(x, y), ref result, numberToFind, teamFilter, pos, extent, ignoreList, threatList) == false)
				{
					return result;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// to must be an in-grid tile, because the node operators dereference the node they are given.
	/// Adding the same creature twice lists it twice.
	/// </summary>
	public void AddCreature(Creature creature, IntVector2 to)
	{
		var node = this[to];
		// The operator changes the node and returns that same instance, so reassigning the local
		// is enough and the array slot needs no write-back.
		node += creature;
		var bigNode = GetBigNode(to);
		bigNode += creature;
	}

	/// <summary>
	/// from must be the tile the creature is currently listed on, since only that node's entry is
	/// removed. If it is not, the creature also stays listed on its real tile.
	/// </summary>
	public void MoveCreature(Creature creature, IntVector2 from, IntVector2 to)
	{
		if (from == to)
		{
			return;
		}

		var fromNode = this[from];
		var toNode = this[to];
		fromNode -= creature;
		toNode += creature;

		var bigFromNode = GetBigNode(from);
		var bigToNode = GetBigNode(to);
		bigFromNode -= creature;
		bigToNode += creature;
	}

	/// <summary>
	/// Finds the nodes through creature.Tile, so it must run before Tile moves away from the listed
	/// tile. Unlike the other updates, it skips null nodes, so an off-grid tile does nothing.
	/// </summary>
	public void RemoveCreature(Creature creature)
	{
		var currTile = creature.Tile;
		var node = this[currTile];

		if (node != null)
		{
			node -= creature;
		}

		var bigNode = GetBigNode(currTile);

		if (bigNode != null)
		{
			bigNode -= creature;
		}
	}

	/// <summary>
	/// Bounds-checked tile lookup that returns null off the grid instead of throwing.
	/// </summary>
	private CreatureGridNode this[IntVector2 pos]
	{
		get
		{
			if (pos.x < 0 || pos.x >= m_grid.GetLength(0) || pos.y < 0 || pos.y >= m_grid.GetLength(1))
			{
				return null;
			}

			return m_grid[pos.x, pos.y];
		}
	}

	private CreatureGridNode GetBigNode(IntVector2 pos)
	{
		// Maps a tile to its coarse cell by integer division, so (12, 4) becomes (2, 0).
		pos /= m_bigGridSize;
		if (pos.x < 0 || pos.x >= m_bigGrid.GetLength(0) || pos.y < 0 || pos.y >= m_bigGrid.GetLength(1))
		{
			return null;
		}

		return m_bigGrid[pos.x, pos.y];
	}

	/// <summary>
	/// Holds the creatures on one tile or one coarse cell. The list is created on the first add
	/// with capacity 10. It is kept after removals, even when empty.
	/// </summary>
	private class CreatureGridNode
	{
		private List<Creature> m_creatures;

		public CreatureGridNode() { }

		public List<Creature> Creatures { get { return m_creatures; } }

		public bool Contains(Creature creature)
		{
			return m_creatures != null && m_creatures.Contains(creature);
		}

		public static CreatureGridNode operator +(CreatureGridNode node, Creature creature)
		{
			if (node.m_creatures == null)
			{
				node.m_creatures = new List<Creature>(10);
				node.m_creatures.Add(creature);
			}
			else
			{
				node.m_creatures.Add(creature);
			}

			return node;
		}

		public static CreatureGridNode operator -(CreatureGridNode node, Creature creature)
		{
			if (node.m_creatures != null)
			{
				// Removes only the first occurrence. Removing a creature that is not in the list
				// does nothing.
				node.m_creatures.Remove(creature);
			}

			return node;
		}
	}
}
