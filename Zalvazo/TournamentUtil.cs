/// <summary>
/// Helpers for the guild tournament schedule and brackets.
/// </summary>
public class TournamentUtil
{
    /// <summary>
    /// Bracket ids count from 0 with the elite brackets first: ids below the tournament's
    /// elite_brackets are elite, the rest (and uint.MaxValue, no bracket) standard. The count is
    /// taken from the scheduled tournament of the last status; without one, one elite bracket.
    /// </summary>
    public static GuildTournamentData.BracketType GetBracketType(uint bracketId)
    {
        uint eliteBrackets = 1;

        GuildTournamentData.Status status = GameManager.GuildTournamentData.LastStatus;
        if (status != null)
        {
            ScheduledTournamentData.ScheduledTournament tournament = GameManager.CoreData.ScheduledTournaments.GetTournament(status.tournamentId);
            if (tournament != null)
            {
                eliteBrackets = tournament.elite_brackets;
            }
        }

        return bracketId < eliteBrackets ? GuildTournamentData.BracketType.ELITE : GuildTournamentData.BracketType.STANDARD;
    }

    /// <summary>
    /// True when no scheduled tournament starts before the given one (or, for an id not in the
    /// schedule, before now).
    /// </summary>
    public static bool IsFirstTournament(uint tournamentId)
    {
        ScheduledTournamentData schedule = GameManager.CoreData.ScheduledTournaments;
        ScheduledTournamentData.ScheduledTournament tournament = schedule.GetTournament(tournamentId);
        long startTime = tournament != null ? tournament.StartTime : SyncClock.Current;

        foreach (ScheduledTournamentData.ScheduledTournament t in schedule.schedule)
        {
            if (t != null && t.StartTime < startTime)
            {
                return false;
            }
        }

        return true;
    }
}
