/*
 * Shows the PvP scoreboard and does nothing on entry or exit. A disconnect leads to the title
 * screen or a reconnecting LoginState, by the same rule as the build and raid states.
 */
using UnityEngine;

public class PvpScoreboardState : IGameState
{
    public PvpScoreboardState()
    { }

    public void OnStateBegin()
    { }

    public void OnStateEnd()
    { }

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
    }

    public void OnLoadStateView()
    { }
}
