/*
 * Tracks purchase validations still waiting for a server answer, keyed by platform transaction id,
 * in one static instance. Init loads that instance from the JSON stored in PlayerPrefs or creates
 * an empty one; GetCache returns null until then. MTXManager adds and removes entries and calls
 * Save after each change, CheckResolutions resends every entry, and AllowNewPurchase blocks
 * purchasing while any entry or the pending flag remains.
 */
using System;
using System.Collections.Generic;

using dkprotocol;

using Newtonsoft.Json;
using UnityEngine;

public class MTXResolutionCache
{
	private const string c_RESOLUTION_CACHE = "mtx_resolution_cache";
	
	private static MTXResolutionCache s_instanse = null;

	/// <summary>
	/// Transaction id to the resolution string sent to the server; kept in step with the sell id
	/// map by AddResolution and RemoveResolution.
	/// </summary>
	[NonSerialized]
	public Dictionary<string, string> m_resolutionData = new Dictionary<string, string>();
	
	/// <summary>
	/// Transaction id to sell id, read for telemetry when fulfillment arrives.
	/// </summary>
	[NonSerialized]
	public Dictionary<string, string> m_resolutionDataSellIds = new Dictionary<string, string>();

	[JsonIgnore]
	static bool s_pendingPurchase = false;
	
	public static void Init()
	{
		// Later calls keep the existing instance and do not reread PlayerPrefs.
		if (s_instanse == null)
		{
			if (PlayerPrefs.HasKey(c_RESOLUTION_CACHE))
			{
				s_instanse = JsonConvert.DeserializeObject<MTXResolutionCache>(PlayerPrefs.GetString(c_RESOLUTION_CACHE));
			}
			else
			{
				s_instanse = new MTXResolutionCache();
			}
		}
	}
	
	public static MTXResolutionCache GetCache() 
	{
		return s_instanse;  
	}
	
	public static void CheckResolutions()
	{
		if(PlayerPrefs.HasKey(c_RESOLUTION_CACHE))
		{
			MTXResolutionCache cache = GetCache();
			foreach (string transactionID in cache.m_resolutionData.Keys)
			{
				// Resends each cached entry using the current platform's resolution type.
				MTXManager.SendValidatePurchase(MTXManager.PlatformResolutionType, transactionID, cache.m_resolutionData[transactionID]);
			}
		}
	}

	public static void SetPurchasePending()
	{
		s_pendingPurchase = true;
	}

	public static void ClearPurchasePending()
	{
		s_pendingPurchase = false;
	}
	public static bool AllowNewPurchase()
	{
		// Blocks a purchase while the pending flag is set; otherwise allows it when no cache
		// exists or nothing awaits validation.
		if (s_pendingPurchase)
		{
			return false;
		}

		MTXResolutionCache cache = MTXResolutionCache.GetCache();
		if (cache == null)
		{
			return true;
		}

		return cache.m_resolutionData.Count == 0;
	}

	public void Save()
	{
		PlayerPrefs.SetString(c_RESOLUTION_CACHE, JsonConvert.SerializeObject(this));
		PlayerPrefs.Save();
	}
	
	public string AddResolution(string transactionID, string resolution, string sellId) 
	{
		// Dictionary.Add throws ArgumentException on a duplicate id; ValidatePurchase checks
		// IsResolutionExists first.
		m_resolutionDataSellIds.Add(transactionID, sellId);
		m_resolutionData.Add(transactionID, resolution);
		return transactionID;
	}
	
	public void RemoveResolution(string transactionID)
	{
		if(m_resolutionData.ContainsKey(transactionID))
		{
			m_resolutionData.Remove(transactionID);
		}
		if (m_resolutionDataSellIds.ContainsKey(transactionID))
		{
			m_resolutionDataSellIds.Remove(transactionID);
		}
	}
	
	public string GetResolutionSellId(string transactionId)
	{
		string sellId = null;
		m_resolutionDataSellIds.TryGetValue(transactionId, out sellId);
		return sellId;
	}
	
	public bool IsResolutionExists(string transactionID)
	{
		return m_resolutionData.ContainsKey(transactionID);
	}
}
