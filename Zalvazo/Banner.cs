/*
 * Plays the drop-in animation if a holder object is assigned, and always posts the drop-in audio
 * event.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
    public GameObject DropInAnimHolder;

	[AudioEvent]
    public string DropInAudio;

	public void PlayDropIn()
	{
		if (DropInAnimHolder)
		{
			DropInAnimHolder.animation.Play();
		}
		AudioController.PostEvent(DropInAudio, gameObject);
	}
}
