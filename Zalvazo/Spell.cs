/*
 * Runs a cast spell as a turn object whose work is done by its list of behaviors. Start sets the
 * ambient light and, through StartCast, registers with the turn manager and applies the spell time
 * scale; outside replays it also ends fast-forward, finds the camera and listens for combat end.
 * The first upkeep tells each spell behavior its target team and that the spell started, upkeep
 * counts the duration down, and combat updates expire the spell on zero duration or cancel. Once
 * any spell behavior reports Finished, OnSpellFinished undoes the registration, time scale and
 * light and raises SpellFinished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Spell object.
/// </summary>
public class Spell : IInputListener, ITurnObject
{
	private string m_type = null;
	private uint m_tier = 0;
	/// <summary>
	/// Remaining time in the same milliseconds as the turn deltas subtracted in UpkeepUpdate.
	/// </summary>
	private int m_duration = 0;
	private float m_timeScale = 1f;
	private Color m_ambientColor = Color.white;
	/// <summary>
	/// Set by TimeElapsed; StartCast does not clear it.
	/// </summary>
	private bool m_timeElapsed = false;
	private IntVector2 m_tile = new IntVector2(-1, -1);
	private float m_zoomRate = 0;
	private float m_zoomHeight = 0;
	/// <summary>
	/// Stays null in replays because Start returns before the lookup, so no camera shakes run
	/// there.
	/// </summary>
	private CameraController m_cameraController = null;

	private readonly List<BehaviorBase> m_behaviors = new List<BehaviorBase>();
	private bool m_notifiedBehaviorsOfStart = false;

	private bool m_cancelPending = false;

	//=========================================================================
	// Events
	//=========================================================================
	public event SpellUpdateHandler SpellFinished;
	//=========================================================================
	// Properties
	//=========================================================================
	public string Type { get { return m_type; } }
	public uint Tier { get { return m_tier; } set { m_tier = value; } }
	public int Duration { get { return m_duration; } set { m_duration = value; } }
	public IntVector2 Tile { get { return m_tile; } set { m_tile = value; } }
	public float TimeScale {
		get { return m_timeScale; }
		// Zero is ignored; a negative value is stored, but StartCast only applies a positive
		// scale.
		set { if (value != 0.0f) m_timeScale = value; }
	}
	public float ZoomHeight { get { return m_zoomHeight; } set { m_zoomHeight = value; } }
	public float ZoomRate { get { return m_zoomRate; } set { m_zoomRate = value; } }
	public int AmbientColor
	{
		set 
		{ 
			// Non-zero values are shifted left 8 bits before conversion; zero means white.
			if (value != 0)
				m_ambientColor = NGUIMath.IntToColor(value << 8);
			else
				m_ambientColor = Color.white;
		}
	}
	public List<BehaviorBase> Behaviors { get { return m_behaviors; } }
	public uint ManaToConsume { get; set; }
	
	//=========================================================================
	// Construction/Destruction
	//=========================================================================
	private Spell()
	{
	}
	public Spell(string type)
		: this()
	{
		m_type = type;
	}
	//=========================================================================
	// Methods
	//=========================================================================
	public void Start()
	{
		// Runs before the replay check, so replays also get the spell's ambient light.
		EffectController.TransitionAmbientLight(m_ambientColor, EffectController.AmbientLightTransitionType.OVERRIDE, 0.33f);

		if(DkUtil.IsCurrentGameState<PvpReplayState>())
		{
			StartCast();
			return;
		}

		TimeScaleManager.EndTimeScale(TimeScaleSource.FastForward);
		m_cameraController = (CameraController)UnityEngine.Object.FindObjectOfType(typeof(CameraController));
		StartCast();

		// SpellBehaviors that need to End early will look for ending conditions whenever the turn manager calls their CombatUpdate()
		if (GameManager.CombatManager != null)
		{
			// Removing before adding keeps a single subscription if Start runs more than once.
			GameManager.CombatManager.OnCombatEnd -= CombatManager_OnCombatEnd;
			GameManager.CombatManager.OnCombatEnd += CombatManager_OnCombatEnd; 
		}
	}

	public void CancelSpell()
	{
		// Only sets a flag; the spell expires on the next CombatUpdate, and trap reveals stop
		// being forwarded right away.
		m_cancelPending = true;
	}

	public void HandleTrapReveal(Building trap)
	{
		if (m_timeElapsed || m_cancelPending)
			return;

		foreach(BehaviorBase behavior in m_behaviors)
		{
			SpellBehavior spellBehavior = behavior as SpellBehavior;
			if (spellBehavior != null)
			{
				spellBehavior.HandleTrapReveal(trap);
			}
		}
	}
	
	public void UpkeepUpdate(int turnDeltaMS)
	{
		if(!m_notifiedBehaviorsOfStart)
		{
			// Defensive when PVP dungeon data is loaded and there is no defense raid, otherwise
			// Offensive.
			Creature.TeamType teamType = GameManager.PvpDungeonData != null && GameManager.DefenseRaid == null ? Creature.TeamType.Defensive : Creature.TeamType.Offensive;
			foreach(BehaviorBase behavior in m_behaviors)
			{
				SpellBehavior spellBehavior = behavior as SpellBehavior;
				if(spellBehavior != null)
				{
					spellBehavior.TargetTeam = teamType;
					spellBehavior.SpellStarted(this);
				}
				
			}
			m_notifiedBehaviorsOfStart = true;
		}
		
		// Clamped at 0: 500 remaining with an 800 delta gives 0, not -300.
		m_duration = Math.Max(m_duration - turnDeltaMS, 0);
		
		// update the behaviors
		bool behaviorUpdates = false;
		foreach(BehaviorBase behavior in m_behaviors)
		{
			BehaviorBase.UpdateResult result = behavior.UpkeepUpdate(this, turnDeltaMS);
			// True if any behavior reached before a Halt returned something other than NoOp; Halt
			// skips the remaining behaviors for this phase only.
			behaviorUpdates |= result != BehaviorBase.UpdateResult.NoOp;
			if (result == BehaviorBase.UpdateResult.Halt) 
			{
				break;
			}
		}

		if(behaviorUpdates && m_cameraController != null)
			DoCameraEffect("upkeep");
	}
	
	public void MovementUpdate(int turnDeltaMS)
	{
		// We're going to assume no SpellBehavior should override MovementUpdate 
		// since the only tiles that are "inside the spell" are the tiles that
		// are dirt/die/construction.  We'll put that in upkeep.
        foreach(BehaviorBase behavior in m_behaviors)
        {
			BehaviorBase.UpdateResult result = behavior.MovementUpdate(this, turnDeltaMS);
			if (result == BehaviorBase.UpdateResult.Halt) 
			{
				break;
			}
        }	
	}

	public void CombatUpdate(int turnDeltaMS)
	{
		// Update all behaviors
		bool behaviorUpdates = false;
		foreach(BehaviorBase behavior in m_behaviors)
		{
			BehaviorBase.UpdateResult result = behavior.CombatUpdate(this, turnDeltaMS);
			behaviorUpdates |= result != BehaviorBase.UpdateResult.NoOp;
			if (result == BehaviorBase.UpdateResult.Halt) 
			{
				break;
			}
		}

		if(behaviorUpdates && m_cameraController != null)
			DoCameraEffect("combat");
		
		// Expire the spell if necessary
		if (!m_timeElapsed)
		{
			// The m_timeElapsed check above makes this fire once per cast.
			if (m_duration <= 0 || m_cancelPending)
			{
				TimeElapsed();
			}
		}

		// Check to see if we're done
		CheckFinished();
	}
	
	public void ReplayUpdate(int turnDeltaMS)
	{
	}

	/// <summary>
	/// The input handlers do nothing and return false.
	/// </summary>
	public bool OnTouchBegan(int touchId, Vector2 screenPos)
	{
		return false;
	}

	public bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}

	public bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove)
	{
		return false;
	}

	public void OnTouchEnded(int touchId)
	{
	}

	public bool OnTap(int touchId, Vector2 screenPos)
	{
		return false;
	}

	public bool OnHold(int touchId, Vector2 screenPos)
	{
		return false;
	}

	public virtual void OnUIClick()
	{
	}

	private void StartCast()
	{
		m_cancelPending = false;

		// in case we're replaying the spell after an undo
		GameManager.TurnManager.Add(this);	// does not matter when replaying undo-spell

		m_notifiedBehaviorsOfStart = false;

		if (m_timeScale > 0)
			TimeScaleManager.StartTimeScale(TimeScaleSource.Spell, m_timeScale);

		if(m_cameraController != null)
			DoCameraEffect("cast");
	}

	private void TimeElapsed()
	{
		m_timeElapsed = true;
		foreach(BehaviorBase behavior in m_behaviors)
		{
			SpellBehavior spellBehavior = behavior as SpellBehavior;

			if (spellBehavior != null)
			{
				spellBehavior.TimeElapsed();
			}
		}
	}

	private void CheckFinished()
	{
		bool allDone = false;
		foreach(BehaviorBase behavior in m_behaviors)
		{	
			SpellBehavior spellBehavior = behavior as SpellBehavior;

			if (spellBehavior != null && spellBehavior.Finished)
			{
				allDone = true; // if any guys sets this to true, we're done.
			}
		}

		// if any behavior is finished, fire spell finished event.
		if (allDone)
			OnSpellFinished();
	}

	private void CombatManager_OnCombatEnd()
	{
		// Ends the spell's time regardless of remaining duration, then checks for completion.
		TimeElapsed();
		CheckFinished();
	}

	private void OnSpellFinished()
	{
		// Removes the spell from turns, ends the spell time scale and resets the light. The
		// combat-end handler is unsubscribed here.
		if (GameManager.CombatManager != null)
			GameManager.CombatManager.OnCombatEnd -= CombatManager_OnCombatEnd;

		GameManager.TurnManager.Remove(this);

		TimeScaleManager.EndTimeScale(TimeScaleSource.Spell);

		EffectController.ResetAmbientLight();

		// The event is raised last, after all cleanup.
		if (SpellFinished != null)
			SpellFinished(this);
	}

	private void DoCameraEffect(string name)
	{
		TieredSpellData spellData = GameManager.CoreData.GetTieredSpellData(Type);
		CameraShakeData shakeData;
		// A missing spell entry, shake table or entry for this phase name does nothing; the shake
		// is aimed at the camera's current LookAt.
		if(spellData != null && spellData.camera_shakes != null && spellData.camera_shakes.TryGetValue(name, out shakeData))
		{
			m_cameraController.StartShakeEffect(shakeData, m_cameraController.LookAt);
		}
	}
}
