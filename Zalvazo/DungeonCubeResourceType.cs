/// <summary>
/// The resource a dungeon cube holds, with DCRT_NONE (0) meaning none.
/// </summary>
public enum DungeonCubeResourceType
{
	DCRT_NONE,
	DCRT_GOLD,
	DCRT_STONE,
	DCRT_MANA,
	DCRT_GEMS,
}
