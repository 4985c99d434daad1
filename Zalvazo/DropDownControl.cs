using UnityEngine;

/// <summary>
/// A drop-down of the debug menu: a click shows or hides its option list, and tells a
/// UIDropDownAudioEvent on the same object which way it went before it plays its sound.
/// </summary>
public class DropDownControl : MonoBehaviour
{
    public GameObject OptionList;

    void OnClick()
    {
        bool expanded = !OptionList.activeSelf;
        OptionList.SetActive(expanded);

        UIDropDownAudioEvent audioEvent = GetComponent<UIDropDownAudioEvent>();
        if (audioEvent != null)
        {
            audioEvent.isExpanded = expanded;
            audioEvent.SendMessage("OnDropDownClick");
        }
    }
}
