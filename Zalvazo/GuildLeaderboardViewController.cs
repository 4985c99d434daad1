/*
 * Shows the guild tournament leaderboard description, driven by statuses pushed from a
 * TournamentStateTimer. OnEnable subscribes to the timer's TournamentStateReceived event and
 * starts the timer only when the guild tournaments system switch is on. OnDisable unsubscribes.
 * Each received status is stored in m_data and rendered by Refresh. While the stored state is
 * qualifying, Update rebuilds the text every frame from the stored remaining time.
 */
using UnityEngine;

public class GuildLeaderboardViewController : MonoBehaviour
{
	//instance properties and fields exposed in inspector
	[SerializeField] private UILabel Description;
	[SerializeField] private TournamentStateTimer StateTimer;

	//instance fields
	private GuildTournamentData.Status m_data;

	//instance methods
	private void OnEnable()
	{
		RegisterForEvents(true);
		if (DkUtil.IsSystemEnabled (ManifestData.SystemSwitchType.GUILD_TOURNAMENTS)) {
			StateTimer.Begin ();
		} 
	}
	
	private void OnDisable()
	{
		RegisterForEvents(false);
	}
	
	private void Update()
	{
		// m_data stays null until the first status arrives; in other states the text Refresh wrote
		// is kept.
		if (m_data != null && m_data.state == dkprotocol.TournamentState.TOURNAMENT_QUALIFYING)
		{
			Description.text = StringTables.Tournament["GUILD_TOURNAMENT_GUILD_LEADERBOARD_DESCRIPTION_QUALIFIER",m_data.eliteAutoQualifyCount, DkUtil.FormatTimerTextMS( m_data.StateTimeRemainingMS, true)];
		}
	}
	
	#region Private
	
	private void RegisterForEvents(bool register)
	{
		if (register)
		{
			StateTimer.TournamentStateReceived += TournamentStateTimer_HandleTournamentStateReceived;
		}
		else
		{
			StateTimer.TournamentStateReceived -= TournamentStateTimer_HandleTournamentStateReceived;
		}
	}
	
	private void Refresh(GuildTournamentData.Status data)
	{
		// A missing status or one without SUCCESS shows the unavailable text and ignores the rest
		// of the data.
		if (data == null || data.responseStatus != dkprotocol.TournamentStatusResponse.ResponseStatus.SUCCESS)
		{
			Description.text = StringTables.Tournament["GUILD_TOURNAMENT_GUILD_LEADERBOARD_DESCRIPTION_UNAVAILABLE"];
			return;
		}
		
		if (data.state == dkprotocol.TournamentState.TOURNAMENT_QUALIFYING)
		{
			
			Description.text = StringTables.Tournament["GUILD_TOURNAMENT_GUILD_LEADERBOARD_DESCRIPTION_QUALIFIER", data.eliteAutoQualifyCount, DkUtil.FormatTimerTextMS(data.StateTimeRemainingMS, true)];
		}
		else
		{
			
			Description.text = StringTables.Tournament["GUILD_TOURNAMENT_GUILD_LEADERBOARD_DESCRIPTION", data.eliteAutoQualifyCount];
		}
	}
	
	private void TournamentStateTimer_HandleTournamentStateReceived(GuildTournamentData.Status data)
	{
		m_data = data;
		Refresh(data);
	}
	
	#endregion
}
