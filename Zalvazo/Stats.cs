using UnityEngine;
using System.Collections.Generic;

public class Stats
{
	/// <summary>
	/// A bit array of status flags. Set by status effects when they initialize.
	/// </summary>
	public StatusFlags StatusFlags;

	/// <summary>
	/// The flat bonus to damage modifier for specific damage types.
	/// </summary>
	public readonly Dictionary<DamageType, float> DamageModifiers;

	/// <summary>
	/// Template stats; current values are rebuilt from it and then each status effect is applied on
	/// top.
	/// </summary>
	private Stats m_baseStats;
	public Stats BaseStats
	{
		get { return m_baseStats; }
		set
		{
			// Setting the same instance again does nothing, so current values are not reset to
			// full.
			if (m_baseStats != value)
			{
				m_baseStats = value;
				// Passing false resets values outright, e.g. hit points return to the maximum.
				ApplyBaseStats(value, false);
				m_statsDirty = true;
			}
		}
	}

	/// <summary>
	/// Holds at most one Status per flag; repeated applications stack as counters on that entry.
	/// </summary>
	private readonly List<Status> m_statusEffects = new List<Status>();

	private bool m_statsDirty;
	private bool m_statusFlagsDirty;

	public Stats()
	{
		StatusFlags = new StatusFlags();
		DamageModifiers = new Dictionary<DamageType, float>();

		m_statsDirty = false;
		m_statusFlagsDirty = false;
	}

	/// <summary>
	/// This event gets fired everytime a status flag havs changed.
	/// </summary>
	public System.Action<StatusFlag, bool> StatusFlagChanged;

	/// <summary>
	/// Populates this object with values from baseStats.
	/// This is called whenever the base stats change for this `Stats` object.
	/// </summary>
	/// <param name="baseStats">The base stats to load from.</param>
	/// <param name="retainValues">
	/// Denotes whether the current stats values should be retained instead of overwritten.
	/// </param>
	protected virtual void ApplyBaseStats(Stats baseStats, bool retainValues) { }

	/// <summary>
	/// Adds another status effect to the current set of effects.
	/// </summary>
	/// <param name="flag">A flag denoting a specific status effect.</param>
	/// <param name="duration">The length of the status effect in milliseconds.</param>
	public void AddStatusEffect(IStatusObject target, StatusFlag flag, int duration)
	{
		Status statusEffect = null;

		// The flag bit doubles as the test for whether an effect of this type is already in the
		// list.
		if (StatusFlags[flag])
		{
			// The effect is taken out of the list and pushed back below, which moves it to the
			// front.
			statusEffect = PopStatusEffect(flag);

			// Counters will only increment up to the max counters value.
			if(statusEffect.Counters < statusEffect.MaxCounters)
			{
				statusEffect.Counters++;
				m_statsDirty = true;
			}
			if(statusEffect.AddDuration)
			{
				statusEffect.TimeLeft += duration;
			}
			else if(statusEffect.Reapply)
			{
				statusEffect.TimeLeft = duration;
				// Clearing the bit while the effect is still in the list makes the rebuild below
				// report the flag as changed, even though it ends up set again.
				StatusFlags[flag] = false;
				m_statusFlagsDirty = true;
			}
			else
			{
				// With neither stacking rule set, a shorter reapplication never cuts the remaining
				// time.
				statusEffect.TimeLeft = Mathf.Max(statusEffect.TimeLeft, duration);
			}
		}
		else
		{
			GenerateStatusEffect(flag, out statusEffect);
			statusEffect.Target = target;
			statusEffect.Counters = 1;
			statusEffect.Duration = duration;
			statusEffect.TimeLeft = duration;

			GameManager.TurnManager.Add(statusEffect);
			m_statusFlagsDirty = true;
			m_statsDirty = true;
		}

		PushStatusEffect(statusEffect);
		// Recomputes stats once, after every change to the list has been made.
		ClearDirtyFlags();
	}

	/// <summary>
	/// Removes a status effect from the current set of effects.
	/// </summary>
	/// <param name="flag">A flag denoting a specific status effect type.</param>
	/// <param name="count">The amount to remove. Once a counter reaches zero the effect is removed.</param>
	/// <returns>Returns true if the effect is successfully removed.</returns>
	public bool RemoveStatusEffect(StatusFlag flag, int count)
	{
		if (!StatusFlags[flag])
			return false;

		Status statusEffect = PopStatusEffect(flag);
		if (statusEffect != null)
		{
			// A count equal to or larger than the stack removes the whole effect, e.g. 3 counters
			// minus 5 removes it.
			if (statusEffect.Counters <= count)
			{
				GameManager.TurnManager.Remove(statusEffect);
				m_statusFlagsDirty = true;
				m_statsDirty = true;
			}
			else
			{
				statusEffect.Counters -= count;
				m_statsDirty = true;
				PushStatusEffect(statusEffect);
			}
		}

		ClearDirtyFlags();
		return statusEffect != null;
	}

	public void RemoveAllStatusEffects()
	{
		for (int i = m_statusEffects.Count - 1; i >= 0; i--)
		{
			GameManager.TurnManager.Remove(m_statusEffects[i]);
			m_statusEffects.RemoveAt(i);
		}

		m_statusFlagsDirty = true;
		m_statsDirty = true;
		ClearDirtyFlags();
	}

	/// <summary>
	/// Updates all status effects and stats during each turn.
	/// Any status effects here should update the StatusFlags property. The main point of this is for
	/// for time based status effects that need to be removed over time.
	/// </summary>
	public virtual void UpdateStatusEffects()
	{
		int i = 0;
		while (i < m_statusEffects.Count)
		{
			// The index only advances when nothing is removed, because RemoveAt shifts the next
			// item into slot i.
			if (m_statusEffects[i].TimeLeft <= 0)
			{
				GameManager.TurnManager.Remove(m_statusEffects[i]);
				m_statusEffects.RemoveAt(i);
				m_statusFlagsDirty = true;
				m_statsDirty = true;
			}
			else
			{
				++i;
			}
		}

		ClearDirtyFlags();
	}

	public void ModifyDamage(ref uint damage, DamageType type)
	{
		float mod;
		if (DamageModifiers.TryGetValue(type, out mod))
		{
			// A modifier on this object takes precedence over the base-stats modifier; the result
			// is rounded, e.g. 7 * 1.5 gives 11 or 10.5 rounded to even.
			damage = (uint)Mathf.RoundToInt(damage * mod);
		}
		else if (BaseStats.DamageModifiers.TryGetValue(type, out mod))
		{
			damage = (uint)Mathf.RoundToInt(damage * mod);
		}
	}

	private Status PopStatusEffect(StatusFlag flag)
	{
		Status result = null;

		foreach (Status status in m_statusEffects)
		{
			if (status.StatusFlag == flag)
			{
				result = status;
				break;
			}
		}

		if (result != null)
		{
			m_statusEffects.Remove(result);
		}

		return result;
	}

	private void PushStatusEffect(Status statusEffect)
	{
		m_statusEffects.Insert(0, statusEffect);
	}

	private void ClearDirtyFlags()
	{
		if(m_statusFlagsDirty)
			ClearStatusDirtyFlag();

		if (m_statsDirty)
			ClearStatsDirtyFlag();
	}

	private void ClearStatsDirtyFlag()
	{
		// Stats are rebuilt from the base with current hit points kept, then every effect
		// reapplies its changes; this ordering stops effects from piling up.
		ApplyBaseStats(BaseStats, true);

		foreach (Status status in m_statusEffects)
		{
			status.ApplyStatus();
		}

		m_statsDirty = false;
	}

	private void ClearStatusDirtyFlag()
	{
		// Make a copy of the flags to be able to check for changes.
		// We must also ensure that we clear any flags, as this method can be called multiple times in a single frame,
		// and if we do not clear the flags between the clears, the ones that get moved over from the last won't get removed.
		var flags = new StatusFlags(this.StatusFlags);
		// Flags are rebuilt from scratch, so only effects that are still present keep their bits.
		this.StatusFlags.Clear();

		foreach (Status status in m_statusEffects)
		{
			this.StatusFlags[status.StatusFlag] = true;
		}

		// XOR with the previous snapshot gives exactly the flags that changed, and each one is
		// reported with its new value.
		foreach(StatusFlag flag in global::StatusFlags.Xor(flags, this.StatusFlags))
		{
			OnStatusFlagChanged(flag, this.StatusFlags[flag]);
		}

		m_statusFlagsDirty = false;
	}

	private static void GenerateStatusEffect(StatusFlag flag, out Status result)
	{
		// One template per flag is cached; every caller receives its own clone, so the template
		// stays unchanged.
		Status generated = s_cachedStatusEffects[(int)flag];
		if (generated == null)
		{
			generated = new Status(flag);

			StatusData baseData = GameManager.CoreData.GetStatusData(generated.Type);
			if (baseData != null)
			{
				generated.AddDuration = baseData.add_duration;
				generated.MaxCounters = baseData.max_counters;
				generated.Reapply = baseData.reapply;

				foreach (BehaviorBase baseBehavior in (baseData).behaviors)
				{
					generated.Behaviors.Add(baseBehavior.Clone());
				}
			}

			s_cachedStatusEffects[(int)flag] = generated;
		}

		result = generated.Clone();
	}

	private void OnStatusFlagChanged(StatusFlag flag, bool flagValue)
	{
		if (StatusFlagChanged != null)
			StatusFlagChanged(flag, flagValue);
	}

	/// <summary>
	/// The size must match the bit count in StatusFlags and cover every StatusFlag value used as an
	/// index.
	/// </summary>
	private static readonly Status[] s_cachedStatusEffects = new Status[11];
}
