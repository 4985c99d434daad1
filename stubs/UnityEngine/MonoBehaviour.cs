// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke by name) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs coroutines and delayed calls for scripts. StartCoroutine steps a routine at once up to
	/// its first yield. Coroutines.Step resumes it later, pushing a yielded IEnumerator as a nested
	/// routine and popping it when it ends. Ready uses the stored wait object and yield frame to
	/// decide whether a coroutine may go on in the normal pass or the end-of-frame pass. RunInvokes
	/// calls due Invoke entries by name through MessageCache.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Ready has no case for this type, so a coroutine yielding it resumes on the next frame like a
	/// null yield, not after the fixed update as in Unity.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
	}

	// A running coroutine: a stack of enumerators (nested IEnumerators run inside their caller).
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_YieldFrame;
		internal bool m_YieldedAtEndOfFrame;
		internal bool m_Done;

		internal Coroutine() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();

		internal sealed class InvokeEntry
		{
			public string name;
			public float time;
			public float repeat;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (m_Destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = this;
			co.m_MethodName = methodName;
			co.m_Routine = routine;
			co.m_Stack.Push(routine);
			m_Coroutines.Add(co);
			Coroutines.Step(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = MessageCache.Find(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(MessageCache.Call(this, m, value) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
				if (co.m_MethodName == methodName) Coroutines.Stop(co);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
				if (co.m_Routine == routine) Coroutines.Stop(co);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this) Coroutines.Stop(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_Coroutines.ToArray()) Coroutines.Stop(co);
		}

		// Invoke: called by name after a delay in game time, even while the script is disabled.
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			InvokeEntry e = new InvokeEntry();
			e.name = methodName;
			e.time = Time.time + time;
			e.repeat = repeatRate;
			m_Invokes.Add(e);
		}

		public void CancelInvoke() { m_Invokes.Clear(); }

		public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(e => e.name == methodName); }

		public bool IsInvoking() { return m_Invokes.Count > 0; }

		public bool IsInvoking(string methodName) { return m_Invokes.Exists(e => e.name == methodName); }

		internal void RunInvokes()
		{
			if (m_Invokes.Count == 0) return;
			float now = Time.time;
			foreach (InvokeEntry e in m_Invokes.ToArray())
			{
				if (m_Destroyed) return;
				if (e.time > now || !m_Invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.time += e.repeat;
				else m_Invokes.Remove(e);
				MethodInfo m = MessageCache.Find(GetType(), e.name);
				if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + e.name + " couldn't be called.");
				else MessageCache.Call(this, m, null);
			}
		}
	}

	internal static class Coroutines
	{
		public static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			co.m_Owner.m_Coroutines.Remove(co);
		}

		// Whether the thing the coroutine waits on lets it go on in this phase.
		// A coroutine goes on at most once a frame: not in the pass it yielded in.
		public static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame && !(co.m_YieldFrame == Time.s_FrameCount && co.m_YieldedAtEndOfFrame);
			if (endOfFrame || co.m_YieldFrame >= Time.s_FrameCount) return false;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		internal static bool s_InEndOfFrame;

		// Runs the coroutine until its next yield.
		public static void Step(Coroutine co)
		{
			while (!co.m_Done && co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					co.m_Stack.Clear();
				}
				if (co.m_Done) return;
				if (!more)
				{
					if (co.m_Stack.Count > 0) co.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					co.m_Stack.Push((IEnumerator)current);
					continue;
				}
				co.m_Wait = current;
				co.m_YieldFrame = Time.s_FrameCount;
				co.m_YieldedAtEndOfFrame = s_InEndOfFrame;
				if (current is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
				return;
			}
			if (!co.m_Done)
			{
				co.m_Done = true;
				co.m_Owner.m_Coroutines.Remove(co);
			}
		}
	}
}
