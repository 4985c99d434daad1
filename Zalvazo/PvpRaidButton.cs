/*
 * Shows the bonuses on the PvP raid button: daily bonus gem progress, and the current win streak
 * with its loot bonus. When the view is enabled with a player, Refresh updates each overlay and
 * records in the m_activeBonuses flag mask which bonuses are in effect. It uses the number of set
 * flags to show the divider and size the shared background. The win-streak loot badge moves to the
 * secondary slot when the daily bonus is active and sits in the base slot otherwise.
 */
using UnityEngine;
using System;

public class PvpRaidButton : RaidSelectButton
{
    [SerializeField] private GameObject BonusBackground = null;
    [SerializeField] private GameObject BonusDivider = null;
    [SerializeField] private WinStreak WinStreakOverlay = null;
    [SerializeField] private BonusLoot WinStreakLoot = null;
    [SerializeField] private DailyReward DailyLoot = null;
    [SerializeField] private Transform BaseSlotParent = null;
    [SerializeField] private Transform SecondarySlotParent = null;

    [Flags]
    private enum ActiveBonusMask
    {
        None        = 0,
        WinStreak   = 1,
        DailyReward = 2
    }

    /// <summary>
    /// The mask persists between refreshes, but Refresh sets or clears both flags each time, so it
    /// reflects the latest values.
    /// </summary>
    private ActiveBonusMask m_activeBonuses;

    private void OnEnable()
    {
        if (GameManager.CurrentPlayer != null)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        uint dailyRewardMax = GameManager.CoreData.daily_raid_bonus_gems_per_day;
        // This is the amount already claimed today, max minus remaining; for example, max 10 with
        // 3 remaining gives 7. If remaining exceeds max, the unsigned subtraction wraps to a large
        // value and Min caps it at max.
        uint dailyRewardRemain = (uint)Mathf.Min(dailyRewardMax, dailyRewardMax - GameManager.CurrentPlayer.daily_raid_bonus_gems_remaining);
        DailyLoot.Refresh(dailyRewardRemain, dailyRewardMax);

        uint winStreak = GameManager.CurrentPlayer.win_streak;
        uint winStreakBonus = DkUtil.GetWinStreakBonus(winStreak);
        WinStreakOverlay.Refresh(winStreak);
        WinStreakLoot.Refresh(winStreakBonus);

        // The daily bonus counts as active while some of today's gems are unclaimed. With a max of
        // 0 the comparison is false.
        SetActiveBonus(ActiveBonusMask.DailyReward, dailyRewardRemain < dailyRewardMax);
        SetActiveBonus(ActiveBonusMask.WinStreak, winStreakBonus != 0);

        uint totalBonusCount = BonusCount();
        BonusDivider.SetActive(totalBonusCount > 1);
        BonusBackground.SetActive(totalBonusCount != 0);
        BonusBackground.transform.localScale = (totalBonusCount > 1) ? c_DOUBLE_BONUS_BACKGROUND : c_SINGLE_BONUS_BACKGROUND;

        WinStreakLoot.SetPosition((m_activeBonuses & ActiveBonusMask.DailyReward) == ActiveBonusMask.DailyReward ? SecondarySlotParent : BaseSlotParent);
    }
    
    /// <summary>
    /// Returns 0 with no flags set, 2 when both flags are set, and 1 otherwise.
    /// </summary>
    private uint BonusCount()
    {
        if (m_activeBonuses == ActiveBonusMask.None)
        {
            return 0;
        }
        else if (IsBonusActive(ActiveBonusMask.WinStreak | ActiveBonusMask.DailyReward))
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    private void SetActiveBonus(ActiveBonusMask bonus, bool active)
    {
        if (active)
        {
            m_activeBonuses |= bonus;
        }
        else
        {
            m_activeBonuses &= ~bonus;
        }
    }

    /// <summary>
    /// True only when every flag in bonus is set, so a combined mask requires all of them.
    /// </summary>
    private bool IsBonusActive(ActiveBonusMask bonus)
    {
        return bonus == (m_activeBonuses & bonus);
    }

    [Serializable]
    private class WinStreak
    {
        [SerializeField] private GameObject Parent = null;
        [SerializeField] private UILabel Count = null;

        public void Refresh(uint wins)
        {
            // The overlay is hidden at zero wins, but its label is still updated.
            Parent.SetActive(wins != 0);
            Count.text = DkUtil.FormatAmountText(wins);
        }
    }

    [Serializable]
    private class BonusLoot
    {
        [SerializeField] private GameObject Parent = null;
        [SerializeField] private UILabel Count = null;

        public void Refresh(uint percent)
        {
            Parent.SetActive(percent != 0);
            Count.text = StringTables.Ui["RAID_PVP_BONUS_LOOT", percent];
        }

        public void SetPosition(Transform parent)
        {
            // Reparents the badge and zeroes its local position so it sits at the new slot's
            // origin.
            Parent.transform.parent = parent.transform;
            Parent.transform.localPosition = Vector3.zero;
        }
    }

    [Serializable]
    private class DailyReward
    {
        [SerializeField] private GameObject Parent = null;
        [SerializeField] private UILabel Count = null;

        public void Refresh(uint claimedLoot, uint maxLoot)
        {
            // Shown only while the claimed amount is below a nonzero max.
            Parent.SetActive((claimedLoot < maxLoot) && (maxLoot != 0));
            Count.text = StringTables.Ui["GENERIC_METER_FORMAT",
                                         DkUtil.FormatAmountText(claimedLoot), DkUtil.FormatAmountText(maxLoot)];
        }

        public void SetPosition(Transform parent)
        {
            Parent.transform.parent = parent.transform;
            Parent.transform.localPosition = Vector3.zero;
        }
    }
}
