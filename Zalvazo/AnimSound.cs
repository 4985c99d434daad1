/*
 * Posts every Sounds event on this object each time the component is enabled; each NotifySound
 * holds one event name.
 */
using System;
using UnityEngine;

public class AnimSound : MonoBehaviour {

    public NotifySound[] Sounds;

    private void OnEnable() {
        foreach (NotifySound sound in this.Sounds) {
            AudioController.PostEvent(sound.Sound, base.gameObject);
        }
    }

    private void OnDestroy() {
    }
}

[System.Serializable]
public class NotifySound
{
    [AudioEvent]
    public string Sound;
}
