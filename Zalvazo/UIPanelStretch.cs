using UnityEngine;

/// <summary>
/// This script was added when we wanted to use Panel Clipping and have it's position connect to NGUI bound
/// elements. Since the designer cannot know programmatically when the ClipRange for the panel are changed
/// this additional script was created to update the ClipRange on request for programmers.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Panel Stretch")]
public class UIPanelStretch : MonoBehaviour
{
    public enum Center { None, Vertically, Horizontally };

    public UIStretch Stretch;
    public UIPanel Panel;
    public Center CenterChildren;
    public UIWidget.Pivot Pivot;
    public bool RepositionPanelNow;
    
    Vector3 m_scale = Vector3.zero;

    void Start()
    {
        if (null == Panel)
        {
            Panel = gameObject.GetComponent<UIPanel>();
        }
        // Forces one reposition and clip update on the first LateUpdate.
        RepositionPanelNow = true;
    }

    void LateUpdate()
    {
        if (null != Panel && null != Stretch)
        {
            if(RepositionPanelNow)
            {
                Panel.transform.position = new Vector3(Stretch.transform.position.x, Stretch.transform.position.y, Panel.transform.position.z);
            }

            // Rescaling the stretch target alone updates the clip range without moving the panel.
            if(RepositionPanelNow || m_scale != Stretch.transform.localScale)
            {
                m_scale = Stretch.transform.localScale;
                UpdateClipRange();
            }
            // Only cleared while both references are set, so a pending request waits until they
            // are.
            RepositionPanelNow = false;
        }
    }

    public void UpdateClipRange()
    {
        Vector3 offset = Vector3.zero;

        // Copy the offset calculation from ApplyOffset in UIStretch
        switch (Pivot)
        {
            // Each offset moves the clip center from the pivot to the middle of the stretched
            // area, as a fraction of its scale.
            case UIWidget.Pivot.Center:
                offset.x = 0f;
                offset.y = 0f;
                break;

            case UIWidget.Pivot.Top:
                offset.x = 0f;
                offset.y = -0.5f;
                break;

            case UIWidget.Pivot.Bottom:
                offset.x = 0f;
                offset.y = 0.5f;
                break;

            case UIWidget.Pivot.Left:
                offset.x = 0.5f;
                offset.y = 0f;
                break;

            case UIWidget.Pivot.Right:
                offset.x = -0.5f;
                offset.y = 0f;
                break;

            case UIWidget.Pivot.TopLeft:
                offset.x = 0.5f;
                offset.y = -0.5f;
                break;

            case UIWidget.Pivot.TopRight:
                offset.x = -0.5f;
                offset.y = -0.5f;
                break;

            case UIWidget.Pivot.BottomLeft:
                offset.x = 0.5f;
                offset.y = 0.5f;
                break;

            case UIWidget.Pivot.BottomRight:
                offset.x = -0.5f;
                offset.y = 0.5f;
                break;
        }

        // Update pane clipping ranges
        Panel.clipRange = new Vector4(Stretch.transform.position.x + m_scale.x * offset.x, Stretch.transform.position.y + m_scale.y * offset.y, m_scale.x, m_scale.y);

        // Update children layout to match the center point of the panel
        if (CenterChildren != Center.None)
        {
            foreach (Transform child in gameObject.transform)
            {
                if (CenterChildren == Center.Horizontally)
                {
                    // Children are placed at half the clip width, which is its center when the
                    // panel's origin sits at the left edge.
                    child.localPosition = new Vector3(Panel.clipRange.z * 0.5f, child.localPosition.y, child.localPosition.z);
                }
                else
                {
                    // Negative half height puts children at the vertical center when the origin
                    // sits at the top edge.
                    child.localPosition = new Vector3(child.localPosition.x, -Panel.clipRange.w * 0.5f, child.localPosition.z);
                }
            }
        }
    }
}
