/*
 * Finds which scheduled event is live for this client at a given time. Each event stores its time
 * window as text, which is parsed to sync-clock milliseconds on first use and cached, along with
 * platform and country filters. GetEventAtTime returns the first entry, in list order, whose
 * window strictly contains the time and whose filters match. Country codes are lower-cased in
 * place on the first lookup so they compare with the lower-cased player country.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScheduledEventData
{
	public class ScheduledEvent
	{
		public string key;
		public string start_time;
		public string end_time;
		public PlatformType platform;
		public List<string> country_codes = new List<string>();
		public Dictionary<string, CreatureModel> creature_models = new Dictionary<string, CreatureModel>();
		public Dictionary<string, string> building_models = new Dictionary<string, string>();
		public uint slapped_imp_efficiency;

		/// <summary>
		/// Zero means not yet parsed; StartTime and EndTime fill these on first read.
		/// </summary>
		private long m_startTime = 0;
		private long m_endTime = 0;

		public long StartTime
		{
			get
			{
				if(m_startTime == 0)
				{
					m_startTime = DkUtil.ParseTimeToSyncMS(start_time);
				}
				return m_startTime;
			}
		}

		public long EndTime
		{
			get
			{
				if(m_endTime == 0)
				{
					m_endTime = DkUtil.ParseTimeToSyncMS(end_time);
				}
				return m_endTime;
			}
		}

		public class CreatureModel
		{
			public string model_name;
			/// <summary>
			/// Defaults to -1 when the JSON omits it.
			/// </summary>
			public int force_tier = -1;
		}
	}
	public List<ScheduledEvent> schedule = new List<ScheduledEvent>();

	public ScheduledEvent CurrentEvent
	{
		get
		{
			return GetEventAtTime(SyncClock.Current);
		}
	}

	private bool m_countriesLowered = false;
	/// <summary>
	/// Return the schedule for the given event at the given time.
	/// </summary>
	/// <param name="time">Current sync colck time in ms.</param>
	/// <returns>The schedule for the active event at the given time.</returns>
	public ScheduledEvent GetEventAtTime(long time)
	{
		if(schedule == null)
		{
			return null;
		}

		LowerCountries();

		string countryCode = (MonoSingleton<AgeGateCountryData>.Instance != null ? MonoSingleton<AgeGateCountryData>.Instance.CountryCode : string.Empty);
		countryCode = countryCode.ToLower();
		for(int s = 0;s < schedule.Count;s++)
		{
			if(schedule[s] != null && schedule[s].StartTime < time && schedule[s].EndTime > time)
			{
				// An event matches on platform when it is marked ALL or equals the running
				// platform, and on country when its list is empty or contains the player's code.
				bool platformMatches = (schedule[s].platform == PlatformType.PT_ALL || schedule[s].platform == (PlatformType)DKConsts.Platform);
				bool countryMatches = (schedule[s].country_codes.Count == 0 || schedule[s].country_codes.Contains(countryCode));

				if(platformMatches && countryMatches)
				{
					return schedule[s];
				}
			}
		}

		return null;
	}

	private void LowerCountries()
	{
		if(m_countriesLowered)
			return;

		foreach(ScheduledEvent sched in schedule)
		{
			if(sched == null)
				continue;
			for(int c = 0;c < sched.country_codes.Count;c++)
			{
				sched.country_codes[c] = sched.country_codes[c].ToLower();
			}
		}

		m_countriesLowered = true;
	}
}
