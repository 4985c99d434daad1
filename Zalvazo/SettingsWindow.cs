/*
 * Drives the full-screen settings window. Tabs pick the main or support page, and buttons open
 * info pages or external web views. Every page change goes through PrepMenu, which deactivates all
 * pages before one is turned on. Sub-pages push a back-key callback that restores their parent
 * page. Titled info pages shift the scrollbar and the clipping panel, and
 * DisableTitleAndMovePanelUp undoes those shifts once, using the title's active state and
 * m_panelMovedDown. The Facebook toggle follows SocialController through events that are
 * subscribed in DoAwake and removed in DoDestroy.
 */
using UnityEngine;

public class SettingsWindow : FullScreenUIWindow
{
	/// <summary>
	/// Each offset is applied when the title or the shifted panel is shown and reversed when it is
	/// hidden, so applies and reverses must stay paired.
	/// </summary>
	private const float c_scrollbarPositionOffset = 60.0f;
	private const float c_panelPositionOffset = 15.0f;
	private const float c_panelWidthOffset = 80.0f;

	#region Page Enums
	private enum SettingsPageType
	{
		INFO,
		SETTINGS
	}
	#endregion

	#region Members
	
	/// <summary>
	/// Settings
	/// </summary>
	public UIScrollBar Scrollbar;
	public UIAnchor ScrollbarAnchor;
	public UIStretch ScrollBarStretch;
	public GameObject Panel;
	public GameObject TitleParent;
	public UILabel Title;
	public GameObject CategoryTitleParent;
	
	// All the pages
	public GameObject MainMenu;
	public GameObject SupportMenu;
	public GameObject AboutMenu;
	public GameObject UsageMenu;
	public GameObject CreditsMenu;
	public GameObject ContactMenu;
	public GameObject ReportMenu;
	public GameObject FormMenu;
	
	public GameObject GameCenterButton;
	public ToggleButton FacebookButton;

	public GameObject BackButton;
	
	public SettingsSelector[] Selectors;
	
	/// <summary>
	/// True while MovePanelDown's clip change is in effect, so MovePanelUp reverses it only once.
	/// </summary>
	private bool m_panelMovedDown;

	/// <summary>
	/// Display text of the selected tab. It starts empty so the first OnSelectionChange always
	/// proceeds.
	/// </summary>
	private string menuSelected = string.Empty;
	#endregion
	
	protected override void DoAwake()
	{
		GameCenterButton.GetComponentInChildren<UILabel>().text = StringTables.Ui[SocialController.isDeviceAmazon() ? "SETTINGS_AMAZON_GAMECIRCLE" : "SETTINGS_GOOGLE_PLAY_GAMES"];
		UISprite socialIcon = GetIconSprite(GameCenterButton);
		socialIcon.spriteName = SocialController.isDeviceAmazon() ? "icon_gamecircle" : "icon_google_play";
		Rect inner = socialIcon.GetAtlasSprite().inner;
		// Keeps the icon's width and derives the height from the sprite's inner aspect ratio: a
		// width of 40 with an inner rect of 80 by 60 gives 40 / 80 * 60 = 30.
		float scale = socialIcon.transform.localScale.x / inner.width * inner.height;
		socialIcon.transform.localScale = new Vector3(socialIcon.transform.localScale.x, scale, socialIcon.transform.localScale.z);
		socialIcon.Update();

		SocialController.Instance.OnFacebookLogin += SocialController_OnFacebookLogin;
		SocialController.Instance.OnFacebookLoggedOut += SocialController_OnFacebookLoggedOut;
		SetupFacebookButton(FacebookButton);
	}

    /// <summary>
    /// Returns the first child sprite on an object named Icon, or null if there is none.
    /// </summary>
    private UISprite GetIconSprite(GameObject b)
    {
        UISprite[] sprites = b.GetComponentsInChildren<UISprite>();
        foreach (var s in sprites)
        {
            if (s.gameObject.name == "Icon")
            {
                return s;
            }
        }
        return null;
    }

	protected override void DoStart()
	{
	}

	protected override void DoEnable()
	{
		// Tabs are matched by localized text, so the main page is opened by passing the
		// SETTINGS_TITLE string; if that tab is already selected, nothing is redone.
		OnSelectionChange(StringTables.Ui["SETTINGS_TITLE"]);
	}

	protected override void DoDestroy()
	{
		if (SocialController.Instance != null)
		{
			SocialController.Instance.OnFacebookLogin -= SocialController_OnFacebookLogin;
			SocialController.Instance.OnFacebookLoggedOut -= SocialController_OnFacebookLoggedOut;
		}
	}
	
	#region Unity DO and Peers
	
	private void OnApplicationPause(bool pause)
	{
		// The flag is ignored, so the login state is re-read on both pause and resume.
		UpdateFacebookButton(FacebookButton);
	}
	
	#endregion
	
	#region Public Methods
	
	public void ShowNegativeFeedbackForm()
	{
		// Opens the contact page first, which also pushes its back callback, then switches its
		// FormView to the negative feedback form.
		OnContactClicked();
		FormMenu.GetComponent<FormView>().ShowNegativeFeedbackForm();
	}

	public static void SetupFacebookButton(ToggleButton facebookButton)
	{
		facebookButton.OnText = StringTables.Guild["FACEBOOK_LOGIN"];
		facebookButton.OffText = StringTables.Guild["FACEBOOK_LOGOUT"];
		facebookButton.OnCallback = SocialController.Instance.FacebookLogout;
		facebookButton.OffCallback = SocialController.Instance.FacebookButtonLogin;
		
		bool authenticated = SocialController.Instance.FacebookAuthenticated;
		facebookButton.InitialState = authenticated ? ToggleButton.ToggleState.ON : ToggleButton.ToggleState.OFF;
		// The button is hidden whenever the FACEBOOK system switch is off, whatever the login
		// state.
		facebookButton.gameObject.SetActive(DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK));
	}
	
	public static void UpdateFacebookButton(ToggleButton facebookButton)
	{
		// Does nothing when no SocialController exists, and uses SetToggleState to change a button
		// that is already set up.
		if (SocialController.Instance != null)
		{
			bool authenticated = SocialController.Instance.FacebookAuthenticated;
			facebookButton.SetToggleState(authenticated ? ToggleButton.ToggleState.ON : ToggleButton.ToggleState.OFF);
			facebookButton.gameObject.SetActive(DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK));
		}
	}
	
	#endregion
	
	#region Button Events
	private void OnSelectorClick(GameObject selectorObj)
	{
		SettingsSelector selector = selectorObj.GetComponent<SettingsSelector>();
		if (selector != null)
		{
			OnSelectionChange(selector.Label.text);
		}
	}
	
	private void OnCloseButtonClicked()
	{
		// do NOT update the build window when we're not in build mode
		if (DkUtil.IsCurrentGameState<BuildModeState>())
		{
			// Title offsets and the panel clip are restored, the back stack is cleared, and the
			// main page is shown so the window reopens on it.
			DisableTitleAndMovePanelUp();

			if (CategoryTitleParent.activeSelf)
			{
				DisableCategoryTitle();
			}

			// clear all back key callbacks
			BackKeyController.ClearCallbacks();
			
			MenuUIController.HideSettingsMenu();
			ShowMainMenu();
		}
	}

	private void OnBackButtonClicked()
	{
		// Undoing the title and panel shifts first leaves a plain layout for the page that the
		// popped callback shows, such as ShowMainMenu or ShowSupportMenu.
		DisableTitleAndMovePanelUp();
		BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnWhatsNewClicked()
	{
		// Outside build mode the close step does nothing, but What's New still opens.
		OnCloseButtonClicked();
		
		if (WhatsNewWindow.Instance != null)
		{
			WhatsNewWindow.Instance.OpenWindow();
		}
	}
	
	private void OnAboutClicked()
	{
		TelemetryManager.LogHelpUIClicked("about");
		ShowAboutMenu();
		// About, usage and credits return to the main page on back; contact and report return to
		// the support page.
		BackKeyController.PushNavigationCallback(ShowMainMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnEULAClicked()
	{
		TelemetryManager.LogHelpUIClicked("eula");
		ShowEULA();
	}
	
	private void OnTermsClicked()
	{
		TelemetryManager.LogHelpUIClicked("terms");
		ShowTerms();
	}
	
	private void OnPrivacyClicked()
	{
		TelemetryManager.LogHelpUIClicked("privacy");
		ShowPrivacy();
	}
	
	private void OnFAQClicked()
	{
		TelemetryManager.LogHelpUIClicked("faq");
		ShowFAQ();
	}
	
	private void OnTRUSTeClicked()
	{
		ShowTRUSTe();
	}
	
	private void OnForumsClicked()
	{
		TelemetryManager.LogHelpUIClicked("forums");
		ShowForums();
	}
	
	private void OnSupportClicked()
	{
		TelemetryManager.LogHelpUIClicked("support");
		ShowSupportMenu();
		BackKeyController.PushNavigationCallback(ShowMainMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnUsageClicked()
	{
		TelemetryManager.LogHelpUIClicked("usage");
		ShowUsageMenu();
		BackKeyController.PushNavigationCallback(ShowMainMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnCreditsClicked()
	{
		TelemetryManager.LogHelpUIClicked("credits");
		ShowCreditsMenu();
		BackKeyController.PushNavigationCallback(ShowMainMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnGameCenterClicked()
	{
		ShowGameCenter();
	}
	
	private void OnContactClicked()
	{
		TelemetryManager.LogHelpUIClicked("contact_us");
		ShowContactMenu();
		BackKeyController.PushNavigationCallback(ShowSupportMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	private void OnReportClicked()
	{
		TelemetryManager.LogHelpUIClicked("report_player");
		ShowReportMenu();
		BackKeyController.PushNavigationCallback(ShowSupportMenu, BackKeyController.BackKeyCallbackKey.NONE);
	}
	
	#endregion
	
	#region Internal Helpers
	
	private void OnSelectionChange(string newSelection)
	{
		// No reason to do anything if we selected the menu already selected
		if (menuSelected == newSelection)
		{
			return;
		}
		
		DisableTitleAndMovePanelUp();
		
		// Every non-null tab is recolored. menuSelected changes only when a tab's text matches, so
		// an unknown string deselects all tabs but keeps the old value.
		foreach (SettingsSelector selector in Selectors)
		{
			if (selector != null)
			{
				if (newSelection == selector.Label.text)
				{
					selector.Select();
					menuSelected = newSelection;
				}
				else
				{	
					selector.Deselect();
				}
			}
		}
		
		// Only the two tab titles map to pages; any other text changes only the highlighting.
		if (newSelection == StringTables.Ui["SETTINGS_TITLE"])
		{
			ShowMainMenu();
		}
		else if(newSelection == StringTables.Ui["SETTINGS_TITLE_SUPPORT"])
		{
			ShowSupportMenu();
		}
	}
	
	private void SocialController_OnFacebookLogin(bool success)
	{
		UpdateFacebookButton(FacebookButton);
		// The button is refreshed on both success and failure; only failure shows the error
		// dialog.
		if (!success)
		{
			DialogWindow.ShowModal(StringTables.Guild["DIALOG_FACEBOOK_ERROR_TITLE"], StringTables.Guild["DIALOG_FACEBOOK_LOGIN_FAILED"], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null, null, string.Empty));
		}
	}
	
	private void SocialController_OnFacebookLoggedOut()
	{
		UpdateFacebookButton(FacebookButton);
	}
	
	private void ShowMainMenu()
	{
		// SETTINGS pages hide the back button; only INFO pages show it.
		PrepMenu(SettingsPageType.SETTINGS);
		UpdateFacebookButton(FacebookButton);
		
		DisableTitleAndMovePanelUp();
		
		MainMenu.SetActive(true);
		TelemetryManager.LogWindowDisplayed("Settings", "Main", string.Empty);
	}
	
	private void ShowAboutMenu()
	{
		PrepMenu(SettingsPageType.INFO);

		AboutMenu.SetActive(true);

		// About shows the title and moves the panel down; usage shows the title without moving the
		// panel.
		Title.text = StringTables.Ui["SETTINGS_BUTTON_ABOUT"];
		EnableTitle();
		MovePanelDown();

		TelemetryManager.LogWindowDisplayed("Settings", "About", string.Empty);
	}
	
	private void ShowSupportMenu()
	{
		PrepMenu(SettingsPageType.SETTINGS);
		SupportMenu.SetActive(true);
		TelemetryManager.LogWindowDisplayed("Settings", "Support", string.Empty);
	}
	
	private void ShowUsageMenu()
	{
		PrepMenu(SettingsPageType.INFO);

		UsageMenu.SetActive(true);

		Title.text = StringTables.Ui["SETTINGS_BUTTON_USAGE"];
		EnableTitle();
		
		TelemetryManager.LogWindowDisplayed("Settings", "Usage", string.Empty);
	}
	
	private void ShowCreditsMenu()
	{
		PrepMenu(SettingsPageType.INFO);
		
		CreditsMenu.SetActive(true);
		// The panel is rebuilt with the credits active and then marked static; DeactivateWindows
		// clears the flag on the next page change.
		Panel.GetComponent<UIPanel>().Refresh();
		Panel.GetComponent<UIPanel>().widgetsAreStatic = true;
		
		TelemetryManager.LogWindowDisplayed("Settings", "Credits", string.Empty);
	}
	
	private void ShowContactMenu()
	{
		PrepMenu(SettingsPageType.INFO);
		
		ContactMenu.SetActive(true);
		TelemetryManager.LogWindowDisplayed("Settings", "Contact", string.Empty);
	}
	
	private void ShowReportMenu()
	{
		PrepMenu(SettingsPageType.INFO);
		
		ReportMenu.SetActive(true);
		TelemetryManager.LogWindowDisplayed("Settings", "Report", string.Empty);
	}
	
	private void PrepMenu(SettingsPageType type)
	{
		UIPanelStretch panel = Panel.GetComponent<UIPanelStretch>();
		if(panel != null)
		{
			// Flags the stretch component to reposition the panel for the page about to be shown.
			panel.RepositionPanelNow = true;
		}

		BackButton.SetActive(type == SettingsPageType.INFO);

		DeactivateWindows();
	}
	#endregion
	
	#region Internal
	/// <summary>
	/// Both checks let this run on every page change: the scrollbar offsets are undone only while
	/// the title is active, and the clip only if it was moved down.
	/// </summary>
	private void DisableTitleAndMovePanelUp()
	{
		if (TitleParent.activeSelf)
		{
			DisableTitle();
		}
		
		if (m_panelMovedDown)
		{
			MovePanelUp();
		}
	}
	
	private void EnableTitle()
	{
		// Lowering the anchor offset and the stretch padding by 60 makes room for the title;
		// DisableTitle adds the same 60 back.
		ScrollbarAnchor.absoluteOffset.y -= c_scrollbarPositionOffset;
		ScrollBarStretch.padding.y -= c_scrollbarPositionOffset;
		TitleParent.SetActive(true);
	}
	
	private void DisableTitle()
	{
		ScrollbarAnchor.absoluteOffset.y += c_scrollbarPositionOffset;
		ScrollBarStretch.padding.y += c_scrollbarPositionOffset;
		TitleParent.SetActive(false);
	}
	
	private void DisableCategoryTitle()
	{
		CategoryTitleParent.SetActive(false);
	}
	
	private void MovePanelDown()
	{
		UIPanel panel = Panel.GetComponent<UIPanel>();
		
		if (panel != null)
		{
			// Moves the clip center down 15 and reduces the clip height by 80, so (0, 0, 640, 900)
			// becomes (0, -15, 640, 820); MovePanelUp adds both back.
			panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y - c_panelPositionOffset, panel.clipRange.z, panel.clipRange.w - c_panelWidthOffset);
			m_panelMovedDown = true;
		}
	}
	
	private void MovePanelUp()
	{
		UIPanel panel = Panel.GetComponent<UIPanel>();
		
		if (panel != null)
		{
			panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y + c_panelPositionOffset, panel.clipRange.z, panel.clipRange.w + c_panelWidthOffset);
			m_panelMovedDown = false;
			panel.Refresh();
		}
	}
	
	private void DeactivateWindows()
	{
		MainMenu.SetActive(false);
		
		SupportMenu.SetActive(false);
		AboutMenu.SetActive(false);
		UsageMenu.SetActive(false);
		
		CreditsMenu.SetActive(false);
		ContactMenu.SetActive(false);
		ReportMenu.SetActive(false);
		FormMenu.SetActive(false);
		
		// Clears the static flag that ShowCreditsMenu sets, so widgets on the next page are
		// updated again.
		Panel.GetComponent<UIPanel>().widgetsAreStatic = false;
	}
	
	private void ShowEULA()
	{
		TelemetryManager.LogWindowDisplayed("Web", "EULA", string.Empty);
		// Legal pages pick the URL for the legal language code; forums use a single URL, and the
		// FAQ link comes from the text blobs table.
		string url = StringTables.Info_Urls["EULA_URL", StringTables.EALegalLanguageCode];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["EULA_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowTerms()
	{
		TelemetryManager.LogWindowDisplayed("Web", "Terms", string.Empty);
		string url = StringTables.Info_Urls["TERMS_URL", StringTables.EALegalLanguageCode];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["TERMS_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowPrivacy()
	{
		TelemetryManager.LogWindowDisplayed("Web", "Privacy", string.Empty);
		string url = StringTables.Info_Urls["PRIVACY_URL", StringTables.EALegalLanguageCode];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["PRIVACY_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowFAQ()
	{
		TelemetryManager.LogWindowDisplayed("Web", "FAQ", string.Empty);
		string url = (string)StringTables.TextBlobs ["info_faq"];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["FAQ_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowTRUSTe()
	{
		TelemetryManager.LogWindowDisplayed("Web", "TRUSTe", string.Empty);
		string url = StringTables.Info_Urls["TRUSTE_URL", StringTables.EALegalLanguageCode];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["PRIVACY_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowForums()
	{
		TelemetryManager.LogWindowDisplayed("Web", "Forums", string.Empty);
		string url = StringTables.Info_Urls["FORUMS_URL"];
		DkUtil.ShowWebView(url, LoadingScreen.PrepatchStrings["FORUMS_BUTTON_AND_WEBVIEW_TEXT"]);
	}
	
	private void ShowGameCenter()
	{
		TelemetryManager.LogWindowDisplayed("Web", "GameCenter", string.Empty);
		// When signed in, achievements are shown. Otherwise reauthentication is started and also
		// forced on resume.
		if (SocialController.Instance.GC_IsUserAuthenticated())
		{
			SocialController.Instance.GC_ShowAchievementUI();
		}
		else
		{
			SocialController.Instance.ReauthenticateAndroidPlatformServices();
			SocialController.Instance.ForceReauthenicateOnResume();
		}
	}
	
	#endregion
}
