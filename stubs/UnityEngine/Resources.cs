// Stand-in for the Unity engine: Resources, TextAsset and AssetBundle read from folders on disk;
// whatever is not there (prefabs, art) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

		public string text { get { return DecodeText(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }

		// UTF-8, skipping a byte order mark as the engine does.
		static string DecodeText(byte[] data)
		{
			int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, start, data.Length - start);
		}

		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action<GameObject>> s_Prefabs = new Dictionary<string, Action<GameObject>>();
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// The Resources folder: UNITY_RESOURCES_PATH, or Zalvazo/Resources of the repository.
		public static string folder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				return string.IsNullOrEmpty(path) ? Application.RepoFolder("Resources") : path;
			}
		}

		// The host says what a prefab holds (by Resources path or bundle asset name): build fills the blank root it is given.
		public static void RegisterPrefab(string path, Action<GameObject> build) { s_Prefabs[path] = build; }

		public static void RegisterPrefab(string path, params Type[] components)
		{
			RegisterPrefab(path, delegate (GameObject root) { foreach (Type t in components) root.AddComponent(t); });
		}

		// The host names an asset that is not a prefab (art of another kind, as an animation clip): Load answers it by its path.
		public static void RegisterAsset(string path, Object asset) { s_Assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			Object found;
			if (s_Loaded.TryGetValue(key, out found) && found != null) return found;
			if (s_Assets.TryGetValue(path, out found) && systemTypeInstance.IsInstanceOfType(found)) return found;
			found = LoadFrom(folder, path, systemTypeInstance);
			s_Loaded[key] = found;
			return found;
		}

		// A file named path.* under root becomes a text asset; otherwise a blank placeholder of the asked type.
		internal static Object LoadFrom(string root, string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(root, path);
				if (file != null)
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileNameWithoutExtension(file);
					return asset;
				}
				if (type == typeof(TextAsset)) return null;
			}
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				Action<GameObject> build;
				s_Prefabs.TryGetValue(path, out build);
				return Prefab(name, build);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null || typeof(Component).IsAssignableFrom(type)) return null;
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = name;
			return blank;
		}

		static GameObject Prefab(string name, Action<GameObject> build)
		{
			GameObject root = Placeholders.Prefab(name);
			if (build == null) return root;
			EngineHost.BeginDefer();
			try
			{
				build(root);
				Placeholders.Fill(new List<GameObject> { root });
			}
			finally
			{
				EngineHost.EndDefer();
			}
			return root;
		}

		static string FindFile(string root, string path)
		{
			if (root == null) return null;
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == stem || Path.GetFileName(f) == stem) return f;
			return null;
		}

		internal static void Clear()
		{
			s_Loaded.Clear();
			s_Prefabs.Clear();
			s_Assets.Clear();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_IsDone = true;
			op.m_Progress = 1f;
			return op;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Loaded))
				if (ReferenceEquals(pair.Value, assetToUnload)) s_Loaded.Remove(pair.Key);
		}
	}

	// A bundle is a folder on disk (its files are the assets); a missing one answers with blank placeholders.
	public sealed class AssetBundle : Object
	{
		string m_Folder;

		public static AssetBundle CreateFromFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			AssetBundle bundle = new AssetBundle();
			bundle.m_Folder = Directory.Exists(path) ? path : null;
			bundle.name = Path.GetFileName(path);
			return bundle;
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }

		public Object Load(string name, Type type)
		{
			Object asset = Resources.LoadFrom(m_Folder, name, type);
			if (asset == null && type == typeof(TextAsset)) return null;
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
