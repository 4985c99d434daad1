/*
 * Plays a loading transition: an intro animation, then either an outro as soon as the scene is
 * ready or a looping wait animation until NotifySceneReady is called. Two flags make the order
 * irrelevant, because whichever comes second (the intro finishing or the scene becoming ready)
 * triggers PlayTransitionOut. After the outro the object deactivates itself and sets the loading
 * screen's next state.
 */
using System.Collections;

using UnityEngine;

public class TransitionScreenController : MonoBehaviour
{	
	public Animation Anim;
	public UILabel LoadingLabel;

	private bool m_sceneReady = false;
	private bool m_transitionInComplete = false;
	
	void Start()
	{
		LoadingLabel.text = StringTables.Ui["LOADING_LOADING"];
	}

	void OnEnable()
	{
		// Both flags are reset on each enable so a reused object starts a fresh transition.
		m_sceneReady = false;
		m_transitionInComplete = false;
		LoadingLabel.gameObject.SetActive(false);
		Anim.wrapMode = WrapMode.Once;
		Anim.Play("null_01");

		AudioController.PostEvent(AudioController.Global.LoadTransStart, 0.0f);
		StartCoroutine(OnCompleteTransitionIn());
	}

	void OnDisable()
	{
		if (Loading3DUI.Instance != null)
		{
			Loading3DUI.Instance.Cleanup();
		}
	}

	public void NotifySceneReady() 
	{ 
		m_sceneReady = true;
		
		if(m_transitionInComplete)
		{
			// Play transition out now
			PlayTransitionOut();
		}
	}
	
	private IEnumerator OnCompleteTransitionIn()
	{
		yield return StartCoroutine(Anim.WhilePlaying());
		ShowLoadingLabel();
		
		m_transitionInComplete = true;
		
		if(m_sceneReady)
		{
			PlayTransitionOut();
		}
		else
		{
			// Play the looping delay animation.
			Anim.wrapMode = WrapMode.Loop;
			Anim.Play("ready_01");
			// LoadingScreen is told that the intro is done only in the waiting case.
			LoadingScreen.NotifyTransitionInComplete();
		}
	}

	private IEnumerator OnCompleteTransitionOut()
	{
		yield return StartCoroutine(Anim.WhilePlaying());
		gameObject.SetActive(false);

		// The post-tutorial EULA state is chosen only in build mode, with that flag set and the
		// tutorial complete; otherwise the state is Null.
		if (DkUtil.IsCurrentGameState<BuildModeState>() && LoginController.UsePostFtueEula && GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_COMPLETE)
		{
			LoadingScreen.SetState(LoadingScreen.State.PostFtueEula);
		}
		else
		{
			LoadingScreen.SetState(LoadingScreen.State.Null);
		}
	}

	private void PlayTransitionOut()
	{
		HideLoadingLabel();
		Anim.wrapMode = WrapMode.Once;
		Anim.Play("active_01");
		
		AudioController.PostEvent(AudioController.Global.LoadTransFinish, 0.0f);
		StartCoroutine(OnCompleteTransitionOut());
		
		if(MonoSingleton<WhatsNewWindow>.Instance != null && MonoSingleton<WhatsNewWindow>.Instance.PlayWhatsNewVO)
		{
			AudioController.PostEvent(AudioController.Voice.WhatsNew, 0.0f);
			// Cleared so the voice line plays only once.
			MonoSingleton<WhatsNewWindow>.Instance.PlayWhatsNewVO = false;
		}
		
		CameraController cameraMover = (CameraController)FindObjectOfType(typeof(CameraController));
		cameraMover.ZoomToInitialCameraHeight();

		DKQuality.ResumeQualityUpdate();
	}

	public void ShowLoadingLabel()
	{
		LoadingLabel.gameObject.SetActive(true);
	}

	public void HideLoadingLabel()
	{
		LoadingLabel.gameObject.SetActive(false);
	}

}
