/*
 * Shows a building's details and moves the camera onto it. SetUnit stores the building, and it is
 * shown in the info display once Start has also run, in whichever order the two happen. AnimateIn
 * slides the window in, saves the camera's state, zooms onto the building and plays the zoom
 * sounds. AnimateOut slides the window away and returns the camera to the saved state.
 */
using UnityEngine;

public class UnitInfoWindow : MonoBehaviour {
    public UIScrollBar ContentScrollbar;
    public Transform WindowBounds;
    public UIPanel ContentPanel;
    public TweenPosition PositionTween;
    public BuildingInfoDisplay BuildingInfo;
    private Building m_unit;
    private bool m_initialized;
    public float CameraZoomRate = 40f;
    public Vector2 CameraFocus = new Vector2(0.25f, 0.5f);
    private CameraController m_cameraController;
    private Vector3 m_cachedCameraLookat;
    private Vector2 m_cachedCameraFocus;
    private float m_cachedCameraHeight;

    private void Start() {
        // Invokes Update on the bounds and panel objects at once, so their layout is settled
        // before a unit is populated.
        WindowBounds.SendMessage("Update");
        ContentPanel.SendMessage("Update");
        UIPanelStretch panelStretch = ContentPanel.GetComponent<UIPanelStretch>();
        if (panelStretch != null) {
            panelStretch.RepositionPanelNow = true;
        }
        // SetUnit may run before Start, so a building stored earlier is populated here, and later
        // calls populate at once.
        m_initialized = true;
        if (m_unit != null) {
            PopulateUnit();
        }
    }

    public void SetUnit(Building building) {
        m_unit = building;
        if (m_initialized) {
            PopulateUnit();
        }
    }

    public void AnimateIn() {
        AnimateWindow(true);
        AnimateCamera(true);
        if (m_unit != null) {
            // Posts the shared building zoom event and then the building's own zoom event, both on
            // the building's object.
            AudioController.PostEvent(AudioController.Buildings.ZoomIn, m_unit.BuildingController.gameObject);
            AudioController.PostEvent(m_unit.BuildingController.Audio.ZoomIn, m_unit.BuildingController.gameObject);
        }
    }

    public void AnimateOut() {
        AnimateWindow(false);
        AnimateCamera(false);
        if (m_unit != null) {
            AudioController.PostEvent(AudioController.Buildings.ZoomOut, m_unit.BuildingController.gameObject);
            AudioController.PostEvent(m_unit.BuildingController.Audio.ZoomOut, m_unit.BuildingController.gameObject);
        }
    }

    /// <summary>
    /// Closing goes through the back key controller with no callback key, and a world click takes
    /// the same route.
    /// </summary>
    private void CloseButtonClicked() {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    private void WorldClicked() {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    private void PositionTween_onFinished(UITweener tween) {
    }

    private void PopulateUnit() {
        BuildingInfo.SetBuilding(m_unit.Type, (uint)m_unit.Tier);
        BuildingInfo.CloseClicked = CloseButtonClicked;
    }

    private void AnimateCamera(bool animateIn) {
        if (m_cameraController == null) {
            m_cameraController = (CameraController)FindObjectOfType(typeof(CameraController));
        }
        float targetHeight;
        Vector2 targetFocus;
        Vector3 targetLookat;
        if (animateIn) {
            // Only animating in saves the camera state, so AnimateOut restores whatever the last
            // AnimateIn saved.
            m_cachedCameraLookat = m_cameraController.LookAt;
            m_cachedCameraHeight = m_cameraController.Height;
            m_cachedCameraFocus = m_cameraController.ScreenFocus;

            targetFocus = CameraFocus;
            targetLookat = m_unit.BuildingController.CenterPosition;
            targetHeight = m_cameraController.MinCameraHeight;
        }
        else {
            targetFocus = m_cachedCameraFocus;
            targetLookat = m_cachedCameraLookat;
            targetHeight = m_cachedCameraHeight;
        }
        float zoomFactor = m_cameraController.CenterAndZoom(targetLookat, targetHeight, CameraZoomRate, null);
        float shiftTime;
        // The focus shift is timed from the zoom factor. A factor of 2 gives 0.125 seconds, and
        // zero or below falls back to 0.66 seconds.
        if (zoomFactor > 0) {
            shiftTime = 0.25f/zoomFactor;
        }
        else {
            shiftTime = 0.66f;
        }
        m_cameraController.ShiftScreenFocus(targetFocus, shiftTime, null);
    }

    private void AnimateWindow(bool animateIn) {
        if (animateIn) {
            PositionTween.from = new Vector3(WindowBounds.localScale.x, 0, 0);
            PositionTween.to = Vector3.zero;
            PositionTween.method = UITweener.Method.EaseOut;
            PositionTween.onFinished = null;
        }
        else {
            // Sliding out starts from the current position, so closing partway through a slide
            // continues from where the window is.
            PositionTween.from = transform.localPosition;
            PositionTween.to = new Vector3(WindowBounds.localScale.x, 0, 0);
            PositionTween.method = UITweener.Method.EaseIn;
            PositionTween.onFinished = PositionTween_onFinished;
        }
        PositionTween.enabled = true;
        // Reset comes before Play so the tween starts again from the newly set from value.
        PositionTween.Reset();
        PositionTween.Play(true);
    }
}
