/*
 * Mirrors AudioController's settings in the sound panel. Awake checks a checkbox and sets a slider
 * for each current value, and the handlers write the player's changes back and log each one
 * through TelemetryManager. Each array is indexed by the ordinal of the matching AudioController
 * enum, so its order in the scene must follow that enum.
 */
using UnityEngine;
using System;

public class SoundSettingsWindow : MonoBehaviour
{
	#region Members
	/// <summary>
	/// Volume sliders
	/// </summary>
	public UISlider[] VolumeSliders;

	/// <summary>
	/// Audio optimize option buttons
	/// </summary>
	public UICheckbox[] OptimizeOptionButtons;
	
	public UICheckbox[] SubtitlesButtons;
	/// <summary>
	/// Audio notifications option buttons
	/// </summary>
	public UICheckbox[] NotifyOptionButtons;
	
	#endregion
	
	private void Awake()
	{
		AudioController.OptimizeOption audioOption = AudioController.SoundOptimizeOption;
		// A value past the end of the array leaves every checkbox unchecked instead of indexing
		// out of range.
		if ((int)audioOption < OptimizeOptionButtons.Length)
		{
			OptimizeOptionButtons[(int)audioOption].isChecked = true;
		}
		
		AudioController.NotificationOption notificationOption = AudioController.AudioNotifyOption;
		if ((int)notificationOption < NotifyOptionButtons.Length)
		{
			NotifyOptionButtons[(int)notificationOption].isChecked = true;
		}
		
		// The slider index equals the SoundType value; the loop stops at the first type that has
		// no slider.
		foreach (AudioController.SoundType val in Enum.GetValues(typeof(AudioController.SoundType)))
		{
			int index = (int)val;
			if (index >= VolumeSliders.Length)
			{
				break;
			}
			VolumeSliders[index].sliderValue = AudioController.GetVolume(val);
		}

		// Index 1 is the on checkbox and index 0 the off checkbox.
		int subtitleButtonsIndex = (AudioController.Subtitles) ? 1 : 0;
		SubtitlesButtons[subtitleButtonsIndex].isChecked = true;
	}
	
	#region Button Events
	
	private void OnMasterSliderChange(float value)
	{
		TelemetryManager.LogSettingChanged("MasterVolume", value.ToString());
		AudioController.SetVolume(AudioController.SoundType.MASTER, value, AudioController.VolumeSetter.USER);
	}

	private void OnUISliderChange(float value)
	{
		TelemetryManager.LogSettingChanged("UIVolume", value.ToString());
		AudioController.SetVolume(AudioController.SoundType.UI, value, AudioController.VolumeSetter.USER);
	}

	private void OnMusicSliderChange(float value)
	{
		TelemetryManager.LogSettingChanged("MusicVolume", value.ToString());
		AudioController.SetVolume(AudioController.SoundType.MUSIC, value, AudioController.VolumeSetter.USER);
	}

	private void OnVoiceSliderChange(float value)
	{
		// In French, raising voice volume from zero turns subtitles on and sets both checkboxes by
		// hand. The check runs before SetVolume, so GetVolume still returns the old value: 0 to
		// 0.4 enables subtitles, but 0.4 to 0.6 does not.
		if (StringTables.PlatformLanguageCodeISO639_1 == "fr" &&
		    value != 0.0f &&
		    AudioController.GetVolume(AudioController.SoundType.VOICE) == 0.0f)
		{
			AudioController.Subtitles = true;
			SubtitlesButtons[0].isChecked = false;
			SubtitlesButtons[1].isChecked = true;
		}
		
		TelemetryManager.LogSettingChanged("VoiceVolume", value.ToString());
		AudioController.SetVolume(AudioController.SoundType.VOICE, value, AudioController.VolumeSetter.USER);
	}

	private void OnSFXSliderChange(float value)
	{
		TelemetryManager.LogSettingChanged("SFXVolume", value.ToString());
		AudioController.SetVolume(AudioController.SoundType.SFX, value, AudioController.VolumeSetter.USER);
	}

	private void OnSFXNotifyActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("SFXNotify", isActive.ToString());
		// Only a true value changes the option; a false call is logged and otherwise ignored.
		if (isActive)
		{     
			SetNotifyType(AudioController.NotificationOption.SFX);
		}
	}
	
	private void OnVoiceNotifyActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("VoiceNofify", isActive.ToString());
		if (isActive)
		{ 
			SetNotifyType(AudioController.NotificationOption.VOICE);
		}
	}
	
	private void OnSilentNotifyActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("SilentNotify", isActive.ToString());
		if (isActive)
		{  
			SetNotifyType(AudioController.NotificationOption.SILENT);
		}
	}

	private void OnEarbudsActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("EarbudsActivate", isActive.ToString());
		if (isActive)
		{
			SetOptimization(AudioController.OptimizeOption.EARBUDS);
			// After the choice is stored, the matching audio event is posted with a 0 argument.
			AudioController.PostEvent(AudioController.Options.UseEarbuds, 0.0f);
		}
	}
	
	private void OnHeadphonesActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("HeadphonesActive", isActive.ToString());
		if (isActive)
		{
			SetOptimization(AudioController.OptimizeOption.HEADPHONES);
			AudioController.PostEvent(AudioController.Options.UseHeadphones, 0.0f);
		}
	}

	private void OnSpeakersActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("SpeakersActive", isActive.ToString());
		if (isActive)
		{
			SetOptimization(AudioController.OptimizeOption.SPEAKERS);
			AudioController.PostEvent(AudioController.Options.UseSpeakers, 0.0f);
		}
	}

	private void OnSubtitlesActivate(bool isActive)
	{
		TelemetryManager.LogSettingChanged("SubtitlesActivate", isActive.ToString());
		AudioController.Subtitles = isActive;
	}
	
	#endregion
	
	#region Public
	public static void SetNotifyType(AudioController.NotificationOption option)
	{
		TelemetryManager.LogSettingChanged("SoundOptimization", option.ToString());
		AudioController.AudioNotifyOption = option;
	}

	private void SetOptimization(AudioController.OptimizeOption option)
	{
		TelemetryManager.LogSettingChanged("SoundOptimization", option.ToString());
		AudioController.SoundOptimizeOption = option;
	}
	#endregion
}
