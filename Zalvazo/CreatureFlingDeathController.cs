/*
 * Takes over a creature killed by a fling: the object is thrown up and away from the dungeon
 * centre, spinning, falls under gravity and is destroyed after FlightSeconds. A flung creature
 * leaves no tombstone.
 */
using UnityEngine;

public class CreatureFlingDeathController : MonoBehaviour
{
    public float FlightSeconds = 1.5f;
    public float LaunchSpeed = 6.0f;
    public float LaunchUpSpeed = 8.0f;
    public float Gravity = 20.0f;
    public float SpinDegreesPerSecond = 720.0f;

    private Vector3 m_velocity;
    private float m_elapsed;

    private void Start()
    {
        Vector3 away = transform.position;
        if (GameManager.Layout != null)
        {
            away -= new Vector3(GameManager.Layout.Width * 0.5f, transform.position.y, GameManager.Layout.Height * 0.5f);
        }
        away.y = 0.0f;
        if (away.sqrMagnitude < 0.0001f)
        {
            away = Vector3.forward;
        }
        m_velocity = away.normalized * LaunchSpeed + Vector3.up * LaunchUpSpeed;
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        m_elapsed += dt;
        m_velocity += Vector3.down * Gravity * dt;
        transform.position += m_velocity * dt;
        transform.Rotate(Vector3.right, SpinDegreesPerSecond * dt);

        if (m_elapsed >= FlightSeconds)
        {
            Destroy(gameObject);
        }
    }
}
