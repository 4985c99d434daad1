/*
 * Keeps one static queue of callbacks that run one at a time in priority order. QueueAction starts
 * a run only when none is pending. An action returning true lets the next one run at once, while
 * returning false leaves the queue pending until CallNextAction is called again. Block halts runs
 * and Unblock resumes them.
 */
using System.Collections.Generic;
using System;
using Object=UnityEngine.Object;

public class ActionQueue {
	public enum Priority {
		DeepLinking = int.MinValue,
		Hints = -1,
		None = 0,
		Quests = 1,
		Achievements = 2
	}

	public class QueueActionObject {
		public Func<bool> Action;
		public Priority Priority;
	}

	private static bool g_pendingAction = false;
	private static bool g_blocked = false;
	
	public static void Block() {
		g_blocked = true;
	}
	
	public static void Unblock() {
		g_blocked = false;
		CallNextAction();
	}

	private static List<QueueActionObject> g_actionQueue = new List<QueueActionObject>();
	
	public static void QueueAction(Func<bool> action, Priority priority = Priority.None) {
		QueueActionObject queueObject = new QueueActionObject();
		queueObject.Action = action;
		queueObject.Priority = priority;

		// A new item goes after every item of equal or higher priority. Higher priorities
		// therefore run first and equal ones keep arrival order, and DeepLinking, at int.MinValue,
		// sorts last.
		int insertIndex = 0;
		for (; insertIndex < g_actionQueue.Count; ++insertIndex) {
			if (priority > g_actionQueue[insertIndex].Priority) {
				break;
			}
		}

		g_actionQueue.Insert(insertIndex, queueObject);
		if (! g_pendingAction) {
			CallNextAction();
		}
	}
	
	public static void CallNextAction() {
		if (g_blocked) {
			return;
		}
		if (g_actionQueue.Count > 0) {
			g_pendingAction = true;
			QueueActionObject action = g_actionQueue[0];
			g_actionQueue.Remove(action);
			bool callAgain = action.Action();
            if (callAgain) {
			    CallNextAction();
            }
		} else {
			// The pending flag clears only once the queue is found empty.
			g_pendingAction = false;
		}
	}
	
	public static bool HasPendingAction {
		get {
			return g_pendingAction;
		}
	}
	
	public static int Length {
		get {
			return g_actionQueue.Count;
		}
	}
	
	public static void Clear() {
		g_pendingAction = false;
		g_blocked = false;
		g_actionQueue.Clear();
	}
}
