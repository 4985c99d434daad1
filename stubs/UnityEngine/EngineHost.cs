// Stand-in for the Unity engine: the player loop. The engine itself is not here, so a host program plays its part:
// it registers what each scene holds, feeds input and calls EngineHost.Frame() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Every script in creation order; Update and friends run in this order.
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
		static int s_DeferDepth;

		struct PendingDestroy
		{
			public Object obj;
			public float time;
		}
		static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();

		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<string> s_SceneOrder = new List<string>();
		struct PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation op;
		}
		static readonly List<PendingLoad> s_Loads = new List<PendingLoad>();

		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastFrameClock;
		static bool s_RealClock = true;
		internal static float s_VirtualRealtime;

		// How deep blank placeholders are made for a placeholder's own null references.
		public static int PlaceholderDepth = 2;

		// Whether Debug.Log writes to standard error.
		public static bool LogToConsole = true;

		// ---- scenes -------------------------------------------------------------------------------------

		// The host says what a scene holds: build creates its objects with the ordinary API (new GameObject, AddComponent).
		public static void RegisterScene(string sceneName, Action build)
		{
			if (!s_Scenes.ContainsKey(sceneName)) s_SceneOrder.Add(sceneName);
			s_Scenes[sceneName] = build;
		}

		// Short form: each script type on its own root object named after the type.
		public static void RegisterScene(string sceneName, params Type[] components)
		{
			RegisterScene(sceneName, delegate
			{
				foreach (Type t in components) new GameObject(t.Name).AddComponent(t);
			});
		}

		internal static int SceneIndex(string sceneName) { return s_SceneOrder.IndexOf(sceneName); }

		internal static AsyncOperation QueueLoad(string sceneName, bool additive)
		{
			PendingLoad load = new PendingLoad();
			load.name = sceneName;
			load.additive = additive;
			load.op = new AsyncOperation();
			s_Loads.Add(load);
			return load.op;
		}

		// Loads the first scene now, as the player does at start-up (no OnLevelWasLoaded); scripts get Awake/OnEnable now
		// and Start on the next frame.
		public static void LoadSceneNow(string sceneName) { LoadScene(sceneName, false, false); }

		static void LoadScene(string sceneName, bool additive, bool notify)
		{
			Action build;
			if (!s_Scenes.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Level '" + sceneName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in GameObject.s_All.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null && !go.m_KeepOnLoad) DestroyNow(go);
				s_Destroy.RemoveAll(p => p.obj.m_Destroyed);
				Application.s_LoadedLevelName = sceneName;
				Time.s_LevelLoadTime = Time.s_Time;
			}
			int first = GameObject.s_All.Count;
			BeginDefer();
			try
			{
				build();
				List<GameObject> made = GameObject.s_All.GetRange(first, GameObject.s_All.Count - first);
				Placeholders.Fill(made);
			}
			finally
			{
				EndDefer();
			}
			if (!additive && notify)
			{
				int index = SceneIndex(sceneName);
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Destroyed && mb.m_Awoken) MessageCache.Send(mb, "OnLevelWasLoaded", index);
			}
		}

		// ---- the frame ----------------------------------------------------------------------------------

		// One frame on the real clock.
		public static void Frame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = (float)(now - s_LastFrameClock);
			s_LastFrameClock = now;
			s_RealClock = true;
			RunFrame(Math.Min(dt, Time.maximumDeltaTime));
		}

		// One frame that lasts deltaSeconds of real time (tests and replays use a fixed step).
		public static void Frame(float deltaSeconds)
		{
			s_RealClock = false;
			RunFrame(deltaSeconds);
		}

		internal static float Realtime
		{
			get { return s_RealClock ? (float)s_Clock.Elapsed.TotalSeconds : s_VirtualRealtime; }
		}

		static void RunFrame(float unscaledDelta)
		{
			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = unscaledDelta;
			s_VirtualRealtime += unscaledDelta;
			Time.s_DeltaTime = unscaledDelta * Time.s_TimeScale;
			Time.s_Time += Time.s_DeltaTime;
			Input.BeginFrame();

			RunStarts();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed) mb.RunInvokes();
			RunCoroutines(false);
			Animation.AdvanceAll(Time.s_DeltaTime);
			RunStarts();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			RunCoroutines(true);

			ProcessDestroys();
			while (s_Loads.Count > 0)
			{
				PendingLoad load = s_Loads[0];
				s_Loads.RemoveAt(0);
				LoadScene(load.name, load.additive, true);
				load.op.m_Progress = 1f;
				load.op.m_IsDone = true;
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					any = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			Coroutines.s_InEndOfFrame = endOfFrame;
			try
			{
				RunCoroutinePass(endOfFrame);
			}
			finally
			{
				Coroutines.s_InEndOfFrame = false;
			}
		}

		static void RunCoroutinePass(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || mb.m_Coroutines.Count == 0) continue;
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					if (!co.m_Done && Coroutines.Ready(co, endOfFrame)) Coroutines.Step(co);
			}
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = MessageCache.Find(mb.GetType(), name);
			return m == null ? null : MessageCache.Call(mb, m, null);
		}

		// Sent to every script, e.g. OnApplicationPause(true) or OnApplicationQuit by the host.
		public static void SendToAll(string methodName, object value)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken) MessageCache.Send(mb, methodName, value);
		}

		// ---- input and screen: what the host feeds before a frame ------------------------------------

		// The touches of the next frame (one frame each; send them again to hold a finger down).
		public static void SetTouches(params Touch[] touches) { Input.s_NextTouches = touches; }

		// The mouse at a screen point (origin bottom left), with the left button held or not.
		public static void SetMouse(Vector2 position, bool leftButton)
		{
			Input.s_MousePosition = position;
			Input.s_MouseWanted[0] = leftButton;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) Input.s_KeysWanted.Add(key);
			else Input.s_KeysWanted.Remove(key);
		}

		// A key that is down for exactly the next frame.
		public static void TapKey(KeyCode key) { Input.s_KeyTaps.Add(key); }

		public static void SetScreenSize(int width, int height) { Screen.SetResolution(width, height, true); }

		// Whether the game has called Application.Quit: the player program ends.
		public static bool QuitRequested { get { return Application.s_Quitting; } }

		// ---- lifecycle ----------------------------------------------------------------------------------

		internal static void BeginDefer() { s_DeferDepth++; }

		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0) return;
			while (s_PendingAwake.Count > 0)
			{
				MonoBehaviour mb = s_PendingAwake[0];
				s_PendingAwake.RemoveAt(0);
				if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) continue;
				Wake(mb);
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_Behaviours.Add(mb);
			if (s_DeferDepth > 0) s_PendingAwake.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				object r = Call(mb, "Awake");
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
			if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || !mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb);
			else Sleep(mb);
		}

		internal static void ActiveChanged(GameObject root, bool nowActive)
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			CollectScripts(root, scripts, true);
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.m_Destroyed) continue;
				if (nowActive)
				{
					if (s_DeferDepth > 0 && s_PendingAwake.Contains(mb)) continue;
					if (mb.gameObject.activeInHierarchy) Wake(mb);
				}
				else
				{
					Sleep(mb);
					// Deactivating the object stops its coroutines, as in the engine.
					mb.StopAllCoroutines();
				}
			}
		}

		// The scripts of go and of the children whose own active flag is set (those change with go).
		static void CollectScripts(GameObject go, List<MonoBehaviour> into, bool isRoot)
		{
			if (!isRoot && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour) into.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				CollectScripts(child.gameObject, into, false);
		}

		static void CollectAll(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray()) CollectAll(child.gameObject, into);
		}

		// ---- destruction --------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.m_DestroyPending && t <= 0f)
			{
				for (int i = 0; i < s_Destroy.Count; i++)
					if (ReferenceEquals(s_Destroy[i].obj, obj)) { PendingDestroy p = s_Destroy[i]; p.time = 0f; s_Destroy[i] = p; }
				return;
			}
			obj.m_DestroyPending = true;
			PendingDestroy pd = new PendingDestroy();
			pd.obj = obj;
			pd.time = t <= 0f ? 0f : Time.s_Time + t;
			s_Destroy.Add(pd);
		}

		static void ProcessDestroys()
		{
			float now = Time.s_Time;
			List<PendingDestroy> due = s_Destroy.FindAll(p => p.time <= now);
			s_Destroy.RemoveAll(p => p.time <= now);
			foreach (PendingDestroy p in due)
				if (!p.obj.m_Destroyed) DestroyNow(p.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				CollectAll(go, all);
				if (go.activeInHierarchy)
					foreach (GameObject g in all)
						foreach (Component c in g.m_Components.ToArray())
							if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour) Finish((MonoBehaviour)c);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components.ToArray()) c.m_Destroyed = true;
					g.OnEngineDestroy();
				}
				return;
			}
			MonoBehaviour mb = obj as MonoBehaviour;
			if (mb != null)
			{
				Sleep(mb);
				Finish(mb);
			}
			obj.OnEngineDestroy();
		}

		static void Finish(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			mb.StopAllCoroutines();
			mb.m_Invokes.Clear();
			if (mb.m_Awoken) Call(mb, "OnDestroy");
			mb.m_Destroyed = true;
			s_Behaviours.Remove(mb);
		}

		// Drops every object, script, scene and prefab registration, loaded asset and pending job, and the input
		// (tests start from nothing; PlayerPrefs are read again from persistentDataPath).
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
			GameObject.s_All.Clear();
			s_Behaviours.Clear();
			s_PendingAwake.Clear();
			s_Destroy.Clear();
			s_Loads.Clear();
			s_Scenes.Clear();
			s_SceneOrder.Clear();
			s_DeferDepth = 0;
			Time.ResetClock();
			Resources.Clear();
			PlayerPrefs.Reload();
			Input.s_NextTouches = null;
			Input.s_KeysWanted.Clear();
			for (int i = 0; i < 3; i++) Input.s_MouseWanted[i] = false;
			Input.BeginFrame();
			Application.s_LoadedLevelName = "";
			Application.s_Quitting = false;
		}
	}
}
