// Stand-in for the store/telemetry SDK's environment bridges (NimbleBridge_SynergyEnvironment,
// NimbleBridge_ApplicationEnvironment) and its tracking bridge (NimbleBridge_Tracking). The device
// id and the numeric user id are made on first use and kept in PlayerPrefs, so they stay the same
// across runs. Tracking records nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NimbleBridge_SynergyEnvironment
{
	const string c_DeviceIdKey = "SdkStandIn.DeviceId";
	const string c_SynergyIdKey = "SdkStandIn.SynergyId";
	const string c_StartupRequestsFinished = "nimble.environment.notification.startup_requests_finished";

	static readonly NimbleBridge_SynergyEnvironment s_instance = new NimbleBridge_SynergyEnvironment();

	public static NimbleBridge_SynergyEnvironment GetComponent() { return s_instance; }

	/// <summary>The ids are made locally, so the data is always there.</summary>
	public bool IsDataAvailable() { return true; }

	public bool IsUpdateInProgress() { return false; }

	/// <summary>Nothing needs fetching: reports at once that the start-up requests finished.</summary>
	public void CheckAndInitiateSynergyEnvironmentUpdate()
	{
		NimbleBridge_NotificationCenter.Post(c_StartupRequestsFinished, new Dictionary<string, object>());
	}

	/// <summary>A device id made once (a GUID) and kept.</summary>
	public string GetEADeviceId()
	{
		return GetOrMake(c_DeviceIdKey, delegate { return Guid.NewGuid().ToString("N"); });
	}

	/// <summary>A positive numeric user id made once and kept.</summary>
	public string GetSynergyId()
	{
		return GetOrMake(c_SynergyIdKey, delegate
		{
			long id = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) & long.MaxValue;
			return (id == 0 ? 1 : id).ToString();
		});
	}

	/// <summary>No sell id is assigned to this build.</summary>
	public string GetSellId()
	{
		return string.Empty;
	}

	static string GetOrMake(string key, Func<string> make)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(value))
		{
			value = make();
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}
		return value;
	}
}

public class NimbleBridge_ApplicationEnvironment
{
	const string c_BundleId = "local.standin.app";

	static readonly NimbleBridge_ApplicationEnvironment s_instance = new NimbleBridge_ApplicationEnvironment();

	public static NimbleBridge_ApplicationEnvironment GetComponent() { return s_instance; }

	/// <summary>The application's package name; this build has a neutral one.</summary>
	public string GetApplicationBundleId() { return c_BundleId; }
}

public class NimbleBridge_Tracking
{
	static readonly NimbleBridge_Tracking s_instance = new NimbleBridge_Tracking();

	public static NimbleBridge_Tracking GetComponent() { return s_instance; }

	/// <summary>Tracking is off in this build whatever is asked: nothing is recorded or sent.</summary>
	public void SetEnabled(bool enable)
	{
	}

	/// <summary>Records nothing.</summary>
	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
	}

	/// <summary>Records nothing.</summary>
	public void AddCustomSessionValue(string key, string value)
	{
	}
}
