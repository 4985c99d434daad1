// The host: the user's input and screen. Typed commands, one a line (screen points in pixels, origin bottom left):
//   click <object name or path>    press and release on that active object (a path is "Root/Child/...", or its end)
//   tap <x> <y>                    a touch down and up at a screen point
//   drag <x1> <y1> <x2> <y2> [s]   a touch down at the first point (held still s seconds first), moved to the second, and up
//   pinch <x> <y> <d1> <d2>        two touches about a screen point, d1 pixels apart, moved to d2 apart, and up
//   type <text>                    text for the selected input ("\n" submits)
//   back                           the device's back key (Escape) for one frame
//   pause, resume                  the app goes to the background and comes back (OnApplicationPause, OnApplicationFocus)
//   link <url>                     a deep link opens the app, as the device hands it on
//   screen                         what the screen shows: the scene, the game's states, active panels and windows and their labels
//   wait <seconds>                 lets the frames run before the next command
//   quit
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	public class Commands
	{
		readonly ConcurrentQueue<string> m_queue = new ConcurrentQueue<string>();
		double m_waitUntil;

		bool m_quit;
		// A typed quit, or the game's own Application.Quit (the player program ends then too).
		public bool QuitRequested { get { return m_quit || EngineHost.QuitRequested; } }

		public void Enqueue(string line) { m_queue.Enqueue(line); }

		// Standard input is read on its own thread; its end counts as quit.
		public void ReadStandardInput()
		{
			Thread reader = new Thread(delegate ()
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) m_queue.Enqueue(line);
				m_queue.Enqueue("quit");
			});
			reader.IsBackground = true;
			reader.Start();
		}

		// Runs the queued commands up to the next wait that has not yet elapsed.
		public void RunDue(double now)
		{
			string line;
			while (now >= m_waitUntil && !QuitRequested && m_queue.TryDequeue(out line))
			{
				try
				{
					Run(line.Trim(), now);
				}
				catch (Exception e)
				{
					Console.WriteLine("host: " + line.Trim() + ": " + e.Message);
				}
			}
		}

		// One command now (a wait only delays the queued commands that follow it).
		public void Run(string line, double now)
		{
			if (line.Length == 0 || line.StartsWith("#")) return;
			int space = line.IndexOf(' ');
			string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			string[] n = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (verb)
			{
			case "click":
				GameObject go = FindObject(rest);
				if (go == null)
				{
					Console.WriteLine("host: no active object " + rest);
					return;
				}
				NetworkActivity();
				UICamera.Click(go);
				Console.WriteLine("host: clicked " + PathOf(go));
				break;
			case "tap":
				NetworkActivity();
				UICamera.Tap(new Vector2(Number(n[0]), Number(n[1])));
				break;
			case "drag":
				NetworkActivity();
				Drag(new Vector2(Number(n[0]), Number(n[1])), new Vector2(Number(n[2]), Number(n[3])), n.Length > 4 ? Number(n[4]) : 0f);
				break;
			case "pinch":
				NetworkActivity();
				Pinch(new Vector2(Number(n[0]), Number(n[1])), Number(n[2]), Number(n[3]));
				break;
			case "type":
				NetworkActivity();
				UICamera.Type(rest.Replace("\\n", "\n"));
				break;
			case "back":
				NetworkActivity();
				EngineHost.TapKey(KeyCode.Escape);
				break;
			case "pause":
			case "resume":
				EngineHost.SendToAll("OnApplicationPause", verb == "pause");
				EngineHost.SendToAll("OnApplicationFocus", verb == "resume");
				break;
			case "link":
				// The device keeps the link where the game reads it, then tells the game (its UnitySendMessage).
				PlayerPrefs.SetString("DeepLink", rest);
				EngineHost.SendToAll("OnDeepLink", rest);
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "wait":
				m_waitUntil = now + Number(n[0]);
				break;
			case "quit":
			case "exit":
				m_quit = true;
				break;
			default:
				Console.WriteLine("host: commands are click, tap, drag, pinch, type, back, pause, resume, link, screen, wait, quit");
				break;
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// The user's input keeps the connection from the idle drop, as the game's own input would.
		static void NetworkActivity()
		{
			if (NetworkController.Instance != null) NetworkController.Instance.SetActive();
		}

		// Down at from (held still for the given seconds of frames), moved in steps of at most 20 pixels a frame (as a
		// finger moves while the game runs), up at to.
		static void Drag(Vector2 from, Vector2 to, float hold)
		{
			UICamera.Touch(from, true, -1);
			for (float held = 0f; held < hold; held += 1f / 30f)
				EngineHost.Frame(1f / 30f);
			int steps = Math.Max(1, (int)Math.Ceiling((to - from).magnitude / 20f));
			Vector2 step = (to - from) / steps;
			for (int i = 0; i < steps; i++)
			{
				UICamera.DragTouch(-1, step);
				EngineHost.Frame(1f / 30f);
			}
			UICamera.Touch(to, false, -1);
		}

		// Two touches (ids 1 and 2) down either side of the point, from apart, moved in steps of at most 20 pixels a frame
		// each until to apart, and up.
		static void Pinch(Vector2 at, float from, float to)
		{
			UICamera.Touch(at - new Vector2(from / 2f, 0f), true, 1);
			UICamera.Touch(at + new Vector2(from / 2f, 0f), true, 2);
			int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(to - from) / 40f));
			Vector2 step = new Vector2((to - from) / 2f / steps, 0f);
			for (int i = 0; i < steps; i++)
			{
				UICamera.DragTouch(1, -step);
				UICamera.DragTouch(2, step);
				EngineHost.Frame(1f / 30f);
			}
			UICamera.Touch(at - new Vector2(to / 2f, 0f), false, 1);
			UICamera.Touch(at + new Vector2(to / 2f, 0f), false, 2);
		}

		// An active object by exact name or path, else the first whose name or path ends with the text (ignoring case).
		static GameObject FindObject(string text)
		{
			GameObject go = GameObject.Find(text);
			if (go != null) return go;
			GameObject[] all = (GameObject[])UnityEngine.Object.FindObjectsOfType<GameObject>();
			foreach (GameObject g in all)
				if (string.Equals(g.name, text, StringComparison.OrdinalIgnoreCase)) return g;
			foreach (GameObject g in all)
			{
				string path = PathOf(g);
				if (path.EndsWith("/" + text, StringComparison.OrdinalIgnoreCase) || string.Equals(path, text, StringComparison.OrdinalIgnoreCase)) return g;
			}
			return null;
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		// The scene, the game's state machines, then each active panel or root object with its active labels.
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
			sb.Append("game state: ").Append(GameState()).Append('\n');
			sb.Append("loading screen: ").Append(LoadingState()).Append('\n');
			sb.Append("build HUD: ").Append(HudState()).Append('\n');

			Dictionary<GameObject, List<string>> groups = new Dictionary<GameObject, List<string>>();
			List<GameObject> order = new List<GameObject>();
			foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
				Group(groups, order, panel.gameObject);
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			{
				if (!label.enabled || string.IsNullOrEmpty(label.text)) continue;
				GameObject owner = Owner(label.gameObject);
				Group(groups, order, owner).Add(Relative(owner, label.gameObject) + ": " + label.text.Replace("\n", "\\n"));
			}
			foreach (GameObject g in order)
			{
				sb.Append("[").Append(PathOf(g)).Append("]\n");
				foreach (string s in groups[g]) sb.Append("  ").Append(s).Append('\n');
			}
			return sb.ToString();
		}

		// The game state machine's state (its type name), or "none".
		public static string GameState() { return Describe(StaticValue("GameStateMachine", "GameState")); }

		// The loading screen's state, or "none".
		public static string LoadingState() { return Describe(StaticCall("LoadingScreen", "GetState")); }

		// The build HUD's state ("Initial" when it shows over the player's dungeon), or "none".
		public static string HudState() { return Describe(StaticValue("BuildUIController", "CurrentState")); }

		static List<string> Group(Dictionary<GameObject, List<string>> groups, List<GameObject> order, GameObject g)
		{
			List<string> list;
			if (!groups.TryGetValue(g, out list))
			{
				list = new List<string>();
				groups[g] = list;
				order.Add(g);
			}
			return list;
		}

		// The nearest panel or window (a script named ...Window or ...Dialog) above the object, else its root.
		static GameObject Owner(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.GetComponent<UIPanel>() != null) return t.gameObject;
				foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
				{
					string name = mb.GetType().Name;
					if (name.EndsWith("Window") || name.EndsWith("Dialog")) return t.gameObject;
				}
			}
			return go.transform.root.gameObject;
		}

		static string Relative(GameObject owner, GameObject go)
		{
			string path = PathOf(go), top = PathOf(owner);
			return path.Length > top.Length ? path.Substring(top.Length + 1) : go.name;
		}

		static object StaticValue(string typeName, string member)
		{
			Type t = Scenes.Find(typeName);
			if (t == null) return null;
			PropertyInfo p = t.GetProperty(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (p != null) return p.GetValue(null);
			FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			return f != null ? f.GetValue(null) : null;
		}

		static object StaticCall(string typeName, string method)
		{
			Type t = Scenes.Find(typeName);
			MethodInfo m = t == null ? null : t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
			try
			{
				return m != null ? m.Invoke(null, null) : null;
			}
			catch (TargetInvocationException)
			{
				return null;   // no instance yet
			}
		}

		static string Describe(object value)
		{
			if (value == null) return "none";
			return value is Enum ? value.ToString() : value.GetType().Name;
		}
	}
}
