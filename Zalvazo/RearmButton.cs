/*
 * The rearm buttons of the unit info panel: rearming one consumed trap, or every trap at once. The
 * button shows the gold the rearm costs.
 */
using UnityEngine;

public class RearmButton : MonoBehaviour
{
    public CostDisplay Cost;

    /// <summary>
    /// Shows the gold cost of rearming this trap at its tier.
    /// </summary>
    public void SetUnit(Building unit)
    {
        BuildingData data = GameManager.CoreData.GetBuildingData(unit.Type, unit.Tier);
        SetGoldCost(data != null ? (int)data.gold_rearm_cost : 0);
    }

    public void SetGoldCost(int gold)
    {
        if (Cost != null)
        {
            Cost.SetCost(new Currency((uint)gold, ResourceMeter.Resource.Gold));
        }
    }
}
