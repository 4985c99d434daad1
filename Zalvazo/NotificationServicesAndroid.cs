/*
 * Keeps an in-memory list of scheduled local notifications alongside calls into a native Java
 * notification class. Scheduling, cancelling and clearing update both the native side and the
 * list, while FixedUpdate prunes entries well past their fire time.
 */
using System;
using System.Collections;
using UnityEngine;

public class NotificationServicesAndroid : MonoSingleton<NotificationServicesAndroid>
{
	private const float c_DELAY_CATCH_THRESHOLD_S = 3.0f;

	/// <summary>
	/// The only record of pending notifications that callers can search; it holds nothing from
	/// earlier runs.
	/// </summary>
	static System.Collections.ArrayList ScheduledLocalNotifications = new System.Collections.ArrayList();
	
    /// <summary>
    /// Returns a copy, so callers can cancel entries while looping over the result.
    /// </summary>
    public static LocalNotificationAndroid[] scheduledLocalNotifications
	{
		get {return (LocalNotificationAndroid[]) ScheduledLocalNotifications.ToArray (typeof(LocalNotificationAndroid));}
	}
	
	private static AndroidJavaClass GetNotificationCenter()
	{
		return new AndroidJavaClass("com.ea.game.dungeonkeeper.notifications.Center");
	}
	
	/// <summary>
	/// Drops entries more than three seconds past their fire date; looping over the copy makes
	/// removal safe.
	/// </summary>
	private void FixedUpdate()
	{
		DateTime dateTimeExpiredCatchThreshold = DateTime.UtcNow.AddSeconds((double)-c_DELAY_CATCH_THRESHOLD_S);
		foreach (LocalNotificationAndroid notification in scheduledLocalNotifications)
		{
			if(notification.fireDate < dateTimeExpiredCatchThreshold)
			{
				ScheduledLocalNotifications.Remove(notification);
			}
		}
	}
	
	/// <summary>
	/// Requires userInfo to contain "type". The delay is truncated to whole seconds, and ids start
	/// at 1 and rise for each call.
	/// </summary>
	public static void ScheduleLocalNotification(LocalNotificationAndroid notification)
	{		
		ScheduledLocalNotifications.Add(notification);
		int id = GenerateNextNotificationId();
		double deltaSeconds = (notification.fireDate - DateTime.UtcNow).TotalSeconds;
		using(AndroidJavaClass unityNotificationLib = GetNotificationCenter())
		{
			unityNotificationLib.CallStatic("scheduleNotification", 
				id, 
				notification.alertBody,
				notification.soundName,
				(long)deltaSeconds,
				notification.userInfo["type"]);
		}
	}
	
	/// <summary>
	/// The native cancel identifies the notification by its alert body text rather than by id.
	/// </summary>
	public static void CancelLocalNotification(LocalNotificationAndroid notification)
	{
		using(AndroidJavaClass unityNotificationLib = GetNotificationCenter())
		{
			unityNotificationLib.CallStatic("cancelNotification", notification.alertBody);
		}
		ScheduledLocalNotifications.Remove(notification);
	}
	
	public static void ClearLocalNotifications()
	{
		using(AndroidJavaClass unityNotificationLib = GetNotificationCenter())
		{
			unityNotificationLib.CallStatic("cancelAllNotifications");
		}
		ScheduledLocalNotifications.Clear();
	}
	
	public static void ClearRemoteNotifications()
	{
		using(AndroidJavaClass unityNotificationLib = GetNotificationCenter())
		{
			unityNotificationLib.CallStatic("cancelAllRemoteNotifications");
		}		
	}
	
	private static int s_notif_id = 0;
	private static int GenerateNextNotificationId()
	{
		s_notif_id++;
		return s_notif_id;
	}
}
