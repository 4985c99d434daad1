// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// key -> "i:" or "s:" followed by the value
		static Dictionary<string, string> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					string path = FilePath;
					if (File.Exists(path))
						s_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? s_Values;
				}
				return s_Values;
			}
		}

		// Drops what is held so the next read comes from the file (persistentDataPath moved).
		internal static void Reload() { s_Values = null; }

		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int result;
			if (Values.TryGetValue(key, out v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			if (Values.TryGetValue(key, out v) && v.StartsWith("s:")) return v.Substring(2);
			return defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Only this call writes the file; Unity also saves PlayerPrefs on its own when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
