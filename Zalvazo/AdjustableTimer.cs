/*
 * Tracks a countdown on SyncClock time whose speed can change mid-run, keeping progress already
 * made when the speed changes. Start records the start time and base duration, AdjustSpeed banks
 * the progress gained at the old speed into acceleration_ms, and the derived properties compute
 * duration, end, remaining time and completion from that state. A start time of 0 marks the timer
 * as inactive, which is what Clear restores.
 */
using UnityEngine;

/// <summary>
/// An adjustable timer for things that supports speed control.
/// </summary>
public class AdjustableTimer
{
	public enum TimerType
	{
        Training,
        Summoning,
        ImmortalRecovery, 
        GuildDonations,
    };

    // ---- Properties --------------------------------------------------------
    public bool IsActive { get { return start_time_ms != 0L; } }
    public long start_time_ms;
    public long duration_ms;
    public long acceleration_ms;
    public int speed_percent;
    public long speed_change_time_ms;

    public long StartTimeMS { get { return start_time_ms; } }
    /// <summary>
    /// Wall-clock length measured from start_time_ms at the current speed: the base duration minus
    /// banked progress, scaled by 100/speed; 60000 ms at 200% gives 30000. A zero speed yields
    /// int.MaxValue.
    /// </summary>
    public long DurationMS
    {
        get
        {
            if (speed_percent > 0)
            {
                return (duration_ms - acceleration_ms) * 100L / speed_percent;
            }
            else
            {
                return int.MaxValue;
            } 
        }
    }
    public long EndTimeMS { get { return start_time_ms + DurationMS; } }
    public long TimeRemainingMS
    {
        get
        {
            return HasElapsed ? 0L : EndTimeMS - SyncClock.Current;
        }
    }
    public bool HasElapsed { get { return SyncClock.Current >= EndTimeMS; } }
    /// <summary>
    /// Ratio of remaining time to DurationMS, clamped to 0..1; 15000 ms left of 60000 gives 0.25.
    /// </summary>
    public float PercentComplete { get { return Mathf.Clamp01((TimeRemainingMS / (float)DurationMS)); } }

    // ---- Methods -----------------------------------------------------------
    public void Start(long duration, int speedPercent)
	{
		start_time_ms = speed_change_time_ms = SyncClock.Current;
		duration_ms = duration;
		acceleration_ms = 0L;
        speed_percent = speedPercent;
	}

    public void AdjustSpeed(int percent)
    {
        // A zero speed or an inactive timer leaves every field unchanged, so a timer started at 0%
        // cannot be sped up here.
        if (speed_percent == 0)
        {
            return;
        }

        if (!IsActive)
        {
            return;
        }

        // Banks the extra progress made at the old speed; 60000 ms started at 200% and switched to
        // 100% after 10000 ms banks 10000, so DurationMS becomes 50000, matching 20000 done plus
        // 40000 left.
        acceleration_ms += ((SyncClock.Current - speed_change_time_ms) * (speed_percent - 100) / 100);
        speed_percent = percent;
        speed_change_time_ms = SyncClock.Current;
    }

	public void Clear()
	{
		start_time_ms = 0L;
		duration_ms = 0L;
		acceleration_ms = 0L;
        speed_percent = 100;
        speed_change_time_ms = 0L;
	}

    public AdjustableTimer Clone()
    {
        return new AdjustableTimer
        {
            start_time_ms = start_time_ms,
            duration_ms = duration_ms,
            acceleration_ms = acceleration_ms,
            speed_percent = speed_percent,
            speed_change_time_ms = speed_change_time_ms
        };
    }
}
