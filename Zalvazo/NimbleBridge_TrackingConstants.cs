/// <summary>
/// Defines the standard analytics event names and parameter key names. Every name is built by
/// putting a shared prefix in front of a suffix.
/// </summary>
public class NimbleBridge_TrackingConstants
{
	/// <summary>
	/// Every constant below starts with this prefix. For example, EVENT_SESSION_START becomes
	/// "NIMBLESTANDARD::SESSION_START".
	/// </summary>
	public const string STANDARD_EVENT_PREFIX = "NIMBLESTANDARD::";
	
	/// <summary>
	/// Concatenating const strings happens at compile time, so these stay usable wherever a
	/// constant is required.
	/// </summary>
	public const string EVENT_APPSTART_NORMAL = STANDARD_EVENT_PREFIX + "APPSTART_NORMAL";
	public const string EVENT_APPSTART_AFTERINSTALL = STANDARD_EVENT_PREFIX + "APPSTART_AFTERINSTALL";
	public const string EVENT_APPSTART_AFTERUPGRADE = STANDARD_EVENT_PREFIX + "APPSTART_AFTERUPGRADE";
	public const string EVENT_APPSTART_FROMPUSH = STANDARD_EVENT_PREFIX + "APPSTART_FROMPUSH";
	public const string EVENT_APPSTART_FROMURL = STANDARD_EVENT_PREFIX + "APPSTART_FROMURL";
	public const string EVENT_SESSION_START = STANDARD_EVENT_PREFIX + "SESSION_START";

	public const string EVENT_APPRESUME_FROMURL = STANDARD_EVENT_PREFIX + "APPRESUME_FROMURL";
	public const string EVENT_APPRESUME_NORMAL = STANDARD_EVENT_PREFIX + "APPRESUME_NORMAL";
	public const string EVENT_APPRESUME_FROMPUSH = STANDARD_EVENT_PREFIX + "APPRESUME_FROMPUSH";
	public const string EVENT_APPRESUME_FROMEBISU = STANDARD_EVENT_PREFIX + "APPRESUME_FROMEBISU";
	public const string EVENT_SESSION_TIME = STANDARD_EVENT_PREFIX + "SESSION_TIME";
	
	public const string EVENT_SESSION_END = STANDARD_EVENT_PREFIX + "SESSION_END";
	
	public const string EVENT_USER_REGISTERED = STANDARD_EVENT_PREFIX + "USER_REGISTERED";
	
	public const string EVENT_MTX_ITEM_BEGIN_PURCHASE = STANDARD_EVENT_PREFIX + "MTX_ITEM_BEGIN_PURCHASE";
	public const string EVENT_MTX_ITEM_PURCHASED = STANDARD_EVENT_PREFIX + "MTX_ITEM_PURCHASED";
	public const string EVENT_MTX_FREEITEM_DOWNLOADED = STANDARD_EVENT_PREFIX + "MTX_FREEITEM_DOWNLOADED";
	
	
	/// <summary>
	/// The key suffixes include MTX even for username and duration. KEY_USERNAME is
	/// "NIMBLESTANDARD::KEY_MTX_USERNAME".
	/// </summary>
	public const string KEY_USERNAME = STANDARD_EVENT_PREFIX + "KEY_MTX_USERNAME";
	public const string KEY_DURATION = STANDARD_EVENT_PREFIX + "KEY_MTX_DURATION";
	
	public const string KEY_MTX_PRICE = STANDARD_EVENT_PREFIX + "KEY_MTX_PRICE";
	public const string KEY_MTX_CURRENCY = STANDARD_EVENT_PREFIX + "KEY_MTX_CURRENCY";
	public const string KEY_MTX_SELLID = STANDARD_EVENT_PREFIX + "KEY_MTX_SELLID";
}
