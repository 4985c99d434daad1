/// <summary>
/// Wwise channel ordering, with explicit values: standard (0) or run-time (1).
/// </summary>
public enum AkChannelOrdering
{
    ChannelOrdering_Standard = 0, 
    ChannelOrdering_RunTime  = 1   
}
