/// <summary>
/// The six cube faces, numbered 0 to 5 from bottom to top.
/// </summary>
public enum CubeFace
{
	Bottom		= 0,
	Front		= 1,
	Right		= 2,
	Back		= 3,
	Left		= 4,
	Top			= 5,
}
