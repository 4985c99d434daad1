/*
 * Colors a settings tab with the selected or deselected background; SettingsWindow matches tabs by
 * their Label text.
 */
using UnityEngine;
public class SettingsSelector : MonoBehaviour 
{
	public UILabel Label;
	public UISprite Background;
	
	public Color SelectedBackgroundColor;
	public Color DeselectedBackgroundColor;
	
	public void Select() 
	{
		Background.color = SelectedBackgroundColor;
	}
	
	public void Deselect()
	{
		Background.color = DeselectedBackgroundColor;
	}
}
