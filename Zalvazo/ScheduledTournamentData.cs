/*
 * Holds the tournament timetable along with seat counts and payouts for each tournament. Lookups
 * scan the list in order, by time window with both ends included, by start time for the next one,
 * or by id, and each returns null when nothing matches. Times are parsed from text to sync-clock
 * milliseconds on first use and cached, and payouts can be built from protocol TournamentPayout
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;
using dkprotocol;

public class ScheduledTournamentData
{
	public List<ScheduledTournament> schedule = new List<ScheduledTournament>();

	public ScheduledTournament GetScheduledTournamentAtTime(long timeMS)
	{
        foreach(ScheduledTournament scheduleEntry in schedule)
        {
	        if(scheduleEntry == null)
	        {
		        continue;
	        }

	        if(scheduleEntry.StartTime <= timeMS && scheduleEntry.EndTime >= timeMS)
	        {
				// The first live entry in list order is returned, so overlapping windows resolve
				// to the earlier entry.
				return scheduleEntry;
			}
		}

        return null;
	}

	public ScheduledTournament GetCurrentTournament()
	{
		return GetScheduledTournamentAtTime(SyncClock.Current);
	}

	public bool IsTournamentActive()
	{
		return (GetCurrentTournament() != null);
	}

	/// <summary>
	/// GetNextTournament based on the current server time.
	/// Note, This will return NULL if no events are scheduled in the future.
	/// </summary>
	/// <returns>The next scheduled tournament.</returns>
	public ScheduledTournament GetNextTournament()
	{
		ScheduledTournament next = null;
		// Keeps the tournament with the smallest positive wait until its start; a tie keeps the
		// earlier entry.
		long insertTime = long.MaxValue;
		foreach(ScheduledTournament t in schedule)
		{
			if(t.StartTime > SyncClock.Current)
			{
				long timeTill = t.StartTime - SyncClock.Current;
				if(timeTill < insertTime)
				{
					next = t;
					insertTime = timeTill;
				}
			}
		}
		return next;
	}
	
    public ScheduledTournament GetTournament(uint id)
    {
        foreach(ScheduledTournament scheduleEntry in schedule)
        {
	        if(scheduleEntry == null)
	        {
		        continue;
	        }

	        if(scheduleEntry.id == id)
	        {
				return scheduleEntry;
			}
        }
	    return null;
	}
	
	public class ScheduledTournament
	{
		public uint id;
		public string start_time;
		public string qualifier_end;
		public string end_time;
		public uint qualifier_threshold;
		public uint brackets;
		public uint bracket_size;
		public List<Payout> payout;
		public uint elite_brackets;
		public uint elite_bracket_size;
		public uint elite_auto_qualify_count;
		public List<Payout> elite_payout;
		public List<uint> elite_starting_points_per_rank;
		public Payout lucky_break_payout;
		/// <summary>
		/// Zero means not yet parsed; the matching properties fill these on first read.
		/// </summary>
		private long m_startTime = 0;
		private long m_qualifierEndTime = 0;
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

		public long QualifierEndTime
		{
			get
			{
				if(m_qualifierEndTime == 0)
				{
					m_qualifierEndTime = DkUtil.ParseTimeToSyncMS(qualifier_end);
				}
				return m_qualifierEndTime;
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

		public uint EliteBracketOpenSeats
		{
			get
			{
				// Open elite seats are the elite bracket size minus the auto-qualified players,
				// e.g. 100 - 10 = 90.
				return elite_bracket_size - elite_auto_qualify_count;
			}
		}

		public uint StandardBracketOpenSeats
		{
			get
			{
				// E.g. 4 brackets of 50 give 200 seats; added to 90 elite seats, TotalOpenSeats is
				// 290.
				return brackets * bracket_size;
			}
		}

		public uint TotalOpenSeats
		{
			get
			{
				return EliteBracketOpenSeats + StandardBracketOpenSeats;
			}
		}

		public class Payout
		{
			public Payout()
			{
			}

			/// <summary>
			/// A null message leaves every field 0, and rank_end stays 0 unless the message marks
			/// it as specified.
			/// </summary>
			public Payout(TournamentPayout p)
			{
				if(p == null)
				{
					return;
				}
				rank_start = p.rank_start;
				if(p.rank_endSpecified)
				{
					rank_end = p.rank_end;
				}
				gems = p.gems;
				dreadstones = p.dreadstones;
			}


			public uint rank_start { get; private set; }
			public uint rank_end { get; private set; }
			public uint gems { get; private set; }
			public uint dreadstones { get; private set; }
		}
	}
}
