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
            // Only deactivates and never resets m_elapsed, so on reactivation it turns off again
            // on the next frame.
            gameObject.SetActive(false);
        }
	}
}
