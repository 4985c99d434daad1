/*
 * Declares delegate signatures for tutorial, resource-icon and immortal notifications, plus enums
 * for camera move targets and whether a tutorial save reaches the server.
 */
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Unlike the other delegates here, handlers return a bool.
/// </summary>
public delegate bool NotifyDigTutorial(bool start, TutorialSequenceID sequence);
public delegate void NotifyPinchToZoomTutorial(bool start);
public delegate void NotifySlapImpsTutorial();
public delegate void NotifyResourceIndicatorIconShowing(bool showing);

public enum MoveCameraTo
{
	Tile,
	Building
}

public enum TutorialSaveType
{
	DONT_NOTIFY_SERVER = 0,
	NOTIFY_SERVER = 1
}

#region IMMORTAL NOTIFICATIONS
public delegate void ImmortalSetActiveHandler(string creatureType);
#endregion
