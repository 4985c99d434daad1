/*
 * Tracks the countdown of a dig or build job against the shared sync clock and drives an on-screen
 * timer widget. AddToGameObject picks a prefab by job type, instantiates it and hands a new Timer
 * to the prefab's TimerController. Update, called repeatedly, raises TimerUpdated whenever the
 * remaining time changes. It raises TimerFinished and then TimerShutdown once time runs out or
 * Shutdown has been called. Remaining time is reduced by acceleration taken from the job's
 * accelerated data.
 */
using UnityEngine;
using System;

public class Timer
{
	public Action<Timer> TimerUpdated;
	public Action TimerFinished;
	public Action TimerShutdown;

	private long m_startTime;
	private long m_endTime;
	private float m_lastUpdateTime;

	private bool m_shutdown = false;

	private Job m_job;

	/// <summary>
	/// Static, so a single setting governs every Timer at once.
	/// </summary>
	private static bool s_showPredictedTime = false;

	//-------------------------------------------------------------------------
	public Timer(uint durationMS, long remainingMS, Job job)
	{
		// Back-dates the start by the elapsed part so that m_endTime always lands at Current +
		// remainingMS. Example: duration 60000, remaining 45000 and Current 1000000 give start
		// 985000 and end 1045000.
		m_startTime = SyncClock.Current - (durationMS - remainingMS);
		m_endTime = m_startTime + durationMS;

		m_job = job;
	}
	
	//-------------------------------------------------------------------------
	public static Timer AddToGameObject( GameObject gameObject, Job job, uint durationMS, long remainingMS, Action onAccelerate, Func<bool> updateVisiblity = null )
	{
		if ( gameObject.GetComponent<TimerController>() )
		{
		}

		UnityEngine.Object o;

		// Only dig and build jobs get a widget; any other job type returns null before anything is
		// created.
		if (job is DigJob)
		{
			o = Resources.Load("UI/Timers/NewDigTimer");
		}
		else if (job is BuildJob)
		{
			o = Resources.Load("UI/Timers/BuildTimer");
		}
		else
		{
			return null;
		}

		if ( o == null )
		{
			return null;
		}
		
		GameObject timerObject = GameObject.Instantiate(o) as GameObject;
		PanelManager.AddToPanel(timerObject,	PanelManager.Panel.Timer);
		
		Timer timer = new Timer( durationMS, remainingMS, job );

		TimerController controller = timerObject.GetComponent<TimerController>();
		
		controller.SetTimer(timer);
		controller.TimerRushed	+= onAccelerate;
		controller.FloatingController.AttachedObject	= gameObject;
		controller.FloatingController.Update();
		controller.UpdateVisibility = updateVisiblity;
		timerObject.SetActive(true);

        return timer;
	}
	
	public uint RushCost { get { return m_job.RushGems(); } }
	
	// depending on whether ShowPredicted is true, this will use the predicted time or the actual 
	// elapsed accelerations as the time left on the timer
	public float TimeLeft
	{
		get
		{ 
			return CalculateTimeLeft();
		}
	}
	
	public float MaxTime
	{
		get { return ((float)(m_endTime - m_startTime) / 1000f); }
	}

	public float NormalizedTimeLeft
	{
		get
		{
			// Returns 0 for a zero-length job instead of dividing by zero. Example: 45 s left of
			// 60 gives 0.75.
			return MaxTime == 0 ? 0 : (TimeLeft / MaxTime);
		}
	}
	
	public Job Job { get {  return m_job; } }

	// if this is true, the timers will show the remaining time relative to the predicted time vs the realtime
	// that it has dropped on spawn
	public bool ShowPredictedTime { get { return s_showPredictedTime; } }

	//-------------------------------------------------------------------------
	public void Update()
	{
		float timeLeft = CalculateTimeLeft();

		// Uses an exact float compare, so the event fires only when the computed time differs from
		// the last value. Because m_lastUpdateTime starts at 0, the first call with time remaining
		// always fires it.
		if(m_lastUpdateTime != timeLeft)
		{
			OnTimerUpdated();
			
			m_lastUpdateTime = timeLeft;
		}
		
		// A Shutdown call made elsewhere is picked up here on the next Update, which then also
		// raises TimerFinished.
		if(m_shutdown || timeLeft <= 0)
		{
			OnTimerFinished();
			Shutdown();
		}
	}
	
	//-------------------------------------------------------------------------
	public void Shutdown()
	{
		// The flag makes TimerShutdown fire at most once, however often Shutdown is called.
		if(!m_shutdown)
		{
			m_shutdown = true;
			
			OnTimerShutdown();
		}
	}
	
	//-------------------------------------------------------------------------
	private void OnTimerUpdated()
	{
		if(TimerUpdated != null)
			TimerUpdated(this);
	}
	
	//-------------------------------------------------------------------------
	private void OnTimerFinished()
	{
		if(TimerFinished != null)
			TimerFinished();
	}
	
	//-------------------------------------------------------------------------
	private void OnTimerShutdown()
	{
		if(TimerShutdown != null)
			TimerShutdown();
	}
	
	// gets the time left in seconds, less the elapsed acceleration powerups
	private float CalculateTimeLeft()
	{
		// With no acceleration, or once the end has passed, this is plain clock time and goes
		// negative after the end, which Update treats as finished.
		if( m_job.AcceleratedData == null || SyncClock.Current >= m_endTime )
			return (m_endTime - SyncClock.Current) / 1000f;

		// Always positive at this point because Current is before m_endTime, so the cast to uint
		// keeps the value.
		uint timeLeft = (uint)(m_endTime - SyncClock.Current);

		if(ShowPredictedTime)
		{
			// this shows the estimated remaining time on the timers assuming that the predicted powerups are spent at
			// times estimated by the server
			uint jobDuration = (uint)(m_endTime - m_startTime);
			
			// 1. take the powerup time away from the jobDuration so that jobDurationWithoutPowerups = jobDuration - powerups
			jobDuration -= m_job.AcceleratedData.AcceleratedMS;
			// 2. take the powerups time away from the remaining time
			timeLeft -= m_job.AcceleratedData.AcceleratedMS;
			// 3. take off the predicted time
			timeLeft -= JobManager.GetPredictedAccelerationMS(m_startTime, jobDuration);
		}
		else
		{
			uint usedPowerUps = m_job.AcceleratedData.AcceleratedMS + JobManager.GetCurrentAccelerationMS(m_startTime);
			
			// show the rough time, but don't allow it to show "negative" time, just clamp at 0
			timeLeft -= (timeLeft > usedPowerUps) ? usedPowerUps : timeLeft;
		}

		return (float)timeLeft / 1000f;
	}
}
