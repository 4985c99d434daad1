/*
 * Holds the state of one dungeon map cell: its tile type, an optional resource deposit, building
 * flags and which of its six faces are visible. Derived properties combine the tile type with the
 * building flags to answer movement, building, sight and burrowing questions. Changing TileType or
 * a building flag therefore changes all of these answers at once.
 */
using System;

public class DungeonCube
{
	public bool AudioHack;
	private IntVector2 m_position;
	private DungeonTileType m_tileType;
	/// <summary>
	/// Indexed by the CubeFace value cast to int. Every face starts hidden.
	/// </summary>
	private bool[] m_faceVisible = new bool[6];

	public DungeonCube(IntVector2 position, DungeonTileType tileType = DungeonTileType.DTT_SOFT_ROCK)
	{
		m_position = position;
		m_tileType = tileType;

		ResourceType = null;
		ResourceAmount = 0;
		ContainsBuilding = false;
		ContainsPassableBuilding = false;
		IsEmberCube = false;
		BuildingWallType = BuildingWallType.None;
		VertexRebuildNeeded = true;
		ContainsBurrowableBuilding = false;
	}

    public DungeonCube(IntVector2 position, DungeonTileType tileType, DungeonCubeResourceType resourceType, uint resourceAmount)
    {
        m_position = position;
        m_tileType = tileType;

        ResourceType = resourceType;
        ResourceAmount = resourceAmount;
        ContainsBuilding = false;
        ContainsPassableBuilding = false;
        BuildingWallType = BuildingWallType.None;
        VertexRebuildNeeded = true;
        ContainsBurrowableBuilding = false;
    }

	public IntVector2 Position { get { return m_position; } }
	public DungeonTileType TileType { get { return m_tileType; } set { m_tileType = value; } }
	public DungeonCubeResourceType? ResourceType { get; set; }
	public uint ResourceAmount { get; set; }
	/// <summary>
	/// Only the three floor tile types count as flat. A raised building wall makes even a floor
	/// cell raised.
	/// </summary>
	public bool IsFlat { get { return (TileType == DungeonTileType.DTT_FLOOR || TileType == DungeonTileType.DTT_PERMA_FLOOR || TileType == DungeonTileType.DTT_DESTROYED_FLOOR) && BuildingWallType != BuildingWallType.RaisedBuilding; } }
	public bool IsRaised { get { return !IsFlat; } }
	/// <summary>
	/// A cell with a building is passable only when it is flat and the building is flagged
	/// passable. A cell without a building only needs to be flat.
	/// </summary>
	public bool IsPassable { get { return ContainsBuilding ? IsFlat && ContainsPassableBuilding : IsFlat; } }
	public bool IsBuildable { get { return IsFlat && !ContainsBuilding && IsMutable; } }
	public bool CanSeeThrough { get { return !BlocksLineOfSight && IsFlat && !ContainsObstruction; } }
	public bool IsMutable { get { return TileType != DungeonTileType.DTT_PERMA_FLOOR && TileType != DungeonTileType.DTT_PERMA_ROCK; } }
	public bool BlocksLineOfSight { get; set; }
	/// <summary>
	/// True for a burrowable building, or for raised terrain that is not permanent. Perma rock is
	/// raised but never burrowable.
	/// </summary>
	public bool IsBurrowable { get { return ContainsBurrowableBuilding || (IsRaised && IsMutable); } }
	public bool ContainsBuilding { get; set; }
	public bool ContainsBurrowableBuilding { get; set; }
	public bool ContainsPassableBuilding { get; set; }
	public bool ContainsObstruction { get; set; }
	public BuildingWallType BuildingWallType { get; set; }
	public bool VertexRebuildNeeded { get; set; }
	public bool IsEmberCube { get; set; }
	public bool IsValidDeployLoc { get; set; }
    /// <summary>
    /// Also true for a cell holding a building whose StrippedType contains "trap_barrier". Returns
    /// false for flat cells when no layout is loaded.
    /// </summary>
    public bool IsRaisedOrReinforced
    {
        get
        {
            if (IsRaised)
            {
                return true;
            }
            
            if (GameManager.Layout == null)
            {
                return false;
            }

            var building = GameManager.Layout.GetBuildingAt(Position);

            return building != null && building.StrippedType.Contains("trap_barrier");
        }
    }

	public bool IsFaceVisible(CubeFace face)
	{
		return m_faceVisible[(int)face];
	}

	public void SetFaceVisible(CubeFace face, bool visible)
	{
		m_faceVisible[(int)face] = visible;
	}

	/// <summary>
	/// Unlike the TileType setter, this also writes the type into the current player's dungeon
	/// rocks array at this cube's position, keeping the two in step.
	/// </summary>
	public void SetTileType(DungeonTileType type)
	{
		m_tileType = type;
		GameManager.CurrentPlayer.Dungeon.rocks[m_position.x, m_position.y] = type;
	}
}
