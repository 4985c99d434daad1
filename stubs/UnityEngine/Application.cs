// Stand-in for the Unity engine: Time, Application (scene loading, paths, log callback), Debug, SystemInfo, Screen, Handheld.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_TimeScale = 1f;
		internal static float s_LevelLoadTime;
		internal static int s_FrameCount;

		// Game time: the sum of scaled frame times.
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static float realtimeSinceStartup { get { return EngineHost.Realtime; } }
		public static int frameCount { get { return s_FrameCount; } }

		// A frame on the real clock counts for at most this long (a stall does not make the game jump).
		public static float maximumDeltaTime = 1f / 3f;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = Math.Max(0f, value); }
		}

		internal static void ResetClock()
		{
			s_Time = s_DeltaTime = s_UnscaledDeltaTime = s_LevelLoadTime = 0f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		Unknown = 42
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string s_LoadedLevelName = "";
		static LogCallback s_LogCallback;
		static string s_PersistentDataPath;

		public static void LoadLevel(string name) { EngineHost.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineHost.QueueLoad(levelName, false); }
		public static void LoadLevelAdditive(string levelName) { EngineHost.QueueLoad(levelName, true); }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		// The client is an Android build.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		// Settable so a host or a test can point it at a language; English by default.
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		// The host can report the network as down.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The last URL the game asked to open (no browser here).
		public static string lastOpenedURL;

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}

		// The player ends after this frame (the host's loop asks EngineHost.QuitRequested); the scripts hear it once.
		internal static bool s_Quitting;

		public static void Quit()
		{
			if (s_Quitting) return;
			s_Quitting = true;
			EngineHost.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = s_LogCallback;
			if (cb != null) cb(condition, stackTrace, type);
		}

		// Where PlayerPrefs and the game's files live: UNITY_PERSISTENT_DATA_PATH, or a folder under the user's local data.
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(path))
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Zalvazo");
					Directory.CreateDirectory(path);
					s_PersistentDataPath = path;
				}
				return s_PersistentDataPath;
			}
			set
			{
				Directory.CreateDirectory(value);
				s_PersistentDataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The StreamingAssets folder: UNITY_STREAMING_ASSETS_PATH, or Zalvazo/StreamingAssets of the repository.
		public static string streamingAssetsPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH");
				return string.IsNullOrEmpty(path) ? RepoFolder("StreamingAssets") : path;
			}
		}

		// Zalvazo/<name> found by walking up from the working folder and from the program's folder.
		internal static string RepoFolder(string name)
		{
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "Zalvazo", name);
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "Zalvazo", name);
		}
	}

	public sealed class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { WriteException(exception); }
		public static void LogException(Exception exception, Object context) { WriteException(exception); }

		// Pauses the editor; nothing to pause here.
		public static void Break() { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (EngineHost.LogToConsole) Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.CallLogCallback(text, Environment.StackTrace, type);
		}

		static void WriteException(Exception e)
		{
			if (EngineHost.LogToConsole) Console.Error.WriteLine("Exception: " + e);
			Application.CallLogCallback(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string graphicsDeviceName { get { return "Stand-in renderer"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public sealed class Screen
	{
		// The host sets the screen size (EngineHost has no window; these are the numbers the UI lays out for).
		internal static int s_Width = 1280;
		internal static int s_Height = 800;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}

	public sealed class Handheld
	{
		// How often the game asked the device to vibrate.
		public static int vibrateCount;

		public static void Vibrate() { vibrateCount++; }

		public static void ClearShaderCache() { }
	}
}
