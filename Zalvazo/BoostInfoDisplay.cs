/*
 * Fills a boost detail panel with the boost's display name and flavor text from DkUtil. Both
 * labels wrap to the scroll panel's clip width minus the name label's x offset, and the scroll
 * position is reset before and after the text changes.
 */
using System;
using UnityEngine;

public class BoostInfoDisplay : MonoBehaviour
{
    public UILabel BoostName;
    public UIGrid StatsGrid;
    public UILabel FlavorText;
    public UIDraggablePanel DragPanel;
    public System.Action CloseClicked;

    public void SetBoost(ShopBoostData boostData)
    {
        int panelWidth = Mathf.CeilToInt(DragPanel.panel.clipRange.z);
        Boost boost = boostData.Boost;

        DragPanel.ResetPosition();

        BoostName.text = DkUtil.GetBoostDisplayName(boost);
        BoostName.lineWidth = panelWidth - (int)BoostName.transform.localPosition.x;

        FlavorText.text = DkUtil.GetBoostFlavorText(boost);
        FlavorText.lineWidth = panelWidth - (int)BoostName.transform.localPosition.x;

        DragPanel.ResetPosition();
    }
}
