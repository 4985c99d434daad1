/// <summary>
/// STATUS_NULL is 0, the default value. The rest are numbered in order, and NUM_STATUS_FLAGS counts
/// them. Add new flags before the count, because inserting one shifts every later value.
/// </summary>
public enum StatusFlag
{
	STATUS_NULL = 0,
	STATUS_CHICKEN,
	STATUS_SHOCK,
	STATUS_FIRE,
	STATUS_DISABLE,
	STATUS_POISON,
	STATUS_SLOW,
	STATUS_TAPPING,
	STATUS_EFFICIENCY,
	STATUS_AIR_MINE,
	STATUS_AWAITING_DISABLE,
	NUM_STATUS_FLAGS
}

/// <summary>
/// Delegate used for communication between caster and a respective status
/// manager.
/// </summary>
/// <param name="owner">The object sending the status message</param>
/// <param name="status">The flag of the status being applied</param>
/// <param name="value">The value of which to use</param>
public delegate void StatusFlagChangedHandler(IStatusObject owner, StatusFlag status, bool value);
