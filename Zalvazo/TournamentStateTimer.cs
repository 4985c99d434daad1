/*
 * Polls the server for guild tournament status and raises TournamentStateReceived with each
 * answer. Begin sends the first request only when stopped. After a response the timer is Running,
 * and Update asks again once the current state's remaining time has run out, at most once a
 * minute. If the server reports failure, a status is built from the local schedule instead.
 * OnEnable and OnDisable subscribe and unsubscribe the handler and reset the state to Stopped.
 */
using dkprotocol;
using UnityEngine;

public class TournamentStateTimer : MonoBehaviour
{
    GuildTournamentData.Status m_data;
    public event System.Action<GuildTournamentData.Status> TournamentStateReceived;

    void OnEnable()
    {
        m_state = State.Stopped;
        RegisterForEvents(true);
    }

    void OnDisable()
    {
        RegisterForEvents(false);
        m_state = State.Stopped;
    }

    /// <summary>
    /// Starts at the minimum so the first check never waits.
    /// </summary>
    long m_nextRequestStatusTimeMS = long.MinValue;
    State m_state;
    void Update()
    {
        // While Requesting, Update does nothing, so only one request is open until a response
        // arrives.
        if(m_state == State.Running && m_data.StateTimeRemainingMS <= 0 && SyncClock.Current >= m_nextRequestStatusTimeMS)
        {
            RequestTournamentStatus();
        }
    }

    void TournamentController_HandleGuildTournamentStatusResponse(GuildTournamentData.Status data)
    {
        if (data.responseStatus != TournamentStatusResponse.ResponseStatus.SUCCESS)
        {
            data = CreateStatusFromSchedule();
        }

        // A null status, meaning no scheduled tournament either, leaves the state unchanged so
        // Update stays idle after a request; listeners still receive null.
        if (data != null)
        {
            m_state = State.Running;
        }

        m_data = data;
        if (TournamentStateReceived != null)
        {
            TournamentStateReceived(m_data);
        }
    }

    public void Begin()
    {
        if (m_state != State.Stopped)
        {
            return;
        }

        RequestTournamentStatus();
    }

    void RegisterForEvents(bool register)
    {
        if (register)
        {
            TournamentController.GuildTournamentStatusResponseReceived += TournamentController_HandleGuildTournamentStatusResponse;
        }
        else
        {
            TournamentController.GuildTournamentStatusResponseReceived -= TournamentController_HandleGuildTournamentStatusResponse;
        }
    }

    void RequestTournamentStatus()
    {
        m_state = State.Requesting;
        // Example: a request at clock 1,000,000 ms allows the next request from 1,060,000 ms.
        m_nextRequestStatusTimeMS = SyncClock.Current + (60 * 1000);
        TournamentStatusRequest msg = new TournamentStatusRequest();
        ClientNet.SendMessageToUEP<TournamentStatusRequest>(MessageType.MsgType_TournamentStatusRequest, msg, ClientNet.Compression.None);
    }

    /// <summary>
    /// Builds a closed-state status from the next scheduled tournament, with a window from now
    /// until that tournament starts; returns null when nothing is scheduled.
    /// </summary>
    static GuildTournamentData.Status CreateStatusFromSchedule()
    {
        ScheduledTournamentData.ScheduledTournament tournament = GameManager.CoreData.ScheduledTournaments.GetNextTournament();
        
        if(tournament == null)
        {
            return null;
        }
        
        GuildTournamentData.Status status = new GuildTournamentData.Status();
        status.responseStatus = TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT;
        status.state = TournamentState.TOURNAMENT_CLOSED;
        status.bracketId = uint.MaxValue;
        status.bracketSize = tournament.bracket_size;
        status.payout = tournament.payout;
        status.eliteAutoQualifyCount = tournament.elite_auto_qualify_count;
        status.eliteBracketSize = tournament.elite_bracket_size;
        status.elitePayout = tournament.elite_payout;
        status.lotteryWinner = null;
        status.lotteryPayout = tournament.lucky_break_payout;
        status.previousEliteWinners = null;
        status.qualifierThreshold = tournament.qualifier_threshold;
        status.seatsRemaining = tournament.TotalOpenSeats;
        status.startTime = SyncClock.Current;
        status.endTime = tournament.StartTime;
        status.tournamentId = tournament.id;
        status.tournamentPoints = 0;

        return status;
    }

    enum State
    {
        Stopped,
        Requesting,
        Running
    }
}
