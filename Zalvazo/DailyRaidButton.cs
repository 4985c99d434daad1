/*
 * Each time it is enabled, fills the scheduled daily raid button with its icon, available loot,
 * caption and countdown. The nested Timer counts down locally on every frame from the schedule's
 * remaining time and raises Expire once at zero; the button re-raises that through its own Expire
 * event. If no raid is available on enable, Expire is raised immediately. During the main
 * tutorial, before the tutorial defense raid is done, the countdown is hidden, the loot comes from
 * the tutorial defend raid, and the caption asks the player to defend.
 */
using System;
using UnityEngine;

public class DailyRaidButton : RaidSelectButton
{
    private const string c_DEFAULT_ICON = "icon_raid_daily";

    [SerializeField]
    public event System.Action Expire;

    [SerializeField]
    private UIImage RaidIcon;

    [SerializeField]
    private Bonuses BonusOverlay;

    [SerializeField]
    private Timer TimeRemaining;

    [SerializeField]
    private UILabel Caption;

    private void Awake() {
        // Subscribed in Awake and removed in OnDestroy, so the subscription lasts for the object's
        // whole life rather than each enable.
        TimeRemaining.Expire += OnExpire;
    }

    private void OnDestroy() {
        TimeRemaining.Expire -= OnExpire;
    }

    private void OnEnable() {
        if (!RaidSelectUtils.IsRaidAvailable()) {
            OnExpire();
        } else {
            TimeRemaining.Refresh();

            // Retrieve the icon/creature information from the schedule cache
            ScheduledRaidData.ScheduledRaid scheduledItem = RaidSelectUtils.GetScheduledRaid();
            // A null or empty icon name falls back to the default daily icon.
            SetIcon(scheduledItem.icon);

            // get the loot amounts from the dataset
            BonusOverlay.Refresh(scheduledItem.raid_name);

            if (DkUtil.InMainTutorial && !GameManager.CurrentPlayer.completed_tutorial_defense_raid) {
                Caption.text = StringTables.Ui["CAMPAIGN_DEFEND"];
            } else {
                Caption.text = StringTables.Ui["RAID_SCHEDULED_RAID_BUTTON"];
            }
        }
    }

    private void Update() {
        // The nested Timer is not a component, so it is driven from here with each frame's delta
        // time.
        TimeRemaining.Update(Time.deltaTime);
    }

    private void OnExpire() {
        if (Expire != null) {
            Expire();
        }
    }

    private void SetIcon(string iconName) {
        RaidIcon.ImageName = c_RAID_ICON_PATH + (string.IsNullOrEmpty(iconName) ? c_DEFAULT_ICON : iconName);
    }

    [Serializable]
    private class Timer
    {
        [SerializeField]
        private UILabel Countdown;

        [SerializeField]
        private GameObject Background;

        public event Action Expire;

        private bool m_eventFired;

        private long m_timeLeftMS;

        public void Refresh() {
            if (DkUtil.InMainTutorial && !GameManager.CurrentPlayer.completed_tutorial_defense_raid) {
                Countdown.enabled = false;
                Background.SetActive(false);
                // A fixed day keeps the hidden countdown from reaching zero during the tutorial.
                m_timeLeftMS = 24L * 60L * 60L * 1000L; // 1 day
            } else {
                // Clearing the flag lets a fresh countdown fire Expire again.
                m_eventFired = false;
                m_timeLeftMS = RaidSelectUtils.GetScheduledRaid().TimeRemainingMS;
                Countdown.enabled = true;
                Background.SetActive(true);
            }
        }

        public void Update(float deltaS) {
            if (m_timeLeftMS > 0) {
                // assume each update is an approximation of a time delta
                m_timeLeftMS -= (long)Mathf.Max(deltaS * 1000f, 1f);
                Countdown.text = StringTables.Ui["RAID_SCHEDULED_RAID_TIME_LEFT", DkUtil.FormatShortTimerTextMS(m_timeLeftMS, 3)];
            } else if (!m_eventFired) {
                if (Expire != null) {
                    Expire();
                }
                m_eventFired = true;
            }
        }
    }

    [Serializable]
    private class Bonuses
    {
        [SerializeField]
        private Loot LootCount;

        public void Refresh(string dailyRaidName) {
            DefenseRaidSummary summary = null;

            if (DkUtil.InMainTutorial && !GameManager.CurrentPlayer.completed_tutorial_defense_raid) {
                // Looks for the tutorial's first defend raid; if there is none, the daily raid
                // summary below is used instead.
                PVERaid data = TutorialController.GetTutorialRaidProgression().raid_progression.Find(p => p.type == RaidType.RAID_DEFEND);
                if (data != null) {
                    summary = TutorialController.GetTutorialDefenseRaidSummary(data.raid_name);
                    LootCount.Refresh(
                        summary.total_dreadstone_reward,
                        summary.total_gem_reward,
                        (uint) Mathf.Max(summary.total_gold_reward, summary.total_stone_reward)
                    );
                    return;
                }
            }

            summary = GameManager.CoreData.GetDefenseRaidSummary(dailyRaidName);
            LootCount.Refresh(
                summary.total_dreadstone_reward,
                summary.total_gem_reward,
                (uint)Mathf.Max(summary.total_gold_reward, summary.total_stone_reward)
            );
        }
    }

    [Serializable]
    private class Loot
    {
        [SerializeField]
        private UILabel GemCount;

        [SerializeField]
        private UILabel GrindCount;

        [SerializeField]
        private UISprite DreadStoneIcon;

        public void Refresh(uint dreadStoneLoot, uint gemLoot, uint grindLoot) {
            // The dreadstone icon is shown only when that reward is nonzero.
            DreadStoneIcon.enabled = (dreadStoneLoot != 0);
            GemCount.text = DkUtil.FormatAmountText(gemLoot);

            GrindCount.text = DkUtil.FormatShortAmountText(grindLoot);
        }
    }
}
