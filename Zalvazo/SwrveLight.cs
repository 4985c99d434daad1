using UnityEngine;

/// <summary>
/// Slimmed-down version of Swrve for anon-mode use
/// </summary>
public class SwrveLight
{
	/// <summary>
	/// Writing the sentinel to this key marks anonymous tracking as finished for the device.
	/// </summary>
	private static string s_swrveAnonPrefKey = "swrve_anon_ident";
	private static string s_swrveAnonPrefDoneSentinel = "done";
	
	public static void PostAnonEvent(string eventName)
	{
	}
	
	// Only call when on Facebook / loaded user's SAVED progress.
	public static void MarkAnonComplete()
	{
		PlayerPrefs.SetString(s_swrveAnonPrefKey, s_swrveAnonPrefDoneSentinel);
	}
}
