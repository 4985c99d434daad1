/// <summary>
/// Wwise position source, numbered implicitly: user-defined (0) or game-defined (1).
/// </summary>
public enum AkPositionSourceType
{
    AkUserDef,
    AkGameDef
}
