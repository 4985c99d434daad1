/*
 * The game's side of the Android platform games service (sign-in, friends, achievements,
 * leaderboards). Sign-in and the player's identity come from the engine's Social.localUser; the
 * service's own screens and invitations go to the device through JNI. Achievement progress reported
 * here is kept and handed back by LoadAchievements. A sign-out is reported to the default sign-in
 * callback, as the platform reports it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AndroidPlatformServicesController
{
    private const string c_GAMES_CLASS = "com.zalvazo.android.GamesServices";

    /// <summary>
    /// A platform friend; score is the friend's level on the platform.
    /// </summary>
    public class Friend : IUserProfile
    {
        public long score;
        public string userName { get; set; }
        public string id { get; set; }
        public bool isFriend { get { return true; } }
        public UserState state { get; set; }
        public Texture2D image { get; set; }
    }

    private class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
        public bool hidden { get { return false; } }
        public DateTime lastReportedDate { get; set; }
    }

    private static AndroidPlatformServicesController s_instance;

    private bool m_isSignedIn;
    private Action<bool> m_defaultSignInCallback;
    private readonly List<Friend> m_friends = new List<Friend>();
    private readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();

    public static AndroidPlatformServicesController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new AndroidPlatformServicesController();
            }
            return s_instance;
        }
    }

    public List<Friend> Friends
    {
        get { return m_friends; }
    }

    /// <summary>
    /// Called with the sign-in state when it changes outside a SignIn call (a sign-out).
    /// </summary>
    public void SetSignInDefaultCallback(Action<bool> callback)
    {
        m_defaultSignInCallback = callback;
    }

    public void SignIn(Action<bool> callback)
    {
        Social.localUser.Authenticate(success =>
        {
            m_isSignedIn = success;
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public void SignOut()
    {
        m_isSignedIn = false;
        m_friends.Clear();
        using (AndroidJavaClass games = new AndroidJavaClass(c_GAMES_CLASS))
        {
            games.CallStatic("signOut");
        }
        // The platform reports the sign-out like any other change of sign-in state.
        if (m_defaultSignInCallback != null)
        {
            m_defaultSignInCallback(false);
        }
    }

    public bool IsSignedIn()
    {
        return m_isSignedIn && Social.localUser.authenticated;
    }

    public string CurrentPlayerId()
    {
        return IsSignedIn() ? Social.localUser.id : string.Empty;
    }

    public void LoadFriends(Action<bool> callback)
    {
        bool success = IsSignedIn();
        if (!success)
        {
            m_friends.Clear();
        }
        if (callback != null)
        {
            callback(success);
        }
    }

    public void InviteFriends(string message)
    {
        if (!IsSignedIn())
        {
            return;
        }
        using (AndroidJavaClass games = new AndroidJavaClass(c_GAMES_CLASS))
        {
            games.CallStatic("inviteFriends", message);
        }
    }

    public void ReportProgress(string achievementId, double percentCompleted, Action<bool> callback)
    {
        bool success = IsSignedIn();
        if (success)
        {
            Achievement achievement;
            if (!m_achievements.TryGetValue(achievementId, out achievement))
            {
                achievement = new Achievement();
                achievement.id = achievementId;
                m_achievements.Add(achievementId, achievement);
            }
            achievement.percentCompleted = Math.Min(100.0, Math.Max(achievement.percentCompleted, percentCompleted));
            achievement.lastReportedDate = DateTime.Now;
        }
        if (callback != null)
        {
            callback(success);
        }
    }

    public void LoadAchievements(Action<IAchievement[]> callback)
    {
        IAchievement[] achievements = new IAchievement[m_achievements.Count];
        int i = 0;
        foreach (Achievement achievement in m_achievements.Values)
        {
            achievements[i++] = achievement;
        }
        if (callback != null)
        {
            callback(achievements);
        }
    }

    public void ShowAchievementsUI()
    {
        using (AndroidJavaClass games = new AndroidJavaClass(c_GAMES_CLASS))
        {
            games.CallStatic("showAchievements");
        }
    }

    public void ShowAllLeaderboardsUI()
    {
        using (AndroidJavaClass games = new AndroidJavaClass(c_GAMES_CLASS))
        {
            games.CallStatic("showLeaderboards");
        }
    }
}
