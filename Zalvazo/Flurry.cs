/*
 * Sends analytics events to the Flurry Android SDK through Unity's JNI bridge. It uses one shared
 * instance, created on first use, which holds a handle to the Java FlurryAgent class. Dictionary
 * parameters are copied into a Java HashMap before each call, and Dispose releases the Java class
 * handle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flurry : System.IDisposable
{
    private static Flurry _instance;
    private AndroidJavaClass FlurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");
    private bool m_enabled = true;

    /// <summary>
    /// The instance is created on first access and kept for the life of the process; nothing in
    /// this class resets _instance.
    /// </summary>
    public static Flurry Instance{ get{ if( _instance == null ){ _instance = new Flurry(); } return _instance; } }

    /// <summary>
    /// Builds a java.util.HashMap and calls its put method through a raw JNI method id, converting
    /// each key and value to a Java String. The caller owns the returned map and must dispose it,
    /// as the LogEvent overloads do with using.
    /// </summary>
    private AndroidJavaObject MarshalParameters(Dictionary<string,string> parameters) {
        AndroidJavaObject javaHashMap = new AndroidJavaObject("java.util.HashMap");
        System.IntPtr methodPut = AndroidJNIHelper.GetMethodID(javaHashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
        object[] args = new object[2];
        foreach (KeyValuePair<string, string> kvp in parameters) {
            using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
            {
                using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value))
                {
                    args[0] = k;
                    args[1] = v;
                    // The C# wrappers for key and value are disposed right after put; the map
                    // keeps its own Java references to the strings.
                    AndroidJNI.CallObjectMethod(javaHashMap.GetRawObject(),
                                                methodPut,
                                                AndroidJNIHelper.CreateJNIArgArray(args));
                }
            };
        }
        return javaHashMap;
    }
    public void LogEvent(string eventId) {
        FlurryAgent.CallStatic("logEvent", eventId);
    }
    public void LogEvent(string eventId, Dictionary<string, string> parameters) {
        if (parameters == null) { LogEvent(eventId); return; }
        using (AndroidJavaObject map = MarshalParameters(parameters)) {
            object[] args = new object[] { eventId, map };
            using (FlurryAgent.CallStatic<AndroidJavaObject>("logEvent", args)) { }
        }
    }
    public void LogEvent(string eventId, bool timed) {
        object[] args = new object[] { eventId, timed };
        using (FlurryAgent.CallStatic<AndroidJavaObject>("logEvent", args)) { }
    }
    public void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed) {
        using (AndroidJavaObject map = MarshalParameters(parameters)) {
            object[] args = new object[] { eventId, map, timed };
            using (FlurryAgent.CallStatic<AndroidJavaObject>("logEvent", args)) { }
        }
    }
    public void EndTimedEvent(string eventId, Dictionary<string, string> parameters) {
        using (AndroidJavaObject map = MarshalParameters(parameters)) {
            object[] args = new object[] { eventId, map };
            FlurryAgent.CallStatic("endTimedEvent", args);
        }
    }
    public void Dispose() {
        FlurryAgent.Dispose();
    }

    public bool Enabled
    {
        // True only when the local flag is set and the FLURRY system switch is on.
        get { return m_enabled && DkUtil.IsSystemEnabled( ManifestData.SystemSwitchType.FLURRY ); }
        set { m_enabled = value; }
    }
}
