/*
 * Keeps its game object's active state equal to the offer flag, rechecking on enable and on every
 * OnChangeEnabled event.
 */
using UnityEngine;

public class SpenderConversionOfferUI : MonoBehaviour
{
	private void Awake()
	{
		// Subscribing in Awake rather than OnEnable lets the event reactivate the object after it
		// has hidden itself.
		SpenderConversionOfferController.OnChangeEnabled += TryEnable;
	}
	
	private void OnEnable()
	{
		TryEnable();
	}

	private void OnDestroy()
	{
		SpenderConversionOfferController.OnChangeEnabled -= TryEnable;
	}
	
	private void TryEnable()
	{
		gameObject.SetActive(SpenderConversionOfferController.EnableOfferUI);
	}
}
