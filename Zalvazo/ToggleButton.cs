using System;
using UnityEngine;

/// <summary>
/// A two-state button. Its label shows the current state's text; a click calls the current
/// state's callback and switches to the other state. InitialState is applied at Start.
/// </summary>
public class ToggleButton : MonoBehaviour
{
    public enum ToggleState
    {
        OFF,
        ON,
    }

    public UILabel Label;

    public string OnText;
    public string OffText;
    public Action OnCallback;
    public Action OffCallback;
    public ToggleState InitialState;

    private ToggleState m_state;

    void Start()
    {
        SetToggleState(InitialState);
    }

    public void SetToggleState(ToggleState state)
    {
        m_state = state;

        if (Label != null)
        {
            Label.text = (state == ToggleState.ON) ? OnText : OffText;
        }
    }

    void OnClick()
    {
        Action callback = (m_state == ToggleState.ON) ? OnCallback : OffCallback;
        SetToggleState((m_state == ToggleState.ON) ? ToggleState.OFF : ToggleState.ON);

        if (callback != null)
        {
            callback();
        }
    }
}
