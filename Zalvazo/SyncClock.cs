using System;
/// <summary>
/// SyncClock just counts the milliseconds forward and returns the current server
/// millisecond when asked.
/// </summary>
public static class SyncClock
{
    private static long m_remoteTime = 0;
    private static DateTime? s_remoteTimeSet;

    public static long Current { get { return m_remoteTime; } }

    /// <summary>
    /// Call this when we receive a new TimeSyncMessage from the server
    /// </summary>
    /// <param name="remoteTime"></param>
    public static void SyncToRemote(long remoteTime)
    { 
        m_remoteTime = remoteTime;
        s_remoteTimeSet = DateTime.Now; 
    }

    /// <summary>
    /// Call this from the main thread once per X ms. Passed in value should match reality,
    /// but this class doesn't actually measure it. If a remoteTime has been assigned since
    /// the clock was last ticked, we adjust m_remoteTime instead of ticking time forward.
    /// </summary>
    /// <param name="ms"></param>
    public static void TickClock(long ms)
    {
        if (s_remoteTimeSet != null)
        {
            
            double timeSinceLastUpdate = (DateTime.Now - (DateTime)s_remoteTimeSet).TotalMilliseconds;
            m_remoteTime += (long)timeSinceLastUpdate;
            s_remoteTimeSet = null;
        }
        else
        {
            m_remoteTime += ms;
        }
    }
}
