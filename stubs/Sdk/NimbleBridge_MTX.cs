// Stand-in for the store SDK's in-app purchase bridge (NimbleBridge_MTX and its catalogue items
// and transactions). Billing is not available: the catalogue lists the game's store offers by
// their product ids, without a price; a catalogue refresh reports failure, every purchase fails
// at once with BILLING_NOT_AVAILABLE, and there are no transactions to recover, grant or
// finalize. Nothing is ever paid for.
using System.Collections.Generic;

public class NimbleBridge_MTXCatalogItem
{
	public enum Type
	{
		CONSUMABLE,
	}

	readonly string m_sku;
	readonly string m_title;
	readonly double m_price;
	readonly string m_formattedPrice;

	internal NimbleBridge_MTXCatalogItem(string sku, string title, double price, string formattedPrice)
	{
		m_sku = sku;
		m_title = title;
		m_price = price;
		m_formattedPrice = formattedPrice;
	}

	public string GetSku() { return m_sku; }

	public string GetTitle() { return m_title; }

	public double GetPriceDecimal() { return m_price; }

	public string GetPriceWithCurrencyAndFormat() { return m_formattedPrice; }
}

public class NimbleBridge_MTXTransaction
{
	public enum State
	{
		WAITING_FOR_PLATFORM_RESPONSE,
	}

	readonly string m_transactionId;
	readonly string m_itemSku;
	readonly State m_state;
	readonly NimbleBridge_Error m_error;
	readonly string m_receipt;
	readonly string m_additionalInfo;

	internal NimbleBridge_MTXTransaction(string transactionId, string itemSku, State state, NimbleBridge_Error error, string receipt, string additionalInfo)
	{
		m_transactionId = transactionId;
		m_itemSku = itemSku;
		m_state = state;
		m_error = error;
		m_receipt = receipt;
		m_additionalInfo = additionalInfo;
	}

	public string GetTransactionId() { return m_transactionId; }

	public string GetItemSku() { return m_itemSku; }

	public State GetTransactionState() { return m_state; }

	public NimbleBridge_Error GetError() { return m_error; }

	public string GetReceipt() { return m_receipt; }

	public string GetAdditionalInfo() { return m_additionalInfo; }
}

public class NimbleBridge_MTX
{
	const string c_CatalogRefreshFinished = "nimble.notification.mtx.refreshcatalogfinished";

	static readonly NimbleBridge_MTX s_instance = new NimbleBridge_MTX();

	public static NimbleBridge_MTX GetComponent() { return s_instance; }

	static NimbleBridge_Error BillingNotAvailable()
	{
		return new NimbleBridge_Error((int)NimbleBridge_MTXError.Code.BILLING_NOT_AVAILABLE, "Billing is not available", null);
	}

	static NimbleBridge_Error UnknownTransaction(string transactionId)
	{
		return new NimbleBridge_Error((int)NimbleBridge_MTXError.Code.UNRECOGNIZED_TRANSACTION_ID, "No such transaction: " + transactionId, null);
	}

	/// <summary>The platform's catalogue: each product id of the game's store offers (once its data is loaded), priced at nothing.</summary>
	public NimbleBridge_MTXCatalogItem[] GetAvailableCatalogItems()
	{
		List<NimbleBridge_MTXCatalogItem> items = new List<NimbleBridge_MTXCatalogItem>();
		if (GameManager.CoreData != null && GameManager.CoreData.Store != null && GameManager.CoreData.Store.offers != null)
			foreach (StoreData.StoreOffer offer in GameManager.CoreData.Store.offers)
				foreach (string sku in offer.product_ids)
					items.Add(new NimbleBridge_MTXCatalogItem(sku, offer.name, 0, string.Empty));
		return items.ToArray();
	}

	/// <summary>Answers at once that the refresh failed ("result" "0"), so the catalogue stays as it was.</summary>
	public void RefreshAvailableCatalogItems()
	{
		Dictionary<string, object> userData = new Dictionary<string, object>();
		userData["result"] = "0";
		NimbleBridge_NotificationCenter.Post(c_CatalogRefreshFinished, userData);
	}

	/// <summary>Every purchase fails before it starts; no callback is called.</summary>
	public NimbleBridge_Error PurchaseItem(string sku, MTXTransactionCallback unverifiedReceiptCallback, MTXTransactionCallback purchaseCallback)
	{
		return BillingNotAvailable();
	}

	public NimbleBridge_Error ItemGranted(string transactionId, NimbleBridge_MTXCatalogItem.Type itemType, MTXTransactionCallback callback)
	{
		return UnknownTransaction(transactionId);
	}

	public NimbleBridge_Error FinalizeTransaction(string transactionId, MTXTransactionCallback callback)
	{
		return UnknownTransaction(transactionId);
	}

	/// <summary>No purchase was ever made, so none is left to recover.</summary>
	public NimbleBridge_MTXTransaction[] GetRecoveredTransactions()
	{
		return new NimbleBridge_MTXTransaction[0];
	}

	public NimbleBridge_Error ResumeTransaction(string transactionId, MTXTransactionCallback unverifiedReceiptCallback,
		MTXTransactionCallback purchaseCallback, MTXTransactionCallback itemGrantedCallback, MTXTransactionCallback finalizeCallback)
	{
		return UnknownTransaction(transactionId);
	}

	/// <summary>There are no past purchases to restore.</summary>
	public void RestorePurchasedTransactions()
	{
	}
}
