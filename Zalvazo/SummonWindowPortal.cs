/*
 * Displays one portal slot of the summon screen in one of three looks: locked, empty, or summoning
 * a creature with its icon, progress slider and remaining time. Holding the cancel button fires
 * Canceled with the creature type and the summon's start time, first after a short delay and then
 * repeatedly at a shrinking interval. A quick tap cancels once on release. SetPortal or SetLocked
 * gives the slot its data, and Update reads the portal's summon timer each frame.
 */
using System;
using UnityEngine;

public class SummonWindowPortal : MonoBehaviour {
    public GameObject ActiveParent;
    public UISprite CreatureIcon;
    public UISprite CreatureBackground;
    public GameObject CancelButton;
    public UILabel QuantityLabel;
    public UISlider TimeSlider;
    public UILabel TimeLabel;
    public UISprite PortalIcon;
    public UISprite LockIcon;
    public UITweenGroup CancelTweenGroup;

    public Action<string, long> Canceled;

    /// <summary>
    /// True while cancels repeat from a held press, and it selects the tick sound instead of the
    /// click sound.
    /// </summary>
    [HideInInspector]
    public bool isBeingHeld;

    private PlayerData.Portal m_portal;
    private AdjustableTimer m_summonTimer;
    private float m_updateTimer;
    /// <summary>
    /// The press in progress, tied to the creature type it began on. Update acts on it only while
    /// the portal still holds that same type.
    /// </summary>
    private TouchInfo pendingTouch = null;

    public string Creature {
        get { return m_portal != null ? m_portal.creature_type : string.Empty; }
    }

    public bool IsPortalActive {
        get { return m_portal != null && !string.IsNullOrEmpty(m_portal.creature_type); }
    }

    void Update() {
        if (IsPortalActive) {
            long timeRemaining = m_summonTimer != null ? m_summonTimer.TimeRemainingMS : 0;

            // The time label is redrawn once per second, and the slider every frame.
            m_updateTimer -= Time.deltaTime;
            if (m_updateTimer < 0.0f) {
                m_updateTimer = 1.0f;
                TimeLabel.text = DkUtil.FormatTimerTextMS(timeRemaining, true);
            }
            TimeSlider.sliderValue = m_summonTimer.PercentComplete;

            // The first cancel fires once the press has been held past 0.1 s. After that the
            // interval starts at 0.5 s and is divided by 1.2 after each repeat, giving 0.5, 0.417,
            // 0.347 s and so on, down to a floor of 0.1 s. Leftover time is carried over by
            // subtracting rather than resetting.
            if (pendingTouch != null && pendingTouch.CreatureType == m_portal.creature_type) {
                pendingTouch.CancelTimer += Time.deltaTime;
                if (!pendingTouch.Canceled && pendingTouch.CancelTimer > CancelPressDelay) {
                    pendingTouch.Canceled = true;
                    pendingTouch.CancelTimer -= CancelPressDelay;
                    pendingTouch.CancelInterval = CancelInterval;

                    isBeingHeld = false;

                    OnCancel(pendingTouch.CreatureType);
                }
                else if (pendingTouch.Canceled && pendingTouch.CancelTimer > pendingTouch.CancelInterval) {
                    pendingTouch.CancelTimer -= pendingTouch.CancelInterval;
                    pendingTouch.CancelInterval = Mathf.Max(pendingTouch.CancelInterval / CancelHoldSpeedup, CancelMinDelay);

                    isBeingHeld = true;

                    OnCancel(pendingTouch.CreatureType);
                }
            }
        }
        else {
            // An emptied or locked portal drops any press in progress.
            if (pendingTouch != null) {
                pendingTouch = null;
            }
        }
    }

    private float CancelPressDelay { get { return 0.1f; } }
    private float CancelInterval { get { return 0.5f; } }
    private float CancelMinDelay { get { return 0.1f; } }
    private float CancelHoldSpeedup { get { return 1.2f; } }

    public void SetPortal(PlayerData.Portal portal) {
        m_portal = portal;
        ShowLockIcon(false);

        // The update timer is zeroed so the remaining time is drawn on the next frame.
        if (IsPortalActive) {
            ShowPortalIcon(false);
            ShowPortalSummon(true);

            TieredCreatureData tieredData = GameManager.CoreData.GetTieredCreatureData(portal.creature_type);

            m_summonTimer = portal.summon_timer;
            m_updateTimer = 0.0f;

            CreatureIcon.spriteName = DkUtil.GetCreatureSpriteName(portal.creature_type, false);
            CreatureIcon.MakePixelPerfect();
            DkUtil.FitKeepingRatio(CreatureIcon.transform, CreatureBackground.transform.localScale, true);
        }
        else {
            ShowPortalSummon(false);
            ShowPortalIcon(true);

            m_summonTimer = null;
        }

    }

    /// <summary>
    /// Clearing m_portal makes IsPortalActive false, which stops Update's timer work and drops any
    /// pending press.
    /// </summary>
    public void SetLocked() {
        m_portal = null;
        ShowLockIcon(true);
        ShowPortalIcon(false);
        ShowPortalSummon(false);
    }

    public void SetQuantity(uint quantity) {
        QuantityLabel.text = StringTables.Ui["GENERIC_MULTIPLE_FORMAT", quantity];
    }

    private void ShowLockIcon(bool showing) {
        LockIcon.gameObject.SetActive(showing);
    }

    private void ShowPortalIcon(bool showing) {
        PortalIcon.gameObject.SetActive(showing);
    }

    private void ShowPortalSummon(bool showing) {
        ActiveParent.SetActive(showing);
    }

    private void OnCancel(string creatureType) {
        if (Canceled != null) {
            // The start time lets the window refund the exact summon that is in this portal.
            Canceled(creatureType, m_portal.summon_timer.StartTimeMS);

            if (isBeingHeld) {
                AudioController.PostEvent(AudioController.Ui.Ticked);
            }
            else {
                AudioController.PostEvent(AudioController.Ui.Clicked);
            }

            PlayTween();
        }
    }

    private void PlayTween() {
        if (CancelTweenGroup != null) {
            if (CancelTweenGroup.IsRunning) {
                return;
            }
            // The handler clears Finished itself when the tween ends, so handlers do not pile up
            // across plays. A tween that is already running is not restarted.
            CancelTweenGroup.Finished += () => CancelTweenGroup.Finished = null;
            CancelTweenGroup.Play();
        }
    }

    private void OnCancelClicked() {
        pendingTouch = new TouchInfo();
        pendingTouch.CreatureType = m_portal.creature_type;
    }

    public void ClearPendingTouch() {
        pendingTouch = null;
    }

    private void OnCancelReleased() {
        if (pendingTouch != null) {
            // A tap released before the hold delay cancels once, but only if the portal still
            // holds the creature the press began on.
            if (!pendingTouch.Canceled && IsPortalActive && pendingTouch.CreatureType == m_portal.creature_type) {
                isBeingHeld = false;
                OnCancel(pendingTouch.CreatureType);
            }
            pendingTouch = null;
        }
    }


    class TouchInfo {
        public bool Canceled = false;
        public float CancelTimer = 0f;
        public float CancelInterval = 0f;
        public string CreatureType = null;
    }

}
