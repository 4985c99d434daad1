using System;
using System.Collections;
using System.Collections.Generic;
using PlayHaven;
using UnityEngine;
using dkprotocol;

public class ShopWindow : FullScreenUIWindow
{
	private static ShopWindow s_shopWindow = null;

	private const int c_filterNone = -1;
	
	public GameObject Header;
	public GameObject Footer;
	public GameObject Background;
	
	public GameObject GemStoreEffect;
    public GameObject GemCategoryBanner;
    
    public UILabel Heading;
	public UILabel CenterTextLabel;
	
	public Transform Views;
	public Transform ViewBounds;
	public UIDraggablePanel ViewDraggablePanel;
	
	public ShopView MainView;
	public ShopView CategoryView;
	public ShopView SmallCategoryView;
	public ShopView BoostCategoryView;
	public ShopView SubMenuCategoryView;
	public GameObject ImpView;
	
	public UITweenGroup RevealTweenGroup;
	public UITweenGroup HideTweenGroup;
	
	public UITweenGroup RevealViewTweenGroup;
	public UITweenGroup HideViewTweenGroup;
	
	public ShopInfoOverlay InfoOverlay;
	public ShopResourcePrompt ResourcePrompt;
	
	public Transform GemsMeterTransform = null;
	public Transform GoldMeterTransform = null;
	public Transform StoneMeterTransform = null;
	public Transform DreadstoneMeterTransform = null;
	
	public float MeterSpacing = 20f;
	
	public GameObject BackButton = null;
	
	//Instance Data
	private ShopData m_data;
	private ShopData.Category m_category;
	private ShopView m_activeView;
	private int m_filter = c_filterNone;		//Category Filter

	private bool m_showingInfo = false;
	private bool m_started = false;
	private bool m_resizedMeters = false;	//One time flag for upper left corner meters
	
	private bool m_fromDungeonView = false;
	
	//initialization stuff
	protected override void DoAwake()
	{
		s_shopWindow = this;
        SpenderConversionOfferController.OnChangeEnabled += RefreshGemCategoryBanner;
	}

	protected override void DoDestroy()
	{
		s_shopWindow = null;
        SpenderConversionOfferController.OnChangeEnabled -= RefreshGemCategoryBanner;
	}
	
	protected override void DoEnable()
	{
		RegisterForEvents(true);
		if (RevealTweenGroup != null)
		{
			RevealTweenGroup.Play();
		}
		
		if (RevealViewTweenGroup != null)
		{
			RevealViewTweenGroup.Play();
		}

		if (DkUtil.InAnyTutorial)
		{
			// Tutorial skips window open animations and shows the view manually.
			ViewDraggablePanel.enabled = false;
		}

        // Opening the shop clears the shop button badge. Disabling the window clears the disable
        // cache so the badges can be evaluated again.
        BadgeController.DisableBadge("shop_button");
	}
	
	protected override void DoDisable()
	{
		RegisterForEvents(false);
        BadgeController.ClearDisableCache();
	}
		
	protected override void DoStart()
	{
		if (InfoOverlay != null)
		{
			InfoOverlay.CloseClicked = InfoOverlay_CloseClicked;
		}
		
		RevealViewTweenGroup.FirstFrame();
		// The first reveal is delayed a little after the first tween frame is applied; RevealView
		// does nothing until m_started is set below.
		Invoke("RevealView", 0.01f);
		
		m_started = true;
	}

	public ShopView ActiveView { get { return m_activeView; } }
	
	public bool HasData()
	{
		return m_data != null;
	}
	
	public void SetData(ShopData data)
	{
		m_data = data;
	}

	// called from dungeon status bar
	public void ShowView(ShopData.Category category)
	{
		m_fromDungeonView = true;
		HandleShowView(category);
	}

	public void ShowMainShop()
	{
        TelemetryManager.LogWindowDisplayed("Shop", "Main", string.Empty);
		ShowView(ShopData.Category.Main);
	}
	
	public void ShowRoomsShop()
    {
        TelemetryManager.LogWindowDisplayed("Shop", "Rooms", string.Empty);
		ShowView(ShopData.Category.Rooms);
	}

	// Force the shop to show its gem category
	public void ShowGemShop()
	{
		ShowView(ShopData.Category.Gems);
	}

	// Force the shop to show the imps
	public void ShowImpShop()
	{
        TelemetryManager.LogWindowDisplayed("Shop", "Imps", string.Empty);
        ShowView(ShopData.Category.Imps);
	}
	
	public void ShowResourceShop()
	{
        TelemetryManager.LogWindowDisplayed("Shop", "Resources", string.Empty);
		ShowView(ShopData.Category.Resources);
	}
	
	public void ShowBoostsShop()
	{
        TelemetryManager.LogWindowDisplayed("Shop", "Boosts", string.Empty);
		ShowView(ShopData.Category.Boosts);
	}

	public void ShowTrapShop()
	{
        TelemetryManager.LogWindowDisplayed("Shop", "Traps", string.Empty);
		ShowView(ShopData.Category.Defense);
	}
	
	public static bool s_ShouldShowStoreExitNoPurchase = false;
	
	public void Close()
	{		
		BackKeyController.ClearCallbacks();
		if (DkUtil.IsCurrentGameState<BuildModeState>())
		{
			BuildUIController.CloseShopClicked();
		}
		
		// Exit content is requested only when the shop closes without an active build cursor,
		// which is the state after anything other than a building pick.
		if (GameManager.BuildManager != null && GameManager.BuildManager.BuildCursor != null && !GameManager.BuildManager.BuildCursor.Active)
		{
			if (s_ShouldShowStoreExitNoPurchase)
			{
				if (PlayHavenManager.Instance != null)
				{
					PlayHavenManager.Instance.ContentRequest("store_exit_no_purchase");
				}
			}
			else if (PlayHavenManager.Instance != null)
			{
				PlayHavenManager.Instance.ContentRequest("store_exit");
			}
			s_ShouldShowStoreExitNoPurchase = false;
		}
	}
	
	/// <summary>
	/// This reads s_shopWindow, so it needs a live shop window; GemStoreEffect may be null.
	/// </summary>
	public static void ShowGemStoreAV(bool showAV)
	{
		if (showAV)
		{
			AudioController.PostEvent(AudioController.UiPanels.GemshopOpen);
			AudioController.PostEvent(AudioController.Voice.GemStoreShow, 1.5f);
			Activate(s_shopWindow.GemStoreEffect, true);
		}
		else
		{
			AudioController.PostEvent(AudioController.UiPanels.GemshopClose);
			Activate(s_shopWindow.GemStoreEffect, false);
		}
	}

	private void OnResourceUpdate()
	{
		if (m_category == ShopData.Category.Resources)
		{
			m_data.UpdateResourceCategory(GameManager.CoreData);
			if (m_activeView != null)
			{
				m_activeView.SetData(m_data[ShopData.Category.Resources]);
			}
		}

		// defer this until next frame because the inventory
		// won't be updated yet. Currently the top-left footer
		// updates during the Update loop which is after the
		// notification of ResourceUpdate. If that's changed
		// we'll need to do the refresh after the footer update.
		StartCoroutine(RefreshActiveView());
	}

    // Defer this until next frame because the inventory
    // won't be updated yet. Currently the top-left footer
    // updates during the Update loop which is after the
    // notification of ResourceUpdate. If that's changed
    // we'll need to do the refresh after the footer update.
    public static void StaticRefreshActiveView()
    {
        if (s_shopWindow != null)
        {
            s_shopWindow.StartCoroutine(s_shopWindow.RefreshActiveView());
        }
    }

	private IEnumerator RefreshActiveView()
	{
		// Waiting one frame lets the footer's Update apply the new inventory before the view reads
		// it.
		yield return null;

		if (m_activeView != null)
		{
			m_activeView.Refresh();
		}
	}
	
	void OnCloseButtonClicked()
	{
		HideInfoOverlay();
		Close();
	}
	
	void OnBackButtonClicked()
	{
		BackKeyController.GoBack();
	}
	
	void ShopView_ItemClicked(ShopItemData data)
	{	
		if (GameManager.CurrentPlayer == null)
		{
			return;
		}

		// don't let button clicks pass thru info overlay
		if (m_showingInfo) {
			return;
		}

		// switch categories
		if (data is ShopCategoryData)
		{
			ShopCategoryData category = (ShopCategoryData)data;
			
			SwitchCategories(category.Category);
			return;
		}
		
		// purchase boosts
		else if (data is ShopBoostData)
		{
			ShopBoostData boostData = (ShopBoostData)data;
			if (data.IsSubMenu)
			{
				SwitchCategories(ShopData.Category.BoostsData, (int)boostData.Boost.Type);
			}
			else
			{
				// require have enough gems to complete purchase.. prompt for more otherwise.
				if (DkUtil.NotifyPurchaseMoreGems(data.GemCost))
				{
					return;
				}
				// The item name picks which voice and UI sound pair plays; names other than these
				// two get the generic boost sounds.
				if (data.Name == "boost_combo")
				{
					AudioController.PostEvent(AudioController.Voice.BuyPremium, 0.7f);
					AudioController.PostEvent(AudioController.Ui.BuyBoost, 0.0f);
				}
				else if (data.Name == "boost_cave_in")
				{
					AudioController.PostEvent(AudioController.Voice.BuyCaveIn, 1.5f);
					AudioController.PostEvent(AudioController.Ui.BuyCaveIn, 0.0f);
				}
				else
				{
					AudioController.PostEvent(AudioController.Voice.BuyBoost, 0.7f);
					AudioController.PostEvent(AudioController.Ui.BuyBoost, 0.0f);

				}
				// Gems are deducted locally before the request is sent, so the shown balance drops
				// at once rather than waiting for the server.
				GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, data.GemCost, "boost_"+ boostData.DisplayName+"_"+boostData.Boost.duration_hours);
				PurchaseBoost request = new PurchaseBoost();
				request.boost_id = boostData.Boost.id;
				ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseBoost, request);
                TelemetryManager.LogBoostPurchased(boostData.Boost.id.ToString(), boostData.Boost.gem_cost.ToString());
			}
			
			
		}
		
		// place building
		else if (data is ShopBuildingItemData)
		{
			ShopBuildingItemData building = (ShopBuildingItemData)data;
			
			Action retryBuild = delegate { ShopView_ItemClicked(data);};
			// "trap_fill" bypasses the building requirement check. On failure retryBuild re-enters
			// this handler with the same item.
			if (building.Data.building_name != "trap_fill" && DkUtil.NotifyDoesntMeetBuildingRequirements(building.Data.building_name, (int)building.Tier, retryBuild, true))
			{
				return;
			}
			
			// In the build manager, toggle build mode off
			if (GameManager.BuildManager.BuildCursor.Active)
			{
				GameManager.BuildManager.ToggleBuildMode(false);
			}
			if (data.GoldCost > 0)
			{
				AudioController.PostEvent(AudioController.Ui.SpendGold);
			}
			else if (data.StoneCost > 0)
			{
				AudioController.PostEvent(AudioController.Ui.SpendStone);
			}
			else if (data.DreadstoneCost > 0)
			{
				AudioController.PostEvent(AudioController.Ui.SpendDreadstones);
			}
			else if (data.CombatPointsDeductibleCost > 0)
			{
				AudioController.PostEvent(AudioController.Ui.SpendCombatPoints);
			}
			
			TelemetryManager.LogBuildingPurchased(building.DisplayName, 
				building.GoldCost, building.StoneCost, building.DreadstoneCost);

			// Build mode is enabled after end of frame and then the shop closes; the cursor's
			// building data is set before build mode is toggled on.
			StartCoroutine(EnableBuildModeDeferred(building));
		}
		
		// MTX purchase
		else if (data is ShopGemsItemData)
		{
			if (MTXResolutionCache.AllowNewPurchase())
			{
				// Check whether the user should be warned about the
				// lack of social integartion
				if (!SocialController.Instance.GC_IsUserAuthenticated())
				{
					// The social warning is shown at most once per device, keyed in PlayerPrefs.
					// The flag is set before the retry runs, so the retried click goes straight to
					// purchase.
					int alreadySeenWarningPrompt = PlayerPrefs.GetInt("has_seen_social_incentive_warning", 0);
					if (alreadySeenWarningPrompt == 0)
					{
						// Show the warning prompt
						Action retry = delegate { ShopView_ItemClicked(data);};
						DialogWindow.ShowGemsSocialWarningPrompt(retry);

						// Set the flag to not show the prompt again
						PlayerPrefs.SetInt("has_seen_social_incentive_warning", 1);

						return;
					}
				}

				ShopGemsItemData gemData = (ShopGemsItemData)data;
				
				if (gemData != null)
				{
					// A SellId of zero means a raw receipt item rather than a catalogue item.
					if (gemData.SellId != 0)
					{
						MTXManager.PurchaseItem(gemData.SellId);
					}
					else // Raw purchase
					{
						MTXManager.PurchaseRawItem(gemData.RawReceipt);
					}
					
					TelemetryManager.LogGemsPurchased(gemData.DisplayName, gemData.SellId.ToString(), gemData.Price.ToString());
				}
			}
			else
			{
				DialogWindow.DialogButtonParams button = new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_CANT_PURCHASE_DUE_TO_PENDING_OK_BUTTON"], null, DialogWindow.YesButtonColor, string.Empty);
				DialogWindow.ShowModal(StringTables.Ui["DIALOG_CANT_PURCHASE_DUE_TO_PENDING_TITLE"], StringTables.Ui["DIALOG_CANT_PURCHASE_DUE_TO_PENDING"], button);
			}
		}
		// purchase gold
		else if (data is ShopGoldItemData)  
		{
			// Gold and stone items with a zero gem cost do nothing when clicked.
			if (data.GemCost > 0)
			{
				// require have enough gems to complete purchase.. prompt for more otherwise
				if (DkUtil.NotifyPurchaseMoreGems(data.GemCost))
				{
					return;
				}
				
				ShopGoldItemData gold = (ShopGoldItemData)data;
				
				PurchaseGold request = new PurchaseGold();
				request.amount = gold.Amount;
				ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseGold, request);
				GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, data.GemCost, "to_gold");
				GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gold, gold.Amount, "from_gems");	// add the gold we bought
				AudioController.PostEvent(AudioController.Ui.BuyGold);
				AudioController.PostEvent(AudioController.Voice.BuyGold, 0.7f);
				// The category view is refreshed now, and the active view once more next frame,
				// after the footer has updated the inventory.
				OnResourceUpdate();
				
				TelemetryManager.LogResourcePurchased("gold", gold.Amount.ToString(), gold.GemCost.ToString());
			}
		}
		//purchase stone
		else if (data is ShopStoneItemData)
		{
			if (data.GemCost > 0)
			{
				// require have enough gems to complete purchase.. prompt for more otherwise
				if (DkUtil.NotifyPurchaseMoreGems(data.GemCost))
				{
					return;
				}
				
				ShopStoneItemData stone = (ShopStoneItemData)data;
				
				PurchaseStone request = new PurchaseStone();
				request.amount = stone.Amount;
				ClientNet.SendMessageToUEP(MessageType.MsgType_PurchaseStone, request);
				GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, data.GemCost, "to_stone");
				GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Stone, stone.Amount, "from_gems");
				AudioController.PostEvent(AudioController.Ui.BuyStone);
				AudioController.PostEvent(AudioController.Voice.BuyStone, 0.7f);
				OnResourceUpdate();
				
				TelemetryManager.LogResourcePurchased("stone", stone.Amount.ToString(), stone.GemCost.ToString());
			}
		}
	}

	IEnumerator EnableBuildModeDeferred(ShopBuildingItemData buildingData)
	{
		yield return new WaitForEndOfFrame();
		
		if (buildingData != null)
		{
			GameManager.BuildManager.BuildCursor.BuildingData = buildingData.Data;
			if (!DkUtil.InMainTutorial)
			{
				// Always turn the build cursor on after a purchase,
				// unless we are in the main tutorial (don't want players to manage multiple build cursors at the same time)
				GameManager.BuildManager.ToggleBuildMode(true);
			}
		}
		
		Close();
	}
	
	public void ShopView_ItemInfoClicked(ShopItemButton button)
	{
		// just in case only the icon gets tapped?
		if (m_showingInfo)
		{
			return;
		}
		
		ShopItemData data = button.ItemData;
		
		m_activeView.SavePreviousGridPosition();
		ShowInfoOverlay();		
		m_activeView.HideButtons(data);
		InfoOverlay.SetData(data);
		
		AudioController.PostEvent(AudioController.UiPanels.InfoOpen);
		
		m_activeView.FocusOnButton(button);
	}
	
	void ShopView_ItemPressed(ShopItemData data)
	{
		if (m_showingInfo)
		{
			BackKeyController.RemoveLast();
		}
		HideInfoOverlay();
	}
	
	private void InfoOverlay_CloseClicked()
	{
		BackKeyController.RemoveLast();
		CloseInfoOverlay();
		
		AudioController.PostEvent(AudioController.UiPanels.InfoClose);
	}

	void OnPress(bool pressed)
	{
		if (m_showingInfo)
		{
			BackKeyController.RemoveLast();
			HideInfoOverlay();
			
			AudioController.PostEvent(AudioController.UiPanels.InfoClose);
		}
	}

	void HandleShowView(ShopData.Category category)
	{
		SwitchCategories(category);
	}

	void SwitchCategories(ShopData.Category newCategory, int filterValue = c_filterNone)
	{
		if (m_showingInfo)
		{
			InfoOverlay_CloseClicked();
		}

		if (newCategory != m_category)
		{
			BadgeController.ClearDisableCache();
		}

		// When this window is floated on top of the dungeon window,
		// the shop can be opened from the dungeon window's status bar.
		// That animation sequence is controlled by the dungeon window.
		if (m_fromDungeonView)
		{
			m_fromDungeonView = false;
		}
		else // Normal state stack.
		{
			// The previous values are copied into locals so that the back callback restores the
			// category that was shown before this switch, not whatever m_category holds when back
			// is pressed.
			ShopData.Category prevCategory = m_category; // Push current value to lambda capture
			int prevFilter = m_filter;
			BackKeyController.PushNavigationCallback(() => SetCategory(prevCategory, prevFilter));
		}

		SetCategory(newCategory, filterValue);
		
		switch (newCategory)
		{
		case ShopData.Category.Gems:
			DkUtil.NotifyServerClientEvent(ClientEvent.ActionType.VIEW_GEM_SHOP_MENU);
			// Entering the gem category marks the session so that Close requests the no-purchase
			// exit content. Close clears the flag only when the build cursor is inactive.
			s_ShouldShowStoreExitNoPurchase = true;
			break;
		case ShopData.Category.Imps:
			DkUtil.NotifyServerClientEvent(ClientEvent.ActionType.VIEW_IMP_MENU);
			break;
		default:
			// NOP
			break;
		}
	}
	
	private void SetCategory(ShopData.Category category, int filterValue)
	{
		// The outgoing view is deactivated using the old m_category, so this must run before
		// m_category is reassigned.
		ActivateView(m_category, filterValue, false);
		
		ShopData.Category oldCategory = m_category;
		m_category = category;

		if (m_category == ShopData.Category.Defense)
		{
			BadgeController.DisableBadge("trap_button");
			AudioController.PostEvent(AudioController.UiPanels.WorkshopOpen);
		}
		else if (m_category == ShopData.Category.Boosts && oldCategory != ShopData.Category.BoostsData)
		{
			AudioController.PostEvent(AudioController.UiPanels.BoostOpen);
		}
		else if (m_category == ShopData.Category.Gems)
		{
			ShowGemStoreAV(true);
		}
		else if (m_category == ShopData.Category.Main)
		{
			ShowGemStoreAV(false);
		}
		m_filter = filterValue;
		
		// The title key is built from the category name, for example Gems gives
		// "STORE_GEMS_TITLE", so every category needs a matching entry in the store table. The
		// badge key below is the lower-case name, for example "gems".
		ActivateView(m_category, filterValue, true, StringTables.Store["STORE_" + m_category.ToString().ToUpper() + "_TITLE"]);

		RefreshGemCategoryBanner();

		BadgeController.DisableBadge(m_category.ToString().ToLower());
	}

	/// <summary>
	/// Every category not listed here, including Imps and Defense, uses CategoryView. Resources and
	/// Gems share SmallCategoryView.
	/// </summary>
	private ShopView GetView(ShopData.Category category)
	{
		ShopView view = CategoryView;
		
		switch (category)
		{
		case ShopData.Category.Main:
			view = MainView;
			break;
		case ShopData.Category.Boosts:
			view = SubMenuCategoryView;
			break;
		case ShopData.Category.BoostsData:
			view = BoostCategoryView;
			break;
		case ShopData.Category.Resources:
			view = SmallCategoryView;
			break;
		case ShopData.Category.Gems:
			view = SmallCategoryView;
			break;
		}
		
		return view;
	}
	
	private void ActivateView(ShopData.Category category, int filterValue, bool active, string headerText = null)
	{
		if (headerText != null)
		{
			SetHeadingText(headerText);
		}
		
		if (category == ShopData.Category.Imps)
		{
			Activate(ImpView, active);
		}
		else
		{
			ShopView view = GetView(category);
			
			Activate(view.gameObject, active);
			
			if (active)
			{
				m_activeView = view;
				m_activeView.Parent = this;
				m_activeView.ItemPressed = ShopView_ItemPressed;
				m_activeView.ItemClicked = ShopView_ItemClicked;
				m_activeView.ItemInfoClicked = ShopView_ItemInfoClicked;
				m_activeView.SetFilterValue(filterValue);
				ResfreshCategory();
				RevealView();
			}
		}
	}
	
	void RevealView()
	{
		if (!m_started)
		{
			return;
		}
		
		// While the Invoke scheduled in DoStart is still pending, an early call is skipped so that
		// the delayed call performs the first reveal.
		if (IsInvoking("RevealView"))
		{
			return;
		}
		
		RepositionView();
		
		
		if (!m_resizedMeters)
		{
			RepositionMeters();
		}
		
		if (RevealViewTweenGroup != null)
		{
			RevealViewTweenGroup.Play();
		}
	}	
	
	void SetHeadingText(string text)
	{
		Heading.text = text;
	}
	
	void ShowInfoOverlay()
	{
		if (InfoOverlay != null)
		{
			if (!InfoOverlay.gameObject.activeSelf)
			{
				InfoOverlay.gameObject.SetActive(true);
				m_showingInfo = true;
				
				// The back key closes the overlay. The callback is pushed only when the overlay
				// was inactive, so repeated opens do not stack callbacks.
				BackKeyController.PushNavigationCallback(CloseInfoOverlay);
			}
		}	
		
		ViewDraggablePanel.enabled = false;
	}
	
	/// <summary>
	/// HideInfoOverlay snaps the focused button back instantly, whereas CloseInfoOverlay resets it
	/// normally. Neither one pops the back callback pushed in ShowInfoOverlay; their callers remove
	/// it when the overlay was showing.
	/// </summary>
	void HideInfoOverlay()
	{
		if (InfoOverlay != null)
		{
			if (InfoOverlay.gameObject.activeSelf)
			{
				m_activeView.InstantResetFocusedButton();
				InfoOverlay.gameObject.SetActive(false);
			}
		}
		
		ViewDraggablePanel.enabled = true;
		m_showingInfo = false;
		m_activeView.RevealButtons();
	}
	void CloseInfoOverlay()
	{
		if (InfoOverlay != null)
		{
			if (InfoOverlay.gameObject.activeSelf)
			{
				m_activeView.ResetFocusedButton();
				InfoOverlay.gameObject.SetActive(false);
			}
		}
		
		ViewDraggablePanel.enabled = true;
		m_showingInfo = false;
		m_activeView.RevealButtons();
	}

	void RepositionView()
	{
		if (gameObject.activeInHierarchy && m_activeView != null)
		{
			ViewDraggablePanel.DisableSpring();
			
			//Update the view bounds to the appropriate backdrop position and scale
			ViewBounds.SendMessage("Update");
			
			UIPanel panel = ViewDraggablePanel.panel;
			panel.transform.position = ViewBounds.position;
			
			// View Bounds pivot is center so position.x+(width/2) is the right edge of clip region.
			float bottom = ViewBounds.position.y + (ViewBounds.localScale.y * -0.5f);
			// clipRange is (center x, center y, width, height) in NGUI. Here x gets the right edge
			// and y the bottom edge, so the clip is offset from the bounds and must match the view
			// layout.
			panel.clipRange = new Vector4(ViewBounds.position.x + (ViewBounds.localScale.x * 0.5f), bottom, ViewBounds.localScale.x, ViewBounds.localScale.y);
			
			Transform panelTransform = m_activeView.transform;
			Vector3 scale = panelTransform.localScale;
			
			// Now shift the view inside the backdrop, if the scale requires it to do so
			// By calculating the new size of the panel as viewed inside the default camera clip gives us its true bounds
			Vector2 viewSize = m_activeView.Size; 
			Vector2 bounds = new Vector2(panel.clipRange.z, panel.clipRange.w);

			float originalHeight = viewSize.y;
			float clipHeight = bounds.y;
			
			// we want to leave some space at the bottom for boosts' timer bar on
			clipHeight *= 0.9f;

			// When the measured height is zero it is set equal to the clip height, which makes the
			// ratio below come out as 1, so the view keeps unit scale rather than dividing by
			// zero.
			if (originalHeight == 0) {
				// avoid dividing by zero and it's WAY too often is 0 at this point.
				// so rather than try to solve that, just leave the view's scale unaffected.
				originalHeight = clipHeight;
			}
			
			float ratio = 1f;
			if (!Mathf.Approximately(clipHeight, originalHeight))
			{
				ratio = clipHeight / originalHeight;
				if (ratio == 0) // don't divide by zero
					ratio = 1;
			}
			
			// Apply the ratio to the panel's local scale and new dimensions
			scale.x = scale.y = ratio;
			panelTransform.localScale = scale;
			viewSize *= ratio;
			
			// Move the view based on its new height and position within the bounding panel
			Vector3 newPosition = Vector3.zero;
			// Example: a clip of 500 high gives a usable height of 450, so the view is shifted
			// down by 25, which puts its bottom at the bottom of the clip and leaves the 10% strip
			// at the top.
			newPosition.y = (bounds.y - clipHeight) * -0.5f; // push bottom anchor to bottom of clip
			// pad the left side if needed: only used in rooms shop (which is full width)
			if (viewSize.x < bounds.x)
			{
				newPosition.x = (bounds.x - viewSize.x) * 0.5f;
			}
			
			// Use MoveRelative() here instead of assigning localPosition directly!
			// The drag scipt works in a different coordinate space
			ViewDraggablePanel.MoveRelative(newPosition);
			ViewDraggablePanel.DisableSpring();

			// Only a view at least as wide as the clip is snapped back to its start; a narrower
			// view keeps the centring offset it was given above.
			if (viewSize.x >= bounds.x)
				ViewDraggablePanel.ResetPosition();
		}
	}

	void RepositionMeters()
	{
		//Get Footer to reposition meters
		Footer.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
		
		// Scales are reset to one before measuring so the bounds reflect natural size; measuring
		// an already scaled meter would compound the previous scale.
		GoldMeterTransform.localScale = Vector3.one;
		StoneMeterTransform.localScale = Vector3.one;
		GemsMeterTransform.localScale = Vector3.one;
		DreadstoneMeterTransform.localScale = Vector3.one;
        float sharedMeterWidth;
		float rawWidth;
		float compressionOffset;
		float expansionOffset;

		Bounds goldBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, GoldMeterTransform);
		Bounds stoneBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, StoneMeterTransform);
		Bounds gemsBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, GemsMeterTransform);
		Bounds dreadstoneBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, DreadstoneMeterTransform);

		// sharedMeterWidth runs from the gold meter's left edge to the gems meter's right edge, so
		// the order left to right is gold, stone, dreadstone, gems; if gems is not the rightmost
		// meter this width is wrong and so is every ratio below.
		sharedMeterWidth = gemsBounds.max.x - goldBounds.min.x;
        rawWidth = 1f;
        compressionOffset = 0f;
        expansionOffset = 0f;

        // Determine whether there is a potential overlap between the meters automatically
		// First meter is never allowed to move, so compare all meters to first only
		// Check whether Stone meter overlaps Gold meter
		if (goldBounds.max.x > stoneBounds.min.x)
		{
			// Horizontal overlap, determine difference
			compressionOffset += goldBounds.max.x - stoneBounds.min.x;
		}
		else if (goldBounds.max.x < stoneBounds.min.x)
		{
			// Horizontal gap, determine amount it pulls in to MeterSpacing
            expansionOffset += Mathf.Max(0, stoneBounds.min.x - goldBounds.max.x - MeterSpacing);
		}
		// No overlap and no gap larger than spacing
		// Check whether Dreadstone meter overlaps stone meter
		if (stoneBounds.max.x > dreadstoneBounds.min.x)
		{
			// Horizontal overlap, determine difference
			compressionOffset += stoneBounds.max.x - dreadstoneBounds.min.x;
		}
		else if (stoneBounds.max.x < dreadstoneBounds.min.x)
		{
			// Horizontal gap, determine amount it pulls in to MeterSpacing
            expansionOffset += Mathf.Max(0, dreadstoneBounds.min.x - stoneBounds.max.x - MeterSpacing);
		}
		// No overlap and no gap larger than spacing
		// Check whether Gems meter overlaps dreadstone meter
		if (dreadstoneBounds.max.x > gemsBounds.min.x)
		{
			// Horizontal overlap, determine difference
			compressionOffset += dreadstoneBounds.max.x - gemsBounds.min.x;
		}
		else if (dreadstoneBounds.max.x < gemsBounds.min.x)
		{
			// Horizontal gap, determine amount it pulls in to MeterSpacing
            expansionOffset += Mathf.Max(0, gemsBounds.min.x - dreadstoneBounds.max.x - MeterSpacing);
		}
		// No overlap and no gap larger than spacing

        if (compressionOffset > 0)
        {
            // too narrow so we compress.
            rawWidth = (sharedMeterWidth - compressionOffset - (MeterSpacing * 2)) / sharedMeterWidth;
        }
        else if (expansionOffset > 0)
        {
            // too wide so we expand.
            rawWidth = (sharedMeterWidth + expansionOffset) / sharedMeterWidth;
        }
		// Example: a shared width of 400 with a total overlap of 30 and MeterSpacing 20 gives (400
		// - 30 - 40) / 400 = 0.825. A total gap of 40 beyond the spacing gives (400 + 40) / 400 =
		// 1.1. Overlap wins over gap, because gap is only used when there is no overlap at all.
		Vector3 newScale;
		newScale = Vector3.one * rawWidth;
		DreadstoneMeterTransform.localScale = newScale;
		GemsMeterTransform.localScale = newScale;
		StoneMeterTransform.localScale = newScale;
		GoldMeterTransform.localScale = newScale;
		
		// Meters are only fitted once per window lifetime, so later changes in meter contents do
		// not rescale them.
		m_resizedMeters = true;
	}
	
	void ResfreshCategory()
	{
		if (m_category == ShopData.Category.Resources)
		{
			m_data.UpdateResourceCategory(GameManager.CoreData);
		}

        bool gemsDisabled = false;
        if (m_category == ShopData.Category.Gems)
        {
            // The gem category shows an empty list and a centred message when purchasing is
            // switched off or there are no gem items; a null m_data is only guarded here, in the
            // Gems case.
            gemsDisabled = !DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.PURCHASING) || m_data == null || m_data[m_category] == null || m_data[m_category].Count == 0;
        }

        if (gemsDisabled)
        {
            m_activeView.SetData(new List<ShopItemData>());
            CenterTextLabel.gameObject.SetActive(true);
            CenterTextLabel.text = StringTables.Ui["GEMS_UNAVAILABLE"];
        }
        else
        {
            m_activeView.SetData(m_data[m_category]);
            CenterTextLabel.gameObject.SetActive(false);
        }
	}

    private void RefreshGemCategoryBanner()
    {
        GemCategoryBanner.SetActive(m_category == ShopData.Category.Gems);
    }

	private static void Activate(GameObject gameObject, bool active)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(active);
		}
	}
	
	/// <summary>
	/// Without a current player no handler is added or removed, so a player assigned while enabled
	/// gets no resource updates until the window is re-enabled.
	/// </summary>
	private void RegisterForEvents(bool register)
	{
		if (GameManager.CurrentPlayer != null)
		{
			if (register)
			{
				GameManager.CurrentPlayer.ResourceUpdate += OnResourceUpdate;
			}
			else
			{
				GameManager.CurrentPlayer.ResourceUpdate -= OnResourceUpdate;
			}
		}
	}
}
