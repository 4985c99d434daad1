using UnityEngine;
using System;

[RequireComponent(typeof(ImmortalWindowColorScheme))]
public class ImmortalWindow : FullScreenUIWindow
{
	#region Data Structs
	private struct ImmortalDetails
	{
		public string			name;				// the type of immortal
		public ImmortalStatus	status;				// how is it owned, and what can the player do with it right now?
		public Currency			purchaseCost;		// used to purchase if not owned
		public uint				rushReviveCost;
	}
	#endregion

	#region Enumerations
	public enum ImmortalStatus
	{
		Active,
		Captured,
		CapturedActive,
		Reviving,
		RevivingActive,
		Owned,
		Unlocked,
		Locked,
		None
	}

	public enum ActionStatus
	{
		Idle,
		Purchasing,
		Rushing
	}
	#endregion

	#region Detail Panel Sub-Components
	// structs to hold onto detail panel objects
	[Serializable]
	private class DetailPanel
	{
		[SerializeField]
		public GameObject				PanelObject;					// top level, required to turn whole detail panel off
		[SerializeField]
		public Portrait					SelectedPortrait;				// for control of cage artwork and the like
		[SerializeField]
		public Details					SelectedDetails;				// large label widgets
		[SerializeField]
		public ReviveTimer				SelectedReviveTimer;			// timer overlay to indicate an un-revived immortal
		[SerializeField]
		public RushTimer				CancelTimer;					// timer overlay to indicate cancelable action
		[SerializeField]
		public ActionButtons			SelectedControls;				// buttons to display in bottom row of panel
		
		public void Refresh()
		{
			// Toggles only when the active state disagrees with "something is selected", so the
			// panel is shown whenever the selection is not None and hidden when it is. The
			// controls still refresh while hidden so the idle prompt can show.
			if (PanelObject.activeSelf == ImmortalWindow.SelectedStateIs(ImmortalWindow.ImmortalStatus.None))
			{	// activate except when we're sure we don't want to
				PanelObject.SetActive(!PanelObject.activeSelf);
			}
			if (PanelObject.activeSelf)
			{	// refresh all the components in this panel
				SelectedPortrait.Refresh();
				SelectedDetails.Refresh();
				SelectedReviveTimer.Refresh();
				CancelTimer.Refresh();
			}
			SelectedControls.Refresh();
		}
	}

	[Serializable]
	private class Portrait
	{
		[SerializeField]
		public UISprite			Icon;
		[SerializeField]
		public UISprite			Border;
		[SerializeField]
		public UISprite			Background;
		[SerializeField]
		public GameObject		CageBars;
		
		public void Refresh()
		{
			// update the artwork
			Icon.spriteName = DkUtil.GetCreatureSpriteName(ImmortalWindow.Instance.m_selectedImmortal.name, false);
			Icon.MakePixelPerfect();
			// turn on or off the cage
			CageBars.SetActive(ImmortalGrid.GetPresetByState(ImmortalWindow.Instance.m_selectedImmortal.status).ShowCage);
			// scale it
			if (CageBars.activeSelf)
			{	// scale to the cage
				DkUtil.FitKeepingRatio(Icon.transform, CageBars.transform.localScale, true);
			}
			else
			{	// scale to the background
				DkUtil.FitKeepingRatio(Icon.transform, Background.transform.localScale, true);
			}
		}
	}

	[Serializable]
	private class Details
	{
		[SerializeField]
		public UILabel			Name;
		[SerializeField]
		public UILabel			FlavorText;
		
		public void Refresh()
		{
			// set the name
			Name.text = DkUtil.GetCreatureDisplayName(ImmortalWindow.Instance.m_selectedImmortal.name);
			// set the flavor text
			FlavorText.text = DkUtil.GetCreatureFlavorText(ImmortalWindow.Instance.m_selectedImmortal.name);
		}
	}

	[Serializable]
	private abstract class DisplayTimer
	{
		protected delegate string TimeFormatFunction(float time);

		[SerializeField]
		public GameObject		ParentObject;
		[SerializeField]
		public UILabel			DescriptionLabel;
		[SerializeField]
		public UISlider			TimeSlider;
		[SerializeField]
		public UILabel			TimeLabel;

		protected abstract bool					ShowTimer		{ get; }
		protected abstract float				CurrentTimeS	{ get; }
		protected abstract float				TotalTimeS		{ get; }
		protected abstract TimeFormatFunction	FormatTime		{ get; }

		public void Refresh()
		{
			// go on or off
			ParentObject.SetActive(ShowTimer);
			if (ShowTimer)
			{   // set the status text
			
				// set the description and time text
				if (DescriptionLabel != null)
				{
					// This assumes the selected immortal is owned. It is only reached when
					// ShowTimer is true, which requires one of the captured or reviving states.
					if (GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalWindow.Instance.m_selectedImmortal.name).CapturedTimeLeftMS > 0)
						DescriptionLabel.text = StringTables.Ui["GUARD_POST_CAPTURED"];
					else
						DescriptionLabel.text = StringTables.Ui["GUARD_POST_REVIVING"];
				}
				if (TimeLabel != null)
					TimeLabel.text = FormatTime(CurrentTimeS);
				// set the slider
				TimeSlider.sliderValue = TimeRatio;
			}
		}

		private float TimeRatio
		{
			// A total of zero would divide by zero, so it is shown as a full slider. The ratio is
			// remaining time over total, so the slider empties as time runs out. For example, 3s
			// left of 12s gives 0.25.
			get { return (TotalTimeS == 0.0f ? 1.0f : CurrentTimeS / TotalTimeS); }
		}

	}

	[Serializable]
	private class ReviveTimer : DisplayTimer
	{
		protected override bool ShowTimer
		{
			get
			{	// only show this when the selected immortal is owned but not ready
				// This is hidden during a rush so the cancel countdown takes its place in the same
				// spot.
				return ((ImmortalWindow.Instance.m_selectedImmortal.status == ImmortalWindow.ImmortalStatus.Captured || 	ImmortalWindow.Instance.m_selectedImmortal.status == ImmortalWindow.ImmortalStatus.CapturedActive ||
						 ImmortalWindow.Instance.m_selectedImmortal.status == ImmortalWindow.ImmortalStatus.Reviving || 	ImmortalWindow.Instance.m_selectedImmortal.status == ImmortalWindow.ImmortalStatus.RevivingActive)
						 && ! ImmortalWindow.ActionStatusIs(ActionStatus.Rushing));
			}
		}

		protected override float CurrentTimeS
		{
			get
			{   
				ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalWindow.Instance.m_selectedImmortal.name);
				if (oi != null)
					return oi.CooldownTimeLeftMS / 1000.0f;
				else
					return 0.0f;
			}
		}

		protected override float TotalTimeS
		{
			get
			{
				ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalWindow.Instance.m_selectedImmortal.name);
				if (oi != null)
					return oi.TotalCooldownTimeMS / 1000.0f;
				else
					return 0.0f;
			}
		}

		protected override TimeFormatFunction FormatTime
		{
			get { return (time) => DkUtil.FormatShortTimerTextS(time, 2); }
		}
	}

	[Serializable]
	private class RushTimer : DisplayTimer
	{
		protected override bool ShowTimer
		{
			get { return ImmortalWindow.ActionStatusIs(ActionStatus.Rushing) || 
						 ImmortalWindow.ActionStatusIs(ActionStatus.Purchasing); }
		}

		protected override float CurrentTimeS
		{
			// Only one countdown is expected to be running at a time, so the larger of the two is
			// the remaining time of whichever action is in progress.
			get { return Mathf.Max(ImmortalWindow.GetActionTimeS(ActionStatus.Rushing), 
								   ImmortalWindow.GetActionTimeS(ActionStatus.Purchasing)); }
		}

		protected override float TotalTimeS
		{
			get { return GameManager.CoreData.rush_timer_s; }
		}

		protected override TimeFormatFunction FormatTime
		{
			get { return (time) => DkUtil.FormatShortTimerTextS(time, 2); }
		}
	}
	
	[Serializable]
	private class ActionButtons
	{
		[SerializeField]
		public UILabel			IdleLabel;
		[SerializeField]
		public GameObject		SelectAsActiveButton;
		[SerializeField]
		public PurchaseButton	BuyNowButton;
		[SerializeField]
		public ReviveButton		ReviveButton;
		[SerializeField]
		public GameObject		CancelButton;
		
		public void Refresh()
		{   // refresh idle text
			UpdateIdleText();
			// refresh construct button
			BuyNowButton.Refresh();
			// refresh select as active button
			SelectAsActiveButton.SetActive(ImmortalWindow.SelectedStateIs(ImmortalStatus.Owned));
			// refresh rush button
			ReviveButton.Refresh();
			// refresh cancel button
			CancelButton.SetActive(ImmortalWindow.ActionStatusIs(ActionStatus.Purchasing) || 
				((ImmortalWindow.SelectedStateIs(ImmortalStatus.Captured) || ImmortalWindow.SelectedStateIs(ImmortalStatus.CapturedActive) || 
				  ImmortalWindow.SelectedStateIs(ImmortalStatus.Reviving) || ImmortalWindow.SelectedStateIs(ImmortalStatus.RevivingActive)
				 ) && ImmortalWindow.ActionStatusIs(ActionStatus.Rushing)
				)
			);
		}

		private void UpdateIdleText()
		{   // onfigure according to the current state
			string text;
			ImmortalWindowColorScheme.IdleText.Options selector;
			switch (ImmortalWindow.Instance.m_selectedImmortal.status)
			{
				case ImmortalStatus.None:
					text = StringTables.Ui["GUARD_POST_IDLE_TEXT"];
					selector = ImmortalWindowColorScheme.IdleText.Options.SelectImmortal;
					break;
				case ImmortalStatus.Active:
					text = StringTables.Ui["GUARD_POST_READY"];
					selector = ImmortalWindowColorScheme.IdleText.Options.ReadyForBattle;
					break;
				default:
					IdleLabel.gameObject.SetActive(false);
					return;
			}
			IdleLabel.text = text;
			IdleLabel.color = ImmortalWindowColorScheme.GetColor(selector);
			IdleLabel.gameObject.SetActive(true);
		}
	}

	[Serializable]
	private class PurchaseButton
	{
		[SerializeField]
		public GameObject		ParentObject;
		[SerializeField]
		public UIResourceDisplay ResourceDisplay;
		[SerializeField]
		public UISprite			Background;

		private uint Cost
		{
			get { return ImmortalWindow.Instance.m_selectedImmortal.purchaseCost.amount; }
		}

		private ResourceMeter.Resource Resource
		{
			get { return ImmortalWindow.Instance.m_selectedImmortal.purchaseCost.currencyType; }
		}

		public void Refresh()
		{   // will not show unless an un-owned item is chosen
			// The button is hidden for anything that is not Unlocked, and also while a purchase
			// countdown runs, so the same item cannot be bought twice.
			if (! ImmortalWindow.SelectedStateIs(ImmortalWindow.ImmortalStatus.Unlocked) || ImmortalWindow.ActionStatusIs(ActionStatus.Purchasing))
			{   // hide the button while viewing other states
				ParentObject.SetActive(false);
				return;
			}
			// update the resource
			ResourceDisplay.Elements[0].Resource = Resource;
			ResourceDisplay.Elements[0].Icon.spriteName = DkUtil.GetResourceSpriteName(Resource);
			ResourceDisplay.SetResource(Resource, (int) Cost, 0);
			// fix the color
			ImmortalWindowColorScheme.ActionButton.Options selector;
			switch (Resource)
			{
				case ResourceMeter.Resource.Gold:	selector = ImmortalWindowColorScheme.ActionButton.Options.BuyNowGold; break;
				case ResourceMeter.Resource.Stone:	selector = ImmortalWindowColorScheme.ActionButton.Options.BuyNowStone; break;
				case ResourceMeter.Resource.Gems:	selector = ImmortalWindowColorScheme.ActionButton.Options.BuyNowGems; break;
				case ResourceMeter.Resource.Battle:	selector = ImmortalWindowColorScheme.ActionButton.Options.BuyNowCombatPoints; break;
				// Currencies that are not listed fall back to the gem colour.
				default: selector = ImmortalWindowColorScheme.ActionButton.Options.BuyNowGems; break;
			}
			// show this buy button
			ParentObject.SetActive(true);
			Background.color = ImmortalWindowColorScheme.GetColor(selector);
		}
	}

	[Serializable]
	private class ReviveButton
	{
		[SerializeField]
		public GameObject		ParentObject;
		[SerializeField]
		public UILabel			PromptLabel;
		[SerializeField]
		public UIResourceDisplay ResourceDisplay;
		
		private uint RushCost
		{
			get
			{
				ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalWindow.Instance.m_selectedImmortal.name);
				if ( oi != null )
					return GameManager.CoreData.GetRushGems((uint) Mathf.RoundToInt(oi.CooldownTimeLeftMS));
				else
					return 0;
			}
		}

		public void Refresh()
		{   // will not show unless an immortal that is reviving or captured is selected
			ParentObject.SetActive((ImmortalWindow.SelectedStateIs(ImmortalStatus.Captured) || ImmortalWindow.SelectedStateIs(ImmortalStatus.CapturedActive) || 
									ImmortalWindow.SelectedStateIs(ImmortalStatus.Reviving) || ImmortalWindow.SelectedStateIs(ImmortalStatus.RevivingActive)) && 
									! ImmortalWindow.ActionStatusIs(ActionStatus.Rushing));
			ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal(ImmortalWindow.Instance.m_selectedImmortal.name);
			if (oi != null && oi.CapturedTimeLeftMS > 0)
				PromptLabel.text = StringTables.Ui["GUARD_POST_RESCUE_NOW"];
			else
				PromptLabel.text = StringTables.Ui["GUARD_POST_REVIVE_NOW"];
			// update the resource
			ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int) RushCost, 0);
		}
	}
	#endregion

	#region Public Data
	public ImmortalWindowColorScheme	ColorScheme;
	public UILabel						Title;
	public ImmortalGrid					ImmortalGrid;
	public ResourceMeter				GemsDisplay;
	public ResourceMeter				GoldDisplay;
	public ResourceMeter				StoneDisplay;
	public GameObject					BolsterButton;
	#endregion

	#region Public Properties
	public static string ActiveImmortal
	{
		get
		{
			// Returns null when no immortal is active, and comparing a name against null then
			// simply fails.
			return (GameManager.CurrentPlayer.ActiveImmortal == null ? null : GameManager.CurrentPlayer.ActiveImmortal.immortal_type);
		}
	}
	#endregion

	#region Private Data
	[SerializeField]
	private DetailPanel					SelectedPanel;
	
	private ImmortalDetails				m_selectedImmortal;
	
	private float						m_currentRushTimeS;
	private float						m_currentBuyTimeS;
	#endregion

	#region Public Functionality
	public static bool ActionStatusIs(ActionStatus checkStatus)
	{
		// A countdown counts as running only while its remaining time is above zero. Zero means
		// idle, and a negative value means it has just expired and Update will complete the action
		// on this frame.
		return (GetActionTimeS(checkStatus) > 0.0f);
	}

	public static float	GetActionTimeS(ActionStatus actionStatus)
	{
		if (Instance == null) return 0.0f;
		switch (actionStatus)
		{
			case ActionStatus.Purchasing:	return Instance.m_currentBuyTimeS;
			case ActionStatus.Rushing:		return Instance.m_currentRushTimeS;
			default: return 0f;
		}
	}
	
	public static bool SelectedStateIs(ImmortalStatus checkState)
	{
		return (checkState == ImmortalWindow.Instance.m_selectedImmortal.status);
	}
	
	public static void RefreshSelectedPanel(string immortal)
	{
		Instance.SelectedPanel.Refresh();
	}
	#endregion

	#region FullScreenUIWindow Implementation
	protected override void DoAwake()
	{
		// Instance has to be set before any static helper runs. Every one of them reads the single
		// window through it.
		Instance = this;
		InitializeGrid();
	}
	
	protected override void DoEnable()
	{
		BadgeController.DisableBadge("immortals_button");
		if (string.IsNullOrEmpty(m_selectedImmortal.name) == false)
		{   // refresh the UI
			SelectedPanel.Refresh();
		}

		if ( GameManager.CreatureManager != null )
			GameManager.CreatureManager.ImmortalSetActive += CreatureManager_ImmortalSetActive;

		RefreshBolsterStatus();
	}
	
	/// <summary>
	/// Closing the window cancels a pending action instead of finishing it. It also unsubscribes so
	/// a hidden window does not react to activation events.
	/// </summary>
	protected override void DoDisable()
	{   // stop any rushing action
		// Only one timer is cleared, which is enough because only one countdown runs at a time.
		if (ActionStatusIs(ActionStatus.Rushing))
			m_currentRushTimeS = 0f;
		else if (ActionStatusIs(ActionStatus.Purchasing))
			m_currentBuyTimeS = 0f;

		if ( GameManager.CreatureManager != null )
			GameManager.CreatureManager.ImmortalSetActive -= CreatureManager_ImmortalSetActive;
	}
	#endregion

	#region MonoBehavior Implementation
	private void Update()
	{   // execute time-based purchase or rush events
		// The countdown is allowed to pass below zero. The frame after it crosses, the negative
		// value triggers the rushed revive, and ReviveSelectedImmortal resets the timer to zero so
		// this fires only once.
		if (m_currentRushTimeS > 0.0f)
		{
			m_currentRushTimeS -= Time.deltaTime;
			SelectedPanel.CancelTimer.Refresh();
		}
		else if (m_currentRushTimeS < 0.0f)
		{	// revive, rushed version
			ReviveSelectedImmortal( true );
		}

		// This runs every frame while the selection is recovering, because recovery time passes
		// outside this window and the portrait, timer and revive price have to follow it.
		if ((m_selectedImmortal.status == ImmortalStatus.Captured || m_selectedImmortal.status == ImmortalStatus.CapturedActive ||
			 m_selectedImmortal.status == ImmortalStatus.Reviving || m_selectedImmortal.status == ImmortalStatus.RevivingActive))
		{	// Keep track of our immortal state as needed 
			ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal(m_selectedImmortal.name);
			if ( oi != null )
			{
				// Cooldown is checked before capture, so an immortal whose cooldown has ended is
				// revived for free even if its captured time has not run out. A captured one whose
				// capture has expired only moves to Reviving.
				if ( oi.CooldownTimeLeftMS <= 0 )
				{
					UpdateSelectedState( oi.immortal_type );  // update our selected status and revive it
					ReviveSelectedImmortal( false );
				}
				else if ( oi.CapturedTimeLeftMS <= 0 )
				{
					UpdateSelectedState( oi.immortal_type );  // update our selected status 
				}
			}
				
			SelectedPanel.SelectedPortrait.Refresh();
			SelectedPanel.SelectedReviveTimer.Refresh();
			SelectedPanel.SelectedControls.ReviveButton.Refresh();
		}
		
		// Purchases follow the same rule as rushes. A remaining time of exactly zero never buys
		// anything, so cancelling works by setting the timer to zero.
		if (m_currentBuyTimeS > 0.0f)
		{
			m_currentBuyTimeS -= Time.deltaTime;
			SelectedPanel.CancelTimer.Refresh();
		}
		else if (m_currentBuyTimeS < 0.0f)
		{
			PurchaseImmortal();
		}
	}
	#endregion

	#region Event Handlers
	public static string RevivedImmortal = null;

	private void OnBackButtonClicked()
	{	// follow the back path
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnBuyNowClicked()
	{   // stops us from trying to buy un-purchaseable items by hitting the button incorrectly
		if (! SelectedStateIs(ImmortalStatus.Unlocked)) return;

		System.Func<bool> notifyOfInsufficientResource = null;
		// By default any currency goes through the generic top-up prompt, which calls this handler
		// again afterwards. Gems replace that with the gem prompt. A true result means the
		// purchase is stopped.
		System.Func<bool> prepareToCancel = () => DkUtil.NotifyPurchaseMoreResources(
			new Currency(m_selectedImmortal.purchaseCost.amount,
						 m_selectedImmortal.purchaseCost.currencyType),
			OnBuyNowClicked);

		switch (m_selectedImmortal.purchaseCost.currencyType)
		{
			case ResourceMeter.Resource.Gold:
				notifyOfInsufficientResource = () => DkUtil.NotifyInsufficientResourceCapacity(
					m_selectedImmortal.purchaseCost.amount, 0, false);
				break;

			case ResourceMeter.Resource.Stone:
				notifyOfInsufficientResource = () => DkUtil.NotifyInsufficientResourceCapacity(
					0, m_selectedImmortal.purchaseCost.amount, false);
				break;

			case ResourceMeter.Resource.Gems:
				prepareToCancel = () => DkUtil.NotifyPurchaseMoreGems(
					m_selectedImmortal.purchaseCost.amount);
				break;
		}

		// Gold and stone are first checked against storage capacity, so the prompts are skipped
		// for other currencies.
		if (notifyOfInsufficientResource != null && notifyOfInsufficientResource())
			return;

		// If we cancel due to not have enough resource, just immediately cancel out purchasing
		if (prepareToCancel())
			return;
		
		// once all systems have passed, we begin to rush the purchase
		m_currentBuyTimeS = GameManager.CoreData.rush_timer_s;
		
		// refresh the main panel
		SelectedPanel.Refresh();
	}
	
	private void OnRushButtonClicked()
	{ 
		ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal( Instance.m_selectedImmortal.name );	// use Instance for our static reference
		if ( oi == null )
			return;
		
		// This is recorded before the gem check so it is already set if the player leaves to buy
		// more gems.
		RevivedImmortal = Instance.m_selectedImmortal.name;

		// The price is fixed at the moment of the click. If the countdown path is taken, the
		// revive happens later at whatever cost ReviveImmortal applies then.
		uint cost = GameManager.CoreData.GetRushGems( (uint)Mathf.RoundToInt(oi.CooldownTimeLeftMS) );
		
		if ( DkUtil.NotifyPurchaseMoreGems( cost ) )
			return;
        // ^^^ Acts as a buffer in case the player revives before buying more gems

		// rush without the goop when they don't get any of them anyway
		if(!GameSettingsWindow.GemNotifications || cost < GameManager.CoreData.rush_timer_min_gems)
        {
			ReviveSelectedImmortal( true );
        }
		else
        {
			// once all systems have passed, we begin to rush the revive
			m_currentRushTimeS = GameManager.CoreData.rush_timer_s;

			// refresh the panel controls
			SelectedPanel.SelectedControls.Refresh();
        }
	}
	
	private void OnCancelClicked()
	{   // stop any rushing action
		if (ActionStatusIs(ActionStatus.Rushing))
		{
			m_currentRushTimeS = 0f;
			// refresh the main panels
			SelectedPanel.Refresh();
		}
		else if (ActionStatusIs(ActionStatus.Purchasing))
		{
			m_currentBuyTimeS = 0f;
			// refresh the main panels
			SelectedPanel.Refresh();
		}
	}
	
	private void OnSetActiveClicked()
	{   // stops us from trying to set an un-owned item active
		if (! SelectedStateIs(ImmortalStatus.Owned) || GameManager.CreatureManager == null)
			return;

		GameManager.CreatureManager.SetActiveImmortal( m_selectedImmortal.name );
	}
	#endregion

	#region Callbacks
	private void ImmortalsGrid_ImmortalClicked(string immortal)
	{
		SelectImmortal(immortal);
	}
	
	private void ImmortalsGrid_ImmortalDeselected()
	{
		SelectImmortal(null);
	}

	private void CreatureManager_ImmortalSetActive(string immortalType)
	{	
		if ( m_selectedImmortal.name == immortalType )
		{
			// This assumes the immortal that was just activated is owned.
			if ( GameManager.CurrentPlayer.army.GetOwnedImmortal( immortalType ).CooldownTimeLeftMS <= 0 )
			{
				m_selectedImmortal.status = ImmortalStatus.Active;
			}
			else
			{
				m_selectedImmortal.status = ImmortalStatus.RevivingActive;
			}
			
			SelectedPanel.Refresh();
		}
		
		// bubble up our event for the grid
		if (ImmortalSetActive != null)
			ImmortalSetActive(immortalType);
	}
	#endregion

	#region Functionality
	public event Action<string> ImmortalSetActive;
	public event Action<string> ImmortalPurchased;
	
	public static ImmortalWindow Instance = null;

	private void RefreshBolsterStatus()
	{
		if(null != BolsterButton)
		{
		
			// The button is shown only when at least one bolstered unit is assigned to the guard
			// post.
			if(GameManager.Layout.GetNumBolsteredImps("guard_post") > 0)
			{
				BolsterButton.SetActive(true);
			}
			else
			{
				BolsterButton.SetActive(false);
			}
		}
	}

	private void InitializeGrid()
	{
		ImmortalGrid.ImmortalClicked		+= ImmortalsGrid_ImmortalClicked;
		ImmortalGrid.ImmortalDeselected	+= ImmortalsGrid_ImmortalDeselected;
	}
	
	private void SelectImmortal(string immortalName)
	{
		// stop any rushing action
		if (ActionStatusIs(ActionStatus.Rushing))
			m_currentRushTimeS = 0f;
		else if (ActionStatusIs(ActionStatus.Purchasing))
			m_currentBuyTimeS = 0f;

		// configure all the UI widgets that need to look different based on familiar flags
		if (string.IsNullOrEmpty(immortalName) == false && immortalName == m_selectedImmortal.name)
		{	// refresh the UI
			SelectedPanel.Refresh();
		}
		else
		{	// the first thing we have to do is determine how to handle this immortal
			CreatureData cd = UpdateSelectedState(immortalName);		// set purchase cost when appropriate
			
			if ( cd != null )
				m_selectedImmortal.purchaseCost = cd.GetCost( );
			else
				m_selectedImmortal.purchaseCost = new Currency( );
			
			// update our ui
			SelectedPanel.Refresh();
		}
	}
	
	private void PurchaseImmortal()
	{	// clear status
		// The timer is cleared first so Update does not buy again on the next frame.
		m_currentBuyTimeS = 0;

		GameManager.CreatureManager.PurchaseCreature( m_selectedImmortal.name );
		
		// say hello to our creature
		CreatureController[]		cc = null;
		GameObject slayerPrefab = BundleManager.LoadCreature(DkUtil.StripPrefabName(m_selectedImmortal.name));
		if (slayerPrefab != null)
		{
			cc = slayerPrefab.GetComponentsInChildren<CreatureController>(true);
		}
		// The voice line plays only when the prefab loaded and has a CreatureController. The UI
		// sound starts 0.7s later.
		if (cc != null && cc.Length > 0)
		{
			AudioController.PostEvent(cc[0].Audio.PurchaseComment, 0f);
			AudioController.PostEvent(AudioController.Ui.ImmortalActivate, 0.7f);
		}
		
		// notify the grid things have changed when necessary
		if (m_selectedImmortal.name != ActiveImmortal)
		{
			if (ImmortalPurchased != null)
				ImmortalPurchased(m_selectedImmortal.name);
			
			m_selectedImmortal.status = ImmortalStatus.Owned;

			// refresh the UI
			SelectedPanel.Refresh();
		}
	}

	private void ReviveSelectedImmortal( bool rushed )
	{
		GameManager.CreatureManager.ReviveImmortal( m_selectedImmortal.name, rushed );
		
		// clear status
		m_currentRushTimeS = 0;
		// assign a new status
		if (SelectedStateIs(ImmortalStatus.CapturedActive) || SelectedStateIs(ImmortalStatus.RevivingActive))
			m_selectedImmortal.status = ImmortalStatus.Active;
		else if (SelectedStateIs(ImmortalStatus.Captured) || SelectedStateIs(ImmortalStatus.Reviving))
			m_selectedImmortal.status = ImmortalStatus.Owned;
		// refresh the UI
		SelectedPanel.Refresh();
	}

	private CreatureData UpdateSelectedState(string immortalName)
	{	// return the data for the selected creature, but set it all up by state
		m_selectedImmortal.name = immortalName;
		// The status is reset to None first, so an empty name leaves nothing selected and the
		// panel is hidden.
		m_selectedImmortal.status = ImmortalStatus.None;
		// handle empty name as empty state
		if (string.IsNullOrEmpty(m_selectedImmortal.name))
			return null;
		// get creature data
		TieredCreatureData tieredData   = GameManager.CoreData.GetTieredCreatureData(m_selectedImmortal.name);
		uint passedTier = GameManager.CurrentPlayer.GetCreatureTier(m_selectedImmortal.name);
		// The tier data is looked up before the empty-name return would matter, so an unknown name
		// must still resolve to tiered data.
		CreatureData data = tieredData.GetTier((int)passedTier);

		// check if this immortal is owned
		ArmyData.OwnedImmortal oi = GameManager.CurrentPlayer.army.GetOwnedImmortal( immortalName );
		
		// determine how we'll display this one based on availability and revival
		if (m_selectedImmortal.name == ActiveImmortal)
		{
			// This assumes the active immortal is always owned, because oi is not checked for null
			// on this branch.
			if ( oi.CapturedTimeLeftMS > 0 )
				m_selectedImmortal.status = ImmortalStatus.CapturedActive;
			else if ( oi.CooldownTimeLeftMS > 0 )
				m_selectedImmortal.status = ImmortalStatus.RevivingActive;
			else
				m_selectedImmortal.status = ImmortalStatus.Active;
		}
		else if (oi != null)
		{	// owned, but not active
			if ( oi.CapturedTimeLeftMS > 0 )
				m_selectedImmortal.status = ImmortalStatus.Captured;
			else if ( oi.CooldownTimeLeftMS > 0 )
				m_selectedImmortal.status = ImmortalStatus.Reviving;
			else
				m_selectedImmortal.status = ImmortalStatus.Owned;
		}
		else
		{	// not owned
			m_selectedImmortal.status = ImmortalStatus.Unlocked;
		}
		
		// this is going to return null if it wasn't from the list
		return data;
	}
	#endregion
}
