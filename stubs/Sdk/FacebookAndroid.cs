// Stand-in for the social network sign-in bridge (FacebookAndroid, a Java plugin reached through
// JNI). Nobody is ever signed in: a login attempt fails at once, reported the way the plugin
// reports it, by sending HandleFacebookLoginFailed to the script that handles it. Friends,
// invites and posts need a session, so they do nothing.
using UnityEngine;

public class FacebookAndroid
{
	const string c_NotSignedIn = "Sign-in is not available";

	/// <summary>Never signed in.</summary>
	public bool isSessionOpen
	{
		get { return false; }
	}

	/// <summary>A silent login needs a stored session; there is none, and nothing is reported.</summary>
	public void trySilentlogin()
	{
	}

	public void startLogin()
	{
		SendToReceiver("HandleFacebookLoginFailed", c_NotSignedIn);
	}

	/// <summary>There is no session to close.</summary>
	public void startLogout()
	{
	}

	/// <summary>Needs a session; nothing is loaded.</summary>
	public void loadFriends()
	{
	}

	/// <summary>Needs a session; nothing is sent.</summary>
	public void inviteFriends(string[] args)
	{
	}

	/// <summary>Needs a session; nothing is posted.</summary>
	public void publishStory(string[] args)
	{
	}

	/// <summary>Sends the message to the object whose script handles it, as the plugin's messages to the game do.</summary>
	static void SendToReceiver(string methodName, string value)
	{
		foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (mb.GetType().GetMethod(methodName) != null)
			{
				mb.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
