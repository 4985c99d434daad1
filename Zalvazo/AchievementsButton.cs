using UnityEngine;

/// <summary>
/// Open Achievements
/// </summary>
public class AchievementsButton : MonoBehaviour
{
	private void OnClick()
	{
		MenuUIController.ShowAchievementsWindow();
	}
}
