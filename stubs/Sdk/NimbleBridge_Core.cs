// Stand-in for the store/telemetry SDK's managed bridge (NimbleBridge_*): the shared pieces, i.e.
// errors, the notification centre and its listeners, the native callback helper and the opaque
// handle types. There is no native SDK behind it: notifications are delivered in process by the
// other stand-ins.
using System;
using System.Collections.Generic;

/// <summary>An error from the SDK: a code, a reason and an optional cause.</summary>
public class NimbleBridge_Error
{
	readonly int m_code;
	readonly string m_reason;
	readonly NimbleBridge_Error m_cause;

	public NimbleBridge_Error(int code, string reason, NimbleBridge_Error cause)
	{
		m_code = code;
		m_reason = reason;
		m_cause = cause;
	}

	/// <summary>True when this object carries no error.</summary>
	public bool IsNull() { return m_code == 0 && m_reason == null; }

	public int GetCode() { return m_code; }

	public string GetReason() { return m_reason; }

	public NimbleBridge_Error GetCause() { return m_cause; }
}

/// <summary>A listener for named SDK notifications; it wraps the game's callback.</summary>
public class NimbleBridge_NotificationListener
{
	readonly NotificationCallback m_callback;

	public NimbleBridge_NotificationListener(NotificationCallback callback)
	{
		m_callback = callback;
	}

	internal void Notify(string name, Dictionary<string, object> userData)
	{
		if (m_callback != null) m_callback(name, userData, this);
	}
}

/// <summary>Delivers named notifications to the listeners registered for them.</summary>
public static class NimbleBridge_NotificationCenter
{
	static readonly Dictionary<string, List<NimbleBridge_NotificationListener>> s_listeners =
		new Dictionary<string, List<NimbleBridge_NotificationListener>>();

	public static void RegisterListener(string name, NimbleBridge_NotificationListener listener)
	{
		List<NimbleBridge_NotificationListener> list;
		if (!s_listeners.TryGetValue(name, out list))
		{
			list = new List<NimbleBridge_NotificationListener>();
			s_listeners[name] = list;
		}
		if (!list.Contains(listener)) list.Add(listener);
	}

	/// <summary>Removes the listener from every notification it was registered for.</summary>
	public static void UnregisterListener(NimbleBridge_NotificationListener listener)
	{
		foreach (List<NimbleBridge_NotificationListener> list in s_listeners.Values) list.Remove(listener);
	}

	/// <summary>Sends a notification to its listeners, as the SDK does when a request finishes.</summary>
	internal static void Post(string name, Dictionary<string, object> userData)
	{
		List<NimbleBridge_NotificationListener> list;
		if (!s_listeners.TryGetValue(name, out list)) return;
		foreach (NimbleBridge_NotificationListener listener in list.ToArray()) listener.Notify(name, userData);
	}
}

/// <summary>Tells the native side that a managed callback has run. There is no native side here.</summary>
public class NimbleBridge_CallbackHelper
{
	static readonly NimbleBridge_CallbackHelper s_instance = new NimbleBridge_CallbackHelper();

	public static NimbleBridge_CallbackHelper Get() { return s_instance; }

	/// <summary>Nothing waits on the native side, so there is no one to tell.</summary>
	public void NotifyCallbackComplete(IntPtr id)
	{
	}
}

/// <summary>Opaque handle of a network request made through the SDK.</summary>
public class NimbleBridge_NetworkConnectionHandle
{
	readonly IntPtr m_handle;

	public NimbleBridge_NetworkConnectionHandle(IntPtr handle)
	{
		m_handle = handle;
	}
}

/// <summary>Opaque handle of a request to the SDK's own servers.</summary>
public class NimbleBridge_SynergyNetworkConnectionHandle
{
}

/// <summary>A request to the SDK's own servers, handed to the game before it is sent.</summary>
public class NimbleBridge_SynergyRequest
{
}
