/*
 * Scales this transform uniformly so that its widget bounds, or those of BoundsOverride, fit the
 * UI camera's screen size in UI units while keeping their aspect ratio. Runs at Start and whenever
 * UpdateNow is ticked, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIShrinkKeepingRatio : MonoBehaviour {

    public bool UpdateNow;
    public bool RunOnce;

    public Transform BoundsOverride;

    private UIRoot m_uiRoot = null;
    private Camera m_uiCamera = null;

	private void Start ()
    {
        m_uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
        m_uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);

        Shrink();
	}

    public void Update()
    {
        if (UpdateNow)
        {
            UpdateNow = false;
            Shrink();
        }
    }

    private void Shrink()
    {
        if (m_uiCamera == null)
        {
            m_uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        }

        if (m_uiRoot == null)
        {
            m_uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
        }

        Vector2 screenSize = new Vector2(m_uiCamera.pixelWidth, m_uiCamera.pixelHeight);
        screenSize *= m_uiRoot.pixelSizeAdjustment;

        Vector2 size = NGUIMath.CalculateRelativeWidgetBounds(transform, BoundsOverride != null ? BoundsOverride : transform).size;

        Vector2 newScale = size;
        // Fits to width first, then to height if still too tall, and the factor can exceed 1. A
        // screen of 1000 by 600 and content of 500 by 400 give 1000 by 800, then a height ratio of
        // 0.75 gives 750 by 600, so the scale is 1.5.
        float screenRatio = screenSize.x / newScale.x;

        newScale.x = screenSize.x;
        newScale.y *= screenRatio;

        float heightRatio = screenSize.y / newScale.y;
        if (heightRatio < 1f)
        {
            newScale.y = screenSize.y;
            newScale.x *= heightRatio;
        }

        float newScaleFactor = Mathf.Min(newScale.x / size.x, newScale.y / size.y);
        transform.localScale = new Vector3(newScaleFactor,newScaleFactor,newScaleFactor);

        // With RunOnce the component removes itself after the first fit in play mode, so later screen changes
        // are not followed.
        if (RunOnce && Application.isPlaying) { Object.Destroy(this); }
    }
}
