/*
 * Builds the scrolling perk list. Awake creates one PerksGridIcon from PerkModel for each name in
 * DkUtil.GetPerks, links each to the drag panel and forwards its events to the PerksView, then
 * repositions the UIGrid. Refresh reloads every icon, and a background click calls
 * BackgroundClicked if it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class PerksGrid : MonoBehaviour
{
    public GuildWindowPerksView PerksView;

    public PerksGridIcon PerkModel;

    public Action BackgroundClicked;

    public UIDraggablePanel DragPanel;

    private readonly List<PerksGridIcon> m_perks = new List<PerksGridIcon>();

    private void Awake()
    {
        DkUtil.PopulateGrid<string, PerksGridIcon>(base.transform, this.PerkModel, DkUtil.GetPerks(), new Action<PerksGridIcon, string, int>(this.InitializePerk));
        base.GetComponent<UIGrid>().Reposition();
    }

    public void Refresh()
    {
        foreach (PerksGridIcon perksGridIcon in this.m_perks)
        {
            perksGridIcon.Refresh();
        }
    }

    private void OnBackgroundClick()
    {
        if (this.BackgroundClicked != null)
        {
            this.BackgroundClicked();
        }
    }

    private void InitializePerk(PerksGridIcon perk, string perkName, int index)
    {
        perk.name = this.ElementName(index);
        perk.SetPerk(perkName);
        perk.IconDragPanelContents.draggablePanel = this.DragPanel;
        perk.IconEventForwarder.target = this.PerksView.gameObject;
        perk.Info.DragPanelContents.draggablePanel = this.DragPanel;
        perk.Info.EventForwarder.target = this.PerksView.gameObject;
        // The last entry loses its Divider child, so no divider follows the final perk.
        if (index == DkUtil.GetPerks().Count - 1 && perk.transform.FindChild("Divider") != null)
        {
            UnityEngine.Object.Destroy(perk.transform.FindChild("Divider").gameObject);
        }
        this.m_perks.Add(perk);
    }

    private string ElementName(int index)
    {
        // Pads to two digits: index 3 gives "(03)", 12 gives "(12)", and 123 stays "(123)".
        return "(" + index.ToString().PadLeft(2, '0') + ")";
    }
}
