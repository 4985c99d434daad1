/*
 * Holds client-side copies of guild tournament data built from dkprotocol messages. Entry and
 * Status each offer a static From that copies a protocol message into plain fields. Status.From
 * overwrites a field only when the message marks it as specified or non-null, so absent values
 * keep their initializers or zero. The outer object caches the latest status, results and rewards,
 * and Reset returns all four to null or zero.
 */
using dkprotocol;
using System.Collections.Generic;

public class GuildTournamentData {

	public enum BracketType
	{
		ELITE,
		STANDARD,
	}

	public class Entry : System.IComparable<Entry>
	{
		public ulong guildId;
		public string guildName = string.Empty;
		public uint guildIcon = uint.MaxValue;
		public uint guildMemberCount;
		public uint standing;
		public long score;
		public uint gemPayout;
		public uint dreadstonePayout;
		public uint tournamentWins;

		/// <summary>
		/// Orders ascending by score, so lower scores sort first: scores 300 and 500 compare as
		/// negative, placing 300 ahead. Only on equal scores does it fall back to the
		/// culture-sensitive string comparison of guild names. other must be non-null.
		/// </summary>
		public int CompareTo( Entry other ) 
		{
			if (score != other.score)
				return score.CompareTo(other.score);
			else
				return guildName.CompareTo( other.guildName );
		}

		/// <summary>
		/// Copies fields one-to-one, renaming tournament_score to score and final_standing to
		/// standing.
		/// </summary>
		public static Entry From( TournamentEntry source )
		{
			return new Entry() 
			{
				guildId = source.guild_id,
				guildName = source.guild_name,
				guildIcon = source.guild_icon,
				guildMemberCount = source.guild_member_count,
				score = source.tournament_score,
				standing = source.final_standing,
				tournamentWins = source.tournament_wins,
				gemPayout = source.gem_payout_amount,
				dreadstonePayout = source.dreadstone_payout_amount
			};
		}
	}

	public class Status {
		public TournamentState state = TournamentState.TOURNAMENT_QUALIFYING;
		public long startTime;
		public long endTime;
		public List<Entry> previousEliteWinners;
		public Entry lotteryWinner;
		public uint qualifierThreshold;
		public uint seatsRemaining;
		public uint bracketId;
		public uint eliteAutoQualifyCount;
		public uint eliteBracketSize;
		public List<ScheduledTournamentData.ScheduledTournament.Payout> elitePayout;
		public ScheduledTournamentData.ScheduledTournament.Payout lotteryPayout;
		public List<ScheduledTournamentData.ScheduledTournament.Payout> payout;
		public uint bracketSize;
		public uint tournamentId;
		public uint tournamentPoints;
		public TournamentStatusResponse.ResponseStatus responseStatus;

		/// <summary>
		/// Clamped at zero: with endTime 10000 and SyncClock.Current 12000 the result is 0, not
		/// -2000.
		/// </summary>
		public long StateTimeRemainingMS { get { return System.Math.Max( endTime - SyncClock.Current, 0 ); } }
		public long StateDurationMS { get { return endTime - startTime; } }
		/// <summary>
		/// Computed in uint, so it is only meaningful while eliteAutoQualifyCount is no larger than
		/// eliteBracketSize; size 10 with 4 auto-qualifiers gives 6.
		/// </summary>
		public uint EliteBracketOpenSeats { get { return ( eliteBracketSize - eliteAutoQualifyCount ); } }

		public static Status From( TournamentStatusResponse source )
		{
			Status results = new Status();

			// Copied unconditionally, unlike the fields below, which depend on their Specified
			// flags.
			results.responseStatus = source.response_status;

			// Without the flag, state stays TOURNAMENT_QUALIFYING and the numeric fields stay 0.
			if ( source.stateSpecified )
				results.state = source.state;

			if( source.start_timeSpecified )
				results.startTime = source.start_time;

			if( source.end_timeSpecified )
				results.endTime = source.end_time;

			if ( source.qualifer_thresholdSpecified )
				results.qualifierThreshold = source.qualifer_threshold;

			if ( source.qualifer_seats_availableSpecified )
				results.seatsRemaining = source.qualifer_seats_available;

			if ( source.bracket_idSpecified )
				results.bracketId = source.bracket_id;

			if( source.elite_auto_qualify_countSpecified )
				results.eliteAutoQualifyCount = source.elite_auto_qualify_count;

			if( source.elite_bracket_sizeSpecified )
				results.eliteBracketSize = source.elite_bracket_size;

			// Each protocol payout is wrapped in a new Payout. A null list leaves elitePayout
			// null, not empty.
			if ( source.elite_payout != null )
			{
				results.elitePayout = source.elite_payout.ConvertAll<ScheduledTournamentData.ScheduledTournament.Payout>( 
					(p) => { return new ScheduledTournamentData.ScheduledTournament.Payout( p ); } );
			}

			if ( source.lucky_break_payout != null )
			{
				results.lotteryPayout = new ScheduledTournamentData.ScheduledTournament.Payout( source.lucky_break_payout );
			}

			if ( source.payout != null )
			{
				results.payout = source.payout.ConvertAll<ScheduledTournamentData.ScheduledTournament.Payout>( 
					(p) => { return new ScheduledTournamentData.ScheduledTournament.Payout( p ); } );
			}

			if ( source.tournament_idSpecified )
				results.tournamentId = source.tournament_id;

			// A null or empty winners list leaves both previousEliteWinners and lotteryWinner
			// null.
			if( source.last_season_winners != null && source.last_season_winners.Count > 0 )
			{
				List<Entry> previousEliteWinners = new List<Entry>();
				foreach( TournamentEntry entry in source.last_season_winners ) 
				{
					Entry newEntry = Entry.From( entry );

					// If more than one entry carries the lucky-break flag, the last one read
					// becomes lotteryWinner. Every other entry goes to previousEliteWinners,
					// keeping the message order.
					if( entry.lucky_break_reward_winner ) 
					{
						results.lotteryWinner = newEntry;
					}
					else 
					{
						previousEliteWinners.Add( newEntry );
					}
				}
				results.previousEliteWinners = previousEliteWinners;
			}

            if (source.tournament_pointsSpecified)
                results.tournamentPoints = source.tournament_points;

            if (source.bracket_sizeSpecified)
                results.bracketSize = source.bracket_size;

			return results;
		}
	}

	public TournamentResults LastResults;
	public uint LastGemReward;
	public uint LastDreadstoneReward;

	public Status LastStatus;

	/// <summary>
	/// Clears cached state so the next status or results message starts fresh.
	/// </summary>
	public void Reset()
	{
		LastStatus = null;
		LastResults = null;
		LastGemReward = 0;
		LastDreadstoneReward = 0;
	}
}
