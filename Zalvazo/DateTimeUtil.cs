/// <summary>
/// Unit conversions for the millisecond game clock.
/// </summary>
public static class DateTimeUtil
{
    public const long MILLISECONDS_PER_SECOND = 1000L;
}
