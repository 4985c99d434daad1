/*
 * Spell behaviour that lets the player tap traps to disable them for disable_duration_ms, up to
 * max_targets taps. SpellStarted gives each allowed, visible trap with a triggerable sensor a
 * tapping status and counts it, while other visible disableable traps get an awaiting-disable
 * status. OnTap and DisableTrap spend both counters, UpkeepUpdate ends the spell when taps run
 * out, and TimeElapsed strips both statuses. Tapping an awaiting-disable trap searches later
 * tiers' flavour text to tell the player which tier can disable it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Disable_Trap : SpellBehavior
{
	public uint disable_duration_ms = 1000;
	public int max_targets = 10;
	/// <summary>
	/// Stripped building types this tier may disable. When null, SpellStarted does nothing and the
	/// flavour text is null.
	/// </summary>
	public string[] allowed_targets;

	private SpellsController m_spellsController;

	/// <summary>
	/// Taps left; once zero, UpkeepUpdate sets the spell duration to zero and DisableTrap refuses
	/// further taps.
	/// </summary>
	private int m_targetsRemaining;
	/// <summary>
	/// Flagged tappable traps not yet disabled; when it reaches zero or below, the active spell UI
	/// starts its cancel tween.
	/// </summary>
	private int m_totalDisableable;

	private Spell m_owner;

	public Disable_Trap()
	{
	}

	public Disable_Trap(Disable_Trap other) : base(other)
	{
		disable_duration_ms = other.disable_duration_ms;
		max_targets = other.max_targets;

		if (other.allowed_targets != null)
		{
			allowed_targets = new string[other.allowed_targets.Length];
			// A new array, so the copy does not share its list with other.
			other.allowed_targets.CopyTo(allowed_targets, 0);
		}
	}

	public override int UIUsesStat()
	{
		return max_targets;
	}

	/// <summary>
	/// Builds a header from the text and colour string keys. It then adds one line per allowed
	/// target whose display name is not already in previousTierText, and closes with [-]. Search
	/// mode omits the header and closer, leaving only names, which OnTap matches against. Returns
	/// null when no new name was added.
	/// </summary>
	public override string UIExtraFlavorText(SpellData.FlavorTextUse textUse, string previousTierText)
	{
		if (allowed_targets == null) { return null; }
		string flavorTextKey = "DISABLE_TRAP_FLAVOR_DISABLES_THESE";
		string flavorColorKey = "DISABLE_TRAP_FLAVOR_DISABLES_THESE_COLOR";
		if (textUse == SpellData.FlavorTextUse.NextTier)
		{
			flavorTextKey = "DISABLE_TRAP_FLAVOR_DISABLES_THESE_NEXT";
			flavorColorKey = "DISABLE_TRAP_FLAVOR_DISABLES_THESE_NEXT_COLOR";
		}
		string flavorString = string.Empty;
		if(textUse != SpellData.FlavorTextUse.Search)
		{
			flavorString = StringTables.Spell[flavorTextKey]
				+ StringTables.Spell[flavorColorKey];
		}

		bool foundNewString = false;
		foreach (string targetType in allowed_targets)
		{
			string targetTypeString = DkUtil.GetBuildingDisplayName(targetType);

			if (previousTierText != null && previousTierText.Contains(targetTypeString))
			{
				continue;
			}
			flavorString += targetTypeString + "\n";
			foundNewString = true;
		}
		if (foundNewString == false)
		{
			return null;
		}

		if(textUse != SpellData.FlavorTextUse.Search)
		{
			flavorString += "[-]";
		}

		return flavorString;
	}

	public override void SpellStarted(Spell owner)
	{
		if (allowed_targets == null)
		{
			return;
		}

		m_spellsController = SpellsController.Instance;

		// Counted from scratch each start; HandleTrapReveal and DisableTrap adjust it afterwards.
		m_totalDisableable = 0;
		foreach (Building trap in GameManager.Layout.Buildings)
		{
			if (trap.IsTrap && trap.IsDisableable && !trap.Disabled)
			{
				// Hidden traps not yet revealed get neither status here; HandleTrapReveal can flag
				// them later.
				if (trap.IsHidden && !trap.IsRevealed)
				{
					continue;
				}

				if (TrapTypeAllowed(trap.StrippedType))
				{
					// An allowed trap counts only if some behaviour on it is a Sensor that can
					// trigger now; otherwise it gets no status at all.
					bool hasSensor = false;

					foreach (BehaviorBase behavior in trap.Behaviors)
					{
						Sensor sensor = behavior as Sensor;
						if(sensor != null && sensor.CanTrigger(trap))
						{
							hasSensor = true;
							break;
						}
					}

					if (hasSensor)
					{
						// int.MaxValue keeps the flag until TimeElapsed removes it.
						trap.AddStatusEffect(StatusFlag.STATUS_TAPPING, int.MaxValue);
						m_totalDisableable++;
					}
				}
				else
				{
					trap.AddStatusEffect(StatusFlag.STATUS_AWAITING_DISABLE, int.MaxValue);
				}
			}
		}

		// With nothing tappable, the UI is told at once, but the spell still runs until time or
		// taps end it.
		if (m_totalDisableable == 0)
		{
			// mark spell as nothing-to-do
			MarkNothingLeft();
		}
		
		m_owner				= owner;
		m_targetsRemaining	= max_targets;

		UpdateUsageText(m_targetsRemaining);
	}

	public override void ApplyBoosts(Creature.TeamType team)
	{
		BoostCombat boost = GameManager.CoreData.Boosts.GetActiveCombatBoost(team);
		if (boost == null)
		{
			return;
		}

		if (boost.spell_dur_bonus != 0)
		{
			// Example: 1000 ms with a bonus of 25 becomes 1000 + 250 = 1250 ms.
			disable_duration_ms += (disable_duration_ms * (uint)boost.spell_dur_bonus) / 100;
		}
	}

	public override void HandleTrapReveal(Building trap)
	{
		// Unlike SpellStarted, no sensor, hidden or disabled check is made here.
		if (trap != null && trap.IsDisableable)
		{
			if (TrapTypeAllowed(trap.StrippedType))
			{
				trap.AddStatusEffect(StatusFlag.STATUS_TAPPING, int.MaxValue);
				m_totalDisableable++;
			}
		}
	}

	public override BehaviorBase Clone()
	{
		return new Disable_Trap(this);
	}

	public override void TimeElapsed()
	{
		// restore all traps to original state
		if (GameManager.Layout != null)
		{
			foreach (Building trap in GameManager.Layout.Buildings)
			{
				if (trap.IsTrap && trap.IsDisableable)
				{
					// One stack of each flag is removed from every disableable trap, whether or
					// not it received that flag.
					trap.RemoveStatusEffect(StatusFlag.STATUS_TAPPING, 1);
					trap.RemoveStatusEffect(StatusFlag.STATUS_AWAITING_DISABLE, 1);
				}
			}
		}

		m_owner = null;
		m_finished = true;
	}

	public override BehaviorBase.UpdateResult UpkeepUpdate(Spell owner, int turnDeltaMS)
	{
		if (m_targetsRemaining == 0)
		{
			owner.Duration = 0;
			return UpdateResult.Exec;
		}

		return UpdateResult.NoOp;
	}

	public override bool OnTap(int touchId, Vector2 screenPos)
	{
		// see if we can disable a trap from the current touch
		Building target = InputController.FuzzyGetDisableableTrapFromScreenPos(screenPos);
		// A fuzzy hit on a disableable trap spends a tap. Otherwise, while the spell is active, a
		// tap on an awaiting-disable trap looks for a later tier that lists it.
		if (target != null)
		{
			DisableTrap(target);

			if (m_spellsController != null)
			{
				AudioController.PostEvent(AudioController.Voice.CastSpell);
				AudioController.PostEvent(m_spellsController.DisableTraps.TapAudio);
				EffectController.Play(m_spellsController.DisableTraps.TapEffectPrefab, target.Tile);
			}
		}
		else if(m_owner != null)
		{
			DungeonCube touchedCube = InputController.GetCubeFromScreenPos(screenPos);
			if(touchedCube != null)
			{
				Building b = GameManager.Layout.GetBuildingAt(touchedCube.Position);
				if (b != null
					&& b.Stats != null
					&& b.Stats.StatusFlags[StatusFlag.STATUS_AWAITING_DISABLE])
				{
					// we're tapping a trap we can't currently disable

					TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData(m_owner.Type);
					if(tsd != null)
					{
						//advance through all following tiers to see if we can disable this trap later
						for (int tierIndex = (int)m_owner.Tier + 1; tierIndex < tsd.tiers.Count; tierIndex++)
						{
							// Search mode returns null when a tier adds no new names, so the
							// result is checked before Contains.
							string s = tsd.tiers[tierIndex].UIExtraFlavorText(SpellData.FlavorTextUse.Search);
							string targetTypeString = DkUtil.GetBuildingDisplayName(b.Type);
							// The message gets tierIndex + 1, so a match in tsd.tiers[2] passes 3.
							// Only the first later tier that lists the trap is reported.
							if(s != null && s.Contains(targetTypeString))
							{
								//found a match so we're done
								CenterScreenMessage.QueueCenterMessage(
									StringTables.Spell["DISABLE_TRAP_ERROR_CENTER_SCREEN", targetTypeString, tierIndex + 1]);
								break;
							}
						}
					}
				}
			}
		}
		// Every tap is reported as handled, whether or not anything happened.
		return true;
	}

	private bool TrapTypeAllowed(string type)
	{
		if (allowed_targets == null) { return false; }

		for (int targetIndex = 0; targetIndex < allowed_targets.Length; targetIndex++)
		{
			if (allowed_targets[targetIndex] == type)
			{
				return true;
			}
		}
		return false;
	}

	private void DisableTrap(Building b)
	{
		// Extra taps after the limit change nothing and cost no mana.
		if (m_targetsRemaining == 0)
		{
			return;
		}

		b.RemoveStatusEffect(StatusFlag.STATUS_TAPPING, 1);
		// Swaps the indefinite tapping flag for a disable that lasts disable_duration_ms.
		b.AddStatusEffect(StatusFlag.STATUS_DISABLE, (int)disable_duration_ms);

		--m_targetsRemaining;
		--m_totalDisableable;

		UpdateUsageText(m_targetsRemaining);

		if(GameManager.Spellbook != null)
		{
			// Mana is spent per trap disabled, not once per cast.
			GameManager.Spellbook.ConsumeManaForActiveSpell();
		}
		
		if (m_totalDisableable <= 0)
		{
			// mark spell as nothing-to-do
			MarkNothingLeft();
		}
	}
}
