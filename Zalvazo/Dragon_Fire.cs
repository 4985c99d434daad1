/*
 * Touch-driven beam spell. While one finger is down, the beam follows it from the effect
 * controller's emitter, clamped to beam_range_tiles, and after tag_delay_seconds it tags the 3x3
 * tiles around its endpoint. UpkeepUpdate turns tags into targets every damage_interval_ms, and
 * CombatUpdate damages them and sets them on fire, spending mana per round that hits. Fuel is
 * touch time in seconds; it is banked on release, and the spell ends when total use reaches
 * fuel_time_s. Listeners hear of endpoint moves, on/off changes and the end through three events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Dragon_Fire : SpellBehavior
{
	public float time_scale;

	public int damage;
	public int damage_type;
	/// <summary>
	/// Also divides 1000 in UIDamageStat, so it must be non-zero there.
	/// </summary>
	public int damage_interval_ms;
	public int fire_status_duration_ms;
	
	public float beam_range_tiles;
	public float tag_delay_seconds;

	public Action<Vector3, bool> BeamEndpointChanged;
	public Action<bool> BeamStateChanged;
	public Action Elapsed;

	private enum State
	{
		Null = 0,
		NotBurning,
		Burning,
	}

	/// <summary>
	/// Height of the plane that screen touches are projected onto.
	/// </summary>
	private const float c_RAYCAST_PLANE_HEIGHT = 0.5f;
	/// <summary>
	/// Endpoints above this height cannot tag tiles.
	/// </summary>
	private const float c_MAX_TARGET_HEIGHT = 1.5f;

	private State m_state;
	/// <summary>
	/// Tiles tagged since the last marking pass; a set, so overlapping 3x3 tags count once.
	/// </summary>
	private readonly HashSet<IntVector2> m_taggedTiles = new HashSet<IntVector2>();

	private int m_touchId = -1;
	private bool m_canReach;
	/// <summary>
	/// Starts at MaxValue so no tiles are tagged before the first touch sets a real time.
	/// </summary>
	private float m_tagTime = float.MaxValue;
	private int m_damageTimer;
	private List<IDungeonObject> m_targetsToBurn = new List<IDungeonObject>();
	private DragonFireEffectController m_effectController;
	private float m_sqrBeamRange = 1f;
	private Vector3 m_beamEndpoint = Vector3.zero;

	private Vector2 m_lastScreenPos = Vector2.zero;
	private Vector3 m_lastHitPoint = Vector3.zero;
	/// <summary>
	/// Seconds of touch time from touches that have ended.
	/// </summary>
	private float m_bankedFuelUsage;
	/// <summary>
	/// -1 when no touch is in progress; GetCurrentFuelUsage then adds nothing for the current
	/// touch.
	/// </summary>
	private float m_currentTouchStartTime = -1f;

	public int fuel_time_s = 10;

	public Dragon_Fire()
	{
	}

	public Dragon_Fire(Dragon_Fire other) : base(other)
	{
		time_scale = other.time_scale;
		damage = other.damage;
		damage_type = other.damage_type;
		fire_status_duration_ms = other.fire_status_duration_ms;
		beam_range_tiles = other.beam_range_tiles;
		tag_delay_seconds = other.tag_delay_seconds;
		damage_interval_ms = other.damage_interval_ms;
		fuel_time_s = other.fuel_time_s;
	}

	public override BehaviorBase Clone()
	{
		return new Dragon_Fire(this);
	}

	public override void ApplyBoosts(Creature.TeamType team)
	{
		BoostCombat boost = GameManager.CoreData.Boosts.GetActiveCombatBoost(team);
		if (boost == null)
		{
			return;
		}

		if (boost.spell_dmg_bonus != 0)
		{
			// Example: damage 100 with a bonus of 20 becomes 120.
			damage += (damage * boost.spell_dmg_bonus) / 100;
		}
		
		if (boost.spell_dur_bonus != 0)
		{
			fire_status_duration_ms += (fire_status_duration_ms * boost.spell_dur_bonus) / 100;
		}
	}

	public override uint UIDamageStat()
	{
		// Integer division: an interval of 300 ms gives 3 hits per second, so damage 10 shows as
		// 30.
		long perSecondMult = 1000 / damage_interval_ms;
		return (uint)(damage * perSecondMult);
	}

	public override string UIDamageFormat()
	{
		return "SPELLBOOK_PER_SECOND_FORMAT";
	}

	public override void TimeElapsed()
	{
		m_finished = true;
		OnElapsed();
	}

	public override void SpellStarted(Spell owner)
	{
		// Starting at a full interval lets the first upkeep run a marking pass at once.
		m_damageTimer = damage_interval_ms;
		m_sqrBeamRange = beam_range_tiles * beam_range_tiles;

		SpellsController spellsController = SpellsController.Instance;
		// Effects are created only when a SpellsController exists and the game is not in a PvP
		// replay.
		if (spellsController != null && DkUtil.IsCurrentGameState<PvpReplayState>() == false)
		{
			m_effectController = CreateDragonFireEffectController();
			if (m_effectController != null)
			{
				m_effectController.SetSpell(this);
			}
		}

		m_currentTouchStartTime = -1f;
		m_bankedFuelUsage = 0f;

		// Usage was just reset, so this shows 100% fuel.
		UpdateFuelUsage();
		SetState(State.NotBurning);
	}

	public static DragonFireEffectController CreateDragonFireEffectController()
	{
		SpellsController spellsController = SpellsController.Instance;
		if(spellsController == null)
		{
			return null;
		}

		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(spellsController.DragonFire.DragonEffectPrefab);
		DragonFireEffectController effectController = obj.GetComponent<DragonFireEffectController>();
		effectController.transform.parent = spellsController.transform;
		effectController.transform.localScale= Vector3.one;
		return effectController;
	}

	public override BehaviorBase.UpdateResult UpkeepUpdate(Spell owner, int turnDeltaMS)
	{
		UpdateResult result = UpdateResult.NoOp;
		
		m_damageTimer += turnDeltaMS;
		if (m_damageTimer >= damage_interval_ms)
		{
			if (TryMarkingTargets())
			{
				// The timer wraps only when targets were found, so with nothing tagged each later
				// upkeep retries marking. Example: interval 250 and timer 300 leave 50.
				m_damageTimer %= damage_interval_ms;
			}
			
			result = UpdateResult.Exec;
		}

		return result;
	}

	public override BehaviorBase.UpdateResult CombatUpdate(Spell owner, int turnDeltaMS)
	{
		UpdateResult result = UpdateResult.NoOp;

		if (TryDamagingTargets())
		{
			GameManager.Spellbook.ConsumeManaForActiveSpell();
			result = UpdateResult.Exec;
		}

		float fuelUsed = GetCurrentFuelUsage();
		// Fuel is measured in real seconds from Time.timeSinceLevelLoad, not in turn time.
		if (fuelUsed >= fuel_time_s)
		{
			owner.Duration = 0;
		}

		return result;
	}

	public override bool OnTouchBegan(int touchId, Vector2 screenPos)
	{
		// Only a fresh touch while the beam is idle starts burning.
		if (m_touchId == -1 && m_state == State.NotBurning)
		{
			AudioController.PostEvent(AudioController.Voice.CastSpell);

			m_touchId = touchId;
			m_currentTouchStartTime = Time.timeSinceLevelLoad;
			SetState(State.Burning);

			m_tagTime = Time.time + tag_delay_seconds;

			UpdateTarget(screenPos);
			return true;
		}
		else if(m_touchId != touchId)
		{
			// handle multitouch to cancel spell
			m_touchId = -1;

			// A touch with any other id stops the beam and frees the touch slot, so the first
			// finger's later moves are ignored.
			BankFuelUsage();
			UpdateFuelUsage();
			SetState(State.NotBurning);
			return false;
		}
		else
		{
			return false;
		}
	}

	public override bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		if (m_state == State.Burning && m_touchId == touchId)
		{
			UpdateTarget(screenPos);
			return true;
		}
		return false;
	}

	public override bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		if (m_touchId == touchId && m_state == State.Burning)
		{
			UpdateTarget(screenPos);
			return true;
		}
		return false;
	}

	public override void OnTouchEnded(int touchId)
	{
		// Only the finger that started the beam can end it; fuel is banked before the state
		// changes.
		if (m_touchId == touchId)
		{
			m_touchId = -1;
			BankFuelUsage();
			UpdateFuelUsage();

			if (m_state == State.Burning)
			{
				SetState(State.NotBurning);
			}
		}
	}

	private float GetCurrentFuelUsage()
	{
		float currentFuelUsage = 0f;
		// Usage is the banked total plus the running touch, if there is one.
		if (m_currentTouchStartTime >= 0)
		{
			currentFuelUsage = Time.timeSinceLevelLoad - m_currentTouchStartTime;
		}
		return m_bankedFuelUsage + currentFuelUsage;
	}

	private void BankFuelUsage()
	{
		if (m_currentTouchStartTime >= 0)
		{
			m_bankedFuelUsage += Time.timeSinceLevelLoad - m_currentTouchStartTime;
		}

		m_currentTouchStartTime = -1;
	}

	private void UpdateFuelUsage()
	{
		// Example: with fuel_time_s 10 and 2.5 s used, this is 75. Usage beyond 10 s is clamped to
		// 0.
		int percent = Mathf.RoundToInt(100f - (GetCurrentFuelUsage() / fuel_time_s) * 100);
		if (percent < 0)
		{
			percent = 0;
		}

		UpdateUsageText(percent, UsageTextFormat.PERCENT);
	}
	
	private bool TryMarkingTargets()
	{
		// Each in-bounds tagged tile adds living creatures on TargetTeam and, outside a defence
		// raid, an attackable living building. Tags are cleared either way.
		if(m_taggedTiles.Count > 0)
		{
			// A set, so an object standing on several tagged tiles is added once.
			HashSet<IDungeonObject> newTargets = new HashSet<IDungeonObject>();
			foreach(IntVector2 pos in m_taggedTiles)
			{
				// Tags can fall outside the layout near its edges; those tiles are skipped.
				if (pos.IsWithin(IntVector2.Zero, GameManager.Layout.Dimensions - IntVector2.One))
				{
					List<Creature> creatures = GameManager.Layout.CreatureGrid.GetCreaturesAt(pos, null);
					if (creatures != null)
					{
						foreach (Creature creature in creatures)
						{
							if (creature.Dead == false
								&& creature.Team == TargetTeam)
							{
								newTargets.Add(creature);
							}
						}
					}
				
					if(GameManager.DefenseRaid == null)
					{
						Building buildingOnTile = GameManager.Layout.GetBuildingOn(pos);
						if (buildingOnTile != null
							&& buildingOnTile.IsAttackable
							&& buildingOnTile.Dead == false)
						{
							newTargets.Add(buildingOnTile);
						}
					}
				}
			}

			m_taggedTiles.Clear();

			if (newTargets.Count > 0)
			{
				foreach (IDungeonObject target in newTargets)
				{
					m_targetsToBurn.Add(target);
				}
				
				return true;
			}
		}
		return false;
	}

	private bool TryDamagingTargets()
	{
		bool result = false;
		// Each pending target is hit once, and the list is cleared even if every target was
		// already dead.
		foreach (IDungeonObject target in m_targetsToBurn)
		{
			if (target.Dead == false)
			{
				result = true;
				target.ReceiveDamage((uint)damage, null, (DamageType)damage_type, "dragon_fire");

				if(target is IStatusObject)
				{
					((IStatusObject)target).AddStatusEffect(StatusFlag.STATUS_FIRE, fire_status_duration_ms);
				}
			}
		}
		m_targetsToBurn.Clear();
		return result;
	}

	private void UpdateTarget(Vector2 screenPos)
	{
		Vector3 hitPlanePoint = Vector3.zero;
		// Reuses the last projection when the finger has not moved.
		if (m_lastScreenPos == screenPos)
		{
			hitPlanePoint = m_lastHitPoint;
		}
		else
		{
			hitPlanePoint = InputController.ScreenPointToPlanePosition(screenPos, c_RAYCAST_PLANE_HEIGHT);
			m_lastHitPoint = hitPlanePoint;
			m_lastScreenPos = screenPos;
		}

		Vector3 delta = hitPlanePoint - m_effectController.EmitterPosition;
		// Beyond range, the endpoint sits beam_range_tiles along the unit-length ray from the
		// emitter. Example: range 4 gives a squared range of 16, so a hit 5 away is pulled in to
		// 4.
		if (delta.sqrMagnitude > m_sqrBeamRange)
		{
			Ray beamLine = new Ray(m_effectController.EmitterPosition, delta);
			m_beamEndpoint = beamLine.GetPoint(beam_range_tiles);
		}
		else
		{
			m_beamEndpoint = hitPlanePoint;
		}

		// Reach needs both a low enough endpoint and the tag delay to have passed since the touch
		// began.
		m_canReach = m_beamEndpoint.y <= c_MAX_TARGET_HEIGHT
			&& Time.time >= m_tagTime;
		if (m_canReach)
		{
			// Flooring x and z gives the tile under the endpoint; the loop then tags it and its
			// eight neighbours.
			IntVector2 targetTile = new IntVector2(
				Mathf.FloorToInt(m_beamEndpoint.x),
				Mathf.FloorToInt(m_beamEndpoint.z));

			for(int x = -1; x <= 1; ++x)
			{
				m_taggedTiles.Add(targetTile + new IntVector2(x, -1));
				m_taggedTiles.Add(targetTile + new IntVector2(x, 0));
				m_taggedTiles.Add(targetTile + new IntVector2(x, 1));
			}
		}

		UpdateFuelUsage();
		OnBeamEndpointChanged();
	}

	private void SetState(State state)
	{
		// Events fire only on a real change of state.
		if(m_state != state)
		{
			m_state = state;
			if (m_state == State.Burning
				|| m_state == State.NotBurning)
			{
				OnBeamStateChanged();
			}
		}
	}

	private void OnBeamEndpointChanged()
	{
		if (BeamEndpointChanged != null)
		{
			BeamEndpointChanged(m_beamEndpoint, m_canReach);
		}
	}

	private void OnBeamStateChanged()
	{
		if (BeamStateChanged != null)
		{
			BeamStateChanged(m_state == State.Burning);
		}
	}

	private void OnElapsed()
	{
		if (Elapsed != null)
		{
			Elapsed();
		}
	}
}
