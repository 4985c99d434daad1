/*
 * Opens the raid view through the build UI controller when clicked.
 */
using UnityEngine;

public class RaidButton : MonoBehaviour {

	void OnClick () {
		BuildUIController.OpenRaidClicked();
	}
}
