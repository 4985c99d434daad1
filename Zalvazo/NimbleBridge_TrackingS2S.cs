/// <summary>
/// Holds the event name for a custom server-to-server tracking event.
/// </summary>
public class NimbleBridge_TrackingS2S
{
	public const string EVENT_S2S_CUSTOM = "SYNERGYS2S::CUSTOM";
}
