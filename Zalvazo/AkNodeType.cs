/// <summary>
/// Wwise node kinds, numbered implicitly: a default node (0) or a bus (1).
/// </summary>
public enum AkNodeType
{
	AkNodeType_Default,
	AkNodeType_Bus
}
