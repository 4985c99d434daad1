/*
 * Ties a UI element to the listed tutorial sequences. Start registers the GameObject with
 * TutorialController for each sequence, and EndAssociatedTutorial asks the controller to end the
 * current sequence if it matches one of them.
 */
using UnityEngine;

public class UIExceptionObject : MonoBehaviour
{
	public TutorialSequenceID[] tutorialSequences;

	public UIWidget anchorWidget = null;
	public UIAnchor.Side anchorTo = UIAnchor.Side.Bottom;

	protected virtual void Start()
	{
		foreach (TutorialSequenceID tutorialSequence in tutorialSequences)
		{
			TutorialController.Instance.RegisterUIExceptionObject(tutorialSequence, gameObject);
		}
	}

	void EndAssociatedTutorial()
	{
		if (tutorialSequences != null && TutorialController.Instance != null)
		{
			TutorialController.Instance.EndCurrentSequenceUiExceptionMatch(tutorialSequences);
		}
	}
}
