/*
 * Handles the click message sent to this button's GameObject.
 */
using UnityEngine;

public class MoveButton : MonoBehaviour {

	void OnClick () {
	
	}
}
