/*
 * Fills a scrollable info panel for one creature tier with a name and level, requirement text, an
 * icon, and attack and health bars measured against the next and max tiers. It also lists extra
 * stats and, for immortals, adds a description. The one-argument SetCreature uses the player's
 * current tier. OnPress and OnDrag share m_pendingClose, so a press and release with no drag in
 * between closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreatureGridInfo : MonoBehaviour
{
    [Serializable] public class Slider {
        public UISlider Current;
        public UISlider Next;
        public UILabel CurrentValue;
        public UILabel DeltaValue;
    }

    public UILabel CreatureName;
    public UILabel Requirement;
    public UISprite CreatureIcon;
    public UISprite CreatureIconBackground;
    public InfoDisplayStatBar AttackStat;
    public InfoDisplayStatBar HealthStat;
    public UIGrid StatsGrid;
    public InfoDisplayStatRow StatPrefab;
    public UILabel DescriptionLabel;
    public float Padding = 60;
    public UIDraggablePanel DragPanel;

    public bool ShowNextLevelStats = false;
    
    public bool Show
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    bool m_pendingClose;

    public void SetCreature(string creature)
    {
        SetCreature(creature, GameManager.CurrentPlayer.GetCreatureTier(creature));
    }

    public void SetCreature(string creature, uint tier)
    {
        TieredCreatureData creatureTierData = GameManager.CoreData.GetTieredCreatureData(creature);

        // With ShowNextLevelStats on and a tier below the last, only the name and requirement
        // describe the next tier; the stat bars and stat list still use tier. Example: with 3
        // tiers and tier 1, the offset is 1 and the name reads level 3; at tier 2 the offset stays
        // 0.
        uint nextLevelOffset = (ShowNextLevelStats == true && (tier < (creatureTierData.tiers.Count - 1)) ? 1u : 0u);

        DragPanel.ResetPosition();
        
        string creatureName = StringTables.Creature["CREATURE_" + creature.ToUpper()];
        
        CreatureName.text = StringTables.Ui["GENERIC_LEVEL_FORMAT", creatureName, tier + nextLevelOffset + 1];

        string requirementString = CreatureGrid.GetRequirementText(creature, tier + nextLevelOffset);
        Requirement.text = requirementString;

        CreatureIcon.spriteName = DkUtil.GetCreatureSpriteName(creature, false);
        CreatureIcon.MakePixelPerfect();
        DkUtil.FitKeepingRatio(CreatureIcon.transform, CreatureIconBackground.cachedTransform.localScale, true);

        CreatureData tierData = creatureTierData.GetTier((int)tier);
        // Clamped to MaxTier, so at the top tier the next-tier values equal the current ones.
        CreatureData nextTierData = creatureTierData.GetTier( (int)System.Math.Min(tier + 1, creatureTierData.MaxTier) );
        CreatureData maxTierData = creatureTierData.GetTier((int)creatureTierData.MaxTier);
        AttackStat.SetValue((int)tierData.GetAttackPower(), (int)maxTierData.GetAttackPower(), (int)nextTierData.GetAttackPower(),
            "GENERIC_NUMBER_FORMAT", "ui");
        AttackStat.SetWidth(AttackStat.Width);
        HealthStat.SetValue(tierData.base_health, maxTierData.base_health, nextTierData.base_health,
            "GENERIC_NUMBER_FORMAT", "ui");
        HealthStat.SetWidth(HealthStat.Width);

        Dictionary<string, string> statsData = DkUtil.ParseUiData(creatureTierData, tierData);
        PopulateStats(statsData);

        if(DescriptionLabel != null && Creature.IsImmortalByName(creature))
        {
            DescriptionLabel.text = DkUtil.GetImmortalDescriptionText(creature);

            Vector3 pos = DescriptionLabel.transform.localPosition;
            // Puts the description one cell below the stats grid's bottom edge, which is the grid
            // height plus the grid's offset from the top; the result is negated because lower
            // positions have more negative y.
            pos.y = -(StatsGrid.GridHeight + (Mathf.Abs(StatsGrid.transform.localPosition.y)) + StatsGrid.cellHeight);

            DescriptionLabel.transform.localPosition = pos;
        }
        else if(DescriptionLabel != null)
        {
            DescriptionLabel.text = string.Empty;
        }

        // Reset again now that the contents and layout have changed.
        DragPanel.ResetPosition();
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            m_pendingClose = true;
        }
        else if(m_pendingClose)
        {
            m_pendingClose = false;
            AudioController.PostEvent(AudioController.UiPanels.InfoClose);
            Show = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Any drag cancels a pending close, so scrolling does not dismiss the panel.
        m_pendingClose = false;
    }

    void PopulateStats(Dictionary<string, string> statsData)
    {
        DkUtil.PopulateGrid<KeyValuePair<string, string>, InfoDisplayStatRow>(StatsGrid.transform, StatPrefab, statsData, PopulateStat);
        StatsGrid.Reposition();
    }

    void PopulateStat(InfoDisplayStatRow statText, KeyValuePair<string, string> data, int index)
    {
        // Each row is the panel's clip width minus Padding, and even indices get a background,
        // which gives alternating stripes.
        statText.SetWidth(DragPanel.panel.clipRange.z - Padding);
        statText.SetText(data.Key, data.Value);
        statText.ShowBackground(index % 2 == 0);
    }
}
