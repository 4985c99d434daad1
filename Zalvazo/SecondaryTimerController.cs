/*
 * A building's second timer (an activity that runs beside construction, such as training): it
 * reports when it shows and hides, so the building can make room for it among its popups.
 */
using System;
using UnityEngine;

public class SecondaryTimerController : TimerController
{
    public event Action<bool> OnSecondaryTimerShowing;

    public bool IsTimerShowing()
    {
        return gameObject.activeInHierarchy;
    }

    private void OnEnable()
    {
        if (OnSecondaryTimerShowing != null)
        {
            OnSecondaryTimerShowing(true);
        }
    }

    private void OnDisable()
    {
        if (OnSecondaryTimerShowing != null)
        {
            OnSecondaryTimerShowing(false);
        }
    }
}
