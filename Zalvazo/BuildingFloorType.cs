/// <summary>
/// Floor passability classes for a building, from none to fully passable.
/// </summary>
public enum BuildingFloorType
{
	BFT_NULL,
	BFT_NOT_PASSABLE,
	BFT_BORDER_PASSABLE,
	BFT_PASSABLE
}
