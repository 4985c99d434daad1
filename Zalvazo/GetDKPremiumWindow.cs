/*
 * Offers a gem-priced boost after combat. SetData loads the boost named by core data, keeps the
 * combat summary, fills the labels and shows the window. The confirm handler charges gems, grants
 * the matching scoreboard bonus and records the boost locally, reading both the boost and the
 * summary that SetData stored, so SetData has to run first. The back-key callback pushed when the
 * window is shown calls HideWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetDKPremiumWindow : MonoBehaviour
{
    public GameObject Content;
    public UILabel InfoLabel;
    public UILabel GoldLabel;
    public UILabel StoneLabel;
    public UILabel PointsLabel;
    public UILabel GemsLabel;
    public UIResourceDisplay Cost;

    public Action OnDkPremiumPurchased;

    Boost m_dkPremiumBoost;
    CombatSummary m_combatSummary;

    /// <summary>
    /// True only when a boost was loaded, a player exists and gems are at least the gem cost; with
    /// 50 gems and a cost of 50 it is affordable, with 49 it is not.
    /// </summary>
    public bool CanAffordCost
    {
        get
        {
            return m_dkPremiumBoost != null &&
                GameManager.CurrentPlayer != null &&
                !(GameManager.CurrentPlayer.gems < m_dkPremiumBoost.gem_cost);
        }
    }

    void OnDisable()
    {
    }

    void OnConfirmClicked()
    {
        // Navigating back happens before the cost check, so it runs whether or not the purchase
        // goes ahead.
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);

        if (!CanAffordCost)
        {
            DialogWindow.ShowGemsError();
            return;
        }

        // The boost recorded further down ends duration_hours × 3,600,000 ms after
        // SyncClock.Current, so 2 hours adds 7,200,000, and its cooldown is converted the same
        // way.
        RaidUIController.UserPurchasedDkPremium();

        GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, m_dkPremiumBoost.gem_cost, "dk_premium_opt_in");
        
        // The bonus is matched by its type string in the stored summary. If none matches, gems are
        // still deducted and the boost still recorded, but no resources are added and no purchase
        // telemetry is logged.
        CombatSummary.ResourceBonus bonus = m_combatSummary.resource_bonuses.Find(b => b.type == "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN");

        if (bonus != null)
        {
            string source = "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN".ToLower();
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gold, bonus.gold, source);
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Stone, bonus.stone, source);
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, bonus.gems, source);
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Battle, bonus.points, source);

            TelemetryManager.LogRaidPurchaseDKPremium(m_dkPremiumBoost.gem_cost, bonus.gold, bonus.stone, bonus.gems, bonus.points);
        }

        // client trust
        GameManager.CurrentPlayer.BoostDataChanged(true, m_dkPremiumBoost.id, (ulong)(m_dkPremiumBoost.duration_hours * 3600000u) + (ulong)SyncClock.Current, (long)(m_dkPremiumBoost.cooldown_hours * 3600000u));

        if(OnDkPremiumPurchased != null)
        {
            OnDkPremiumPurchased();
        }
    }

    void OnClosedClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    public void SetData(CombatSummary combatSummary)
    {
        // Leaves the window hidden and the stored summary and boost unchanged when core data is
        // absent or the boost id is uint.MaxValue.
        if (GameManager.CoreData == null || GameManager.CoreData.post_combat_premium_boost_id == uint.MaxValue)
        {
            return;
        }

        m_combatSummary = combatSummary;
        m_dkPremiumBoost = GameManager.CoreData.GetBoost(GameManager.CoreData.post_combat_premium_boost_id);
        
        // An unknown boost id gives null, so the labels stay as they were and the window is not
        // shown.
        if (m_dkPremiumBoost != null)
        {
            string hourString = StringTables.Ui["TIMER_FORMAT_HOURS", m_dkPremiumBoost.duration_hours];

            InfoLabel.text = StringTables.Ui["SCOREBOARD_DK_PREMIUM_WINDOW_SUBTITLE", hourString];
            SetBoostPercents(m_dkPremiumBoost);
            Cost.SetResource(ResourceMeter.Resource.Gems, (Int32)m_dkPremiumBoost.gem_cost);

            ShowWindow();
        }
    }

    void ShowWindow()
    {
        TelemetryManager.LogWindowDisplayed(
            "DKPremium",
            string.Empty,
            string.Empty);
        gameObject.SetActive(true);
        // The pushed callback hides this window when a back action runs, as both the confirm and
        // close handlers trigger.
        BackKeyController.PushNavigationCallback(() => HideWindow(), BackKeyController.BackKeyCallbackKey.NONE);
    }
    
    void HideWindow()
    {
        gameObject.SetActive(false);
        BackKeyController.RemoveAllLastWithTarget(this);
    }

    void SetBoostPercents(Boost boost)
    {
        // Each label shows one resource's percentage, taken from perk icon data built once from
        // the boost.
        List<Tuple<string, Int32>> iconValues = DkUtil.GetBoostPerkIconData(boost);
        GoldLabel.text = DkUtil.FormatAmountPercentText(DkUtil.GetBoostDisplayValue(BoostBonusIcon.Gold, iconValues));
        StoneLabel.text = DkUtil.FormatAmountPercentText(DkUtil.GetBoostDisplayValue(BoostBonusIcon.Stone, iconValues));
        PointsLabel.text = DkUtil.FormatAmountPercentText(DkUtil.GetBoostDisplayValue(BoostBonusIcon.CombatPoints, iconValues));
        GemsLabel.text = DkUtil.FormatAmountPercentText(DkUtil.GetBoostDisplayValue(BoostBonusIcon.Gems, iconValues));
    }
}
