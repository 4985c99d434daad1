/*
 * A sensor on a defending building that spawns guild troops as defenders at the building when
 * triggered, keeping at most max_concurrent_minions alive. Upkeep picks the army once combat
 * exists: in PVE defence a new ArmyData built from GetGuildListCopy, otherwise the PvP player's
 * own army. Trigger reads m_army, so it depends on an earlier upkeep having set it.
 */
using System;
using System.Collections.Generic;
using dkprotocol;

public class SpawnGuildMinion : Sensor
{
	public int max_concurrent_minions = 2;

	private ArmyData m_army;
	private List<Creature> m_spawnedCreatures = new List<Creature>();
	
	public SpawnGuildMinion(): base()
	{
	}
	
	public SpawnGuildMinion( SpawnGuildMinion other ): base( other )
	{
		max_concurrent_minions = other.max_concurrent_minions;
	}
	
	public override BehaviorBase Clone() { return new SpawnGuildMinion(this); }
	
	public override UpdateResult UpkeepUpdate(Building owner, int turnDeltaMS)
	{
		UpdateResult ret = base.UpkeepUpdate( owner, turnDeltaMS );

		// The army is chosen only once; later upkeeps keep it.
		if( GameManager.CombatController != null && m_army == null )
		{
			if( GameManager.CombatType == CombatType.PVE_DEFENSE ) {
				m_army = new ArmyData();
				m_army.guild_army_list = GameManager.PvpPlayer.army.GetGuildListCopy();
			} else {
				m_army = GameManager.PvpPlayer.army;
			}
		}
		
		return ret;
	}
		
	public override UpdateResult Trigger(Building owner, List<Creature> affectedCreatures, int turnDeltaMS)
	{
		if( GameManager.PvpPlayer != null && GameManager.CreatureManager != null )
		{
			// Remove any dead creatures from the spawned list
			for (int i = m_spawnedCreatures.Count - 1; i >= 0; i--) {
				// The loop runs backwards so that RemoveAt does not skip entries.
				if( m_spawnedCreatures[i].Dead )
					m_spawnedCreatures.RemoveAt(i);
			}

			if( m_spawnedCreatures.Count < max_concurrent_minions )
			{
				string minion_type = m_army.GetNextAvailableGuildTroop();
				// If some minions are available, spawn one, otherwise all are currently spawned
				if( minion_type != String.Empty )
				{
					// Returns right after one spawn, so each trigger adds at most one minion.
					Creature tempCreature = GameManager.CreatureManager.SpawnCreature( minion_type, SpawnType.ST_GUILD_DEFENDER, owner, Creature.TeamType.Defensive, -1, MinionType.MT_MINION );
					tempCreature.DropTombstoneOnDeath = false;
					m_spawnedCreatures.Add( tempCreature );	
					return UpdateResult.Exec;
				}
			}
		}			
		return UpdateResult.NoOp;
	}
}
