/*
 * Maps client sell ids and product-id strings to store offers, and answers visibility and quantity
 * for them, returning false or 0 when no offer matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Object = System.Object;

public class StoreData
{
	public class StoreOffer
	{
		public string name;
		public int quantity;
		public bool visible;
		public bool on_sale;
		public string sale_tag;
		public List<string> product_ids;
	}

	public string best_value_name;
	public string most_popular_name;
	public List<StoreOffer> offers;

	/// <summary>
	/// Return the information about a particular offer from the store data given its
	/// client generated id.
	/// </summary>
	/// <returns>Specified store offer.</returns>
	/// <param name="sellId">Sell id used in client to look up offer.</param>
	public StoreOffer GetOffer(int sellId)
	{
		// A sellId of 0 never maps to an offer.
		if (sellId == 0)
			return null;
		
		return GetOffer(sellId.ToString());
	}

	public StoreOffer GetOffer(string id)
	{
		if (offers == null || String.IsNullOrEmpty(id))
		{
			return null;
		}

		for (int s = 0; s < offers.Count; s++)
		{
			for (int p = 0; p < offers[s].product_ids.Count; p++)
			{
				// An id matches a product id that equals it or ends with a dot followed by the id;
				// e.g. "7" matches "gems.7" but not "gems.17", and the first matching offer in
				// list order wins.
				if(offers[s].product_ids[p] == id || offers[s].product_ids[p].EndsWith("." + id))
				{
					return offers[s];
				}
			}
		}

		return null;
	}
	
	public bool GetIsVisible(int sellId, string rawReceipt)
	{
		StoreOffer offer = GetOffer(sellId);
		if (offer == null)
		{
			// When the sell id finds nothing, the raw receipt string is tried as a product id.
			offer = GetOffer(rawReceipt);
		}
		return (offer != null ? offer.visible : false);
	}
	
	public bool GetIsVisible(int sellId)
	{
		StoreOffer offer = GetOffer(sellId);
		return (offer != null ? offer.visible : false);
	}

	public int GetQuantity(int sellId)
	{
		return GetQuantity(sellId.ToString());
	}

	public int GetQuantity(string id)
	{
		StoreOffer offer = GetOffer(id);
		return (offer != null ? offer.quantity : 0);
	}
	
	public int GetQuantity(int sellId, string rawReceipt)
	{
		StoreOffer offer = GetOffer(sellId);
		if (offer == null)
		{
			offer = GetOffer(rawReceipt);
		}
		return (offer != null ? offer.quantity : 0);
	}
}
