/*
 * Shows a floating progress bar, time-left text and rush cost for one Timer, and forwards rush
 * clicks through TimerRushed. SetTimer subscribes to the timer's update and shutdown events. The
 * component calls the timer's Update each frame, redraws on each update event, and destroys its
 * game object when the timer shuts down or the floating UI detaches.
 */
using System;
using UnityEngine;

public class TimerController : MonoBehaviour {
    public FloatingUIController FloatingController;

    public UILabel RushLabel;
    public UISlider ProgressBar;
    public UILabel ProgressBarLabel;

    public uint AccelerateCost;

    public Action TimerRushed;
    public Func<bool> UpdateVisibility;

    protected Timer m_timer;

    void Awake() {
        // Falls back to a FloatingUIController on the same object when none was assigned.
        if (FloatingController == null) {
            FloatingController = GetComponent<FloatingUIController>();
        }
        PanelManager.AddToPanel(gameObject, PanelManager.Panel.Timer);
    }

    void Update() {
        if (m_timer != null) {
            m_timer.Update();
        }

        // Visibility updating
        if (UpdateVisibility != null) {
            // When a visibility callback is set, it is asked every frame, and all direct children
            // are switched on or off to match.
            bool showing = UpdateVisibility();
            foreach (Transform child in transform) {
                child.gameObject.SetActive(showing);
            }
        }
    }

    void OnDestroy() {
        if (m_timer != null) {
            // Unsubscribes so the timer no longer calls into a destroyed object.
            m_timer.TimerUpdated -= m_timerUpdated;
            m_timer.TimerShutdown -= m_timerShutdown;
        }
    }

    public void SetTimer(Timer timer) {
        m_timer = timer;
        if (m_timer != null) {
            m_timer.TimerUpdated += m_timerUpdated;
            m_timer.TimerShutdown += m_timerShutdown;

            // Draws the current state at once instead of waiting for the first update event.
            m_timerUpdated(timer);
        }
    }

    private void m_timerUpdated(Timer timer) {
        // Progress is the fraction elapsed: with 0.25 of the time left, the bar shows 0.75.
        UpdateProgressBar(1f - timer.NormalizedTimeLeft);
        SetRushCostLabel(timer.RushCost);
    }

    private void m_timerShutdown() {
        Destroy(gameObject);
    }

    private void OnRushClicked() {
        if (TimerRushed != null) {
            TimerRushed();
        }
    }

    private void FloatingUI_OnDetachedFromObject() {
        Destroy(gameObject);
    }

    protected virtual void UpdateProgressBar(float progress) {
        // Offset progress so the progress bar is always shown to a minimum value.
        progress = Mathf.Max(0.01f, progress);

        if (ProgressBar != null) {
            ProgressBar.sliderValue = progress;
        }
        if (ProgressBarLabel != null) {
            ProgressBarLabel.depth = -1;
            ProgressBarLabel.text = DkUtil.FormatTimerTextS(m_timer.TimeLeft, true);
        }
    }

    private void SetRushCostLabel(uint rushCost) {
        if (RushLabel != null) {
            RushLabel.text = rushCost.ToString();
        }
    }
}
