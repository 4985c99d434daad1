/*
 * Gives the base behaviour for a hidden immortal offer that subclasses reveal by overriding the
 * death handler, creature lookup, team test and cost display. ShowButton fills the icon, tier and
 * cost and plays the full reveal, and when that finishes the purchase panel opens. The panel
 * closes itself after PurchaseButtonTimeoutS and leaves an expand button to reopen it. A purchase
 * click closes the panel, then hides the expand button after 0.05 s and the whole button after 0.2
 * s. Delayed steps use Unity Invoke by method name, so renaming those methods silently breaks the
 * timers.
 */
using UnityEngine;

/// <summary>
/// This type is typical of NGUI UI classes; it is meant to be instantiated as a prefab.
/// </summary>
public class ImmortalButton : MonoBehaviour
{
    public GameObject PurchaseButton;
    public UISlicedSprite PurchaseButtonBackground;
    public GameObject ExpandPurchaseButton;
    public UITweener PurchaseButtonReveal;
    public UITweener FullButtonReveal;
    public float PurchaseButtonTimeoutS;
    public UIResourceDisplay ResourceDisplay;
    public UILabel PurchaseButtonLabel;
    public UILabel ImmortalLevelLabel;
    public UISprite ImmortalIcon;

    /// <summary>
    /// Set by PlayPurchaseButtonAnimation so the shared tween-finished callback can tell whether
    /// the panel just opened or closed.
    /// </summary>
    protected bool m_isClosingPurchaseButton = false;
    protected float m_hideExpandPurchaseButtonDelayS = 0.05f;
    protected float m_buttonHideDurationS = 0.2f;

    protected virtual void Start()
    {
        // Subscribing before deactivating keeps the death handler live while the button is hidden,
        // so a death can reveal it. OnDestroy removes the same handler.
        GameManager.CreatureManager.CreatureDied += OnCreatureDied;

        // initially disabled
        transform.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        GameManager.CreatureManager.CreatureDied -= OnCreatureDied;
    }

    public virtual void OnCreatureDied(Creature creature)
    {
    }

    protected virtual bool IsCorrectTeam(Creature creature)
    {
        return false;
    }

    public virtual void ShowButton()
    {
        UpdateIcon();
        transform.gameObject.SetActive(true);

        UpdateResourceDisplay();
        SetButton();

        FullButtonReveal.Play(true);
    }

    public virtual void HideButton()
    {
        // Cancelling first drops a pending delayed hide left by a purchase click.
        CancelInvoke("HideButton");
        transform.gameObject.SetActive(false);
    }
    
    public virtual void OnRevealTweenComplete()
    {
        ShowPurchaseButton();
    }

    public void OnExpandPurchaseClicked()
    {
        ShowPurchaseButton();
    }

    public virtual void OnPurchaseClicked()
    {
        HidePurchaseButton();

        // Each CancelInvoke before Invoke keeps a single pending call, so clicking twice restarts
        // the delay rather than queueing two hides.
        CancelInvoke("HideExpandPurchaseButton");
        Invoke("HideExpandPurchaseButton", m_hideExpandPurchaseButtonDelayS);

        CancelInvoke("HideButton");
        Invoke("HideButton", m_buttonHideDurationS);
    }

    protected void SetButton()
    {
        SetImmortalTierText();
    }

    protected virtual Creature GetImmortalCreature()
    {
        return null;
    }

    protected void SetImmortalTierText()
    {
        Creature immortalCreature = GetImmortalCreature();
        // Tier stays 0 when no immortal is found.
        int tier = 0;

        if (immortalCreature != null)
        {
            tier = immortalCreature.Tier;
        }

        ImmortalLevelLabel.text = DkUtil.NumericTier("none", tier).ToString();
    }

    protected void UpdateIcon()
    {
        ImmortalIcon.spriteName = GetImmortalSpriteName();
    }

    protected string GetImmortalSpriteName()
    {
        Creature immortalCreature = GetImmortalCreature();
        if (immortalCreature != null)
        {
            return DkUtil.GetCreatureSpriteName(immortalCreature.Type, DkUtil.CreatureSpriteType.Deployable);
        }

        return string.Empty;
    }

    protected Creature.TeamType GetEnemyTeamType()
    {
        // A defense raid makes the player the defender, so the enemy is the offensive team;
        // otherwise the enemy defends.
        Creature.TeamType enemyTeam = (GameManager.DefenseRaid != null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive);

        return enemyTeam;
    }

    protected Creature.TeamType GetTeamType()
    {
        Creature.TeamType enemyTeam = (GameManager.DefenseRaid != null ? Creature.TeamType.Defensive : Creature.TeamType.Offensive);

        return enemyTeam;
    }

    protected virtual uint GetPurchaseCost()
    {
        uint retCost = 0;

        return retCost;
    }

    public void ShowPurchaseButton()
    {
        // The expand button is hidden while the full panel is open, and the auto-close timer
        // restarts on every call.
        HideExpandPurchaseButton();
        UpdateIcon();
        PurchaseButton.gameObject.SetActive(true);
        PlayPurchaseButtonAnimation(true);
        CancelInvoke("HidePurchaseButton");
        Invoke("HidePurchaseButton", PurchaseButtonTimeoutS);
    }

    protected void HidePurchaseButton()
    {
        CancelInvoke("HidePurchaseButton");
        PlayPurchaseButtonAnimation(false);
    }

    protected void PlayPurchaseButtonAnimation(bool forward)
    {
        // Without a reveal tween nothing plays and the closing flag keeps its previous value.
        if (PurchaseButtonReveal == null)
        {
            return;
        }

        m_isClosingPurchaseButton = !forward;

        PurchaseButtonReveal.Play(forward);
    }

    protected void OnPurchaseButtonTweenComplete()
    {
        // Only a finished reverse play brings back the expand button, so the closed panel can be
        // reopened.
        if (m_isClosingPurchaseButton)
        {
            ExpandPurchaseButton.gameObject.SetActive(true);
        }
    }

    protected void HideExpandPurchaseButton()
    {
        CancelInvoke("HideExpandPurchaseButton");
        ExpandPurchaseButton.gameObject.SetActive(false);
    }

    protected virtual void UpdateResourceDisplay()
    {
    }
}
