/*
 * A timed status effect on a target, driven by the turn system through its update calls. In each
 * phase, the behaviors run in list order and stop at the first one that returns Halt; an elapsed
 * effect skips every phase. Only CombatUpdate and ReplayUpdate count TimeLeft down. Clone copies
 * the configuration and deep-copies behaviors, so instances share no behavior objects.
 */
using System.Collections.Generic;

public class Status : ITurnObject
{
	private StatusFlag m_flag;
	private string m_type;
	private IStatusObject m_target;
	private bool m_elapsed;

	private int m_duration;
	private int m_timeLeft;
	private int m_counters;

	private bool m_addDuration;
	private bool m_reapply;

	/// <summary>
	/// The default of 1 means a status without data cannot stack beyond one counter.
	/// </summary>
	private int m_maxCounters = 1;

	public Status(StatusFlag flag)
	{
		m_flag = flag;
		m_elapsed = false;
		// The enum name is lowercased and its "status_" prefix removed, so a name "STATUS_ABC"
		// gives "abc".
		m_type = System.Enum.GetName(typeof(StatusFlag), flag).ToLower().Replace("status_", string.Empty);
	}

	public string Type { get { return m_type; } }

	public int Duration
	{
		get { return m_duration; }
		set { m_duration = value; }
	}

	public int TimeLeft
	{
		get { return m_timeLeft; }
		set
		{
			m_timeLeft = value;
			// Setting zero or less marks the effect elapsed at once; setting a positive value
			// makes it active again.
			m_elapsed = m_timeLeft <= 0;
		}
	}

	public StatusFlag StatusFlag { get { return m_flag; } }

	public IStatusObject Target
	{
		get { return m_target; }
		set { m_target = value; }
	}

	private readonly List<BehaviorBase> m_behaviors = new List<BehaviorBase>();
	public List<BehaviorBase> Behaviors { get { return m_behaviors; } }

	public int Counters
	{
		get { return m_counters; }
		set { m_counters = value; }
	}
	public int MaxCounters
	{
		get { return m_maxCounters; }
		set { m_maxCounters = value; }
	}

	public bool AddDuration
	{
		get { return m_addDuration; }
		set { m_addDuration = value; }
	}
	public bool Reapply
	{
		get { return m_reapply; }
		set { m_reapply = value; }
	}

	public bool Elapsed { get { return m_elapsed; } }

	public Status Clone()
	{
		Status clone = new Status(this.StatusFlag);
		// The clone starts with full time taken from Duration, not from this.TimeLeft. Target and
		// Counters are not copied and stay null and 0.
		clone.Duration = clone.TimeLeft = this.Duration;
		clone.MaxCounters = this.MaxCounters;
		clone.AddDuration = this.AddDuration;
		clone.Reapply = this.Reapply;
		
		this.Behaviors.ForEach(b => clone.Behaviors.Add(b.Clone()));

		return clone;
	}

	public void ApplyStatus()
	{
		foreach (BehaviorBase behavior in m_behaviors)
		{
			StatusBehavior statusBehavior = behavior as StatusBehavior;
			if (statusBehavior != null)
			{
				// Only StatusBehavior instances act here; other behaviors are ignored when
				// applying.
				statusBehavior.ApplyToTarget(this, m_target);
			}
		}
	}

	public void UpkeepUpdate(int turnDeltaMS)
	{
		if (m_elapsed)
			return;

		foreach (BehaviorBase behavior in m_behaviors)
		{
			BehaviorBase.UpdateResult result = behavior.UpkeepUpdate(this, turnDeltaMS);
			if (result == BehaviorBase.UpdateResult.Halt)
				break;
		}
	}

	public void MovementUpdate(int turnDeltaMS)
	{
		if (m_elapsed)
			return;

		foreach (BehaviorBase behavior in m_behaviors)
		{
			BehaviorBase.UpdateResult result = behavior.MovementUpdate(this, turnDeltaMS);
			if (result == BehaviorBase.UpdateResult.Halt)
				break;
		}
	}

	public void CombatUpdate(int turnDeltaMS)
	{
		if (m_elapsed)
			return;

		foreach (BehaviorBase behavior in m_behaviors)
		{
			BehaviorBase.UpdateResult result = behavior.CombatUpdate(this, turnDeltaMS);
			if (result == BehaviorBase.UpdateResult.Halt)
				break;
		}

		// Time is deducted after the behaviors run, so they still act in the final tick. For
		// example, with 300 ms left and a 500 ms step, the behaviors run, then TimeLeft becomes
		// -200 and the effect elapses.
		m_timeLeft -= turnDeltaMS;
		m_elapsed = m_timeLeft <= 0;
	}

	public void ReplayUpdate(int turnDeltaMS)
	{
		if (m_elapsed)
			return;

		// Replay advances only the clock and runs no behaviors.
		m_timeLeft -= turnDeltaMS;
		m_elapsed = m_timeLeft <= 0;
	}
}
