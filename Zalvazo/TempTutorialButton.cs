using UnityEngine;

/// <summary>
/// Start the Tutorial
/// </summary>
public class TempTutorialButton : MonoBehaviour {

	private void OnClick()
	{
		MonoSingleton<TutorialController>.Instance.StartTutorialSequence(TutorialSequenceID.TUTORIAL_WELCOME);
	}
}
