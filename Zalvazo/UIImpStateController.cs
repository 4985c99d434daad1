/*
 * Turns an imp's current Job into a state of the imp window and keeps the window, the 3D model and
 * a delayed purchase button in step with it. UpdateJob swaps the stored job through SetJob, which
 * moves the end and timer subscriptions to the new job. Timer ticks then push progress and rush
 * cost into the UI. SetImpState toggles the widgets for each ImpState. The purchase button's
 * callbacks use the current state to decide whether to buy a new imp or rush the running job.
 */
using UnityEngine;

public class UIImpStateController: MonoBehaviour
{
    // Internal state
    public enum ImpState
    {
        None,    // Display the '?' info sign

        Buy,     // Display buy imp button
        Digging, // Display digging button and progress bar
        Building, // Display building button and progress bar
        Idle,    // Display nothing
        Bolstering // Display a bolstering action
    }

    /// <summary>
    /// UpdateJob calls into this model without checking for null, so it must be assigned before the
    /// first UpdateJob.
    /// </summary>
    public UIImpController Imp3DModel { get; set; }
    
	// UI elements
    public UILabel      StateTextLabel;
    public UIImage      BuildIcon;
    public UISprite     DigIcon;
    public GameObject   ButtonAndStateDisplay;
    public GameObject   ImpSilhouette;
    public DelayedPurchaseButton PurchaseButton;

    public UISlider     JobProgressBar;
    public UILabel      JobProgressTimeText;
    public UILabel      MaxSlapDurationLabel;
    public UISprite     BoostIcon;

    public GameObject   JobTimer;
    public GameObject   SpecialOffer;
    public GameObject   ReassignButton;

    /// <summary>
    /// The job whose end and timer events this component is currently subscribed to.
    /// </summary>
    Job m_job;

    /// <summary>
    /// Starts as None, the first enum value, so a first SetImpState(None) is skipped unless forced.
    /// </summary>
    ImpState m_state;

    /// <summary>
    /// These handlers are never removed, so they stay attached for the component's whole lifetime.
    /// </summary>
    void Start()
    {
        // Would like to do this in OnEnable, but Unity gets stroppy
        PurchaseButton.OnExecutePurchaseDelegate += OnPurchase;
        PurchaseButton.OnClickedCancelDelegate += OnCancel;
        PurchaseButton.OnStartDelayPurchaseDelegate += OnStartPurchase;
    }

    void OnEnable()
    {
        // Re-subscribes to the job kept from before the disable and pushes its timer values into
        // the UI straight away.
        RegisterForJobEvents(true);
    }

    void OnDisable()
    {
        if (Imp3DModel)
        {
            Imp3DModel.SetCreatureState(CreatureState.Idle);
        }
        // The job stays stored and only its events are dropped, so enabling the component again
        // restores the subscriptions.
        SetImpState(ImpState.Idle);
        RegisterForJobEvents(false);
    }

    public void UpdateJob(Job job, bool forceUpdate=false)
    {
        // Runs first so the subscriptions already point at the new job before anything else reads
        // m_job.
        bool jobChanged = SetJob(job);

        if (m_job != null && m_job.Valid && m_job.Timer != null)
        {
            // The timer is ticked on every call, even when the job is unchanged and the method
            // returns early below.
            m_job.Timer.Update();
        }

        // forceUpdate rebuilds the UI for the same job, for example after a state change made
        // elsewhere.
        if (!jobChanged && !forceUpdate)
        {
            return;
        }

        if (m_job != null)
        {
            Imp3DModel.SetCreatureState(job.CreatureState);

            // Creature states other than these three leave the window state as it was.
            switch (m_job.CreatureState)
            {
                case CreatureState.Dig:
                    SetImpState(ImpState.Digging);
                    break;

                case CreatureState.Build:
                    // A job in the Build state is expected to be a BuildJob, and a job in the
                    // Bolster state a BolsterJob.
                    BuildJob buildJob = m_job as BuildJob;
                    SetBuildIcon(buildJob.Building);
                    SetImpState(ImpState.Building);
                    break;

                case CreatureState.Bolster:
                    BolsterJob bolsterJob = m_job as BolsterJob;
                    SetBuildIcon(bolsterJob.Building);
                    SetImpState(ImpState.Bolstering);
                    break;
            }
        }
        else
        {
            Imp3DModel.SetCreatureState(CreatureState.Idle);
            SetImpState(ImpState.Idle);
        }
    }

    public void SetImpState(ImpState state, bool forced=false)
    {
        // Forced calls reapply the widgets even when the state is the same, as OnPurchase does
        // after a rush that did not finish the job.
        if (m_state == state && !forced)
        {
            return; // ignore
        }

        m_state = state;

        // Set the GUI elements appropriately to the new state
        switch(m_state)
        {
            case ImpState.Digging:
                StateTextLabel.text             = StringTables.Ui["IMP_WINDOW_DIGGING"];
                ButtonAndStateDisplay.SetActive(true);
                ImpSilhouette.SetActive(false);
                BuildIcon.gameObject.SetActive(false);
                DigIcon.gameObject.SetActive(true);
                JobTimer.SetActive(true);
                SpecialOffer.SetActive(false);
                PurchaseButton.ShowButton();
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(false);
                }
                break;

            case ImpState.Building:
                StateTextLabel.text             = StringTables.Ui["IMP_WINDOW_BUILDING"];
                ButtonAndStateDisplay.SetActive(true);
                ImpSilhouette.SetActive(false);
                BuildIcon.gameObject.SetActive(true);
                DigIcon.gameObject.SetActive(false);
                JobTimer.SetActive(true);
                SpecialOffer.SetActive(false);
                PurchaseButton.ShowButton();
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(false);
                }
                break;

            // Idle and None do not touch the icons, the job timer or the purchase button, so these
            // keep whatever the previous state set.
            case ImpState.Idle:
                StateTextLabel.text             = string.Empty;
                ButtonAndStateDisplay.SetActive(false);
                ImpSilhouette.SetActive(false);
                SpecialOffer.SetActive(false);
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(false);
                }
                break;

            case ImpState.Buy:
                StateTextLabel.text             = StringTables.Ui["IMP_WINDOW_SUMMON"];
                // The price of summoning depends on how many imps the current player already owns.
                PurchaseButton.SetCost((int)GameManager.CoreData.GetImpGemCost(GameManager.CurrentPlayer.num_imps));
                PurchaseButton.ShowButton();
                ButtonAndStateDisplay.SetActive(true);
                ImpSilhouette.SetActive(true);
                BuildIcon.gameObject.SetActive(false);
                DigIcon.gameObject.SetActive(false);
                SpecialOffer.SetActive(true);
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(false);
                }
                break;

            case ImpState.None:
                StateTextLabel.text             = string.Empty;
                ButtonAndStateDisplay.SetActive(false);
                ImpSilhouette.SetActive(true);           // Show silhouette of buying the next imp
                SpecialOffer.SetActive(false);
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(false);
                }
                break;

            // Unlike digging and building, bolstering has no timer and no purchase button, and
            // offers reassignment instead.
            case ImpState.Bolstering:
                StateTextLabel.text             = StringTables.Ui["IMP_WINDOW_BOLSTERING"];
                ButtonAndStateDisplay.SetActive(true);
                ImpSilhouette.SetActive(false);
                BuildIcon.gameObject.SetActive(true);
                DigIcon.gameObject.SetActive(false);
                JobTimer.SetActive(false);
                SpecialOffer.SetActive(false);
                PurchaseButton.HideButton();
                if (null != ReassignButton)
                {
                    ReassignButton.SetActive(true);
                }
                break;
        }
    }

	/// <summary>
	/// Receives every TimerUpdated event and is also called directly on registration, so the bar
	/// and rush price are filled in before the first tick.
	/// </summary>
	void UpdateTimer(Timer timer)
	{
        UpdateProgressBar(timer.TimeLeft, timer.MaxTime);
        PurchaseButton.SetCost((int)timer.RushCost);
	}

    void UpdateProgressBar(float seconds, float maxSeconds)
    {        
        // The bar shows the time left as a share of the total: 30 s left of 120 s gives 0.25. The
        // floor of 0.01 keeps the bar from showing empty at 0 s.
        JobProgressBar.sliderValue   = Mathf.Max(0.01f, seconds / maxSeconds);
        JobProgressTimeText.text     = DkUtil.FormatTimerTextS(seconds, true);
    }

    void PurchaseImp()
    {
        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.PurchaseImp();
        }
    }
    void SetBuildIcon(Building building)
    {
        if (building != null)
        {
            string iconName = DkUtil.GetBuildingSpriteName(building.Type);
            // Only a new icon name is loaded and refitted into 80x80, so repeated updates for the
            // same building cost nothing. A null building leaves the old icon in place.
            if (BuildIcon.ImageName != iconName)
            {
                BuildIcon.ImageName = iconName;
                DkUtil.FitKeepingRatio(BuildIcon.transform, new Vector2(80f, 80f), true);
            }
        }
    }

    bool SetJob(Job job)
    {
        // The job is compared by reference, so the same job object counts as unchanged.
        if (job == m_job)
        {
            return false;
        }

        // Unsubscribes from the old job before replacing it. A null job drops the old
        // subscriptions and adds none.
        RegisterForJobEvents(false);

        m_job = job;

        RegisterForJobEvents(true);

        return true;
    }

    void RegisterForJobEvents(bool register)
    {
        if (m_job == null) 
        {
            return;
        }

        if (register)
        {
            m_job.OnJobEndDelegate += OnJobEnd;
            if (m_job.Timer != null)
            {
                m_job.Timer.TimerUpdated += UpdateTimer;
                // Pushes the current timer values at once instead of waiting for the next tick.
                UpdateTimer(m_job.Timer);
            }
        }
        else
        {
            m_job.OnJobEndDelegate -= OnJobEnd;
            if (m_job.Timer != null)
            {
                m_job.Timer.TimerUpdated -= UpdateTimer;
            }
        }
    }

    void OnJobEnd()
    {
        // When the job ends, any delayed purchase still in progress is cancelled.
        PurchaseButton.TryCancel();
    }

    void Accelerate()
    {
        if (null != m_job && m_job.Valid)
        {
            m_job.Accelerate();
        }
    }

    #region PurchaseButton delegate functions

    /// <summary>
    /// Cancelling restores the timer only for digging and building, the states in which
    /// OnStartPurchase hid it.
    /// </summary>
    void OnCancel()
    {
        // Purchase has been cancelled, show the timer again
        switch (m_state)
        {
            case ImpState.Digging:
            case ImpState.Building:
                JobTimer.SetActive(true);
                break;
        }
    }

	void OnStartPurchase()
    {
        // Show the left time instead of an estimated time left
        switch (m_state)
        {
            case ImpState.Digging:
            case ImpState.Building:
                JobTimer.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// In Buy state the purchase summons a new imp. For digging and building it rushes the current
    /// job. Other states do nothing.
    /// </summary>
    void OnPurchase()
    {
        switch (m_state)
        {
            case ImpState.Buy:
                PurchaseImp();
                break;

            case ImpState.Building:
            case ImpState.Digging:
                Accelerate();

                // Refresh the state if it wasn't completed on Accelerate
                if (m_job != null && !m_job.Rushed)
                {
                    SetImpState(m_state, forced:true);
                }
                break;
        }
    }

    void OnReassign()
    {
        // This only acts when the current job is a BolsterJob, and opens the bolster choice for
        // its building.
        BolsterJob bolsterJob = (m_job as BolsterJob);
        if (bolsterJob != null)
        {
            BuildUIController.OpenBolsterClicked(bolsterJob.Building);
        }
    }

    #endregion
}
