using System;
using UnityEngine;
using dkprotocol;

/// <summary>
/// Receives the guild tournament messages ClientNet hands on: keeps the latest status, results
/// and payout in GameManager.GuildTournamentData and tells the listeners. Results not yet seen
/// (the splash stores the last one seen) open the winners splash of the scene.
/// </summary>
public class TournamentController : MonoSingleton<TournamentController>
{
    public TournamentWinnerSplash WinnerSplash;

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

        TournamentController controller = MonoSingleton<TournamentController>.Instance;
        if (controller != null && controller.WinnerSplash != null
            && PlayerPrefs.GetInt(DKConsts.c_LAST_RESULTS_TOURNAMENT_ID_KEY, 0) != (int)results.tournament_id)
        {
            TournamentWinnerSplash splash = controller.WinnerSplash;
            splash.SetTournamentId(results.tournament_id);
            splash.SetGuildTournamentResultsType(TournamentUtil.GetBracketType(results.bracket_id));
            splash.ClearGuildTournamentEntries();
            foreach (TournamentEntry entry in results.bracket)
            {
                splash.AddGuildTournamentEntry(entry);
            }
            splash.ShowGuildTournament();
        }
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
