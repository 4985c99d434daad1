/*
 * Adds every tiered building in the override list to the given CoreData through AddBuilding, in
 * list order.
 */
using System.Collections.Generic;

public class BuildingDataOverride
{
	public List<TieredBuildingData> buildings;

	public void UpdateBuildingDataFromOverrides(CoreData data)
	{
		foreach (TieredBuildingData buildingData in this.buildings)
		{
			data.AddBuilding(buildingData);
		}
	}
}
