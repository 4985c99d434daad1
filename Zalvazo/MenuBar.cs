/*
 * Drives a slide-out menu bar. A horizontal drag opens or closes it with position tweens. Each
 * menu button opens its window and restarts a timer that closes the bar after AutoCollapseDelay
 * seconds. ToggleCollapsed flips m_collapsed and is called by drags and, by name through Invoke,
 * by the timer, so renaming it breaks the timer.
 */
using UnityEngine;

public class MenuBar : MonoBehaviour {
    public UISprite CollapseButtonIcon;
    public GameObject CollapseButton;
    public float AutoCollapseDelay = 10f;
    public UIGrid Grid;
    public GameObject GooglePlayOnlyButtons;
    public TweenPosition PositionTweenIn;
    public TweenPosition PositionTweenOut;

    private bool m_collapsed = true;
    private bool m_collapsePressed;

    void Start() {
        // Amazon devices hide the Google Play-only buttons; all other devices show them.
        if (SocialController.isDeviceAmazon()) {
            GooglePlayOnlyButtons.SetActive(false);
        }
        else {
            GooglePlayOnlyButtons.SetActive(true);
        }
    }

    // Event called by button via script reference in scene
    private void OnAvailableUpgradesClicked() {
        BuildUIController.OpenAvailableUpgradesClicked();
        // Cancels the pending close and schedules a new one, so the bar stays open for a full
        // delay after the latest click.
        RestartAutoCollapse();
    }

    private void OnMenuClicked() {
        MenuUIController.ShowSettingsMenu();
        RestartAutoCollapse();
    }

    private void OnGameMenuClicked() {
        MenuUIController.ShowGameSettingsMenu();
        RestartAutoCollapse();
    }

    private void OnAchievementsClicked() {
        MenuUIController.ShowAchievementsWindow();
        RestartAutoCollapse();
    }

    private void OnGooglePlayLeaderboardClicked() {
        if (SocialController.Instance != null) {
            SocialController.Instance.GC_ShowLeaderboardUI();
        }
        RestartAutoCollapse();
    }

    private void OnGooglePlayAchievementsClicked() {
        if (SocialController.Instance != null) {
            SocialController.Instance.GC_ShowAchievementUI();
        }
        RestartAutoCollapse();
    }

    // Called from TweenPosition OnFinished event
    private void OnPositionTweenFinished() {
        Vector3 localScale = CollapseButtonIcon.transform.localScale;
        // Runs after m_collapsed has already flipped. With y at 1, opening sets it to -1 and
        // closing restores Mathf.Abs(-1) = 1, which mirrors the icon.
        localScale.y = m_collapsed ? Mathf.Abs(localScale.y) : -localScale.y;
        CollapseButtonIcon.transform.localScale = localScale;
    }

    // Event sent from SelectableWidget component
    private void OnPress(bool pressed) {
        m_collapsePressed = (pressed && !DkUtil.InMainTutorial);
    }

    // Event sent from SelectableWidget component
    private void OnDrag(Vector2 delta) {
        // Only drags whose press began outside the main tutorial count.
        if (!m_collapsePressed) return;

        if (UICamera.currentTouch.current != CollapseButton) {
            // A rightward drag opens a collapsed bar and a leftward drag closes an open one.
            if (delta.x > 0 && m_collapsed || delta.x < 0 && !m_collapsed) {
                ToggleCollapsed();
            }
        }
    }

    private void ToggleCollapsed() {
        if (m_collapsed) {
            // Reset rewinds the tween so it replays from its start.
            PositionTweenIn.Reset();
            PositionTweenIn.Play(true);
            AudioController.PostEvent(AudioController.Ui.MenuOpen);
            if (!DkUtil.InMainTutorial) {
                Invoke("ToggleCollapsed", AutoCollapseDelay);
                TelemetryManager.LogWindowDisplayed("Menu");
            }
        }
        else {
            PositionTweenOut.Reset();
            PositionTweenOut.Play(true);
            AudioController.PostEvent(AudioController.Ui.MenuClose);
            // Stops a pending auto-close from firing after a manual close, which would toggle the
            // bar open again.
            CancelInvoke("ToggleCollapsed");
        }

        m_collapsed = !m_collapsed;
        // Clears the press flag so one drag toggles the bar only once.
        m_collapsePressed = false;
    }

    private void RestartAutoCollapse() {
        CancelInvoke("ToggleCollapsed");
        if (!DkUtil.InMainTutorial) {
            Invoke("ToggleCollapsed", AutoCollapseDelay);
        }
    }
}
