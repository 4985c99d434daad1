/*
 * Toggles Android platform sign-in. A click signs out when logged_in is set; otherwise it starts
 * authentication, and the callback stores the result. UpdateUI finds the button by its scene name
 * and swaps its sprite.
 */
using UnityEngine;

public class GooglePlayButton : MonoBehaviour
{
	private bool logged_in = false;
	
	void OnClick()
	{
		if (logged_in)
		{
			MonoSingleton<SocialController>.Instance.SignoutAndroidPlatform();
			// Sign-out updates the state right away instead of waiting for a callback.
			logged_in = false;
			UpdateUI();
		}
		else
		{
			MonoSingleton<SocialController>.Instance.AuthenticateAndroidPlatformServices(GP_ProcessAuthentication);
		}
	}
	
	public void GP_ProcessAuthentication(bool success)
	{
		logged_in = success;
		UpdateUI();
	}
	
	private void UpdateUI()
	{
		GameObject obj = GameObject.Find ("Google Play Button");
		if (obj)
		{
			UISprite sprite = obj.GetComponentInChildren<UISprite>() as UISprite;
			if (sprite)
			{
				sprite.spriteName = logged_in ? "button-g+disabled" : "button-g+normal";
			}
		}
	}
}
