/*
 * When its Tombstone reports destruction, plays the raise effect here and destroys this object;
 * Tombstone must be set before Start.
 */
using UnityEngine;

public class TombstoneController : MonoBehaviour 
{
	public GameObject OnRaiseEffect;

	public Tombstone Tombstone { get; set; }

	void Start () 
	{
		Tombstone.TombstoneDestroyed += OnTombstoneDestroyed;
	}

	public void OnTombstoneDestroyed(Tombstone tombstone)
	{
		EffectController.Play(OnRaiseEffect, this.transform.position);
		Destroy(this.gameObject);
	}
}
