/*
 * An attack behaviour that spawns guild troops from the current player's army instead of hitting.
 * Each troop appears at the owner's position on the owner's team, and at most
 * max_concurrent_minions are kept alive. Each spawn counts as an attack: it needs both cooldowns
 * at zero, the owner standing still and its target in range, and it resets the cooldowns
 * afterwards.
 */
using System.Collections.Generic;
using System;
using dkprotocol;

public class SpawnBannerMinion : AttackBehavior
{
	public int max_concurrent_minions = 2;
	
	private int m_cooldown;
	private ArmyData m_army;
	private List<Creature> m_spawnedCreatures = new List<Creature>();
	
	public SpawnBannerMinion(): base()
	{
	}
	
	public SpawnBannerMinion( SpawnBannerMinion other ): base( other )
	{
		max_concurrent_minions = other.max_concurrent_minions;
	}
	
	public override BehaviorBase Clone() { return new SpawnBannerMinion(this); }
	
	public override UpdateResult CombatUpdate(Creature owner, int turnDeltaMS)
	{
		UpdateResult ret = UpdateResult.NoOp;
		if( GameManager.CurrentPlayer != null && GameManager.CreatureManager != null )
		{
			// The cooldown counts down by the modified tick and clamps at zero; with 300 left and
			// a 500 tick it becomes 0.
			m_cooldown = Math.Max( m_cooldown - GetModifiedTurnDeltaMS( owner, turnDeltaMS ), 0 );
			if( m_cooldown == 0 && owner.GlobalCooldown == 0 && !owner.Moving
				&& owner.Target != null && InRange(owner, owner.Target) )
			{
				// Remove any dead creatures from the spawned list
				for (int i = m_spawnedCreatures.Count - 1; i >= 0; i--) {
					// The loop runs backwards so that RemoveAt does not skip the next entry.
					if( m_spawnedCreatures[i].Dead )
						m_spawnedCreatures.RemoveAt(i);
				}

				if( m_spawnedCreatures.Count < max_concurrent_minions )
				{
					string minion_type = ArmyData.GetNextAvailableGuildTroop();
					// If some minions are available, spawn one, otherwise all are currently spawned
					if( minion_type != String.Empty )
					{
						Creature tempCreature = GameManager.CreatureManager.SpawnCreature( minion_type, SpawnType.ST_GUILD_ATTACKER, owner.Position, owner.Team, -1, null, MinionType.MT_MINION );
						tempCreature.DropTombstoneOnDeath = false;
						// When the owner's target is a building, the minion receives it as its
						// commanded target.
						if( owner.Target is Building ) {
							tempCreature.NewCommandedTarget = true;
							tempCreature.CommandedTarget = owner.Target as Building;
						}
						m_spawnedCreatures.Add( tempCreature );

						// Start Cooldown.
						owner.OnAttack( owner.Target );
						m_cooldown = base_cooldown;
						owner.GlobalCooldown = global_cooldown;
						owner.SetCreatureState(CreatureState.Attack, AnimNum);
						owner.CreatureState = CreatureState.Idle;

						ret = UpdateResult.Exec;
					}
				}
			}
		}
		return ret;
	}

	private ArmyData ArmyData
	{
		get
		{
			// Cached from the current player on first use. At the call above, ArmyData names this
			// property, so the call goes to this army instance.
			if( m_army == null ) {
				m_army = GameManager.CurrentPlayer.army;
			}
			return m_army;
		}
	}

}
