/*
 * Donates the player's own creatures to the guild army. The player picks creatures into a queue,
 * the base view sends the queue when its countdown ends, and this subclass then starts a donation
 * cooldown. On a successful server response it moves the queued creatures out of the player's army
 * and into the guild army's Traveling counts. The cooldown is held twice: as remaining
 * milliseconds on m_army and as an absolute SyncClock deadline in m_cooldownTimeStamp, and
 * SetCooldown keeps the two in step. Here the queued amount is a plain count of creatures, one per
 * click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using dkprotocol;

public class GuildWindowTroopDonateView : GuildWindowTroopView
{
	/// <summary>
	/// Absolute SyncClock time at which the donation cooldown ends, or 0 when there is none;
	/// UpdateCoolDown recomputes the remaining milliseconds from it.
	/// </summary>
	private long m_cooldownTimeStamp;

	/// <summary>
	/// Seeds the cooldown from the player's stored expiration. For example, an expiration of 50000
	/// with the clock at 20000 gives a 30000 ms cooldown, while an expiration that has already
	/// passed sets it to 0.
	/// </summary>
	protected override void OnStarted()
	{
		if (GameManager.CurrentPlayer.guild_minion_donation_cooldown_expiration_ms > SyncClock.Current)
		{
			long cooldown = GameManager.CurrentPlayer.guild_minion_donation_cooldown_expiration_ms - SyncClock.Current;
			SetCooldown(cooldown);
		}
		else
		{
			SetCooldown(0);
		}
	}

	/// <summary>
	/// Replaces the base OnEnable and does not call it, so enabling this view only starts the troop
	/// donation hint sequence, and only when a tutorial controller exists.
	/// </summary>
	protected override void OnEnable()
	{
		// tutorial stuff -  
		if (MonoSingleton<TutorialController>.Instance != null)
		{
			MonoSingleton<TutorialController>.Instance.StartGuildWindowHintSequence(TutorialController.GuildWindowHintType.TROOP_DONATION);
		}
	}

	protected override void RefreshButtons()
	{
		uint icmp = m_army.GetArmyPopCap(GameManager.GuildData.GuildLevel);
		uint icma = m_army.GetArmyPop() + m_numQueued;
		
		// Every type grays out once the guild army's population plus the queued count reaches the
		// cap for the guild's level, or once the queue holds the maximum deposit amount.
		bool isButtonGrayed = icma >= icmp ||
			m_numQueued == GetMaxQueue();
		
		List<CreatureGridButton> spawnButtons = CreatureGrid.Buttons;
		for (int i = 0; i < spawnButtons.Count; ++i)
		{
			bool isUnitGrayed = isButtonGrayed;
			GuildCreatureGridButton tempButt = (GuildCreatureGridButton)spawnButtons[i];
			
			// Lock if we have none of this type
			if (!isUnitGrayed)
			{
				uint creatureCount = GameManager.CurrentPlayer.army.GetCount(tempButt.Creature, ArmyType.ARMY_USER);
				isUnitGrayed = creatureCount == 0;
				
				// Don't let the player queue more than he has of each creature
				if (!isUnitGrayed)
				{
					// A type grays out once its queued count equals the player's count of it; for
					// example, owning 3 with 3 queued leaves 0. The loop stops at the first entry
					// of that type because the queue keeps one entry per type.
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
			// The count shown is the guild army's total for the type, not the player's own count
			// that the graying above uses.
			tempButt.SetCreatureCount(m_army.GetCreatureTotalCount(tempButt.Creature));
		}
	}
	
	/// <summary>
	/// Sends the whole queue and at once starts the full configured cooldown, converted from
	/// seconds to milliseconds. A later server response may replace this value.
	/// </summary>
	protected override void SendArmyTransaction()
	{
		GuildController.SendCreatureDeposit(m_creatureQueue);
		SetCooldown(GameManager.CoreData.guild_variables.deposit_cooldown_time_secs * 1000);
	}
	
	protected override void RefreshTitle()
	{
		WindowTitle.text = StringTables.Guild["TROOP_DONATION_TITLE", m_army.GetArmyPop() + m_numQueued, m_army.GetArmyPopCap(GameManager.GuildData.GuildLevel)];
	}
	
	protected override void RefreshActionButtonText()
	{
		ActionButtonLabel.text = StringTables.Guild["TROOP_DONATE_BUTTON"];
	}

	/// <summary>
	/// Runs from the base Update while cooldown remains and rewrites the remaining milliseconds
	/// from the deadline. Once the deadline passes, SetCooldown(0) makes GetCurrentCoolDown return
	/// 0.
	/// </summary>
	protected override void UpdateCoolDown()
	{
		if (m_cooldownTimeStamp > SyncClock.Current)
		{
			m_army.DonateCooldownRemainingMS = (ulong)(m_cooldownTimeStamp - SyncClock.Current);
		}
		else
		{
			SetCooldown(0);
		}
	}
	
	protected override float GetCurrentCoolDown()
	{
		// Converts milliseconds to seconds; for example, 1500 ms gives 1.5.
		return (float)(m_army.DonateCooldownRemainingMS / 1000.0);
	}
	
	protected override float GetCoolDownMax()
	{
		return GameManager.CoreData.guild_variables.deposit_cooldown_time_secs;
	}
	
	protected override void DeQueue(string creature)
	{
		// Each click queues exactly one creature, so both Queue and DeQueue move the count by one
		// whatever the type.
		--m_numQueued;
	}
	
	protected override void Queue(string creature)
	{
		++m_numQueued;
	}
	
	protected override uint GetMaxQueue()
	{
		return GameManager.CoreData.guild_variables.max_troop_deposit_amount;
	}
	
	/// <summary>
	/// On success, each queued type's count is added to the matching guild army entry's Traveling
	/// count, or a new entry is built from the queue item. The same number is then removed from the
	/// player's user army and from spawned creatures. A cooldown status only applies the server's
	/// duration, and any other status clears the cooldown.
	/// </summary>
	protected override void OnCreatureTransactionReceived(GuildArmyTransactionResponse msg)
	{
		if (msg.status == GuildArmyTransactionResponse.ResponseStatus.SUCCESS)
		{
			TelemetryManager.LogGuildCreatureDonations(m_creatureQueue);
			AudioController.PostEvent(AudioController.Ui.GuildDonate);

			//Update the army view 
			for(int i=0; i < m_creatureQueue.Count; ++i)
			{
				bool found = false;
				var creatureTransacted = m_creatureQueue[i];
				for(int jj= 0; jj < m_army.Creatures.Count; ++jj)
				{
					if(m_army.Creatures[jj].Type == creatureTransacted.creature_type)
					{
						m_army.Creatures[jj].Traveling += creatureTransacted.creature_count;
						found = true;
						break;
					}
				}

				if(!found)
				{
					GuildArmy.GuildArmyCreature army = new GuildArmy.GuildArmyCreature();
					army.Set(creatureTransacted);
					m_army.Creatures.Add(army);
				}
				//Remove the player's creatures
				GameManager.CurrentPlayer.army.Remove(creatureTransacted.creature_type, (int)creatureTransacted.creature_count, ArmyType.ARMY_USER);
				int removedCreatures = 0;
				List<Creature> creatureList = GameManager.CreatureManager.GetAllCreaturesOfType(creatureTransacted.creature_type);
				// Removes up to the donated count of spawned creatures of this type. Guild
				// defenders are skipped and do not count toward that limit.
				foreach(var creature in creatureList)
				{
					//Just in case a user has a minion deployed while the minion is being donated
					if(!creature.IsGuildDefender)
					{	
						GameManager.CreatureManager.RemoveCreature(creature);
						if(++removedCreatures >= creatureTransacted.creature_count)
						{
							break;
						}
					}
				}
			}
			// The message shows the configured deposit cooldown, not the duration sent by the
			// server.
			CenterScreenMessage.QueueCenterMessage(StringTables.Guild["TROOP_DONATE_TRAVELING", 
			                                                          DkUtil.FormatShortTimerTextS(GameManager.CoreData.guild_variables.deposit_cooldown_time_secs, 1)]
			                                       , AudioController.Voice.GuildLend);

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

	/// <summary>
	/// Runs after the base copies a received army into m_army, and on enable; it rebuilds the
	/// deadline from whatever remaining milliseconds m_army holds then.
	/// </summary>
	protected override void OnGuildArmyReceived()
	{
		SetCooldownTimeStamp();
	}

	/// <summary>
	/// Stores the remaining milliseconds before rebuilding the deadline, because
	/// SetCooldownTimeStamp reads that field. For example, 30000 ms with the clock at 1000 gives a
	/// deadline of 31000.
	/// </summary>
	private void SetCooldown(long ms)
	{
		m_army.DonateCooldownRemainingMS = (ulong)ms;
		SetCooldownTimeStamp();
	}

	private void SetCooldownTimeStamp()
	{
		if (m_army.DonateCooldownRemainingMS > 0)
		{
			m_cooldownTimeStamp = (long)m_army.DonateCooldownRemainingMS + SyncClock.Current;
		}
		else
		{
			m_cooldownTimeStamp = 0;
		}
	}
}
