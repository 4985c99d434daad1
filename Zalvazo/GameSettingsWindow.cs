/*
 * Reads and writes the on/off settings for gameplay hints and push notifications in PlayerPrefs.
 * It also shows or hides the wallpaper and ringtone install rows depending on the device and on
 * what is already installed. Awake checks the checkbox that matches each stored value, and the
 * static properties read the same keys without needing an instance. The install rows are checked
 * again in Awake, on every enable and whenever the application regains focus. The wallpaper
 * install result comes back by name to OnInstallWallpaperResult.
 */
using UnityEngine;
using System;

public class GameSettingsWindow : MonoBehaviour 
{
	#region Public Enum(s)

	/// <summary>
	/// We are owning and controlling the order here. Do not re-arrange
	/// </summary>
	public enum ToggleState: int 
	{
		OFF,		
		ON,
	}
	#endregion
	
	#region Instance variables (if you must)
	private const string c_PVE_HINTS_SETTING        = "PVE_HINTS_SETTING";
	private const string c_PUSH_NOTIFICATIONS_SETTING = "PUSH_NOTIFICATIONS_SETTING";
    private const string c_SUBTITLES_SETTING = "SUBTITLES_SETTING";
	#endregion //Instance variables (if you must)
	
	#region Public Member(s)

	/// <summary>
	/// PVE HINT Menu Option Buttons
	/// </summary>
	public UICheckbox[] PVEHintsButtons;
	
	public static readonly StringTable PrepatchStrings = new StringTable("prepatchstrings");

    /// <summary>
    /// True between OnEnable and OnDisable of this component, so other code can tell whether the
    /// window is on screen.
    /// </summary>
    public static bool WindowShowing { get; private set; }

	public static bool GemNotifications
	{
		get
		{
			return true;
		}
	}

	public static bool PveHints
	{
		get
		{
			// A missing key counts as ON, and any stored value other than 1 reads as off.
			return PlayerPrefs.GetInt(c_PVE_HINTS_SETTING, (int)ToggleState.ON) == (int)ToggleState.ON;
		}
	}
	
	public static bool PushNotifications
	{
		get
		{
			return PlayerPrefs.GetInt(c_PUSH_NOTIFICATIONS_SETTING, (int)ToggleState.ON) == (int)ToggleState.ON;
		}
	}

	/// <summary>
	/// Notification On/Off Toggle Buttons
	/// </summary>
	public UICheckbox[] PushNotificationButtons;
	
	public GameObject PushNotificationItem;
	
	public UIButton InstallWallpaperButton;
	
	public UIButton InstallRingtoneButton;
	
	public UILabel RingtoneTitle;
	public GameObject SoundSettingsAnchor;
	#endregion //Public

	#region Unity DO and Peers

	private void Awake()
	{
		PrepatchStrings.Load(true);
		
		// Both reads default to ON (1) when nothing is stored yet. The values are used as array
		// indexes below, so they must be 0 or 1 and each array needs both entries.
		int hintsSetting = PlayerPrefs.GetInt(c_PVE_HINTS_SETTING, (int)ToggleState.ON);
		int pushSetting = PlayerPrefs.GetInt(c_PUSH_NOTIFICATIONS_SETTING, (int)ToggleState.ON);
		
		PVEHintsButtons[hintsSetting].isChecked = true;
		PushNotificationButtons[pushSetting].isChecked = true;
		
		UpdateWallpaperSection();
		UpdateRingtoneSection();
	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Losing focus needs no work. Regaining it triggers a re-check, so a change made while the
		// game was in the background is picked up.
		if (!focusStatus)
		{
			return;
		}

		UpdateWallpaperSection();
		UpdateRingtoneSection();
	}
	
	private void OnEnable()
	{
        WindowShowing = true;
		UpdateWallpaperSection();
		UpdateRingtoneSection();
	}
	void OnDisable()
	{
        WindowShowing = false;
    }
	
	#endregion //MonoBehaviours

	#region Internal Methods

	/// <summary>
	/// Deactivates the wallpaper section.
	/// </summary>
	private void DisableWallpaperSection()
	{
		//"(5) Install Wallpaper" is the wallpaper game object in SettingsWindow prefab
		GameObject wallpaperSection = GameObject.Find("(5) Install Wallpaper");
		// GameObject.Find only returns active objects, so once this row is deactivated, later
		// calls find nothing and do nothing.
		if (wallpaperSection != null)
		{
			UILabel[] wallpaperLabels = wallpaperSection.GetComponentsInChildren<UILabel>();
			if (wallpaperLabels != null)
			{
				foreach(UILabel label in wallpaperLabels)
				{
					label.text = string.Empty;
				}
			}

			wallpaperSection.SetActive(false);
		}
	}

	/// <summary>
	/// Deactivates the ringtone section.
	/// </summary>
	private void DisableRingtoneSection()
	{
		//"(6) Install Ringtone" is the gameobject in settings window prefab.
		GameObject ringtoneSection = GameObject.Find("(6) Install Ringtone");
		if (ringtoneSection != null)
		{
			UILabel[] ringtoneLabels = ringtoneSection.GetComponentsInChildren<UILabel>();
			if(ringtoneLabels != null)
			{
				foreach(UILabel label in ringtoneLabels)
				{
					label.text = string.Empty;
				}
			}

			ringtoneSection.SetActive(false);
		}
	}
	
	/// <summary>
	/// Moves the audio section up by 140.
	/// </summary>
	private void MoveSoundSettingsUp()
	{
		if(SoundSettingsAnchor != null)
		{
			Vector3 soundPos = SoundSettingsAnchor.gameObject.transform.localPosition;
			// Shifts the anchor up 140 units in local space and keeps x and z; a y of -200 becomes
			// -60.
			SoundSettingsAnchor.gameObject.transform.localPosition = new Vector3(soundPos.x, soundPos.y + 140, soundPos.z);
		}
	}

	private void UpdateWallpaperSection()
	{
		// Amazon devices and a disabled wallpaper system switch both hide the row without querying
		// the install state.
		if (SocialController.isDeviceAmazon())
		{
			DisableWallpaperSection();
			return;
		}

		if(!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.ANDROID_WALLPAPER))
		{
			DisableWallpaperSection();
			return;
		}

		bool wallpaperInstalled = PlatformUtils.IsWallpaperInstalled();
		
		// The button is clickable only while no wallpaper is installed, and its label switches
		// between the installed and install texts.
		InstallWallpaperButton.isEnabled = !wallpaperInstalled;

		InstallWallpaperButton.GetComponentInChildren<UILabel>().text
			= StringTables.Ui[wallpaperInstalled ?
			                  "SETTINGS_WALLPAPER_INSTALLED" :
			                  "SETTINGS_WALLPAPER_INSTALL"];
	}

	private void OnInstallWallpaper()
	{
		// Passes this object's name and the handler's name so that the outcome arrives as a string
		// on OnInstallWallpaperResult.
		PlatformUtils.InstallWallpaper(gameObject.name, "OnInstallWallpaperResult");
	}
	
	private void OnInstallWallpaperResult(string message)
	{
		// The row is refreshed for any result, but the dialog appears only for the exact string
		// "success".
		UpdateWallpaperSection();
		
		if (message == "success")
		{
			DialogWindow.ShowModal(
				string.Empty,
				PrepatchStrings["WALLPAPER_POPUP_INSTALLED"],
				new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty));
		}
	}
	
	private void UpdateRingtoneSection()
	{
		// Devices without telephony and Amazon devices hide the row. Otherwise it follows the
		// wallpaper row's enable and label rule and also sets the row title.
		if (!PlatformUtils.HasTelephonyFeature())
		{
			DisableRingtoneSection();
			return;
		}

		if (SocialController.isDeviceAmazon())
		{
			DisableRingtoneSection();
			return;
		}
		
		bool ringtoneInstalled = PlatformUtils.IsRingtoneInstalled();
		
		InstallRingtoneButton.isEnabled = !ringtoneInstalled;
		
		InstallRingtoneButton.GetComponentInChildren<UILabel>().text
			= StringTables.Ui[ringtoneInstalled ?
			                  "SETTINGS_WALLPAPER_INSTALLED" :
			                  "SETTINGS_WALLPAPER_INSTALL"];
		
		RingtoneTitle.text = PrepatchStrings["RINGTONE_DIALOG_TITLE"];
	}
	
	private void OnInstallRingtone()
	{
		// No result is read from the install call; the row is refreshed and the dialog shown
		// straight away.
		PlatformUtils.InstallRingtone(true);
		UpdateRingtoneSection();
		
		DialogWindow.ShowModal(
			string.Empty,
			PrepatchStrings["RINGTONE_POPUP_INSTALLED_DEFAULT"],
			new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty));
	}
	
	private void OnPVEHintsActivate( bool isActive )
	{
		// Stores 1 for on and 0 for off, matching the indexes Awake uses.
		PlayerPrefs.SetInt(c_PVE_HINTS_SETTING, isActive ? (int)ToggleState.ON : (int)ToggleState.OFF);
	}
	
	private void OnPushNotificationsActivate(bool isActive)
	{
		PlayerPrefs.SetInt(c_PUSH_NOTIFICATIONS_SETTING, isActive ? (int)ToggleState.ON : (int)ToggleState.OFF);
		// PlayerPrefs.Save writes to disk at once rather than when the application quits.
		PlayerPrefs.Save();
	}
	
	#endregion

}
