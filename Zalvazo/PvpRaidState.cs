/*
 * Starts a PvP raid: resets creature icon state, then asks the loading screen for the raid scene,
 * or for the tutorial scout raid when the opponent is the scouting tutorial dungeon. Leaving the
 * state destroys the replay recorder.
 */
using UnityEngine;

public class PvpRaidState : IGameState
{
    public PvpRaidState()
    { }

    public void OnStateBegin()
    {
		DKQuality.ResetCreatureIconState();

		if( GameManager.PvpPlayer != null && GameManager.PvpPlayer.IsScoutingTutorialDungeon )
		{
			LoadingScreen.SetState( LoadingScreen.State.LoadingTutorialScoutRaid );
		}
		else
		{
			LoadingScreen.SetState( LoadingScreen.State.LoadingRaid );
		}
    }

    public void OnStateEnd()
    {
        ReplayRecorder.DestroyInstance();
    }

    public void OnDisconnect()
    {
        if( MonoSingleton<NetworkController>.Instance == null ||
            ( DkUtil.InMainTutorial == true && !MonoSingleton<NetworkController>.Instance.IsIdleDisconnect ) )
        {
            Application.LoadLevel( "TitleScreen" );
        }
        else
        {
            GameStateMachine.GameState = new LoginState( true );
        }

        // Runs after the switch to the title screen or reconnect login has been requested, and
        // clears the combat manager's server session flag.
        if( GameManager.CombatManager != null )
            GameManager.CombatManager.HaveServerSession = false;
    }

    public void OnLoadStateView()
    { }
}
