/*
 * Keeps a list of requested time scales per TimeScaleSource and applies one to Time.timeScale
 * whenever a request starts or ends. The source with the highest enum value that has a request
 * wins, and within it the smallest scale; with no requests the scale is 1. Requests end by
 * matching the caller object, and during PvP replays only fast-forward requests are accepted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TimeScaleManager
{
	static TimeScaleManager()
	{
		m_timeLists = new List<TimeEntry>[(int)TimeScaleSource.NumTimeScaleSources];

		for (int i = 0; i < (int)TimeScaleSource.NumTimeScaleSources; i++)
		{
			m_timeLists[i] = new List<TimeEntry>();
		}
	}

	public static float GetAdjustedDeltaTime()
	{
		// Above 1 the scaled delta is returned. Below 1, dividing by the scale restores real frame
		// time, so a 0.5 scale with a 0.008 scaled delta gives 0.016.
		if(Time.timeScale > 1.0f)
			return Time.deltaTime;
		else if(Time.timeScale == 0.0f)
			return 0;
		return Time.deltaTime * (1.0f / Time.timeScale);
	}

	public static void Reset()
	{
		for (int i = 0; i < (int)TimeScaleSource.NumTimeScaleSources; i++)
		{
			m_timeLists[i].Clear();
		}

		SetHighestPriorityTimeScale();
	}

	public static void StartTimeScale(TimeScaleSource source, float timeScale, object caller = null)
	{
		if (DkUtil.IsCurrentGameState<PvpReplayState>())
		{
			if(source != TimeScaleSource.FastForward)
				return;
		}
		else
		{
			// Outside replays, any new request first ends a fast-forward started without a caller.
			EndTimeScale(TimeScaleSource.FastForward, null);
		}

		if (source >= TimeScaleSource.NumTimeScaleSources)
			return;

		List<TimeEntry> list = m_timeLists[(int)source];

		TimeEntry entry = new TimeEntry();
		entry.timeScale = timeScale;
		entry.caller = caller;

		list.Add(entry);
		// Sorted ascending, so entry 0 holds the smallest scale.
		list.Sort(new TimeScaleCompare());

		SetHighestPriorityTimeScale();
	}

	public static void EndTimeScale(TimeScaleSource source, object caller = null)
	{
		if (source >= TimeScaleSource.NumTimeScaleSources)
			return;

		List<TimeEntry> list = m_timeLists[(int)source];
		if (list.Count == 0)
			return;

		foreach (TimeEntry test in list)
		{
			// Only the first entry with this exact caller is removed, and null matches a request
			// started without a caller.
			if (test.caller == caller)
			{
				list.Remove(test);
				break;
			}
		}

		// Posted only for fast-forward ends with a non-empty list, even when nothing matched the caller.
		if (source == TimeScaleSource.FastForward)
			AudioController.PostEvent(AudioController.Global.FastForwardOff);

		SetHighestPriorityTimeScale();
	}

	class TimeEntry
	{
		public float timeScale = 0.0f;

		public object caller = null;
	}

	static List<TimeEntry>[] m_timeLists = null;

	class TimeScaleCompare : Comparer<TimeEntry>
	{
		public override int Compare(TimeEntry x, TimeEntry y)
		{
			return x.timeScale.CompareTo(y.timeScale);
		}
	}

	static void SetHighestPriorityTimeScale()
	{
		float timeScale = 1.0f;
		for (int i = (int)TimeScaleSource.NumTimeScaleSources - 1; i >= 0; i--)
		{
			if (m_timeLists[i].Count != 0)
			{
				timeScale = m_timeLists[i][0].timeScale;
				break;
			}
		}

		Time.timeScale = timeScale;

	}
}
