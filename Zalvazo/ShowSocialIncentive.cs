/*
 * Prompts at startup about a social sign-in gem reward, and grants that reward later on request.
 * Start runs its check once per process. It is throttled by a launch counter kept in PlayerPrefs,
 * and it only prompts players who have finished the tutorial, have not been granted the incentive
 * and are not authenticated. A separate static flag, set through SetShouldShowReward, lets
 * CheckShowReward show the reward prompt and add the gems.
 */
using UnityEngine;

public class ShowSocialIncentive : MonoBehaviour
{
    /// <summary>
    /// Static, so only the first Start in a process does the check, even if the component is
    /// created again.
    /// </summary>
    private static bool m_didAttemptToShow = false;
    private static bool s_shouldShowReward;

    public static void SetShouldShowReward(bool value)
    {
        s_shouldShowReward = value;
    }

    /// <summary>
    /// Returns true only when the flag is set and a player exists. The flag is then cleared, so
    /// each SetShouldShowReward(true) leads to at most one grant.
    /// </summary>
    public static bool CheckShowReward()
    {
        if (s_shouldShowReward)
        {
            if (GameManager.CurrentPlayer != null)
            {
                DialogWindow.ShowSocialIncentiveFreeGemsRewardPrompt();
                GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, GameManager.CoreData.social_incentive_gem_rewards, "social_incentive_grant.");
                SetShouldShowReward(false);
                return true;
            }
        }
        return false;
    }

    private void Start()
    {
        if(m_didAttemptToShow)
        {
            return;
        }

        int timesAttemptedWithoutSuccess = PlayerPrefs.GetInt("social_incentive_times_attempted", 0);

        // With a login count of 3: a stored 0 attempts and stores 1. Stored 1 and 2 skip and store
        // 2 and 3. Stored 3 attempts, resets and stores 1, so an attempt happens every third
        // start.
        bool shouldAttempt = ((timesAttemptedWithoutSuccess % GameManager.CoreData.social_incentive_login_count) == 0);
        if (shouldAttempt)
        {
            timesAttemptedWithoutSuccess = 0;
        }

        if (shouldAttempt && GameManager.CurrentPlayer.saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_COMPLETE && !GameManager.CurrentPlayer.granted_social_incentive)
        {
            if (!MonoSingleton<SocialController>.Instance.GC_IsUserAuthenticated())
            {
                DialogWindow.ShowSocialIncentiveFreeGemsPrompt();
            }
        }

        timesAttemptedWithoutSuccess += 1;
        PlayerPrefs.SetInt("social_incentive_times_attempted", timesAttemptedWithoutSuccess);

        m_didAttemptToShow = true;
    }
}
