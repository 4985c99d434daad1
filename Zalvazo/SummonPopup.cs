/*
 * Shows or hides a popup button from a three-value state and sends its press to the raid screen or
 * the summon screen through BuildUIController. SetState swaps the PopupBase icon, so popupBase
 * must be set before SetState for the icon to change.
 */
using UnityEngine;

public class SummonPopup : MonoBehaviour {
    public enum State {
        Disabled,
        Summon,
        Full,
    }

    State m_state = State.Disabled;
    PopupBase m_popupBase;

    public PopupBase popupBase { set { m_popupBase = value; } }

    /// <summary>
    /// m_state starts as Disabled, so a first SetState(Disabled) returns early and leaves the
    /// object's active flag as it was.
    /// </summary>
    public void SetState(State newState) {
        if (newState == m_state) {
            return;
        }
        m_state = newState;
        switch (m_state) {
            case State.Disabled:
                gameObject.SetActive(false);
                break;
            case State.Full:
                if (m_popupBase != null) {
                    m_popupBase.SetIcon("icon_raid_test");
                }
                gameObject.SetActive(true);
                break;
            case State.Summon:
                if (m_popupBase != null) {
                    m_popupBase.SetIcon("icon_summon");
                }
                gameObject.SetActive(true);
                break;
        }
    }

    void OnSummonPressed() {
        if (m_state == State.Full) {
            BuildUIController.OpenRaidClicked();
        }
        else {
            BuildUIController.OpenSummonClicked();
        }
    }
}
