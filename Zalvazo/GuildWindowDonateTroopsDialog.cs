/*
 * Turns the shared troop-management dialog into a dialog for donating creatures to the guild army.
 * The base class calls the overridden hooks for startup, enable, per-frame update and refresh, and
 * this class fills them with donation rules: a pop cap, a maximum queue size, and a cooldown timer
 * stored on the current player. After the server accepts a donation, the queued creatures move
 * into the local guild army as traveling and leave the player's own army. A paid rush, which can
 * include its own cancellable countdown, asks the server to reset the cooldown, and the reply
 * handler clears the timer and refreshes the buttons.
 */
using UnityEngine;
using System;
using dkprotocol;
using System.Collections.Generic;

public class GuildWindowDonateTroopsDialog : GuildWindowManageTroopsDialog
{
	public UIResourceDisplay ResourceDisplay;
	public GameObject CoolDownParent;
	public GameObject RushTimeParent;
	public UISlider RushTimeSlider;
		
	/// <summary>
	/// Seconds left in the cancellable rush countdown; zero means no rush is pending.
	/// </summary>
	private float m_rushTime = 0;

	protected override void OnStarted()
	{
		ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)GameManager.CoreData.guild_variables.donation_accelerate_cost, 0);
		// This subscription stays for the object's lifetime and is removed in OnDestroyed, so
		// replies are handled even while the dialog is hidden.
		GuildController.ResetArmyDonationCooldownResponseReceived += GuildController_OnResetArmyDonationCooldownResponse;
	}

	protected override void OnDestroyed()
	{
		GuildController.ResetArmyDonationCooldownResponseReceived -= GuildController_OnResetArmyDonationCooldownResponse;
	}

	protected override void OnEnabled()
	{	
		BackKeyController.PushNavigationCallback(OnCloseButtonClicked);

		if(MonoSingleton<TutorialController>.Instance != null)
			MonoSingleton<TutorialController>.Instance.StartGuildWindowHintSequence(TutorialController.GuildWindowHintType.TROOP_DONATION);
	}

	protected override void OnUpdated()
	{
		// When the countdown runs out, RushCoolDown sends the reset request; until then, the
		// slider shows the fraction remaining.
		if(m_rushTime > 0)
		{
			m_rushTime -= Time.deltaTime;
			if(m_rushTime <= 0)
				RushCoolDown();
			else
				RushTimeSlider.sliderValue = m_rushTime / GameManager.CoreData.rush_timer_s;
		}
	}

	protected override void OnDisabled()
	{
		ClearQueueLabels();
		// Hiding the dialog also cancels any pending rush, so it is never sent after the dialog
		// closes.
		CancelRushClicked();
	}

	private void ClearQueueLabels()
	{
		List<CreatureGridButton> buttons = CreatureGrid.Buttons;
		for(int i = 0; i < buttons.Count; ++i)
		{
			GuildCreatureGridButton button = (GuildCreatureGridButton)buttons[i];
			button.SetCreatureCountInQueue(0);
		}
	}

	private void OnCloseButtonClicked()
	{
		BackKeyController.RemoveAllLastWithTarget(this);
		HideDialog();
	}

	public void ShowDialog()
	{
		GuildController.SendGuildArmyTotalRequest();
		// The local army is copied from GameManager.GuildArmy only when it is empty; the total
		// request sent just before asks the server for fresh numbers.
		if (m_army.Creatures.Count == 0)
			m_army.Set(GameManager.GuildArmy);

		SetGuildChatInputState(false);
		gameObject.SetActive(true);
	}

	public void HideDialog()
	{
		SetGuildChatInputState(true);
		gameObject.SetActive(false);
	}

	private void SetGuildChatInputState(bool state)
	{
		// Chat input is turned off while this dialog is shown, so taps do not reach the chat box
		// behind it; the method returns if the guild window is missing.
		if (MonoSingleton<BuildUIController>.Instance == null || MonoSingleton<BuildUIController>.Instance.GuildWindow == null)
			return;
		GuildWindow guildWindow = MonoSingleton<BuildUIController>.Instance.GuildWindow.GetComponentInChildren<GuildWindow>();
		if(guildWindow.ChatView.gameObject.activeSelf && guildWindow.ChatView.InputBox != null && guildWindow.ChatView.InputBox.collider != null)
			guildWindow.ChatView.InputBox.collider.enabled = state;
	}

	protected override void RefreshButtons()
	{
		uint maxNumberOfTroops = m_army.GetArmyPopCap(GameManager.GuildData.GuildLevel);
		uint armyPops = m_army.GetArmyPop() + m_numQueued;
		// The donation is full when the army plus the queue reaches the cap, or when the queue
		// holds exactly the maximum deposit amount.
		bool troopsAtCapacity = (armyPops >= maxNumberOfTroops) || (m_numQueued == GetMaxQueue());
		bool donationMaterialTimerRunning = GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.HasElapsed == false;

		List<CreatureGridButton> buttons = CreatureGrid.Buttons;
		for(int i = 0; i < buttons.Count; ++i)
		{
			// Any global block (capacity, a running cooldown, or the base class's m_countdown)
			// disables every button before the per-creature checks run.
			bool disable = troopsAtCapacity || donationMaterialTimerRunning || m_countdown > 0;
			GuildCreatureGridButton button = (GuildCreatureGridButton)buttons[i];
			uint creatureCount = GameManager.CurrentPlayer.army.GetCount(button.Creature, ArmyType.ARMY_USER);

			if (disable == false)
			{
				disable = (creatureCount == 0);
				if (!disable)
				{
					for (int j = 0; j < m_creatureQueue.Count; j++)
					{
						if (m_creatureQueue[j].creature_type == button.Creature)
						{
							// A creature type is disabled once all owned units are queued; for
							// example, 5 owned and 5 queued leaves 0.
							if (creatureCount - m_creatureQueue[j].creature_count == 0)
							{
								disable = true;
							}
							break;
						}
					}
				}
			}

			button.SetEnabled(!disable);
			button.SetGrayscale(disable);
			button.SetTier(GameManager.CurrentPlayer.GetCreatureTier(button.Creature));
			button.SetCreatureCountBottomLabel(creatureCount);
			
			// For a queued type, the bottom label shows the units left after the queue, and the
			// cancel button is shown.
			for(int j = 0; j < m_creatureQueue.Count; ++j)
			{
				if(m_creatureQueue[j].creature_type == button.Creature)
				{
					button.SetCreatureCountInQueue(m_creatureQueue[j].creature_count);
					uint availableCreatures = creatureCount - m_creatureQueue[j].creature_count;
					button.SetCreatureCountBottomLabel(availableCreatures);
					button.CancelButton.SetActive(true);
					break;
				}
			}
		}
		SetActionButtonEnabled(m_creatureQueue.Count > 0);
	}

	protected override void SendArmyTransaction()
	{
		GuildController.SendCreatureDeposit(m_creatureQueue);
		m_sentMessage = true;

		// The cooldown starts locally at once, converted from seconds to milliseconds (300 s
		// becomes 300000), and uses the player's GuildDonations timer speed.
		GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.Start(GameManager.CoreData.guild_variables.deposit_cooldown_time_secs * 1000, GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.GuildDonations));
	}

	protected override void RefreshPrompt()
	{
		CapacityPrompt.text = StringTables.Guild["TROOP_DONATION_PROMPT", GameManager.CoreData.guild_variables.max_troop_deposit_amount, 
			m_army.GetArmyPop() + m_numQueued, m_army.GetArmyPopCap(GameManager.GuildData.GuildLevel)];
	}

	protected override void RefreshActionButtonText()
	{
		ActionButtonLabel.text = StringTables.Guild["TROOP_DONATE_BUTTON"];
	}

	protected override float GetCurrentCoolDown()
	{
		return GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.TimeRemainingMS / 1000f;
	}

	protected override float GetCooldownPercent()
	{
		return GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.PercentComplete;
	}

	protected override void DeQueue(string creature)
	{
		// Only a count is tracked here; the base class keeps the per-type queue in
		// m_creatureQueue.
		m_numQueued--;
	}

	protected override void Queue(string creature)
	{
		m_numQueued++;
	}

	protected override uint GetMaxQueue()
	{
		return GameManager.CoreData.guild_variables.max_troop_deposit_amount;
	}

	/// <summary>
	/// On success, each queued entry is added to the local guild army as traveling, removed from
	/// the player's army, and removed from the spawned creatures.
	/// </summary>
	protected override void OnCreatureTransactionReceived(GuildArmyTransactionResponse msg)
	{
		if (msg.status == GuildArmyTransactionResponse.ResponseStatus.SUCCESS)
		{
			TelemetryManager.LogGuildCreatureDonations(m_creatureQueue);
			AudioController.PostEvent(AudioController.UiPanels.GuildDonate);

			for (int i = 0; i < m_creatureQueue.Count; i++)
			{
				bool added = false;
				GuildCreatureCount queued = m_creatureQueue[i];
				for (int j = 0; j < m_army.Creatures.Count; j++)
				{
					if (m_army.Creatures[j].Type == queued.creature_type)
					{
						m_army.Creatures[j].Traveling += queued.creature_count;
						added = true;
						break;
					}
				}

				// A type that is not yet in the guild army gets a new entry built from the queued
				// count.
				if (!added)
				{
					GuildArmy.GuildArmyCreature newCreature = new GuildArmy.GuildArmyCreature();
					newCreature.Set(queued);
					m_army.Creatures.Add(newCreature);
				}

				GameManager.CurrentPlayer.army.Remove(queued.creature_type, (int)queued.creature_count, ArmyType.ARMY_USER);

				// Only non-defender creatures are removed, and the loop stops once as many have
				// been removed as were donated.
				int numBattleCreaturesRemoved = 0;
				List<Creature> creatures = GameManager.CreatureManager.GetAllCreaturesOfType(queued.creature_type);
				foreach(Creature creature in creatures)
				{
					if (!creature.IsGuildDefender)
					{
						GameManager.CreatureManager.RemoveCreature(creature);
						if (++numBattleCreaturesRemoved >= (int)queued.creature_count)
							break;
					}
				}

				GameManager.PendingGuildData.thisPlayer.minionsDonated += queued.creature_count;
			}

			CenterScreenMessage.QueueCenterMessage(StringTables.Guild["TROOP_DONATE_TRAVELING", DkUtil.FormatShortTimerTextS((float)GameManager.CoreData.guild_variables.deposit_cooldown_time_secs)], AudioController.Voice.GuildLend, false);

			// When the reply carries cooldown fields, they replace the timer that
			// SendArmyTransaction started locally.
			if(msg.cooldown_start_time_msSpecified)
			{
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.start_time_ms = msg.cooldown_start_time_ms;
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.duration_ms = (long)msg.cooldown_duration_ms;
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.acceleration_ms = msg.cooldown_acceleration_ms;
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.speed_percent = (int)msg.cooldown_speed_percent;
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.speed_change_time_ms = msg.cooldown_speed_change_timestamp_ms;
			}
		}
		else
		{
			if (msg.status == GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT)
			{
				if(msg.cooldown_start_time_msSpecified)
				{
					GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.start_time_ms = msg.cooldown_start_time_ms;
					GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.duration_ms = (long)msg.cooldown_duration_ms;
					GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.acceleration_ms = msg.cooldown_acceleration_ms;
					GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.speed_percent = (int)msg.cooldown_speed_percent;
					GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.speed_change_time_ms = msg.cooldown_speed_change_timestamp_ms;
				}
			}
			else
			{
				// On any other failure, the local cooldown is cleared, and in every failure case
				// the army totals are requested again.
				GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.Clear();
			}
			GuildController.SendGuildArmyTotalRequest();
		}
	}

	private void RushCoolDownClicked()
	{
		// Rushing does nothing when there is no cooldown left, or when the player is sent to buy
		// more gems.
		if (GetCurrentCoolDown() <= 0)
			return;

		uint rushGemCost = GameManager.CoreData.guild_variables.donation_accelerate_cost;

		if (DkUtil.NotifyPurchaseMoreGems(rushGemCost))
			return;

		// Costs at or above rush_timer_min_gems, with gem notifications turned on, get a
		// cancellable countdown first; otherwise the rush is sent at once.
		if(rushGemCost >= GameManager.CoreData.rush_timer_min_gems && GameSettingsWindow.GemNotifications)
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

	private void CancelRushClicked()
	{
		CoolDownParent.SetActive(true);
		RushTimeParent.SetActive(false);
		m_rushTime = 0;
	}

	private void RushCoolDown()
	{
		CoolDownParent.SetActive(true);
		RushTimeParent.SetActive(false);
		m_rushTime = 0;

		GuildController.SendResetArmyDonationCooldownRequest();
	}

	public void GuildController_OnResetArmyDonationCooldownResponse(ResetArmyDonationCooldownResponse msg)
	{
		// NO_COOLDOWN_IN_EFFECT is treated like success, because either way the local timer should
		// be cleared.
		if (msg.status == ResetArmyDonationCooldownResponse.ResponseStatus.SUCCESS || msg.status == ResetArmyDonationCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT)
		{
			GameManager.CurrentPlayer.guild_minion_donation_cooldown_timer.Clear();
			HideCoolDownOverlay();
		}
		// The queue and the buttons are refreshed whatever the status, so the labels match the
		// state after the reply.
		RefreshQueue();
		ClearQueueLabels();
		RefreshButtons();
	}
}
