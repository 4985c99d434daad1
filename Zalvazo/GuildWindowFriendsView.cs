/*
 * Builds the guild window's friends tab, merging the device platform's friends and Facebook
 * friends into one grid grouped under a title row per service, from which a friend can be invited
 * to the guild, visited or fought in a test raid. Show fills the grid from what SocialController
 * already holds, then asks it to reload Facebook friends, whose arrival repopulates the grid
 * through an event. SetupButtons and SetupExplanationStrings both rewrite the explanation label
 * from the login states, so whichever runs last decides its text. Row FriendIndex values point
 * into m_friends, so the list and the grid are always rebuilt together.
 */
using System;
using System.Collections.Generic;

using dkprotocol;

using UnityEngine;

public class GuildWindowFriendsView : MonoBehaviour
{
    public GameObject PlatformSocialButton;
    public GameObject FacebookButton;

    public ToggleButton FacebookToggleButton;

    public UISprite SocialPlatformButtonIcon;
    public UILabel SocialPlatformButtonLabel;

    public UILabel FriendsExplanationLabel;
    public UILabel NoFriendsLabel;

    public Transform ButtonLeft;
    public Transform ButtonCenter;
    public Transform ButtonRight;

    public GameObject FriendsContainer;
    public UIGrid FriendsGrid;
    public UIDraggablePanel FriendsDragPanel;
    public GuildWindowFriendItem FriendPrefab;
    public GuildWindowFriendsTitleItem FriendsTitlePrefab;

    public Transform FriendsListPanelBounds;
    public UIPanel FriendsListPanel;

    public float WithoutExplanationPanelHeight = 610.0f;
    public float WithExplanationPanelHeight = 466.0f;

    public float WithoutExplanationPanelCenterY = -27.0f;
    public Transform FriendsListMid;
    public Transform FriendsListTop;
    public float WithExplanationPanelCenterY;

    public float WithoutExplanationBoundsY = 278;
    public float WithExplanationBoundsY = 233;

    /// <summary>
    /// Rebuilt by PopulateFriends with platform friends first, then Facebook friends; each row
    /// keeps its position in this list as FriendIndex, which the click handlers use to look the
    /// friend up.
    /// </summary>
    List<Friend> m_friends = new List<Friend>();

    /// <summary>
    /// False on Amazon devices; this hides the platform button and platform title row, and selects
    /// the generic empty-list text.
    /// </summary>
    bool SupportPlatformFriends;

    /// <summary>
    /// The single row whose action buttons are open, or null, so that opening another row can close
    /// this one.
    /// </summary>
    private GuildWindowFriendItem m_selectedItem;

    private void Awake()
    {
        // NGUI sorts a sorted grid's children by name, which keeps each title row above its own
        // friends: a service whose value is 2 yields a title named "2" and friends named "20",
        // "21", and so on.
        FriendsGrid.sorted = true;

        // GuildController's event is static, so it would keep this component referenced after
        // destruction unless OnDestroy removes the handler again.
        GuildController.GuildInviteResponseReceived += GuildController_GuildInviteResponseReceived;

        MonoSingleton<SocialController>.Instance.OnFacebookLogin += SocialController_OnFacebookLogin;
        MonoSingleton<SocialController>.Instance.OnFacebookFriendsRetrieved += SocialController_OnFacebookFriendsRetreived;
        MonoSingleton<SocialController>.Instance.OnFacbookFriendsFailed += SocialController_OnFacebookFriendsFailed;
        MonoSingleton<SocialController>.Instance.OnFacebookLoggedOut += SocialController_OnFacebookLoggedOut;

        SettingsWindow.SetupFacebookButton(FacebookToggleButton);
        SocialPlatformButtonIcon.spriteName = "icon_google_play";

        FriendsExplanationLabel.text = StringTables.Guild["FRIENDS_SOCIAL_BUTTONS_EXPLANATION",
            StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"],
            GetSocialPlatformName()];

        NoFriendsLabel.gameObject.SetActive(false);

        SupportPlatformFriends = true;
        if (SocialController.isDeviceAmazon())
            SupportPlatformFriends = false;
    }

    private void OnDestroy()
    {
        GuildController.GuildInviteResponseReceived -= GuildController_GuildInviteResponseReceived;
        // The SocialController singleton may already be gone during teardown, so its handlers are
        // removed only while it still exists.
        if (MonoSingleton<SocialController>.Instance != null)
        {
            MonoSingleton<SocialController>.Instance.OnFacebookLogin -= SocialController_OnFacebookLogin;
            MonoSingleton<SocialController>.Instance.OnFacebookFriendsRetrieved -= SocialController_OnFacebookFriendsRetreived;
            MonoSingleton<SocialController>.Instance.OnFacbookFriendsFailed -= SocialController_OnFacebookFriendsFailed;
            MonoSingleton<SocialController>.Instance.OnFacebookLoggedOut -= SocialController_OnFacebookLoggedOut;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Fills the grid at once from the friends SocialController already holds; the reload below
        // updates it later through SocialController_OnFacebookFriendsRetreived.
        PopulateFriends();

        if (MonoSingleton<SocialController>.Instance.FacebookAuthenticated)
            MonoSingleton<SocialController>.Instance.FacebookLoadFriends();

        // Runs after PopulateFriends, so on Show the explanation text set here replaces the one
        // SetupExplanationStrings wrote.
        SetupButtons();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetupButtons()
    {
        // A login button is offered only for a service that is not yet linked; Facebook also needs
        // its system switch to be on.
        bool showFacebook = !MonoSingleton<SocialController>.Instance.FacebookAuthenticated &&
            DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.FACEBOOK);
        bool showPlatformSocial = SupportPlatformFriends && !MonoSingleton<SocialController>.Instance.GC_IsUserAuthenticated();

        SocialPlatformButtonLabel.text = showPlatformSocial ? GetSocialPlatformName() : string.Empty;

        PlatformSocialButton.gameObject.SetActive(showPlatformSocial);
        FacebookToggleButton.SetToggleState(ToggleButton.ToggleState.ON);
        FacebookToggleButton.gameObject.SetActive(showFacebook);

        // Hides the label when both services are linked, or unavailable, so that the list can use
        // the taller layout.
        FriendsExplanationLabel.enabled = showFacebook || showPlatformSocial;

        if (FriendsExplanationLabel.enabled)
        {
            RepostionFriendsList(FriendsListMid, WithExplanationPanelHeight, WithExplanationPanelCenterY, WithExplanationBoundsY);
        }
        else
        {
            RepostionFriendsList(FriendsListTop, WithoutExplanationPanelHeight, WithoutExplanationPanelCenterY, WithoutExplanationBoundsY);
        }

        // With both buttons they take the left and right slots; with one it is centred. With
        // neither, no position or text changes and the label stays disabled.
        if (showPlatformSocial && showFacebook)
        {
            PlatformSocialButton.gameObject.transform.localPosition = ButtonLeft.transform.localPosition;
            FacebookButton.gameObject.transform.localPosition = ButtonRight.transform.localPosition;

            FriendsExplanationLabel.text = StringTables.Guild["FRIENDS_SOCIAL_BUTTONS_EXPLANATION",
                StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"],
                GetSocialPlatformName()];
        }
        else if (showPlatformSocial)
        {
            PlatformSocialButton.gameObject.transform.localPosition = ButtonCenter.transform.localPosition;

            FriendsExplanationLabel.text = StringTables.Guild["FRIENDS_SOCIAL_BUTTON_SINGLE_EXPLANATION",
                GetSocialPlatformName()];
        }
        else if (showFacebook)
        {
            FacebookButton.gameObject.transform.localPosition = ButtonCenter.transform.localPosition;

            FriendsExplanationLabel.text = StringTables.Guild["FRIENDS_SOCIAL_BUTTON_SINGLE_EXPLANATION",
                StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"]];
        }

    }

    /// <summary>
    /// Chooses two texts from the two login states: the explanation names whichever service is
    /// still unlinked, and the empty-list text names whichever linked service has no friends. For
    /// example, Facebook linked with no friends and the platform unlinked gives a single
    /// explanation naming the platform and NO_FRIENDS_SINGLE_LABEL naming Facebook.
    /// </summary>
    public void SetupExplanationStrings()
    {
        bool facebookAuthenticated = MonoSingleton<SocialController>.Instance.FacebookAuthenticated;
        bool platformAuthenticated = MonoSingleton<SocialController>.Instance.GC_IsUserAuthenticated();
        bool hasFBFriends = MonoSingleton<SocialController>.Instance.HasFacebookFriends;
        bool hasPlatformFriends = MonoSingleton<SocialController>.Instance.GC_HasFriends;

        string platformSocialName = GetSocialPlatformName();

        string explanationString = string.Empty;
        string emptyListString = string.Empty;

        // When both are linked there is nothing left to explain, so only the empty-list text can
        // be set, and only if neither service has friends.
        if (facebookAuthenticated && platformAuthenticated)
        {
            if (!hasFBFriends && !hasPlatformFriends)
                emptyListString = StringTables.Guild["NO_FRIENDS_LABEL",
                    StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"],
                    platformSocialName];
        }
        else if (facebookAuthenticated)
        {
            explanationString = StringTables.Guild["FRIENDS_SOCIAL_BUTTON_SINGLE_EXPLANATION",
                platformSocialName];

            if (!hasFBFriends)
                emptyListString = StringTables.Guild["NO_FRIENDS_SINGLE_LABEL",
                    StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"]];
        }
        else if (platformAuthenticated)
        {
            explanationString = StringTables.Guild["FRIENDS_SOCIAL_BUTTON_SINGLE_EXPLANATION",
                StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"]];

            // On Amazon with the platform linked and no friends, the generic NO_FRIENDS_LABEL is
            // used without arguments.
            if (!hasPlatformFriends)
                emptyListString = SupportPlatformFriends
                    ? StringTables.Guild["NO_FRIENDS_SINGLE_LABEL", platformSocialName]
                    : StringTables.Guild["NO_FRIENDS_LABEL"];
        }
        else
        {
            explanationString = StringTables.Guild["FRIENDS_SOCIAL_BUTTONS_EXPLANATION",
                StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"],
                platformSocialName];
        }

        // An empty string hides the whole label object, unlike SetupButtons, which only toggles
        // the label's enabled flag.
        FriendsExplanationLabel.gameObject.SetActive(explanationString != string.Empty);
        FriendsExplanationLabel.text = explanationString;

        NoFriendsLabel.gameObject.SetActive(emptyListString != string.Empty);
        NoFriendsLabel.text = emptyListString;
    }

    /// <summary>
    /// Moves the list under the given anchor and resizes its clip area and its bounds object to the
    /// given height. With the explanation shown, for example, the list sits at FriendsListMid with
    /// a 466-high clip centred on WithExplanationPanelCenterY and bounds 466 high at y 233. Only
    /// the vertical centre and the height vary; the horizontal centre and the width are fixed.
    /// </summary>
    public void RepostionFriendsList(Transform listTransfrom, float height, float panelCenterY, float boundsY)
    {
        FriendsContainer.transform.localPosition = listTransfrom.localPosition;
        FriendsDragPanel.ResetPosition();
        FriendsGrid.Reposition();

        // In NGUI's clipRange, x and y are the clip centre and z and w its width and height.
        var clipRange = FriendsListPanel.clipRange;
        clipRange.x = 467;
        clipRange.y = panelCenterY;
        clipRange.z = 935;
        clipRange.w = height;

        // Dragging moves the panel transform, so its y is zeroed for panelCenterY to act as the
        // real centre.
        FriendsListPanel.transform.localPosition = new Vector3(FriendsListPanel.transform.localPosition.x,
                0,
                FriendsListPanel.transform.localPosition.z);
        FriendsListPanel.clipRange = clipRange;

        var localScale = FriendsListPanelBounds.localScale;
        localScale.y = height;

        FriendsListPanelBounds.localScale = localScale;

        var localPosition = FriendsListPanelBounds.transform.localPosition;
        localPosition.y = boundsY;

        FriendsListPanelBounds.transform.localPosition = localPosition;

        // The scroll state and the layout are reset a second time so they are recomputed against
        // the new clip area and bounds.
        FriendsDragPanel.ResetPosition();
        FriendsGrid.Reposition();
    }

    /// <summary>
    /// Rebuilds m_friends and the grid; it is called again whenever Facebook friends arrive or
    /// Facebook logs out.
    /// </summary>
    public void PopulateFriends()
    {
        m_friends.Clear();

        if (MonoSingleton<SocialController>.Instance.GC_HasFriends)
        {
            foreach (DkUserProfile friend in MonoSingleton<SocialController>.Instance.PlatformFriends)
            {
                Friend f = new Friend();
                f.displayName = friend.userName;
                f.userId = friend.id;
                f.socialPlatfrom =
                    SocialController.isDeviceAmazon()
                        ? GuildInviteRequest.ThirdParty.GAME_CIRCLE
                        : GuildInviteRequest.ThirdParty.GAME_CIRCLE;

                m_friends.Add(f);
            }
        }

        if (MonoSingleton<SocialController>.Instance.HasFacebookFriends)
        {
            foreach (SocialController.FacebookFriend friend in MonoSingleton<SocialController>.Instance.FacebookFriends.Values)
            {
                Friend f = new Friend();
                f.displayName = friend.name;
                f.userId = friend.id;
                f.socialPlatfrom = GuildInviteRequest.ThirdParty.FACEBOOK;

                m_friends.Add(f);
            }
        }

        // Sets up the two title rows; a title row appears only when its service is linked, and the
        // platform one also needs SupportPlatformFriends.
        Action<GuildWindowFriendsTitleItem, GuildInviteRequest.ThirdParty, int> setup = (item, service, childIndex) =>
        {
            item.OnInviteButtonClick = OnTitleInviteButtonClick;
            item.DragPanelContents.draggablePanel = FriendsDragPanel;

            if (service == GuildInviteRequest.ThirdParty.FACEBOOK)
            {
                item.DisplayName.text = StringTables.Guild["FRIENDS_BUTTON_FACEBOOK"];
                item.gameObject.SetActive(MonoSingleton<SocialController>.Instance.FacebookAuthenticated);
            }
            else
            {
                item.DisplayName.text = GetSocialPlatformName();
                bool show = SupportPlatformFriends && MonoSingleton<SocialController>.Instance.GC_IsUserAuthenticated();
                item.gameObject.SetActive(show);
            }

            item.SetService(service);
            // Naming the row after the service's number lets the sorted grid place it just before
            // that service's friend rows.
            item.gameObject.name = ((int)item.Service).ToString();
        };

        GuildInviteRequest.ThirdParty[] titles = 
        {
            GuildInviteRequest.ThirdParty.FACEBOOK, 
            GuildInviteRequest.ThirdParty.GAME_CIRCLE
        };
        DkUtil.PopulateMixedGrid(FriendsGrid.transform, FriendsTitlePrefab, titles, setup);

        // Counts the action's calls, so FriendIndex follows the order of m_friends; this holds
        // only if the grid calls the action once per friend, in list order.
        int listIndex = 0;
        Action<GuildWindowFriendItem, Friend, int> action = (item, friend, childIndex) =>
        {
            item.DisplayName.text = DkUtil.SanitizePlayerInput(friend.displayName);
            item.FriendIndex = listIndex;
            item.OnInviteButtonClick = OnInviteButtonClick;
            item.OnTestButtonClick = OnTestButtonClick;
            item.OnVisitButtonClick = OnVisitButtonClick;

            item.DragPanelContents.draggablePanel = FriendsDragPanel;
            item.VisitDragPanelContents.draggablePanel = FriendsDragPanel;
            item.InviteDragPanelContents.draggablePanel = FriendsDragPanel;
            item.TestDragPanelContents.draggablePanel = FriendsDragPanel;

            item.OnButtonsShown = OnButtonsShown;
            item.OnButtonsHidden = OnButtonsHidden;

            item.Service = friend.socialPlatfrom;
            // Service number followed by child index, for example "20", so the row sorts after its
            // service's title row.
            item.gameObject.name = string.Format("{0}{1}", ((int) item.Service).ToString(), childIndex.ToString());

            listIndex++;
        };

        DkUtil.PopulateMixedGrid(FriendsGrid.transform, FriendPrefab, m_friends, action);

        FriendsDragPanel.ResetPosition();
        FriendsGrid.Reposition();

        // Runs last, so the explanation and empty-list labels match the friend lists just loaded.
        SetupExplanationStrings();
    }

    public void OnPlatfromSocialButtonClick()
    {
        MonoSingleton<SocialController>.Instance.ReauthenticateAndroidPlatformServices();

        // Force reauthentication when resuming game
        MonoSingleton<SocialController>.Instance.ForceReauthenicateOnResume();
    }

    /// <summary>
    /// Refuses locally when the guild is invite-only; otherwise the request is sent, and the
    /// server's answer arrives in GuildController_GuildInviteResponseReceived.
    /// </summary>
    public void OnInviteButtonClick(GuildWindowFriendItem item, int friendIndex)
    {
        if (GameManager.GuildData.recruitingStatus ==
                GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
        {
            DialogWindow.ShowModal(
                                   StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                   StringTables.Guild["DIALOG_GUILD_CLOSED"], new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null), false, null, false);
            return;
        }

        Friend friend = m_friends[friendIndex];
        GuildController.SendGuildInviteRequest(friend.userId, friend.socialPlatfrom);
    }

    public void OnTestButtonClick(GuildWindowFriendItem item, int friendIndex)
    {
        Friend friend = m_friends[friendIndex];
        RaidSelectUtils.StartRaid(new SelectedRaid(null, null, SelectedRaid.RaidMode.TEST_FRIEND, 0), false, 0, friend.userId, friend.socialPlatfrom);
    }

    public void OnVisitButtonClick(GuildWindowFriendItem item, int friendIndex)
    {
        Friend friend = m_friends[friendIndex];
        GameStateMachine.GameState = new VisitDungeonState(friend.userId, friend.socialPlatfrom);
    }

    public void OnTitleInviteButtonClick(GuildWindowFriendsTitleItem item, GuildInviteRequest.ThirdParty service)
    {
        if (service == GuildInviteRequest.ThirdParty.FACEBOOK)
        {
            MonoSingleton<SocialController>.Instance.InviteFacebookFriends(StringTables.Guild["FACEBOOK_GAME_INVITE"]);
        }
        else
        {
            MonoSingleton<SocialController>.Instance.GC_InviteFriends(StringTables.Guild["FACEBOOK_GAME_INVITE"]);
        }
    }

    public void OnSocialPlatformLoggedIn()
    {
        SetupButtons();
    }

    public void OnButtonsShown(GuildWindowFriendItem item, int friendIndex)
    {
        // Keeps at most one row open: opening a different row first hides the previously selected
        // row's buttons.
        if (m_selectedItem != null && m_selectedItem != item)
        {
            m_selectedItem.HideButtons();
		}
		
		FriendsGrid.Reposition();
        m_selectedItem = item;
    }

    public void OnButtonsHidden(GuildWindowFriendItem item, int friendIndex)
    {
        // Clears the selection only when the hidden row is the tracked one, so hiding some other
        // row leaves the current selection in place.
        if (item == m_selectedItem)
        {
            m_selectedItem = null;
        }

        FriendsGrid.Reposition();
    }

    public void GuildController_GuildInviteResponseReceived(GuildInviteResponse msg)
    {
        // Success only means the invite is pending, so it gets its own dialog instead of the error
        // title.
        if (msg.status == GuildInviteResponse.ResponseStatus.SUCCESS)
        {
            DialogWindow.ShowModal(StringTables.Guild["INVITE_BUTTON"],
				                   StringTables.Guild["REQUEST_PENDING_LABEL"],
	                               new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null), false, null, false);
            return;
        }

        string message = string.Empty;

        // Several statuses share one message; FAILURE and any status not listed fall through to
        // the general guild error.
        switch (msg.status)
        {
            case GuildInviteResponse.ResponseStatus.ALREADY_IN_GUILD:
                message = StringTables.Guild["DIALOG_USER_ALREADY_IN_GUILD"];
                break;
            case GuildInviteResponse.ResponseStatus.INVITER_TOO_LOW:
                message = StringTables.Guild["DIALOG_INVITER_NOT_HIGH_ENOUGH_RANK"];
                break;
            case GuildInviteResponse.ResponseStatus.INVITE_ONLY:
                message = StringTables.Guild["DIALOG_GUILD_CLOSED"];
                break;
            case GuildInviteResponse.ResponseStatus.INVITER_NOT_IN_GUILD:
            case GuildInviteResponse.ResponseStatus.NOT_IN_GUILD:
                message = StringTables.Guild["DIALOG_NOT_IN_GUILD"];
                break;
            case GuildInviteResponse.ResponseStatus.NO_LAIR:
                message = StringTables.Guild["DIALOG_INVITE_NO_LAIR"];
                break;
            case GuildInviteResponse.ResponseStatus.USER_NOT_LINKED:
            case GuildInviteResponse.ResponseStatus.GAME_CIRCLE_UNAVAILABLE:
            case GuildInviteResponse.ResponseStatus.INVITE_PARTY_MISSING:
                message = StringTables.Guild["DIALOG_USER_NOT_LINKED"];
                break;
            case GuildInviteResponse.ResponseStatus.FAILURE:
            default:
                message = StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"];
                break;
        }

        DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                               message,
                               new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], null), false, null, false);
    }

    public void SocialController_OnFacebookFriendsRetreived()
    {
        PopulateFriends();
    }

    public void SocialController_OnFacebookFriendsFailed()
    {
    }

    /// <summary>
    /// Buttons are refreshed whether the login worked or not, so the Facebook button disappears
    /// only after a successful login.
    /// </summary>
    public void SocialController_OnFacebookLogin(bool success)
    {
        SetupButtons();

        if (!success)
        {
            // Show dialog
            DialogWindow.ShowModal(StringTables.Guild["DIALOG_FACEBOOK_ERROR_TITLE"],
                                   StringTables.Guild["DIALOG_FACEBOOK_LOGIN_FAILED"],
                                   new DialogWindow.DialogButtonParams(
                                       StringTables.Ui["DIALOG_YES"], null), false, null, false);
        }
    }

    /// <summary>
    /// Rebuilds both the buttons and the list so the Facebook title and its friends reflect the
    /// logged-out state.
    /// </summary>
    public void SocialController_OnFacebookLoggedOut()
    {
        SetupButtons();
        PopulateFriends();
    }

    /// <summary>
    /// Amazon devices use the GameCircle name and all others use Google Play Games; both come from
    /// the Ui string table.
    /// </summary>
    private string GetSocialPlatformName()
    {
        return StringTables.Ui[SocialController.isDeviceAmazon() ? "SETTINGS_AMAZON_GAMECIRCLE" : "SETTINGS_GOOGLE_PLAY_GAMES"];
    }

    /// <summary>
    /// One friend from either service; userId and socialPlatfrom are passed along with each invite,
    /// test raid or visit.
    /// </summary>
    private class Friend
    {
        public string userId = string.Empty;
        public string displayName = string.Empty;
        public GuildInviteRequest.ThirdParty socialPlatfrom;
        public int elo;
    }
}
