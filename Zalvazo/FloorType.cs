/// <summary>
/// Floor types of TieredBuildingData.floor_type beyond the passability classes 0 to 3 of
/// BuildingFloorType.
/// </summary>
public static class FloorType
{
    /// <summary>A hidden hall: until revealed it stays under a raised cube.</summary>
    public const int SECRET_HALL = 4;
}
