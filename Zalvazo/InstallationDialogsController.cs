/*
 * Says whether the loading screen may offer the ringtone and wallpaper installs. The switch is set
 * on the component in the title scene; with no such component the offers are not made.
 */
using UnityEngine;

public class InstallationDialogsController : MonoBehaviour
{
    public bool ShowDialogs = true;

    private static InstallationDialogsController s_instance;

    public static bool ShowInstallationDialogs
    {
        get { return s_instance != null && s_instance.ShowDialogs; }
    }

    private void Awake()
    {
        if (s_instance != null && s_instance != this)
        {
            gameObject.SetActive(false);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
