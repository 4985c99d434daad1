// Stand-in for the Unity engine: the Android JNI bridge. There is no Java VM: every call is recorded in
// AndroidJavaObject.calls; object results are new stand-in objects, the locale and time zone come from
// this machine, the device has telephony and keeps what the game's platform plugin installs (ringtone,
// live wallpaper), other strings are empty, other results are the type's default.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// "class.method" of every call, in order (what the game asked the device to do).
		public static readonly List<string> calls = new List<string>();

		static int s_NextHandle = 1;
		static readonly Dictionary<IntPtr, AndroidJavaObject> s_Handles = new Dictionary<IntPtr, AndroidJavaObject>();

		internal readonly string m_ClassName;
		internal readonly object[] m_Args;
		readonly IntPtr m_Handle;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			m_Args = args;
			m_Handle = new IntPtr(s_NextHandle++);
			s_Handles[m_Handle] = this;
		}

		internal static AndroidJavaObject FromHandle(IntPtr handle)
		{
			AndroidJavaObject o;
			return s_Handles.TryGetValue(handle, out o) ? o : null;
		}

		public IntPtr GetRawObject() { return m_Handle; }
		public IntPtr GetRawClass() { return m_Handle; }

		public void Call(string methodName, params object[] args) { Answer<object>(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName, args); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }

		// What the device holds: the ringtones and the live wallpaper the game's platform plugin installed.
		static readonly HashSet<string> s_Installed = new HashSet<string>();

		ReturnType Answer<ReturnType>(string member, object[] args = null)
		{
			calls.Add(m_ClassName + "." + member);
			object result = null;
			if (m_ClassName.EndsWith(".PlatformUtils") && args != null)
				result = Plugin(member, args);
			else if (member == "hasSystemFeature")
				result = true;   // a phone: it has telephony
			else if (typeof(ReturnType) == typeof(AndroidJavaObject))
				result = new AndroidJavaObject(m_ClassName == "java.util.Locale" || m_ClassName == "java.util.TimeZone" ? m_ClassName : m_ClassName + "." + member);
			else if (typeof(ReturnType) == typeof(string))
			{
				if (m_ClassName == "java.util.Locale" && member == "toString") result = (CultureInfo.CurrentCulture.Name.Length > 0 ? CultureInfo.CurrentCulture.Name : "en-US").Replace('-', '_');   // a device always has a locale
				else if (m_ClassName == "java.util.TimeZone" && member == "getDisplayName") result = TimeZoneInfo.Local.StandardName;
				else if (m_ClassName == "java.lang.String" && m_Args != null && m_Args.Length > 0) result = Convert.ToString(m_Args[0]);
				else result = "";   // the device answers an empty string where it has nothing to say
			}
			return result == null ? default(ReturnType) : (ReturnType)result;
		}

		// The platform plugin (first argument the activity): installs are kept; the wallpaper installer answers
		// "success" to the object and method it was given, as the device's UnitySendMessage does.
		static object Plugin(string member, object[] args)
		{
			switch (member)
			{
			case "installRingtone": s_Installed.Add("ringtone:" + args[2]); return true;
			case "isRingtoneInstalled": return s_Installed.Contains("ringtone:" + args[1]);
			case "isWallpaperInstalled": return s_Installed.Contains("wallpaper");
			case "installWallpaper":
				s_Installed.Add("wallpaper");
				GameObject target = GameObject.Find((string)args[2]);
				if (target != null) target.SendMessage((string)args[3], "success");
				return true;
			case "playSound": return true;
			}
			return null;
		}

		public void Dispose() { s_Handles.Remove(m_Handle); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public struct jvalue
	{
		public object l;
	}

	public sealed class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			AndroidJavaObject o = AndroidJavaObject.FromHandle(javaClass);
			AndroidJavaObject.calls.Add((o != null ? o.m_ClassName : "?") + "#" + methodName);
			return new IntPtr(methodName.GetHashCode() & 0x7fffffff);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			jvalue[] values = new jvalue[args.Length];
			for (int i = 0; i < args.Length; i++) values[i].l = args[i];
			return values;
		}
	}

	public sealed class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			AndroidJavaObject o = AndroidJavaObject.FromHandle(obj);
			AndroidJavaObject.calls.Add((o != null ? o.m_ClassName : "?") + ".CallObjectMethod");
			return IntPtr.Zero;
		}
	}
}
