/*
 * Places tombstones on the dungeon in move-grid units, 100 per tile, with each tile holding up to
 * four in a 2x2 set of 50-unit slots. To add one, it searches outward in square rings from the
 * tile under the death position for a passable tile with a free slot, then takes the free slot
 * nearest that position. Area queries scan the tiles overlapping a radius and then filter by exact
 * distance.
 */
using System.Collections.Generic;

public class DungeonTombstoneGrid
{
	private readonly TombstoneGridNode[,] m_tombstoneGrid;
	private readonly IntVector2 m_size;
	public const int TOMBSTONES_PER_TILE_WIDTH = 2;
	public const int MOVE_GRID_PER_TOMBSTONE = 50;

	public DungeonTombstoneGrid(DungeonLayout layout)
	{
		m_size = new IntVector2(layout.Width, layout.Height);
		m_tombstoneGrid = new TombstoneGridNode[m_size.x, m_size.y];
		for (int tileY = 0; tileY < layout.Height; ++tileY)
		{
			for (int tileX = 0; tileX < layout.Width; ++tileX)
				m_tombstoneGrid[tileX, tileY] = new TombstoneGridNode(new IntVector2(tileX, tileY));
		}
	}

	/// <summary>
	/// Scans tiles from (pos - radius)/100 to (pos + radius)/100 on x and z and skips those off the
	/// grid; x 250 with radius 60 scans tile columns 1 to 3. A tombstone is kept when its squared
	/// distance is within the squared radius.
	/// </summary>
	public List<Tombstone> GetTombstonesInArea(IntVector3 moveGridPos, int moveGridRadius)
	{
		int sqlRadius = moveGridRadius * moveGridRadius;
		IntVector2 minBound = new IntVector2((moveGridPos.x - moveGridRadius) / 100, (moveGridPos.z - moveGridRadius) / 100);
		IntVector2 maxBound = new IntVector2((moveGridPos.x + moveGridRadius) / 100, (moveGridPos.z + moveGridRadius) / 100);
		List<Tombstone> tombstones = new List<Tombstone>();
		for (int tileX = minBound.x; tileX <= maxBound.x; ++tileX)
		{
			if (tileX >= 0 && tileX < m_tombstoneGrid.GetLength(0))
			{
				for (int tileY = minBound.y; tileY <= maxBound.y; ++tileY)
				{
					if (tileY >= 0 && tileY < m_tombstoneGrid.GetLength(1))
					{
						foreach (Tombstone tombstone in m_tombstoneGrid[tileX, tileY].Tombstones())
						{
							if ((tombstone.Position - moveGridPos).sqrMagnitude <= sqlRadius)
								tombstones.Add(tombstone);
						}
					}
				}
			}
		}
		return tombstones;
	}

	public Tombstone TryAddTombstone(IntVector3 moveGridPos)
	{
		// Returns null when no passable tile with a free slot is found.
		TombstoneGridNode tileForTombstone = FindNearestAvailableNode(new IntVector2(moveGridPos.x / 100, moveGridPos.z / 100));
		if (tileForTombstone == null)
			return null;
		Tombstone tombstone = new Tombstone();
		IntVector3 tombstoneMoveGridPos;
		if (tileForTombstone.TryAddTombstone(tombstone, moveGridPos, out tombstoneMoveGridPos))
		{
			tombstone.Position = tombstoneMoveGridPos;
			return tombstone;
		}
		return null;
	}

	public void DestroyTombstone(Tombstone tombstone)
	{
		IntVector2 tile = tombstone.Tile;
		TombstoneGridNode tombstoneGridNode = m_tombstoneGrid[tile.x, tile.y];
		if (tombstoneGridNode == null)
			return;
		tombstoneGridNode.DestroyTombstone(tombstone);
	}

	/// <summary>
	/// Ring 0 checks only pos. Ring r walks the 8r border tiles from corner (-r,-r): it goes +x,
	/// turns +y at (r,-r), -x at (r,r) and -y at (-r,r), and stops back at the start corner. Tiles
	/// for which the layout returns null are skipped, and rings run up to the layout width.
	/// </summary>
	private TombstoneGridNode FindNearestAvailableNode(IntVector2 pos)
	{
		for(int ring = 0; ring < GameManager.Layout.Width; ++ring)
		{
			IntVector2 delta = new IntVector2(1, 0);
			IntVector2 boundsDelta = new IntVector2(-ring, -ring);
			IntVector2 origin = boundsDelta;
			do
			{
				IntVector2 pt = pos + boundsDelta;
				if (GameManager.Layout[pt] != null 
				    && GameManager.Layout[pt].IsPassable 
				    && !m_tombstoneGrid[pt.x, pt.y].Full)
				{
					return m_tombstoneGrid[pt.x, pt.y];
				}
				if (ring == 0)
				{
					break;
				}
				if (boundsDelta.y == -ring && boundsDelta.x == ring)
				{
					delta = new IntVector2(0, 1);
				}
				else if (boundsDelta.y == ring && boundsDelta.x == ring)
				{
					delta = new IntVector2(-1, 0);
				}
				else if (boundsDelta.y == ring && boundsDelta.x == -ring)
				{
					delta = new IntVector2(0, -1);
				}
				boundsDelta += delta;
			} while (boundsDelta != origin);
		}
		return null;
	}

	private class TombstoneGridNode
	{
		/// <summary>
		/// Slot grid indexed [x, z] within the tile. Count tracks filled slots, and Full at 4 means
		/// every slot is taken.
		/// </summary>
		private Tombstone[,] m_tombstones = new Tombstone[2, 2];

		public int Count { get; set; }

		public IntVector2 Tile { get; set; }

		public bool Full
		{
			get
			{
				return Count >= 4;
			}
		}

		public TombstoneGridNode(IntVector2 tile)
		{
			Tile = tile;
		}

		public IEnumerable<Tombstone> Tombstones()
		{
			Tombstone[,] tombstones = m_tombstones;
			int rows = tombstones.GetLength(0);
			int cols = tombstones.GetLength(1);
			for (int row = 0; row < rows; ++row)
			{
				for (int col = 0; col < cols; ++col)
				{
					Tombstone tombstone = tombstones[row, col];
					if (tombstone != null)
						yield return tombstone;
				}
			}
			yield break;
		}

		public bool Contains(Tombstone tombstone)
		{
			if (tombstone == null)
				return false;
			int row;
			int rows = m_tombstones.GetLength(0);
			int col;
			int cols = m_tombstones.GetLength(1);
			for (row = 0; row < rows; ++row)
			{
				for (col = 0; col < cols; ++col)
				{
					Tombstone slotTombstone = m_tombstones[row, col];
					if (tombstone == slotTombstone)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fails when all four slots are full. Otherwise it fills the free slot nearest the death
		/// position and returns that slot's centre.
		/// </summary>
		public bool TryAddTombstone(Tombstone tombstone, IntVector3 moveGridDeathPos, out IntVector3 tombstoneMoveGridPos)
		{
			tombstoneMoveGridPos = new IntVector3();
			if (Full)
				return false;
			IntVector2 emptyCoords = GetNearestEmptyCoords(moveGridDeathPos);
			m_tombstones[emptyCoords.x, emptyCoords.y] = tombstone;
			++Count;
			// The slot centre is tile * 100 plus (slot + 0.5) * 50, rounded, which is 25 or 75 per
			// axis; tile (3,7) slot (1,0) gives (375, 0, 725).
			tombstoneMoveGridPos = new IntVector3(Tile.x, 0, Tile.y) * 100 + new IntVector3((int)((emptyCoords.x + 0.5f) * 50f + 0.5), 0, (int)((emptyCoords.y + 0.5f) * 50f + 0.5f));
			return true;
		}

		/// <summary>
		/// Matches by reference. It clears the slot, calls OnDestroyed and decrements Count, or
		/// returns false if the tombstone is not on this tile.
		/// </summary>
		public bool DestroyTombstone(Tombstone tombstone)
		{
			for (int slotX = 0; slotX < m_tombstones.GetLength(0); ++slotX)
			{
				for (int slotY = 0; slotY < m_tombstones.GetLength(1); ++slotY)
				{
					if (m_tombstones[slotX, slotY] == tombstone)
					{
						m_tombstones[slotX, slotY] = null;
						tombstone.OnDestroyed();
						--Count;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares slot centres at 25 + 50 * slot per axis with the target. It returns (0,0) if
		/// every slot is occupied, so callers check Full first.
		/// </summary>
		private IntVector2 GetNearestEmptyCoords(IntVector3 targetMoveGridPos)
		{
			IntVector2 result = IntVector2.Zero;
			int nearestSqrDistance = int.MaxValue;
			IntVector3 position = new IntVector3(Tile.x, 0, Tile.y) * 100 + new IntVector3(25, 0, 25);
			for (int slotX = 0; slotX < 2; ++slotX)
			{
				for (int slotY = 0; slotY < 2; ++slotY)
				{
					if (m_tombstones[slotX, slotY] == null)
					{
						IntVector3 stackMoveGridPos = position + new IntVector3(slotX, 0, slotY) * 50;
						int sqrDistance = (stackMoveGridPos - targetMoveGridPos).sqrMagnitude;
						if (sqrDistance < nearestSqrDistance)
						{
							result = new IntVector2(slotX, slotY);
							nearestSqrDistance = sqrDistance;
						}
					}
				}
			}
			return result;
		}
	}
}
