/*
 * Base for behaviors that apply a status to its target, where ApplyToTarget does nothing by
 * default, plus helpers that rescale a value from one maximum to another.
 */
using UnityEngine;

public class StatusBehavior : BehaviorBase
{
	public StatusBehavior() : base() { }

	public StatusBehavior(StatusBehavior other) : base(other) { }

	public virtual void ApplyToTarget(Status owner, IStatusObject target) { }

	protected static float GetNormalizedValue(int value, int max)
	{
		if (max == 0) { return 0f; }

		return (float)value / max;
	}

	protected static int GetScaledValue(int value, int oldMax, int newMax)
	{
		float normalized = GetNormalizedValue(value, oldMax);
		// For example, 500 of 1000 rescaled onto 3000 gives 1500. An oldMax of 0 gives 0, and the
		// result is clamped to [0, newMax].
		return Mathf.Clamp(Mathf.RoundToInt(normalized * newMax), 0, newMax);
	}
}
