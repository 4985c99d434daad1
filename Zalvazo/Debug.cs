/*
 * Wraps Unity's console logging so messages are built with string.Format and can carry an optional
 * context object that the console links to. LogRelease logs in every build. The other entry points
 * are marked Conditional on DEBUG, so without that symbol the compiler drops these calls along
 * with their argument expressions. Each overload without an object passes null to the overload
 * that takes one, and that overload does the formatting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Zalvazo {
	public static class Debug {
		/// <summary>
		/// msg always goes through string.Format, even with no args, so a literal brace must be
		/// doubled or a FormatException is thrown.
		/// </summary>
		public static void LogRelease(UnityEngine.Object unityObj, string msg, params object[] args) {
			UnityEngine.Debug.Log(string.Format(msg, args), unityObj);
		}

		public static void LogRelease(string msg, params object[] args) {
			LogRelease(null, msg, args);
		}

		/// <summary>
		/// Without DEBUG these calls are removed entirely, so their arguments must not hold side
		/// effects the program relies on.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Log(UnityEngine.Object unityObj, string msg, params object[] args) {
			UnityEngine.Debug.Log(string.Format(msg, args), unityObj);
		}

		[Conditional("DEBUG")]
		public static void Log(string msg, params object[] args) {
			Log(null, msg, args);
		}
		
		[Conditional("DEBUG")]
		public static void LogWarning(UnityEngine.Object unityObj, string msg, params object[] args) {
			UnityEngine.Debug.LogWarning(string.Format(msg, args), unityObj);
		}

		[Conditional("DEBUG")]
		public static void LogWarning(string msg, params object[] args) {
			LogWarning(null, msg, args);
		}

		[Conditional("DEBUG")]
		public static void LogError(UnityEngine.Object unityObj, string msg, params object[] args) {
			UnityEngine.Debug.LogError(string.Format(msg, args), unityObj);
		}

		[Conditional("DEBUG")]
		public static void LogError(string msg, params object[] args) {
			LogError(null, msg, args);
		}

		[Conditional("DEBUG")]
		public static void LogException(UnityEngine.Object unityObj, Exception ex) {
			UnityEngine.Debug.LogException(ex, unityObj);
		}

		[Conditional("DEBUG")]
		public static void LogException(Exception ex) {
			LogException(null, ex);
		}

		[Conditional("DEBUG")]
		public static void Assert(UnityEngine.Object unityObj, bool cond, string msg, params object[] args) {
			_Assert(_AssertDialogNormal, unityObj, cond, msg, args);
		}

		[Conditional("DEBUG")]
		public static void Assert(bool cond, string msg, params object[] args) {
			_Assert(_AssertDialogNormal, null, cond, msg, args);
		}

		/// <summary>
		/// Formats only when cond is false. For example, Assert(n &gt; 0, "n was {0}", -3) logs
		/// "Assert failed: n was -3" and then calls dialogFunc.
		/// </summary>
		static void _Assert(Action<string> dialogFunc, UnityEngine.Object unityObj, bool cond, string msg, params object[] args) {
			if (cond == false) {
				string actualMsg = string.Format(msg, args);
				UnityEngine.Debug.LogError("Assert failed: " + actualMsg, unityObj);
				dialogFunc(actualMsg);
			}
		}

		/// <summary>
		/// Debug.Break pauses the editor. msg goes unused here because _Assert has already logged
		/// it.
		/// </summary>
		static void _AssertDialogNormal(string msg) {
			UnityEngine.Debug.Break();
		}

		static void _AssertDialogStop(string msg) {
			UnityEngine.Debug.Break();
		}

		static HashSet<string> s_IgnoreSet = new HashSet<string>();

	}
}
