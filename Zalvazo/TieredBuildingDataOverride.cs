/*
 * Replaces the steal resources, UI text tables and tier list of one named tiered building inside
 * CoreData.
 */
using System.Collections.Generic;

public class TieredBuildingDataOverride
{
    public string building_name;
    public List<DungeonCubeResourceType> resources_to_steal = new List<DungeonCubeResourceType>();
    public List<BuildingData> tiers = new List<BuildingData>();

    public Dictionary<string, string> ui_data;
    public Dictionary<string, string> unlock_ui_data;

    public void UpdateBuildingTierDataFromOverrides(CoreData data)
    {
        TieredBuildingData building = data.GetTieredBuildingData(building_name);

        // The lists and dictionaries are assigned by reference, so CoreData uses these same
        // collections afterwards. A null ui dictionary here overwrites the existing one with null.
        building.resources_to_steal = resources_to_steal;
        building.ui_data = ui_data;
        building.unlock_ui_data = unlock_ui_data;
        building.tiers = tiers;
    }
}
