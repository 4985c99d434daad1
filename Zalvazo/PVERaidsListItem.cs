/*
 * Drives one raid row of the campaign list. SetRaidData picks the attack or defense panel and
 * reads the raid summary, from tutorial data for names containing "ftue_" and from core data
 * otherwise. SetRaidInfoData subtracts what the player already plundered, marks the row complete
 * or shows the remaining plunder, and applies the locked look. OnStartRaidClicked starts tutorial
 * raids directly. For other raids it checks the PVE combat switch and the tutorial hint sequence,
 * then raises OnRaidSelected with a PVE SelectedRaid.
 */
using UnityEngine;

public class PVERaidsListItem : GenericCaveListItem {
    private static Color s_attackBGColor = new Color(72f / 255f, 99f / 255f, 120f / 255f);
    private static Color s_defendBGColor = new Color(53f / 255f, 75f / 255f, 89f / 255f);
    private static string s_completeIconSpriteName = "icon_raid_complete";

    public RaidInfoPanelObjects DefenseRaidInfo;
    public RaidInfoPanelObjects AttackRaidInfo;
    public UnityEngine.GameObject AttackRaidRoot;
    public UnityEngine.GameObject DefenseRaidRoot;
    public UnityEngine.GameObject InfoBackgroundRoot;
    public UISprite InfoBackground;
    public UILabel CompleteLabel;

    public event RaidSelectEvents.OnRaidSelectedEventHandler OnRaidSelected;

    private PVERaid m_data;

    /// <summary>
    /// Sets the localized fixed texts of both panels, though each row shows only one of them.
    /// </summary>
    private void Start() {
        DefenseRaidInfo.AvailablePlunderLabel.text = StringTables.Ui["CAMPAIGN_AVAILABLE_PLUNDER"];
        AttackRaidInfo.AvailablePlunderLabel.text = StringTables.Ui["CAMPAIGN_AVAILABLE_PLUNDER"];

        DefenseRaidInfo.StartRaidButtonLabel.text = StringTables.Ui["CAMPAIGN_DEFEND"];
        AttackRaidInfo.StartRaidButtonLabel.text = StringTables.Ui["CAMPAIGN_ATTACK"];

        CompleteLabel.text = StringTables.Ui["CAMPAIGN_COMPLETE"];
    }

    public void SetRaidData(PVERaid data, bool isUnlocked, int orderValue, float luminance) {
        m_data = data;
        // The order value drives this row's position and sort order in the grid.
        m_orderValue = orderValue;

        // Raid names containing "ftue_" count as tutorial raids here and in OnStartRaidClicked.
        bool isTtutorial = m_data.raid_name.Contains("ftue_");

        switch (m_data.type) {
            case RaidType.RAID_ATTACK:
                PVEAttackRaidSummary attackSummary = isTtutorial 
                    ? TutorialController.GetTutorialAttackRaidSummary(m_data.raid_name) 
                    : GameManager.CoreData.GetAttackRaidSummary(m_data.raid_name);
                // Attack raids pass the immortal type, so an uncaptured immortal stops the row
                // from counting as complete; defend raids pass null.
                SetRaidInfoData(AttackRaidInfo, StringTables.Player[attackSummary.dungeon_name.ToUpper()], attackSummary.gold_reward, attackSummary.stone_reward, attackSummary.immortal_type, isUnlocked);

                InfoBackground.color = s_attackBGColor;

                AttackRaidRoot.SetActive(true);
                DefenseRaidRoot.SetActive(false);

                // A tutorial attack row is shown complete once the player has finished the
                // tutorial attack raid, regardless of what SetRaidInfoData decided.
                if (isTtutorial && GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.completed_tutorial_attack_raid) {
                    AttackRaidInfo.Icon.spriteName = s_completeIconSpriteName;
                    AttackRaidInfo.ResourcesRoot.SetActive(false);
                    CompleteLabel.gameObject.SetActive(true);
                }
                break;
            case RaidType.RAID_DEFEND:
                DefenseRaidSummary defenseSummary = isTtutorial 
                    ? TutorialController.GetTutorialDefenseRaidSummary(m_data.raid_name)
                    : GameManager.CoreData.GetDefenseRaidSummary(m_data.raid_name);
                SetRaidInfoData(DefenseRaidInfo, StringTables.Raids["DEFENSE_" + defenseSummary.raid_name.ToUpper()], defenseSummary.total_gold_reward, defenseSummary.total_stone_reward, null, isUnlocked);

                InfoBackground.color = s_defendBGColor;

                DefenseRaidRoot.SetActive(true);
                AttackRaidRoot.SetActive(false);

                if (isTtutorial && GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.completed_tutorial_defense_raid) {
                    DefenseRaidInfo.Icon.spriteName = s_completeIconSpriteName;
                    DefenseRaidInfo.ResourcesRoot.SetActive(false);
                    CompleteLabel.gameObject.SetActive(true);
                }
                break;
        }

        InitBackground(luminance);
    }

    public override string ToString() {
        return string.Format("[{0}],[{1}]", m_data.type.ToString(), m_data.raid_name);
    }

    /// <summary>
    /// Turns the row into a blank spacer at full brightness with every panel hidden.
    /// </summary>
    public void SetEmptyItemData(int orderValue) {
        m_orderValue = orderValue;
        
        InitBackground(1);
        
        AttackRaidRoot.SetActive(false);
        DefenseRaidRoot.SetActive(false);
        InfoBackgroundRoot.SetActive(false);
    }

    private void SetRaidInfoData(RaidInfoPanelObjects raidInfoObjects, string raidName, uint goldReward, uint stoneReward, string immortalType, bool isUnlocked)
    {
        raidInfoObjects.RaidNameLabel.text = raidName;
        uint goldPlundered = 0;
        uint stonePlundered = 0;
        // A completed-raid record lowers the rewards by what was already taken, and drops the
        // immortal if it was captured.
        var record = GameManager.CurrentPlayer.GetCompletedPveRecord(m_data.type, m_data.raid_name);
        if (record != null) {
            goldPlundered = record.gold_plundered;
            stonePlundered = record.stone_plundered;
            if (record.immortal_captured) {
                immortalType = null;
            }
        }

        // Comparing first keeps the unsigned subtraction from wrapping: a reward of 1000 with 400
        // plundered leaves 600, while 1200 plundered leaves 0.
        goldReward = goldPlundered < goldReward ? goldReward - goldPlundered : 0;
        stoneReward = stonePlundered < stoneReward ? stoneReward - stonePlundered : 0;

        // This raid is complete if all rewards have been plundered
        if (goldReward == 0 && stoneReward == 0 && string.IsNullOrEmpty(immortalType)) {
            raidInfoObjects.Icon.spriteName = s_completeIconSpriteName;
            raidInfoObjects.ResourcesRoot.SetActive(false);
            CompleteLabel.gameObject.SetActive(true);
        } else {
            raidInfoObjects.AvailablePlunder.SetResource(ResourceMeter.Resource.Gold, (int)goldReward);
            raidInfoObjects.AvailablePlunder.SetResource(ResourceMeter.Resource.Stone, (int)stoneReward);
        }

        // The collider decides whether the start button can be pressed; the check below reads it
        // back to apply the locked look.
        raidInfoObjects.StartRaidButtonCollider.enabled = isUnlocked;

        if (!raidInfoObjects.StartRaidButtonCollider.enabled) {
            raidInfoObjects.Icon.grayscale = true;
            raidInfoObjects.StartRaidButton.SetActive(false);
            raidInfoObjects.StartRaidLockedIcon.SetActive(true);
        }

        raidInfoObjects.ImmortalIcon.enabled = !string.IsNullOrEmpty(immortalType);

        if (raidInfoObjects.ImmortalIcon.enabled) {
            // On a locked row the immortal icon is greyed as well.
            raidInfoObjects.ImmortalIcon.grayscale = !raidInfoObjects.StartRaidButtonCollider.enabled;
            raidInfoObjects.ImmortalIcon.spriteName = DkUtil.GetCreatureSpriteName(immortalType);

            raidInfoObjects.ImmortalIcon.MakePixelPerfect();
            // The sprite is first set to its native size, then scaled to fit a 100 by 100 box
            // while keeping its aspect ratio.
            DkUtil.FitKeepingRatio(raidInfoObjects.ImmortalIcon.transform, new Vector2(100f, 100f));
        }
    }

    private void OnStartRaidClicked()
    {
        // Tutorial raids start through TutorialController, skipping both the PVE combat switch
        // check and the OnRaidSelected event.
        if (m_data.raid_name.Contains("ftue_")) {
            TutorialController.StartTutorialRaid(m_data.raid_name, m_data.type);
        } else {
            if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.PVE_COMBAT)) {
                CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage["PVE_RAIDS_UNAVAILABLE"]);
                return;
            }

            // Shortcutting the tutorial hints.
            // If raid is already completed, start the tutorial sequence.
            // It will see it has been completed and skip to the "Let's try a higher level raid" step.
            // This has to be so late because we don't know if it is totally locked or just visually complete without
            // that little check. But since this is on tutorial-only path we won't be slowing down anything.
            if (CompleteLabel.gameObject.activeInHierarchy && MonoSingleton<TutorialController>.Instance != null
                && MonoSingleton<TutorialController>.Instance.StartAlreadyCompletedRaidHintSequence()) {
                return;
            }

            if (OnRaidSelected != null) {
                OnRaidSelected(new SelectedRaid(m_data.raid_name, m_data.type, SelectedRaid.RaidMode.PVE_RAID));
            }
        }
    }
}
