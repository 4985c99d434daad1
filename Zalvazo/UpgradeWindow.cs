/*
 * Shows an upgrade or claim window for one building and keeps it in step with the building
 * assigned to Unit. Setting Unit starts a coroutine that waits for the end of the frame, then
 * refreshes each serialized sub-panel in a fixed order, passing the window so each panel reads the
 * derived tier properties (State, TierData, CurrentTierData, NextTierData, MaxTierData).
 * LayoutManager runs last because it repositions the flow table after the other panels have
 * toggled their children, and it reads Unlocks.Active as set by UnlockPanel. OnPurchaseUpgrade
 * checks build state, requirements and, for mines or quarries, a path from the dungeon heart
 * before asking BuildManager to upgrade and closing the window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UpgradeWindow : MonoBehaviour {
	/// <summary>
	/// Switches between the claim and upgrade headers based on controller.State; in upgrade mode it
	/// applies the Japanese label adjustment, lays out the table and then centers it horizontally.
	/// </summary>
	[Serializable]
	private class Heading {
		[SerializeField]	private GameObject ClaimParent;
		[SerializeField]	private GameObject UpgradeParent;
		
		[SerializeField]	private UITable UpgradeLayout;
		
		public void Refresh(UpgradeWindow controller) {
			if (controller.State == UpgradeType.Claim) {
				UpgradeParent.SetActive(false);
				ClaimParent.SetActive(true);
			} else if (controller.State == UpgradeType.Upgrade) {
				ClaimParent.SetActive(false);
				UpgradeParent.SetActive(true);
				
				// Runs before Reposition so the table lays out the rescaled labels.
				CorrectTitlePosition();
				
				// Must precede the bounds measurement below, or the bounds would reflect the
				// previous layout.
				UpgradeLayout.Reposition();
				
				// Adjust duration to 0,0 pos since the number can be extremelly huge
				var bounds = NGUIMath.CalculateRelativeWidgetBounds(UpgradeLayout.transform);
				var layoutPos = UpgradeLayout.transform.localPosition;
				// Shifting left by half the measured width centers the table on its parent, so a
				// table 300 units wide gets x = -150.
				layoutPos.x = -bounds.size.x / 2f;
				layoutPos.y = 0f;
				UpgradeLayout.transform.localPosition = layoutPos;
			}
		}
    	
    	private void CorrectTitlePosition() {
			// Only for language code "ja": every label under the upgrade table is scaled to 40x40,
			// and any UIAnchor on it keeps its x offset but has its y offset forced to -6.
			if (StringTables.LanguageCode == "ja") {
				var labels = UpgradeLayout.GetComponentsInChildren<UILabel>();
				foreach (var label in labels) {
					label.transform.localScale = new Vector3(40, 40, 1);
					var anchor = label.GetComponent<UIAnchor>();
					if (anchor != null) {
						anchor.absoluteOffset = new Vector2 (anchor.absoluteOffset.x, -6);
					}
				}
			}
		}
	}
	
	[Serializable]
	private class UnitIcon {
		[SerializeField]	private UIImage Icon;
		[SerializeField]	private Transform Bounds;
		
		public void Refresh(UpgradeWindow controller) {
			Icon.ImageName = DkUtil.GetBuildingSpriteName(controller.Unit.Type);
			// The sprite comes from the building type and is then fitted into Bounds' scale
			// without distorting its aspect ratio.
			Icon.transform.FitKeepingRatio(Bounds.localScale);
		}
	}
	
	[Serializable]
	private class UnitLevel {
		[SerializeField]	private UILabel Label;
		
		public void Refresh(UpgradeWindow controller) {
			// Shows the level the building will reach (NextTier), not its current level, formatted
			// through the GENERIC_NUMBER_FORMAT entry.
			Label.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", DkUtil.NumericTier(controller.Unit.Type, controller.NextTier)];
		}
	}
	
	[Serializable]
	private class UnitName {
		[SerializeField]	private UILabel Label;
		
		public void Refresh(UpgradeWindow controller) {
			Label.text = DkUtil.GetBuildingDisplayName(controller.Unit.Type);
		}
	}
	
	[Serializable]
	private class UpgradeDuration {
		[SerializeField]   private UILabel Label;
		
		public void Refresh(UpgradeWindow controller) {
			// build_time_m is in minutes and is converted to milliseconds, so 90 minutes becomes
			// 5,400,000.
			var buildBudget = (uint)(controller.NextTierData.build_time_m) * 60000;
			Label.text = DkUtil.FormatShortTimerTextMS(buildBudget, 2);
		}
	}
	
	[Serializable]
	private class AbilityPanel {
		[SerializeField]	private GameObject Parent;
		[SerializeField]	private UILabel Text;
		
		/// <summary>
		/// The text comes from one of two sources. If the next tier has a positive pop_cap, the
		/// text shows its increase over the current tier. Otherwise it shows the next tier's
		/// special_ability, but only when that differs from the current tier's. For example,
		/// pop_cap 10 to 15 shows an increase of 5, while 15 to 15 gives empty text and hides the
		/// panel.
		/// </summary>
		public void Refresh(UpgradeWindow controller) {
			var currentTierData = controller.CurrentTierData;
			var nextTierData = controller.NextTierData;
			
			var abilityText = string.Empty;
			if (nextTierData.pop_cap > 0) {
				long popCapIncrease = nextTierData.pop_cap - currentTierData.pop_cap;
				if (popCapIncrease > 0) {
					abilityText = StringTables.Ui["UPGRADE_POP_CAP_INCREASE", popCapIncrease];
				}
			} else {
				var nextSpecialAbility = GetDictionaryValue(nextTierData.ui_data, "special_ability");
				if (!string.IsNullOrEmpty(nextSpecialAbility)) {
					var currentSpecialAbilty = GetDictionaryValue(currentTierData.ui_data, "special_ability");
					if (nextSpecialAbility != currentSpecialAbilty) {
						abilityText = DkUtil.GetStringFromTable(nextSpecialAbility);
					}
				}
			}
			
			// The panel is visible only when some text was chosen, and the label is written only
			// then, so a hidden panel keeps its old text.
			Parent.gameObject.SetActive(!string.IsNullOrEmpty(abilityText));
			if (Parent.gameObject.activeSelf) {
				Text.text = abilityText;
			}
		}
		
		/// <summary>
		/// Returns null for a null or empty dictionary or a missing key, so a current tier without
		/// an ability never equals a non-empty next ability.
		/// </summary>
		private static string GetDictionaryValue(Dictionary<string, string> dictionary, string key) {
			if (dictionary == null || dictionary.Count == 0 || !dictionary.ContainsKey(key)) { return null; }
			return dictionary[key];
		}
	}
	
	[Serializable]
	private class StatsPanel {
		[SerializeField]	private UIGrid Grid;
		[SerializeField]	private InfoDisplayStatBar Health;
		[SerializeField]	private InfoDisplayStatBar Attack;
		
		[SerializeField]	private InfoDisplayStatBar StoneCapacity;
		[SerializeField]	private InfoDisplayStatBar StoneRate;
		[SerializeField]	private InfoDisplayStatBar GoldCapacity;
		[SerializeField]    private InfoDisplayStatBar GoldRate;
		[SerializeField]	private InfoDisplayStatBar ManaCapacity;
		[SerializeField]	private InfoDisplayStatBar ManaRate;
		[SerializeField]	private UpgradeWindow.AbilityPanel Abilities;
		
		public void Refresh(UpgradeWindow controller) {
			var tierData = controller.TierData;
			var currentTierData = controller.CurrentTierData;
			var nextTierData = controller.NextTierData;
			var maxTierData = controller.MaxTierData;
			
			// Upgrade mode passes All, which covers the current, next and max values; claim mode
			// passes only Current.
			var displayType = controller.State == UpgradeType.Upgrade ? InfoDisplayStatBar.DisplayType.All : InfoDisplayStatBar.DisplayType.Current;
			
			// The third argument is each bar's condition. For health it is whether the building
			// type can be attacked or bombed; for the other bars it is whether the next tier has a
			// non-zero value.
			InfoDisplayStatBar.RefreshBar(Health, displayType, tierData.is_attackable || tierData.is_bombable, (uint)currentTierData.hit_points, (uint)nextTierData.hit_points, (uint)maxTierData.hit_points, "GENERIC_NUMBER_FORMAT", "ui");
			InfoDisplayStatBar.RefreshBar(Attack, displayType, nextTierData.GetAttackPower() != 0, currentTierData.GetAttackPower(), nextTierData.GetAttackPower(), maxTierData.GetAttackPower(), "GENERIC_NUMBER_FORMAT", "ui");
			InfoDisplayStatBar.RefreshBar(StoneCapacity, displayType, nextTierData.stone_storage != 0, currentTierData.stone_storage, nextTierData.stone_storage, maxTierData.stone_storage, "GENERIC_NUMBER_FORMAT", "ui");
			InfoDisplayStatBar.RefreshRateBar(StoneRate, displayType, DungeonCubeResourceType.DCRT_STONE, currentTierData, nextTierData, maxTierData);
			InfoDisplayStatBar.RefreshBar(GoldCapacity, displayType, nextTierData.gold_storage != 0, currentTierData.gold_storage, nextTierData.gold_storage, maxTierData.gold_storage, "GENERIC_NUMBER_FORMAT", "ui");
			InfoDisplayStatBar.RefreshRateBar(GoldRate, displayType, DungeonCubeResourceType.DCRT_GOLD, currentTierData, nextTierData, maxTierData);
			InfoDisplayStatBar.RefreshBar(ManaCapacity, displayType, nextTierData.mana_storage != 0, currentTierData.mana_storage, nextTierData.mana_storage, maxTierData.mana_storage, "GENERIC_NUMBER_FORMAT", "ui");
			InfoDisplayStatBar.RefreshRateBar(ManaRate, displayType, DungeonCubeResourceType.DCRT_MANA, currentTierData, nextTierData, maxTierData);
			
			Abilities.Refresh(controller);
			
			// Runs after every bar and the ability panel have been updated, so the grid lays out
			// their final state.
			Grid.Reposition();
		}
	}
	
	[Serializable]
	private class UnlockPanel {
		[SerializeField]	private GameObject Parent;
		[SerializeField]	private UIGrid Grid;
		[SerializeField]	private UpgradeWindowUnlockItem ItemPrefab;
		
		[SerializeField]	private UIDraggablePanel DraggablePanel;
		
		public bool Active {
			get { return Parent != null && Parent.activeSelf; } 
			set {
				if (Parent != null) { Parent.SetActive(value); }
			}
		}
		
		public void Refresh(UpgradeWindow controller) {
			var currentUnitType = controller.Unit.Type;
			var nextTier = controller.NextTier;
			// Both lists describe what moving this building type to NextTier grants.
			var capacityIncreases = UnlockWindow.GetBuildingCapacityIncreasesFromBuildingUpgrade(currentUnitType, nextTier);
			var unlocks = UnlockWindow.GetUnlocksFromBuildingUpgrade(currentUnitType, nextTier);
			
			// Flags each capacity increase whose building also appears as a building unlock, so
			// that CreateViewData in the item shows it as available. The inner loop stops at the
			// first match, and non-building unlocks are skipped.
			foreach (var c in capacityIncreases) {
				foreach (var u in unlocks) {
					if (u.data is TieredBuildingData) {
						var t = u.data as TieredBuildingData;
						if (t.building_name == c.building) {
							c.isBeingUnlocked = true;
							break;
						}
					} else {
						continue;
					}
				}
			}
			
			// Removes unlock entries for the building type being upgraded, so the list never shows
			// the window's own building.
			unlocks.RemoveAll(item => {
				var t = item.data as TieredBuildingData;
				if (t != null && t.building_name == currentUnitType) {
					return true;
				}
				return false;
			});

			// Capacity increases come first, then unlocks; the list holds plain objects because
			// each item's SetData dispatches on the runtime type.
			var all = new List<object>();
			capacityIncreases.ForEach(data => all.Add(data));
			unlocks.ForEach(data => all.Add(data));
			
			var count = all.Count;
			if (count > 0) {
				Active = true;
				
				DraggablePanel.ResetPosition();
				DkUtil.PopulateGrid<object, UpgradeWindowUnlockItem>(Grid.transform, ItemPrefab, all, OnUnlockItemCreated);
				Grid.Reposition();
				
				// Compares the grid's width with the clip width (clipRange.z). A narrower grid is
				// reset to the centre (0.5), for example 400 wide in a 600 clip; a wider one
				// starts at the left edge (0) so it can be dragged.
				var gridBounds = NGUIMath.CalculateRelativeWidgetBounds(DraggablePanel.transform, Grid.transform);
				var panelClipRegion = DraggablePanel.panel.clipRange;
				if (gridBounds.size.x < panelClipRegion.z) {
					DraggablePanel.relativePositionOnReset = new Vector2(0.5f, 0.5f);
				} else {
					DraggablePanel.relativePositionOnReset = new Vector2(0f, 0.5f);
				}
				// A second reset applies the relative position just chosen.
				DraggablePanel.ResetPosition();
			} else {
				// An empty list hides the panel, and LayoutManager then disables the divider
				// because it reads Active.
				Active = false;
			}
		}
		
		private void OnUnlockItemCreated(UpgradeWindowUnlockItem item, object data, int index) {
			item.SetData(data);
		}
	}
	
	[Serializable]
	private class PurchasePanel {
		[SerializeField]	private GameObject PurchaseButtonParent;
		[SerializeField]	private UpgradeButton PurchaseButton;
		[SerializeField]	private GameObject RequirementsWarningParent;
		[SerializeField]    private UILabel RequirementsWarning;
		
		public void Refresh(UpgradeWindow controller) {
			var requirements = controller.NextTierData.requirements;
			RequirementsData.Requirement failedRequirement;
			// Exactly one of the two parents ends up active: the purchase button when all
			// requirements pass, otherwise the warning with the text for the failed requirement.
			if (requirements.MeetsRequirements(GameManager.CurrentPlayer, out failedRequirement)) {
				RequirementsWarningParent.SetActive(false);
				PurchaseButtonParent.SetActive(true);
				PurchaseButton.SetUnit(controller.Unit);
			} else {
				PurchaseButtonParent.SetActive(false);
				RequirementsWarningParent.SetActive(true);
				RequirementsWarning.text = RequirementsData.GetRequirementString(failedRequirement);
			}
		}
	}
	
	[Serializable]
	private class LayoutManager {
		[SerializeField]	private UITable FlowLayout;
		[SerializeField]	private UISprite Divider;
		[SerializeField]	private UIWidget Container;
		[SerializeField]	private Transform Content;
		
		public void Refresh(UpgradeWindow controller) {
			FlowLayout.Reposition();					// First reposition so the table calculates its bounds
			Divider.enabled = controller.Unlocks.Active;			// Then correct divider
		}
	}

	public enum UpgradeType {
		Claim,
		Upgrade
	}
	
	[SerializeField]	private LayoutManager Layout;
	
	[SerializeField]	private Heading Title;
	[SerializeField]	private UnitIcon Icon;
	[SerializeField]	private UnitLevel Level;
	[SerializeField]	private UnitName Name;
	[SerializeField]	private UpgradeDuration Duration;
	[SerializeField]	private StatsPanel Stats;
	[SerializeField]	private UnlockPanel Unlocks;
	[SerializeField]	private PurchasePanel Purchase;

	private Building m_unit;
	public Building Unit {
		get { return m_unit; }
		// Every assignment refreshes, including reassigning the same building; a null value is
		// stored, but Refresh returns early and leaves the panels as they were.
		set { m_unit = value; Refresh(); }
	}
	
	public UpgradeType State {
		get {
			// Claim applies when there is no unit or when a claimable type is still at tier 0;
			// every other case is Upgrade.
			if (Unit == null || (Unit.Tier == 0 && Unit.IsTypeClaimable)) { return UpgradeType.Claim; }
			return UpgradeType.Upgrade;
		}
	}
	
	public TieredBuildingData TierData {
		get {
			if (Unit == null) { return null; }
			return GameManager.CoreData.GetTieredBuildingData(Unit.Type);
		}
	}
	
	public int CurrentTier {
		get {
			if (Unit == null) { return 0; }
			return Unit.Tier;
		}
	}
	
	public int NextTier {
		get {
			if (Unit == null || TierData == null) { return 0; }
			// Clamped so that at the top tier NextTier equals MaxTier. Tier 4 of 5 gives 5, and
			// tier 5 also gives 5, so the current and next data are then the same.
			return Math.Min(CurrentTier + 1, MaxTier);
		}
	}
	
	public int MaxTier {
		get {
			if (TierData == null) { return 0; }
			return TierData.MaxTier;
		}
	}
	
	public BuildingData CurrentTierData {
		get { return GetTier(CurrentTier); }
	}
	
	public BuildingData NextTierData {
		get { return GetTier(NextTier); }
	}
	
	public BuildingData MaxTierData {
		get { return GetTier(MaxTier); }
	}
	
	private BuildingData GetTier(int tier) {
		// Returns null when there is no unit or no tiered data for its type; otherwise the lookup
		// is left to TierData.GetTier.
		if (TierData == null) { return null; }
		return TierData.GetTier(tier);
	}
	
	private void Refresh() {
		if (Unit == null) { return; }

	    // Each call starts its own coroutine, so several assignments in one frame each run a full
	    // refresh.
	    StartCoroutine(Reposition());
	}
	
	private IEnumerator Reposition() {
		// Panels are filled at the end of the frame rather than synchronously inside the Unit
		// setter. The order below matters: Unlocks sets its Active flag before Layout reads it,
		// and Layout repositions last.
		yield return new WaitForEndOfFrame();
		
		Icon.Refresh(this);
		Title.Refresh(this);
		Duration.Refresh(this);
		Name.Refresh(this);
		Level.Refresh(this);
		Stats.Refresh(this);
		Unlocks.Refresh(this);
		Purchase.Refresh(this);
		Layout.Refresh(this);
	}
	
	private void OnPurchaseUpgrade() {
		if (Unit == null) { return; }
		// Does nothing without a unit or once a build has started, that is, when BuildStartTime is
		// greater than 0.
		if (Unit.BuildStartTime > 0) { return; }

		// Continuation passed to the requirements notifier; invoking it re-runs this whole
		// purchase check.
		var cont = new System.Action(() => OnPurchaseUpgrade());

        if (DkUtil.NotifyDoesntMeetBuildingRequirements(Unit.Type, NextTier, cont, false)) {
			return;
		}

	    // Mines and quarries need a path from the dungeon heart's tile to this building's tile
	    // with burrowing disallowed. Without one the method returns silently and the window stays
	    // open.
	    if (DkUtil.IsMineOrQuarry(Unit.Type)) {
            // Check tile is connected by a path
            var hp = GameManager.Layout.GetDungeonHeart();
	        var path = GameManager.Layout.LargePathGrid.HasPath(hp.Tile, Unit.Tile, true,
                DungeonPathGrid.CanBurrow.DISALLOW_BURROW);
	        if (!path) {
	            return;
	        }
	    }

        GameManager.BuildManager.UpgradeBuilding(Unit);
		Close();
	}
	
	private void OnBackButtonClicked() {
		Close();
	}

    void Close() {
		BuildUIController.CloseUpgradeWindowClicked();
	}
}
