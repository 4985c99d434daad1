// Stand-in for the device's local notification record (LocalNotificationAndroid): the alert the
// game schedules. The game keeps scheduled ones in its own list (NotificationServicesAndroid).
using System;
using System.Collections;

public class LocalNotificationAndroid
{
	/// <summary>The game's keys for the alert ("type", "key").</summary>
	public IDictionary userInfo;
	public DateTime fireDate;
	public string alertBody;
	public string soundName;
	public int applicationIconBadgeNumber;
}
