// Stand-in for the social network sign-in bridge (FacebookAndroid, a Java plugin reached through
// JNI). A login always succeeds, as a user id made once on this device and kept in PlayerPrefs (as
// the SDK environment's ids are); a silent login opens the session again once signed in on this
// device, until a logout. Each outcome is reported the way the plugin reports it, by sending its
// message to the script that handles it. The friends are the ones named in the SOCIAL_FRIENDS
// setting ("id:name,id:name", other devices' user ids); invites and posts reach nobody.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookAndroid
{
	const string c_UserIdKey = "SdkStandIn.SocialUserId";
	const string c_SignedInKey = "SdkStandIn.SocialSignedIn";

	bool m_sessionOpen;

	public bool isSessionOpen
	{
		get { return m_sessionOpen; }
	}

	/// <summary>Opens the session again, silently, when this device is signed in.</summary>
	public void trySilentlogin()
	{
		if (PlayerPrefs.GetInt(c_SignedInKey, 0) == 1)
			Open();
	}

	public void startLogin()
	{
		PlayerPrefs.SetInt(c_SignedInKey, 1);
		PlayerPrefs.Save();
		Open();
	}

	public void startLogout()
	{
		m_sessionOpen = false;
		PlayerPrefs.DeleteKey(c_SignedInKey);
		PlayerPrefs.Save();
		SendToReceiver("HandleFacebookLoggedOut", string.Empty);
	}

	/// <summary>The friends of the setting, each with the game installed; none without a session.</summary>
	public void loadFriends()
	{
		if (!m_sessionOpen)
		{
			SendToReceiver("HandleFacebookFriendsFailed", null);
			return;
		}
		List<object> friends = new List<object>();
		foreach (string entry in (Environment.GetEnvironmentVariable("SOCIAL_FRIENDS") ?? "").Split(','))
		{
			string[] idName = entry.Split(new[] { ':' }, 2);
			if (idName[0].Trim().Length > 0)
				friends.Add(new { id = idName[0].Trim(), name = idName.Length > 1 ? idName[1].Trim() : idName[0].Trim(), installed = true });
		}
		SendToReceiver("HandleFacebookFriendsRetrieved", Newtonsoft.Json.JsonConvert.SerializeObject(new { data = friends }));
	}

	/// <summary>No network to send to; nothing is sent.</summary>
	public void inviteFriends(string[] args)
	{
	}

	/// <summary>No network to post to; nothing is posted.</summary>
	public void publishStory(string[] args)
	{
	}

	void Open()
	{
		m_sessionOpen = true;
		string id = PlayerPrefs.GetString(c_UserIdKey, string.Empty);
		if (id.Length == 0)
		{
			id = ((BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) & long.MaxValue) | 1).ToString();
			PlayerPrefs.SetString(c_UserIdKey, id);
			PlayerPrefs.Save();
		}
		SendToReceiver("HandleFacebookLoginResponse", id);
	}

	/// <summary>Sends the message to the object whose script handles it, as the plugin's messages to the game do.</summary>
	static void SendToReceiver(string methodName, string value)
	{
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (mb.GetType().GetMethod(methodName) != null)
			{
				mb.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
