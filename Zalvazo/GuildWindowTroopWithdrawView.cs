/*
 * Withdraws creatures from the player's guild deposit and spawns them in the dungeon as guild
 * defenders, building on the shared troop window base. Unlike donation, the queued amount is
 * counted in population cost. Graying and the queue limit are measured against the dungeon's guild
 * population cap minus the guild population already spawned. The withdrawal cooldown is held as
 * remaining milliseconds on m_army plus an absolute SyncClock deadline. A gem-paid reset request
 * can clear both once the server confirms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using dkprotocol;

public class GuildWindowTroopWithdrawView : GuildWindowTroopView
{
	public UIResourceDisplay ResourceDisplay;

	/// <summary>
	/// Absolute SyncClock time at which the withdrawal cooldown ends, or 0 when there is none.
	/// </summary>
	private long m_cooldownTimeStamp;

	/// <summary>
	/// Replaces the base OnEnable and does not call it, so enabling this view only starts the troop
	/// withdrawal hint sequence.
	/// </summary>
	protected override void OnEnable()
	{
		// tutorial stuff -  
		if (MonoSingleton<TutorialController>.Instance != null)
		{
			MonoSingleton<TutorialController>.Instance.StartGuildWindowHintSequence(TutorialController.GuildWindowHintType.TROOP_WITHDRAWAL);
		}
	}

	protected override void OnStarted()
	{
		// Shows the gem cost of a reset and subscribes to the reset response, which OnDestroyed
		// removes. It then seeds the cooldown from the player's stored withdrawal expiration, the
		// same way the donation view does.
		ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)GameManager.CoreData.guild_variables.withdrawal_accelerate_cost);

		GuildController.ResetArmyWithdrawalCooldownResponseReceived += GuildController_OnResetArmyWithdrawalCooldownResponse;
		if (GameManager.CurrentPlayer.guild_minion_withdrawal_cooldown_expiration_ms > SyncClock.Current)
		{
			long cooldown = GameManager.CurrentPlayer.guild_minion_withdrawal_cooldown_expiration_ms - SyncClock.Current;
			SetCooldown(cooldown);
		}
		else
		{
			SetCooldown(0);
		}
	}

	protected override void OnDestroyed()
	{
		GuildController.ResetArmyWithdrawalCooldownResponseReceived -= GuildController_OnResetArmyWithdrawalCooldownResponse;
	}

	protected override void RefreshButtons()
	{
		uint icma = m_army.GetArmyDepositedPop();

		// icma starts as the guild army's deposited population and has the queued amount taken off
		// only when that would not go below zero.
		if (m_numQueued <= icma)
		{
			icma -= m_numQueued;
		}
		
		uint icmp = GameManager.DungeonData.GuildPopCap;
		// icd is the spawned guild population plus the queued amount. Every type grays out once
		// icma is 0 or icd equals icmp.
		uint icd = GameManager.CreatureManager.GetTotalGuildSpawnedPopulation() + m_numQueued;
		
		bool isButtonGrayed = icma == 0 ||
			icd == icmp;
		
		List<CreatureGridButton> spawnButtons = CreatureGrid.Buttons;
		for (int i = 0; i < spawnButtons.Count; ++i)
		{
			bool isUnitGrayed = isButtonGrayed;
			GuildCreatureGridButton tempButt = (GuildCreatureGridButton)spawnButtons[i];
			
			// Lock if we have none of this type
			uint creatureCount = m_army.GetCreatureDepositedCount(tempButt.Creature);
			if (!isUnitGrayed)
			{
				uint popCost = GameManager.CoreData.GetTieredCreatureData(tempButt.Creature).pop_cost;
				// A type also grays out when its pop cost would push icd over icmp. For example,
				// icmp 20 and icd 18 with a cost of 3 gives 21, so that type grays out.
				isUnitGrayed = creatureCount == 0 || popCost + icd > icmp;
				
				// Don't let the player queue more than he has of each creature
				if (!isUnitGrayed)
				{
					// A type grays out once its queued count equals its deposited count.
					for (int y = 0; y < m_creatureQueue.Count; ++y)
					{
						if (m_creatureQueue[y].creature_type == tempButt.Creature)
						{
							if ((creatureCount - m_creatureQueue[y].creature_count) == 0)
							{
								isUnitGrayed = true;
							}
							break;
						}
					}
				}
			}
			
			tempButt.SetEnabled(!isUnitGrayed);
			tempButt.SetGrayscale(isUnitGrayed);
			tempButt.SetTier(GameManager.CurrentPlayer.GetCreatureTier(tempButt.Creature));
			// Shows the type's deposited count, which is also the count used for graying.
			tempButt.SetCreatureCount(creatureCount);
		}
	}
	
	protected override void SendArmyTransaction()
	{
		GuildController.SendCreatureWithdrawal(m_creatureQueue);
		// Sends the queue and starts the full withdrawl cooldown in milliseconds; a later server
		// response may replace it.
		SetCooldown(GameManager.CoreData.guild_variables.withdrawl_cooldown_time_secs * 1000);
	}
	
	protected override void RefreshTitle()
	{
		WindowTitle.text = StringTables.Guild["TROOP_WITHDRAW_TITLE",
			GameManager.CreatureManager.GetTotalGuildSpawnedPopulation() + m_numQueued, GameManager.DungeonData.GuildPopCap];
	}
	
	protected override void RefreshActionButtonText()
	{
		ActionButtonLabel.text = StringTables.Guild["TROOP_WITHDRAW_BUTTON"];
	}
	protected override void UpdateCoolDown()
	{
		if (m_cooldownTimeStamp > SyncClock.Current)
		{
			m_army.WithdrawalCooldownRemainingMs = (ulong)(m_cooldownTimeStamp - SyncClock.Current);
		}
		else
		{
			SetCooldown(0);
		}
	}
	
	protected override float GetCurrentCoolDown()
	{
		return (float)(m_army.WithdrawalCooldownRemainingMs / 1000.0);
	}
	
	protected override float GetCoolDownMax()
	{
		return GameManager.CoreData.guild_variables.withdrawl_cooldown_time_secs;
	}
	
	protected override void DeQueue(string creature)
	{
		// The queued amount moves by the type's pop cost in both directions. For example, queuing
		// two creatures of cost 3 makes m_numQueued 6, and cancelling one makes it 3.
		m_numQueued -= GameManager.CoreData.GetTieredCreatureData(creature).pop_cost;
	}
	
	protected override void Queue(string creature)
	{
		m_numQueued += GameManager.CoreData.GetTieredCreatureData(creature).pop_cost;
	}
	
	protected override uint GetMaxQueue()
	{
		// Room left under the cap; for example, a cap of 20 with 14 already spawned gives 6.
		uint icmp = GameManager.DungeonData.GuildPopCap;
		uint icd = GameManager.CreatureManager.GetTotalGuildSpawnedPopulation();
		return icmp - icd;
	}
	
	protected override void OnCreatureTransactionReceived(GuildArmyTransactionResponse msg)
	{
		// On success, each queued count is taken off the matching army entry's Deposited count,
		// and types with no entry are skipped. The same count is added to the player's guild army,
		// and one guild defender per creature is spawned at guild_lair. A server cooldown is
		// applied when one is given.
		if (msg.status == GuildArmyTransactionResponse.ResponseStatus.SUCCESS)
		{
			TelemetryManager.LogGuildCreatureWithdrawals(m_creatureQueue);
			AudioController.PostEvent(AudioController.Ui.GuildWithdraw);
			//Update the army view 

			for(int i=0; i < m_creatureQueue.Count; ++i)
			{
				var creatureTransacted = m_creatureQueue[i];
				
				// find creature in army model
				for(int jj= 0; jj < m_army.Creatures.Count; ++jj)
				{
					if(m_army.Creatures[jj].Type == creatureTransacted.creature_type)
					{
						m_army.Creatures[jj].Deposited -= creatureTransacted.creature_count;
						break;
					}
				}
				
				//Add the player's creatures
				GameManager.CurrentPlayer.army.Add(creatureTransacted.creature_type, creatureTransacted.creature_count, ArmyType.ARMY_GUILD);
				
				for(int j=0; j < creatureTransacted.creature_count; ++j)
				{
					GameManager.CreatureManager.SpawnCreature(creatureTransacted.creature_type, SpawnType.ST_GUILD_DEFENDER,
					                                          "guild_lair", Creature.TeamType.Defensive, -1, MinionType.MT_MINION);
				}
			}
			
			if (msg.cooldown_duration_msSpecified)
			{
				SetCooldown((long) msg.cooldown_duration_ms);
			}
		}
		else if (msg.status == GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT)
		{
			if (msg.cooldown_duration_msSpecified)
			{
				SetCooldown((long) msg.cooldown_duration_ms);
			}
		}
		else
		{
			SetCooldown(0);
		}
	}

	private void RushCoolDownClicked()
	{
		// Does nothing without a cooldown, and stops when NotifyPurchaseMoreGems returns true.
		// Otherwise it asks the server for a reset, and the cooldown is cleared only when the
		// response arrives.
		if (GetCurrentCoolDown() <= 0)
			return;
	
		if (DkUtil.NotifyPurchaseMoreGems(GameManager.CoreData.guild_variables.withdrawal_accelerate_cost))
		{
			return;
		}

		GuildController.SendResetArmyWithdrawalCooldownRequest();
	}

	public void GuildController_OnResetArmyWithdrawalCooldownResponse(ResetArmyWithdrawalCooldownResponse msg)
	{
		// Both success and no-cooldown-in-effect clear the local cooldown and hide the overlay;
		// any other status leaves the cooldown running.
		if (msg.status == ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS	||
			msg.status == ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
		{
			SetCooldown(0);
			HideCoolDownOverlay();
		}
	}

	/// <summary>
	/// Stores the remaining milliseconds before rebuilding the deadline, because
	/// SetCooldownTimeStamp reads that field.
	/// </summary>
	private void SetCooldown(long ms)
	{
		m_army.WithdrawalCooldownRemainingMs = (ulong)ms;
		SetCooldownTimeStamp();
	}

	private void SetCooldownTimeStamp()
	{
		if (m_army.WithdrawalCooldownRemainingMs > 0)
		{
			m_cooldownTimeStamp = (long)m_army.WithdrawalCooldownRemainingMs + SyncClock.Current;
		}
		else
		{
			m_cooldownTimeStamp = 0;
		}
	}
}
