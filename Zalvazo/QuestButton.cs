/*
 * Opens the quest view through the build UI controller when clicked.
 */
using UnityEngine;

public class QuestButton : MonoBehaviour {

	void OnClick () {
		BuildUIController.OpenQuestClicked();
	}
}
