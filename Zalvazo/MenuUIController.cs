/*
 * Keeps the menu overlays (settings, game settings, achievements, replay) in a single state
 * machine, so at most one of these windows is open at a time. Static methods forward to the
 * singleton instance. Every change goes through SetState, which first ends the old state, then
 * begins the new one, then raises MenuUIStateChanged. Leaving Initial tells BuildUIController that
 * a menu opened, and entering Initial tells it the menu closed. Each window state pushes a
 * back-key callback that returns the menu to Initial.
 */
using UnityEngine;

public class MenuUIController : MonoSingleton<MenuUIController>
{
    /// <summary>
    /// Raised after every accepted transition with the old and new state, for example (Initial,
    /// Achievements).
    /// </summary>
    public delegate void MenuUIStateChangedHandler(State previousState, State newState);
    public static event MenuUIStateChangedHandler MenuUIStateChanged;

    public enum State
    {
        /// <summary>
        /// Null is the enum's zero value and so the state m_state starts in. The first
        /// SetState(Initial) therefore runs EndState(Null), which hides the windows.
        /// </summary>
        Null = 0,
        Initial,
        Settings,
        GameSettings,
        Achievements,
        Replay
    };

    public GameObject SettingsWindow;
    public GameObject GameSettingsWindow;
    public GameObject AchievementsWindow;
    public GameObject ReplayWindow;

    private State m_state;

    /// <summary>
    /// Null hides every window and, in build mode, the build HUD as well.
    /// </summary>
    public static void HideUI()
    {
        MonoSingleton<MenuUIController>.Instance.SetState(State.Null);
    }

    public static void SetStateInitial()
    {
        if (MonoSingleton<MenuUIController>.Instance.m_state != State.Initial)
        {
            MonoSingleton<MenuUIController>.Instance.SetState(State.Initial);
        }
    }

    /// <summary>
    /// These static wrappers do nothing while no instance exists.
    /// </summary>
    public static void ShowSettingsMenu()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowSettingsWindow(true);
        }
    }

    public static void ShowGameSettingsMenu()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowGameSettingsWindow(true);
        }
    }

    public static void HideSettingsMenu()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowSettingsWindow(false);
        }
    }

    public static void HideGameSettingsMenu()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowGameSettingsWindow(false);
        }
    }

    public static void ShowSubmitNegativeFeedbackForm()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowSubmitNegativeFeedbackForm();
        }
    }

    public static void ShowReplayWindow()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowReplayWindow(true);
        }
    }

    public static void HideReplayWindow()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowReplayWindow(false);
            AudioController.PostEvent(AudioController.Ui.OverlayClose);
        }
    }

    public static void ShowAchievementsWindow()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowAchievementsWindow(true);
            AudioController.PostEvent(AudioController.UiPanels.AchievementsOpen);
        }
    }

    public static void HideAchievementsWindow()
    {
        if (MonoSingleton<MenuUIController>.Instance != null)
        {
            MonoSingleton<MenuUIController>.Instance.HandleShowAchievementsWindow(false);
            AudioController.PostEvent(AudioController.UiPanels.AchievementsClose);
        }
    }

    /// <summary>
    /// Reads the window's active flag directly rather than m_state.
    /// </summary>
    public static bool IsReplayWindowShowing()
    {
        return MonoSingleton<MenuUIController>.Instance != null && MonoSingleton<MenuUIController>.Instance.ReplayWindow.activeSelf;
    }

    public static bool IsAchievementsWindowShowing()
    {
        return MonoSingleton<MenuUIController>.Instance != null && MonoSingleton<MenuUIController>.Instance.AchievementsWindow.activeSelf;
    }

    private void HandleShowSettingsWindow(bool showing)
    {
        SetState(showing ? State.Settings : State.Initial);
    }

    private void HandleShowGameSettingsWindow(bool showing)
    {
        SetState(showing ? State.GameSettings : State.Initial);
    }

    /// <summary>
    /// Opens the settings state and then asks the SettingsWindow component under it to show the
    /// negative-feedback form.
    /// </summary>
    private void HandleShowSubmitNegativeFeedbackForm()
    {
        SetState(State.Settings);
        if (m_state != State.Settings)
        {
            return;
        }
        SettingsWindow.GetComponentInChildren<SettingsWindow>().ShowNegativeFeedbackForm();
    }

    private void HandleShowReplayWindow(bool showing)
    {
        SetState(showing ? State.Replay : State.Initial);
    }

    private void HandleShowAchievementsWindow(bool showing)
    {
        SetState(showing ? State.Achievements : State.Initial);
    }

    /// <summary>
    /// Rejects a repeat of the current state. It also rejects entering Settings, GameSettings or
    /// Achievements from any state other than Initial. For example, calling ShowSettingsMenu while
    /// Achievements is open does nothing until that window is closed. Replay, Initial and Null are
    /// not subject to this rule. Any move to a non-Initial state first resets BuildUIController to
    /// its initial state.
    /// </summary>
    private void SetState(State newState)
    {
        if (m_state == newState)
        {
            return;
        }

        if (m_state != State.Initial && 
            (newState == State.Settings || newState == State.GameSettings || newState == State.Achievements))
        {
            return;
        }

        if (newState != State.Initial)
        {
            BuildUIController.SetStateInitial();
        }

        State prevState = m_state;

        // EndState must see the old value and BeginState the new one, so m_state is swapped
        // between the two calls. Tracing Initial to Achievements: EndState(Initial) calls
        // MenuOpened in build mode, BeginState(Achievements) shows the window and pushes
        // HideAchievementsWindow, and then the event fires.
        EndState(m_state);
        m_state = newState;
        BeginState(m_state);

        if (MenuUIStateChanged != null)
        {
            MenuUIStateChanged(prevState, m_state);
        }
    }

    private void BeginState(State state)
    {
        switch(state)
        {
            case State.Null:
            {
                Activate(SettingsWindow, false);
                Activate(AchievementsWindow, false);
                Activate(ReplayWindow, false);

                // Build-mode UI calls are skipped in any other game state.
                if (DkUtil.IsCurrentGameState<BuildModeState>())
                {
                    BuildUIController.HideHUD();
                }
                break;
            }

            case State.Initial:
            {
                if (DkUtil.IsCurrentGameState<BuildModeState>())
                {
                    BuildUIController.MenuClosed();
                }
                break;
            }

            case State.Settings:
            {
                TelemetryManager.LogWindowDisplayed("Settings");
                Activate(SettingsWindow, true);
                // The back key calls the matching Hide method, and that method routes back to
                // Initial through SetState.
                BackKeyController.PushNavigationCallback(HideSettingsMenu);
                break;
            }

            case State.GameSettings:
            {
                TelemetryManager.LogWindowDisplayed("GameSettings");
                Activate(GameSettingsWindow, true);
                // HideSettingsMenu ends in SetState(Initial), so the back key also closes
                // GameSettings.
                BackKeyController.PushNavigationCallback(HideSettingsMenu);
                break;
            }

            case State.Achievements:
            {
                TelemetryManager.LogWindowDisplayed("Achievements");
                Activate(AchievementsWindow, true);
                BackKeyController.PushNavigationCallback(HideAchievementsWindow);
                break;
            }

            case State.Replay:
            {
                TelemetryManager.LogWindowDisplayed("Replay");
                Activate(ReplayWindow, true);
                BackKeyController.PushNavigationCallback(HideReplayWindow);
                break;
            }
        }
    }

    /// <summary>
    /// Closes whatever the old state had open. Leaving Initial signals that a menu is opening.
    /// </summary>
    private void EndState(State state)
    {
        switch(state)
        {
            case State.Null:
            {
                Activate(SettingsWindow, false);
                Activate(ReplayWindow, false);
                Activate(AchievementsWindow, false);
                break;
            }

            case State.Initial:
            {
                if (DkUtil.IsCurrentGameState<BuildModeState>())
                {
                    BuildUIController.MenuOpened();
                }
                break;
            }

            case State.Settings:
            {
                Activate(SettingsWindow, false);
                break;
            }

            case State.GameSettings:
            {
                Activate(GameSettingsWindow, false);
                break;
            }

            case State.Replay:
            {
                Activate(ReplayWindow, false);
                break;
            }

            case State.Achievements:
            {
                Activate(AchievementsWindow, false);
                break;
            }
        }
    }

    private static string GetStateName(State state) 
    {
        return System.Enum.GetName(typeof(State), state);
    }

    /// <summary>
    /// Null window references are skipped, so an unassigned window never throws here.
    /// </summary>
    private static void Activate(GameObject gameObject, bool active)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(active);
        }
    }
}
