using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "what's new" window: lists the core data's new_features, one per entry slot. It offers
/// itself once per client version; the settings can open it at any time.
/// </summary>
public class WhatsNewWindow : MonoSingleton<WhatsNewWindow>
{
    public const string c_WHATS_NEW_SHOWN_VERSION_KEY = "whats_new_shown_version";

    [Serializable]
    public class EntrySlot
    {
        public GameObject Root;
        public UISprite Icon;
        public UILabel Title;
        public UILabel Description;
    }

    public GameObject WindowRoot;
    public List<EntrySlot> Entries = new List<EntrySlot>();

    /// <summary>
    /// Set when the window will be offered at this start, so the voice-over plays once the
    /// loading transition ends; cleared by whoever plays it.
    /// </summary>
    public bool PlayWhatsNewVO;

    /// <summary>
    /// True when there are new features and they have not been shown for this client version.
    /// </summary>
    public bool ShouldShow
    {
        get
        {
            return GameManager.CoreData != null && GameManager.CoreData.new_features.Count > 0
                && PlayerPrefs.GetString(c_WHATS_NEW_SHOWN_VERSION_KEY, string.Empty) != ClientNet.VersionString;
        }
    }

    protected override void SingletonAwake()
    {
        PlayWhatsNewVO = ShouldShow;
    }

    public void OpenWindow()
    {
        List<CoreData.WhatsNewEntry> features = GameManager.CoreData.new_features;

        for (int i = 0; i < Entries.Count; i++)
        {
            EntrySlot slot = Entries[i];
            bool used = i < features.Count;
            slot.Root.SetActive(used);

            if (used)
            {
                slot.Icon.spriteName = features[i].icon;
                slot.Title.text = StringTables.Ui[features[i].title];
                slot.Description.text = StringTables.Ui[features[i].desc];
            }
        }

        WindowRoot.SetActive(true);
        // The back key closes it, as it does the other windows.
        BackKeyController.PushNavigationCallback(OnCloseClicked);

        PlayerPrefs.SetString(c_WHATS_NEW_SHOWN_VERSION_KEY, ClientNet.VersionString);
        PlayerPrefs.Save();
    }

    void OnCloseClicked()
    {
        // Closed by its button, its back-key entry goes too (the back key has taken it already otherwise).
        BackKeyController.RemoveAllLastWithTarget(this);
        WindowRoot.SetActive(false);

        // Opened by the build UI's state, it is closed through it; opened from the settings, there
        // is no state to leave.
        if (BuildUIController.CurrentState == BuildUIController.State.WhatsNew)
        {
            BuildUIController.CloseWhatsNewClicked();
        }
    }
}
