/*
 * Turns a button press into one action on a quick tap and a speeding-up repeat while held. DoPress
 * arms a hold. While the button's collider is enabled, Update adds frame time and fires the first
 * action after 0.1 s, then repeats starting at 0.4 s, dividing the interval by 1.8 down to 0.1 s.
 * Releasing before anything fires performs a single action. A release that arrives with no active
 * hold opens a 0.5 s window in which the next press acts at once instead of arming.
 */
using System.Collections;
using UnityEngine;

public class ClickAndHold : MonoBehaviour
{
    private const float c_PRESS_DELAY       = 0.1f;
    private const float c_CHANGE_INTERVAL   = 0.4f;
    private const float c_MIN_DELAY         = 0.1f;
    private const float c_HOLD_SPEEDUP      = 1.8f;

    [System.Serializable]
    public class ActionButton
    {
        public enum Functionality { ZERO, FAST_DECREMENT, DECREMENT, INCREMENT, FAST_INCREMENT, MAX, CONFIRM, CANCEL }

        public GameObject ParentObject;
        public UISprite Background;
        public BoxCollider Collider;
        public Functionality ButtonFunction;

        /// <summary>
        /// These statics are shared by every ActionButton, so one handler receives all functions
        /// and all buttons use the same two colours.
        /// </summary>
        public static System.Action<Functionality> ActionHandler;
        public static Color DefaultButtonColor;
        public static Color DisabledButtonColor;

        public void Show(bool showing)
        {
            ParentObject.SetActive(showing);
        }

        public void Enable(bool enabled)
        {
            Collider.enabled = enabled;
            // A disabled collider also pauses any hold on this button, because CanDoAction checks
            // it.
            Background.color = enabled ? DefaultButtonColor : DisabledButtonColor;
        }

        public void DoAction()
        {
            if(ActionHandler != null)
            {
                ActionHandler(ButtonFunction);
            }
        }
    }

    public bool ActionPerformed;
    public float ActionTimer;
    public float ActionInterval;

    private bool m_active;
    private bool m_pendingRelease;

    private ActionButton m_activeButton;

    void OnDisable()
    {
        m_active = false;
        m_pendingRelease = false;
    }

    void Update()
    {
        if(m_active)
        {
            // While the button is disabled the timer stops but the hold stays active until
            // released.
            if(!CanDoAction())
            {
                return;
            }

            ActionTimer += Time.deltaTime;

            TryDoAction();
        }
    }

    public void DoClick(ActionButton button)
    {
        // Clicks are ignored during a hold, so a held button does not act twice.
        if(!m_active)
        {
            button.DoAction();
        }
    }

    public void DoPress(ActionButton button)
    {
        if(!m_active)
        {
            if(m_pendingRelease)
            {
                m_pendingRelease = false;
                button.DoAction();
            }
            else
            {
                ActionPerformed = false;
                ActionTimer     = 0.0f;
                ActionInterval  = 0.0f;

                m_activeButton  = button;
                m_active        = true;
            }
        }
    }

    public void DoRelease()
    {
        if(m_active)
        {
            m_active = false;
            // A release before the press delay counts as a tap and fires exactly one action.
            if(!ActionPerformed)
            {
                DoAction();
            }
        }
        else
        {
            m_pendingRelease = true;
            // Restarting the coroutine gives each release a fresh 0.5 s window.
            StopAllCoroutines();
            StartCoroutine(ClearPending());
        }
    }

    // === PRIVATE FUNCTIONS ==============================

    private void TryDoAction()
    {
        if (!ActionPerformed && ActionTimer > c_PRESS_DELAY)
        {
            ActionPerformed = true;
            // Subtracting rather than resetting carries leftover frame time into the next
            // interval.
            ActionTimer -= c_PRESS_DELAY;
            ActionInterval = c_CHANGE_INTERVAL;

            AudioController.PostEvent(AudioController.Ui.Ticked);

            DoAction();
        }
        else if (ActionPerformed && ActionTimer > ActionInterval)
        {
            ActionTimer -= ActionInterval;
            // Intervals go 0.4, 0.222, 0.123, then 0.1, because 0.069 is clamped to c_MIN_DELAY.
            ActionInterval = Mathf.Max(ActionInterval / c_HOLD_SPEEDUP, c_MIN_DELAY);

            AudioController.PostEvent(AudioController.Ui.Ticked);

            DoAction();
        }
    }

    private bool CanDoAction()
    {
        return m_activeButton.Collider.enabled;
    }

    private void DoAction()
    {
        m_activeButton.DoAction();
    }

    private IEnumerator ClearPending()
    {
        yield return new WaitForSeconds(0.5f);
        m_pendingRelease = false;
    }
}
