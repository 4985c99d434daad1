// Stand-in for the audio middleware's sound engine API (AkSoundEngine), which the game reaches only
// through AudioController. Nothing is played: it keeps what it was told (the latest posted events,
// the switch state per object and group, the game parameter values) so it can be inspected.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
	const int c_KeptEvents = 64;

	static uint s_nextPlayingId = 1;
	static readonly List<string> s_postedEvents = new List<string>();
	static readonly Dictionary<KeyValuePair<GameObject, string>, string> s_switches = new Dictionary<KeyValuePair<GameObject, string>, string>();
	static readonly Dictionary<string, float> s_parameters = new Dictionary<string, float>();

	/// <summary>The latest posted event names, oldest first.</summary>
	public static IList<string> PostedEvents { get { return s_postedEvents.AsReadOnly(); } }

	/// <summary>Posts an event on an object (null: globally) and returns its playing id.</summary>
	public static uint PostEvent(string eventName, GameObject gameObject)
	{
		if (s_postedEvents.Count == c_KeptEvents) s_postedEvents.RemoveAt(0);
		s_postedEvents.Add(eventName);
		return s_nextPlayingId++;
	}

	public static void SetSwitch(string switchGroup, string switchState, GameObject gameObject)
	{
		s_switches[new KeyValuePair<GameObject, string>(gameObject, switchGroup)] = switchState;
	}

	public static void SetRTPCValue(string name, float value)
	{
		s_parameters[name] = value;
	}

	/// <summary>Unloads every sound bank: nothing stays playing or set on objects.</summary>
	public static void ClearBanks()
	{
		s_switches.Clear();
	}
}
