/*
 * Plays a set of UITweeners together and raises Finished once the longest of them should be done.
 * Play starts them now or later through Invoke, and it schedules OnFinished by timer at delay plus
 * Duration rather than from tween events. Stop and Reset both rewind the tweens and cancel pending
 * invokes. Stop also raises Finished at once, while Reset samples the start pose and raises
 * nothing.
 */
using UnityEngine;

public class UITweenGroup : MonoBehaviour
{
    public UITweener[] Tweens;
    public System.Action Finished;

    public float Duration
    {
        get
        {
            // Tweens with delay 0.2 and duration 0.5, and delay 0 and duration 0.6, give 0.7.
            float maxDuration = 0.0f;
            foreach (UITweener tween in Tweens)
            {
                maxDuration = Mathf.Max(maxDuration, tween.delay + tween.duration);
            }
            return maxDuration;
        }
    }

    public bool IsRunning
    {
        get
        {
            // Counts as running while a delayed start is pending or any tween component is still
            // enabled.
            if (IsInvoking("PlayTweens"))
            {
                return true;
            }

            foreach (UITweener tween in Tweens)
            {
                if (tween.enabled)
                {
                    return true;
                }
            }

            return false;
        }
     }


    public void Play(float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            Invoke("PlayTweens", delay);
        }
        else
        {
            PlayTweens();
        }

        Invoke("OnFinished", delay + Duration);
    }

    public void Stop()
    {
        foreach (UITweener tween in Tweens)
        {
            tween.Reset();
            tween.enabled = false;
        }
        CancelInvoke("PlayTweens");
        CancelInvoke("OnFinished");
        OnFinished();
    }

    public void Reset()
    {
        foreach (UITweener tween in Tweens)
        {
            tween.Sample(0,true);
            tween.Reset();
            tween.enabled = false;
        }
        CancelInvoke("PlayTweens");
        CancelInvoke("OnFinished");
    }

    public void FirstFrame()
    {
        foreach (UITweener tween in Tweens)
        {
            tween.Sample(0, true);
        }
    }

    public void LastFrame()
    {
        foreach (UITweener tween in Tweens)
        {
            tween.Sample(1.0f, true);
        }
    }

    public void SetDelay(float delay)
    {
        foreach (UITweener tween in Tweens)
        {
            tween.delay = delay;
        }
    }

    private void OnFinished()
    {
        if (Finished != null)
        {
            Finished();
        }
    }

    private void PlayTweens()
    {
        foreach (UITweener tween in Tweens)
        {
            tween.enabled = true;
            tween.Reset();
            tween.Play(true);
        }
    }
}
