/// <summary>
/// Wwise group kinds, with explicit values: switch group (0) or state group (1).
/// </summary>
public enum AkGroupType
{
    AkGroupType_Switch = 0,
    AkGroupType_State  = 1   
}
