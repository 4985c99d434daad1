/*
 * Toggles the turn tick between paused and resumed on click when AllowPause permits, tinting the
 * icon with the paused color while paused and white otherwise.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    public UISprite m_icon;
    public Color m_pausedColor;

    bool m_paused;

    void OnPauseClicked()
    {
        if (!AllowPause())
        {
            return;
        }

        if (m_paused)
        {
            MonoSingleton<TurnController>.Instance.ResumeTurnTick();
            m_icon.color = Color.white;
        }
        else
        {
            MonoSingleton<TurnController>.Instance.PauseTurnTick();
            m_icon.color = m_pausedColor;
        }

        // The flag flips only after a toggle, so the next click reverses it.
        m_paused = !m_paused;
    }

    private bool AllowPause()
    {
        return false;
    }
}
