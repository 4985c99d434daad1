/*
 * Lets the player take creatures deposited in the guild army back into their dungeon as guild
 * defenders. It supplies the withdraw-specific hooks of GuildWindowManageTroopsDialog. Queue and
 * DeQueue total the population cost of m_creatureQueue in m_numQueued. RefreshButtons enables each
 * creature against the guild population cap, the withdrawal cooldown and m_countdown.
 * SendArmyTransaction sends the queue and starts the cooldown locally. The response then spawns
 * the creatures or resynchronises the cooldown. A separate rush path spends gems to reset the
 * cooldown, optionally after a cancellable countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using dkprotocol;

public class GuildWindowWithdrawTroopsDialog : GuildWindowManageTroopsDialog
{
	public GameObject CoolDownParent;
	public GameObject RushTimeParent;
	public UISlider RushTimeSlider;
	public UIResourceDisplay ResourceDisplay;

	/// <summary>
	/// Seconds left in the rush confirmation countdown; 0 means no countdown is running.
	/// </summary>
	float m_rushTime;

	protected override void OnStarted()
	{
		// Shows the gem price of rushing the cooldown; the response subscription is undone in
		// OnDestroyed.
		ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int) GameManager.CoreData.guild_variables.withdrawal_accelerate_cost);

		GuildController.ResetArmyWithdrawalCooldownResponseReceived += GuildController_OnResetArmyWithdrawalCooldownResponse;
	}

	protected override void OnDestroyed()
	{
		GuildController.ResetArmyWithdrawalCooldownResponseReceived -= GuildController_OnResetArmyWithdrawalCooldownResponse;
	}

	protected override void OnEnabled()
	{
		if( MonoSingleton<TutorialController>.Instance != null )
		{
			MonoSingleton<TutorialController>.Instance.StartGuildWindowHintSequence( TutorialController.GuildWindowHintType.TROOP_WITHDRAWAL );
		}
	}

	protected override void OnUpdated()
	{
		// Counts the rush bar down each frame and sends the rush when it runs out. With
		// rush_timer_s = 3, the slider reads 0.5 after 1.5 s.
		if (m_rushTime > 0f)
		{
			m_rushTime -= Time.deltaTime;
			if (m_rushTime <= 0f)
			{
				RushCoolDown();
			}
			else
			{
				RushTimeSlider.sliderValue = m_rushTime / GameManager.CoreData.rush_timer_s;
			}
		}
	}

	protected override void OnDisabled()
	{
		ClearQueueLabels();
		// Cancelling here stops a half-finished rush countdown from resuming when the dialog is
		// shown again.
		CancelRushClicked();
	}

	void ClearQueueLabels()
	{
		List<CreatureGridButton> creatureButtons = CreatureGrid.Buttons;
		for (int i = 0; i < creatureButtons.Count; i++)
		{
			// The cast requires every grid button to be a GuildCreatureGridButton; any other type
			// throws.
			var button = (GuildCreatureGridButton) creatureButtons[i];
			button.SetCreatureCountInQueue(0u);
		}
	}

	void OnCloseButtonClicked()
	{
		BackKeyController.GoBack();
	}

	public void ShowDialog()
	{
		GuildController.SendGuildArmyTotalRequest();

		// Seeds the local army copy from GameManager.GuildArmy only when it is empty, so queued
		// state survives reopening.
		if (m_army.Creatures.Count == 0)
		{
			m_army.Set(GameManager.GuildArmy);
		}

		gameObject.SetActive(true);
	}

	public void HideDialog()
	{
		gameObject.SetActive(false);
	}

	protected override void RefreshButtons()
	{
		// Do population adjusting check
		uint adjustedMaxPopCap = GameManager.DungeonData.GuildPopCap;
		uint adjustedCapacity = GameManager.CreatureManager.GetTotalGuildSpawnedPopulation() + m_numQueued;
		// Counts as full only on exact equality with the cap; the per-creature check below catches
		// a creature whose cost would go past it.
		bool capacityFull = (adjustedCapacity == adjustedMaxPopCap);
		bool cooldownActive = false;
		if( !GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.HasElapsed )
		{
			cooldownActive = true;
		}

		List<CreatureGridButton> creatureButtons = CreatureGrid.Buttons;
		for (int i = 0; i < creatureButtons.Count; i++)
		{
			bool creatureIsDisabled = capacityFull || cooldownActive || m_countdown > 0f;
			var button = (GuildCreatureGridButton) creatureButtons[i];
			uint creatureCount = m_army.GetCreatureDepositedCount(button.Creature);

			if (!creatureIsDisabled)
			{
				// determine creature needs overview
				uint creaturePopCost = GameManager.CoreData.GetTieredCreatureData(button.Creature).pop_cost;
				// With a cap of 50, 40 spawned and 6 queued, used capacity is 46. A creature
				// costing 5 gives 51 and is disabled, while one costing 4 reaches exactly 50 and
				// stays enabled.
				creatureIsDisabled = creatureCount == 0u ||
				                     (creaturePopCost + adjustedCapacity) > adjustedMaxPopCap;

				if (!creatureIsDisabled)
				{
					// determine if there are enough creatures to select
					// i.e. if there are enough created in that section of the queue
					for (int j = 0; j < m_creatureQueue.Count; j++)
					{
						if (m_creatureQueue[j].creature_type == button.Creature)
						{
							// When every deposited creature of this type is already queued, such
							// as 3 deposited and 3 queued, none are left to pick.
							uint count = creatureCount - m_creatureQueue[j].creature_count;
							if (count == 0u)
							{
								creatureIsDisabled = true;
							}
							break;
						}
					}
				}
			}

			button.SetEnabled(!creatureIsDisabled);
			button.SetGrayscale(creatureIsDisabled);
			button.SetTier(GameManager.CurrentPlayer.GetCreatureTier(button.Creature), true);
			button.SetCreatureCountBottomLabel(creatureCount);

			// For a queued type, the bottom label set above is replaced by the count still
			// available, and the queue count and cancel button are shown.
			for (int j = 0; j < m_creatureQueue.Count; j++)
			{
				if (m_creatureQueue[j].creature_type == button.Creature)
				{
					button.SetCreatureCountInQueue(m_creatureQueue[j].creature_count);
					uint count = creatureCount - m_creatureQueue[j].creature_count;
					button.SetCreatureCountBottomLabel(count);
					button.CancelButton.SetActive(true);
					break;
				}
			}
		}

		SetActionButtonEnabled(m_creatureQueue.Count > 0);
	}

	protected override void SendArmyTransaction()
	{
		GuildController.SendCreatureWithdrawal(m_creatureQueue);
		m_sentMessage = true;
		// Starts the cooldown locally as soon as the request goes out, converting seconds to
		// milliseconds. The response later replaces or clears it.
		GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.Start(
			GameManager.CoreData.guild_variables.withdrawl_cooldown_time_secs * 1000u,
			GameManager.CurrentPlayer.CalcTimerSpeed( AdjustableTimer.TimerType.GuildDonations ) );
	}

	protected override void RefreshPrompt()
	{
		CapacityPrompt.text = StringTables.Guild["TROOP_WITHDRAW_PROMPT",
			GameManager.CreatureManager.GetTotalGuildSpawnedPopulation() + m_numQueued,
			GameManager.DungeonData.GuildPopCap];
	}

	protected override void RefreshActionButtonText()
	{
		ActionButtonLabel.text = StringTables.Guild["TROOP_WITHDRAW_BUTTON"];
	}

	protected override float GetCurrentCoolDown()
	{
		return GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.TimeRemainingMS / 1000f;
	}

	protected override float GetCooldownPercent()
	{
		return GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.PercentComplete;
	}

	protected override void DeQueue(string creature)
	{
		// m_numQueued holds population cost, not creature count; two creatures costing 3 each add
		// 6.
		m_numQueued -= GameManager.CoreData.GetTieredCreatureData(creature).pop_cost;
	}

	protected override void Queue(string creature)
	{
		m_numQueued += GameManager.CoreData.GetTieredCreatureData(creature).pop_cost;
	}

	protected override uint GetMaxQueue()
	{
		// determine capacity based on max dungeon capacity
		uint maxArmyCap = GameManager.DungeonData.GuildPopCap;
		uint activeArmyCount = GameManager.CreatureManager.GetTotalGuildSpawnedPopulation();
		// Room left under the guild population cap before anything is queued.
		return maxArmyCap - activeArmyCount;
	}

	protected override void OnCreatureTransactionReceived(GuildArmyTransactionResponse msg)
	{
		if (msg.status == GuildArmyTransactionResponse.ResponseStatus.SUCCESS)
		{
			TelemetryManager.LogGuildCreatureWithdrawals(m_creatureQueue);
			AudioController.PostEvent(AudioController.UiPanels.GuildWithdraw);
			AudioController.PostEvent(AudioController.Voice.GuildTake);

			for (int i = 0; i < m_creatureQueue.Count; i++)
			{
				GuildCreatureCount withdrawal = m_creatureQueue[i];

				// remove from deposited
				for (int j = 0; j < m_army.Creatures.Count; j++)
				{
					if (m_army.Creatures[j].Type == withdrawal.creature_type)
					{
						// Only the first entry of a matching type is reduced.
						m_army.Creatures[j].Deposited -= withdrawal.creature_count;
						break;
					}
				}

				GameManager.CurrentPlayer.army.Add(withdrawal.creature_type, withdrawal.creature_count, ArmyType.ARMY_GUILD);

				// One spawn per withdrawn creature, as a defensive guild defender at "guild_lair".
				for (uint w = 0; w < withdrawal.creature_count; w++)
				{
					GameManager.CreatureManager.SpawnCreature(withdrawal.creature_type, SpawnType.ST_GUILD_DEFENDER,
						"guild_lair", Creature.TeamType.Defensive, -1, MinionType.MT_MINION);
				}
			}

			if (msg.cooldown_start_time_msSpecified)
			{
				// When the server sends cooldown fields, they replace the local timer started in
				// SendArmyTransaction.
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.start_time_ms = msg.cooldown_start_time_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.duration_ms = (long)msg.cooldown_duration_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.acceleration_ms = msg.cooldown_acceleration_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.speed_percent = (int)msg.cooldown_speed_percent;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.speed_change_time_ms = msg.cooldown_speed_change_timestamp_ms;
			}
		}
		else if (msg.status == GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT)
		{
			if (msg.cooldown_start_time_msSpecified)
			{
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.start_time_ms = msg.cooldown_start_time_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.duration_ms = (long)msg.cooldown_duration_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.acceleration_ms = msg.cooldown_acceleration_ms;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.speed_percent = (int)msg.cooldown_speed_percent;
				GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.speed_change_time_ms = msg.cooldown_speed_change_timestamp_ms;
			}

			// On a cooldown refusal the timer is synced and totals are requested again.
			GuildController.SendGuildArmyTotalRequest();
		}
		else
		{
			// Other failures clear the locally started cooldown and refresh totals from the
			// server.
			GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.Clear();
			GuildController.SendGuildArmyTotalRequest();
		}
	}

	void RushCoolDownClicked()
	{
		// Nothing to rush when no cooldown remains.
		if (GetCurrentCoolDown() <= 0f)
		{
			return;
		}

		uint cost = GameManager.CoreData.guild_variables.withdrawal_accelerate_cost;

		// When this returns true, the rush stops here.
		if (DkUtil.NotifyPurchaseMoreGems(cost))
		{
			return;
		}

		// Expensive rushes with gem notifications on first show a countdown bar that
		// CancelRushClicked can stop. Otherwise the request goes out at once.
		if (cost >= GameManager.CoreData.rush_timer_min_gems && GameSettingsWindow.GemNotifications)
		{
			CoolDownParent.SetActive(false);
			RushTimeParent.SetActive(true);
			m_rushTime = GameManager.CoreData.rush_timer_s;
		}
		else
		{
			RushCoolDown();
		}
	}

	void CancelRushClicked()
	{
		CoolDownParent.SetActive(true);
		RushTimeParent.SetActive(false);
		m_rushTime = 0f;
	}

	void RushCoolDown()
	{
		CoolDownParent.SetActive(true);
		RushTimeParent.SetActive(false);
		m_rushTime = 0f;
		GuildController.SendResetArmyWithdrawalCooldownRequest();
	}

	public void GuildController_OnResetArmyWithdrawalCooldownResponse(ResetArmyWithdrawalCooldownResponse msg)
	{
		// if the request was successful local data didn't match server and / or server data was reset so clear cooldown
		if (msg.status == ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS ||
		    msg.status == ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
		{
			GameManager.CurrentPlayer.guild_minion_withdrawl_cooldown_timer.Clear();
			HideCoolDownOverlay();
		}

		// Runs whatever the status, so the queue, labels and buttons reflect the outcome. Labels
		// are zeroed before RefreshButtons sets counts for the types still queued.
		RefreshQueue();
		ClearQueueLabels();
		RefreshButtons();
	}
}
