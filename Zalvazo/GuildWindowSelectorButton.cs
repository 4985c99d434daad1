/*
 * Holds a guild window selector button's parts and toggles its border colour and badge visibility.
 */
using UnityEngine;

public class GuildWindowSelectorButton : MonoBehaviour
{
	public UISprite Border;
	public GameObject Badge;
	public GuildWindow.SelectorButtonType ButtonType;
	public BoxCollider ButtonCollider;
	
	public bool disabled;
	
	public Color BorderColor
	{
		set
		{
			// Setting the colour without a Border does nothing.
			if(Border != null)
			{
				Border.color = value;
			}
		}
	}
	
	public void ShowBadge()
	{
		Badge.SetActive(true);
	}
	
	public void HideBadge()
	{
		Badge.SetActive(false);
	}
}
