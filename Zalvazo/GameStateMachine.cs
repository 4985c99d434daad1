/// <summary>
/// Holds the single active game state. Assigning a state calls OnStateEnd on the old one, then
/// OnStateBegin on the new one, even when the same instance is assigned. HandleDisconnect raises
/// Disconnected, clears ActionQueue, then forwards the disconnect to the current state.
/// </summary>
public static class GameStateMachine
{
    public delegate void DisconnectedHandler();
    public static event DisconnectedHandler Disconnected;

    private static IGameState m_gameState = null;

    public static IGameState GameState
    {
        get { return m_gameState; }
        set
        {
            if( m_gameState != null )
                m_gameState.OnStateEnd();

            m_gameState = value;

            if( m_gameState != null )
                m_gameState.OnStateBegin();
        }
    }

    public static void HandleDisconnect()
    {
        if( Disconnected != null )
            Disconnected();

        ActionQueue.Clear();

        if( GameState != null )
            GameState.OnDisconnect();
    }
}
