/*
 * Runs the guild chat panel. While shown, it polls the server on a repeating timer and rebuilds
 * the message list from each successful response. It renders that list as table rows and keeps the
 * view at the newest entry unless the player has dragged away. Member messages are sanitized and,
 * depending on the age-gate country, censored, while notifications become localized text with
 * optional icons, number labels and buttons. Sending validates, sanitizes and censors the text,
 * posts it to the server and appends it locally at once. The censor list loads in Start, or later
 * once country data arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using dkprotocol;

public class GuildWindowChatView : MonoBehaviour, IGuildWindowView
{
    /// <summary>
    /// One row's content. dataId and rank stay at int.MaxValue unless the event supplies them, and
    /// a rank of int.MaxValue hides the row's number label.
    /// </summary>
    private class MessageData
    {
        public DateTime utcCreationTime = new DateTime();
        public string title = string.Empty;
        public string text = string.Empty;
        public string icon = string.Empty;
        public UIAtlas iconAtlas = null;
        public GuildChatType chatType = GuildChatType.CHAT_TYPE_MEMBER_CHAT;
        public ChatNotificationType notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_NONE;
        public int dataId = int.MaxValue;
        public int rank = int.MaxValue;

        public GuildPlayerRecord.GuildPlayerRank playerRank = default(GuildPlayerRecord.GuildPlayerRank);
        public Action buttonAction = null;
    }

    private const float c_enabledAlpha = 1.0f;
    private const float c_disabledAlpha = 0.3f;

    public UILabel WindowTitle = null;
    public UIInput InputBox = null;
    public GameObject SubmitButton = null;
    public UIPanel ScrollingPanel = null;
    public UIAtlas IconAtlas = null;
    public UIAtlas PerkAtlas = null;
    public string LevelUpSliceSpriteName;
    public GuildWindowChatItem ChatItemPrefab = null;
    public UITable ChatTable = null;
    public Vector3 NamePositionWithIconShown;
    public Vector3 MessagePositionWithIconShown;
    public int TextLineWidthWithIconShown;
    [HideInInspector]
    public string lastMessage;

    /// <summary>
    /// Last state applied by EnableButton, so the button is only restyled when the state changes.
    /// </summary>
    private bool m_submitButtonEnabled = true;
    /// <summary>
    /// True while the view sits at the bottom; only then does a chat response scroll to the newest
    /// row.
    /// </summary>
    private bool m_shouldRepositionOnChatResponse = true;

    private List<MessageData> m_messageList = new List<MessageData>();
    private UIDraggablePanel m_dragScript = null;
    private GuildChatFilter m_filter = new GuildChatFilter();

    void Start()
    {
        this.m_dragScript = this.ScrollingPanel.GetComponent<UIDraggablePanel>();
        if (this.m_dragScript != null)
        {
            // (0, 1) is the position ResetPosition returns to, and PositionChatToBottom and the
            // submit path rely on it.
            this.m_dragScript.relativePositionOnReset = new Vector2(0.0f, 1.0f);
            this.m_dragScript.onDragFinished += this.UIDraggablePanel_OnDragFinished;
        }
        // Loads now if country data exists; otherwise CountryDataLoaded calls LoadCensorList again
        // once that data arrives.
        LoadCensorList();

        if (!this.m_filter.IsLoaded())
        {
            AgeGateCountryData.CreateIfNeeded();
            MonoSingleton<AgeGateCountryData>.Instance.CountryDataLoaded += this.LoadCensorList;
        }
        // Caps typed messages at 140 characters.
        this.InputBox.maxChars = 140;
    }

    void UIDraggablePanel_OnDragFinished()
    {
        if (this.m_dragScript != null)
        {
            Bounds bounds = this.m_dragScript.bounds;
            if (bounds.min.y == bounds.max.y)
            {
                // Don't bother checking the panel if it's completely empty, it isn't draggable.
                return;
            }

            Vector4 clipRange = this.m_dragScript.panel.clipRange;     // Holds the bounds of the clippable area of the DraggablePanel

            // Example: clip height 400 and bounds.min.y -900 give dragBottom -700. A clip centre
            // of -699 is within 2, so auto-scroll stays on.
            float pointInClippableArea = clipRange.w * 0.5f;
            float dragBottom = bounds.min.y + pointInClippableArea;

            // We need to check to make sure the point halfway between the clipping bounds is very close to the dragging bottom (with a 2 unit leeway)
            // If they aren't close enough then we know the user has dragged the panel either up or down.
            m_shouldRepositionOnChatResponse = Mathf.Abs(dragBottom - clipRange.y) <= 2.0f;
        }
    }

    void OnDisable()
    {
        // Reopening the view starts pinned to the bottom, whatever the last drag left.
        this.m_shouldRepositionOnChatResponse = true;
    }

    void OnDestroy()
    {
        if (MonoSingleton<AgeGateCountryData>.Instance != null)
        {
            MonoSingleton<AgeGateCountryData>.Instance.CountryDataLoaded -= LoadCensorList;
        }
        if (this.m_dragScript != null)
        {
            this.m_dragScript.onDragFinished -= this.UIDraggablePanel_OnDragFinished;
        }
    }

    public void LoadCensorList()
    {
        //if this method is called while data is still being loaded then AgeGateCountryData.Instance will be null
        if (MonoSingleton<AgeGateCountryData>.Instance != null)
        {
            m_filter.LoadCensorList(MonoSingleton<AgeGateCountryData>.Instance.CountryCode);
        }
    }

    void Update()
    {
        // Checked every frame so the submit button follows the input text as it is typed.
        if (IsInvalidInput(InputBox.text))
        {
            EnableButton(SubmitButton, false);
        }
        else
        {
            EnableButton(SubmitButton, true);
        }
    }

    #region IGuildWindowView methods
    public void Refresh(GuildData data)
    {

    }

    private void RequestGuildMessages()
    {
        GuildController.SendGuildChatQuery();
    }

    /// <summary>
    /// On success the whole list is rebuilt from the events, replacing anything added locally by
    /// OnSubmitChatClicked. Any other status keeps the old list but still redraws it.
    /// </summary>
    public void HandleGuildChatResponse(GuildChatResponse response)
    {
        if (response == null)
        {
            return;
        }
        
        if (response.status == GuildChatResponse.ResponseStatus.SUCCESS)
        {
            this.m_messageList.Clear();
            foreach (GuildChatEvent chatEvent in response.eventList)
            {
                double epochUnixTime = System.Convert.ToDouble(chatEvent.creation_time_ms);
                DateTime utcCreationTime = DkUtil.UnixTimeToDateTime(epochUnixTime);

                // Only member chat is sanitized and passed through the incoming censor; every
                // other chat type becomes a notification row.
                if (chatEvent.guild_chat_type == GuildChatType.CHAT_TYPE_MEMBER_CHAT)
                {
                    AddMessageToList(DkUtil.SanitizePlayerInput(chatEvent.title), DkUtil.SanitizePlayerInput(chatEvent.text), utcCreationTime, chatEvent.player_account_id);
                }
                else
                {
                    AddEventToList(chatEvent, utcCreationTime);
                }
            }

            // Play the message received sound if we just received a message that's not the same as 
            // the last one we received
            if (response.eventList.Count > 0)
            {
                // lastMessage starts null, so the first response with non-null newest text plays
                // the sound. After that, only a change in the newest event's text plays it.
                if (this.lastMessage != response.eventList[response.eventList.Count - 1].text)
                {
                    AudioController.PostEvent(AudioController.Ui.Ticked);
                }
                this.lastMessage = response.eventList[response.eventList.Count - 1].text;
            }
        }

        PopulateChat();
        // Skipped when the player has scrolled away from the bottom, so polling doesn't pull the
        // view back.
        if (this.m_shouldRepositionOnChatResponse)
        {
            PositionChatToBottom();
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        WindowTitle.text = StringTables.Guild["CHAT_TITLE"];
        MonoSingleton<AgeGate>.Instance.Show();

        // Polling starts at once and repeats every chat_refresh_s seconds; without a completed
        // manifest nothing is scheduled. RequestGuildMessages is called by name, so renaming it
        // stops polling.
        if (LoginController.CompletedManifest != null)
        {
            InvokeRepeating("RequestGuildMessages", 0.0f, LoginController.CompletedManifest.chat_refresh_s);
        }

        GuildController.OnChatOpened();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        // Stops the polling started in Show.
        CancelInvoke("RequestGuildMessages");
    }

    #endregion

    /// <summary>
    /// Disables the collider so clicks stop, and dims the label and every sprite to 0.3 alpha;
    /// enabling restores alpha 1. m_submitButtonEnabled starts true, so the first frame with empty
    /// input dims the button.
    /// </summary>
    private void EnableButton(GameObject button, bool isEnabled)
    {
        if (m_submitButtonEnabled == isEnabled)
        {
            return;
        }
        BoxCollider boxCollider = button.GetComponentInChildren<BoxCollider>();
        UISprite[] sprites = button.GetComponentsInChildren<UISprite>();
        UILabel label = button.GetComponentInChildren<UILabel>();

        if (boxCollider)
        {
            boxCollider.enabled = isEnabled;
        }

        if (label != null)
        {
            label.color = new Color(label.color.r, label.color.g, label.color.b, isEnabled ? c_enabledAlpha : c_disabledAlpha);
        }

        for (int i = 0; i < sprites.Length; ++i)
        {
            UISprite sprite = sprites[i];
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, isEnabled ? c_enabledAlpha : c_disabledAlpha);
        }

        m_submitButtonEnabled = isEnabled;
    }

    /// <summary>
    /// Incoming text is censored only when country data exists and the filter asks for it for that
    /// country. The sender's guild rank, looked up by account id, drives the leader and lieutenant
    /// styling later.
    /// </summary>
    private void AddMessageToList(string name, string text, DateTime utcCreationTime, ulong playerAccountId)
    {
        MessageData data = new MessageData();
        data.title = name;
        data.utcCreationTime = utcCreationTime;
        if (MonoSingleton<AgeGateCountryData>.Instance != null &&
            this.m_filter.ShouldFilterIncomingChat(MonoSingleton<AgeGateCountryData>.Instance.CountryCode))
        {
            data.text = this.m_filter.Censor(text);
        }
        else
        {
            data.text = text;
        }
        data.playerRank = GameManager.GuildData.GetGuildPlayerRank(playerAccountId);
        this.m_messageList.Add(data);
    }

    /// <summary>
    /// The title is always looked up as a Chat string-table key. Without a specified notification
    /// type, the text stays empty and the type stays NONE, giving a plain row.
    /// </summary>
    private void AddEventToList(GuildChatEvent guildChatEvent, DateTime utcCreationTime)
    {
        MessageData data = new MessageData();
        data.title = StringTables.Chat[guildChatEvent.title];
        data.utcCreationTime = utcCreationTime;
        data.chatType = guildChatEvent.guild_chat_type;
        if (guildChatEvent.notification_typeSpecified)
        {
            data.notificationType = guildChatEvent.notification_type;
            switch (guildChatEvent.notification_type)
            {
                case ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP:
                    {
                        data.text = StringTables.Chat[guildChatEvent.text];
                        // params[0] is stored as rank and shown in the row's number label; the row
                        // also gets the level-up icon and the donate action.
                        if (guildChatEvent.@params.Count > 0)
                        {
                            data.rank = System.Convert.ToInt32(guildChatEvent.@params[0]);
                        }
                        data.buttonAction = this.OnDonateClicked;
                        data.icon = this.LevelUpSliceSpriteName;
                        data.iconAtlas = this.IconAtlas;
                        break;
                    }
                case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOINED:
                case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION:
                case ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRED:
                case ChatNotificationType.NOTIFICATION_TYPE_NEW_PERK:
                case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_LEAVE:
                case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_RENAME:
                case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION:
                    {
                        // Parameters fill up to three format slots, and missing ones stay empty
                        // strings.
                        string[] substitutions = new string[] { string.Empty, string.Empty, string.Empty };
                        for (int i = 0; i < guildChatEvent.@params.Count; ++i)
                        {
                            substitutions[i] = guildChatEvent.@params[i];
                        }

                        if (guildChatEvent.notification_type == ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION ||
                            guildChatEvent.notification_type == ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION)
                        {
                            // For promotions and demotions, the third parameter is a numeric rank
                            // turned into its localized name. Leader and lieutenant have their own
                            // labels, and any other value reads as member.
                            if (substitutions[2] != string.Empty)
                            {
                                GuildPlayerRecord.GuildPlayerRank rank = (GuildPlayerRecord.GuildPlayerRank)System.Convert.ToInt32(substitutions[2]);
                                switch (rank)
                                {
                                    case GuildPlayerRecord.GuildPlayerRank.LEADER:
                                        substitutions[2] = StringTables.Guild["LEADER_LABEL"];
                                        break;
                                    case GuildPlayerRecord.GuildPlayerRank.LIEUTENANT:
                                        substitutions[2] = StringTables.Guild["LIEUTENANT_LABEL"];
                                        break;
                                    default:
                                        substitutions[2] = StringTables.Guild["MEMBER_LABEL"];
                                        break;
                                }
                            }
                        }

                        data.text = StringTables.Chat[guildChatEvent.text, substitutions[0], substitutions[1], substitutions[2]];

                        break;
                    }
                case ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRE_SOON:
                    {
                        // params[0] is the perk id and params[1] its level, which is 0 when
                        // absent. An unknown perk leaves the row with no icon and empty text,
                        // though it still gets the perks action.
                        if (guildChatEvent.@params.Count > 0)
                        {
                            data.dataId = System.Convert.ToInt32(guildChatEvent.@params[0]);
                        }
                        int level = 0;
                        if (guildChatEvent.@params.Count > 1)
                        {
                            level = System.Convert.ToInt32(guildChatEvent.@params[1]);
                        }

                        GuildPerkData perkData = GameManager.CoreData.GuildPerks;
                        PerkData perk = perkData.GetPerk(data.dataId);
                        if (perk != null)
                        {
                            data.icon = DkUtil.GetPerkSpriteName(perk.name);
                            data.iconAtlas = this.PerkAtlas;
                            data.text = perkData.GetPerkTitle(perk.name) + ": " + perkData.GetPerkDescriptionForLevel(perk.name, level);
                        }
                        data.buttonAction = this.OnPerksClicked;

                        break;
                    }
            }
        }

        this.m_messageList.Add(data);
    }

    public void OnDonateClicked()
    {
        BuildUIController.ShowGuildPerksViewAndDonateDialog();
    }

    public void OnPerksClicked()
    {
        BuildUIController.ShowGuildPerksView();
    }

    public void OnSubmitChatClicked()
    {
        // Outgoing text is always censored, unlike incoming chat. The message is sent and also
        // added locally under the player's dungeon name with the current time, so it shows before
        // the next poll replaces the list.
        if (IsInvalidInput(InputBox.text))
        {
            return;
        }

        string inputText = this.InputBox.text;
        inputText = DkUtil.SanitizePlayerInput(inputText);
        inputText = this.m_filter.Censor(inputText);

        CreateGuildMessage(inputText);
        AddMessageToList(
            GameManager.CurrentPlayer.dungeon_name,
            inputText,
            DateTime.UtcNow,
            GameManager.GuildData.thisPlayer.playerAccountId);
        PopulateChat();
        PositionChatToBottom();
        if (this.m_dragScript != null)
        {
            m_dragScript.ResetPosition();
        }
        // Clearing the box makes Update disable the submit button on the next frame.
        this.InputBox.text = string.Empty;
    }

    private void CreateGuildMessage(string message)
    {
        GuildController.SendGuildChatAddRequest(message);
    }

    /// <summary>
    /// Leading spaces are rejected but trailing ones are not: " hi" is invalid, "hi " is valid.
    /// </summary>
    private bool IsInvalidInput(string inputText)
    {
        // Reject text if its empty or start with spaces
        if (inputText == string.Empty || inputText.StartsWith(" "))
        {
            return true;
        }
        return false;
    }

    private void PopulateChat()
    {
        DkUtil.PopulateGrid(ChatTable.transform, ChatItemPrefab, m_messageList, PopulateChatItem);
        // Lays out the table after its rows have been filled.
        ChatTable.Reposition();
    }

    private void PositionChatToBottom()
    {
        if (this.m_dragScript == null)
        {
            return;
        }
        this.m_dragScript.ResetPosition();
    }

    private void PopulateChatItem(GuildWindowChatItem item, MessageData data, int index)
    {
        // Age of the message; the label shows only once it is over 60 seconds old. For example,
        // 150 seconds passes 150 to the short timer formatter.
        TimeSpan diff = DateTime.UtcNow.ToLocalTime() - data.utcCreationTime.ToLocalTime();
        if (diff.TotalSeconds > 60)
        {
            string shortTimerText = DkUtil.FormatShortTimerTextS((float)diff.TotalSeconds, 1);
            item.TimeStamp.text = StringTables.Guild["TIME_AGO_LABEL", shortTimerText];
        }

        item.TimeStamp.gameObject.SetActive(diff.TotalSeconds > 60);

        // Rows with an icon move the name and message to the icon layout. The atlas falls back to
        // IconAtlas when the data names none.
        if (data.icon != string.Empty)
        {
            item.Name.transform.localPosition = NamePositionWithIconShown;
            item.Name.lineWidth = TextLineWidthWithIconShown;
            item.Message.transform.localPosition = MessagePositionWithIconShown;
            item.Message.lineWidth = TextLineWidthWithIconShown;
            if (data.iconAtlas != null)
            {
                item.Icon.atlas = data.iconAtlas;
            }
            else
            {
                item.Icon.atlas = this.IconAtlas;
            }
            item.Icon.spriteName = data.icon;
            item.Icon.gameObject.SetActive(true);
        }
        else
        {
            // Rows without an icon take the prefab's positions and line widths.
            item.Name.transform.localPosition = this.ChatItemPrefab.Name.transform.localPosition;
            item.Name.lineWidth = this.ChatItemPrefab.Name.lineWidth;
            item.Message.transform.localPosition = this.ChatItemPrefab.Message.transform.localPosition;
            item.Message.lineWidth = this.ChatItemPrefab.Message.lineWidth;
            item.Icon.spriteName = string.Empty;
            item.Icon.gameObject.SetActive(false);
        }
        item.Name.text = data.title;
        item.Message.text = data.text;

        // Background priority: leader chat, then lieutenant chat, then guild level-up notices. All
        // other rows alternate by index, with even rows using BackgroundColor1.
        if (data.chatType == GuildChatType.CHAT_TYPE_MEMBER_CHAT && data.playerRank == GuildPlayerRecord.GuildPlayerRank.LEADER)
        {
            item.Background.color = item.LeaderLieutenantBackgroundColor;
            item.Name.text += " (" + StringTables.Guild["LEADER_LABEL"] + ")";
        }
        else if (data.chatType == GuildChatType.CHAT_TYPE_MEMBER_CHAT && data.playerRank == GuildPlayerRecord.GuildPlayerRank.LIEUTENANT)
        {
            item.Background.color = item.LeaderLieutenantBackgroundColor;
            item.Name.text += " (" + StringTables.Guild["LIEUTENANT_LABEL"] + ")";
        }
        else if (data.chatType == GuildChatType.CHAT_TYPE_NOTIFICATION &&
            data.notificationType == ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP)
        {
            item.Background.color = item.LevelUpBackgroundColor;
            item.OnDonateButtonClicked = data.buttonAction;
        }
        else
        {
            item.UseAlternateBackgroundColor = (index % 2) == 0;
        }

        // Only level-up notices set rank, so only they show the number label.
        item.IconLabel.gameObject.SetActive(data.rank != int.MaxValue);
        if (item.IconLabel.gameObject.activeSelf)
        {
            item.IconLabel.text = data.rank.ToString();
        }

        float bgInitialYScale = this.ChatItemPrefab.Background.transform.localScale.y;
        // The background grows with the message: prefab Y scale plus the message's extra relative
        // height times its Y scale. For example, 60 + (3 - 1) × 20 = 100.
        float scale = bgInitialYScale + ((item.Message.relativeSize.y - 1.0f) * item.Message.transform.localScale.y);
        item.Background.transform.localScale = new Vector3(item.Background.transform.localScale.x, scale, item.Background.transform.localScale.z);

        // The perks button shows only for perk-expiring-soon notices, and the donate button stays
        // hidden on every row.
        bool isPerkExpired = data.chatType == GuildChatType.CHAT_TYPE_NOTIFICATION &&
            data.notificationType == ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRE_SOON;

        item.PerksButton.SetActive(isPerkExpired);
        item.DonateButton.SetActive(false);
        if (isPerkExpired)
        {
            item.OnPerksButtonClicked = data.buttonAction;
        }
    }
}
