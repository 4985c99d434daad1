/// <summary>
/// Describes one camera shake; unless set otherwise, it has duration 1.0, frequency 10 and a random
/// direction.
/// </summary>
public class CameraShakeData
{
    public float x_magnitude;
    public float y_magnitude;
    public float z_magnitude;
    public float falloff_distance;
    public float delay;
    public float duration = 1.0f;
    public float frequency = 10.0f;
    public bool random_direction = true;
}
