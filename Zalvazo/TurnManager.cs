/*
 * Advances the game by one fixed 250 ms turn each time DoTurn is called. A turn ticks the shared
 * sync clock and runs every registered turn object through a replay pass or through upkeep,
 * movement and combat passes. It then runs pathfinding, summoning, spawning, research, resource
 * and notification work, and ends by checking whether combat is over. Objects join and leave only
 * through pending lists, applied at the start of a turn and near its end. As a result, Add and
 * Remove called from inside an update never alter the list being iterated. OnTurnTicked
 * subscribers receive the number of the turn just processed.
 */
using System.Collections.Generic;
using dkprotocol;

public class TurnManager
{
	public event TurnTickHandler OnTurnTicked;
	
	public const int TURN_MS = 250;

	/// <summary>
	/// Counts turns from 0 and is incremented only at the very end of DoTurn, so throughout a turn
	/// it holds that turn's own number.
	/// </summary>
	private uint m_turnNum;
	
	private readonly List<ITurnObject> m_turnObjects = new List<ITurnObject>();
	/// <summary>
	/// Filled by Add and moved into m_turnObjects at the start of the next DoTurn, before any
	/// update pass runs.
	/// </summary>
	private readonly List<ITurnObject> m_turnObjectsPendingAdd = new List<ITurnObject>();
	/// <summary>
	/// Filled by Remove and applied after every update pass and manager call in DoTurn, just before
	/// OnTurnTicked fires.
	/// </summary>
	private readonly List<ITurnObject> m_turnObjectsPendingRemoval = new List<ITurnObject>();
	
	
	//-------------------------------------------------------------------------
	public uint TurnNum { get { return m_turnNum; } }
	
	
	//-------------------------------------------------------------------------
	public void ClearAll()
	{
		m_turnObjects.Clear();
		m_turnObjectsPendingRemoval.Clear();
		m_turnObjectsPendingAdd.Clear();
		
		// Resets numbering so the next DoTurn runs as turn 0; replay events are matched against
		// this counter.
		m_turnNum = 0;
	}
	
	//-------------------------------------------------------------------------
	// simulates a tick of the turn-based loop
	public void DoTurn()
	{
		const int deltaMS = TURN_MS;
		
		// tick sync clock. this is ticked once per turn, no matter what.
		SyncClock.TickClock(deltaMS);
	
		// clear out any cached path requests. this should be fairly quick
		if(GameManager.Layout != null)
		{
			// Firstly clear out any old path requests that didn't resolve last turn
			GameManager.Layout.ClearPathRequests();
		}
		
		//-------------------------------------------------------------------------
		// make sure to insert any objects that are pending addition into the turn
		if(m_turnObjectsPendingAdd.Count > 0)
		{
			// Appended in the order they were added, so every pass visits objects in registration
			// order.
			for(int i = 0; i < m_turnObjectsPendingAdd.Count; i++)
				m_turnObjects.Add(m_turnObjectsPendingAdd[i]);
			
			m_turnObjectsPendingAdd.Clear();
		}
		
		//-------------------------------------------------------------------------
		if(DkUtil.IsCurrentGameState<PvpReplayState>())
		{
			// let the turn objects do their replay update, then execute the recorded events for this turn
			for(int i = 0; i < m_turnObjects.Count; i++)
				m_turnObjects[i].ReplayUpdate(deltaMS);
			if(GameManager.Replay != null)
			{
				// Runs every recorded event whose turn is at or before the current one. Example:
				// on turn 4 with events queued for turns 4, 4 and 5, both turn 4 events run and
				// the loop stops at the turn 5 event.
				while(!GameManager.Replay.BufferExhausted() && GameManager.Replay.GetCurrentTurn() <= m_turnNum)
					GameManager.Replay.ParseAndExecuteNextEvent();
			}
		}
		else
		{
			// Each pass covers every object before the next pass begins, so all upkeep finishes
			// before any movement, and all movement before any combat.
			for(int i = 0; i < m_turnObjects.Count; i++)
				m_turnObjects[i].UpkeepUpdate(deltaMS);

			// Movement && Combat
			if(GameManager.Layout != null)
			{
				for(int i = 0; i < m_turnObjects.Count; i++)
					m_turnObjects[i].MovementUpdate(deltaMS);
				
				// If we are still in Build Mode then there is no combat
				if(!DkUtil.IsCurrentGameState<BuildModeState>())
				{
					for(int i = 0; i < m_turnObjects.Count; i++)
						m_turnObjects[i].CombatUpdate(deltaMS);
				}
			}
		}//else
		
		//-------------------------------------------------------------------------

 		// process any queued path finding requests. using a queueing system 
		// to prevent spikes because the thread processing is blocking
		if(GameManager.Layout != null)
		{
			// Requests queued by this turn's movement and combat passes are processed here, after
			// every object has updated.
			GameManager.Layout.ExecuteQueuedPathRequests();
		}
		
 		// update summoning and spawning operations in the world
		if(GameManager.CreatureManager != null)
		{
			GameManager.CreatureManager.UpdateSummonJobs();
			GameManager.CreatureManager.UpdateSpawnJobs();
		}
		
		if(GameManager.CurrentPlayer != null)
		{
			GameManager.CurrentPlayer.UpdateSpellResearch();
		}
	
		//Update when to Award the Combat Resources
		if(GameManager.CombatManager != null)
		{
			GameManager.CombatManager.UpdateCollectedResources();
		}
		
		//Display new received notifications
		NotificationController.UpdateNotifications();
		
 		// make sure that any objects that were pending removal are actually removed
		if(m_turnObjectsPendingRemoval.Count > 0)
		{
			// List.Remove drops only the first matching entry and does nothing when the object is
			// absent.
			for(int i = 0; i < m_turnObjectsPendingRemoval.Count; i++)
				m_turnObjects.Remove(m_turnObjectsPendingRemoval[i]);
			
			m_turnObjectsPendingRemoval.Clear();
		}
		
		// Fires after removals, so handlers see the turn's final membership; m_turnNum has not
		// been incremented yet.
		if(OnTurnTicked != null)
			OnTurnTicked(m_turnNum, deltaMS);
		
		// Check for end of combat. If during first move, then the first turn object(s) could have ended combat and this
		// wouldn't be reachable
		if(!MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon && GameManager.CombatManager != null && !DkUtil.IsCurrentGameState<PvpReplayState>())
		{			
			if(  ( GameManager.DefenseRaid == null && GameManager.CombatManager.CheckForArmyDestroyed())      // our creature army is destroyed
              || GameManager.CombatManager.CheckForTotalDestruction() // everything is destroyed (creatures, spells, building)
              || ( GameManager.DefenseRaid != null && GameManager.CombatManager.DestroyedHeart())			  // our heart is destroyed so stop all defense
			  || ( GameManager.CombatType == CombatType.PVE_DEFENSE && GameManager.CombatManager.DestroyedHeart()) //or our mega defense heart
			  || ( GameManager.DefenseRaid != null && GameManager.CombatManager.CheckForWavesBeaten())	  // every wave of attackers is beaten
			)
			{
				// Reached only in live play outside the scouting tutorial; a replay ends instead
				// once its recorded event buffer is exhausted.
				GameManager.CombatManager.EndCombat();
			}			
		}
	    else if(DkUtil.IsCurrentGameState<PvpReplayState>() && GameManager.Replay.BufferExhausted())
	    {
	        GameManager.CombatManager.EndCombat();
	    } //else if
		
		//Need this TO check what to do based on theses resources
		if(GameManager.CombatManager != null)
		{
			// Runs every turn, including the turn in which EndCombat was just called.
			GameManager.CombatManager.UpdateCombatComplete();
		}

        // Incremented last, so the first DoTurn after ClearAll processes turn 0 and reports 0 to
        // OnTurnTicked.
        m_turnNum++;

	}
	
	//-------------------------------------------------------------------------
	public void Add(ITurnObject obj)
	{
		// Queued rather than added directly, so an object created during a turn's updates starts
		// updating on the next turn.
		m_turnObjectsPendingAdd.Add(obj);
	}
	
	//-------------------------------------------------------------------------
	public void Remove(ITurnObject obj)
	{
		// An object still waiting to be added is dropped from that queue and never updates.
		// Otherwise it stays active until the removal step of the current DoTurn, or of the next
		// one if Remove is called after that step.
		if(m_turnObjectsPendingAdd.Contains(obj))
			m_turnObjectsPendingAdd.Remove(obj);
		else
			m_turnObjectsPendingRemoval.Add(obj);
	}
}
