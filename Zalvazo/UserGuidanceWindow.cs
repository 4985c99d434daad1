/*
 * Singleton window that shows a guidance view chosen by a trigger: either the post-tutorial view,
 * or a combat reminder shown at startup after a configured number of days. TryShow asks SetData to
 * choose and prepare a view, then activates the window and plays the header, footer and item
 * tweens, sounds and an effect. The social reward check runs next in either case: at once when
 * nothing is shown, otherwise when the window is closed. The last reminder time is kept in
 * PlayerPrefs and is refreshed only when a reminder that was shown is closed.
 */
using UnityEngine;

public class UserGuidanceWindow : MonoSingleton<UserGuidanceWindow>
{
    public enum GuidanceTriggers
    {
        None,
        Startup,
        FTUEComplete
    }

    public enum GuidanceViews
    {
        FTUECompleteView,
        CombatReminderView,
        NoView
    }

    public GameObject Window;
    public TweenPosition FooterIn;

    public UserGuidanceWindowView FTUECompleteView;
    public UserGuidanceWindowView CombatReminderView;

    public GameObject UnlockVFX;

    private TweenPosition m_headerIn;
    private UserGuidanceWindowView m_currentView;

    private GuidanceTriggers m_currentTrigger
    {
        get;
        set;
    }

    /// <summary>
    /// Set when a combat reminder is chosen, so that Close restarts the reminder timer only after
    /// the reminder has been seen.
    /// </summary>
    private bool m_shouldSaveCombatTime = false;

    private void Awake()
    {
        m_currentTrigger = GuidanceTriggers.None;
    }

    void OnCloseClicked()
    {
        Close();
    }

    /// <summary>
    /// Returns false when there is no instance. activeInHierarchy also returns false if any parent
    /// of Window is inactive.
    /// </summary>
    public static bool IsWindowOpen
    {
        get
        {
            if(MonoSingleton<UserGuidanceWindow>.Instance == null)
            {
                return false;
            }
            return MonoSingleton<UserGuidanceWindow>.Instance.Window.activeInHierarchy;
        }
    }

    public static bool TryShow(GuidanceTriggers trigger)
    {
        if (MonoSingleton<UserGuidanceWindow>.Instance == null)
        {
            return false;
        }

        // While a tutorial or the replay dialog is open, no guidance is shown, but the reward
        // check still runs through ShowNextWindow.
        bool blocking = DkUtil.IsInTutorial || ReplayDialogWindow.IsWindowOpen;

        if(!blocking
            && GameManager.CurrentPlayer != null
            && MonoSingleton<UserGuidanceWindow>.Instance.SetData(trigger)
          )
        {            
            MonoSingleton<UserGuidanceWindow>.Instance.Window.SetActive(true);
            MonoSingleton<UserGuidanceWindow>.Instance.StartReveal();
            return true;
        }
        else
        {
            MonoSingleton<UserGuidanceWindow>.Instance.ShowNextWindow();
            return false;
        }
    }

    private void StartReveal()
    {
        RevealWindow();
    }

    public void RevealWindow()
    {
        // m_headerIn comes from the view that SetData chose, so this must only run after SetData
        // has returned true.
        m_headerIn.Play(true);
        FooterIn.Play(true);

        AudioController.PostEvent(AudioController.Ui.UnlockOpen, 0.0f);
        AudioController.PostEvent(AudioController.Voice.GuideSuggest, 0.0f);
        EffectController.Play(UnlockVFX, this.gameObject);

        RevealItems();
    }

    private void RevealItems()
    {
        if (m_currentView == null)
        {
            return;
        }

        for (int i = 0; i < m_currentView.Items.Length; i++)
        {
            m_currentView.Items[i].Intro.Play(true);
            // Each item's sound is delayed by 0.25 per index: the first item gets 0 and the third
            // gets 0.5.
            AudioController.PostEvent(AudioController.Ui.ShowIcon, i * 0.25f);
        }
    }

    private void Deactivate()
    {
        this.transform.parent.gameObject.SetActive(false);
        CameraController dragable = FindObjectOfType(typeof(CameraController)) as CameraController;
        if (dragable != null && dragable.IsDragging)
        {
            dragable.ClearTouches();
        }
    }

    /// <summary>
    /// Hides any previous view first, then maps the trigger to a view. A None trigger, a startup
    /// with no reminder due, or a view field left unassigned all return false.
    /// </summary>
    private bool SetData(GuidanceTriggers trigger)
    {
        GuidanceViews view = GuidanceViews.NoView;
        if(m_currentView != null)
        {
            m_currentView.gameObject.SetActive(false);
        }

        m_currentTrigger = trigger;

        switch(trigger)
        {
            case GuidanceTriggers.Startup:
                {
                    view = GetStartupView();
                }
                break;
            case GuidanceTriggers.FTUEComplete:
                {
                    view = GuidanceViews.FTUECompleteView;
                }
                break;
        }

        switch (view)
        {
            case GuidanceViews.NoView:
                {
                    return false;
                }
            case GuidanceViews.FTUECompleteView:
                {
                    m_currentView = FTUECompleteView;
                }
                break;
            case GuidanceViews.CombatReminderView:
                {
                    m_currentView = CombatReminderView;
                }
                break;
        }

        if (m_currentView == null)
        {
            return false;
        }

        // Items are moved offscreen before the view is activated, ahead of RevealItems playing
        // their intro tweens.
        m_currentView.InitViews();
        m_currentView.gameObject.SetActive(true);
        m_headerIn = m_currentView.HeaderIn;

        return true;
    }

    private GuidanceViews GetStartupView()
    {
        GuidanceViews view = GuidanceViews.NoView;

        if(CheckForCombatReminder())
        {
            return GuidanceViews.CombatReminderView;
        }

        return view;
    }

    private void Close()
    {
        Window.SetActive(false);
        AudioController.PostEvent(AudioController.Ui.UnlockClose, 0.0f);

        if(m_shouldSaveCombatTime)
        {
            m_shouldSaveCombatTime = false;
            // Stored as text so that CheckForCombatReminder can parse it back with
            // Convert.ToInt64.
            PlayerPrefs.SetString("last_combat_time_stamp", SyncClock.Current.ToString());
        }

        ShowNextWindow();
    }

    private void ShowNextWindow()
    {
        ShowSocialIncentive.CheckShowReward();
    }

    private long GetCombatReminderWaitTimeMS()
    {
        // Converts days to milliseconds, for example 3 days gives 86,400,000 × 3 = 259,200,000.
        return 86400000u * GameManager.CoreData.days_between_combat_reminders;
    }

    private bool CheckForCombatReminder()
    {
        string timeStamp = PlayerPrefs.GetString("last_combat_time_stamp");
        long lastCombatTime = 0;

        // PlayerPrefs returns an empty string for a missing key, so no reminder ever appears on
        // the first run.
        if(timeStamp == string.Empty)
        {
            //First time in, set the stamp.
            PlayerPrefs.SetString("last_combat_time_stamp", SyncClock.Current.ToString());
            return false;
        }

        lastCombatTime = System.Convert.ToInt64(timeStamp);
        long difference = SyncClock.Current - lastCombatTime;
        // With a 1-day wait and a stamp of 1,000,000,000, the reminder is due once
        // SyncClock.Current reaches 1,086,400,000.
        if (difference >= GetCombatReminderWaitTimeMS())
        {
            m_shouldSaveCombatTime = true;
            return true;
        } 

        return false;
    }
}
