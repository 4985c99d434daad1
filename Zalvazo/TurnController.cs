/*
 * Drives GameManager.TurnManager: one TurnManager.DoTurn for every 250 ms of (scaled) game time.
 * Each dungeon scene has one; it makes a fresh TurnManager when it wakes. A frame that owes more
 * than one turn runs them back to back (at most MaxTurnsPerFrame) and sets SkipInterpolation, so
 * movers jump to their new places instead of interpolating. While paused no turn runs; on resume
 * the turns missed meanwhile are either caught up or dropped, as the pause asked. A fight's scene
 * runs no turn once the game has left the fight for another state.
 */
using UnityEngine;

public class TurnController : MonoSingleton<TurnController>
{
    public enum ResumeCatchUpType
    {
        /// <summary>The paused time is dropped: the game goes on from where it stopped.</summary>
        NONE,
        /// <summary>The turns missed while paused run after resuming, so the dungeon clock keeps
        /// up with real time.</summary>
        CATCH_UP,
    }

    /// <summary>Upper bound on turns run in one frame; a larger debt is spread over frames.</summary>
    public int MaxTurnsPerFrame = 8;

    private const float c_FPS_SMOOTHING = 0.1f;
    private static float s_fps = 30.0f;

    private float m_owedMs;
    private bool m_paused;
    private ResumeCatchUpType m_resumeCatchUp = ResumeCatchUpType.NONE;
    private bool m_skipInterpolation;

    public bool Paused
    {
        get { return m_paused; }
    }

    /// <summary>
    /// True in a frame that ran more than one turn (catching up).
    /// </summary>
    public bool SkipInterpolation
    {
        get { return m_skipInterpolation; }
    }

    /// <summary>
    /// Smoothed frames per second of the unscaled frame time.
    /// </summary>
    public static float CurrentFps()
    {
        return s_fps;
    }

    /// <summary>
    /// Seconds of game time between two turns.
    /// </summary>
    public float GetCurrentTurnInterval()
    {
        return TurnManager.TURN_MS / 1000.0f;
    }

    public void PauseTurnTick(ResumeCatchUpType resumeCatchUp = ResumeCatchUpType.CATCH_UP)
    {
        m_paused = true;
        m_resumeCatchUp = resumeCatchUp;
    }

    public void ResumeTurnTick()
    {
        m_paused = false;
    }

    protected override void SingletonAwake()
    {
        GameManager.TurnManager = new TurnManager();
    }

    private void Update()
    {
        if (Time.unscaledDeltaTime > 0.0f)
        {
            s_fps += (1.0f / Time.unscaledDeltaTime - s_fps) * c_FPS_SMOOTHING;
        }

        m_skipInterpolation = false;
        // A fight's scene runs turns only while the game is in the fight or on its scoreboard. Once
        // the game has left it (a quit before any action goes home at once), a turn would find the
        // fight ending and open the scoreboard.
        if (GameManager.CombatController != null && !DkUtil.IsCurrentGameState<PvpRaidState>()
            && !DkUtil.IsCurrentGameState<PvpReplayState>() && !DkUtil.IsCurrentGameState<PvpScoreboardState>())
        {
            return;
        }
        if (m_paused)
        {
            if (m_resumeCatchUp == ResumeCatchUpType.CATCH_UP)
            {
                m_owedMs += Time.deltaTime * 1000.0f;
            }
            return;
        }

        m_owedMs += Time.deltaTime * 1000.0f;
        int turns = (int)(m_owedMs / TurnManager.TURN_MS);
        if (turns > MaxTurnsPerFrame)
        {
            turns = MaxTurnsPerFrame;
        }
        m_skipInterpolation = turns > 1;

        for (int i = 0; i < turns && GameManager.TurnManager != null; i++)
        {
            GameManager.TurnManager.DoTurn();
            m_owedMs -= TurnManager.TURN_MS;
        }
    }

}
