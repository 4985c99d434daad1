using System;
using UnityEngine;

/// <summary>
/// The "rate this app" prompt. It is offered once the player has won a raid after
/// days_to_delay_rate_my_app days past the tutorial, and then at most every
/// num_raids_to_supress_rate_my_app attacks, until the player rates or declines.
/// </summary>
public class RateAppWindow : MonoBehaviour
{
    /// <summary>
    /// True when the delay since the tutorial was finished has passed.
    /// </summary>
    public static bool DelayHasPassed()
    {
        DateTime finishedAt;
        if (!DateTime.TryParse(PlayerPrefs.GetString(DKConsts.c_TUTORIAL_FINISHED_AT_PLAYER_PREF_KEY, string.Empty), out finishedAt))
        {
            return false;
        }

        return (DateTime.Now - finishedAt).TotalDays >= GameManager.CoreData.days_to_delay_rate_my_app;
    }

    public static bool CanShowRateMyApp()
    {
        if (PlayerPrefs.HasKey(DKConsts.c_HAS_RATED_APP_KEY) || PlayerPrefs.HasKey(DKConsts.c_HAS_DECLINED_RATE_APP))
        {
            return false;
        }

        // The raid won after the delay sets the suppress counter to 0; each attack counts it down.
        return PlayerPrefs.HasKey(DKConsts.c_HAS_WON_RAID_AFTER_DELAY_KEY)
            && PlayerPrefs.GetInt(DKConsts.c_RATE_APP_SUPPRESS_COUNTER_KEY, 0) <= 0;
    }

    void OnEnable()
    {
        PlayerPrefs.SetInt(DKConsts.c_RATE_APP_SUPPRESS_COUNTER_KEY, (int)GameManager.CoreData.num_raids_to_supress_rate_my_app);
        PlayerPrefs.Save();
    }

    void OnRateClicked()
    {
        PlayerPrefs.SetInt(DKConsts.c_HAS_RATED_APP_KEY, 1);
        PlayerPrefs.Save();

        string appURL = (SocialController.isDeviceAmazon() ? "amzn://apps/android?p=" : "market://details?id=") + NimbleController.GetBundleId();
        Application.OpenURL(appURL);

        Close();
    }

    void OnLaterClicked()
    {
        Close();
    }

    void OnNeverClicked()
    {
        PlayerPrefs.SetInt(DKConsts.c_HAS_DECLINED_RATE_APP, 1);
        PlayerPrefs.Save();

        Close();
    }

    void Close()
    {
        gameObject.SetActive(false);
        BuildUIController.CloseRateMyAppWindow();
    }
}
