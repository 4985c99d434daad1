/*
 * Drives the full-screen guild window. It keeps exactly one guild view visible and keeps the row
 * of selector buttons enabled, colored and badged to match membership, rank and whether chat is
 * turned off. GuildController events carry server responses into handlers that switch views or
 * forward data. New guild data always goes through SetGuild, which refreshes the buttons, raises
 * the static change actions and refreshes the active view. If the guild system switch is off,
 * DoEnable hides everything and shows a status notice in its place. Handlers are hooked in DoStart
 * only when guilds are enabled, and unhooked in DoDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using dkprotocol;

public class GuildWindow : FullScreenUIWindow
{
    /// <summary>
    /// SelectorButtons are matched against these values. DONATE_TROOPS has no case in SwitchView,
    /// so switching to it falls to the default search view.
    /// </summary>
    public enum SelectorButtonType
    {
        ROSTER,
        SEARCH,
        CHAT,
        SETTINGS,
        NOTIFICATIONS,
        DONATE_TROOPS,
        ACHIEVEMENTS,
        PERKS
    }
    
    public GuildWindowRosterView RosterView;
    public GuildWindowPerksView PerksView;
    public GuildWindowSearchView SearchView;
    public GuildWindowChatView ChatView;
    public GuildWindowSettingsView SettingsView;
    public GuildWindowNotificationsView NotificationsView;	
    public GuildWindowAchievementsView AchievementsView;
    public GuildWindowCreateDialog CreateDialog;
    public GuildWindowDonateTroopsDialog DonateTroopsDialog;
    /// <summary>
    /// Every loop that sets up, highlights, hides or shows selectors walks this list. SwitchView
    /// highlights only the first entry whose ButtonType matches.
    /// </summary>
    public List<GuildWindowSelectorButton> SelectorButtons;
    public UIGrid SelectorButtonGrid;
    public Color SelectorActiveColor;
    public Color SelectorInactiveColor;
    public Color SelectorDisabledColor;

    public UISprite SelectorButtonBackground;
    public UISprite Background;
    public UILabel SearchInputLabel;
    public UILabel StartGuildLabel;
    public UILabel WindowTitle;
    public UILabel CenterTextLabel;

    /// <summary>
    /// Raised from SetGuild and after a gold donation response, with the total gold the guild has
    /// donated.
    /// </summary>
    public static System.Action<uint> GuildGoldDonatedChanged;

    /// <summary>
    /// Receives the cumulative gold needed to unlock the next perk level, computed from the current
    /// GuildPerksLevel.
    /// </summary>
    public static System.Action<uint> GuildPerksUnlockedChanged;

    public static System.Action GuildChanged;

    public UIShrinkKeepingRatio Shrink;

    private GuildData m_data;
    private IGuildWindowView m_activeView;
    /// <summary>
    /// Type of the button last highlighted. SetUpSelector always enables the button of this type
    /// and gives it the active color before any membership rule runs.
    /// </summary>
    private SelectorButtonType m_selected = SelectorButtonType.SEARCH;

    /// <summary>
    /// One-shot flag read by Update. It is public, so setting it true again forces one more scale
    /// reset and shrink pass.
    /// </summary>
    public bool UpdateNow = true;
 

    public GuildData Guild
    {
        get { return m_data; }
        set { SetGuild(value); }
    }
    
    protected override void DoStart()
    {
        // Handlers are hooked only if guilds are enabled when the window starts. If guilds are off
        // at that moment, no guild responses reach this window for its whole lifetime.
        if (DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS))
        {
            RegisterForEvents( true );
        }
        
        // For Chinese, the search input label and the start-guild label are shifted right by 50
        // and 30 units respectively.
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            SearchInputLabel.transform.localPosition = new Vector3 (SearchInputLabel.transform.localPosition.x + 50, SearchInputLabel.transform.localPosition.y, SearchInputLabel.transform.localPosition.z);
            StartGuildLabel.transform.localPosition = new Vector3 (StartGuildLabel.transform.localPosition.x + 30, StartGuildLabel.transform.localPosition.y, StartGuildLabel.transform.localPosition.z);
        }
    }

    protected override void DoEnable()
    {
        // DisableGuildWindow has already swapped the UI for the notice by the time this returns
        // true. The guild update is still started, so it is stopped again in DoDisable.
        if (CheckDisableGuildWindow())
        {
            MonoSingleton<GuildController>.Instance.StartGuildUpdate();
            return;
        }

        CenterTextLabel.gameObject.SetActive (false);
        WindowTitle.gameObject.SetActive (true);

        // Only the first enable pulls the global GuildData. After that, m_data is kept current by
        // GuildDataReceived through SetGuild.
        if (m_data == null)
        {
            SetGuild (GameManager.GuildData);
        }

        // DoDisable calls ShowView(null), which clears m_activeView. So whenever the window was
        // closed, this branch picks the starting view again: roster for members, search otherwise.
        if (m_activeView == null)
        {
            if (GameManager.GuildData.IsInGuild ())
            {
                SwitchView (SelectorButtonType.ROSTER);
            }
            else 
            {
                SwitchView (SelectorButtonType.SEARCH);
            }
            // SwitchView's highlight already ran SetUpSelector on each button, but only this call
            // counts the visible buttons and recenters the grid.
            UpdateButtonVisiblity (GameManager.GuildData);
        }
        else
        {
            ShowView( m_activeView ); 
        }    

        // Started on every enable and paired with StopGuildUpdate in DoDisable.
        MonoSingleton<GuildController>.Instance.StartGuildUpdate();
    }
    
    protected override void DoDestroy() 
    {
        RegisterForEvents( false );
    }
    
    protected override void DoDisable()
    {
        // The stop call is skipped when Instance returns null.
        if( MonoSingleton<GuildController>.Instance != null )
        {
            MonoSingleton<GuildController>.Instance.StopGuildUpdate();
        }
        
        // hide all views
        ShowView( null );
    }

    void Update ()
    {
        if (UpdateNow == true)
        {
            // we do this here so that it happens after shrink makes itself to 1 so we can override it  
            gameObject.transform.localScale = new Vector3 (1, 1, 1);

            // force the shrink to just update once this is to account for the popup textures not expanding enough the first time 
            Shrink.UpdateNow = true;
            // Update is called directly so the forced pass runs in this same frame, after the
            // scale reset above.
            Shrink.Update ();


            UpdateNow = false;
        }
    }
    
    /// <summary>
    /// The create dialog is deactivated without going through its own close path. Calling the close
    /// handler here restores the search box and unhooks that handler.
    /// </summary>
    private void OnGuildJoined()
    {
        CreateDialog.gameObject.SetActive( false );
        CreateDialog_OnCreateDialogClosed();
    }
    
    public void ShowCreateGuildDialog() 
    {
        // Ignored while the search view is waiting for a join response.
        if( SearchView.IsWaitingForJoinResponse )
        {
            return;
        }            
        SearchView.SearchBox.gameObject.SetActive( false );
        CreateDialog.gameObject.SetActive( true );
        // The handler removes itself. Each open must therefore be followed by a close or a join,
        // or subscriptions pile up.
        CreateDialog.OnCreateDialogClosed += CreateDialog_OnCreateDialogClosed;
    }
    
    public void CreateDialog_OnCreateDialogClosed()
    {
        CreateDialog.OnCreateDialogClosed -= CreateDialog_OnCreateDialogClosed;
        SearchView.SearchBox.gameObject.SetActive( true );
    }

    /// <summary>
    /// Confirm sends the quit request. The reply arrives later as GuildPlayerQuitResponse and
    /// switches the window to search. Cancel has no action and only closes the modal.
    /// </summary>
    public void ShowLeaveGuildDialog()
    {
        var titleText      = StringTables.Guild[ "LEAVE_GUILD_DIALOG_TITLE" ];
        var dialogText     = StringTables.Guild.GetValue( "LEAVE_GUILD_DIALOG_TEXT", GameManager.GuildData.guildName );
        var confirmText    = StringTables.Guild[ "LEAVE_GUILD_DIALOG_CONFIRM" ];
        var cancelText     = StringTables.Guild[ "LEAVE_GUILD_DIALOG_CANCEL" ];

        // The final false and null are passed to ShowModal as they stand.
        var parameters = new DialogWindow.DialogButtonParams( confirmText, GuildController.SendGuildPlayerQuitRequest, DialogWindow.YesButtonColor );
        var parameters2 = new DialogWindow.DialogButtonParams( cancelText, null, DialogWindow.NoButtonColor );    
        DialogWindow.ShowModal( titleText, dialogText, parameters, parameters2, false, null );
    }

    /// <summary>
    /// Does not highlight any selector, so m_selected and the button colors stay as they were.
    /// </summary>
    public void ShowPerksView()
    {
        ShowView (PerksView);
        AudioController.PostEvent(AudioController.Voice.GuildPerks);
    }

    /// <summary>
    /// Leaves perks through SwitchView, which also highlights the roster button.
    /// </summary>
    public void HidePerksView()
    {
        SwitchView (SelectorButtonType.ROSTER);
    }

    /// <summary>
    /// Hides every selector whatever state SetUpSelector left it in.
    /// </summary>
    public void HideButtons()
    {
        for (int i = 0; i < SelectorButtons.Count; i++)
        {
            SelectorButtons [i].gameObject.SetActive (false);
        }

        SelectorButtonBackground.gameObject.SetActive (false);
    }

    /// <summary>
    /// Reactivates every selector, including settings for non-leaders and non-members. The rank
    /// rule applies again only at the next UpdateButtonVisiblity or highlight.
    /// </summary>
    public void ShowButtons()
    {
        for (int i = 0; i < SelectorButtons.Count; i++)
        {
            SelectorButtons [i].gameObject.SetActive (true);
        }

        SelectorButtonBackground.gameObject.SetActive (true);
    }

    /// <summary>
    /// Shows the view for the type, then highlights its button. If no selector has that type,
    /// m_selected and the colors are left unchanged.
    /// </summary>
    public void SwitchView (SelectorButtonType viewToShow)
    {
        switch( viewToShow)
        {
            case SelectorButtonType.CHAT:
                ShowView (ChatView);
                break;
            case SelectorButtonType.NOTIFICATIONS:
                ShowView (NotificationsView);
                break;
            case SelectorButtonType.ROSTER:
                ShowView (RosterView);
                break;
            case SelectorButtonType.SETTINGS:
                ShowView (SettingsView);
                break;
            case SelectorButtonType.SEARCH:
                ShowView (SearchView);
                break;
            case SelectorButtonType.PERKS:
                ShowView (PerksView);
                break;
            case SelectorButtonType.ACHIEVEMENTS:
                ShowView (AchievementsView);
                break;
            default:
                ShowView (SearchView);
                break;
        }

        // Stops at the first matching selector, so only one button is highlighted.
        for ( int i = 0 ; i < SelectorButtons.Count ; i++)
        {
            if( SelectorButtons[i].ButtonType == viewToShow)
            {
                HighlightSelectorButton (SelectorButtons [i].gameObject);
                break;
            }
        }
    }
    
    /// <summary>
    /// Every guild data push from the server goes through SetGuild, so buttons, listeners and the
    /// active view stay in step.
    /// </summary>
    private void GuildController_GuildDataReceived( GuildData data )
    {
        SetGuild( data );
    }
    
    /// <summary>
    /// The response status is not checked here; the results are handed to the search view as they
    /// are.
    /// </summary>
    private void GuildController_GuildSearchResultReceived( GuildSearchResponse.ResponseStatus responseStatus, List<GuildSearchData> searchResults )
    {
        SearchView.SetSearchResults( searchResults );
    }

    /// <summary>
    /// Only a successful create moves to the roster. The search view's response label is cleared on
    /// any outcome.
    /// </summary>
    private void GuildController_GuildCreated(CreateGuildResponse msg)
    {
        if( msg.status == CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY )
            SwitchView (SelectorButtonType.ROSTER);

        SearchView.DisableResponseLabel ();
    }

    /// <summary>
    /// Any quit response status, success or not, moves the window to the search view.
    /// </summary>
    private void GuildController_GuildPlayerQuitResponse(GuildPlayerQuitResponse.ResponseStatus msg)
    {
        // Switch to the search view
        SwitchView (SelectorButtonType.SEARCH);
    }

    private void GuildController_GuildChatResponsetReceived(GuildChatResponse guildChatResponse)
    {
        ChatView.HandleGuildChatResponse(guildChatResponse);
    }

    /// <summary>
    /// The perks view is refreshed from the cached m_data, not from this response. Only the donated
    /// total is read from the response.
    /// </summary>
    private void GuildController_GuildDonateGoldResponseReceived(GuildDonateGoldResponse donateGoldResponse)
    {
        PerksView.Refresh(m_data);
        if (GuildGoldDonatedChanged != null)
        {
            GuildGoldDonatedChanged(donateGoldResponse.total_gold_donated);
        }

        if (GuildPerksUnlockedChanged != null)
        {
            GuildPerksUnlockedChanged(GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(GameManager.CoreData.GuildPerks.GuildPerksLevel));
        }
    }

    /// <summary>
    /// Closing goes through the back-key controller rather than deactivating the window directly.
    /// </summary>
    private void CloseButtonClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }
    
    /// <summary>
    /// A disabled button returns false and shows one of three modals: settings for a member (not
    /// leader), chat for a member (chat off), or not in a guild for anything else. If the object
    /// has no selector component, the disabled check is skipped, the highlight returns early, and
    /// the result is still true.
    /// </summary>
    private bool SelectorClicked( GameObject selector )
    {
        var guildSelector = selector.GetComponent< GuildWindowSelectorButton >();
        if( guildSelector != null && guildSelector.disabled )
        {
            // Chat and settings need different message since user is in guild but these buttons are disabled
            if (m_data.IsInGuild () && guildSelector.ButtonType == SelectorButtonType.SETTINGS)
            {
                // Show dialog message about no being leader
                DialogWindow.ShowModal(StringTables.Guild["GUILD_TITLE"], StringTables.Guild.GetValue("SETTINGS_TAPPED_NOT_LEADER", GameManager.GuildData.guildName), 
                    new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_YES"]));
            }
            else if (m_data.IsInGuild () && guildSelector.ButtonType == SelectorButtonType.CHAT)
            {
                // Show dialog message about chat being unavailable
                DialogWindow.ShowModal(StringTables.Guild["GUILD_TITLE"], StringTables.Guild.GetValue("DIALOG_CHAT_UNAVAILABLE", GameManager.GuildData.guildName), 
                    new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_YES"]));
            }
            else
            {
                // Show dialog message about not being in a guild
                DialogWindow.ShowModal(StringTables.Guild["GUILD_TITLE"], StringTables.Guild.GetValue("BUTTON_TAPPED_NOT_IN_GUILD", GameManager.GuildData.guildName), 
                    new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_YES"]));
            }
            return false;
        }

        HighlightSelectorButton( selector );
        return true;   
    }

    /// <summary>
    /// The roster voice line plays only for members.
    /// </summary>
    private void RosterSelectorClicked( GameObject selector ) 
    {
        if (SelectorClicked( selector ))
        {
            ShowView( RosterView );
            if (m_data.IsInGuild ())
            {
                AudioController.PostEvent (AudioController.Voice.GuildRoster);
            }
        }
    }
    
    private void ChatSelectorClicked( GameObject selector )
    {
        if (SelectorClicked( selector ))
        {
            ShowView( ChatView );
        }
    }
    
    private void SearchSelectorClicked( GameObject selector ) 
    {
        if (SelectorClicked( selector ))
        {
            ShowView( SearchView );
            AudioController.PostEvent (AudioController.Voice.GuildSearch);
        }
    }
    
    private void MessagesSelectorClicked( GameObject selector ) 
    {
        if (SelectorClicked( selector ))
        {
            ShowView( NotificationsView );
        }
    }
    
    private void SettingsSelectorClicked( GameObject selector ) 
    {
        if (SelectorClicked( selector ))
        {
            ShowView( SettingsView );
        }
    }
    
    private void AcheivementsSelectorClicked( GameObject selector ) 
    {
        if (SelectorClicked( selector ))
        {
            ShowView( AchievementsView );
            AudioController.PostEvent (AudioController.Voice.GuildAchieve);
        }
    }

    /// <summary>
    /// Checks membership directly instead of going through SelectorClicked. The donate button
    /// therefore never becomes the highlighted selector and m_selected is unchanged.
    /// </summary>
    private void DonateTroopsSelectorClicked( GameObject selector )
    {
        if( !m_data.IsInGuild() )
        { 
            DialogWindow.ShowModal(StringTables.Guild["GUILD_TITLE"], StringTables.Guild.GetValue("BUTTON_TAPPED_NOT_IN_GUILD", GameManager.GuildData.guildName), 
                    new DialogWindow.DialogButtonParams( StringTables.Ui["DIALOG_YES"]));
            return;
        }
          DonateTroopsDialog.ShowDialog();
    }
    
    /// <summary>
    /// Counting uses activeInHierarchy, so a button counts only when it and all its parents are
    /// active. The count is what the grid is centered for.
    /// </summary>
    public void UpdateButtonVisiblity( GuildData data )
    {
        int buttonsShowing = 0;
        for (int i = 0; i < SelectorButtons.Count; i++) 
        {
            SetUpSelector( data, SelectorButtons[ i ] );
            buttonsShowing += SelectorButtons[ i ].gameObject.activeInHierarchy ? 1 : 0;
        }
        DkUtil.CenterGridHorizontally( SelectorButtonGrid, buttonsShowing );
    }
    
    /// <summary>
    /// data must be non-null: goldDonated is read from it, and SetUpSelector calls IsInGuild on it.
    /// The order is buttons first, then listeners, then the active view's refresh.
    /// </summary>
    public void SetGuild( GuildData data )
    {
        m_data = data;
        UpdateButtonVisiblity( m_data );

        if (GuildGoldDonatedChanged != null)
        {
            GuildGoldDonatedChanged(m_data.goldDonated);
        }

        if (GuildPerksUnlockedChanged != null)
        {
            GuildPerksUnlockedChanged(GameManager.CoreData.GuildPerks.GetCumulativeGoldToUnlockNext(GameManager.CoreData.GuildPerks.GuildPerksLevel));
        }

        if (GuildChanged != null)
        {
            GuildChanged();
        }

        if (m_activeView != null)
        {
            m_activeView.Refresh(data);
        }
        
    }
    
    /// <summary>
    /// The selected type returns early, so membership, rank and chat rules never gray out or hide
    /// the current button. Only the settings button has its active state changed here; other
    /// buttons keep whatever active state they had.
    /// </summary>
    public void SetUpSelector( GuildData data, GuildWindowSelectorButton selector )
    {
        if( m_selected == selector.ButtonType ) // handle if this is our current selected state
        {
            selector.disabled = false;
            selector.BorderColor = SelectorActiveColor;
            return;
        }
            
        if( data.IsInGuild() )
        {
            if( selector.ButtonType == SelectorButtonType.SETTINGS )    // need to change the settings button based on whether we're a leader or not
            {
                // Settings is shown only for the LEADER rank; every lower rank has it hidden.
                selector.gameObject.SetActive( data.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.LEADER );
                selector.BorderColor = SelectorInactiveColor;
                selector.disabled = false;
            }
            else if (selector.ButtonType == SelectorButtonType.CHAT && GuildController.DisableGuildChat == true)
            {
                // Make chat button appear grayed out since guild chat is disabled
                selector.BorderColor = SelectorDisabledColor;
                selector.disabled = true;
            }
            else        // user in a guild so all buttons should be acitve 
            {
                selector.BorderColor = SelectorInactiveColor;
                selector.disabled = false;
                // The badge is raised on every setup pass while chat is badged. It is cleared only
                // by highlighting the button or by leaving the guild.
                if (selector.ButtonType == SelectorButtonType.CHAT && GuildController.IsChatBadged () == true)
                {
                    selector.ShowBadge ();
                }
            }
        }
        else
        {
            // Example: a non-member gets search and notifications enabled, settings hidden, and
            // roster, chat, perks and the rest grayed with badges cleared.
            if( selector.ButtonType == SelectorButtonType.SEARCH || selector.ButtonType == SelectorButtonType.NOTIFICATIONS )  // search and messages always available
            {
                selector.BorderColor = SelectorInactiveColor;
                selector.disabled = false;
            }
            else if( selector.ButtonType == SelectorButtonType.SETTINGS )
            {
                selector.gameObject.SetActive( false );
            }
            else                                                        // rest are disabled (there's a button for that!)
            {
                selector.BorderColor = SelectorDisabledColor;
                selector.disabled = true;
                selector.HideBadge ();
            }
        }
    }

    /// <summary>
    /// Returns true when guilds are off. By then the window has already been replaced by the
    /// notice.
    /// </summary>
    public bool CheckDisableGuildWindow()
    {
        if (false == DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS))
        {
            // Actually, disable it!
            DisableGuildWindow ();
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Setup here reads GameManager.GuildData, not m_data. It re-runs SetUpSelector on every
    /// button, so the previously selected one drops back to the inactive or disabled color. It does
    /// not recenter the grid.
    /// </summary>
    private void HighlightSelectorButton( GameObject selectorObject ) 
    {
        var selectorButton = selectorObject.GetComponent< GuildWindowSelectorButton >();

        if( selectorButton == null ) 
            return;

        // Always clear the badge of a button once it is used
        selectorButton.HideBadge ();
        
        m_selected = selectorButton.ButtonType;
        for( int i = 0 ; i < SelectorButtons.Count ; ++i ) 
        {
            SetUpSelector( GameManager.GuildData, SelectorButtons[ i ] );                   // call once for each selector button to update current state
        }
    }

    /// <summary>
    /// Views are hidden directly rather than through ShowView, so m_activeView keeps its value.
    /// </summary>
    private void DisableGuildWindow()
    {
        // Hide all the views
        RosterView.Hide();
        SearchView.Hide();
        ChatView.Hide();
        SettingsView.Hide ();
        PerksView.Hide ();
        AchievementsView.Hide ();
        NotificationsView.Hide ();

        // Hide all buttons
        for (int i = 0; i < SelectorButtons.Count; i++)
        {
            SelectorButtons[i].gameObject.SetActive (false);
        }

        WindowTitle.gameObject.SetActive (false);
        // Any status without its own case, including ones not listed here, shows the generic
        // unavailable title.
        switch(LoginController.CompletedManifest.server_switches[ManifestData.SystemSwitchType.GUILDS])
        {
            case ManifestData.SystemSwitchStatus.UNAVAILABLE:
                CenterTextLabel.text = StringTables.Guild["GUILDS_UNAVAILABLE_TITLE"];
                break;
            case ManifestData.SystemSwitchStatus.MAINTENANCE:
                CenterTextLabel.text = StringTables.Guild["DIALOG_MAITENANCE"];
                break;
            case ManifestData.SystemSwitchStatus.APP_RESTART_REQUIRED:
                CenterTextLabel.text = StringTables.Guild["DIALOG_RESTART"];
                break;
            case ManifestData.SystemSwitchStatus.APP_UPDATE_REQUIRED:
                CenterTextLabel.text = StringTables.Guild["DIALOG_UPDATE"];
                break;
            default:
                CenterTextLabel.text = StringTables.Guild["GUILDS_UNAVAILABLE_TITLE"];
                break;
        }
        CenterTextLabel.gameObject.SetActive (true);
    }
    
    /// <summary>
    /// Both branches must list the same handlers. A handler added without a matching removal keeps
    /// this window referenced by GuildController's events.
    /// </summary>
    private void RegisterForEvents( bool register )
    {
        if( register )
        {
            SearchView.OnGuildJoined += OnGuildJoined;
            GuildController.GuildDataReceived += GuildController_GuildDataReceived;
            GuildController.GuildSearchResultReceived += GuildController_GuildSearchResultReceived;
            GuildController.GuildChatResponseReceived += GuildController_GuildChatResponsetReceived;
            GuildController.GuildCreated += GuildController_GuildCreated;
            GuildController.GuildPlayerQuitResponse += GuildController_GuildPlayerQuitResponse;
            GuildController.GuildDonateGoldResponseReceived += GuildController_GuildDonateGoldResponseReceived;
        }
        else
        {
            SearchView.OnGuildJoined -= OnGuildJoined;
            GuildController.GuildDataReceived -= GuildController_GuildDataReceived;
            GuildController.GuildSearchResultReceived -= GuildController_GuildSearchResultReceived;
            GuildController.GuildChatResponseReceived -= GuildController_GuildChatResponsetReceived;
            GuildController.GuildCreated -= GuildController_GuildCreated;
            GuildController.GuildPlayerQuitResponse -= GuildController_GuildPlayerQuitResponse;
            GuildController.GuildDonateGoldResponseReceived -= GuildController_GuildDonateGoldResponseReceived;
        }
    }
    
    /// <summary>
    /// Hides the previous view before taking the new one, so at most one view is shown. Passing
    /// null hides all views. Refresh is skipped until guild data has loaded. Background is switched
    /// on for any view and never switched off here.
    /// </summary>
    private void ShowView( IGuildWindowView view )
    {
        if( m_activeView != null )
            m_activeView.Hide();
            
        m_activeView = view;
        if( m_activeView != null )
        {
            m_activeView.Show();
            if ( m_data != null )
            {
                m_activeView.Refresh( m_data );
            }

            Background.gameObject.SetActive (true);
        }               
    }
}
