/*
 * Initialises the DKQuality settings in Awake, before any Start runs, then switches on the preset
 * in use, where every case is empty.
 */
using UnityEngine;

public class QualitySettingsController : MonoBehaviour
{
	private void Awake()
    {
		DKQuality.InitSettings();
	}
	
	private void Start()
    {
		switch(DKQuality.s_presetUsed) 
		{
			case DKQuality.QualityPreset.VeryLow: break;
			case DKQuality.QualityPreset.Low: break;
			case DKQuality.QualityPreset.Mid: break;
			case DKQuality.QualityPreset.Default: break;
		}
	}
}
