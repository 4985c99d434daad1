/*
 * Places a confirm/cancel button pair around a target object and forwards their clicks to the
 * build manager. AttachToGameObject pins each button's parent to the target through a
 * FloatingUIController, with the two buttons on opposite sides. SetBuildButtonCallback and
 * SetCancelButtonCallback send button messages to another object through UIButtonMessage. When a
 * confirm leaves the cursor open, the confirm button pulses and the cancel button's alpha tween is
 * switched on. Cancelling pulses the cancel button and switches on the confirm button's alpha
 * tween.
 */
using UnityEngine;

[RequireComponent(typeof(FloatingUIController))]
public class BuildButtonsController : MonoBehaviour
{
	public UIButton ConfirmButton;
	public UIButton CancelButton;
	public float MinButtonSpacing = 1.5f;
	
	private void Awake()
	{
		PanelManager.AddToPanel(gameObject, PanelManager.Panel.Popup);

		// Hide the Cancel button if the main tutorial is running.  Confirm does nothing in the main tutorial.
		if (DkUtil.InMainTutorial)
		{
			CancelButton.gameObject.SetActive(false);
		}
	}
	
	private void OnDestroy()
	{
	}
	
	public void AttachToGameObject(GameObject attachedObject, Vector3 worldOffset, float buttonSpacing)
	{
		// Offset the buttons in local space so they stay the same distance from each other.
		Vector3 localOffset = new Vector3(Mathf.Max(buttonSpacing, MinButtonSpacing)*0.5f, 0.0f, 0.0f);
		
		FloatingUIController confirmController = GetButtonFloatingUIComponent(ConfirmButton);
		confirmController.AttachedObject = attachedObject;
		// Each button is moved half the spacing to one side, and the spacing is never less than
		// MinButtonSpacing. For example, a spacing of 1 becomes max(1, 1.5) * 0.5 = 0.75, so
		// confirm sits 0.75 to the left of worldOffset and cancel 0.75 to the right, 1.5 apart.
		confirmController.worldOffset = worldOffset - localOffset;
		confirmController.Billboard = true;
		
		FloatingUIController cancelController = GetButtonFloatingUIComponent(CancelButton);
		cancelController.AttachedObject = attachedObject;
		cancelController.worldOffset = worldOffset + localOffset;
		cancelController.Billboard = true;
	}
	
	public void SetBuildButtonCallback(GameObject target, string functionName)
	{
		SetButtonCallback(ConfirmButton, target, functionName);
	}
	
	public void SetCancelButtonCallback(GameObject target, string functionName)
	{
		SetButtonCallback(CancelButton, target, functionName);
	}
	
	private void OnConfirmClicked()
	{
		// Each of these early returns drops the click without any feedback: no build manager, an
		// invalid cursor position, or a tutorial step that does not allow building.
		if(GameManager.BuildManager == null)
		{
			return;
		}
		
		if(!GameManager.BuildManager.BuildCursor.IsPositionValid)
		{
			return;
		}

		if (DkUtil.InMainTutorial && !MonoSingleton<TutorialController>.Instance.CanBuild())
		{
			return;
		}
		
		// A false result means the cursor is still open, so the buttons give visual feedback
		// instead of going away.
		bool closed = GameManager.BuildManager.CursorConfirmClicked();

		if (!closed)
		{
			// Pulse the button.
			TweenScale scaleComponent = ConfirmButton.GetComponent<TweenScale>();
			if (scaleComponent != null)
			{
				// Reset before Play makes the pulse start over even if an earlier pulse is still
				// running.
				scaleComponent.Reset();
				scaleComponent.Play(false);
			}
			
			// Highlight the cancel button.
			TweenAlpha cancelTween = CancelButton.GetComponent<TweenAlpha>();
			if (cancelTween != null)
			{
				cancelTween.enabled = true;
			}
		}
	}
	
	 private void OnCancelClicked()
	{
		GameManager.BuildManager.CursorCancelClicked();

		// Pulse the button.
		TweenScale scaleComponent = CancelButton.GetComponent<TweenScale>();
		if (scaleComponent != null)
		{
			scaleComponent.Reset();
			scaleComponent.Play(false);
		}
		
		// Gray out the confirm button.
		TweenAlpha confirmTween = ConfirmButton.GetComponent<TweenAlpha>();
		if (confirmTween != null)
		{
			confirmTween.enabled = true;
		}
	}

	/// <summary>
	/// Destroys the whole object, so both buttons and this controller go away together.
	/// </summary>
	private void TweenOutFinished()
	{
		Destroy(gameObject);
	}
	
	private void SetButtonCallback(UIButton button, GameObject target, string functionName)
	{
		// An existing UIButtonMessage is reused, so calling this again replaces the target and
		// function instead of adding another component.
		UIButtonMessage messageComponent = button.GetComponent<UIButtonMessage>();
		
		if (messageComponent == null)
		{
			messageComponent = button.gameObject.AddComponent<UIButtonMessage>();
		}
		messageComponent.target = target;
		messageComponent.functionName = functionName;
	}

	private FloatingUIController GetButtonFloatingUIComponent(UIButton button)
	{
		// The floating controller goes on the button's parent, so the button needs a parent, and
		// the parent is the object that gets positioned.
		GameObject targetObject = button.transform.parent.gameObject;
		FloatingUIController controller = targetObject.GetComponent<FloatingUIController>();
		if (controller == null)
		{
			controller = targetObject.AddComponent<FloatingUIController>();
			controller.UpdateRate = 0.0f; // Lock the UI position to the attached object to prevent bobbing when the camera moves.
		}

		return controller;
	}
}
