/// <summary>
/// Tile kinds numbered as in the trailing comments; the two unnumbered LOD members continue at 11
/// and 12.
/// </summary>
public enum DungeonTileType
{
	DTT_NULL,		//0
	DTT_FLOOR,		//1
	DTT_DEPx,		//2 Depricated
	DTT_SOFT_ROCK,	//3
	DTT_HARD_ROCK,	//4
	DTT_ALT_ROCK,	//5
	DTT_GOLDEN_OLDIE,//6
	DTT_PUNK_ROCK,	//7
	DTT_PERMA_FLOOR,//8
	DTT_PERMA_ROCK,	//9
	DTT_DESTROYED_FLOOR,		//10
	DTT_LOD_WALL,
	DTT_LOD_ROOM_WALL,
}
