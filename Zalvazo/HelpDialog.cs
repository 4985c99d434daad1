/*
 * Shows a popup with an arrow, attached to a UI widget: it fills six labels, then over several
 * frames it sizes, flips and nudges the body before fading and sliding it in. Show writes the
 * texts, sets the parent panel's z from the attached widget's panel, and starts
 * UpdateSizeAndPosition. Each end-of-frame yield in that coroutine lets NGUI lay out the previous
 * change before the next bounds are measured. Awake must run before Show, because it caches the
 * arrow sprite and body anchor that the coroutine uses. Hide, or a click on the dialog,
 * deactivates it.
 */
using UnityEngine;
using System.Collections;

public class HelpDialog : MonoBehaviour
{
    /// <summary>
    /// Screen-pixel margin that limits how far the body may shift sideways past the arrow, so the
    /// arrow stays clear of the body's ends.
    /// </summary>
    private const float DIALOG_CORNER_RADIUS = 25f;
    private const float SCREEN_BORDER_PADDING = 20f;
    private const float DIALOG_MIN_WIDTH = 150f; // don't look bad for very short strings
    /// <summary>
    /// The x value is added to the body width and the y value to its height; half of each becomes
    /// the title label's offset inside the body.
    /// </summary>
    private static Vector2 DIALOG_PADDING = new Vector2(20f, 30f);

    /// <summary>
    /// Indexed by LabelTypes, so the inspector order must be title, drip label, drip value, max
    /// label, max value, description.
    /// </summary>
    public UILabel[] Labels;
    public UIAnchor ArrowFillAnchor;
    public UISprite DialogBodySprite;
    public UISprite DialogBorderSprite;
    public UISprite ArrowBorderSprite;

    /// <summary>
    /// Both are cached in Awake from ArrowFillAnchor and DialogBodySprite, and used by the layout
    /// coroutine.
    /// </summary>
    private UISprite ArrowFillSprite;
    private UIAnchor DialogBodyAnchor;

    /* =================================================================================================================
     *  properties or accessors 
     * =============================================================================================================== */
    public UIWidget AttachedObject {
        // The target widget is stored only as the arrow anchor's container, so setting it also
        // re-targets the arrow.
        get {
            return this.ArrowFillAnchor.widgetContainer;
        }
        set {
            this.ArrowFillAnchor.widgetContainer = value;
        }
    }

    /// <summary>
    /// Each value is an index into Labels.
    /// </summary>
    private enum LabelTypes
    {
        Title,
        DripLabel, ResourceDrip,
        MaxLabel, MaxStorage,
        Description,
    }

    /// <summary>
    /// Bottom is picked when the default layout runs off the bottom of the screen; it flips the
    /// arrow, the body pivot and the collider.
    /// </summary>
    private enum Pivot
    {
        Top,
        Bottom,
    }

    /* =================================================================================================================
     *  MonoBehaviour methods
     * =============================================================================================================== */

    void Awake()
    {
        this.ArrowFillSprite = ArrowFillAnchor.GetComponent<UISprite>();
        this.DialogBodyAnchor = DialogBodySprite.GetComponent<UIAnchor>();
    }

    void OnDestroy()
    {
        this.AttachedObject = null;
        this.ArrowFillSprite = null;
        this.DialogBodyAnchor = null;
    }

    /* =================================================================================================================
     *  public methods
     * =============================================================================================================== */

    public void Show(string title, string dripLabel = "", string resourceDrip = "", string maxLabel = "", string maxStorage = "", string description = "")
    {
        // The object must be active before StartCoroutine below, which Unity refuses on an
        // inactive object.
        if (!this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(true);
        }

        // Empty defaults are allowed; UpdateSizeAndPosition collapses every empty label.
        this.Labels[(int)LabelTypes.Title].text = title;
        this.Labels[(int)LabelTypes.DripLabel].text = dripLabel;
        this.Labels[(int)LabelTypes.ResourceDrip].text = resourceDrip;
        this.Labels[(int)LabelTypes.MaxLabel].text = maxLabel;
        this.Labels[(int)LabelTypes.MaxStorage].text = maxStorage;
        this.Labels[(int)LabelTypes.Description].text = description;

        var panel = transform.parent.GetComponent<UIPanel>();
        // The alpha tween later fades from this same 0.01 to 1, so the frames of resizing and
        // flipping stay nearly invisible.
        panel.alpha = 0.01f; //avoid UIPanel.OnStart assert

        // the attachedObject can be null or already destroyed by the time we get here,
        // and FindInParents asserts if it's null instead of returning null
        var attachedObjectPanel = AttachedObject != null && AttachedObject.gameObject != null ? NGUITools.FindInParents<UIPanel>(AttachedObject.gameObject) : null;
        if (attachedObjectPanel != null)
        {
            Vector3 pos = panel.transform.localPosition;
            // Puts the dialog panel half a panel step off the attached widget's panel. For
            // example, z -200 with a step of 100 gives -250; with no PanelManager a fixed 50 is
            // used.
            pos.z = attachedObjectPanel.transform.localPosition.z - (MonoSingleton<PanelManager>.Instance != null ? MonoSingleton<PanelManager>.Instance.PanelZStep / 2f : 50f);
            panel.transform.localPosition = pos;
        }

        AudioController.PostEvent(AudioController.Ui.DialogueClick);

        // Layout continues over the following frames, after Show has returned.
        StartCoroutine(UpdateSizeAndPosition());
    }

    public void Hide()
    {
        // The sound plays only when the dialog was active, so repeated Hide calls are silent.
        if (this.gameObject.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
            AudioController.PostEvent(AudioController.Ui.DialogueClick);
        }
    }

    /* =================================================================================================================
     *  private methods
     * =============================================================================================================== */

    private IEnumerator UpdateSizeAndPosition()
    {
        // hide all empty labels
        foreach (var label in Labels)
        {
            // Zero scale removes empty labels from the bounds measured below. Nothing here scales
            // them back up.
            if (string.IsNullOrEmpty(label.text))
            {
                label.transform.localScale = Vector3.zero;
            }
        }

        // Waits one frame so NGUI rebuilds the labels with their new text before they are
        // measured.
        yield return new WaitForEndOfFrame();

        // The attached object may be gone by now, as Show allows; the dialog's own layer then
        // finds the camera.
        var camera = NGUITools.FindCameraForLayer((AttachedObject != null ? AttachedObject.gameObject : this.gameObject).layer);
        // Converts screen pixels into UIRoot units for lineWidth and the anchor offset.
        var pixelSizeAdjustment = GetPixelSizeAdjustment(this.gameObject);

        var descriptionLabel = Labels[(int)LabelTypes.Description];

        // calculate the description widget wrap length
        var maxLabelWidth = float.MinValue;
        // Finds the widest on-screen label other than the description; collapsed labels measure
        // zero. If only the description exists, the Max with DIALOG_MIN_WIDTH gives 150.
        for (int i = 0; i < Labels.Length; ++i)
        {
            var label = Labels[i];
            if (label != descriptionLabel)
            {
                var labelBounds = GetWidgetScreenBounds(label, camera);
                if (maxLabelWidth < labelBounds.size.x)
                {
                    maxLabelWidth = labelBounds.size.x;
                }
            }
        }
        // Example: the widest label is 120 px and the adjustment is 2, so lineWidth = max(120,
        // 150) × 2 = 300.
        descriptionLabel.lineWidth = (int)((Mathf.Max(maxLabelWidth, DIALOG_MIN_WIDTH)) * pixelSizeAdjustment);

        yield return new WaitForEndOfFrame();
        var titleLabel = Labels[(int)LabelTypes.Title];

        // adjust the dialog size based on the labels size
        var labelsBounds = NGUIMath.CalculateRelativeWidgetBounds(titleLabel.transform.parent);
        Vector3 dialogBodyLocalScale = DialogBodySprite.transform.localScale;
        dialogBodyLocalScale.x = labelsBounds.size.x + DIALOG_PADDING.x;
        dialogBodyLocalScale.y = labelsBounds.size.y + DIALOG_PADDING.y;
        DialogBodySprite.transform.localScale = dialogBodyLocalScale;

        var titleLabelAnchor = titleLabel.GetComponent<UIAnchor>();
        // Half the padding, 10 right and 15 down, centres the label block inside the padded body.
        titleLabelAnchor.absoluteOffset.x = DIALOG_PADDING.x / 2f;
        titleLabelAnchor.absoluteOffset.y = -DIALOG_PADDING.y / 2f;

        yield return new WaitForEndOfFrame();

        var screenBounds = GetScreenBounds();
        var screenBoundsWithPA = GetScreenBoundsWithPixelAdjustment(this.gameObject);
        var dialogBodyBounds = GetWidgetScreenBounds(DialogBodySprite, camera);
        var arrowFillBounds = GetWidgetScreenBounds(ArrowFillSprite, camera);

        var anchor = Pivot.Top;
        // Screen y grows upward, so a body bottom below zero means the dialog leaves the bottom of
        // the screen.
        if (screenBounds.min.y > dialogBodyBounds.min.y)
        {
            anchor = Pivot.Bottom;
        }

        if (anchor == Pivot.Bottom)
        {
            // Mirrors the arrow to the top side, negates its y offset, rotates the arrow's parent
            // 180 degrees and mirrors the collider centre, so the body hangs the other way.
            ArrowFillAnchor.side = UIAnchor.Side.Top;

            var offset = ArrowFillAnchor.absoluteOffset;
            offset.y = -offset.y;
            ArrowFillAnchor.absoluteOffset = offset;

            ArrowFillSprite.transform.parent.Rotate(0, 0, 180);
            DialogBodySprite.pivot = UIWidget.Pivot.Bottom;

            var collider = DialogBodySprite.GetComponent<BoxCollider>();
            var colliderCenter = collider.center;
            colliderCenter.y = -colliderCenter.y;
            collider.center = colliderCenter;

            yield return new WaitForEndOfFrame();
        }

        var moveDistanseX = 0f;
        // Shifts the body back inside a 20 px border. Example: screen 800 wide, body max x 790, so
        // the shift is 800 − 20 − 790 = −10.
        if (screenBounds.min.x + SCREEN_BORDER_PADDING > dialogBodyBounds.min.x)
        {
            moveDistanseX = screenBounds.min.x + SCREEN_BORDER_PADDING - dialogBodyBounds.min.x;
        }
        else if (screenBounds.max.x - SCREEN_BORDER_PADDING < dialogBodyBounds.max.x)
        {
            moveDistanseX = screenBounds.max.x - SCREEN_BORDER_PADDING - dialogBodyBounds.max.x;
        }

        // In the Bottom case the shift is negated, alongside the 180-degree rotation applied
        // above.
        moveDistanseX *= anchor == Pivot.Bottom ? -1 : 1;
        // Limits the shift to the body half-width minus the corner radius minus the arrow
        // half-width. Example: extents 110 and 15 give a cap of 70, so a −90 request becomes −70.
        var maxOffsetXAbs = Mathf.Abs(dialogBodyBounds.extents.x - DIALOG_CORNER_RADIUS - arrowFillBounds.extents.x);
        if (Mathf.Abs(moveDistanseX) > maxOffsetXAbs)
        {
            moveDistanseX = maxOffsetXAbs * Mathf.Sign(moveDistanseX);
        }

        // The shift is in screen pixels; the anchor offset needs UIRoot units.
        var moveDistanseXWithAdjustment = moveDistanseX * pixelSizeAdjustment;
        DialogBodyAnchor.absoluteOffset.x = moveDistanseXWithAdjustment;

        yield return new WaitForEndOfFrame();

        // Fades the parent panel in over 0.1 s, from the 0.01 alpha set in Show.
        var tweenDuration = 0.1f;
        var tweenAlpha = transform.parent.GetComponent<TweenAlpha>();
        tweenAlpha.Reset();
        tweenAlpha.from = 0.01f;
        tweenAlpha.to = 1;
        tweenAlpha.duration = tweenDuration;
        tweenAlpha.Play(true);
        tweenAlpha.eventReceiver = gameObject;

        // have to disable child anchors, otherwise, TweenPosition will reposition the anchor and break the positions of the child objects
        foreach (var anchor_ in GetComponentsInChildren<UIAnchor>())
        {
            // The border sprite's anchor stays enabled while every other child anchor is turned
            // off.
            if (anchor_.gameObject != DialogBorderSprite.gameObject)
            {
                anchor_.enabled = false;
            }
        }

        var tweenPosition = transform.GetComponent<TweenPosition>();
        tweenPosition.Reset();
        var attachedObjectBounds = this.AttachedObject != null ? GetWidgetScreenBounds(this.AttachedObject, camera) : new Bounds();
        // The slide starts half the target's height away on the open side and settles at zero (no
        // slide once the target is gone).
        var offsetY = attachedObjectBounds.extents.y * ((anchor == Pivot.Bottom) ? -1 : 1);
        transform.localPosition = new Vector3(0, offsetY, 0);
        tweenPosition.from = transform.localPosition;
        tweenPosition.to = Vector3.zero;
        tweenPosition.duration = tweenDuration;
        tweenPosition.Play(true);

        yield return null;
    }

    private void OnAlphaTweenFinished()
    {
    }

    /// <summary>
    /// Formats min, size and max of a Bounds on one line; min x and y appear in both halves.
    /// </summary>
    private static string ToString(Bounds b)
    {
        return string.Format("min/size: x:{0},y:{1},w:{2},h:{3}, min/max : x.min:{4},y.min:{5},x.max:{6},y.max:{7}",
            b.min.x, b.min.y, b.size.x, b.size.y,
            b.min.x, b.min.y, b.max.x, b.max.y);
    }

    /// <summary>
    /// Projects the widget's world corners to screen space. It reads index 0 as top-left, 1 as the
    /// corner below it and 2 as the corner to its right. Example: (100,300), (100,250), (260,300)
    /// give size 160×50 and centre (180,275).
    /// </summary>
    private static Bounds GetWidgetScreenBounds(UIWidget widget, Camera camera)
    {
        var corners = NGUIMath.CalculateWidgetCorners(widget);
        var newCorners = new Vector3[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            newCorners[i] = camera.WorldToScreenPoint(corners[i]);
        }

        var size = new Vector3(newCorners[2].x - newCorners[0].x, newCorners[0].y - newCorners[1].y);
        var pos = new Vector3(newCorners[0].x + size.x / 2, newCorners[1].y + size.y / 2);
        return new Bounds(pos, size);
    }

    /// <summary>
    /// The whole screen in pixels, with the origin at the bottom-left, as WorldToScreenPoint uses.
    /// </summary>
    private static Bounds GetScreenBounds()
    {
        var size = new Vector3(Screen.width, Screen.height);
        var center = new Vector3(size.x / 2, size.y / 2);
        return new Bounds(center, size);
    }

    /// <summary>
    /// Camera pixel size scaled by the UIRoot adjustment, giving the screen size in UI units; it
    /// needs a UIRoot among the parents.
    /// </summary>
    private static Vector2 GetScreenSize(GameObject gameObject)
    {
        var uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        var camera = NGUITools.FindCameraForLayer(gameObject.layer);
        var screenSize = new Vector2(camera.pixelWidth, camera.pixelHeight);
        screenSize *= uiRoot.pixelSizeAdjustment;
        return screenSize;
    }

    private static Bounds GetScreenBoundsWithPixelAdjustment(GameObject gameObject)
    {
        var size = GetScreenSize(gameObject);
        var center = new Vector3(size.x / 2, size.y / 2);
        return new Bounds(center, new Vector3(size.x, size.y, 0));
    }

    private static float GetPixelSizeAdjustment(GameObject gameObject)
    {
        var uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        return uiRoot.pixelSizeAdjustment;
    }

    /// <summary>
    /// An NGUI click on the dialog only deactivates it; the controller destroys it later.
    /// </summary>
    void OnClick()
    {
        Hide();
    }
}
