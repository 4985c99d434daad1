/*
 * Builds the shop's category-to-item lists from core game data. The Main list holds the category
 * buttons; Rooms and Defense split building types by whether their name contains "trap" or "door",
 * and the two boost lists are built from the same boost ids. Gems starts empty and only fills
 * through SetGemItems, while Resources does not exist until UpdateResourceCategory computes it
 * from the current player. EnsureDataExists creates the single instance kept on GameManager.
 */
using System.Collections.Generic;

public class ShopData
{
	public enum Category
	{
		Main,
		Rooms,
		Defense,
		Imps,
		Gems,
		Resources,
		Boosts,
		BoostsData,
	}

	private readonly Dictionary<Category, List<ShopItemData>> m_categories;

	//=========================================================================
	public ShopData(CoreData data)
	{
		m_categories = new Dictionary<Category, List<ShopItemData>>();
		// Imps gets a button here but no item list is built for it, so looking it up returns an
		// empty list.
		m_categories[Category.Main] = new List<ShopItemData>
		{
			new ShopCategoryData(Category.Rooms, "UI/Icons/icon_store_rooms", new List<TutorialSequenceID>{TutorialSequenceID.TUTORIAL_WORKSHOP_OPEN_ROOMS, TutorialSequenceID.TUTORIAL_WAREHOUSE_TWO}),
			new ShopCategoryData(Category.Defense, "icon_store_traps", new List<TutorialSequenceID>{TutorialSequenceID.TUTORIAL_SPIKE_TRAP_OPEN_TRAPS}),
			new ShopCategoryData(Category.Imps, "icon_store_imps"),
			new ShopCategoryData(Category.Gems, "icon_store_gems"), 
			new ShopCategoryData(Category.Resources, "icon_store_resources"),
			new ShopCategoryData(Category.Boosts, "icon_store_boosts"),
		};
		m_categories[Category.Rooms] = ParseRooms(data);
		m_categories[Category.Defense] = ParseDefenses(data);
		m_categories[Category.Gems] = ParseGems();
		m_categories[Category.Boosts] = ParseBoostsMenu(data);
		m_categories[Category.BoostsData] = ParseBoosts(data);
	}

	//=========================================================================
	public List<ShopItemData> this[Category cat]
	{
		get
		{
			List<ShopItemData> items;
			// A missing category yields a new empty list each time; items added to it are not
			// stored.
			return m_categories.TryGetValue(cat, out items) ? items : new List<ShopItemData>();
		}
	}
	//=========================================================================
	
	
	public static void EnsureDataExists()
	{
		if (GameManager.ShopData == null)
			GameManager.ShopData = new ShopData(GameManager.CoreData);
	}
	
	public void UpdateResourceCategory(CoreData data)
	{
		// Replaces the whole list from the player's current gold and stone, so amounts and prices
		// are only as current as the last call.
		m_categories[Category.Resources] = ParseResources(data);
	}
	
	public void SetGemItems(List<ShopItemData> gemItems)
	{
		m_categories[Category.Gems] = FilterGemList(gemItems);
	}

	//=========================================================================
	private List<ShopItemData> ParseRooms(CoreData data)
	{
		var items = new List<ShopItemData>();

		foreach (string building in data.BuildingTypes)
		{
			// Case-sensitive substring test; it is the exact complement of the check in
			// ParseDefenses, so every building lands in one of the two lists before the
			// store_layout filter.
			if (building.Contains("trap") || building.Contains("door"))
				continue;

			TieredBuildingData tieredData = data.GetTieredBuildingData(building);

			if (tieredData == null || tieredData.store_layout == null)
				continue;

			items.Add(new ShopBuildingItemData(tieredData));
		}

		return items;
	}

	
	private List<ShopItemData> ParseDefenses(CoreData data)
	{
		var items = new List<ShopItemData>();

		foreach (string building in data.BuildingTypes)
		{
			if (!building.Contains("trap") && !building.Contains("door"))
				continue;

			TieredBuildingData tieredData = data.GetTieredBuildingData(building);

			if (tieredData == null || tieredData.store_layout == null)
				continue;

			items.Add(new ShopBuildingItemData(tieredData));
		}

		return items;
	}

	private List<ShopItemData> ParseBoosts(CoreData data)
	{
		var items = new List<ShopItemData>();

		foreach (uint id in data.boosts_in_shop)
		{
			Boost boostData = data.GetBoost(id);

			if (boostData != null) {
				items.Add(new ShopBoostData(boostData));
			}
		}

		return items;
	}

	/// <summary>
	/// Same boosts as ParseBoosts, but marked as submenu entries with no gem cost; the priced
	/// copies live under BoostsData.
	/// </summary>
	private List<ShopItemData> ParseBoostsMenu(CoreData data)
	{
		var items = new List<ShopItemData>();

		foreach (uint id in data.boosts_in_shop)
		{
			Boost boostData = data.GetBoost(id);

			if (boostData != null) {
				ShopBoostData boost = new ShopBoostData(boostData);
				boost.IsSubMenu = true;
				boost.GemCost = 0;

				items.Add(boost);
			}
		}

		return items;
	}

	private List<ShopItemData> ParseGems()
	{
		var items = new List<ShopItemData>();
		// Filtering an empty list always gives an empty list, so Gems stays empty until
		// SetGemItems is called.
		return FilterGemList( items );
	}

	private List<ShopItemData> FilterGemList(List<ShopItemData> gemItems)
	{
		var items = new List<ShopItemData>();
		// Without core data or its store, every gem item is dropped.
		if(GameManager.CoreData == null || GameManager.CoreData.Store == null)
			return items;

		foreach(ShopItemData data in gemItems)
		{
			var gemItemData = data as ShopGemsItemData;
			// Items that are not ShopGemsItemData are dropped, as are those the store reports as
			// not visible.
			if (gemItemData != null && GameManager.CoreData.Store.GetIsVisible(gemItemData.SellId, gemItemData.RawReceipt)) 
			{
				items.Add(data);
			}
		}

		return items;
	}
	
	private List<ShopItemData> ParseResources(CoreData data)
	{
		// Free storage room; e.g. MaxGold 1000 and gold 400 give 600, so the 50 percent pack
		// offers 300 gold.
		uint localGold = GameManager.CurrentPlayer.MaxGold - GameManager.CurrentPlayer.gold;
		uint localStone = GameManager.CurrentPlayer.MaxStone - GameManager.CurrentPlayer.stone;
		
		return new List<ShopItemData>
		{
			new ShopGoldItemData(100, localGold, data, "icon_store_gold_03"),
			new ShopGoldItemData(50, localGold, data, "icon_store_gold_02"),
			new ShopGoldItemData(25, localGold, data, "icon_store_gold_01"),
			new ShopStoneItemData(100, localStone, data, "icon_store_stone_03"),
			new ShopStoneItemData(50, localStone, data, "icon_store_stone_02"),
			new ShopStoneItemData(25, localStone, data, "icon_store_stone_01")
		};
	}
}
