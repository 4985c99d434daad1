/*
 * Drives a modal dialog over the loading screen with a title, body text and up to two buttons
 * whose click callbacks come from the caller. Either Show overload pauses the tutorial, fills the
 * labels, lays out the buttons and raises the static active flag. Close hides the window, clears
 * the flag and resumes the tutorial unless the game is in the dungeon-visit state. The click
 * handlers run the stored callbacks and post a sound.
 */
using UnityEngine;
using System;

public class LoadingScreenDialogWindow : MonoBehaviour
{
	public GameObject Window;
	public UILabel Title;
	public UILabel Text;
	public DialogWindow.DialogButton Button1;
	public DialogWindow.DialogButton Button2;
	
	public Transform LeftButtonSlot;
	public Transform RightButtonSlot;
	public Transform CenterButtonSlot;
	
	private Action m_button1Clicked;
	private Action m_button2Clicked;
	/// <summary>
	/// Static, so IsActive reports an open dialog across all instances; only Show sets it and only
	/// Close clears it.
	/// </summary>
	private static bool s_isActive = false;

	void OnButton1Clicked()
	{
		if(m_button1Clicked != null)
		{
			m_button1Clicked();
			
			// The sound is picked by comparing Button1's label, read after the callback has run,
			// with the pre-patch reconnect string; no sound plays when no callback is stored.
			if(LoadingScreen.PrepatchStrings.GetValue("DIALOG_RECONNECT") == Button1.Text.text)
			{
				AudioController.PostEvent(AudioController.Ui.ReconnectApp);
			}
			else
			{
				AudioController.PostEvent(AudioController.Ui.Clicked);
			}
		}

		// Button1 is hidden on every click, with or without a callback, while OnButton2Clicked
		// leaves Button2 visible.
		Button1.Parent.SetActive(false);
	}

	void OnButton2Clicked()
	{
		if(m_button2Clicked != null)
		{
			m_button2Clicked();
			AudioController.PostEvent(AudioController.Ui.Clicked);
		}
	}

	public static bool IsActive() { return s_isActive; }

	public void Close()
	{
		if(!DkUtil.IsCurrentGameState<VisitDungeonState>())
		{
			TutorialController.ResumeTutorial();
		}
		Window.SetActive(false);
		s_isActive = false;
	}

	public void Show(string title, string text, DialogWindow.DialogButtonParams button1 = null)
	{
		TutorialController.PauseTutorial();
		Title.text = title;
		Text.text = text;
		
		if (button1 != null)
		{
			Button1.Parent.SetActive(true);
			Button1.Text.text = button1.Text;
			Button1.Background.color = button1.color;
			m_button1Clicked = button1.Clicked;
			// A lone button goes to the center slot and Button2 is hidden below; the two-button
			// overload uses the left and right slots instead.
			Button1.Parent.transform.localPosition = CenterButtonSlot.localPosition;
		}
		else
		{
			Button1.Parent.SetActive(false);
			m_button1Clicked = null;
		}

		Button2.Parent.SetActive(false);
		s_isActive = true;
		Window.SetActive(true);
	}
	
	public void Show(string title, string text, DialogWindow.DialogButtonParams button1, DialogWindow.DialogButtonParams button2)
	{
		TutorialController.PauseTutorial();
		Title.text = title;
		Text.text = text;
		if (button1 != null)
		{
			Button1.Parent.SetActive(true);
			Button1.Text.text = button1.Text;
			Button1.Background.color = button1.color;
			m_button1Clicked = button1.Clicked;
			Button1.Parent.transform.localPosition = LeftButtonSlot.localPosition;
		}
		else
		{
			Button1.Parent.SetActive(false);
			m_button1Clicked = null;
		}

		if (button2 != null)
		{
			Button2.Parent.SetActive(true);
			Button2.Text.text = button2.Text;
			Button2.Background.color = button2.color;
			m_button2Clicked = button2.Clicked;
			Button2.Parent.transform.localPosition = RightButtonSlot.localPosition;
		}
		else
		{
			Button2.Parent.SetActive(false);
			m_button2Clicked = null;
		}
		
		s_isActive = true;
		Window.SetActive(true);
	}
}
