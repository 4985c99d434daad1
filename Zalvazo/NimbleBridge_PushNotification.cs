/*
 * Wraps two native functions from the NimbleCInterface library for push notifications: registering
 * a device token and sending a templated notification. Each wrapper converts its managed arguments
 * into unmanaged pointers through MarshalUtility. It then calls the native function and frees
 * every pointer it created in a finally block. Instances hold no state.
 */
using UnityEngine;

using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class NimbleBridge_PushNotification
{
#region DllImports
#pragma warning disable 0108
	[DllImport ("NimbleCInterface")]
	private static extern int NimbleBridge_PushNotification_registerDeviceTokenWithSynergy(IntPtr data);
	[DllImport ("NimbleCInterface")]
	private static extern void NimbleBridge_PushNotification_sendPushNotificationTemplate(string targetUID, string templateID, IntPtr overrides, IntPtr customParams);
#pragma warning restore 0108
#endregion
	/// <summary>
	/// The private constructor means GetComponent is the only way to get an instance.
	/// </summary>
	private NimbleBridge_PushNotification(){ }

	/// <summary>
	/// Returns a new instance on every call.
	/// </summary>
	public static NimbleBridge_PushNotification GetComponent()
	{
		return new NimbleBridge_PushNotification();
	}
	
	public int RegisterDeviceTokenWithSynergy(byte[] data)
	{
		// The native result replaces this value. If conversion or the native call throws, the
		// exception propagates once cleanup has run.
		var ret = -1;
		var dataPtr = IntPtr.Zero;
		try
		{
			dataPtr = MarshalUtility.ConvertDataToPtr(data);
			ret = NimbleBridge_PushNotification_registerDeviceTokenWithSynergy(dataPtr);			
		}
		finally
		{
			// Freeing happens only when conversion returned a pointer, so a failed conversion is
			// never disposed.
			if( dataPtr != IntPtr.Zero )
			{
				MarshalUtility.DisposeDataPtr(dataPtr);
			}
		}
		return ret;
	}
	
	/// <summary>
	/// targetUID : the uid to send the notification to
	/// templateID : the template to send the notification with.
	/// overrides : overrides for for values in the notifcation.
    /// custom params : extra data to send with the push notification
	/// </summary>
	/// <param name="targetUID">The uid to send the notification to.</param>
	/// <param name="templateID">The template to send the notification with.</param>
	public void SendPushNotificationTemplate(
		string targetUID,
		string templateID,
		Dictionary<string,string> overrides,
		Dictionary<string,string> customParams)
	{
		// Both pointers start at zero, so the finally block frees only the maps that were actually
		// converted. If the second conversion throws, the first map is still released.
		var overridesPtr = IntPtr.Zero;
		var customPtr = IntPtr.Zero;
		try
		{
			overridesPtr = MarshalUtility.ConvertDictionaryToPtr(overrides);
			customPtr = MarshalUtility.ConvertDictionaryToPtr(customParams);

			NimbleBridge_PushNotification_sendPushNotificationTemplate(targetUID,templateID,overridesPtr, customPtr );
		}
		finally
		{
			// Maps are freed with DisposeMapPtr, while the byte data in
			// RegisterDeviceTokenWithSynergy uses DisposeDataPtr.
			if( overridesPtr != IntPtr.Zero ) MarshalUtility.DisposeMapPtr(overridesPtr);
			if( customPtr != IntPtr.Zero ) MarshalUtility.DisposeMapPtr(customPtr);
		}
	}
}
