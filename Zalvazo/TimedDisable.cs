using UnityEngine;

public class TimedDisable : MonoBehaviour 
{
    public float delay = 1.0f;

    float m_elapsed;

	void Update ()
    {
        m_elapsed += Time.deltaTime;
        if (m_elapsed > delay)
        {
            // Resets m_elapsed before deactivating, so on reactivation it waits the full delay
            // again.
            m_elapsed = 0f;
            gameObject.SetActive(false);
        }
	}
}
