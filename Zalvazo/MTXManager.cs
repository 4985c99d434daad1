/*
 * Connects the platform store catalog to the game server's purchase validation. Catalog items from
 * NimbleController are kept by SetProducts, filtered and ordered by the store quantity in
 * GameManager.CoreData, and SetGemItems turns them into gem shop entries. ValidatePurchase packs a
 * transaction's platform receipt into a resolution string, records it in MTXResolutionCache, saves
 * the cache and sends the string to the server. The ClientNet callbacks registered by
 * InitFulfillmentHandlers then remove the cached entry and report fulfillment or error back to
 * NimbleController. A PlayHaven purchase that started a buy is held in a static field until its
 * fulfillment can be reported back to PlayHaven.
 */
using System;
using System.Collections.Generic;

using dkprotocol;

using Newtonsoft.Json;
using UnityEngine;
using PlayHaven;

public static class MTXManager
{
	/// <summary>
	/// Number of gem icon images; SetGemItems shifts icon numbering by this so that the last listed
	/// item always ends on the highest icon.
	/// </summary>
	private const int c_GEM_ICON_COUNT = 6;

	/// <summary>
	/// JSON shape of a transaction's additional info on the Google path; only PurchaseData is read,
	/// both to check a receipt is present and to build the resolution string.
	/// </summary>
	public sealed class NimbleAdditionalInfo
	{
		[JsonProperty(PropertyName = "orderId")]
		public string OrderId;
		
		[JsonProperty(PropertyName = "purchaseState")]
		public int PurchaseState;
		
		[JsonProperty(PropertyName = "purchaseTime")]
		public long PurchaseTime;
		
		[JsonProperty(PropertyName = "purchaseData")]
		public string PurchaseData;
		
		[JsonProperty(PropertyName = "token")]
		public string Token;
	}

	/// <summary>
	/// Amazon counterpart of the additional info; only the user id is read, and it leads the Amazon
	/// resolution string.
	/// </summary>
	public sealed class NimbleAdditionalInfoAmazon
	{
		[JsonProperty(PropertyName = "amazonUid")]
		public string AmazonUserID;
	}

	/// <summary>
	/// Cached result for DebugText; null or empty means it is rebuilt on the next read, and
	/// SetProducts resets it so the new catalog size shows.
	/// </summary>
	static string s_debugText = null;

	/// <summary>
	/// Full catalog as last given to SetProducts; GetProductPlatformId searches it on Amazon.
	/// </summary>
	private static NimbleBridge_MTXCatalogItem[] s_products;
	/// <summary>
	/// Only catalog items with a nonzero store quantity, ascending by quantity; SetGemItems later
	/// narrows it to visible items in place.
	/// </summary>
	private static List<NimbleBridge_MTXCatalogItem> s_productsSorted;

	/// <summary>
	/// Set by PurchaseItem only after NimbleController accepts a purchase, cleared by
	/// PurchaseRawItem and when a fulfillment is reported to PlayHaven.
	/// </summary>
	static PlayHaven.Purchase s_pendingPlayHavenPurchase = null;

	public static ValidatePurchaseReceipt.FulfillmentResolutionDataType PlatformResolutionType
	{
		// Only the Amazon or Google type is ever returned, so ValidatePurchase and every resend
		// from MTXResolutionCache.CheckResolutions use one of these two.
		get { return SocialController.isDeviceAmazon() ? ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT : ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT;}
	}

	public static string DebugText
	{
		get
		{
			if (string.IsNullOrEmpty(s_debugText))
			{
				// A 12-item catalog gives "12"; before any catalog has been set, "Pending" is
				// shown.
				s_debugText = s_products == null ? "Pending" : s_products.Length.ToString();
			}
			return s_debugText;
		}
	}	

	public static void GetMTXItems()
	{
		// Uses the catalog the controller already holds when it is non-empty; otherwise it only
		// asks for a refresh and leaves s_products as it was. Transactions are resumed in both
		// cases.
		NimbleBridge_MTXCatalogItem[] products = NimbleController.Instance.GetAvailableCatalogItems();
		if (products != null && products.Length > 0)
		{
			SetProducts(products);
		}
		else
		{
			NimbleController.Instance.RefreshAvailableCatalogItems();
		}
		NimbleController.Instance.ResumeTransactions();

		if (PlayHavenManager.Instance != null)
		{
			// Removing before adding keeps exactly one subscription however often GetMTXItems
			// runs.
			PlayHavenManager.Instance.OnPurchasePresented -= HandlePlayHavenPurchasePrompt;
			PlayHavenManager.Instance.OnPurchasePresented += HandlePlayHavenPurchasePrompt;
		}
	}

	public static void HandlePlayHavenPurchasePrompt(int requestId, Purchase purchase)
	{
		// Takes the text after the last dot as the sell id, e.g. "a.b.42" gives 42; an identifier
		// with no dot is parsed whole, and non-numeric text makes Convert.ToInt32 throw
		// FormatException.
		string productName = purchase.productIdentifier.Substring(purchase.productIdentifier.LastIndexOf(".") + 1);
		int sellID = Convert.ToInt32(productName); // HACK!
		MTXManager.PurchaseItem(sellID, purchase);
	}

	public static void InitFulfillmentHandlers()
	{
		// Each call adds one more subscription to each server callback.
		ClientNet.OnValidateReceiptResultReceived += ClientNet_OnValidateReceiptResultReceived;
		ClientNet.OnFulfillmentStatusNotification += ClientNet_OnFulfillmentStatusNotification;
	}
	
	public static void OpenMTXStore()
	{
		// The gem shop opens only while the game is in build mode; in any other state the call
		// does nothing.
		if (DkUtil.IsCurrentGameState<BuildModeState>())
			BuildUIController.OpenGemShopClicked();
	}

	public static void SetProducts(NimbleBridge_MTXCatalogItem[] products)
	{
		// A null catalog leaves the previous products, sorted list and debug text untouched.
		if (products == null)
		{
			return;
		}
		
		s_products = products;
		s_debugText = null;
		
		// Maps sell id to store quantity so the sort comparison reads no store data. Items with
		// quantity 0 are left out, and so is every item when CoreData or its Store is null.
		Dictionary<int, int> qtyMap = new Dictionary<int, int>();
		s_productsSorted = new List<NimbleBridge_MTXCatalogItem>();
		foreach (NimbleBridge_MTXCatalogItem item in s_products)
		{
			if (item == null) continue;
			
			int qty = 0;
			if (GameManager.CoreData != null && GameManager.CoreData.Store != null)
			{
				qty = GameManager.CoreData.Store.GetQuantity(GetSellID(item));
			}
			if (qty != 0)
			{
				s_productsSorted.Add(item);
				qtyMap.Add(GetSellID(item), qty);
			}
		}
		
		// Ascending by quantity, e.g. quantities 500, 100, 1200 give the order 100, 500, 1200;
		// List.Sort is not stable, so equal quantities have no fixed order.
		s_productsSorted.Sort (delegate(NimbleBridge_MTXCatalogItem a, NimbleBridge_MTXCatalogItem b)
		{
			return qtyMap[GetSellID(a)].CompareTo(qtyMap[GetSellID(b)]);
		}
		);
		
		NimbleController.NeedMtxResolutionCheck = true;
	}

	public static int GetSellID (NimbleBridge_MTXCatalogItem item)
	{
		return GetSellID(item.GetSku());
	}

	/// <summary>
	/// On Amazon the SKU carries the sell id after its last dot, e.g. "x.y.305" gives 305;
	/// elsewhere the whole SKU is the number, "305". Non-numeric text throws FormatException.
	/// </summary>
	public static int GetSellID(string platformProductID)
	{
		if ( SocialController.isDeviceAmazon() )
		{
			string productName = platformProductID.Substring(platformProductID.LastIndexOf('.') + 1);
			return Convert.ToInt32(productName);
		}
		else
		{
			return Convert.ToInt32(platformProductID);
		}
	}

	/// <summary>
	/// Reverse of GetSellID. On Amazon it returns the first catalog SKU ending with the sell id's
	/// digits, or an empty string when there is no catalog or no match.
	/// </summary>
	public static string GetProductPlatformId(int sellID)
	{
		if (SocialController.isDeviceAmazon())
		{
			// build platform id from products
			if (s_products != null)
			{
				string sellIdString = sellID.ToString();
				foreach (NimbleBridge_MTXCatalogItem product in s_products)
				{
					if (product.GetSku().EndsWith(sellIdString))
					{
						return product.GetSku();
					}
				}
			}
		}
		else
		{	// platform id is sell id (as string)
			return sellID.ToString();
		}

		return string.Empty;
	}

	public static void SetGemItems()
	{
		if (s_productsSorted != null)
		{
			// Keeps only visible items, replacing the stored list itself, so hidden items stay out
			// until SetProducts rebuilds it.
			s_productsSorted = FilterItemList(s_productsSorted);
			
			// With 4 items padding is 2, giving icons 03 to 06; with 8 items padding is 0, giving
			// 01 to 06 and then 06 again for items 7 and 8.
			int paddingCount = s_productsSorted.Count < c_GEM_ICON_COUNT ? c_GEM_ICON_COUNT - s_productsSorted.Count : 0;
			
			List<ShopItemData> items = new List<ShopItemData>();
			int index = 1;
			foreach (NimbleBridge_MTXCatalogItem item in s_productsSorted)
			{
				// The format pads the number to two digits, e.g. 3 becomes "icon_store_gem_03".
				string icon = string.Format("icon_store_gem_{0:00}", index <= c_GEM_ICON_COUNT ? paddingCount + index : c_GEM_ICON_COUNT);
				int quantity;
				bool bestValue;
				string saleTag;
				bool onSale;
				bool mostPopular;
				// Quantity, sale and badge flags come from the server store offer, not from the
				// platform catalog item.
				FillOfferDetails(GetSellID(item), out quantity, out onSale, out saleTag, out bestValue, out mostPopular);
				items.Add( new ShopGemsItemData((double)item.GetPriceDecimal(), item.GetTitle(), GetSellID(item), icon, item.GetPriceWithCurrencyAndFormat(), quantity, onSale, saleTag, bestValue, mostPopular) );
				++index;
			}
			GameManager.ShopData.SetGemItems(items);
		}
	}
	
	public static List<NimbleBridge_MTXCatalogItem> FilterItemList(List<NimbleBridge_MTXCatalogItem> itemsToFilter)
	{
		// Without store data the same list object is returned unfiltered.
		if (GameManager.CoreData == null || GameManager.CoreData.Store == null)
		{
			return itemsToFilter;
		}
	
		List<NimbleBridge_MTXCatalogItem> filteredList = new List<NimbleBridge_MTXCatalogItem>();
		foreach (NimbleBridge_MTXCatalogItem item in itemsToFilter)
		{
			if (GameManager.CoreData.Store.GetIsVisible(GetSellID(item)))
			{
				filteredList.Add(item);
			}
		}
		return filteredList;
	}

	public static void PurchaseItem(int sellId, PlayHaven.Purchase playhavenPurchaseData = null)
	{
		// The pending PlayHaven purchase changes only when the controller accepts the purchase; a
		// call without PlayHaven data then clears it, and a refused call keeps the old value.
		if (NimbleController.Instance.PurchaseItem(sellId))
		{
			s_pendingPlayHavenPurchase = playhavenPurchaseData;
		}
	}

	public static void PurchaseRawItem(string rawData)
	{
		// The raw data is not used; the only effect is clearing the pending PlayHaven purchase.
		s_pendingPlayHavenPurchase = null; // not from playhaven; clear this
	}

	public static void ValidatePurchase(NimbleBridge_MTXTransaction transaction)
	{
		MTXResolutionCache cache = MTXResolutionCache.GetCache();
		string transactionID = transaction.GetTransactionId();
		// Skips a transaction already cached, so repeated delivery of the same id sends only one
		// validation from here.
		if(cache.IsResolutionExists(transactionID))
			return;

		string resolution_data = GetResolutionData(PlatformResolutionType, transaction);
		cache.AddResolution(transactionID, resolution_data, GetSellID(transaction.GetItemSku()).ToString());
		// The cache is saved before the message is sent, and entries are removed only when the
		// server answers.
		cache.Save();
		SendValidatePurchase(PlatformResolutionType, transactionID, resolution_data);
	}

	/// <summary>
	/// Google needs purchase data in the additional info, Amazon needs both the user id and a
	/// receipt, Apple needs a receipt, raw offers need nothing, and any other type yields false.
	/// </summary>
	public static bool TransactionContainsReceiptData(ValidatePurchaseReceipt.FulfillmentResolutionDataType resolutionType, NimbleBridge_MTXTransaction transaction)
	{
		switch (resolutionType)
		{
			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT:
				MTXManager.NimbleAdditionalInfo addOnInfo = JsonConvert.DeserializeObject<MTXManager.NimbleAdditionalInfo>(transaction.GetAdditionalInfo());
				return !string.IsNullOrEmpty(addOnInfo.PurchaseData);

			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT:
				MTXManager.NimbleAdditionalInfoAmazon amazonAdditionalInfo = JsonConvert.DeserializeObject<MTXManager.NimbleAdditionalInfoAmazon>(transaction.GetAdditionalInfo());
				return !string.IsNullOrEmpty(amazonAdditionalInfo.AmazonUserID) && !string.IsNullOrEmpty(transaction.GetReceipt());

			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT:
				return !string.IsNullOrEmpty(transaction.GetReceipt());

			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER:
				return true;
		}

		return false;
	}

	private static string GetResolutionData(ValidatePurchaseReceipt.FulfillmentResolutionDataType resolutionType, NimbleBridge_MTXTransaction transaction)
	{
		switch (resolutionType)
		{
			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.GOOGLE_RECEIPT:
				MTXManager.NimbleAdditionalInfo addOnInfo = JsonConvert.DeserializeObject<MTXManager.NimbleAdditionalInfo>(transaction.GetAdditionalInfo());
				// Google resolution is "na" when the region is 0 and "row" otherwise, then the
				// base64 purchase data, then the receipt, e.g. "na,<base64>,<receipt>".
				string country = ((int)SocialController.GetRegion() == 0) ? "na" : "row";
				string purchaseToProcess = UnescapeQuotes(addOnInfo.PurchaseData);
				string base64Purchase = EncodeTo64(purchaseToProcess);
				string receipt = transaction.GetReceipt();
				return String.Format("{0},{1},{2}", country, base64Purchase, receipt);

			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.AMAZON_RECEIPT:
				MTXManager.NimbleAdditionalInfoAmazon amazonAdditionalInfo = JsonConvert.DeserializeObject<MTXManager.NimbleAdditionalInfoAmazon>(transaction.GetAdditionalInfo());
				// Amazon resolution is user id, SKU and receipt joined by commas.
				return String.Format("{0},{1},{2}", amazonAdditionalInfo.AmazonUserID, transaction.GetItemSku(), transaction.GetReceipt());

			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.APPLE_RECEIPT:
			case ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER:
				return transaction.GetReceipt();
		}

		// Unknown types give an empty string, which SendValidatePurchase treats as missing and
		// drops from the cache.
		return string.Empty;
	}

	private static string UnescapeQuotes(string src)
	{
		// Turns each backslash-quote pair into a bare quote, e.g. {\"a\":1} becomes {"a":1}; no
		// other escape is changed.
		return src.Replace("\\\"", "\"");
	}
	
	public static string EncodeTo64(string toEncode) 
	{
		byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
		string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
		return returnValue;
	}
	
	public static void SendValidatePurchase(ValidatePurchaseReceipt.FulfillmentResolutionDataType resolutionType, string transactionID, string resolution) 
	{
		if (resolutionType != ValidatePurchaseReceipt.FulfillmentResolutionDataType.RAW_OFFER)
		{
			// For non-raw types an empty id or resolution is not sent; its cache entry is removed
			// instead so it is not resent and no longer holds back AllowNewPurchase. Raw offers
			// are sent even with empty values.
			if(string.IsNullOrEmpty(transactionID) || string.IsNullOrEmpty(resolution))
			{
				MTXResolutionCache cache = MTXResolutionCache.GetCache();
				if(cache != null && transactionID != null)
				{
					cache.RemoveResolution(transactionID);
					cache.Save();
				}
				return;
			}
		}
		
		ValidatePurchaseReceipt validatePurchaseMsg = new ValidatePurchaseReceipt();
		validatePurchaseMsg.resolution_data_type = resolutionType;
		validatePurchaseMsg.requested_external_transaction_id = transactionID;
		validatePurchaseMsg.offer_resolution_data = resolution;
		ClientNet.SendMessageToUEP(MessageType.MsgType_ValidatePurchaseReceipt, validatePurchaseMsg);
		// Marks that a purchase reached the server so the shop does not count its exit as one
		// without purchase.
		ShopWindow.s_ShouldShowStoreExitNoPurchase = false;
	}

	private static void ClientNet_OnValidateReceiptResultReceived(uint result, string externalId)
	{
		bool removeResolutionTransaction = false;

		switch (result)
		{
			// Codes not handled below, including this one, keep the cache entry so a later
			// CheckResolutions resends it.
			case 1: // kBad ( transient state, if this goes through temporary connection problem occurred )
				break;

			case 4: // kFulfill ( valid, fulfilled, new, receipt success )
				NimbleController.Instance.OnTransactionFulfillment(externalId);
				removeResolutionTransaction = true;
				break;

			case 5: // kExpired ( clean up, never to be seen again, bad rec, bad plat data)
			case 6: // kInvalid ( clean up, never to be seen again, bad plat data)
				NimbleController.Instance.OnValidatePurchaseError(externalId);
				removeResolutionTransaction = true;
				break;

			default:
				break;
		}

		if (removeResolutionTransaction)
		{
			MTXResolutionCache cache = MTXResolutionCache.GetCache();
			cache.RemoveResolution(externalId);
			cache.Save();
		}
	}
	
	private static void ClientNet_OnFulfillmentStatusNotification(uint result, string externalId)
	{
		// Only result 3 is acted on; other values leave the cache and the pending PlayHaven
		// purchase untouched.
		if(result == 3)
		{
			MTXResolutionCache cache = MTXResolutionCache.GetCache();
			// Sell id and resolution are read from the cache here, before the entry is removed
			// further down, since that removal would lose them.
			string sellId = cache.GetResolutionSellId(externalId);
			if (!string.IsNullOrEmpty(sellId))
			{
				TelemetryManager.LogMTXItemPurchased(sellId, "GemShop", "InGame");
				NimbleBridge_MTXCatalogItem item = GetItemBySellId(sellId);
				if (item != null)
				{
					string price = item.GetPriceDecimal().ToString ("R");
					TelemetryManager.LogWorkaroundMTXTransaction(price, "AndroidGemShop", sellId);

					// Gems logged are the store quantity for this sell id, read through the string
					// overload of GetQuantity.
					TelemetryManager.LogGemsGained((uint)GameManager.CoreData.Store.GetQuantity(sellId), "purchase_gems_Android");
				}

				string resolutionValue;
				// The resolution value is only checked for presence before reporting to PlayHaven.
				cache.m_resolutionData.TryGetValue(externalId, out resolutionValue);
				if (PlayHaven.PlayHavenManager.Instance != null && resolutionValue != null)
				{
					PlayHaven.Purchase phPurchase = null;
					if (s_pendingPlayHavenPurchase != null) // did this start as a playhaven purchase?
					{
						phPurchase = s_pendingPlayHavenPurchase;
					}
					s_pendingPlayHavenPurchase = null; // clear this regardless

					// if there is not pending playhaven object, create a new one
					if (phPurchase == null)
					{
						phPurchase = new PlayHaven.Purchase();
					}

					// The identifier is rebuilt from the sell id whatever the original PlayHaven
					// purchase held, and quantity is always 1.
					phPurchase.productIdentifier = string.Format ("com.ea.mtx.{0}", sellId);
					phPurchase.quantity = 1;
					PlayHavenManager.Instance.ProductPurchaseTrackingRequest( phPurchase, PurchaseResolution.Bought );
				}
			}

			// Removal, fulfillment and the prompt run for every result 3 notification, even when
			// no sell id was cached.
			cache.RemoveResolution(externalId);
			cache.Save();
			NimbleController.Instance.OnTransactionFulfillment(externalId);
			DialogWindow.ShowPurchaseFulfilledPrompt();
		}
	}

	/// <summary>
	/// Searches the sorted list first, then the full catalog from the MTX component, comparing sell
	/// ids as strings, so "305" matches sell id 305 but "0305" matches nothing; returns null when
	/// neither holds the item.
	/// </summary>
	private static NimbleBridge_MTXCatalogItem GetItemBySellId(string sellId)
	{
		NimbleBridge_MTXCatalogItem result = null;
		if (s_productsSorted != null)
		{
			result = s_productsSorted.Find(x => GetSellID(x).ToString() == sellId);
		}
		
		if (result == null)
		{
			NimbleBridge_MTXCatalogItem[] products = NimbleBridge_MTX.GetComponent().GetAvailableCatalogItems();
			if (products != null)
			{
				foreach (NimbleBridge_MTXCatalogItem item in products)
				{
					if (GetSellID(item).ToString() == sellId)
					{
						result = item;
						break;
					}
				}
			}
		}
		
		return result;
	}
	
	private static void FillOfferDetails(int sellId, out int quantity, out bool onSale, out string saleTag, out bool bestValue, out bool mostPopular)
	{
		// Without an offer all outputs keep these defaults: quantity 0, no sale, empty tag and no
		// badges.
		quantity = 0;
		onSale = false;
		saleTag = string.Empty;
		bestValue = false;
		mostPopular = false;
		
		StoreData.StoreOffer offer = GameManager.CoreData.Store.GetOffer(sellId);
		if (offer != null)
		{
			quantity = offer.quantity;
			onSale = offer.on_sale;
			saleTag = offer.sale_tag;
			// Badges are chosen by comparing the offer name, ignoring case, with the store's best
			// value and most popular names.
			bestValue = offer.name.Equals(GameManager.CoreData.Store.best_value_name, System.StringComparison.OrdinalIgnoreCase);
			mostPopular = offer.name.Equals(GameManager.CoreData.Store.most_popular_name, System.StringComparison.OrdinalIgnoreCase);
		}
	}

	public static bool HavePendingPlayHavenPurchase
	{
		// True from an accepted PlayHaven-started purchase until its fulfillment is reported, or
		// until a raw purchase clears it.
		get { return s_pendingPlayHavenPurchase != null; }
	}
}
