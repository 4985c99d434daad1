/*
 * Runs the raid menu. It switches between a raid list view and a campaign view, and sends a chosen
 * raid to whichever view is current. Enabling the component turns off multi-touch, shows the list
 * view, subscribes to both views' events and hides the raid badge; disabling it undoes the touch,
 * subscription and badge changes. A pick first passes the tutorial checks and, for PvP, the
 * tournament status check, and only then reaches ToBattle. SetState also consumes a raid state
 * remembered by BuildUIController, so reopening the menu can land straight in the campaign view.
 */
using UnityEngine;

public class RaidSelectScreen : MonoBehaviour
{
    public enum RaidSelectState
    {
        RAID_SELECT,
        CAMPAIGN_SELECT
    }

    /// <summary>
    /// When true, the next OnShowSelect leaves the shown view as it is and resets the flag, so the
    /// skip lasts for one call only.
    /// </summary>
    public static bool s_skipRaidSelect = false;

    public RaidSelectView SelectView;
    public CampaignView CampaignView;

    public GameObject BackButton;

    public int HeaderFooterHeight;
    public int NormalLayoutScreenHeight;
    public int NormalLayoutScreenWidth;

    /// <summary>
    /// Chooses both the visible view and the view that ToBattle hands the chosen raid to.
    /// </summary>
    private RaidSelectState m_state;

    // Use this for initialization
    void OnEnable ()
    {
        UICamera.mainCamera.GetComponent<UICamera>().allowMultiTouch = false;
        OnShowSelect();
        RegisterForEvents( true );

        // hide badge
        BadgeController.DisableBadge("raid_button");
        BadgeController.AddToDisableCache("exclusive_raid");

        MonoSingleton<TutorialController>.Instance.StartDailyAttackBonusHintSequence();
    }

    void OnDisable()
    {
        // The main camera can already be gone when the component is torn down, so the touch reset
        // checks for it.
        if (UICamera.mainCamera != null)
        {
            UICamera.mainCamera.GetComponent<UICamera>().allowMultiTouch = true;
        }

        RegisterForEvents(false);

        // restore the global badge state that was in place before we disabled it
        BadgeController.ClearDisableCache();
    }

    void OnBack()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }

    void OnClose()
    {
        BuildUIController.CloseRaidClicked();
    }

    public void OnShowSelect()
    {
        if (!s_skipRaidSelect)
        {
            SetState( RaidSelectState.RAID_SELECT );
        }
        else
        {
            s_skipRaidSelect = false;
        }
    }

    public void OnShowCampaign()
    {
        // Pushes OnShowSelect so the back key returns from the campaign view to the raid list.
        BackKeyController.PushNavigationCallback(OnShowSelect, BackKeyController.BackKeyCallbackKey.NONE);
        SetState( RaidSelectState.CAMPAIGN_SELECT );
    }

    void OnRaidSelected(SelectedRaid data)
    {
        // Wrapping the launch lets it run at once or be handed to the tournament check as a
        // callback.
        System.Action start = delegate
        {
            ToBattle(data);
        };

        // In the main tutorial, picking an exclusive raid before the defense tutorial is done
        // launches the progression's RAID_DEFEND raid instead. If the progression has no such
        // raid, the pick goes on as normal.
        if ((DkUtil.InMainTutorial && data.m_mode == SelectedRaid.RaidMode.EXCLUSIVE_RAID) &&
            !GameManager.CurrentPlayer.completed_tutorial_defense_raid)
        {
            PVERaid tutorial_raid = TutorialController.GetTutorialRaidProgression().raid_progression.Find(p => p.type == RaidType.RAID_DEFEND);
            if (tutorial_raid != null)
            {
                TutorialController.StartTutorialRaid(tutorial_raid.raid_name, tutorial_raid.type, false);
                return;
            }
        }

        // The same redirect applies to PvP: the RAID_ATTACK tutorial raid replaces it until the
        // attack tutorial is completed.
        if ((DkUtil.InMainTutorial && data.m_mode == SelectedRaid.RaidMode.PVP_RAID) &&
            !GameManager.CurrentPlayer.completed_tutorial_attack_raid)
        {
            PVERaid tutorial_raid = TutorialController.GetTutorialRaidProgression().raid_progression.Find(p => p.type == RaidType.RAID_ATTACK);
            if (tutorial_raid != null)
            {
                TutorialController.StartTutorialRaid(tutorial_raid.raid_name, tutorial_raid.type, false);
                return;
            }
        }

        if (data.m_mode == SelectedRaid.RaidMode.PVP_RAID)
        {
            DkUtil.CheckNotifyTournamentStatus(start);
        }
        else
        {
            start();
        }
    }

    void SetState(RaidSelectState state)
    {
        // A remembered LastRaidState is used once and reset here. If m_state still holds
        // CAMPAIGN_SELECT, the requested state is ignored: a close-raid callback goes on the back
        // stack and OnShowCampaign calls SetState again, which now runs because LastRaidState is
        // NONE. For example, reopening with RAID_SELECT still shows the campaign view.
        if (BuildUIController.LastRaidState != BuildUIController.RaidState.NONE)
        {
            BuildUIController.LastRaidState = BuildUIController.RaidState.NONE;

            if (m_state == RaidSelectState.CAMPAIGN_SELECT)
            {
                BuildUIController.NoNeedToPushCloseRaidWindowCallback = true;
                BackKeyController.PushNavigationCallback(BuildUIController.CloseRaidClicked, BackKeyController.BackKeyCallbackKey.NONE);

                OnShowCampaign();
                return;
            }
        }

        m_state = state;

        switch( m_state )
        {
            case RaidSelectState.RAID_SELECT:
                CampaignView.Hide();
                SelectView.Show();
                BackButton.SetActive(false);
                break;
            case RaidSelectState.CAMPAIGN_SELECT:
                SelectView.Hide();
                CampaignView.Show();
                BackButton.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Called with true from OnEnable and false from OnDisable, so handlers are added and removed
    /// in pairs and don't pile up over repeated enables.
    /// </summary>
    void RegisterForEvents( bool register )
    {
        if ( register )
        {
            SelectView.OnRaidSelected += OnRaidSelected;
            SelectView.OnCampaignSelected += OnShowCampaign;
            CampaignView.OnRaidSelected += OnRaidSelected;
        }
        else
        {
            SelectView.OnRaidSelected -= OnRaidSelected;
            SelectView.OnCampaignSelected -= OnShowCampaign;
            CampaignView.OnRaidSelected -= OnRaidSelected;
        }
    }

    void ToBattle(SelectedRaid data)
    {
        switch( m_state )
        {
            case RaidSelectState.RAID_SELECT:
                SelectView.StartRaid( data );
                break;
            case RaidSelectState.CAMPAIGN_SELECT:
                CampaignView.StartRaid( data );
                break;
        }
    }
}
