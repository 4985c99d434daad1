/*
 * Plays back a recorded PvP raid. The constructor checks the replay and parses its player data.
 * Entering pauses the turn tick, publishes both to GameManager and loads the raid scene. Leaving
 * dumps replay metrics and clears GameManager.Replay.
 */
using UnityEngine;

public class PvpReplayState : IGameState
{
    private ReplayData m_replay;
    private PlayerData m_replayPlayer;

    /// <summary>
    /// A replay with a version that is not allowed, or with no player data that can be parsed,
    /// returns early and leaves both fields null, so IsReplayDataReady is false. A null replay also
    /// gives false.
    /// </summary>
    public PvpReplayState( ReplayData replay )
    {
        if( replay != null )
        {
            if( !replay.VersionAllowed() )
            {
                return;
            }

            PlayerData player = replay.ParsePlayerData();
            if( player == null )
            {
                return;
            }
            
            m_replayPlayer = player;
        }

        m_replay = replay;
    }

    public bool IsReplayDataReady()
    {
        return !( m_replay == null );
    }

    public void OnStateBegin()
    {
        if( MonoSingleton<TurnController>.Instance != null )
        {
            MonoSingleton<TurnController>.Instance.PauseTurnTick( TurnController.ResumeCatchUpType.NONE );
        }

        GameManager.Replay = m_replay;
        GameManager.PvpPlayer = m_replayPlayer;

        // When a summary is present, the player's maximum resources are set to its current
        // amounts.
        if( GameManager.ReplaySummary != null )
        {
            GameManager.PvpPlayer.SetMaxResourcesToCurrent();
        }

        LoadingScreen.SetState( LoadingScreen.State.LoadingRaid );
    }

    public void OnStateEnd()
    {
        if( GameManager.Replay != null ) {
            GameManager.Replay.DumpReplayMetrics();
        }
        GameManager.Replay = null;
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
    }

    public void OnLoadStateView()
    { }
}
