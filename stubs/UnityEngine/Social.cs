// Stand-in for the Unity engine: Social and the SocialPlatforms interfaces. There is no platform account here:
// sign-in answers with LocalUser.signInResult (false unless a host sets it) and keeps the result.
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
		// What a sign-in answers; the id and name a successful one gives.
		public static bool signInResult;
		public static string signInId = "local-player";
		public static string signInName = "Player";

		bool m_Authenticated;

		public void Authenticate(Action<bool> callback)
		{
			m_Authenticated = signInResult;
			if (callback != null) callback(m_Authenticated);
		}

		public bool authenticated { get { return m_Authenticated; } }
		public string userName { get { return m_Authenticated ? signInName : ""; } }
		public string id { get { return m_Authenticated ? signInId : "0"; } }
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
