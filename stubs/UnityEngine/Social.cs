// Stand-in for the Unity engine: Social and the SocialPlatforms interfaces. There is no platform account here:
// sign-in answers yes with the PLATFORM_SIGN_IN setting at 1 (or LocalUser.signInResult set by a host), else no,
// and keeps the result; a signed-in player's id is made once on this device and kept in PlayerPrefs.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser s_LocalUser = new LocalUser();

		public static ILocalUser localUser { get { return s_LocalUser; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState
	{
		Online = 0,
		OnlineAndAway = 1,
		OnlineAndBusy = 2,
		Offline = 3,
		Playing = 4
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public class LocalUser : ILocalUser
	{
		// What a sign-in answers besides the setting; the name a successful one gives (its id is the device's).
		public static bool signInResult;
		public static string signInName = "Player";
		const string c_IdKey = "EngineStandIn.PlatformPlayerId";

		bool m_Authenticated;

		public void Authenticate(Action<bool> callback)
		{
			m_Authenticated = signInResult || Environment.GetEnvironmentVariable("PLATFORM_SIGN_IN") == "1";
			if (m_Authenticated && !PlayerPrefs.HasKey(c_IdKey))
			{
				PlayerPrefs.SetString(c_IdKey, ((BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) & long.MaxValue) | 1).ToString());
				PlayerPrefs.Save();
			}
			if (callback != null) callback(m_Authenticated);
		}

		public bool authenticated { get { return m_Authenticated; } }
		public string userName { get { return m_Authenticated ? signInName : ""; } }
		public string id { get { return m_Authenticated ? PlayerPrefs.GetString(c_IdKey) : "0"; } }
		public bool isFriend { get { return false; } }
		public UserState state { get { return m_Authenticated ? UserState.Online : UserState.Offline; } }
		public Texture2D image { get { return null; } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static bool showsCompletionBanner;

		public static void ShowDefaultAchievementCompletionBanner(bool value) { showsCompletionBanner = value; }

		public static void ResetAllAchievements(Action<bool> callback)
		{
			if (callback != null) callback(Social.localUser.authenticated);
		}
	}
}
