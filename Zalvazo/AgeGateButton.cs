/*
 * A list entry that, when clicked, passes itself and its ButtonID to the OnClickButton handler,
 * then highlights itself and briefly enables its UICenterOnChild. With no handler attached, a
 * click changes nothing.
 */
using UnityEngine;
using System;

/// <summary>
/// A button on the Age Gate ui
/// </summary>
public class AgeGateButton : MonoBehaviour
{
    public Action<AgeGateButton, uint> OnClickButton;

    /// <summary>
    /// Stays uint.MaxValue unless it is assigned.
    /// </summary>
    public uint ButtonID = uint.MaxValue;
    public UILabel Text;
    public UISprite Highlight;
    public UIDragPanelContents DragPanelContents;
    public BoxCollider collider;
    public UICenterOnChild CenterOnThis;

    public void CenterParent()
    {
        CenterOnThis.enabled = true;
        CenterOnThis.enabled = false;
    }

    public void HighlightButton()
    {
        Highlight.enabled = true;
    }

    public void UnhighlightButton()
    {
        Highlight.enabled = false;
    }

    void OnClick()
    {
        if (OnClickButton != null)
        {
            OnClickButton(this, ButtonID);
            HighlightButton();
            CenterParent();
        }
    }
}
