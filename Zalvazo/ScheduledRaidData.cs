/*
 * Holds the raid timetable and picks raids by time. Each raid's window is stored as text, parsed
 * to sync-clock milliseconds on first use and then cached. GetScheduledRaidAtTime chooses between
 * a general raid and one tied to an event key, and GetNextScheduledRaid finds the soonest raid
 * still to start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class ScheduledRaidData
{
	public List<ScheduledRaid> schedule = new List<ScheduledRaid>();
	public ScheduledRaid this[int i]
	{
		get
		{
			return schedule[i];
		}
	}
	/// <summary>
	/// Windows include both ends. Entries with no event_key are general, and the first one in the
	/// window is kept; when an event key is given, the first entry whose event_key equals it wins
	/// over that. E.g. with eventKey "x" and live entries [general A, x-raid B], B is returned, and
	/// if no x-raid is live, A is.
	/// </summary>
	public ScheduledRaid GetScheduledRaidAtTime(long timeMS, string eventKey)
	{
		ScheduledRaid scheduledRaidAtTime = null;
		ScheduledRaid scheduledRaidAtTimeForEvent = null;

		foreach(ScheduledRaid scheduleEntry in schedule)
		{
			if(scheduleEntry == null)
			{
				continue;
			}

			if(scheduleEntry.StartTime <= timeMS && scheduleEntry.EndTime >= timeMS)
			{
				// save scheduled event
				if(scheduledRaidAtTime == null && String.IsNullOrEmpty(scheduleEntry.event_key))
				{
					scheduledRaidAtTime = scheduleEntry;
					if(String.IsNullOrEmpty(eventKey))
					{
						// quick exit
						break;
					}
				}
				// save event schedule, if needed
				else if(!String.IsNullOrEmpty(eventKey) && scheduledRaidAtTimeForEvent == null && eventKey == scheduleEntry.event_key)
				{
					scheduledRaidAtTimeForEvent = scheduleEntry;
					break;
				}
			}
		}

		// return event first and then scheduled
		return (scheduledRaidAtTimeForEvent != null ? scheduledRaidAtTimeForEvent : scheduledRaidAtTime);
	}

	/// <summary>
	/// GetNextRaidType based on the current server time.
	/// Note, This will return NULL if no raids are scheduled in the future.
	/// </summary>
	/// <returns>The next scheduled raid</returns>
	public ScheduledRaid GetNextScheduledRaid()
	{
		ScheduledRaid next = null;
		// Keeps the entry with the smallest positive wait until its start; on a tie the earlier
		// entry stays because the comparison is strict.
		long insertTime = Int64.MaxValue;
		foreach(ScheduledRaid rt in schedule)
		{
			if(rt.StartTime > SyncClock.Current)
			{
				long timeTill = rt.StartTime - SyncClock.Current;
				if(timeTill < insertTime)
				{
					next = rt;
					insertTime = timeTill;
				}
			}
		}
		return next;
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();

		foreach(ScheduledRaid scheduledRaid in schedule)
		{
			sb.AppendLine(scheduledRaid.ToString());
		}

		return sb.ToString();
	}

	public class ScheduledRaid
	{
		public uint id;
		public string start_time;
		public string end_time;
		public uint lead_time_hours;
		public string raid_name;
		public uint retry_gem_cost;
		public string event_key;
		public string icon;
		public string text_tag;
		/// <summary>
		/// Zero means not yet parsed.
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

		public long TimeRemainingMS
		{
			get
			{
				// Clamped to zero once the raid has ended.
				return (long)Mathf.Max(0f, EndTime - SyncClock.Current);
			}
		}

		public override string ToString()
		{
			return string.Format("id:[{0}], start:[{1}, {2}], end:[{3}, {4}], lead:[{5}], name:[{6}], retry:[{7}]",
				                   id, start_time, StartTime, end_time, EndTime, lead_time_hours, raid_name, retry_gem_cost);
		}
	}
}
