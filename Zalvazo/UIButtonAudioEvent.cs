/*
 * Plays audio events when an NGUI button is clicked or pressed, using the strings set on the
 * component; nothing plays while the component is disabled.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Zalvazo/Button Audio Event")]
public class UIButtonAudioEvent : MonoBehaviour
{
    [AudioEvent]
    public string ClickedEvent;
    [AudioEvent]
    public string ClickedVoice;

    [AudioEvent]
    public string PressDownEvent;
    [AudioEvent]
    public string PressUpEvent;

    
    void OnClick()
    {
        if (enabled)
        {
            // An empty ClickedEvent falls back to the shared UI click sound, so every button is
            // audible by default.
            string audioEvent = string.IsNullOrEmpty(ClickedEvent) ? AudioController.Ui.Clicked : ClickedEvent;
            AudioController.PostEvent(audioEvent, 0f);
            AudioController.PostEvent(ClickedVoice, 0.75f);
        }
    }

    void OnPress(bool pressed)
    {
        if (enabled)
        {
            // Press down and release post separate, optional events.
            if (pressed)
            {
                if (!string.IsNullOrEmpty(PressDownEvent))
                    AudioController.PostEvent(PressDownEvent, 0f);
            }
            else
            {
                if (!string.IsNullOrEmpty(PressUpEvent))
                    AudioController.PostEvent(PressUpEvent, 0f);
            }
        }
    }

}
