/*
 * Holds a downloaded manifest: retirement and maintenance flags, links, bundle list and two
 * per-feature switch tables. The constructor gives system_switches an on or off default for every
 * SystemSwitchType member, and marks the server-backed features AVAILABLE in server_switches.
 * HandleServerStatusResponse then overwrites server_switches for the features whose backing
 * process the server reports as down, mapping each process status through DkUtil. BundleData
 * describes one downloadable bundle in the manifest's list.
 */
using System.Collections.Generic;
using dkprotocol;
using Newtonsoft.Json;

// these classes are serialized for the downloader. DO NOT change names or types.

public class ManifestData
{
	/// <summary>
	/// Keys of both switch tables; system_switches holds an entry for every member.
	/// </summary>
	public enum SystemSwitchType 
	{ 
		RATE_MY_APP, 
		BURSTLY,
		PLAYHAVEN,
		PURCHASING, 
		LEADERBOARD, 
		PVP_COMBAT,
		PVE_COMBAT,
		EXCLUSIVE_RAIDS,
		SWRVE_CLIENT,
		GUILDS,
		READY_WINDOW,
		VISIT_DUNGEON,
		ANDROID_WALLPAPER,
		FACEBOOK,
		WATCH_REPLAYS,
		DEPLOY_GUILD_BANNER,
		GUILD_TOURNAMENTS,
		REARM_TRAPS,
		RESUPPLY_ARMY,
		GET_DK_PREMIUM,
		USE_ORIGINAL_JENKINS_HASH,
		FLURRY
	};
	
	/// <summary>
	/// Values stored in server_switches; DkUtil.GetSystemSwitchStatus maps a server process status
	/// to one of these.
	/// </summary>
	public enum SystemSwitchStatus
	{
		AVAILABLE,
		UNAVAILABLE,
		MAINTENANCE,
		APP_RESTART_REQUIRED,
		APP_UPDATE_REQUIRED,
	}
	
	public bool retired;
	public bool amazon_retired;
	public bool post_ftue_eula;
	public int manifest_version;
	public int chat_refresh_s;
	public string platform;
	public string patchUrl;
	public string facebookPostLinkBackUrl;
	public string facebookPostIconBaseUrl;
	public NotificationData marketing;
	/// <summary>
	/// Maintenance flag; the start and completion timestamps, string id and url fields around it
	/// accompany it.
	/// </summary>
	public bool undergoing_maintanence;
	public long undergoing_maintenance_start_timestamp;
	public long undergoing_maintenance_completion_timestamp;
	public string undergoing_maintenance_string_id;
	public string undergoing_maintenance_url;
	
	public List<BundleData> bundles;
	public List<string> connectionUrls;
	
	/// <summary>
	/// The readonly field means only the constructor can assign the dictionary; its entries can
	/// still change.
	/// </summary>
	public readonly Dictionary<SystemSwitchType, bool> system_switches;
	public Dictionary<SystemSwitchType, SystemSwitchStatus> server_switches;
	/// <summary>
	/// Left out of JSON; nothing in this class fills it.
	/// </summary>
	[JsonIgnore]
	public Dictionary<SystemSwitchType, bool> system_switches_original;
	
	public ManifestData()
	{
		this.post_ftue_eula = true;
		// Default chat refresh value of 15, kept unless other data sets it.
		this.chat_refresh_s = 15;
		this.patchUrl = string.Empty;
		this.facebookPostLinkBackUrl = "http://www.game.example/";
		this.facebookPostIconBaseUrl = "http://web.cdn.game.example/sites/dk/images/";
		this.undergoing_maintenance_string_id = string.Empty;
		this.undergoing_maintenance_url = string.Empty;
		this.bundles = new List<BundleData>();
		this.connectionUrls = new List<string>();
		
		// Only SWRVE_CLIENT, ANDROID_WALLPAPER and USE_ORIGINAL_JENKINS_HASH default to off.
		Dictionary<SystemSwitchType, bool> switchSettings = new Dictionary<SystemSwitchType, bool>();
		switchSettings.Add( SystemSwitchType.RATE_MY_APP, true );
		switchSettings.Add( SystemSwitchType.BURSTLY, true );
		switchSettings.Add( SystemSwitchType.PLAYHAVEN, true );
		switchSettings.Add( SystemSwitchType.PURCHASING, true );
		switchSettings.Add( SystemSwitchType.LEADERBOARD, true );
		switchSettings.Add( SystemSwitchType.PVP_COMBAT, true );
		switchSettings.Add( SystemSwitchType.PVE_COMBAT, true );
		switchSettings.Add( SystemSwitchType.EXCLUSIVE_RAIDS, true );
		switchSettings.Add( SystemSwitchType.GUILDS, true );
		switchSettings.Add( SystemSwitchType.SWRVE_CLIENT, false );
		switchSettings.Add( SystemSwitchType.READY_WINDOW, true );
		switchSettings.Add( SystemSwitchType.VISIT_DUNGEON, true );
		switchSettings.Add( SystemSwitchType.ANDROID_WALLPAPER, false);
		switchSettings.Add( SystemSwitchType.FACEBOOK, true );
		switchSettings.Add( SystemSwitchType.WATCH_REPLAYS, true );
		switchSettings.Add( SystemSwitchType.DEPLOY_GUILD_BANNER, true );
		switchSettings.Add( SystemSwitchType.GUILD_TOURNAMENTS, true );
		switchSettings.Add( SystemSwitchType.REARM_TRAPS, true );
		switchSettings.Add( SystemSwitchType.RESUPPLY_ARMY, true );
		switchSettings.Add( SystemSwitchType.GET_DK_PREMIUM, true );
		switchSettings.Add( SystemSwitchType.USE_ORIGINAL_JENKINS_HASH, false );
		switchSettings.Add( SystemSwitchType.FLURRY, true );
		system_switches = switchSettings;
		
		// These seven features are exactly the ones HandleServerStatusResponse can change.
		server_switches = new Dictionary<SystemSwitchType, SystemSwitchStatus>();
		server_switches.Add( SystemSwitchType.LEADERBOARD, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.PVE_COMBAT, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.PVP_COMBAT, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.EXCLUSIVE_RAIDS, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.WATCH_REPLAYS, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.GUILDS, SystemSwitchStatus.AVAILABLE );
		server_switches.Add( SystemSwitchType.GUILD_TOURNAMENTS, SystemSwitchStatus.AVAILABLE );
	}
	
	/// <summary>
	/// Only processes listed as down are handled; features whose process is not listed keep their
	/// current status, and a later entry for the same process overwrites an earlier one.
	/// </summary>
	public void HandleServerStatusResponse( ServerStatusResponse msg )
	{
		for ( int i = 0; i < msg.downed_process_list.Count; ++i )
		{
			switch ( msg.downed_process_list[i].process_type )
			{
				case ServerStatus.ServerProcessType.PROCESS_TYPE_LEADERBOARD:
					server_switches[SystemSwitchType.LEADERBOARD] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					break;
				// One combat simulation process backs four features, so its status is copied to
				// all four.
				case ServerStatus.ServerProcessType.PROCESS_TYPE_COMBATSIM:
					server_switches[SystemSwitchType.PVE_COMBAT] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					server_switches[SystemSwitchType.PVP_COMBAT] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					server_switches[SystemSwitchType.EXCLUSIVE_RAIDS] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					server_switches[SystemSwitchType.WATCH_REPLAYS] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					break;
				case ServerStatus.ServerProcessType.PROCESS_TYPE_GUILD_SERVER:
					server_switches[SystemSwitchType.GUILDS] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					break;
				case ServerStatus.ServerProcessType.PROCESS_TYPE_TOURNAMENT_SYSTEM:
					server_switches[SystemSwitchType.GUILD_TOURNAMENTS] = DkUtil.GetSystemSwitchStatus(msg.downed_process_list[i].process_status);
					break;
				// Unknown process types are ignored.
				default:
					break;
					
			}
		}
	}
}

/// <summary>
/// One downloadable bundle: its name, hash, size and zipped size as given by the manifest.
/// </summary>
public class BundleData
{
	public string name;
	public string hash;
	public long size;
	public long zippedSize;
}
