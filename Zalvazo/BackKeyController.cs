using UnityEngine;
using System.Collections.Generic;
using System;

// This class is for android back button handling. Not sure what really is the correct
// way of doing this, but in here it works.

// Android back key down does the following:

// Case A:
// If current level is "TitleScreen", does:
//      Close open loading screen dialogs, go back in the patch dialog, or Quit

// Case B:
// If user is in a tutorial or the slap wait, does:
//      Show quit prompt, or close the open dialog window

// Case C:
// Otherwise
// a/ there are items on the stack: closes top item [<-- this is the situation that should be always]
// b/ there are no items on the stack: quits at login, or shows the quit prompt for the current game state

public class BackKeyController : MonoSingleton<BackKeyController>
{
    // Push back key callbacks into stack
    // When back key is down, the callback is called and removed from the stack.
    private List<BackKeyCallback> m_callbacks = new List<BackKeyCallback>();
    
    /// <summary>
    /// Key stored with a pushed callback. NONE on a push matches only a NONE-keyed (or any-key)
    /// lookup, while NONE on a lookup matches every entry.
    /// </summary>
    public enum BackKeyCallbackKey
    {
        NONE,
        DIALOG_WINDOW_CLOSE,
        DIALOG_WINDOW_TIMER_CANCEL,
        PATCH_DIALOG_WINDOW
    };

    /// <summary>
    /// A struct, so entries are copied in and out of the list. Change fields only by replacing the
    /// whole entry.
    /// </summary>
    struct BackKeyCallback
    {
        public BackKeyCallbackKey m_key;
        public System.Action m_callback;
    };

    void Update()
    {
        // Unfortunately KeyCode.Escape is mapped for the back button on all platforms,
        // even though it could make sense on PC
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Title screen
            // NOTE! Don't check BackKeyController.Instance.m_callbacks.Count == 0 here,
            // because the callbacks are compared against a specific key from DialogWindow.cs
            if (Application.loadedLevelName == "TitleScreen")
            {
                // Checked in this order, so only one loading-screen dialog closes per press and
                // Quit is reached only when none of them is open.
                if (LoadingScreen.IsRingtoneDialogActive())
                {
                    LoadingScreen.CloseRingtoneDialog();
                }
                else if (LoadingScreen.IsWallpaperDialogActive())
                {
                    LoadingScreen.CloseWallpaperDialog();
                }
                else if (LoadingScreen.IsWallpaperHelpDialogActive())
                {
                    LoadingScreen.CloseWallpaperHelpDialog();
                }
                else if ( LoadingScreen.GetState() == LoadingScreen.State.Patching &&
                          !LoadingScreenDialogWindow.IsActive() )
                {
                    // Go back the patch dialog if neccesary
                    BackKeyController.Instance.HandleBackKey(BackKeyCallbackKey.PATCH_DIALOG_WINDOW);
                }
                else
                {
                    PlatformUtils.Quit();
                }
            }
            // Tutorials and SlapWait
            else if ( DkUtil.InAnyTutorial ||
                      LoadingScreen.GetState() == LoadingScreen.State.ImpSlap )
            {
                // Unlocks window takes priority
                if (UnlocksWindowIsClosing())
                {
                    // While the unlocks window is closing, the press is dropped entirely, neither
                    // prompting nor closing a dialog.
                    return;
                }

                // If a dialog window is not currently open,
                // handle quit prompt
                if (!DialogWindow.IsShowing())
                {
                    // Returning here keeps the same press from also popping a DIALOG_WINDOW_CLOSE
                    // callback.
                    DialogWindow.ShowQuitAppPrompt();
                    return;
                }

                // Close open dialog window
                HandleBackKey(BackKeyCallbackKey.DIALOG_WINDOW_CLOSE);
            }
            // Game levels
            else
            {
                // Pops the latest callback from the stack if one exists,
                // otherwise prompts depending on the current game state
                HandleBackKey(BackKeyCallbackKey.NONE);
            }
        }
    }
    
    /// <summary>
    /// Appends to the end, which acts as the top of the stack. The same callback pushed twice gives
    /// two entries, and each takes one back press.
    /// </summary>
    public static void PushNavigationCallback(System.Action callback, BackKeyCallbackKey key = BackKeyCallbackKey.NONE)
    {
        BackKeyCallback bkCallback = new BackKeyCallback();
        bkCallback.m_callback = callback;
        bkCallback.m_key = key;
        
        BackKeyController.Instance.m_callbacks.Add(bkCallback);
    }

    /// <summary>
    /// Acts like a back press for the given key, so it may show a quit prompt when the stack is
    /// empty and key is NONE.
    /// </summary>
    public static void GoBack(BackKeyCallbackKey key = BackKeyCallbackKey.NONE)
    {
        BackKeyController.Instance.HandleBackKey(key);
    }

    /// <summary>
    /// Removes only the top entry, and only if its key matches or key is NONE. A non-matching top
    /// entry leaves the list unchanged, even when a matching one lies lower.
    /// </summary>
    public static void RemoveLast(BackKeyCallbackKey key = BackKeyCallbackKey.NONE)
    {
        BackKeyController.Instance.HandleRemoveLast(key);
    }

    /// <summary>
    /// Removes entries from the top down while their delegate target equals target, and stops at
    /// the first that differs. Static delegates have a null Target and are never removed.
    /// </summary>
    public static void RemoveAllLastWithTarget(object target)
    {
        BackKeyController.Instance.HandleRemoveAllLastWithTarget(target);
    }

    public static void ClearCallbacks()
    {
        BackKeyController.Instance.m_callbacks.Clear();
    }

    /// <summary>
    /// With a specific key, lower entries are searched too, so a matching callback buried under
    /// unrelated ones is still taken. If nothing matches, nothing happens, even with a non-empty
    /// stack.
    /// </summary>
    void HandleBackKey(BackKeyCallbackKey key)
    {
        // There is something in the stack (IE. there is a callback set manually via PushNavigationCallback)
        if( m_callbacks.Count > 0)
        {
            // Find latest callback	matching given key.		
            for(int i = m_callbacks.Count - 1; i >= 0; --i)
            {
                // NONE takes the topmost entry whatever its key.
                if( key != BackKeyCallbackKey.NONE && key != m_callbacks[i].m_key)
                {
                    continue;
                }

                // Cache callback
                System.Action action = m_callbacks[i].m_callback;

                // Remove from stack
                m_callbacks.RemoveAt(i);

                // Execute callback
                action();
                
                // At most one callback runs per press.
                break;
            }
        }
        // There is nothing on the stack
        else if (key == BackKeyCallbackKey.NONE)
        {
            // The empty-stack fallbacks run only for NONE. A keyed press with an empty stack falls
            // through to the PATCH branch below or does nothing.
            if (DkUtil.IsCurrentGameState<LoginState>())
            {
                PlatformUtils.Quit();
            }
            else if (DkUtil.IsCurrentGameState<BuildModeState>())
            {
                // Unlocks window takes priority in tutorial
                if (DkUtil.InAnyTutorial && UnlocksWindowIsClosing())
                {
                    return;
                }

                // in dungeon
                DialogWindow.ShowQuitAppPrompt();
            }
            else if (DkUtil.IsCurrentGameState<PvpRaidState>())
            {
                // in raid
                // confirmation;
                DialogWindow.ShowQuitRaidPrompt();
            }
        }
        // Confirmation dialogs etc.
        else if (key == BackKeyCallbackKey.PATCH_DIALOG_WINDOW)
        {
            // The state is checked again here because GoBack can reach this branch from outside
            // Update.
            if (LoadingScreen.GetState() == LoadingScreen.State.Patching)
            {
                LoadingScreen.HandlePatchDialog();
            }
        }
	}

    void HandleRemoveLast(BackKeyCallbackKey key)
    {
        if( m_callbacks.Count > 0 )
        {
            if( key == BackKeyCallbackKey.NONE ||
                key == m_callbacks[m_callbacks.Count - 1].m_key )
            {
                m_callbacks.RemoveAt(m_callbacks.Count - 1); 
            }
        }
    }

    void HandleRemoveAllLastWithTarget(object target)
    {
        for (int i = m_callbacks.Count - 1; i >= 0; --i)
        {
            System.Action action = m_callbacks[i].m_callback;

            if (action.Target != null && action.Target == target)
            {
                m_callbacks.RemoveAt(i);
            }
            else
            {
                break;
            }
        }
    }


    /// <summary>
    /// Returns false when any part of the chain is missing or inactive, so a missing window never
    /// swallows the back press.
    /// </summary>
    static bool UnlocksWindowIsClosing()
    {
        if (BuildUIController.Instance == null)
        {
            return false;
        }

        if (BuildUIController.Instance.UnlocksWindow == null)
        {
            return false;
        }

        SingleUnlockWindow unlockWindow =
            BuildUIController.Instance.UnlocksWindow.GetComponentInChildren<SingleUnlockWindow>();

        if (unlockWindow == null)
        {
            return false;
        }

        if (unlockWindow.gameObject.activeInHierarchy == false)
        {
            return false;
        }

        return unlockWindow.IsClosing;
    }
}
