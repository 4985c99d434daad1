/*
 * Sets up an upgrade button for a placed building. SetUnit looks up the data for the tier above
 * the building's current one, shows its cost with zero amounts hidden, and tints the background by
 * the cost's currency through the serialized BackgroundStyle. The label reads claim instead of
 * upgrade for claimable building types still at tier 0.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
    [SerializeField]
    private BackgroundStyle Background;

    [System.Serializable]
    private class BackgroundStyle
    {
        [SerializeField]
        private UISprite Background;

        [SerializeField]
        private Color Gold;
        [SerializeField]
        private Color Stone;
        [SerializeField]
        private Color Combat;
        [SerializeField]
        private Color Dreadstone;

        public void SetResource(ResourceMeter.Resource resource)
        {
            if (Background == null)
            {
                return;
            }

            Color color;
            switch (resource)
            {
                case ResourceMeter.Resource.Gold:
                    color = Gold;
                    break;
                case ResourceMeter.Resource.Stone:
                    color = Stone;
                    break;
                case ResourceMeter.Resource.Battle:
                    color = Combat;
                    break;
                case ResourceMeter.Resource.Dreadstones:
                    color = Dreadstone;
                    break;
                // Any resource without its own color gets white.
                default:
                    color = Color.white;
                    break;
            }

            Background.color = color;
        }
    }

    public UIResourceDisplay Cost;
    public UILabel Description = null;

    public void SetUnit(Building unit)
    {
        // Tier + 1 is the tier being bought, so the cost shown is that tier's cost.
        BuildingData data = GameManager.CoreData.GetBuildingData(unit.Type, unit.Tier + 1);
        Cost.ResetValues();
        Cost.HideZeroAmounts = true;

        Currency currency = data.GetCost();
        Cost.SetResource(currency, 0);
        Background.SetResource(currency.currencyType);

        if (Description != null)
        {
            bool isClaimable = unit.IsTypeClaimable && unit.Tier == 0;
            string stringKey = isClaimable ? "HUD_BUTTON_CLAIM" : "HUD_BUTTON_UPGRADE";
            Description.text = StringTables.Ui[stringKey];
        }
    }
}
