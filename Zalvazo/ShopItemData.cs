/*
 * Defines the entries the shop lists: a base type with a name, an icon, five settable currency
 * costs and a submenu flag, and subclasses for category buttons, buildings, boosts, gem purchases
 * and percentage-based gold and stone packs. Each subclass fills its costs in its constructor, and
 * ShopData may overwrite them afterwards. DisplayName and PurchaseTutorialSequences are virtual so
 * each kind can supply its own label and tutorial list.
 */
using System;
using System.Collections.Generic;

public class ShopItemData
{
	/// <summary>
	/// Protected so ShopGemsItemData can return it unformatted.
	/// </summary>
	protected string m_name;
	private string m_icon;
	
	private uint m_gemCost;
	private uint m_goldCost;
	private uint m_stoneCost;
	private uint m_dreadstoneCost;
	private uint m_combatPointsDeductibleCost;

	//=========================================================================
	protected ShopItemData(string name, string icon = "")
	{
		m_name = name;
		m_icon = icon;
	}
	//=========================================================================
	public string Name { get { return m_name; } }
	/// <summary>
	/// Upper-cases the raw name before passing it to DkUtil; subclasses that override this skip
	/// that step.
	/// </summary>
	public virtual string DisplayName { get { return DkUtil.CreateShopTitleName(m_name.ToUpper()); } }
	public string Icon { get { return m_icon; } }

	public uint GemCost { get { return m_gemCost; } set { m_gemCost = value; } }
	public uint GoldCost { get { return m_goldCost; } set { m_goldCost = value; } }
	public uint StoneCost { get { return m_stoneCost; } set { m_stoneCost = value; } }
	public uint DreadstoneCost { get { return m_dreadstoneCost; } set { m_dreadstoneCost = value; } }
	public uint CombatPointsDeductibleCost { get { return m_combatPointsDeductibleCost; } set { m_combatPointsDeductibleCost = value; } }

	/// <summary>
	/// Null by default, so callers must allow for items with no tutorial list.
	/// </summary>
	public virtual List<TutorialSequenceID> PurchaseTutorialSequences { get { return null; } }
	
	//=========================================================================
	protected static string GetCategoryName(ShopData.Category category)
	{
		// Gives the enum member's name, e.g. Category.Rooms yields "Rooms".
		return Enum.GetName(typeof(ShopData.Category), category);
	}
	//=========================================================================

	public bool IsSubMenu
	{
		get; set;
	}
}


public class ShopCategoryData : ShopItemData
{
	private ShopData.Category m_category;
	/// <summary>
	/// Starts as an empty list so category buttons never report null sequences.
	/// </summary>
	private List<TutorialSequenceID> m_tutorialSequences = new List<TutorialSequenceID>();

	public ShopCategoryData(ShopData.Category category, string icon)
		: base(category.ToString(), icon)
	{
		m_category = category;
	}
	public ShopCategoryData(ShopData.Category category, string icon, List<TutorialSequenceID> tutorialSequences)
		: this(category, icon)
	{
		// AddRange copies the entries, so later changes to the caller's list do not reach this
		// item; a null list throws.
		m_tutorialSequences.AddRange(tutorialSequences);
	}

	public ShopData.Category Category { get { return m_category; } }
	public override List<TutorialSequenceID> PurchaseTutorialSequences { get {return m_tutorialSequences; } }
}


public class ShopBuildingItemData : ShopItemData
{
	private TieredBuildingData m_data;
	private BuildingData m_tierData;
	
	public ShopBuildingItemData(TieredBuildingData roomData)
		: base(roomData.building_name, DkUtil.GetBuildingSpriteName(roomData.building_name))
	{
		m_data = roomData;
		// Tier is fixed at 0, so costs always come from the first tier; the gem cost is left at 0.
		m_tierData = m_data.GetTier((int)Tier);

		GoldCost = m_tierData.gold_cost;
		StoneCost = m_tierData.stone_cost;
		DreadstoneCost = m_tierData.dreadstone_cost;
		CombatPointsDeductibleCost = m_tierData.combat_points_cost;
	}

	public TieredBuildingData Data { get { return m_data; } }
	public BuildingData TierData { get { return m_tierData; } }
	public uint Tier { get { return 0; } }

	public override string DisplayName { get { return DkUtil.GetBuildingDisplayName(m_data.building_name); } }
	/// <summary>
	/// Reads store_layout without a null check; ShopData only creates these for buildings that have
	/// one.
	/// </summary>
	public override List<TutorialSequenceID> PurchaseTutorialSequences { get { return m_data.store_layout.tutorial_sequences; } }
}

public class ShopBoostData : ShopItemData
{
	private Boost m_data;

	public ShopBoostData(Boost boostData)
		: base(boostData.name, boostData.icon)
	{
		m_data = boostData;
		GemCost = boostData.gem_cost;
	}

	public Boost Boost { get { return m_data; } }

	/// <summary>
	/// Name keeps the raw boost key, which serves here as the lookup key into the boost string
	/// table.
	/// </summary>
	public override string DisplayName { get { return StringTables.Boost[m_data.name]; } }
}

public abstract class GemsItemData : ShopItemData
{
	protected GemsItemData(string name, string icon)
				: base(name, icon)
	{
	}
}

public class ShopGemsItemData : GemsItemData
{
	double m_price;
	int m_sellId;
	string m_rawReceipt;
	bool m_bestValue;
	bool m_mostPopular;

	public string m_localizedPrice = string.Empty;

	public ShopGemsItemData(double price, string name, int sellId, string icon, string localizedPrice, int quantity, bool onSale, string saleTag, bool bestValue,  bool mostPopular) : base(name, icon)
	{
		m_price = price;
		m_sellId = sellId;
		m_localizedPrice = localizedPrice;
		Quantity = quantity;
		OnSale = onSale;
		SaleTag = saleTag;

		m_bestValue = bestValue;
		m_mostPopular = mostPopular;
	}

	/// <summary>
	/// Receipt-based form: price and sell id are 0 and the localized price is empty; only this
	/// constructor sets RawReceipt.
	/// </summary>
	public ShopGemsItemData(string name, string rawReceipt, string icon, int quantity, bool onSale, string saleTag, bool bestValue, bool mostPopular)
		: this(0, name, 0, icon, string.Empty, quantity, onSale, saleTag, bestValue, mostPopular)
	{
		m_rawReceipt = rawReceipt;
	}

	public override string DisplayName
	{
		get { return m_name; }
	}
	public double Price
	{
		get { return m_price; }
	}
    
    public int SellId {
    	get{ return m_sellId; }
    }
	
	public string RawReceipt {
		get { return m_rawReceipt; }
	}

	public int Quantity { get; private set; }
	public bool OnSale { get; private set; }
	public string SaleTag { get; private set; }
	public bool bestValue { get { return m_bestValue; } }
	public bool mostPopular { get { return m_mostPopular; } }
}

public abstract class ShopResourceItemData : ShopItemData
{
	public ShopResourceItemData(string name, string icon)
		: base(name, icon)
	{
	}

	public abstract DungeonCubeResourceType ResourceType { get; }
	
	public int Quantity { get; protected set; }
	public uint Amount { get; protected set; }
}

public class ShopGoldItemData : ShopResourceItemData
{
	public ShopGoldItemData(uint quantity, uint total, CoreData coreData, string icon)
		: base(StringTables.Store["STORE_GOLD_TITLE", quantity], icon)
	{
		Quantity = (int)quantity;
		// Quantity is a percentage of total, rounded down by integer division: total 600 at 25
		// gives 150, while total 3 at 25 gives 0, in which case GetResourceCost is not called and
		// the gem cost stays 0.
		Amount = (total * quantity) / 100;

		GemCost = (Amount > 0) ? coreData.GetResourceCost(Amount) : 0;
	}

	public override DungeonCubeResourceType ResourceType {
		get { return DungeonCubeResourceType.DCRT_GOLD; }
	}

	/// <summary>
	/// Returns the localized title unchanged instead of the base class formatting.
	/// </summary>
	public override string DisplayName { get { return Name; } }
}

public class ShopStoneItemData : ShopResourceItemData
{
	public ShopStoneItemData(uint quantity, uint total, CoreData coreData, string icon)
		: base(StringTables.Store["STORE_STONE_TITLE", quantity], icon)
	{
		Quantity = (int)quantity;
		Amount = (total * quantity) / 100;

		GemCost = (Amount > 0) ? coreData.GetResourceCost(Amount) : 0;
	}

	public override DungeonCubeResourceType ResourceType {
		get { return DungeonCubeResourceType.DCRT_STONE; }
	}

	public override string DisplayName { get { return Name; } }
}
