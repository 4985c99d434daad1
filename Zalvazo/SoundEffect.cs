/*
 * Posts audio events on its GameObject after per-sound delays, firing each sound once. For looping
 * sounds that have started, it posts the same event again on destroy. Before each post, the
 * Component switch is set to S1Begin or S2End, so one event name serves both the start and the
 * end. Start adds an AkGameObjectTracker if one is missing.
 */
using System;
using UnityEngine;

[Serializable]
public class DelayedSound
{
    [AudioEvent]
    public string Sound;
    public bool Loop;
    public float Delay;

    /// <summary>
    /// Not serialized, so every new instance starts with nothing played. Once set, it keeps the
    /// sound from firing again.
    /// </summary>
    [NonSerialized]
    public bool Played;
}

public class SoundEffect : MonoBehaviour
{
    public DelayedSound[] Sounds;

    private float m_timer = 0;

    private void Start()
    {
        if (gameObject.GetComponent<AkGameObjectTracker>() == null)
        {
            gameObject.AddComponent<AkGameObjectTracker>();               
        } 
    }

    private void Update()
    {
        // Delays are measured from the first Update, so a delay of 0 fires on the first frame.
        m_timer += Time.deltaTime;
        foreach (DelayedSound sound in Sounds)
        {
            if (!sound.Played && sound.Delay <= m_timer)
            {
                AudioController.SetSwitch(AudioController.Groups.Component, AudioController.Components.S1Begin, gameObject);
                AudioController.PostEvent(sound.Sound, gameObject);
                sound.Played = true;
            }
        }
    }

    private void OnDestroy()
    {
        foreach (DelayedSound sound in Sounds)
        {
            if (sound.Loop && sound.Played)
            {
                // Looping sounds never stop on their own, so the end variant is posted on destroy,
                // once the loop has started.
                AudioController.SetSwitch(AudioController.Groups.Component, AudioController.Components.S2End, gameObject);
                AudioController.PostEvent(sound.Sound, gameObject);
            }
        }
    }
}
