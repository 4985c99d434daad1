/*
 * Shows, on a raid-select button, the PvE raid the player has most recently unlocked in the first
 * campaign, with a mode icon and a bonus panel. OnEnable hides the immortal icon. It then picks
 * the last raid in the first campaign that passes HasUnlockedRaid, falling back to the campaign's
 * first raid, and hands it to SetRaid. SetRaid reads the player's completion record for that raid.
 * It either fills the remaining-loot panel with attack or defense rewards or, once the campaign's
 * final raid is won, switches to the overall progress panel. The nested Bonuses, Loot and
 * Completion classes are serialized widget groups, and each panel's visibility is toggled through
 * its parent object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PveRaidButton : RaidSelectButton
{
    private enum IconType
    {
        COMPLETE,
        ATTACK,
        DEFENSE
    }

    private const string c_ICON_COMPLETE = "icon_raid_single";
    private const string c_ICON_ATTACK = "icon_raid_single_attack";
    private const string c_ICON_DEFENSE = "icon_raid_single_defense";

    [SerializeField] private UIImage RaidIcon = null;
    [SerializeField] private Bonuses BonusOverlay = null;

    private void OnEnable()
    {
        BonusOverlay.SetImmortal(string.Empty);

        List<List<PVERaid>> pveCampaigns = GameManager.CoreData.pve_campaigns;
        if (pveCampaigns != null &&
            pveCampaigns[0] != null)
        {
            // FindLast scans the whole first campaign, so a later raid counts even if an earlier
            // one fails the test. A null result, meaning nothing is unlocked, falls back to the
            // campaign's first raid.
            PVERaid latestUnlockedRaid = pveCampaigns[0].FindLast(HasUnlockedRaid);
            SetRaid(latestUnlockedRaid == null ? pveCampaigns[0][0] : latestUnlockedRaid);
        }
        else
        {
            // Without campaign data the button shows the completed icon with no loot and no
            // immortal.
            SetRaid(null);
        }
    }

    /// <summary>
    /// Decides whether a raid counts as unlocked, using its position in the tutorial raid
    /// progression list.
    /// </summary>
    private static bool HasUnlockedRaid(PVERaid raid)
    {
        // IndexOf gives -1 for raids outside the tutorial progression. Those raids, like the raid
        // at index 0, fall through to the completion-record check at the end.
        int index = TutorialController.GetTutorialRaidProgression().raid_progression.IndexOf(raid);
        if (GameManager.CurrentPlayer == null)
        {
            // With no current player, only the first tutorial raid is treated as unlocked.
            return index == 0;
        }

        // Later tutorial raids are unlocked by the player's tutorial flag for the matching raid
        // type rather than by a completion record.
        if (index > 0)
        {
            return (raid.type == RaidType.RAID_ATTACK && GameManager.CurrentPlayer.completed_tutorial_attack_raid) ||
                   (raid.type == RaidType.RAID_DEFEND && GameManager.CurrentPlayer.completed_tutorial_defense_raid);
        }
        return GameManager.CurrentPlayer.HasCompletedPVERaid(raid.type, raid.raid_name);
    }

    /// <summary>
    /// Sets the icon and bonus panel for one raid. A null raid gets the completed icon, no immortal
    /// and the completion panel.
    /// </summary>
    private void SetRaid(PVERaid raid)
    {
        IconType iconType = IconType.COMPLETE;
        string immortalName = string.Empty;
        if (raid == null)
        {
            SetIcon(iconType);
            BonusOverlay.SetImmortal(immortalName);
            BonusOverlay.SetCompletion();
            return;
        }

        // The record is null when there is no player or the raid has not been completed. The loot
        // and immortal steps below treat null as nothing plundered yet.
        PlayerData.CompletedPVERaidRecord pveRecord = GameManager.CurrentPlayer == null ? null : GameManager.CurrentPlayer.GetCompletedPveRecord(raid.type, raid.raid_name);

        // True only for a victory on the final raid of the first campaign. For example, with 8
        // raids the raid at index 7 must have a winning record.
        bool isLastRaid = pveRecord != null &&
                          pveRecord.victory &&
                          (GameManager.CoreData.pve_campaigns[0].IndexOf(raid) == GameManager.CoreData.pve_campaigns[0].Count - 1);
        if (raid.type == RaidType.RAID_ATTACK)
        {
            PVEAttackRaidSummary raidSummary = GameManager.CoreData.GetAttackRaidSummary(raid.raid_name);
            if (!isLastRaid)
            {
                BonusOverlay.SetLoot(raidSummary, pveRecord);
                iconType = IconType.ATTACK;
            }

            // The immortal icon appears only when the raid has been played but its immortal has
            // not yet been captured. With no record it stays hidden.
            if (pveRecord != null &&
                !pveRecord.immortal_captured)
            {
                immortalName = raidSummary.immortal_type;
            }
        }
        else
        {
            if (!isLastRaid)
            {
                DefenseRaidSummary raidSummary = GameManager.CoreData.GetDefenseRaidSummary(raid.raid_name);
                BonusOverlay.SetLoot(raidSummary, pveRecord);
                iconType = IconType.DEFENSE;
            }
        }

        // For the final won raid the loot panel is never filled, the icon stays COMPLETE, and the
        // overall progress panel takes its place.
        if (isLastRaid)
        {
            BonusOverlay.SetCompletion();
        }
        BonusOverlay.SetImmortal(immortalName);
        SetIcon(iconType);
    }

    private void SetIcon(IconType type)
    {
        string iconName = string.Empty;
        switch (type)
        {
            case IconType.COMPLETE:
                iconName = c_ICON_COMPLETE;
                break;
            case IconType.ATTACK:
                iconName = c_ICON_ATTACK;
                break;
            case IconType.DEFENSE:
                iconName = c_ICON_DEFENSE;
                break;
            default:
                iconName = c_ICON_COMPLETE;
                break;
        }
        // The sprite path is the base class's raid icon folder followed by the chosen icon name.
        RaidIcon.ImageName = c_RAID_ICON_PATH + iconName;
    }

    /// <summary>
    /// Groups the bonus widgets. SetLoot and SetCompletion switch the panel between remaining loot
    /// and overall progress, and each sets the background height to match.
    /// </summary>
    [Serializable]
    private class Bonuses
    {
        [SerializeField] private UISprite BonusBackground = null;
        [SerializeField] private UIImage ImmortalIcon = null;
        [SerializeField] private Loot RaidLoot = null;
        [SerializeField] private Completion TotalProgress = null;

        /// <summary>
        /// An empty name hides the immortal icon. Any other name is turned into the creature's
        /// sprite name and shown.
        /// </summary>
        public void SetImmortal(string immortalName)
        {
            if (immortalName != string.Empty)
            {
                ImmortalIcon.ImageName = DkUtil.GetCreatureSpriteName(immortalName);
            }
            ImmortalIcon.gameObject.SetActive(immortalName != string.Empty);
        }

        public void SetCompletion()
        {
            TotalProgress.Active = true;
            TotalProgress.Refresh();
            RaidLoot.Active = false;
            BonusBackground.transform.localScale = c_SINGLE_BONUS_BACKGROUND;
            // Refresh may have hidden the progress panel again when PercentComplete returns 0, and
            // the background's visibility follows that result.
            BonusBackground.gameObject.SetActive(TotalProgress.Active);
        }

        public void SetLoot(PVEAttackRaidSummary raidSummary, PlayerData.CompletedPVERaidRecord pveRecord)
        {
            SetLoot(raidSummary.gold_reward, raidSummary.stone_reward, pveRecord);
        }

        public void SetLoot(DefenseRaidSummary raidSummary, PlayerData.CompletedPVERaidRecord pveRecord)
        {
            SetLoot(raidSummary.total_gold_reward, raidSummary.total_stone_reward, pveRecord);
        }

        /// <summary>
        /// Shows the loot still available from a raid, which is the reward minus what the player
        /// has already plundered.
        /// </summary>
        private void SetLoot(uint raidGoldLoot, uint raidStoneLoot, PlayerData.CompletedPVERaidRecord pveRecord)
        {
            if (pveRecord != null)
            {
                // Capping the plundered amount at the reward keeps the unsigned subtraction from
                // wrapping. A reward of 500 with 200 plundered leaves 300, while 600 plundered
                // leaves 0.
                raidGoldLoot -= (uint)Mathf.Min(pveRecord.gold_plundered, raidGoldLoot);
                raidStoneLoot -= (uint)Mathf.Min(pveRecord.stone_plundered, raidStoneLoot);
            }

            RaidLoot.Active = true;
            RaidLoot.Refresh(raidGoldLoot, raidStoneLoot);
            TotalProgress.Active = false;
            BonusBackground.transform.localScale = c_DOUBLE_BONUS_BACKGROUND;
        }
    }

    [Serializable]
    private class Loot
    {
        [SerializeField] private GameObject Parent = null;
        [SerializeField] private UILabel GoldCount = null;
        [SerializeField] private UILabel StoneCount = null;

        /// <summary>
        /// Active maps directly onto the parent object's own active flag.
        /// </summary>
        public bool Active
        {
            get { return Parent.activeSelf; }
            set { Parent.SetActive(value); }
        }

        public void Refresh(uint goldCount, uint stoneCount)
        {
            GoldCount.text = DkUtil.FormatShortAmountText(goldCount);
            StoneCount.text = DkUtil.FormatShortAmountText(stoneCount);
        }
    }

    [Serializable]
    private class Completion
    {
        [SerializeField] private GameObject Parent = null;
        [SerializeField] private UILabel Progress = null;

        public bool Active
        {
            get { return Parent.activeSelf; }
            set { Parent.SetActive(value); }
        }

        public void Refresh()
        {
            uint percentComplete = PercentComplete();
            // Because PercentComplete clamps its result to at least 1, this panel is hidden only
            // when campaign data is missing.
            if (percentComplete > 0)
            {
                Progress.text = StringTables.Ui["RAID_PVE_TOTAL_PROGRESS", PercentComplete()];
                Active = true;
            }
            else
            {
                Active = false;
            }
        }

        /// <summary>
        /// Compares what the player has taken from the first campaign with everything it offers.
        /// The total is the gold and stone rewards of every raid, plus the immortal capture cost
        /// for each attack raid that has an immortal.
        /// </summary>
        private uint PercentComplete()
        {
            ulong completedTotal = 0;
            ulong total = 0;
            uint immortalCost = GameManager.CoreData.capture_immortal_gold_cost;

            List<List<PVERaid>> pveCampaigns = GameManager.CoreData.pve_campaigns;
            if (pveCampaigns == null ||
                pveCampaigns[0] == null)
            {
                return 0;
            }

            // Rewards are totalled for every raid, but plundered amounts only for raids with a
            // completion record, so unplayed raids lower the percentage.
            foreach (PVERaid raidData in pveCampaigns[0])
            {
                if (raidData.type == RaidType.RAID_ATTACK)
                {
                    PVEAttackRaidSummary attackSummary = GameManager.CoreData.GetAttackRaidSummary(raidData.raid_name);
                    total += attackSummary.gold_reward + attackSummary.stone_reward;
                    if (!string.IsNullOrEmpty(attackSummary.immortal_type))
                    {
                        total += immortalCost;
                    }
                }
                else
                {
                    DefenseRaidSummary defenseSummary = GameManager.CoreData.GetDefenseRaidSummary(raidData.raid_name);
                    total += defenseSummary.total_gold_reward + defenseSummary.total_stone_reward;
                }

                PlayerData.CompletedPVERaidRecord raidRecord = GameManager.CurrentPlayer.GetCompletedPveRecord(raidData.type, raidData.raid_name);
                if (raidRecord == null)
                {
                    continue;
                }
                completedTotal += raidRecord.gold_plundered + raidRecord.stone_plundered;
                // A captured immortal is credited at the same capture cost that was added to the
                // total.
                if (raidRecord.immortal_captured)
                {
                    completedTotal += immortalCost;
                }
            }

            // The percentage is floored, then clamped to 1..100. For example, 250 taken out of
            // 1000 gives 25, and 3 out of 1000 gives 0.3, which floors to 0 and is raised to 1.
            double percent = ((double)completedTotal / (double)total) * 100.0;
            return (uint)Mathf.Clamp(Mathf.FloorToInt((float)percent), 1, 100);
        }
    }
}
