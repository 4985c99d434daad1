// Stand-in for the Unity engine: Instantiate's deep copy and the blank placeholders that take the place of
// scene and prefab content that is not written (serialized references still null when a scene or prefab is made).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		// Fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		public static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (s_Fields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			s_Fields[type] = list;
			return list;
		}

		// The game's own [Serializable] classes (the engine does not serialize the class library's collections).
		public static bool IsSerializableClass(Type t)
		{
			return t.IsClass && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !t.IsAbstract && !t.IsGenericTypeDefinition && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t)
				&& t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		public static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
	}

	internal static class Cloner
	{
		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			EngineHost.BeginDefer();
			GameObject clone;
			try
			{
				clone = CopyTree(srcGo, null, map);
				clone.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (position.HasValue) clone.transform.position = position.Value;
				if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			}
			finally
			{
				EngineHost.EndDefer();
			}
			return original is GameObject ? clone : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform st = src.transform;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : (Component)c.CloneAsset();
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				go.AttachComponent(copy);
				map[c] = copy;
				EngineHost.OnComponentAdded(copy);
			}
			foreach (Transform child in st.m_Children.ToArray())
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized.Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string || depth > 8) return value;
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
				return copy;
			}
			if (Serialized.IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth + 1));
				return list;
			}
			if (Serialized.IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t);
				foreach (FieldInfo f in Serialized.Fields(t))
					f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
				return copy;
			}
			// A serialized field whose type is neither copied above nor a Unity object ends up
			// holding the same object in the clone as in the original. Unity does not serialize
			// such a type, so its Instantiate leaves the clone's field as the clone's own
			// construction set it.
			return value;
		}
	}

	internal static class Placeholders
	{
		// Fills the null serialized references of the scripts on these objects (and, to PlaceholderDepth, of the placeholders).
		// A reference to a script type that the objects themselves hold exactly once points at that one.
		public static void Fill(List<GameObject> objects)
		{
			List<Component> real = new List<Component>();
			List<GameObject> queue = new List<GameObject>(objects);
			for (int i = 0; i < queue.Count; i++)
				foreach (Transform child in queue[i].transform.m_Children)
					if (!queue.Contains(child.gameObject)) queue.Add(child.gameObject);
			foreach (GameObject go in queue) real.AddRange(go.m_Components);
			Dictionary<GameObject, int> depth = new Dictionary<GameObject, int>();
			for (int i = 0; i < queue.Count; i++)
			{
				GameObject go = queue[i];
				int d;
				depth.TryGetValue(go, out d);
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour)) continue;
					foreach (GameObject made in FillFields(c, d < EngineHost.PlaceholderDepth, real))
					{
						depth[made] = d + 1;
						queue.Add(made);
					}
				}
			}
		}

		static Component Single(Type t, Component owner, List<Component> real)
		{
			Component found = null;
			foreach (Component c in real)
			{
				if (c == owner || !t.IsInstanceOfType(c)) continue;
				if (found != null) return null;
				found = c;
			}
			return found;
		}

		// The fields of the game's [Serializable] classes held by a script are filled as the script's own
		// (their objects under the script's object), to the engine's nesting limit.
		static List<GameObject> FillFields(Component owner, bool makeObjects, List<Component> real, object target = null, int nesting = 0)
		{
			List<GameObject> made = new List<GameObject>();
			object holder = target ?? owner;
			foreach (FieldInfo f in Serialized.Fields(holder.GetType()))
			{
				object value = f.GetValue(holder);
				Type t = f.FieldType;
				if (value != null) continue;
				if (t == typeof(string)) { f.SetValue(holder, ""); continue; }
				if (t.IsArray) { f.SetValue(holder, Array.CreateInstance(t.GetElementType(), 0)); continue; }
				if (Serialized.IsList(t)) { f.SetValue(holder, Activator.CreateInstance(t)); continue; }
				if (Serialized.IsSerializableClass(t))
				{
					value = Activator.CreateInstance(t);
					f.SetValue(holder, value);
					if (nesting < 7) made.AddRange(FillFields(owner, makeObjects, real, value, nesting + 1));
					continue;
				}
				if (typeof(MonoBehaviour).IsAssignableFrom(t) && target == null)
				{
					Component existing = Single(t, owner, real);
					if (existing != null) { f.SetValue(holder, existing); continue; }
				}
				if (!makeObjects) continue;
				if (t == typeof(GameObject))
				{
					GameObject go = Blank(f.Name, owner);
					f.SetValue(holder, go);
					made.Add(go);
				}
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
				{
					GameObject go = Blank(f.Name, owner);
					f.SetValue(holder, t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t));
					made.Add(go);
				}
				else if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					Object asset = (Object)Activator.CreateInstance(t);
					asset.name = f.Name;
					f.SetValue(holder, asset);
				}
			}
			return made;
		}

		// A blank object under the owner, named after the field.
		static GameObject Blank(string name, Component owner)
		{
			GameObject go = new GameObject(name);
			go.transform.m_Parent = owner.transform;
			owner.transform.m_Children.Add(go.transform);
			go.layer = owner.gameObject.layer;
			return go;
		}

		// A blank prefab for a path that has no asset (Resources.Load, bundles).
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			GameObject.s_All.Remove(go);
			go.m_IsPrefab = true;
			return go;
		}
	}
}
