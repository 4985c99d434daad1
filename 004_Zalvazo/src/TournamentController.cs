using System;
using dkprotocol;

/// <summary>
/// Receives the guild tournament messages ClientNet hands on: keeps the latest status, results
/// and payout in GameManager.GuildTournamentData and tells the listeners.
/// </summary>
public static class TournamentController
{
    public static event Action<GuildTournamentData.Status> GuildTournamentStatusResponseReceived;

    public static void HandleGuildTournamentStatusResponse(TournamentStatusResponse response)
    {
        GuildTournamentData.Status status = GuildTournamentData.Status.From(response);
        GameManager.GuildTournamentData.LastStatus = status;

        TelemetryManager.LogGuildTournamentLogin(status);

        if (GuildTournamentStatusResponseReceived != null)
        {
            GuildTournamentStatusResponseReceived(status);
        }
    }

    public static void HandleTournamentResults(TournamentResults results)
    {
        GameManager.GuildTournamentData.LastResults = results;

        TelemetryManager.LogGuildTournamentResults(results);
    }

    /// <summary>
    /// The payout is granted to the player as it arrives.
    /// </summary>
    public static void HandleTournamentReward(uint gems, uint dreadstones)
    {
        GameManager.GuildTournamentData.LastGemReward = gems;
        GameManager.GuildTournamentData.LastDreadstoneReward = dreadstones;

        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, gems, "tournament_reward");
            GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Dreadstones, dreadstones, "tournament_reward");
        }
    }
}
