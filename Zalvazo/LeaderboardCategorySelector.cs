/*
 * Colors a leaderboard category tab's background; Select and Deselect only swap between two colors
 * set in the inspector.
 */
using UnityEngine;

public class LeaderboardCategorySelector : MonoBehaviour
{
	//instance fields exposed in inspector
	public UILabel Label;
	public UISprite Background;
	public Color SelectedBackgroundColor;
	public Color DeselectedBackgroundColor;

	//instance methods
	public void Select()
	{
		Background.color = SelectedBackgroundColor;
	}
	
	public void Deselect()
	{
		Background.color = DeselectedBackgroundColor;
	}
}
