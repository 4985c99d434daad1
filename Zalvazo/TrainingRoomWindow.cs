/*
 * Drives a full-screen window in which the player picks a creature from a grid, starts upgrading
 * it to its next tier, and then watches, rushes with gems, or cancels that upgrade. Two strings
 * hold the state: the selected creature and the creature actually in training. After each change,
 * the Refresh methods re-read player and core data and redraw the grid, icon, buttons, timer and
 * progress bar. DoEnable pulls any training already under way from the player before refreshing. A
 * costly rush starts a cancellable countdown that Update runs down. The end of training arrives
 * through the player's TrainCreatureEnded event, which is rewired whenever a player object is
 * received.
 */
using System;
using System.Text;
using UnityEngine;

public class TrainingRoomWindow : FullScreenUIWindow
{	
	public CreatureGrid			CreatureGrid;
	public UISlider				ProgressBar;
	public UILabel				ProgressBarLabel;
	public GameObject			TrainingInfo;
	public GameObject			CreatureIconParent;
	public UISprite				CreatureIcon;
	public UISprite				CreatureIconBackground;
	public UISprite				CreatureTrainingBackground;
	public GameObject			RushButton;
	public GameObject 			TrainButton;
	public GameObject 			CancelButton;
	public GameObject			BolsterButton;
	public UIResourceDisplay	RushResrouceDisplay;
	public UIResourceDisplay	TrainResourceDisplay;
	public UILabel				TimerLabel;
	public UILabel				TimerValue;
	public UILabel				IdleText;
	public UILabel				NextLevelText;
	public UISlider				RushCancelSlider;
	public GameObject			RushCancelButton;
	
	/// <summary>
	/// Creature shown in the detail panel, or empty when nothing is selected; PullTrainingData sets
	/// it equal to the training creature.
	/// </summary>
	private string	 			m_selectedCreature = string.Empty;
	/// <summary>
	/// Creature whose upgrade is running; while it is non-empty, new selections are refused and the
	/// grid is grayed.
	/// </summary>
	private string	 			m_trainingCreature = string.Empty;
	/// <summary>
	/// Total duration of the selected, not yet started upgrade; RefreshTimer shows it only when the
	/// player's training timer is inactive.
	/// </summary>
	private long	 			m_selectedTrainingDurationMS;
	/// <summary>
	/// Target tier, one above the creature's current tier and capped at MaxTier; labels show it as
	/// m_trainingTier+1.
	/// </summary>
	private uint				m_trainingTier;
	private Currency			m_trainCost;
	private CreatureData 		m_tierData;
	/// <summary>
	/// Seconds left before a confirmed rush completes; any value above zero means the countdown is
	/// showing.
	/// </summary>
	private float				m_rushCancelTimer = 0.0f;
	/// <summary>
	/// Creature whose training was just cancelled, so the next RefreshGrid resets that button's
	/// cost color once and then clears this.
	/// </summary>
	private string				m_creatureTrainingCancelledName = string.Empty;
	
	// Ctors
	public TrainingRoomWindow()
	{
		
	}
	
	// Override ScreenController functions.
	protected override void DoStart()
	{
		RegisterForEvents(true);
		// The grid is initialized before DoEnable, whose RefreshGrid walks CreatureGrid.Buttons.
		InitializeGrid();
		DoEnable();
		
		IdleText.text = StringTables.Ui["TRAINING_IDLE_TEXT"];
	}
	
	protected override void DoEnable()
	{
		// Runs first so every refresh below sees the training creature, tier and cost taken from
		// the player record.
		PullTrainingData();
		RefreshGrid();
		RefreshCreature();
		RefreshControls();
		RefreshTimer();
		RefreshProgress();
		RefreshBolsterStatus();
		
		BadgeController.DisableBadge("training_button");
	}
	
	protected override void DoDisable()
	{
		BadgeController.ClearDisableCache();
		// Leaving the window drops a pending rush countdown, so the rush does not complete later.
		if(IsRushTimerShowing) 
		{
			StopRushCancelTimer();
		}
	}
	
	protected override void DoDestroy()
	{
		RegisterForEvents(false);
	}


	void Update()
	{
		if(GameManager.CurrentPlayer == null || GameManager.CoreData == null)
			return;
		
		// Only update timer if training is in progress
		if(!string.IsNullOrEmpty(m_trainingCreature)) {
			RefreshProgress();
			RefreshTimer();
			RefreshRushGems();
		}
		// When the countdown reaches zero the rush is committed; otherwise the slider shows the
		// fraction left, e.g. 1.5 s left of a 3 s rush_timer_s gives 0.5.
		if(IsRushTimerShowing) 
		{
			m_rushCancelTimer -= Time.deltaTime;
			
			if(m_rushCancelTimer <= 0.0f) 
			{
				CompleteRushedTraining();
			}
			else 
			{
				RushCancelSlider.sliderValue = m_rushCancelTimer /  GameManager.CoreData.rush_timer_s;
			}
			
		}
	}
	
	private void OnBackButtonClicked()
	{
		BackKeyController.GoBack();
	}
	
	// When the train now button is clicked, train the selected creature
	private void OnTrainClicked()
	{
		TrainCreature(m_selectedCreature);
		BadgeController.DisableBadge("train_"+m_selectedCreature);
	}
	
	// When the rush button is clicked, instantly complete training
	private void OnRushClicked()
	{
		if(GameManager.CurrentPlayer == null || GameManager.CoreData == null)
			return;
		
		uint rushGems = GetRushGems();
		// When the player lacks the gems, a purchase prompt is shown, and the rush is abandoned if
		// that call returns true.
		if (rushGems > GameManager.CurrentPlayer.gems && DkUtil.NotifyPurchaseMoreGems(rushGems))
			return;

		// Rushes above rush_timer_min_gems, with gem notifications enabled, go through the
		// cancellable countdown; cheaper rushes, or any rush with notifications off, finish at
		// once.
		if (rushGems > GameManager.CoreData.rush_timer_min_gems && GameSettingsWindow.GemNotifications)
			StartRushCancelTimer();
		else
			GameManager.CurrentPlayer.FinishTrainCreature(true);
	}
	
	private void OnRushCancelClicked()
	{
		StopRushCancelTimer();
	}
	
	private void OnCancelClicked()
	{
		if(GameManager.CurrentPlayer == null)
			return;

		// A pending rush countdown is stopped before the cancel confirmation, which calls
		// TryCancelTraining as its callback.
		StopRushCancelTimer();
		DkUtil.NotifyCancelJob(new Action(TryCancelTraining), DkUtil.CanceledJobType.TRAINING);
	}
	
	private void CreatureGrid_CreatureClicked(string creature)
	{
		if(!string.IsNullOrEmpty(m_trainingCreature))
		{
			CenterScreenMessage.QueueCenterMessage(StringTables.Ui.GetValue("ERR_TRAINING_IN_PROGRESS"), AudioController.VoiceError.ErrorGeneric, false);
			return;
		}
		
		SelectCreature(creature);
	}
	
	private void CreatureGrid_CreatureDeselected()
	{
		DeselectCreature();
	}
	
	private void CurrentPlayer_TrainCreatureEnded(string creature)
	{
		// A countdown still running when training ends is stopped so it cannot call
		// FinishTrainCreature afterwards.
		if(IsRushTimerShowing) 
		{
			StopRushCancelTimer();
		}
		
		TrainCreatureFinished(creature);
	}
	
	private void OnPlayerReceived(PlayerData player)
	{
		if (GameManager.CurrentPlayer != null)
		{
			// Moves the TrainCreatureEnded subscription from the current player to the received
			// one; a null player only unsubscribes, and receiving the same player leaves one
			// subscription.
			GameManager.CurrentPlayer.TrainCreatureEnded -= CurrentPlayer_TrainCreatureEnded;
		}

		if (player != null)
		{
			player.TrainCreatureEnded += CurrentPlayer_TrainCreatureEnded;
		}
	}
	
	private void CompleteRushedTraining() 
	{
		StopRushCancelTimer();
		GameManager.CurrentPlayer.FinishTrainCreature(true);

	}
	private void TryCancelTraining()
	{
		// The refund checked against capacity is the stored train cost; CancelTraining is passed
		// as the callback.
		DkUtil.NotifyRefundExceedsCapacity(CancelTraining, 0, m_trainCost.amount);
	}
	
	private void CancelTraining()
	{
		// Remembered so the next RefreshGrid resets this creature's cost color.
		m_creatureTrainingCancelledName = m_trainingCreature;
		GameManager.CurrentPlayer.CancelTrainCreature();
	}
	
	public void SelectCreature(string creature)
	{
		if(GameManager.CoreData == null || GameManager.CurrentPlayer == null)
			return;
		
		if(!string.IsNullOrEmpty(m_trainingCreature))
			return;

		TieredCreatureData tiered = GameManager.CoreData.GetTieredCreatureData(creature);
		uint creatureTier = GameManager.CurrentPlayer.GetCreatureTier(creature);
		CreatureData crData = tiered.GetTier((int)creatureTier);

		string name = DkUtil.GetCreatureDisplayName(creature);
			
		// The selection is rejected if the requirements fail (with a notification), the home
		// building tier is too low, or the creature is already at MaxTier.
		if(DkUtil.NotifyRequirementsNotMet(crData.requirements, name) || !HomeBuildingMeetsRequirements(creature) || creatureTier == tiered.MaxTier)
			return;

		if (Creature.IsImmortalByName(creature) && DkUtil.NotifyImmortalNotRecruited(creature))
			return;

		m_selectedCreature = creature;
		// Next tier, capped: a creature at tier 2 with MaxTier 5 targets tier 3.
		m_trainingTier = Math.Min(creatureTier + 1, (uint)tiered.MaxTier);
		m_tierData = tiered.GetTier((int)m_trainingTier);
		m_trainCost = m_tierData.GetTrainCost();

		m_selectedTrainingDurationMS = m_tierData.TrainTimeForCurrentPlayerMS;

		RefreshCreature();
		RefreshTimer();
		RefreshControls();
		RefreshProgress();
	}
	
	/// <summary>
	/// Compares the player's highest tier of the creature's home building with the tier that the
	/// next creature tier requires, and queues a message when it falls short.
	/// </summary>
	private bool HomeBuildingMeetsRequirements(string creature)
	{
		// CoreData guaranteed not null from parent function
		TieredCreatureData currentTiered = GameManager.CoreData.GetTieredCreatureData(creature);
		uint creatureTier = GameManager.CurrentPlayer.GetCreatureTier(creature);
		uint highestBuildingTier = GameManager.CurrentPlayer.GetHighestBuildingTier(currentTiered.home_building);
		uint maxTier = (uint)currentTiered.MaxTier;
		uint trainingTier = Math.Min(creatureTier + 1, maxTier);
		uint requiredHomeTier = currentTiered.GetTier((int)trainingTier).train_required_home_tier;
		
		if(highestBuildingTier < requiredHomeTier)
		{
			string displayName = DkUtil.GetBuildingDisplayName(currentTiered.home_building);
			// For claimable building types the shown tier is one lower: a required tier of 3 is
			// shown as 3 if claimable and as 4 otherwise.
			if(DkUtil.IsTypeClaimable(currentTiered.home_building))
				requiredHomeTier -= 1;
			
			string reqText = StringTables.Ui["REQUIREMENT_BUILDING_UPGRADE_BY_BUILDING", displayName, requiredHomeTier+1];
			CenterScreenMessage.QueueCenterMessage(reqText, AudioController.VoiceError.ErrorHolder, true);
			return false;
		}
		return true;
		
	}
	
	private void DeselectCreature()
	{
		// Only the selection is cleared; a running training stays recorded in m_trainingCreature.
		m_selectedCreature = string.Empty;
		RefreshGrid();
		RefreshCreature();
		RefreshControls();
		RefreshTimer();
		RefreshProgress();
	}
	
	private void TrainCreature(string creature)
	{
		if(GameManager.CurrentPlayer == null)
			return;
		
		if(DkUtil.NotifyInsufficientResourceCapacity(m_tierData.train_gold_cost, m_tierData.train_stone_cost))
			return;
		
		// Passed to the purchase prompt so that it can re-run TrainCreature for the same creature.
		Action action = () => 
		{
			TrainCreature(creature);
		};
		
		// NOTE: Assumes failure to train is insufficient resources
		if(DkUtil.NotifyPurchaseMoreResources(m_tierData.GetTrainCost(), action))
			return;
		
		// The window records the training and refreshes only when the player accepts it;
		// RefreshGrid then grays every button.
		if(GameManager.CurrentPlayer.TrainCreature(creature))
		{
			// Update labels etc..
			m_trainingCreature = creature;
			RefreshCreature();
			RefreshControls();
			RefreshTimer();
			RefreshProgress();
			RefreshGrid();
		}
	}
	
	private void TrainCreatureFinished(string creature)
	{
		// Cleared before DeselectCreature so that its refreshes draw the idle state.
		m_trainingCreature = string.Empty;
		DeselectCreature();
	}
	
	private void PullTrainingData()
	{
		if(GameManager.CurrentPlayer == null
		   || GameManager.CoreData == null)
			return;
		
		m_trainingCreature = GameManager.CurrentPlayer.train_creature;	
		
		if(!string.IsNullOrEmpty(m_trainingCreature))
		{
			TieredCreatureData tiered = GameManager.CoreData.GetTieredCreatureData(m_trainingCreature);
			uint creatureTier = GameManager.CurrentPlayer.GetCreatureTier(m_trainingCreature);
			m_trainingTier = Math.Min(creatureTier + 1, (uint)tiered.MaxTier);
			m_tierData = tiered.GetTier((int)m_trainingTier);
			m_trainCost = m_tierData.GetTrainCost();
			// Selection mirrors the training so the panel stays on the creature in training.
			m_selectedCreature = m_trainingCreature;
		}
		
	}
	
	private void InitializeGrid()
	{
		CreatureGrid.Initialize();
		CreatureGrid.CreatureClicked += CreatureGrid_CreatureClicked;
		CreatureGrid.CreatureDeselected += CreatureGrid_CreatureDeselected;
	}
	
	private void RefreshGrid()
	{
		if(GameManager.CurrentPlayer == null || GameManager.CoreData == null)
			return;
		
		bool currentlyTraining = !string.IsNullOrEmpty(m_trainingCreature) ;
		foreach(CreatureGridButton button in CreatureGrid.Buttons)
		{
			string creature 				= button.Creature;
			TieredCreatureData tiered 		= GameManager.CoreData.GetTieredCreatureData(creature);
			uint 				creatureTier;
			uint 				maxTier 					= (uint)tiered.MaxTier;
			int 				highestBuildingTier 		= (int)GameManager.CurrentPlayer.GetHighestBuildingTier(tiered.home_building);
			uint				requiredHomeTier 			= 0;
			
			creatureTier = GameManager.CurrentPlayer.GetCreatureTier(creature);
			
			button.SetTier(creatureTier);
			
			// The shown cost is for the next tier, but falls back to the current tier when the
			// home building is too low to train it.
			uint trainingTier = Math.Min(creatureTier + 1, maxTier);
			
			requiredHomeTier = tiered.GetTier((int)trainingTier).train_required_home_tier;
			if(highestBuildingTier < (int)requiredHomeTier)
			{
				trainingTier = creatureTier;
			}
			
			
			CreatureData showCost = tiered.GetTier((int)trainingTier);
			button.SetTrainCost(showCost);
			
			// Requirement text is picked by priority (max tier, grid requirement, unowned
			// immortal, then home building tier), and the first non-empty text wins.
			string reqText = null;
			
			// Check to see if the creature is at max tier.
			if(creatureTier == maxTier)
				reqText = StringTables.Ui["TRAINING_ROOM_AT_MAX_LEVEL"];
			
			if (string.IsNullOrEmpty(reqText))
			{
				reqText = CreatureGrid.GetRequirementText(creature, creatureTier);
				if (!string.IsNullOrEmpty(reqText) && creatureTier == 0)
					button.HideCountAndTier();
			}
			
			if (string.IsNullOrEmpty(reqText))
			{
				if (Creature.IsImmortalByName(creature) && !GameManager.CurrentPlayer.army.OwnsImmortal(creature))
				{
					reqText = StringTables.Ui["REQUIREMENT_PURCHASE_IMMORTAL_BEFORE_UPGRADING"] ;
					button.HideCountAndTier();
				}
			}
			
			// Check home building tier.
			if (string.IsNullOrEmpty(reqText) && highestBuildingTier < (int)requiredHomeTier)
			{
				string displayName = DkUtil.GetBuildingDisplayName(tiered.home_building);
				if(DkUtil.IsTypeClaimable(tiered.home_building))
					requiredHomeTier -= 1;
				
				reqText = StringTables.Ui["REQUIREMENT_BUILDING_UPGRADE_BY_BUILDING", displayName, requiredHomeTier+1];
			}
			
			// With no blocking requirement the cost is shown; while any creature trains, every
			// such button is grayed with the queue-full text.
			if(string.IsNullOrEmpty(reqText))
			{
				button.SetGrayscale(currentlyTraining);
				button.ShowCost(true);
				
				// Check to see if we're currently training.
				if(currentlyTraining)
				{
					// See which creature we're training.  Set its text color back to white.
					if(creature == m_trainingCreature)
					{
						button.ResetCostColor();
					}

					button.SetRequirementText(StringTables.Ui["TRAINING_ROOM_QUEUE_FULL"]);
				}
			}
			else
			{
				button.SetRequirementText(reqText);
				button.ShowCost(false);
				button.SetGrayscale(true);
			}
			
			button.SetEnabled(true);
			
			// The badge id matches the one OnTrainClicked disables; enabled badges go into the
			// disable cache, which DoDisable clears.
			StringBuilder sb = new StringBuilder("train_").Append(button.Creature);
			string badgeId = sb.ToString();
			if(BadgeController.IsBadgeEnabled(badgeId))
			{
				button.Badge.SetActive(true);
				BadgeController.AddToDisableCache(badgeId);
			}
			else
			{
				button.Badge.SetActive(false);
			}
			
			// Consumed on its first match so the cost color is reset only once.
			if(m_creatureTrainingCancelledName != string.Empty && m_creatureTrainingCancelledName == button.Creature)
			{
				m_creatureTrainingCancelledName = string.Empty;
				button.ResetCostColor();
			}
			
		}
	}
	
	private void RefreshControls()
	{
		// During a rush countdown only the countdown slider and its cancel button show, and the
		// method returns before touching the train and rush buttons.
		bool training = !string.IsNullOrEmpty(m_trainingCreature);
		bool selected = !string.IsNullOrEmpty(m_selectedCreature);
		
		TrainingInfo.SetActive(training || selected);
		TimerLabel.gameObject.SetActive((training || selected) && !IsRushTimerShowing);
		TimerValue.gameObject.SetActive((training || selected) && !IsRushTimerShowing);
		RushButton.SetActive(training && !IsRushTimerShowing);
		IdleText.gameObject.SetActive(!training && !selected && !IsRushTimerShowing);
		RushCancelButton.SetActive(IsRushTimerShowing);
		RushCancelSlider.gameObject.SetActive(IsRushTimerShowing);
		
		if(IsRushTimerShowing)
			return;
		
		if(!training && !selected)
		{
			TrainButton.SetActive(false);	
			RushButton.SetActive(false);	
			return;
		}
		
		ProgressBar.gameObject.SetActive(training);
		NextLevelText.gameObject.SetActive(!training);
		
		if(training)
		{
			// Training tier 2 is labelled level 3, because the label adds one to the tier.
			ProgressBarLabel.text = StringTables.Ui["LEVEL_FORMAT", m_trainingTier+1];
			TimerLabel.text = StringTables.Ui["TRAINING_ROOM_TRAIN_TIME_LEFT"];
			RefreshRushGems();
		}
		else if(selected)
		{
			NextLevelText.text = StringTables.Ui["TRAINING_ROOM_NEXT_LEVEL", m_trainingTier+1];
			TimerLabel.text = StringTables.Ui["TRAINING_ROOM_TRAIN_TIME_TOTAL"];
			TrainResourceDisplay.ResetValues();
			TrainResourceDisplay.SetResource(m_trainCost.currencyType, (int)m_trainCost.amount);
		}

		// The cost turns red when it exceeds the player's current quantity of that currency.
		TrainResourceDisplay.SetResourceTextColor(m_trainCost.currencyType, m_trainCost.amount > DkUtil.GetResourceQuantity(m_trainCost.currencyType) ? Color.red : Color.white);

		TrainButton.SetActive(!training);
		RushButton.SetActive(training);
	}
	
	private void RefreshTimer()
	{
		// A running timer takes priority over the selected duration; with neither, the label is
		// cleared.
		string time = string.Empty;

		if (GameManager.CurrentPlayer != null)
		{
			if (GameManager.CurrentPlayer.train_creature_timer.IsActive)
			{
				time = DkUtil.FormatShortTimerTextMS(GameManager.CurrentPlayer.train_creature_timer.TimeRemainingMS, 1);
			}
			else if (m_selectedTrainingDurationMS != 0)
			{
				time = DkUtil.FormatShortTimerTextMS(m_selectedTrainingDurationMS, 2);
			}
		}

		TimerValue.text = time;
	}
	
	private void RefreshProgress()
	{
		if(GameManager.CurrentPlayer == null)
			return;
		
		// Check for training
		if(GameManager.CurrentPlayer.train_creature_timer.HasElapsed)
		{
			ProgressBar.sliderValue = 0;
			return;
		}
		
		ProgressBar.sliderValue = GameManager.CurrentPlayer.train_creature_timer.PercentComplete;
		GameManager.CurrentPlayer.UpdateTrainingCreature();
	}
	
	private uint GetRushGems()
	{
		// The gem price comes from core data, based on the milliseconds of training still left.
		return GameManager.CoreData.GetRushGems(GameManager.CurrentPlayer.train_creature_timer.TimeRemainingMS);
	}
	
	private void RefreshRushGems()
	{
		RushResrouceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)GetRushGems());
	}
	
	private void RefreshCreature()
	{
		// Figure out which creature we're displaying.
		string creature = string.Empty;
		bool training = false;
		
		// A creature in training takes priority over a merely selected one.
		if(!string.IsNullOrEmpty(m_trainingCreature))
		{
			creature = m_trainingCreature;
			training = true;
		}
		else if(!string.IsNullOrEmpty(m_selectedCreature))
		{
			creature = m_selectedCreature;
		}
		
		if(string.IsNullOrEmpty(creature))
		{
			CreatureIconParent.SetActive(false);
			CreatureTrainingBackground.gameObject.SetActive(false);
		}
		else
		{
			CreatureIconParent.SetActive(true);
			CreatureTrainingBackground.gameObject.SetActive(training);
			
			// Only show CANCEL button during training
			CancelButton.SetActive(training);

			CreatureIcon.spriteName = DkUtil.GetCreatureSpriteName(creature);
			CreatureIcon.MakePixelPerfect();
			DkUtil.FitKeepingRatio(CreatureIcon.transform, CreatureIconBackground.transform.localScale);
			
		}
	}
	
	private void RefreshBolsterStatus()
	{
		// The bolster button is optional; it shows only when the training room has bolstered imps.
		if (null != BolsterButton)
		{
			if (GameManager.Layout.GetNumBolsteredImps("training_room") > 0)
				BolsterButton.SetActive(true);
			else
				BolsterButton.SetActive(false);
		}
	}
	
	private void RegisterForEvents(bool register)
	{
		// Registering also applies the current player at once; unregistering passes null to drop
		// the event handler.
		if(register)
		{
			ClientNet.OnPlayerReceived += OnPlayerReceived;
			OnPlayerReceived(GameManager.CurrentPlayer);
		}
		else
		{
			ClientNet.OnPlayerReceived -= OnPlayerReceived;
			OnPlayerReceived(null);
		}
	}
	
	private void StartRushCancelTimer()
	{
		if(GameManager.CoreData == null)
			return;
		
		// Starts the countdown at rush_timer_s with a full slider; RefreshControls then hides the
		// rush and timer controls.
		m_rushCancelTimer = GameManager.CoreData.rush_timer_s;
		RushCancelSlider.gameObject.SetActive(true);
		RushCancelSlider.sliderValue = 1.0f;
		RushCancelButton.gameObject.SetActive(true);
		RefreshControls();
	}
	
	private void StopRushCancelTimer()
	{
		// Zeroing the timer makes IsRushTimerShowing false before RefreshControls runs.
		m_rushCancelTimer = 0.0f;
		RushCancelSlider.gameObject.SetActive(false);
		RushCancelButton.gameObject.SetActive(false);
		RefreshControls();
	}
	
	private bool IsRushTimerShowing
	{
		get{return m_rushCancelTimer > 0;}	
	}
}
