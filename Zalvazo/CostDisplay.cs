/*
 * Shows a price as a currency icon plus an amount label, and colours the label by whether the
 * current player can pay it. SetCost stores the currency and amount, then UpdateCostColor compares
 * them with the player's resource quantity. RegisterForNewCurrency keeps the player's change event
 * for that currency subscribed, so the colour updates when the resource changes. Colouring happens
 * only while the game is in BuildModeState.
 */
using UnityEngine;

public class CostDisplay : MonoBehaviour
{
    public GameObject ParentObject;
    public UISprite Icon;
    public UILabel Label;

    [SerializeField]
    private bool m_displayZeroCostAsFree;
    private Currency m_cost = new Currency();

    public static Color AffordableItemCost = Color.white;
    public static Color UnaffordableItemCost = Color.red;

    public bool CanAfford
    {
        // Affordability is read back from the label colour, so this is true only when the last
        // colour set equals the static AffordableItemCost.
        get { return Label != null && Label.color == AffordableItemCost; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetLabelColor(Color color)
    {
        Label.color = color;
    }

    public void SetCost(Currency cost)
    {
        // Must run before currencyType is overwritten on the next line, because
        // RegisterForNewCurrency compares against, and unsubscribes from, the stored previous
        // currency.
        RegisterForNewCurrency(cost.currencyType);

        m_cost.currencyType = cost.currencyType;
        
        string resourceSpriteName = DkUtil.GetResourceSpriteName(cost.currencyType);

        // A null sprite name hides the icon instead of leaving the previous currency's sprite
        // showing.
        if (resourceSpriteName != null)
        {
            Icon.spriteName = resourceSpriteName;
            Icon.gameObject.SetActive(true);
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }

        m_cost.amount = cost.amount;

        // A zero amount reads as free only when the serialized m_displayZeroCostAsFree flag is
        // set; otherwise 0 is shown as a formatted number.
        if (m_cost.amount == 0 && m_displayZeroCostAsFree)
        {
            Label.text = StringTables.Store["STORE_RESOURCE_COST_FREE"];
        }
        else
        {
            Label.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", m_cost.amount];
        }

        UpdateCostColor();
    }

    public void Refresh(ref ImmortalGrid.Preset setting)
    {
        ParentObject.SetActive(setting.ShowPurchaseCost);
    }

    void UpdateCostColor()
    {
        UpdateCostColor(DkUtil.GetResourceQuantity(m_cost.currencyType));
    }

    void UpdateCostColor(uint playerResource)
    {
        if (DkUtil.IsCurrentGameState<BuildModeState>())
        {
            Color affordableColor = AffordableItemCost;
            Color unaffordableColor = UnaffordableItemCost;

            // When a colour scheme instance exists, its colours replace the static defaults.
            if (ImmortalWindowColorScheme.Instance != null)
            {
                affordableColor = ImmortalWindowColorScheme.GetColor(ImmortalWindowColorScheme.PurchaseCost.Options.Affordable);
                unaffordableColor = ImmortalWindowColorScheme.GetColor(ImmortalWindowColorScheme.PurchaseCost.Options.NotAffordable);
            }

            // Equal amounts count as affordable: 500 gold against a cost of 500 gets the
            // affordable colour, and 499 does not.
            if (playerResource < m_cost.amount)
            {
                Label.color = unaffordableColor;
            }
            else
            {
                Label.color = affordableColor;
            }
        }
    }

    void RegisterForNewCurrency(ResourceMeter.Resource newCurrency)
    {
        // Setting the same currency again returns early, so the handler is never added twice to
        // one event.
        if (newCurrency == m_cost.currencyType)
        {
            return;
        }

        // Currencies not listed here have no event, so their colour is set only when SetCost runs.
        switch (m_cost.currencyType)
        {
            case ResourceMeter.Resource.Gold:
                GameManager.CurrentPlayer.GoldChanged -= UpdateCostColor;
                break;
            case ResourceMeter.Resource.Stone:
                GameManager.CurrentPlayer.StoneChanged -= UpdateCostColor;
                break;
            case ResourceMeter.Resource.Gems:
                GameManager.CurrentPlayer.GemsChanged -= UpdateCostColor;
                break;
            case ResourceMeter.Resource.Battle:
                GameManager.CurrentPlayer.CombatPointsDeductableChanged -= UpdateCostColor;
                break;
            case ResourceMeter.Resource.Dreadstones:
                GameManager.CurrentPlayer.DreadstonesChanged -= UpdateCostColor;
                break;
        }

        switch (newCurrency)
        {
            case ResourceMeter.Resource.Gold:
                GameManager.CurrentPlayer.GoldChanged += UpdateCostColor;
                break;
            case ResourceMeter.Resource.Stone:
                GameManager.CurrentPlayer.StoneChanged += UpdateCostColor;
                break;
            case ResourceMeter.Resource.Gems:
                GameManager.CurrentPlayer.GemsChanged += UpdateCostColor;
                break;
            case ResourceMeter.Resource.Battle:
                GameManager.CurrentPlayer.CombatPointsDeductableChanged += UpdateCostColor;
                break;
            case ResourceMeter.Resource.Dreadstones:
                GameManager.CurrentPlayer.DreadstonesChanged += UpdateCostColor;
                break;
        }
    }
}
