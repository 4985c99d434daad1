/*
 * Makes a Light flicker at random. At Start, each instance rolls once to become a fast flicker, a
 * slow flicker or a steady light, and a steady light disables the component. Fast flicker plays
 * bursts of dim-bright-normal pulses separated by random pauses, while slow flicker lerps the
 * intensity between levels just above and below the base. Both coroutines loop while the component
 * is enabled, and each seeds Unity's global Random from the light's position.
 */
using System.Collections;
using UnityEngine;

public class LanternFlicker : MonoBehaviour
{
    Light l;

    public bool doesLightFlickerFast;
    public bool doesLightFlickerSlow;
    public float fastFlickerChance = 0.02f;
    public float slowFlickerChance = 0.03f;
    public float lightIntensityShift = 0.1f;

    public float slowFlickerSpeed = 3.0f;
    public float fastFlickerSpeed = 0.25f;
    public float slowFlickerDelay = 0.25f;
    public float fastFlickerDelay = 3.0f;

    float baseIntensity;
    float targetIntensity;

    void Start()
    {
        float flickerChance = Random.value;
        l = GetComponent<Light>();
        baseIntensity = l.intensity;
        targetIntensity = baseIntensity;

        // With the defaults of 0.02 and 0.03, a roll below 0.02 gives fast flicker, a roll from
        // 0.02 up to 0.05 gives slow flicker, and anything higher stays steady. Flags already set
        // in the inspector still force flicker, and fast takes precedence over slow.
        if (flickerChance < fastFlickerChance)
        {
            doesLightFlickerFast = true;
        }
        else if (flickerChance < fastFlickerChance + slowFlickerChance)
        {
            doesLightFlickerSlow = true;
        }

        if (!doesLightFlickerFast && !doesLightFlickerSlow)
        {
            enabled = false;
        }
        else if (doesLightFlickerFast)
        {
            StartCoroutine(FlickerFast(fastFlickerSpeed, fastFlickerDelay));
        }
        else if (doesLightFlickerSlow)
        {
            StartCoroutine(Flicker(slowFlickerSpeed, slowFlickerDelay));
        }
    }

    IEnumerator FlickerFast(float speed, float delay)
    {
        // The seed is the floored product of the position's coordinates, so any zero coordinate
        // gives a seed of 0. Setting it also changes the global Random state for every other
        // caller.
        Random.seed = Mathf.FloorToInt(transform.position.x * transform.position.y * transform.position.z);

        float shortDelay = delay / 10;
        float cascade = 0;

        // Waits the delay plus or minus half of it, so a delay of 3 gives between 1.5 and 4.5
        // seconds.
        yield return new WaitForSeconds(delay + delay * (Random.value * 2 - 1) / 2);

        while (enabled)
        {
            // Each pulse sits at one fifth of the base intensity for speed/2, at 1.5 times the
            // base for speed/2, then back at the base for speed.
            l.intensity = baseIntensity / 5;
            yield return new WaitForSeconds(speed / 2);
            l.intensity = baseIntensity * 1.5f;
            yield return new WaitForSeconds(speed / 2);
            l.intensity = baseIntensity;
            yield return new WaitForSeconds(speed);

            float shouldStop = Random.value;
            // Each repeat raises cascade by 0.1, which makes another quick pulse less likely. Once
            // the roll minus cascade is 0.1 or less, the burst ends with a long pause and cascade
            // resets.
            if (shouldStop - cascade > 0.4f)
            {
                cascade += 0.1f;
                yield return null;
            }
            else if (shouldStop - cascade > 0.1f)
            {
                cascade += 0.1f;
                // The short pause ranges from 0 to twice delay/10.
                yield return new WaitForSeconds(shortDelay + shortDelay * (Random.value * 2 - 1));
            }
            else // 0.1
            {
                cascade = 0;
                yield return new WaitForSeconds(delay + delay * (Random.value * 2 - 1) / 2);
            }
        }
    }

    IEnumerator Flicker(float speed, float delay)
    {
        Random.seed = Mathf.FloorToInt(transform.position.x * transform.position.y * transform.position.z);

        float baseSpeed = speed;
        float speedVariance = 0.5f;
        float t = Random.value;
        float startIntensity = baseIntensity;
        // The target is base × (1 ± shift) with a random sign, so a base of 2 and a shift of 0.1
        // give either 2.2 or 1.8.
        targetIntensity = baseIntensity + baseIntensity * lightIntensityShift * Mathf.Sign(Random.value * 2 - 1);

        while (enabled)
        {
            if (!Mathf.Approximately(l.intensity, targetIntensity))
            {
                l.intensity = Mathf.Lerp(startIntensity, targetIntensity, t);
                // One leg from t = 0 takes about speed seconds. Once t passes 1, Lerp clamps to
                // the target and the else branch is reached.
                t += Time.deltaTime / speed;
                yield return null;
            }
            else
            {
                // If the random sign repeats, the new target equals the current level, so the next
                // pass simply waits again.
                targetIntensity = baseIntensity + baseIntensity * lightIntensityShift * Mathf.Sign(Random.value * 2 - 1);
                t = 0;
                startIntensity = l.intensity;
                yield return new WaitForSeconds(delay);
                // The speed varies by ±50%, so a base speed of 3 gives between 1.5 and 4.5.
                speed = baseSpeed + baseSpeed * speedVariance * (Random.value * 2 - 1);
            }
        }
    }
}
