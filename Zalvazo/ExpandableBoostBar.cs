/*
 * Slides the boost panel between x=0 and x equal to its width, using two NGUI position tweens
 * built once at start. Taps, horizontal drags and boost grants all route through OnToggleClicked.
 * It reads m_closed to choose reveal or hide, then flips it. Revealing schedules a delayed toggle
 * that collapses the panel again, and hiding cancels that toggle.
 */
using UnityEngine;

public class ExpandableBoostBar : BoostBar
{
    public TweenPosition RevealTween;
    public TweenPosition HideTween;
    public Transform ArrowTransform;
    public GameObject ExpandButton;
    public float SlideRate = 100.0f; //px/sec
    public float MaxSlideDuration = 0.66f;
    public float MinSlideDuration = 0.33f;
    public float AutoCollapseDelay = 10.0f;
    bool m_closed = true;
    bool m_collapsePressed;

    void Start()
    {
        base.Start();
        // Both tweens keep the current y and z, so with a width of 200 the reveal runs x from 0 to
        // 200 and the hide runs from 200 to 0.
        RevealTween.to = new Vector3(GetWidth(), transform.localPosition.y, transform.localPosition.z);
        RevealTween.from = new Vector3(0.0f, RevealTween.to.y, RevealTween.to.z);
        HideTween.from = RevealTween.to;
        HideTween.to = RevealTween.from;
        RegisterForEvents(true);
    }
    void OnDestroy()
    {
        RegisterForEvents(false);
    }
    void OnToggleClicked()
    {
        if (m_closed)
        {
            Reveal();
        }
        else
        {
            Hide();
        }
        m_closed = !m_closed;
        // Clearing the press flag means one drag gesture toggles at most once.
        m_collapsePressed = false;
    }
    //called by the RevealTween when the position tween has completed
    void OnPositionTweenFinished()
    {
        Vector3 scale = ArrowTransform.localScale;
        scale.y = scale.y * -1.0f;
        ArrowTransform.localScale = scale;
        // m_closed was flipped when the slide began, so it already holds the end state here, and
        // the grid is disabled only after a hide finishes.
        if (m_closed)
        {
            m_grid.gameObject.SetActive(false);
        }
    }
    void OnPress(bool pressed)
    {
        m_collapsePressed = pressed;
    }
    void OnDrag(Vector2 delta)
    {
        if (!m_collapsePressed)
        {
            return;
        }
        // A drag whose touch is over the expand button does not toggle.
        if(UICamera.currentTouch.current == ExpandButton)
        {
            return;
        }
        // Only a rightward drag opens a closed panel, and only a leftward drag closes an open one.
        if (delta.x > 0.0f && m_closed || delta.x < 0.0f && !m_closed)
        {
            OnToggleClicked();
        }
    }
    void CurrentPlayer_BoostGranted(uint boostId, ulong endTime, long cooldown)
    {
        // A pending collapse means the panel is open, so it stays open and the countdown restarts;
        // otherwise the toggle opens it.
        if (IsInvoking("OnToggleClicked"))
        {
            CancelInvoke("OnToggleClicked");
            Invoke("OnToggleClicked", AutoCollapseDelay);
        }
        else
        {
            OnToggleClicked();
        }
    }
    private void RegisterForEvents(bool register)
    {
        if (register)
        {
            // If there is no current player at this moment, no subscription is made.
            if (GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.BoostGranted += CurrentPlayer_BoostGranted;
            }
        }
        else
        {
            if (GameManager.CurrentPlayer != null)
            {
                GameManager.CurrentPlayer.BoostGranted -= CurrentPlayer_BoostGranted;
            }
        }
    }
    private void Reveal()
    {
        RevealTween.enabled = true;
        RevealTween.Reset();
        RevealTween.Play(true);
        AudioController.PostEvent(AudioController.UiPanels.MinionOpen, 0f);
        Invoke("OnToggleClicked", AutoCollapseDelay);
        m_grid.gameObject.SetActive(true);
    }
    private void Hide()
    {
        HideTween.enabled = true;
        HideTween.Reset();
        HideTween.Play(true);
        AudioController.PostEvent(AudioController.UiPanels.MinionClose, 0f);
        CancelInvoke("OnToggleClicked");
    }
}
