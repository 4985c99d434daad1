/// <summary>
/// Wwise panning modes, numbered implicitly: two-dimensional (0) or three-dimensional (1).
/// </summary>
public enum AkPannerType
{
	Ak2D,
	Ak3D
}
