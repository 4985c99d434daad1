/*
 * Base for timed jobs. Start, Cancel and Finish each run a subclass hook and raise per-job events;
 * Start and Finish also raise static events, and Cancel and Finish remove the job from the job
 * manager. Completion is judged from the rush state, an attached timer, or the start time plus the
 * job length. Rushing is allowed only when its gem cost is positive and the player can afford it.
 */
using System;
using dkprotocol;

public abstract class Job
{
	public event Action OnJobStartDelegate;
	public event Action OnJobEndDelegate;
	public event Action OnJobRemovedDelegate;

	public static event Action<Job> OnAnyJobStartedDelegate;
	public static event Action<Job> OnAnyJobFinishedDelegate;

	public virtual int Priority
	{
		get { return 100; }
	}

	public virtual CreatureState CreatureState
	{
		get { return CreatureState.None; }
	}

	public IntVector2 Position { get; set; }

	public IntVector2 Footprint { get; set; }

	public bool PathToLastNode { get; set; }

	public Creature Assigned { get; set; }

	public long TimeStarted { get; set; }

	public uint JobLengthMS { get; set; }

	public bool Valid { get; set; }

	public bool Rushed { get; set; }

	public IAcceleratedData AcceleratedData { get; set; }

	public Timer Timer { get; set; }

	public AdjustableTimer AdjustableTimer { get; set; }

	public void Start()
	{
		// OnStart runs before TimeStarted is stamped, so subclasses see 0 on a first start.
		OnStart();
		if (TimeStarted == 0L)
			TimeStarted = SyncClock.Current;
		if (OnJobStartDelegate != null)
			OnJobStartDelegate();
		if (OnAnyJobStartedDelegate == null)
			return;
		OnAnyJobStartedDelegate(this);
	}

	public void Cancel()
	{
		OnCancel();
		if (OnJobEndDelegate != null)
			OnJobEndDelegate();
		// Cancel raises no static event, unlike Start and Finish.
		GameManager.JobManager.RemoveJob(this);
	}

	public void Finish()
	{
		OnFinish();
		if (OnJobEndDelegate != null)
			OnJobEndDelegate();
		GameManager.JobManager.RemoveJob(this);
		// The static finished event fires only after the job has been removed from the job
		// manager.
		if (OnAnyJobFinishedDelegate == null)
			return;
		OnAnyJobFinishedDelegate(this);
	}

	public void Accelerate()
	{
		uint rushGems = RushGems();
		// Accelerate only sets Rushed and calls the hook; no gems are taken here.
		if (rushGems <= 0U || rushGems > GameManager.CurrentPlayer.gems)
			return;
		Rushed = true;
		OnAccelerate();
	}

	/// <summary>
	/// AcceleratedData takes precedence over an adjustable timer; otherwise the cost comes from the
	/// start time and job length.
	/// </summary>
	public virtual uint RushGems()
	{
		if (AcceleratedData != null)
			return JobManager.RushGemsMS(TimeStarted, JobLengthMS, AcceleratedData.AcceleratedMS);
		if (AdjustableTimer != null)
			return GameManager.CoreData.GetRushGems(AdjustableTimer.TimeRemainingMS);
		return JobManager.RushGemsMS(TimeStarted, JobLengthMS);
	}

	public void Removed()
	{
		Valid = false;
		if (OnJobRemovedDelegate == null)
			return;
		OnJobRemovedDelegate();
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnCancel()
	{
	}

	protected virtual void OnFinish()
	{
	}

	protected virtual void OnAccelerate()
	{
	}

	/// <summary>
	/// Checks in order: rushed, then the plain timer, then the adjustable timer, then whether
	/// TimeStarted + JobLengthMS has passed on SyncClock.
	/// </summary>
	public virtual bool IsComplete()
	{
		if (Rushed)
			return true;
		if (Timer != null)
			return Timer.TimeLeft <= 0f;
		if (AdjustableTimer != null)
			return AdjustableTimer.HasElapsed;
		return TimeStarted + JobLengthMS <= SyncClock.Current;
	}

	public virtual bool IsTimerShown()
	{
		return true;
	}
}
