/*
 * Plays audio events for an NGUI drop-down: toggling it posts ExpandEvent or CollapseEvent
 * according to isExpanded, which other code sets, and picking an item posts a selection sound.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Zalvazo/Drop Down Audio Event")]
public class UIDropDownAudioEvent : MonoBehaviour
{
    [AudioEvent]
    public string ExpandEvent;
    [AudioEvent]
    public string CollapseEvent;
    [AudioEvent]
    public string SelectClickedEvent;

    /// <summary>
    /// Hidden from the inspector; read here to pick the sound, never changed here.
    /// </summary>
    [HideInInspector]
    public bool isExpanded = false;

    
    void OnDropDownClick()
    {
        if (enabled)
        {
            if (isExpanded)
            {
                if (!string.IsNullOrEmpty(ExpandEvent))
                    AudioController.PostEvent(ExpandEvent, 0f);
            }
            else
            {
                if (!string.IsNullOrEmpty(CollapseEvent))
                    AudioController.PostEvent(CollapseEvent, 0f);
            }
        }

    }

    public void OnSelectClicked()
    {
        if (enabled)
        {
            // Without a SelectClickedEvent, picking an item plays CollapseEvent instead.
            string audioEvent = string.IsNullOrEmpty(SelectClickedEvent) ? CollapseEvent : SelectClickedEvent;
            AudioController.PostEvent(audioEvent, 0f);
        }
    }
}
