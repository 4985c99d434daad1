/*
 * Resource meter for workers. While registered it polls the job manager every half second and
 * shows unassigned over total workers. The shop button is visible only while total workers is
 * below core data's max_imps.
 */
using UnityEngine;
using System;

public class ImpMeter : ResourceMeter
{
    public UISprite ButtonImage;
    /// <summary>
    /// RegisterForUpdates subscribes SetResources here, so a changed assigned count goes through
    /// the base meter.
    /// </summary>
    private Action<uint> WorkerCountChanged;

    protected override void OnEnable()
    {
        // Base OnEnable is not called; the value is shown at once, without animation or
        // interpolation.
        Animate = false;
        Interpolate = false;

        PullResources();
        UpdateLabel();
    }

    protected override void RegisterForUpdates(bool register)
    {
        if (register == true)
        {
            InvokeRepeating("UpdateWorkerCount", 0, 0.5f);
            WorkerCountChanged += SetResources;
        }
        else
        {
            CancelInvoke("UpdateWorkerCount");
            WorkerCountChanged -= SetResources;
        }
    }

    protected override void OnAddResourcesClicked()
    {
		TelemetryManager.LogStoreVisit("ImpIcon", "Minions");

		BuildUIController.OpenImpShopClicked();
    }

    private void UpdateWorkerCount()
    {
        if (GameManager.JobManager == null ||
            GameManager.CoreData == null)
        {
            return;
        }

        MaxResources = (uint)GameManager.JobManager.TotalWorkers;
        uint maxImps = GameManager.CoreData.max_imps;
        ButtonImage.gameObject.SetActive( MaxResources < maxImps );

        var count = (uint)(GameManager.JobManager.CountAssigned);
        // Invoked only when the assigned count differs from the current Resources.
        if (Resources != count && WorkerCountChanged != null)
        {
            WorkerCountChanged.Invoke(count);
        }
    }

    protected override void OnResourcesChanged()
    {
        UpdateLabel();
    }

    protected override void OnMaxResourcesChanged()
    {
        base.OnMaxResourcesChanged();

        OnResourcesChanged();
    }

    protected override bool CanAddResources()
    {
        return true;
    }

    protected override void UpdateLabel()
    {
        UpdateWorkerCount();

        // Example: 5 workers with 3 assigned passes 2 and 5 to IMP_METER_VALUE.
        var countUnassigned = MaxResources - Resources;
        ValueLabel.text = StringTables.Ui["IMP_METER_VALUE", countUnassigned, MaxResources];
    }
}
