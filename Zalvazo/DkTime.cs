/// <summary>
/// Lengths of time in milliseconds, the unit of the game clock (SyncClock).
/// </summary>
public static class DkTime
{
    public const long MS_PER_HOUR = 60L * 60L * 1000L;
    public const long MS_PER_DAY = 24L * MS_PER_HOUR;
}
