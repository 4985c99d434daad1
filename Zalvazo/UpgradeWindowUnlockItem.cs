/*
 * Renders one entry of the upgrade window's unlock grid. SetData takes an untyped object, and
 * CreateViewData maps its runtime type to an icon name, atlas, tier, capacity amount and
 * ItemUnlockType. The runtime type is a portal capacity increase, a building capacity increase, or
 * an unlock of a building, creature or spell. GetViewState then maps the ItemUnlockType to one of
 * the shared preset ItemViewState instances. Refresh pushes both into the icon, capacity and
 * location sub-components, which read them back through the item, so ViewData and ViewState must
 * be set before Refresh runs.
 */
using UnityEngine;
using System;

public class UpgradeWindowUnlockItem : MonoBehaviour {
    public enum ItemUnlockType {
        None,       
        Portal,
        CapacityIncreaseAvailable,
        CapacityIncreaseUnavailable,
        Building,
        BuildingUpgrade,
        Creature,
        CreatureTraining,
        Spell,
    }

	/// <summary>
	/// The constructor defaults (building atlas, no icon, tier 0, zero capacity, None) remain for
	/// any data whose type CreateViewData does not recognise.
	/// </summary>
	private class ItemViewData {
        public enum Atlas {
            Creature,
            Building,
            Spell
        }

        public ItemViewData() {
            IconAtlas = Atlas.Building;
            IconName = null;
            Tier = 0;
            CapacityIncrease = 0;
            UnlockType = ItemUnlockType.None;
        }

        public Atlas IconAtlas { get; set; }
        public string IconName { get; set; }
        
        public int Tier { get; set; }
        public int CapacityIncrease { get; set; }
        
        public ItemUnlockType UnlockType { get; set; }
    }
    
    /// <summary>
    /// The two-value enums exist only to make the preset constructor calls readable; the
    /// constructor reduces them to booleans, and the private setters keep the shared presets
    /// unchanged.
    /// </summary>
    private class ItemViewState {
        public enum Saturation {
        	Color,
        	Grayscale
        }
        
        public enum Level {
            Show,
            Hide
        }
        
        public enum Capacity {
            Show,
            Hide
        }
        
        public enum LibraryIcon {
            Show,
            Hide
        }
        
        public enum TrainingRoomIcon {
            Show,
            Hide
        }
        
	    public static readonly ItemViewState None = new ItemViewState(Saturation.Color, Level.Hide, Capacity.Hide, LibraryIcon.Hide, TrainingRoomIcon.Hide);
	    public static readonly ItemViewState CapacityIncreaseAvailable = new ItemViewState(Saturation.Color, Level.Hide, Capacity.Show, LibraryIcon.Hide, TrainingRoomIcon.Hide);
	    public static readonly ItemViewState CapacityIncreaseUnavailable = new ItemViewState(Saturation.Grayscale, Level.Hide, Capacity.Show, LibraryIcon.Hide, TrainingRoomIcon.Hide);
	    public static readonly ItemViewState TrainingAvailable = new ItemViewState(Saturation.Color, Level.Hide, Capacity.Hide, LibraryIcon.Hide, TrainingRoomIcon.Show);
	    public static readonly ItemViewState ResearchAvailable = new ItemViewState(Saturation.Color, Level.Hide, Capacity.Hide, LibraryIcon.Show, TrainingRoomIcon.Hide);
	    public static readonly ItemViewState UpgradeAvailable = new ItemViewState(Saturation.Color, Level.Show, Capacity.Hide, LibraryIcon.Hide, TrainingRoomIcon.Hide);
	    /// <summary>
	    /// Has the same flags as None: in colour, with nothing extra shown.
	    /// </summary>
	    public static readonly ItemViewState Purchaseable = new ItemViewState(Saturation.Color, Level.Hide, Capacity.Hide, LibraryIcon.Hide, TrainingRoomIcon.Hide);
		
        public ItemViewState(Saturation saturation, Level level, Capacity capacity, LibraryIcon libraryIcon, TrainingRoomIcon trainingRoomIcon) {
			Grayscale = saturation == Saturation.Grayscale;
			ShowLevel = level == Level.Show;
		    ShowCapacity = capacity == Capacity.Show;
		    ShowLibrary = libraryIcon == LibraryIcon.Show;
		    ShowTrainingRoom = trainingRoomIcon == TrainingRoomIcon.Show;
        }
        
    	public bool Grayscale { get; private set; }
    	public bool ShowLevel { get; private set; }
    	public bool ShowCapacity { get; private set; }
    	public bool ShowLibrary { get; private set; }
    	public bool ShowTrainingRoom { get; private set; }
    }
	
	// COMPONENTS
	[Serializable]
	class ItemIcon{
		[SerializeField]	private Transform Bounds;
		[SerializeField]	private UIImage Icon;
		
		public void Refresh(UpgradeWindowUnlockItem item) {
			Icon.ImageName = item.ViewData.IconName;
			Icon.transform.FitKeepingRatio(Bounds.localScale);
			// Only the CapacityIncreaseUnavailable preset sets Grayscale, so only those items are
			// greyed out.
			Icon.Grayscale = item.ViewState.Grayscale;
		}
	}
	
	[Serializable]
	class LocationIcons{
		[SerializeField]	private GameObject Parent;
		[SerializeField]	private UISprite TrainingRoomIcon;
		[SerializeField]	private UISprite LibraryIcon;
		
		public void Refresh(UpgradeWindowUnlockItem item) {
			TrainingRoomIcon.gameObject.SetActive(item.ViewState.ShowTrainingRoom);
			LibraryIcon.gameObject.SetActive(item.ViewState.ShowLibrary);
			// The container is shown only when at least one of the two location icons is.
			Parent.SetActive(TrainingRoomIcon.gameObject.activeSelf || LibraryIcon.gameObject.activeSelf);
		}
	}

	[Serializable]
	class CapacityPanel{
		[SerializeField]	private GameObject Parent;
		[SerializeField]	private UILabel Text;
		
		public void Refresh(UpgradeWindowUnlockItem item) {
		    Parent.SetActive(item.ViewState.ShowCapacity);
			// The label is written only when the panel is visible, so hidden panels keep their
			// previous text.
			if (Parent.gameObject.activeSelf) {
				Text.text = DkUtil.FormatAmountText(item.ViewData.CapacityIncrease, true);
			}
		}
	}
	
	[SerializeField]   private ItemIcon Icon;
	[SerializeField]   private CapacityPanel Capacity;
	[SerializeField]   private LocationIcons Locations;
	
	// PROPERTIES
	
	private ItemViewData ViewData { get; set; }
	private ItemViewState ViewState { get; set; }
	
	public void SetData(object data) {
		ViewData = CreateViewData(data);
		ViewState = GetViewState( ViewData.UnlockType);
		Refresh();
	}
	
	private static ItemViewData CreateViewData(object data) {
		var viewData = new ItemViewData();
			
		if (data is UnlockWindow.PortalCapacityIncrease) {
			// Capacity Increase for Portal -----------------------------
			var increase = (UnlockWindow.PortalCapacityIncrease)data;
			// A portal capacity increase always counts as available and uses a fixed icon name.
			viewData.CapacityIncrease = (int)increase.increase;
			viewData.IconAtlas = ItemViewData.Atlas.Building;
			viewData.IconName = "icon_raid_portal";
			viewData.UnlockType = UpgradeWindowUnlockItem.ItemUnlockType.CapacityIncreaseAvailable;
			
		} else if (data is UnlockWindow.CapacityIncreaseData) {
			// Capacity Increase for Buildings ---------------------------
			var increase = (UnlockWindow.CapacityIncreaseData)data;
			viewData.CapacityIncrease = (int)increase.increase;
			viewData.IconAtlas = ItemViewData.Atlas.Building;
			viewData.IconName = DkUtil.GetBuildingSpriteName( increase.building );
			// Starts as unavailable. It becomes available when the current player meets the tier-0
			// requirements of the target building, or when UpgradeWindow flagged it
			// isBeingUnlocked. With no current player it stays unavailable.
			viewData.UnlockType = UpgradeWindowUnlockItem.ItemUnlockType.CapacityIncreaseUnavailable;
			
			if (GameManager.CurrentPlayer != null) {
				var buildingData = GameManager.CoreData.GetBuildingData(increase.building, 0);
				if (buildingData.requirements.MeetsRequirements(GameManager.CurrentPlayer) || increase.isBeingUnlocked) {
					viewData.UnlockType = UpgradeWindowUnlockItem.ItemUnlockType.CapacityIncreaseAvailable;
				}
			}
			
		} else if (data is UnlockWindow.UnlockData) {
			// Portal, Building, Unit, Spell -----------------------------
			var unlock = (UnlockWindow.UnlockData)data;
			viewData.Tier = unlock.tier;
			
			if (unlock.data is TieredBuildingData) {
				var building = (TieredBuildingData)unlock.data;
				viewData.IconAtlas = ItemViewData.Atlas.Building;
				viewData.IconName = DkUtil.GetBuildingSpriteName(building.building_name);
				
				// Only Purchasable and Upgraded are mapped for buildings. Any other unlock type
				// leaves UnlockType as None, which gives the None view state.
				switch (unlock.type) {
					case UnlockWindow.UnlockType.Purchasable:
						viewData.UnlockType = ItemUnlockType.Building;
						break;
					case UnlockWindow.UnlockType.Upgraded:
						viewData.UnlockType = ItemUnlockType.BuildingUpgrade;
						break;
				}
				
			} else if (unlock.data is TieredCreatureData) {
				var creature = (TieredCreatureData)unlock.data;
				viewData.IconAtlas = ItemViewData.Atlas.Creature;
				viewData.IconName = DkUtil.GetCreatureSpriteName(creature.unit_name, false);
				
				// Creatures map only Purchasable and UpgradePurchasable; other unlock types
				// likewise stay None.
				switch (unlock.type) {
					case UnlockWindow.UnlockType.Purchasable:
						viewData.UnlockType = ItemUnlockType.Creature;
						break;
					case UnlockWindow.UnlockType.UpgradePurchasable:
						viewData.UnlockType = ItemUnlockType.CreatureTraining;
						break;
				}
				
			} else if (unlock.data is TieredSpellData) {
				var spell = (TieredSpellData)unlock.data ;
				viewData.IconAtlas = ItemViewData.Atlas.Spell;
				viewData.IconName = DkUtil.GetSpellSpriteName(spell.spell_name, DkUtil.SpellSpriteType.Default);
				// Spells ignore unlock.type and are always shown as Spell, with the library icon.
				viewData.UnlockType = ItemUnlockType.Spell;
			}
		}
		
		return viewData;
	}
	
	private static ItemViewState GetViewState(ItemUnlockType unlockType) {
		// For example, BuildingUpgrade shows the level, CreatureTraining the training room icon,
		// and Spell the library icon. Portal shares the available-capacity preset, and unknown
		// values fall back to None.
		switch (unlockType) {
			case ItemUnlockType.Building:
			case ItemUnlockType.Creature:
				return ItemViewState.Purchaseable;
				
			case ItemUnlockType.Spell:
				return ItemViewState.ResearchAvailable;
				
			case ItemUnlockType.BuildingUpgrade:
				return ItemViewState.UpgradeAvailable;
				
			case ItemUnlockType.CreatureTraining:
				return ItemViewState.TrainingAvailable;
				
			case ItemUnlockType.Portal:
			case ItemUnlockType.CapacityIncreaseAvailable:
				return ItemViewState.CapacityIncreaseAvailable;
				
			case ItemUnlockType.CapacityIncreaseUnavailable:
				return ItemViewState.CapacityIncreaseUnavailable;
				
			default:
				return ItemViewState.None;
		}
	}
	
	private void Refresh() {
	    // Each component reads ViewData and ViewState from this item, so this call is only valid
	    // after SetData has assigned both.
	    Icon.Refresh(this);
	    Capacity.Refresh(this);
	    Locations.Refresh(this);
	}
}
