// Stand-in for the Unity engine: Input (touches, mouse, keys), fed by the host through EngineHost before each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host fills the internal wanted-state fields, and BeginFrame turns them into this frame's
	/// state. Down and up come from comparing the wanted state with last frame's held state. A
	/// queued key tap reads as down for one frame without becoming held.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only these few codes are defined here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
			deltaTime = 0f;
			tapCount = 1;
		}
	}

	public sealed class Input
	{
		internal static Touch[] s_Touches = new Touch[0];
		internal static Touch[] s_NextTouches;
		internal static Vector3 s_MousePosition;
		internal static readonly bool[] s_MouseWanted = new bool[3];
		static readonly bool[] s_MouseHeld = new bool[3];
		static readonly bool[] s_MouseDown = new bool[3];
		static readonly bool[] s_MouseUp = new bool[3];
		internal static readonly HashSet<KeyCode> s_KeysWanted = new HashSet<KeyCode>();
		internal static readonly List<KeyCode> s_KeyTaps = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		public static bool multiTouchEnabled = true;

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }

		public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		// Turns what the host asked for since the last frame into this frame's state.
		internal static void BeginFrame()
		{
			Touch[] next = s_NextTouches ?? new Touch[0];
			s_NextTouches = null;
			s_Touches = multiTouchEnabled || next.Length <= 1 ? next : new Touch[] { next[0] };
			for (int i = 0; i < 3; i++)
			{
				s_MouseDown[i] = s_MouseWanted[i] && !s_MouseHeld[i];
				s_MouseUp[i] = !s_MouseWanted[i] && s_MouseHeld[i];
				s_MouseHeld[i] = s_MouseWanted[i];
			}
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			foreach (KeyCode k in s_KeysWanted)
				if (!s_KeysHeld.Contains(k)) s_KeysDown.Add(k);
			foreach (KeyCode k in s_KeysHeld)
				if (!s_KeysWanted.Contains(k)) s_KeysUp.Add(k);
			foreach (KeyCode k in s_KeyTaps) s_KeysDown.Add(k);
			s_KeyTaps.Clear();
			s_KeysHeld.Clear();
			s_KeysHeld.UnionWith(s_KeysWanted);
		}
	}
}
