/*
 * Turns every live creature of the target team into a chicken for the spell's duration and lets
 * the player tap them for damage, up to cluck_max_taps taps. It runs as a state machine. The first
 * combat update finds the creatures, attaches a clone of this behaviour to each one and gives it
 * STATUS_CHICKEN. Upkeep then waits until the duration ends or the taps run out, and the next
 * combat update reverts the creatures. A clone on a creature is armed by Tap and deals its damage,
 * and spends mana, on that creature's next combat update. The static creature count is shared by
 * the spell instance and all its clones.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Cluck_Off : SpellBehavior
{
	private enum CluckOffState {
		Initial,
		CreaturesSwapped,
		PendingRevert,
		Finished
	}

	public uint cluck_max_taps = 10;
	public uint cluck_damage;
	public int cluck_damage_type;

	private CluckOffState			m_state;
	private List<Creature>		m_creatures;
	private Dictionary<Creature,BehaviorBase>	m_effectInstances;
	private bool				m_doCluckDamage;
	private SpellsController	m_spellsController;
	private uint				m_tapsRemaining;
	/// <summary>
	/// Count of live chickens, shared by all instances; it starts at int.MaxValue so that
	/// decrements made before counting cannot reach zero.
	/// </summary>
	private static int s_creaturesLeft = int.MaxValue;

	public Cluck_Off() : base() {
		}

	public Cluck_Off( Cluck_Off other ) : base( other ) {
		// Only the configuration is copied; a clone starts in the Initial state with no creature
		// lists.
		this.cluck_damage		= other.cluck_damage;
		this.cluck_damage_type	= other.cluck_damage_type;
		this.cluck_max_taps		= other.cluck_max_taps;
		}

	public override void SpellStarted( Spell owner ) {
		m_spellsController = SpellsController.Instance; 
		m_tapsRemaining = cluck_max_taps;
		// Reset on each cast because the static value outlives earlier casts.
		s_creaturesLeft = int.MaxValue;
		UpdateUsageText((int)m_tapsRemaining, UsageTextFormat.PLAIN);
		}

	public override uint UIDamageStat() {
		return this.cluck_damage;
	}

	public override int UIUsesStat() {
		return (int)this.cluck_max_taps;
	}

	public override BehaviorBase Clone() { return new Cluck_Off(this); }

	public override void TimeElapsed() {
		RevertCreatures();
	}

	public override UpdateResult UpkeepUpdate( Spell owner, int turnDeltaMS ) {
		if( m_state == CluckOffState.CreaturesSwapped ) {
			return WaitToRevertCreatures( owner );
		}
		return UpdateResult.NoOp;
	}

	public override UpdateResult CombatUpdate( Spell owner, int turnDeltaMS ) {
		if ( m_state == CluckOffState.Initial ) {
			return TrySwappingCreatures( owner );
		}
		else if ( m_state == CluckOffState.PendingRevert ) {
			return TryRevertingCreatures();
		}
		return UpdateResult.NoOp;
	}

	public override UpdateResult Tap( Creature owner ) {
		if( owner.Dead ) {
			return UpdateResult.NoOp;
		}
		// Tap only arms the damage; it is applied once, on this creature's next combat update.
		m_doCluckDamage = true;

		return UpdateResult.Exec;
	}

	// From CreaturePeriodic
	public override UpdateResult UpkeepUpdate( Creature owner, int turnDeltaMS ) {
		return UpdateResult.NoOp;
	}

	// From CreaturePeriodic
	public override UpdateResult CombatUpdate( Creature owner, int turnDeltaMS ) {
		if( m_doCluckDamage ) {
			m_doCluckDamage = false;
			if( owner.Dead ) {
				return UpdateResult.NoOp;
			}
			
			owner.ReceiveDamage( this.cluck_damage, owner, (DamageType) this.cluck_damage_type, "cluck_off" );
			// When a kill brings the shared count down to zero, MarkNothingLeft is called.
			if( owner.Dead ) {
				s_creaturesLeft--;
				if( s_creaturesLeft == 0 ) {
					MarkNothingLeft();
				}
			}
			// Mana is spent for each damaging tap, whether or not the creature died.
			if( GameManager.Spellbook != null ) { GameManager.Spellbook.ConsumeManaForActiveSpell(); }
			return UpdateResult.Exec;
		}
		return UpdateResult.NoOp;
	}

	public override bool OnTap(int touchId, Vector2 screenPos) {
		Creature creature = InputController.FuzzyGetLiveCreatureFromScreenPos( screenPos );
		if( creature != null && creature.CreatureController != null ) {
			return OnCreatureTapped( creature.CreatureController.gameObject ) ;
		}
		return false;
	}

	#region Private Methods
	private bool OnCreatureTapped( GameObject tappedObject ) {
		CreatureController controller = tappedObject.GetComponent<CreatureController>();
		// A tap counts, and its effect plays, only if taps remain and TapCreature accepts it.
		if( controller != null && m_tapsRemaining > 0 && controller.TapCreature() ) {
			AudioController.PostEvent(AudioController.Voice.CastSpell,0);
			m_tapsRemaining--;
			UpdateUsageText((int)m_tapsRemaining, UsageTextFormat.PLAIN);
			EffectController.Play(m_spellsController.CluckOff.TapEffectPrefab, controller.Creature.Tile, EffectController.EffectPriority.DEFAULT);
			return true;
		}
		return false;
	}

	private UpdateResult TrySwappingCreatures( Spell owner ) {
		UpdateResult retVal = UpdateResult.NoOp;
		if( FindCreatures() ) {
			SwapCreatures( owner.Duration );
			m_state = CluckOffState.CreaturesSwapped;
			retVal = UpdateResult.Exec;
		}
		else {
			// With no creatures to swap, the spell goes straight to Finished and does nothing
			// more.
			m_state = CluckOffState.Finished;
		}
		return retVal;
	}

	private UpdateResult WaitToRevertCreatures( Spell owner ) {
		UpdateResult retVal = UpdateResult.NoOp;
		if( owner.Duration <= 0 || m_tapsRemaining == 0 ) {
			m_state = CluckOffState.PendingRevert;
			retVal = UpdateResult.Exec;
		}
		return retVal;
	}

	private UpdateResult TryRevertingCreatures( ) {
		
		// The state is set first so the revert runs only once, even if it returns false.
		m_state = CluckOffState.Finished;
		if( RevertCreatures() ) {
			return UpdateResult.Exec;
		}
		return UpdateResult.NoOp;
	}

	private bool FindCreatures() {
		if( GameManager.CreatureManager == null ) {
			return false;
		}
		m_creatures = GameManager.CreatureManager.GetAllCreaturesOfTeam( TargetTeam );
		if( m_creatures != null ) {
			s_creaturesLeft = m_creatures.Count;
		}
		return ( m_creatures != null && m_creatures.Count > 0 );
	}

	private bool SwapCreatures( int duration ) {
		bool retVal = false;
		if( m_creatures != null ) {
            m_effectInstances = new Dictionary<Creature, BehaviorBase>();
			foreach( Creature creature in m_creatures ) {
				if( creature.CreatureState == CreatureState.Death ) { continue; }
                BehaviorBase effect = Clone();
				creature.Behaviors.Add(effect);
				// Each creature gets its own clone, kept in the map so the revert removes exactly
				// that instance.
				m_effectInstances.Add( creature, effect );
				creature.AddStatusEffect( StatusFlag.STATUS_CHICKEN, duration );
				retVal = true;
			}
			// The count is then reset to the number of creatures that actually received a clone,
			// which leaves out those already dying.
			s_creaturesLeft = m_effectInstances.Count;
		}
		return retVal;
	}

	private bool RevertCreatures() {
		bool retVal = false;
		if( m_creatures != null && m_effectInstances != null ) {
			foreach( Creature creature in m_creatures ) {
                BehaviorBase effect;

				if( m_effectInstances.TryGetValue(creature, out effect) ) {
					creature.RemoveStatusEffect( StatusFlag.STATUS_CHICKEN, 1 );
					creature.Behaviors.Remove(effect);
					m_effectInstances.Remove( creature );
				}
				retVal = true;
			}
			// Dropping both lists makes any later call, such as TimeElapsed after a combat-update
			// revert, do nothing except mark the spell finished.
			m_effectInstances = null;
			m_creatures = null;
		}
		m_finished = true;
		return retVal;
	}
	#endregion
}
