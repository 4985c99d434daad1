// Stand-in for the Unity engine: Animation, AnimationState and AnimationClip. Nothing moves on screen,
// but a playing state's time advances each frame so code waiting for an animation to end goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public class Motion : Object { }

	public sealed class AnimationClip : Motion
	{
		// Clips without data last one second.
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class TrackedReference { }

	public sealed class AnimationState : TrackedReference
	{
		internal AnimationClip m_Clip;
		internal string m_Name;

		public bool enabled;
		public float time;
		public float weight;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 1f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> s_All = new List<Animation>();

		readonly List<AnimationState> m_States = new List<AnimationState>();
		readonly List<string> m_Queue = new List<string>();
		AnimationClip m_Clip;

		public WrapMode wrapMode;
		public AnimationCullingType cullingType;

		public Animation() { s_All.Add(this); }

		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && Find(value.name) == null) AddClip(value, value.name);
			}
		}

		// The clips are art that is not here: a name the object does not have gets a blank one-second clip.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					AddClip(blank, name);
					s = Find(name);
				}
				return s;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States)
				if (s.m_Name == name) return s;
			return null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s == null)
			{
				s = new AnimationState();
				s.m_Name = newName;
				m_States.Add(s);
			}
			s.m_Clip = clip;
			s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public bool Play() { return m_Clip != null && Play(m_Clip.name); }

		// Stops the other states of the same layer.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState other in m_States)
				if (other != s && other.layer == s.layer) { other.enabled = false; other.time = 0f; }
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			return true;
		}

		// Plays after the playing states end.
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else m_Queue.Add(animation);
			return this[animation];
		}

		public void Stop()
		{
			m_Queue.Clear();
			foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; }
		}

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		// A copy with its own states (at rest), advanced by the player loop like any other.
		internal override Object CloneAsset()
		{
			Animation copy = new Animation();
			copy.m_Clip = m_Clip;
			copy.wrapMode = wrapMode;
			copy.cullingType = cullingType;
			foreach (AnimationState s in m_States)
			{
				copy.AddClip(s.m_Clip, s.m_Name);
				AnimationState c = copy.Find(s.m_Name);
				c.wrapMode = s.wrapMode;
				c.layer = s.layer;
				c.speed = s.speed;
				c.blendMode = s.blendMode;
			}
			return copy;
		}

		// Advances the playing states on the game clock; called by the player loop once per frame.
		internal static void AdvanceAll(float deltaTime)
		{
			s_All.RemoveAll(a => a.m_Destroyed);
			foreach (Animation a in s_All.ToArray())
				if (a.m_GameObject != null && a.m_Enabled && a.m_GameObject.activeInHierarchy) a.Advance(deltaTime);
		}

		void Advance(float deltaTime)
		{
			bool ended = false;
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && (mode == WrapMode.Default || mode == WrapMode.Once))
				{
					s.time = 0f;
					s.enabled = false;
					ended = true;
				}
			}
			if (ended && !isPlaying && m_Queue.Count > 0)
			{
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				Play(next);
			}
		}
	}
}
