/*
 * Shows a single dialog with a title, text and up to two optional buttons, and registers Close
 * with the back-key stack while the dialog is open. The active flag is static and shared by all
 * instances, so IsActive reports whether any patch dialog is currently showing.
 */
using UnityEngine;
using System;

public class PatchDialogWindow : MonoBehaviour
{
    public GameObject Window;
    public UILabel Title;
    public UILabel Text;
    public DialogWindow.DialogButton Button1;
    public DialogWindow.DialogButton Button2;

    private Action m_button1Clicked;
    private Action m_button2Clicked;

    private static bool s_isActive = false;  // there's only one patch window

    private void OnButton1Clicked()
    {
        if (m_button1Clicked != null)
        {
            m_button1Clicked.Invoke();
        }

        // Only this button is hidden after its action runs. The window itself stays open until
        // Close is called.
        Button1.Parent.SetActive(false);
    }

    private void OnButton2Clicked()
    {
        if (m_button2Clicked != null)
        {
            m_button2Clicked.Invoke();
        }

        Button2.Parent.SetActive(false);
    }

    public static bool IsActive()
    {
        return s_isActive;
    }

    public void Close()
    {
        if(Window != null && Window.activeSelf)
        {
            Window.SetActive(false);
        }

        // Pops the entry pushed by Show, so the back key no longer routes to this dialog.
        BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.PATCH_DIALOG_WINDOW);
        s_isActive = false;
    }

    public void Show(string title, string text, DialogWindow.DialogButtonParams button1 = null, DialogWindow.DialogButtonParams button2 = null)
    {
        Title.text = title;
        Text.text = text;

        // A null parameter hides the button and clears its stored action, so a callback from an
        // earlier Show cannot fire.
        if (button1 != null)
        {
            Button1.Parent.SetActive(true);
            Button1.Text.text = button1.Text;
            Button1.Background.color = button1.color;
            m_button1Clicked = button1.Clicked;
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
        }
        else
        {
            Button2.Parent.SetActive(false);
            m_button2Clicked = null;
        }

        s_isActive = true;

        Window.SetActive(true);

        // Pressing back while the dialog is shown calls Close.
        BackKeyController.PushNavigationCallback(Close, BackKeyController.BackKeyCallbackKey.PATCH_DIALOG_WINDOW);
    }
}
