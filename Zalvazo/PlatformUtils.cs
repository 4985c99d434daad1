/*
 * Android device helpers: quitting, the telephony check, and installing the game's ringtone and
 * live wallpaper from the Ringtone and Wallpaper bundles. The device work is done by the game's Java
 * plugin through JNI; the bundle data is written to the app's files first so the plugin can hand it
 * to the system. A wallpaper install answers later with UnitySendMessage(objectName, methodName,
 * "success" or an error text).
 */
using System.IO;
using UnityEngine;

public static class PlatformUtils
{
    private const string c_PLUGIN_CLASS = "com.zalvazo.android.PlatformUtils";
    private const string c_RINGTONE_FILE = "dungeon_ringtone.mp3";
    private const string c_RINGTONE_TITLE = "Dungeon Rap";
    private const string c_WALLPAPER_FILE = "live_wallpaper.apk";

    public static void Quit()
    {
        Application.Quit();
    }

    public static bool HasTelephonyFeature()
    {
        using (AndroidJavaObject activity = GetActivity())
        using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
        {
            return packageManager != null && packageManager.Call<bool>("hasSystemFeature", "android.hardware.telephony");
        }
    }

    public static bool IsRingtoneInstalled()
    {
        return CallPlugin<bool>("isRingtoneInstalled", c_RINGTONE_TITLE);
    }

    /// <summary>
    /// Adds the ringtone to the device's ringtones, and makes it the default ringtone when asked.
    /// False when the ringtone data is missing or the device refused.
    /// </summary>
    public static bool InstallRingtone(bool setAsDefault)
    {
        string path = WriteFile(c_RINGTONE_FILE, BundleManager.LoadRingtoneData());
        if (path == null)
        {
            return false;
        }
        return CallPlugin<bool>("installRingtone", path, c_RINGTONE_TITLE, setAsDefault);
    }

    public static void PlayRingtone()
    {
        string path = WriteFile(c_RINGTONE_FILE, BundleManager.LoadRingtoneData());
        if (path != null)
        {
            CallPlugin<bool>("playSound", path);
        }
    }

    public static bool IsWallpaperInstalled()
    {
        return CallPlugin<bool>("isWallpaperInstalled");
    }

    /// <summary>
    /// Starts the live wallpaper install; the result is sent to methodName on the object named
    /// objectName. Missing wallpaper data answers at once with an error text.
    /// </summary>
    public static void InstallWallpaper(string objectName, string methodName)
    {
        string path = WriteFile(c_WALLPAPER_FILE, BundleManager.LoadWallpaperData());
        if (path == null)
        {
            GameObject target = GameObject.Find(objectName);
            if (target != null)
            {
                target.SendMessage(methodName, "no_data");
            }
            return;
        }
        CallPlugin<bool>("installWallpaper", path, objectName, methodName);
    }

    private static AndroidJavaObject GetActivity()
    {
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return player.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private static T CallPlugin<T>(string method, params object[] args)
    {
        using (AndroidJavaObject activity = GetActivity())
        using (AndroidJavaClass plugin = new AndroidJavaClass(c_PLUGIN_CLASS))
        {
            object[] allArgs = new object[args.Length + 1];
            allArgs[0] = activity;
            args.CopyTo(allArgs, 1);
            return plugin.CallStatic<T>(method, allArgs);
        }
    }

    private static string WriteFile(string fileName, byte[] data)
    {
        if (data == null)
        {
            return null;
        }
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(path, data);
        return path;
    }
}
