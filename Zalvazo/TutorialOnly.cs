/*
 * Shows its GameObject only while DkUtil.InMiniTutorial holds, rechecking when enabled and
 * whenever the tutorial sequence changes.
 */
using UnityEngine;

public class TutorialOnly : MonoBehaviour 
{

	void Awake()
	{
		TutorialController.CurrentSequenceChanged += UpdateVisibility;
	}

	void OnDestroy()
	{
		TutorialController.CurrentSequenceChanged -= UpdateVisibility;
	}

	void OnEnable()
	{
		UpdateVisibility();
	}

	void UpdateVisibility()
	{
		gameObject.SetActive(DkUtil.InMiniTutorial);
	}
}
