/*
 * Fills a building detail panel for one building type at a given tier. SetBuilding looks up that
 * tier's data together with the next tier and the top tier. It shows the level badge, the name and
 * the first unmet requirement, then refreshes one InfoDisplayStatBar per stat against those three
 * tiers. It also builds alternating stat rows from DkUtil.ParseUiData and sets the flavor text.
 * Final layout waits for the end of the frame in a coroutine. A press and release on the panel
 * with no drag in between raises CloseClicked.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildingInfoDisplay : MonoBehaviour
{
    public UILabel BuildingName;
    public UILabel RequirementLabel;
    public UISprite LevelImage;
    public UILabel Level;
    public UITable Layout;
    public UIGrid BarLayout;
    public InfoDisplayStatBar Health;
    public InfoDisplayStatBar Attack;
    public InfoDisplayStatBar StoneCapacity;
    public InfoDisplayStatBar StoneRate;
    public InfoDisplayStatBar GoldCapacity;
    public InfoDisplayStatBar GoldRate;
    public InfoDisplayStatBar ManaCapacity;
    public InfoDisplayStatBar ManaRate;
    public InfoDisplayStatRow StatPrefab;
    public UIGrid StatsGrid;
    public UILabel FlavorText;
    public UIDraggablePanel DragPanel;
    public System.Action CloseClicked;

    private bool m_pendingClose = false;

    public void SetBuilding(string building, uint tier)
    {
        // The clip range's z is the panel's visible width. Every label and bar below is sized from
        // it, rounded up.
        Vector4 clipPanel = DragPanel.panel.clipRange;
        int panelWidth = Mathf.CeilToInt(clipPanel.z);

        TieredBuildingData data = GameManager.CoreData.GetTieredBuildingData(building);
        BuildingData min = data.GetTier((int)tier);
        BuildingData max = data.GetTier(data.MaxTier);
        // At the top tier next is the top tier itself. For example, with MaxTier 5 and tier 5,
        // min, next and max all hold tier 5 data.
        BuildingData next = (tier < data.MaxTier) ? data.GetTier((int)tier + 1) : max;

        DragPanel.ResetPosition();

        // A claimable building at tier 0 counts as unclaimed. It hides the level badge and number,
        // and its name wraps to the full panel width; any other building gets a name line width of
        // 0.
        bool unclaimed = (tier == 0) && DkUtil.IsTypeClaimable(building);
        LevelImage.enabled = !unclaimed;
        Level.enabled = LevelImage.enabled;
        Level.text = DkUtil.NumericTier(building, (int)tier).ToString();

        BuildingName.text = DkUtil.GetBuildingName(building, (int)tier, "GENERIC_UNCLAIMED_FORMAT");
        BuildingName.lineWidth = unclaimed ? panelWidth : 0;

        string requirementText = string.Empty;
        RequirementsData requirements = min.requirements;
        RequirementsData.Requirement failed;
        // Only the requirement reported as failed is shown, with its line breaks turned into
        // spaces so it flows within the panel width. When all requirements are met, the label is
        // hidden.
        if (!requirements.MeetsRequirements(GameManager.CurrentPlayer, out failed))
        {
            requirementText = RequirementsData.GetRequirementString(failed);
            requirementText = requirementText.Replace('\n', ' ');

            RequirementLabel.text = requirementText;
            RequirementLabel.lineWidth = panelWidth;
            RequirementLabel.gameObject.SetActive(true);
        }
        else
        {
            RequirementLabel.gameObject.SetActive(false);
        }

        InfoDisplayStatBar.DisplayType displayType = (tier >= 0) ? InfoDisplayStatBar.DisplayType.Current : InfoDisplayStatBar.DisplayType.Next;

        // Each bar is refreshed before its SetWidth call because SetWidth reads the slider value
        // and delta text that RefreshBar sets. Health shows when the building can be attacked or
        // bombed; the capacity bars show when this tier's value is nonzero.
        InfoDisplayStatBar.RefreshBar(Health,
                     displayType,
                     data.is_attackable || data.is_bombable,
                     (uint)min.hit_points, (uint)next.hit_points, (uint)max.hit_points);
        Health.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshBar(Attack,
                    displayType,
                     min.GetAttackPower() != 0,
                     min.GetAttackPower(), next.GetAttackPower(), max.GetAttackPower());
        Attack.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshBar(StoneCapacity,
                    displayType,
                     min.stone_storage != 0,
                     min.stone_storage, next.stone_storage, max.stone_storage);
        StoneCapacity.SetWidth(panelWidth);

        // Rate bars take their values from each tier's resource drip behaviors rather than from a
        // plain field.
        InfoDisplayStatBar.RefreshRateBar(StoneRate, displayType, 
            DungeonCubeResourceType.DCRT_STONE, min, next, max);
        StoneRate.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshBar(GoldCapacity,
                    displayType,
                     min.gold_storage != 0,
                     min.gold_storage, next.gold_storage, max.gold_storage);
        GoldCapacity.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshRateBar(GoldRate, displayType, 
            DungeonCubeResourceType.DCRT_GOLD, min, next, max);
        GoldRate.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshBar(ManaCapacity,
                    displayType,
                     min.mana_storage != 0,
                     min.mana_storage, next.mana_storage, max.mana_storage);
        ManaCapacity.SetWidth(panelWidth);

        InfoDisplayStatBar.RefreshRateBar(ManaRate, displayType, 
            DungeonCubeResourceType.DCRT_MANA, min, next, max);
        ManaRate.SetWidth(panelWidth);

        // The whole bar grid is hidden when none of its children stayed active, so an empty grid
        // takes no room. Reposition runs only when something is shown.
        bool visible = false;
        foreach (Transform statDisplay in BarLayout.transform)
        {
            if (statDisplay.gameObject.activeSelf)
            {
                visible = true;
                break;
            }
        }

        BarLayout.gameObject.SetActive(visible);
        if (visible)
            BarLayout.Reposition();

        Dictionary<string, string> statsData = DkUtil.ParseUiData(data, min);

        PopulateStats(statsData);

        FlavorText.text = DkUtil.GetBuildingFlavorText(building);
        FlavorText.lineWidth = panelWidth;

        // Deferring to the end of the frame lets the label, bar and grid changes above settle
        // before the table is laid out and the scroll position is reset.
        StartCoroutine(Reposition());
    }

    private IEnumerator Reposition()
    {
        yield return new WaitForEndOfFrame();

        Layout.Reposition();
        DragPanel.ResetPosition();
    }

    /// <summary>
    /// A press arms m_pendingClose and any drag disarms it. The release fires CloseClicked only
    /// while it is still armed, so dragging the panel to scroll never closes it.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            m_pendingClose = true;
        }
        else if (m_pendingClose == true)
        {
            m_pendingClose = false;
            if (CloseClicked != null)
            {
                CloseClicked();
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        m_pendingClose = false;
    }

    private void PopulateStats(Dictionary<string, string> statsData)
    {
        // An empty stats dictionary hides the grid and skips populating it.
        bool visible = statsData.Count > 0;

        StatsGrid.gameObject.SetActive(visible);
        if (visible)
        {
            DkUtil.PopulateGrid<KeyValuePair<string, string>, InfoDisplayStatRow>(StatsGrid.transform, StatPrefab, statsData, PopulateStat);
            StatsGrid.Reposition();
        }
    }

    private void PopulateStat(InfoDisplayStatRow statText, KeyValuePair<string, string> data, int index)
    {
        statText.SetText(data.Key, data.Value);
        // Rows at even indexes (0, 2, 4 ...) get a background, so rows alternate.
        statText.ShowBackground((index % 2) == 0);
        statText.SetWidth(DragPanel.panel.clipRange.z);
    }
}
