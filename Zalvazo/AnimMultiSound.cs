/*
 * Posts the Sounds entry at the rounded index as an audio event, skipping indexes past the end.
 */
using UnityEngine;

public class AnimMultiSound : MonoBehaviour {

    public NotifySound[] Sounds;

    public void PostAudioEvent(float index) {
        int idx = Mathf.RoundToInt(index);
        if (idx < Sounds.Length) {
            AudioController.PostEvent(Sounds[idx].Sound, gameObject);
        }
    }

}
