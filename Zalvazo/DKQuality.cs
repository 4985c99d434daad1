/*
 * Chooses device-dependent quality settings and switches creatures to icon display when the frame
 * rate stays low. InitSettings reads the processor count, GPU name and memory size once to pick a
 * preset, fills the static effect, lighting and audio-spec fields, and sets keyboard input options
 * through Android calls on the current activity. UpdateQualitySettingsFramerateChange counts
 * consecutive low or high frame-rate readings on each call and flips UseCreatureIcon with
 * hysteresis, notifying ShowIconChanged listeners. It does nothing until ResumeQualityUpdate has
 * been called, since the update flag starts false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class DKQuality
{
	public static bool s_createWallLights = true;
	public static bool s_doLighting = true;
	public static bool s_disableAudio = false;
	public static float s_buildingLODHeight = 100.0f;
	public static float s_creatureNoIconMaxHeight = 12.0f;

	public static string s_audioSpecEvent;

	public static DKQuality.QualityPreset s_presetUsed;

	public static bool s_useHalfSizedTextures = false;
	public static bool s_lowMemoryMeshes = false;

	/// <summary>
	/// Starts false, so frame-rate switching stays off until ResumeQualityUpdate runs.
	/// </summary>
	private static bool s_doQualityUpdate;
	private static int s_consecutiveFramesBelowMin = 0;
	private static int s_consecutiveFramesAboveMax = 0;
	
	private static bool s_useCreatureIcon = false;

	/// <summary>
	/// The thresholds form a band: icons turn on below 20 fps and turn off only at 28 fps or more,
	/// so rates in between keep the current mode.
	/// </summary>
	public static float s_minFpsForNoCreatureIcon = 20.0f;
	public static int s_numFramesNeededBelowMinForSwap = 4;
	
	public static float s_maxFpsForCreatureIcon = 28.0f;
	public static int s_numFramesNeededAboveMaxForSwap = 20;

	public static int s_maxNumEffects = 50;

	public enum QualityPreset
	{
		VeryLow,
		Low,
		Mid,
		Default
	}
	
	public delegate void ShowIconChangedHandler(bool show);
	public static event ShowIconChangedHandler ShowIconChanged;

	/// <summary>
	/// LOD counts as active only when the height is below 50, so the default of 100 leaves it off.
	/// </summary>
	public static bool BuildingLODSystemActive { get { return s_buildingLODHeight < 50.0f; } }

    public static bool UseCreatureIcon
    {
        get { return s_useCreatureIcon; }
        private set
        {
            // Listeners fire only on a real change, so assigning the same value again raises no
            // event.
            if (s_useCreatureIcon != value)
            {
                s_useCreatureIcon = value;
                if (ShowIconChanged != null)
                {
                    ShowIconChanged(value);
                }
            } 
        }
    }

	public static void ResetCreatureIconState()
	{
        UseCreatureIcon = false;
		s_consecutiveFramesBelowMin = 0;
	}

	public static void PauseQualityUpdate()
	{
		s_doQualityUpdate = false;
	}
	
	public static void ResumeQualityUpdate()
	{
		s_doQualityUpdate = true;
	}

	public static void UpdateQualitySettings()
	{
		if(s_doQualityUpdate == false)
		{
			return;
		}
	}

	
	public static void UpdateQualitySettingsFramerateChange()
	{
		if(s_doQualityUpdate == false)
		{
			return;
		}

		if(UseCreatureIcon == true)
		{
			// Each reading at or above the maximum extends the streak and any lower one resets it,
			// so 20 consecutive readings at 28 fps or more are needed to turn icons off.
			if(TurnController.CurrentFps() >= s_maxFpsForCreatureIcon)
			{
				s_consecutiveFramesAboveMax++;
			}
			else
			{
				s_consecutiveFramesAboveMax = 0;
			}
			
			if(s_consecutiveFramesAboveMax >= s_numFramesNeededAboveMaxForSwap)
			{
                UseCreatureIcon = false;
				s_consecutiveFramesAboveMax = 0;
			}
		}
		else
		{
			// Mirror path: 4 consecutive readings below 20 fps turn icons on, and one reading at
			// 20 or more resets the count.
			if(TurnController.CurrentFps() < s_minFpsForNoCreatureIcon)
			{
				s_consecutiveFramesBelowMin++;
			}
			else
			{
				s_consecutiveFramesBelowMin = 0;
			}
			
			if(s_consecutiveFramesBelowMin >= s_numFramesNeededBelowMinForSwap)
			{
                UseCreatureIcon = true;
				s_consecutiveFramesBelowMin = 0;
			}
		}
	}

    public static bool IsLowMemory()
    {
        // A negative reported size counts as not low memory; otherwise 768 MB or less counts as
        // low.
        if (SystemInfo.systemMemorySize < 0)
        {
            return false;
        }
        return SystemInfo.systemMemorySize <= 768;
    }

	public static void InitSettings()
	{
		//Initialize default quality
		DKQuality.QualityPreset Quality = DKQuality.QualityPreset.Default;

        // CPU and GPU checks come first, so a low-end device gets VeryLow even with little memory;
        // Low is reached only through the memory check.
        if (SystemInfo.processorCount < 2 || IsGPULowEnd())
        {
            Quality = DKQuality.QualityPreset.VeryLow;
        }
        else if (IsLowMemory())
        {
            Quality = DKQuality.QualityPreset.Low;
        }

        if (SystemInfo.graphicsDeviceName.ToLowerInvariant().Contains("gc1000"))
        {
            Shader.EnableKeyword("GC1000_SPECIFIC_ON");
        }

        //Set Quality settings based on selected preset
        s_presetUsed = Quality;
        // Default has no case, so it keeps the field initializers and s_audioSpecEvent keeps its
        // prior value unless the low-memory override below sets it.
        switch (Quality)
        {
            case DKQuality.QualityPreset.VeryLow:
                s_disableAudio = false;
                s_createWallLights = false;
                s_doLighting = false;
                s_maxNumEffects = 5;
                s_audioSpecEvent = "SET_GS_PLATFORM_SPEC_00";
                break;
            case DKQuality.QualityPreset.Low:
                s_disableAudio = false;
                s_createWallLights = false;
                s_doLighting = false;
                s_maxNumEffects = 10;
                s_audioSpecEvent = "SET_GS_PLATFORM_SPEC_01";
                break;
            case DKQuality.QualityPreset.Mid:
                s_disableAudio = false;
                s_createWallLights = false;
				s_doLighting = false;
				s_maxNumEffects = 20;
				s_audioSpecEvent = "SET_GS_PLATFORM_SPEC_02";
                break;
        }

        bool lowMemory = IsLowMemory();

        // Low memory forces the lowest audio spec and half-size textures whatever the preset, so a
        // VeryLow device with ample memory keeps full textures.
        if (lowMemory)
        {
            s_audioSpecEvent = "SET_GS_PLATFORM_SPEC_00";
        }

        s_useHalfSizedTextures = lowMemory;
        s_lowMemoryMeshes = lowMemory;

        InitKeyboardSettings();
    }

    private static bool IsGPULowEnd()
    {
        string gpuName = SystemInfo.graphicsDeviceName.ToLowerInvariant();
        if (gpuName.Contains("adreno"))
        {
            // Tests substrings of the lowercased GPU name, so any name containing the vendor text
            // and either number counts as low end.
            if (gpuName.Contains("200") || gpuName.Contains("205"))
            {
                return true;
            }
        }
        return false;
    }

    private static void InitKeyboardSettings()
    {
        // The default settings for the keyboard driver don't give good results in edit box.
        // This one is only setting the keyboard driver so there is no regression just for specific devices.
        if (BuggyThirdPartyInputMethod())
        {
            UIInput.EnableKeyboardTextFieldGlobal(true);
        }
        if (BuggySystemInputMethod())
        {
            UIInput.EnableKeyboardTextFieldGlobal(true);
        }
        // Any one of the three checks enabling the global text field is enough; none of them turns
        // it off.
        if (SocialController.isDeviceAmazon() && IsJapanInputEnabled())
        {
            UIInput.EnableKeyboardTextFieldGlobal(true);
        }
    }

    private static bool BuggySystemInputMethod()
    {
        HashSet<string> KnownDevicesWithIssuesCopyPaste = new HashSet<string>() { "samsung Galaxy Nexus", 
            "asus ASUS Transformer Pad TF700T", "asus Transformer Prime TF201",
            "asus Nexus 7"};

        // A listed device model below version 19, or any device at version 21 or higher, counts;
        // versions 19 and 20 never count.
        return (KnownDevicesWithIssuesCopyPaste.Contains(SystemInfo.deviceModel) && GetOSVersion() < 19) ||
               GetOSVersion() >= 21;
    }

    private static bool BuggyThirdPartyInputMethod()
    {
        string defaultInputMethod = getDefaultInputMethodPackageName();

        // The package name is lowercased before the substring test, so letter case in the name
        // does not matter.
        if (defaultInputMethod.ToLower().Contains("swiftkey"))
        {
            return true;
        }
        return false;
    }

    private static string getDefaultInputMethodPackageName()
    {
        // The activity wrapper is disposed after the call; each helper fetches a fresh one through
        // GetActivity.
        using (AndroidJavaObject javaObject = GetActivity())
        {
            return javaObject.Call<string>("getDefaultInputMethodPackageName");
        }
    }

    private static AndroidJavaObject GetActivity()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // The class wrapper is disposed on return, while the returned activity object belongs
            // to the caller, which disposes it with using.
            return cls.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private static bool IsJapanInputEnabled()
    {
        using (AndroidJavaObject context = GetActivity())
        {
            return context.Call<bool>("isJapanInputEnabled");
        }
    }

    public static int GetOSVersion()
    {
        using (AndroidJavaObject context = GetActivity())
        {
            return context.Call<int>("getAndroidOSVersion");
        }
    }
}
