/*
 * Sends guild requests to the game server and turns the replies into local state, dialogs and
 * events. GameManager holds two copies of the guild: GuildData is what the server last confirmed,
 * and PendingGuildData takes each local edit as soon as it is sent. A reply handler either copies
 * the pending edit into the confirmed copy or copies the confirmed copy back over the pending one,
 * and then raises a static event through one of the null-checked On… wrappers. A status query,
 * repeated every sixty seconds once StartGuildUpdate is called, rebuilds both copies. The
 * membership status saved in PlayerPrefs is compared with each new status to choose center-screen
 * messages, and gold donation amounts are queued so each reply can be matched to its request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using dkprotocol;

/// <summary>
/// Almost every member is static, so senders and handlers can run without an instance. The instance
/// only loads guild client data, announces it, and drives the repeating status poll.
/// </summary>
public class GuildController : MonoSingleton<GuildController> {
    /// <summary>
    /// PlayerPrefs key for the chat timestamp saved when chat was last opened. PlayerPrefs has no
    /// long setter, so the value is written as a string and parsed back in IsChatBadged.
    /// </summary>
    private const string c_SAVED_CHAT_TIMESTAMP = "SAVED_CHAT_TIME_STAMP";

    /// <summary>
    /// Public static events that UI code subscribes to. Because they are static, a subscriber stays
    /// referenced until it removes itself, even after the controller is destroyed.
    /// </summary>
    public static System.Action<GuildData> GuildDataReceived;
    public static System.Action<CreateGuildResponse> GuildCreated;
    public static System.Action<GuildClientData> GuildClientDataLoaded;
    public static System.Action<GuildInviteResponse> GuildInviteResponseReceived;
    public static System.Action<CancelGuildInviteResponse> GuildCancelInviteResponseReceived;
    public static System.Action<ProcessJoinResponse> ProcessJoinResponseReceived;
    public static System.Action<GuildInviteAcceptDeclineResponse> GuildInviteAcceptDeclineResponseReceived;
    /// <summary>
    /// Search results arrive as the status and the raw list from the reply, not the whole response
    /// message.
    /// </summary>
    public static System.Action<GuildSearchResponse.ResponseStatus, List<GuildSearchData>> GuildSearchResultReceived;
    /// <summary>
    /// Raised by SendJoinGuildRequest as soon as the request is sent, before any reply comes back.
    /// </summary>
    public static System.Action<JoinGuildRequest> JoinGuildRequestSent;
    public static System.Action<JoinGuildResponse> JoinGuildResponseReceived;
    /// <summary>
    /// This field has the same name as the protocol type, so inside the class the bare name refers
    /// to the field. HandleGuildPlayerQuitResponse therefore writes the type with its dkprotocol
    /// prefix.
    /// </summary>
    public static System.Action<GuildPlayerQuitResponse.ResponseStatus> GuildPlayerQuitResponse;
    public static System.Action<GuildChatResponse> GuildChatResponseReceived;
    public static System.Action<GuildArmy> GuildArmyReceived;
    public static System.Action<GuildArmyTransactionResponse> GuildArmyTransactionResponseReceived;
    public static System.Action<ResetArmyWithdrawalCooldownResponse> ResetArmyWithdrawalCooldownResponseReceived;
    public static System.Action<ResetArmyDonationCooldownResponse> ResetArmyDonationCooldownResponseReceived;
    public static System.Action<List<GuildAchievement>> GuildAchievementsReceived;
    public static System.Action<GuildDonateGoldResponse> GuildDonateGoldResponseReceived;

    /// <summary>
    /// Set by HandleDisableChat, and nothing in this class sets it back to false. Being static, it
    /// keeps its value for the rest of the session.
    /// </summary>
    public static bool DisableGuildChat = false;

    //------------------------------------------------------------------------------------------------------------------
    #region GUILD CHAT

    static long m_lastChatTimeStamp;
    #endregion GUILD CHAT 
    //------------------------------------------------------------------------------------------------------------------
    #region GUILD MEMBERSHIP

    private enum MembershipStatus
    {
        /// <summary>
        /// The status is saved in PlayerPrefs as its int value, and NOT_IN_GUILD (0) is the default
        /// when nothing has been saved. Reordering or inserting members would change the meaning of
        /// statuses already stored on a device.
        /// </summary>
        NOT_IN_GUILD,
        IN_GUILD,
        INVITED,
        REQUESTED_TO_JOIN
    }

    /// <summary>
    /// Keys for the membership status and guild name that UpdateMembershipStatus compares against
    /// and SetMembershipStatus writes.
    /// </summary>
    static string c_PLAYER_PREFS_MEMBERSHIP_STATUS = "guild_membership_status";
    static string c_PLAYER_PREFS_GUILD_NAME = "guild_name";

    /// <summary>
    /// Delay argument passed with every membership-change center message queued in
    /// UpdateMembershipStatus.
    /// </summary>
    static float c_MEMBERSHIP_STATUS_CHANGE_CENTER_SCREEN_MESSAGE_DELAY = 2f;

    // Gold amounts requested by this client, in send order, awaiting a donate reply.
    private static Queue<uint> m_pendingGoldDonations = new Queue<uint>();
    #endregion GUILD MEMBERSHIP
    //------------------------------------------------------------------------------------------------------------------


    //==================================================================================================================
    //==================================================================================================================
    // Perform initialization before any Update() functions are run  
    private void Awake()
    {
        // Ensure the player's guild data is loaded
        GameManager.LoadGuildClientDataIfNeeded();
    }

    /// <summary>
    /// Awake has already loaded the guild client data, so Start can push it to every listener
    /// subscribed by this point.
    /// </summary>
    private void Start() {
        if (GuildClientDataLoaded != null) {
            GuildClientDataLoaded(GameManager.GuildClientData);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    private void OnDestroy()
    {
        // This'll force the guild client data to be re-loaded, so developers can see changes in Inspector
        GameManager.GuildClientData = null;
    }

    #region GUILD STATUS UPDATE
    //==================================================================================================================
    //==================================================================================================================
    public void StartGuildUpdate()
    {
        // The method is found by its name string, so renaming InvokedSendGuildStatusQuery would
        // quietly stop the poll. The first query runs at once and then every 60 seconds. Calling
        // this twice schedules two repeats, and StopGuildUpdate's CancelInvoke by name removes
        // both.
        InvokeRepeating("InvokedSendGuildStatusQuery", 0.0f, 60.0f);
    }

    //==================================================================================================================
    //==================================================================================================================
    public void StopGuildUpdate()
    {
        // Cancels every pending repeat of the status query that was started by name.
        CancelInvoke("InvokedSendGuildStatusQuery");
    }

    //==================================================================================================================
    //==================================================================================================================
    private void InvokedSendGuildStatusQuery()
    {
        // Instance wrapper so the repeating Invoke has a method on this component to call. The
        // static SendGuildStatusQuery does the actual work.
        SendGuildStatusQuery();
    }
    #endregion GUILD STATUS UPDATE
    //------------------------------------------------------------------------------------------------------------------
    #region SENDERS
    //==================================================================================================================
    //==================================================================================================================
    private static void UpdateMembershipStatus(MembershipStatus newStatus, string guildName)
    {
        // Compares the saved status with the new one, queues a center message for three
        // transitions, and then saves the new status. For example, with REQUESTED_TO_JOIN saved
        // and a poll reporting IN_GUILD, it queues CENTER_JOINED with the guild name, calls the
        // social join post, and saves IN_GUILD.
        string currentGuildName = guildName;

        // The GUILD_NOT_FOUND path passes an empty name, so the message falls back to the last
        // saved guild name, such as the guild the player was kicked from. A null name is not equal
        // to string.Empty and gets no fallback.
        if (currentGuildName == string.Empty)
            currentGuildName = PlayerPrefs.GetString(c_PLAYER_PREFS_GUILD_NAME, string.Empty);

        // With nothing saved the previous status reads as NOT_IN_GUILD. A first poll that reports
        // IN_GUILD or INVITED matches none of the branches below and shows no message.
        MembershipStatus previousStatus = (MembershipStatus)PlayerPrefs.GetInt(c_PLAYER_PREFS_MEMBERSHIP_STATUS, (int)MembershipStatus.NOT_IN_GUILD);

        // Polls that repeat the same status show nothing, so a message appears only once per
        // transition.
        if (previousStatus != newStatus)
        {
            // IN_GUILD to NOT_IN_GUILD counts as a kick. SendGuildPlayerQuitRequest saves
            // NOT_IN_GUILD before sending, so a voluntary quit never reaches this branch on the
            // next poll.
            if (previousStatus == MembershipStatus.IN_GUILD && newStatus == MembershipStatus.NOT_IN_GUILD)
            {
                CenterScreenMessage.QueueCenterMessage(StringTables.Guild["CENTER_KICKED", currentGuildName], AudioController.Voice.GuildKicked, c_MEMBERSHIP_STATUS_CHANGE_CENTER_SCREEN_MESSAGE_DELAY);
            }
            else if (previousStatus == MembershipStatus.REQUESTED_TO_JOIN && newStatus == MembershipStatus.IN_GUILD)
            {
                // A pending join request that turns into membership plays the welcome voice and
                // calls SocialController.FBPostJoinedGuild. An accepted invite does not do this,
                // because INVITED to IN_GUILD matches no branch.
                CenterScreenMessage.QueueCenterMessage(StringTables.Guild["CENTER_JOINED", currentGuildName], AudioController.Voice.GuildWelcome, c_MEMBERSHIP_STATUS_CHANGE_CENTER_SCREEN_MESSAGE_DELAY);
                SocialController.FBPostJoinedGuild(currentGuildName);
            }
            else if (previousStatus == MembershipStatus.REQUESTED_TO_JOIN && newStatus == MembershipStatus.NOT_IN_GUILD)
            {
                // A join request ending in NOT_IN_GUILD is reported as declined, not as a kick.
                CenterScreenMessage.QueueCenterMessage(StringTables.Guild["NOTIFICATION_REQUEST_DECLINED", currentGuildName], AudioController.Voice.GuildExclusive, c_MEMBERSHIP_STATUS_CHANGE_CENTER_SCREEN_MESSAGE_DELAY);
            }
        }

        // Saves guildName exactly as passed, not the fallback name. When the caller gave an empty
        // name, the stored guild name is cleared as well.
        SetMembershipStatus(newStatus, guildName);
    }

    //==================================================================================================================
    //==================================================================================================================
    private static void SetMembershipStatus(MembershipStatus newStatus, string guildName)
    {
        // Writes both keys without queuing any message. Local actions use this path because the
        // player already knows what they did.
        PlayerPrefs.SetString(c_PLAYER_PREFS_GUILD_NAME, guildName);
        PlayerPrefs.SetInt(c_PLAYER_PREFS_MEMBERSHIP_STATUS, (int)newStatus);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendCreateGuildRequest(string guildName)
    {
        // Every sender except SendGuildStatusQuery returns here without sending, and without
        // changing local state, while the guild system switch is off.
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        CreateGuildRequest createGuildRequest = new CreateGuildRequest();
        // The server gets the sanitized name, while the pending copy below keeps the raw text. On
        // success that raw name is copied into the confirmed data until a status poll replaces it
        // with a sanitized one.
        createGuildRequest.guild_name = DkUtil.SanitizePlayerInput(guildName);

        // Clears whatever optimistic state was left in the pending copy before building the new
        // guild in it.
        GameManager.PendingGuildData.Reset();

        GameManager.PendingGuildData.guildName = guildName;

        // Builds the creator's own record as leader with zero donations, taking name, rating and
        // lifetime combat points from the current player.
        GuildData.GuildMember thisPlayer = new GuildData.GuildMember();
        thisPlayer.playerName = GameManager.CurrentPlayer.dungeon_name;
        thisPlayer.playerAccountId = ClientNet.PlayerAccountId;
        thisPlayer.rank = dkprotocol.GuildPlayerRecord.GuildPlayerRank.LEADER;
        thisPlayer.elo = GameManager.CurrentPlayer.elo_rating;
        thisPlayer.minionsDonated = 0;
        thisPlayer.goldDonated = 0;
        thisPlayer.combatPoints = GameManager.CurrentPlayer.combat_points_lifetime;

        // The creator is filled in both as this player and as leader, so the guild shows its
        // founder before the server replies.
        GameManager.PendingGuildData.thisPlayer.Set(thisPlayer);
        GameManager.PendingGuildData.leader.Set(GameManager.PendingGuildData.thisPlayer);

        // The status is saved as IN_GUILD before the reply, with an empty name.
        // HandleCreateGuildResponse saves NOT_IN_GUILD again for any status other than success.
        SetMembershipStatus(MembershipStatus.IN_GUILD, string.Empty);

        // Like every request in this class, it is sent with no compression.
        ClientNet.SendMessageToUEP(MessageType.MsgType_CreateGuildRequest, createGuildRequest, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildUpdateRequest(uint guildIcon, int guildRecruitingStatus)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        GuildUpdateRequest guildUpdateRequest = new GuildUpdateRequest();
        
        // Icon and recruiting status go into both the request and the pending copy.
        // HandleGuildUpdateResponse moves them into the confirmed data only on SUCCESS.
        guildUpdateRequest.guildIcon = guildIcon;
        GameManager.PendingGuildData.guildIcon = guildIcon;

        // The int is cast to the protocol enum with no range check, so an out-of-range number is
        // sent as it is.
        guildUpdateRequest.guildRecruitingStatus = (GuildRecord.GuildRecruitingStatus)guildRecruitingStatus;
        GameManager.PendingGuildData.recruitingStatus = (GuildRecord.GuildRecruitingStatus)guildRecruitingStatus;

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildUpdateRequest, guildUpdateRequest, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildPlayerQuitRequest()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // Saving NOT_IN_GUILD first stops the next poll's GUILD_NOT_FOUND from being reported as a
        // kick. The guild data itself is cleared only when the quit reply reports SUCCESS.
        SetMembershipStatus(MembershipStatus.NOT_IN_GUILD, string.Empty);

        GuildPlayerQuitRequest guildQuitRequest = new GuildPlayerQuitRequest();

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildPlayerQuitRequest, guildQuitRequest, ClientNet.Compression.None);
    }

    //==================================================================================================================
    public static void SendGuildSearchRequest(GuildSearchRequest.SearchType searchType, string searchText = null)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // A null searchText leaves search_string unset. An empty string is still sanitized and
        // sent.
        GuildSearchRequest request = new GuildSearchRequest();
        request.search_type = searchType;
        if (searchText != null) {
            request.search_string = DkUtil.SanitizePlayerInput(searchText);
        }

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildSearchRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildStatusQuery()
    {
        // This query has no system-switch check, so the repeating poll keeps sending it even while
        // guilds are switched off.
        GuildStatusQuery guildStatusQuery = new GuildStatusQuery();

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildStatusQuery, guildStatusQuery, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildInviteRequest(string userId, GuildInviteRequest.ThirdParty thirdPartyType)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        GuildInviteRequest inviteRequest = new GuildInviteRequest();

        // The id is sent as given, and type tells the server which third party the id belongs to.
        // Telemetry is logged after the send, whatever the later reply says.
        inviteRequest.id = userId;
        inviteRequest.type = thirdPartyType;

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildInviteRequest, inviteRequest, ClientNet.Compression.None);

        TelemetryManager.LogGuildRequest(true, false, userId);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendProcessJoinRequest(UInt64 accountId, bool accept)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // The requestor leaves the pending list whether accepted or declined. An accepted one
        // re-enters it as MEMBER. If the account is not a pending requestor, nothing is added, but
        // the request is still sent.
        GuildData.GuildMember requestor = GameManager.PendingGuildData.RemoveRequestor(accountId);

        if (accept && requestor != null)
        {
            requestor.rank = GuildPlayerRecord.GuildPlayerRank.MEMBER;
            GameManager.PendingGuildData.AddMember(requestor);
        }

        ProcessJoinRequest processJoinRequest = new ProcessJoinRequest();

        processJoinRequest.accept = accept;
        processJoinRequest.requester_account_id = accountId;

        ClientNet.SendMessageToUEP(MessageType.MsgType_ProcessJoinRequest, processJoinRequest, ClientNet.Compression.None);

        // Telemetry records the decision and the requestor's account id right after sending.
        TelemetryManager.LogGuildInvite(accept, accountId);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildInviteAcceptDecline(GuildInviteAcceptDeclineMsg.AcceptDecline acceptDecline)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // On accept, the pending copy treats this player as MEMBER, and the status is saved under
        // the confirmed guild name filled in by the last poll. On decline, the status is cleared
        // and the pending copy is reset. A failed reply copies the whole confirmed data back over
        // the pending copy.
        if (acceptDecline == GuildInviteAcceptDeclineMsg.AcceptDecline.ACCEPT)
        {
            GameManager.PendingGuildData.thisPlayer.rank = GuildPlayerRecord.GuildPlayerRank.MEMBER;
            SetMembershipStatus(MembershipStatus.IN_GUILD, GameManager.GuildData.guildName);
        }
        else
        {
            SetMembershipStatus(MembershipStatus.NOT_IN_GUILD, string.Empty);

            GameManager.PendingGuildData.Reset();
        }

        GuildInviteAcceptDeclineMsg inviteResponseMsg = new GuildInviteAcceptDeclineMsg();
        inviteResponseMsg.action = acceptDecline;

        // The telemetry below reads this player's id from the pending copy after the branch has
        // run, so on decline it reads the reset copy.
        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildInviteAcceptDeclineMsg, inviteResponseMsg, ClientNet.Compression.None);

        TelemetryManager.LogGuildInvite(acceptDecline == GuildInviteAcceptDeclineMsg.AcceptDecline.ACCEPT, GameManager.PendingGuildData.thisPlayer.playerAccountId);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendCancelInviteRequest(UInt64 accountId)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // The invitee is removed from the pending copy at once. HandleCancelInviteResponseReceived
        // copies the confirmed member lists back if the server refuses.
        GameManager.PendingGuildData.RemoveInvitee(accountId);

        CancelGuildInviteRequest cancelInviteRequest = new CancelGuildInviteRequest();

        cancelInviteRequest.invitee_account_id = accountId;

        ClientNet.SendMessageToUEP(MessageType.MsgType_CancelGuildInviteRequest, cancelInviteRequest, ClientNet.Compression.None);

        // The account id is turned into a string because this telemetry call takes the same string
        // id parameter used for invites.
        TelemetryManager.LogGuildRequest(false, true, accountId.ToString());
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildArmyTotalRequest()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // The reply is handled by HandleGuildArmyTotalResponse, which replaces
        // GameManager.GuildArmy only on SUCCESS.
        GuildArmyTotalRequest request = new GuildArmyTotalRequest();

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildArmyTotalRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendCreatureDeposit(List<GuildCreatureCount> creatures)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // Deposit and withdrawal share one message type and differ only in transaction_type. The
        // caller's creature counts are appended to the request list.
        GuildArmyTransactionRequest request = new GuildArmyTransactionRequest();
        request.transaction_type = GuildArmyTransactionRequest.GuildArmyTransactionType.DEPOSIT;
        request.creatures.AddRange(creatures);

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildArmyTransactionRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendCreatureWithdrawal(List<GuildCreatureCount> creatures)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        GuildArmyTransactionRequest request = new GuildArmyTransactionRequest();
        request.transaction_type = GuildArmyTransactionRequest.GuildArmyTransactionType.WITHDRAWAL;
        request.creatures.AddRange(creatures);

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildArmyTransactionRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendBanishGuildMember(UInt64 banisheeAccountId)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        BanishGuildMemberRequest request = new BanishGuildMemberRequest();

        // The request is sent first, and then the pending copy is edited. A successful reply
        // copies that edit into the confirmed member lists, and a failed one copies the confirmed
        // lists back.
        request.banishee_account_id = banisheeAccountId;

        ClientNet.SendMessageToUEP(MessageType.MsgType_BanishGuildMemberRequest, request, ClientNet.Compression.None);

        GuildData.GuildMember banishee = GameManager.PendingGuildData.RemoveMember(banisheeAccountId);

        // The lookup tries members first and then lieutenants. The leader is never searched, so
        // for an account in neither list the pending copy stays unchanged.
        if (banishee == null) //it could also be a lieutenant
        {
            GameManager.PendingGuildData.RemoveLieutenant(banisheeAccountId);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendPromoteDemoteGuildMember(UInt64 memberAccountId, PromoteDemoteRequest.PromoteDemote action, GuildPlayerRecord.GuildPlayerRank expectedNewRank)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        PromoteDemoteRequest request = new PromoteDemoteRequest();
        request.promotee_id = memberAccountId;
        request.action = action;
        // The rank the client expects after the change is sent so the server can refuse if the
        // rank changed meanwhile. The handler reports that refusal as RECENTLY_PROMOTED.
        request.new_rank = expectedNewRank;

        ClientNet.SendMessageToUEP(MessageType.MsgType_PromoteDemoteRequest, request, ClientNet.Compression.None);

        // The member is taken out of whichever list holds them and re-added below under the new
        // rank. If they are in neither list, nothing is re-added.
        GuildData.GuildMember member = GameManager.PendingGuildData.RemoveMember(memberAccountId);

        if (member == null)
        {
            member = GameManager.PendingGuildData.RemoveLieutenant(memberAccountId);
        }

        if (member != null)
        {
            // A plain member moves into the lieutenant list. The action is not checked on this
            // branch.
            if (member.rank == GuildPlayerRecord.GuildPlayerRank.MEMBER)
            {
                member.rank = GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;
                GameManager.PendingGuildData.AddLieutenant(member);
            }
                
            else if (action == PromoteDemoteRequest.PromoteDemote.PROMOTE)
            {
                member.rank = GuildPlayerRecord.GuildPlayerRank.LEADER;

                GuildData.GuildMember oldLeader = GameManager.PendingGuildData.leader;

                GameManager.PendingGuildData.leader = member;
                oldLeader.rank = GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;

                GameManager.PendingGuildData.AddLieutenant(oldLeader);
            }
            else
            {
                member.rank = GuildPlayerRecord.GuildPlayerRank.MEMBER;
                GameManager.PendingGuildData.AddMember(member);
            }
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendJoinGuildRequest(string playerName, UInt64 guildId)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        JoinGuildRequest joinGuildRequest = new JoinGuildRequest();

        // Only the guild id goes into the request.
        joinGuildRequest.guildId = guildId;

        ClientNet.SendMessageToUEP(MessageType.MsgType_JoinGuildRequest, joinGuildRequest, ClientNet.Compression.None);

        // Listeners learn that the request went out right away. The server's answer comes later
        // through JoinGuildResponseReceived.
        OnJoinGuildRequestSent(joinGuildRequest);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildChatQuery()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // The reply is passed on unchanged through GuildChatResponseReceived.
        GuildChatQuery chatQuery = new GuildChatQuery();

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildChatQuery, chatQuery, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildChatAddRequest(string text)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        GuildChatAddRequest chatAddRequest = new GuildChatAddRequest();

        GuildChatEvent chatEvent = new GuildChatEvent();

        // The text is sanitized before sending, and the title is this player's name from the
        // confirmed guild data, which must already have been filled in by a status poll.
        chatEvent.text = DkUtil.SanitizePlayerInput(text);
        chatEvent.title = GameManager.GuildData.thisPlayer.playerName;

        chatAddRequest.@event = chatEvent;

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildChatAddRequest, chatAddRequest, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendResetArmyWithdrawalCooldownRequest()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // No gems are taken here. The withdrawal cost is deducted only when the reply reports
        // SUCCESS.
        ResetArmyWithdrawalCooldownRequest request = new ResetArmyWithdrawalCooldownRequest();

        ClientNet.SendMessageToUEP(MessageType.MsgType_ResetArmyWithdrawalCooldownRequest, request, ClientNet.Compression.None);

    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendResetArmyDonationCooldownRequest()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // As with withdrawal, the donation cooldown cost is charged only in the handler, on
        // SUCCESS.
        ResetArmyDonationCooldownRequest request = new ResetArmyDonationCooldownRequest();

        ClientNet.SendMessageToUEP(MessageType.MsgType_ResetArmyDonationCooldownRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildAchievementsRequest()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // The reply's achievement list is passed on unchanged through GuildAchievementsReceived.
        GuildAchievementsRequest request = new GuildAchievementsRequest();

        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildAchievementsRequest, request, ClientNet.Compression.None);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void SendGuildDonateGoldRequest(uint amount)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        GuildDonateGoldRequest request = new GuildDonateGoldRequest();
        // The amount is queued before sending so that replies, taken in send order, can be paired
        // with their request. For example, donating 100 and then 50 leaves [100, 50], and the
        // first reply takes 100.
        request.amount = amount;
        m_pendingGoldDonations.Enqueue(amount);
        ClientNet.SendMessageToUEP(MessageType.MsgType_GuildDonateGoldRequest, request, ClientNet.Compression.None);
    }
    #endregion SENDERS
    //------------------------------------------------------------------------------------------------------------------
    #region MESSAGE HANDLERS
    //==================================================================================================================
    //==================================================================================================================
    public static void HandlePromoteDemoteGuildMember(PromoteDemoteResponse msg)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // On success, the optimistic move made in SendPromoteDemoteGuildMember becomes confirmed.
        // On failure, an error is shown and the confirmed lists are copied back over the pending
        // ones, undoing that move. Both paths then raise the guild data event so views redraw.
        if (msg.status == PromoteDemoteResponse.ResponseStatus.PLAYER_UPDATED_SUCCESSFULLY)
        {
            GameManager.GuildData.SetMembers(GameManager.PendingGuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }
        else
        {
            string errorMessage = string.Empty;

            switch (msg.status)
            {
                // Not-in-guild style failures share one message, missing-target failures share
                // another, and any status not listed falls to the general error.
                case PromoteDemoteResponse.ResponseStatus.GUILD_NOT_FOUND:
                case PromoteDemoteResponse.ResponseStatus.PROMOTER_NOT_FOUND:
                    errorMessage = StringTables.Guild["DIALOG_NOT_IN_GUILD"];
                    break;
                case PromoteDemoteResponse.ResponseStatus.MEMBERS_NOT_IN_SAME_GUILD:
                case PromoteDemoteResponse.ResponseStatus.PROMOTEE_NOT_FOUND:
                    errorMessage = StringTables.Guild["DIALOG_USER_NOT_FOUND_IN_GUILD"];
                    break;
                case PromoteDemoteResponse.ResponseStatus.PROMOTEE_EXPECTED_RANK_MISMATCH:
                    errorMessage = StringTables.Guild["RECENTLY_PROMOTED"];
                    break;
                default:
                    errorMessage = StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"];
                    break;
            }

            DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                   errorMessage,
                                   new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

            // The rollback runs after the dialog is opened and before listeners are notified, so
            // the redraw shows the restored lists.
            GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleBanishGuildMember(BanishGuildMemberResponse msg)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        // Same pattern as promote and demote: on success, the banished member's removal from the
        // pending copy is copied into the confirmed lists.
        if (msg.status == BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS)
        {
            GameManager.GuildData.SetMembers(GameManager.PendingGuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }
        else
        {
            string errorMessage = string.Empty;

            switch(msg.status)
            {
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_GUILD:
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD:
                    errorMessage = StringTables.Guild["DIALOG_NOT_IN_GUILD"];
                    break;
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD:
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_ACCOUNT:
                    errorMessage = StringTables.Guild["DIALOG_USER_NOT_FOUND_IN_GUILD"];
                    break;
                // Trying to banish the leader, a cooldown and missing permission all show the same
                // rank message.
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_GUILD_MASTER:
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_COOLDOWN:
                case BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED:
                    errorMessage = StringTables.Guild["DIALOG_KICK_NOT_HIGH_ENOUGH_RANK"];
                    break;
                default:
                    errorMessage = StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"];
                    break;
            }

            DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                   errorMessage,
                                   new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
            
            // Puts the banished member back into the pending lists, since the server did not
            // remove them.
            GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleCreateGuildResponse(CreateGuildResponse msg)
    {
        // Undoes the IN_GUILD status saved optimistically by SendCreateGuildRequest for every
        // failure status.
        if (msg.status != CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY)
        {
            SetMembershipStatus(MembershipStatus.NOT_IN_GUILD, string.Empty);
        }

        switch (msg.status)
        {
            case CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY:
                // The confirmed data is replaced with a fresh object filled from the pending copy,
                // which holds the new guild built when the request was sent.
                GameManager.GuildData = new GuildData();
                GameManager.GuildData.Set(GameManager.PendingGuildData);
                OnGuildDataReceived(GameManager.GuildData);

                AudioController.PostEvent(AudioController.Voice.GuildPromote, 0.75f);

                OnGuildCreated(msg);

                // Gems are charged locally only after the server confirms, using the creation cost
                // from CoreData. None of the failure branches deduct anything.
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, GameManager.CoreData.guild_creation_gem_cost, "guild_create");
                AudioController.PostEvent(AudioController.Ui.SpendGems, 0f);

                break;

            // These three named statuses, and any status not listed, show the general error with
            // no error voice.
            case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER:
            case CreateGuildResponse.ResponseStatus.TEMP_NO_GUILD_CREATION_CLEARANCE:
            case CreateGuildResponse.ResponseStatus.INVALID_ACCOUNT_ID:
            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;
            case CreateGuildResponse.ResponseStatus.INVALID_PLAYER_NAME:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_PLAYER_NAME_INVALID"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                 AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
                break;
            case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME:
                    DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], 
                                       StringTables.Guild["DIALOG_CREATE_NAME_BAD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                    AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
                break;
            case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH:
                // The length message is formatted with the minimum and maximum name lengths from
                // CoreData.
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], 
                                       StringTables.Guild["DIALOG_GUILD_NAME_LENGTH_TEXT", GameManager.CoreData.guild_name_min_length, GameManager.CoreData.guild_name_max_length], 
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
                break;
            // The dialog's button opens the gem prompt so the player can get more gems. No error
            // voice is played here.
            case CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_ENOUGH_GEMS"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], () =>
                        {
                            DialogWindow.ShowGemsPrompt();
                        }));
                break;
            case CreateGuildResponse.ResponseStatus.GUILD_LAIR_NOT_FOUND:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NEED_GUILD_LAIR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
                break;
            // A taken guild name reuses the server string table's message for a taken dungeon
            // name.
            case CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], 
                                       StringTables.Server["SERROR_DUNGEON_NAME_TAKEN"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
                break;
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildStatusResponse(GuildStatusResponse msg)
    {
        // Each successful poll builds a fresh GuildData rather than updating the current one.
        // Optional fields are copied only when their Specified flag is set, so absent values keep
        // the new object's defaults. The guild name is sanitized on the way in.
        bool resetGuildData = false;

        switch (msg.status)
        {
            case GuildStatusResponse.ResponseStatus.SUCCESS:
                GuildData guildData = new GuildData();

                if (msg.guildName != null) guildData.guildName = DkUtil.SanitizePlayerInput(msg.guildName);
                if (msg.guildIconSpecified) guildData.guildIcon = msg.guildIcon;
                if (msg.guildRecruitingStatusSpecified) guildData.recruitingStatus = msg.guildRecruitingStatus;
                if (msg.guild_combat_scoreSpecified) guildData.combatScore = msg.guild_combat_score;
                if (msg.guild_gold_donatedSpecified) guildData.goldDonated = msg.guild_gold_donated;
                if (msg.guild_achievements_earnedSpecified) guildData.AchievmentsEarned = msg.guild_achievements_earned;
                if (msg.guild_elo_ratingSpecified) guildData.elo = msg.guild_elo_rating;
                
                // A leader record is set only when present. The lieutenant, member, invitee and
                // requestor lists are then added in that order.
                if (msg.guildLeaderRecord != null) guildData.SetLeader(msg.guildLeaderRecord);
                
                for (int i = 0; i < msg.guildLieutenantList.Count; i++)
                    guildData.AddLieutenant(msg.guildLieutenantList[i]);
                 
                for (int i = 0; i < msg.guildMemberList.Count; i++)
                    guildData.AddMember(msg.guildMemberList[i]);

                for (int i = 0; i < msg.guildInviteeList.Count; i++)
                    guildData.AddInvitee(msg.guildInviteeList[i]);
                
                for (int i = 0; i < msg.guildRequestorList.Count; i++)
                    guildData.AddRequestor(msg.guildRequestorList[i]);

                // Tournament state is read from the whole status message.
                guildData.tournamentStatus.Set(msg);

				// Finds this player's own record: first the leader, then members, lieutenants,
				// invitees and requestors. The flag captured by the lambda makes later calls
				// return at once after the first match. For example, a player found only among
				// invitees gets rank INVITEE and below is saved as INVITED.
				bool thisPlayerSet = false;
				if (msg.guildLeaderRecord != null && msg.guildLeaderRecord.playerAccountId == ClientNet.PlayerAccountId)
				{
					guildData.SetThisPlayer(msg.guildLeaderRecord);
					thisPlayerSet = true;
				}

				Action<List<GuildPlayerRecord>> SetThisPlayer = ( records) =>
				{
					if (thisPlayerSet) return;
					for (int i = 0; i < (int)records.Count; i++)
					{
                        if (records[i].playerAccountId == ClientNet.PlayerAccountId)
						{
							guildData.SetThisPlayer(records[i]);
						    thisPlayerSet = true;
							break;
						}
					}
				};
				SetThisPlayer(msg.guildMemberList);
				SetThisPlayer(msg.guildLieutenantList);
				SetThisPlayer(msg.guildInviteeList);
				SetThisPlayer(msg.guildRequestorList);
                
                // Both copies are rebuilt from the server's view, so any optimistic edit still
                // waiting in the pending copy is replaced here.
                GameManager.GuildData = guildData;
                GameManager.PendingGuildData.Set(guildData);
                // This value is written on the confirmed object after the pending copy was set
                // from it.
                guildData.guild_army_available = msg.guild_army_available;

                // When the poll carries no chat timestamp, it becomes 0, and IsChatBadged then
                // reports no unread chat unless the saved value is negative.
                m_lastChatTimeStamp = msg.guild_chat_timestamp_msSpecified ? msg.guild_chat_timestamp_ms : 0;

                // Listeners get the new data before the membership check below queues any center
                // message.
                OnGuildDataReceived(guildData);

                // REQUESTOR and INVITEE map to their own statuses. Every other rank, including
                // leader, lieutenant and member, counts as IN_GUILD.
                if (GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.REQUESTOR)
                {
                    UpdateMembershipStatus(MembershipStatus.REQUESTED_TO_JOIN, GameManager.GuildData.guildName);
                }
                else if (GameManager.GuildData.thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.INVITEE)
                {
                    UpdateMembershipStatus(MembershipStatus.INVITED, GameManager.GuildData.guildName);
                }
                else 
                {
                    UpdateMembershipStatus(MembershipStatus.IN_GUILD, GameManager.GuildData.guildName);
                }

                break;

            // These statuses keep the current guild data and raise no event, so a temporary
            // failure does not empty the guild view.
            case GuildStatusResponse.ResponseStatus.DB_ADD_REQUEST_FAILED:
            case GuildStatusResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                break;

            // Goes through UpdateMembershipStatus so the change can be reported. A saved IN_GUILD
            // shows the kicked message with the stored guild name, and a saved REQUESTED_TO_JOIN
            // shows the declined message.
            case GuildStatusResponse.ResponseStatus.GUILD_NOT_FOUND:
                resetGuildData = true;
                UpdateMembershipStatus(MembershipStatus.NOT_IN_GUILD, string.Empty);
                break;

            // A missing player record clears the status silently, without a center message.
            case GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND:
                resetGuildData = true;
                SetMembershipStatus(MembershipStatus.NOT_IN_GUILD, string.Empty);
                break;
        }

        // Both not-found cases replace the confirmed and pending copies with empty guild data and
        // notify listeners. Any status not listed above leaves everything as it was.
        if (resetGuildData)
        {
            GuildData guildData = new GuildData();

            GameManager.GuildData = guildData;
            GameManager.PendingGuildData.Set(guildData);

            OnGuildDataReceived(guildData);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildUpdateResponse(GuildUpdateResponse msg)
    {
        switch (msg.status)
        {
            // Copies the icon and recruiting status held in the pending copy into the confirmed
            // data, and then notifies listeners.
            case GuildUpdateResponse.ResponseStatus.SUCCESS:
                GameManager.GuildData.SetGuildInfo(GameManager.PendingGuildData);
                OnGuildDataReceived(GameManager.GuildData);

                break;

            // A failed update shows an error but leaves the pending copy as it is. The next
            // successful poll overwrites it.
            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"], 
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildSearchResponse(GuildSearchResponse msg)
    {
        // The search list is handed to listeners as it came in the reply.
        OnGuildSearchResultReceived(msg.status, msg.found_guilds);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildInviteResponse(GuildInviteResponse msg)
    {
        OnGuildInviteResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleProcessJoinRequestReceived(ProcessJoinResponse msg)
    {
        // On success, the accepted or removed requestor is copied into the confirmed lists.
        // Listeners are told of the reply whatever its result.
        if (msg.result == ProcessJoinResponse.ResponseStatus.SUCCESS)
        {
            GameManager.GuildData.SetMembers(GameManager.PendingGuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }

        OnProcessJoinRequestReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildInviteAcceptDeclineResponseReceived(GuildInviteAcceptDeclineResponse msg)
    {
        // Success keeps the choice made in SendGuildInviteAcceptDecline. Any other status copies
        // all of the confirmed data over the pending copy, including this player's rank, not just
        // the member lists.
        if (msg.status == GuildInviteAcceptDeclineResponse.ResponseStatus.SUCCESS)
        {
            GameManager.GuildData.SetMembers(GameManager.PendingGuildData);
            OnGuildDataReceived(GameManager.GuildData);
        }
        else
        {
            GameManager.PendingGuildData.Set(GameManager.GuildData);
        }

        // This event is raised directly with its own null check rather than through an On…
        // wrapper.
        if (GuildInviteAcceptDeclineResponseReceived != null) GuildInviteAcceptDeclineResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleCancelInviteResponseReceived(CancelGuildInviteResponse msg)
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILDS)) {
            return;
        }

        switch (msg.status)
        {
            // Only OK copies the pending removal into the confirmed lists and raises the guild
            // data event. Each failure shows a dialog and restores the pending lists without
            // raising it.
            case CancelGuildInviteResponse.ResponseStatus.OK:
                GameManager.GuildData.SetMembers(GameManager.PendingGuildData);
                OnGuildDataReceived(GameManager.GuildData);
                break;
            case CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_INVITER_NOT_HIGH_ENOUGH_RANK"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                
                GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
                break;
            case CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_USER_ALREADY_IN_GUILD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

                GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
                break;
            case CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_IN_GUILD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

                GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
                break;
            case CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_NOT_ONLINE:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_USER_NOT_FOUND_IN_GUILD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

                GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
                break;

            case CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC:
            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

                GameManager.PendingGuildData.SetMembers(GameManager.GuildData);
                break;
        }

        // Listeners get the reply for every status, success or failure.
        if (GuildCancelInviteResponseReceived != null) GuildCancelInviteResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildArmyTotalResponse(GuildArmyTotalResponse msg)
    {
        // Only SUCCESS builds a new army object. Any other status leaves GameManager.GuildArmy as
        // it was and raises nothing.
        if (msg.status == GuildArmyTotalResponse.ResponseStatus.SUCCESS)
        {
            GuildArmy army = new GuildArmy();

            for (int i = 0; i < msg.creatures.Count; i++)
            {
                GuildArmy.GuildArmyCreature minion = new GuildArmy.GuildArmyCreature();

                // Each protocol creature entry is copied into a GuildArmyCreature in the order
                // received.
                minion.Set(msg.creatures[i]);

                army.Creatures.Add(minion);
            }

            // Cooldowns are set only when the reply includes them, so missing ones keep the values
            // a new GuildArmy starts with.
            if (msg.donate_cooldown_remaining_msSpecified)
            {
                army.DonateCooldownRemainingMS = msg.donate_cooldown_remaining_ms;
            }

            if (msg.withdrawal_cooldown_remaining_msSpecified)
            {
                army.WithdrawalCooldownRemainingMs = msg.withdrawal_cooldown_remaining_ms;
            }

            GameManager.GuildArmy = army;

            OnGuildArmyReceived(army);
        }
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildArmyTransactionResponse(GuildArmyTransactionResponse msg)
    {
        switch (msg.status)
        {
            // A successful transaction shows no dialog. The army totals are not updated here and
            // come from the next army total request.
            case GuildArmyTransactionResponse.ResponseStatus.SUCCESS:
                break;

            case GuildArmyTransactionResponse.ResponseStatus.COOLDOWN_IN_EFFECT:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GUILD_TROOP_COOLDOWN"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                
                break;

            case GuildArmyTransactionResponse.ResponseStatus.MAX_POPULATION_REACHED:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_MAX_POPULATION_REACHED"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));

                break;

            case GuildArmyTransactionResponse.ResponseStatus.NO_CREATURES_AVAILABLE:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NO_CREATURES_AVAILABLE"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;

            case GuildArmyTransactionResponse.ResponseStatus.GENERAL_ERROR:
            case GuildArmyTransactionResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
            case GuildArmyTransactionResponse.ResponseStatus.GUILD_NOT_FOUND:
            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                
                break;
        }

        AdjustableTimer timer = new AdjustableTimer();

        timer.start_time_ms = (long)msg.cooldown_start_time_ms;
        timer.duration_ms = (long)msg.cooldown_duration_ms;
        timer.acceleration_ms = msg.cooldown_acceleration_ms;
        timer.speed_percent = (int)msg.cooldown_speed_percent;
        timer.speed_change_time_ms = msg.cooldown_speed_change_timestamp_ms;

        // Listeners are notified for every status, so they must check msg.status themselves.
        OnGuildArmyTransactionResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleJoinGuildResponse(JoinGuildResponse msg)
    {
        OnJoinGuildResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildPlayerQuitResponse(GuildPlayerQuitResponse.ResponseStatus status)
    {
        // Written with the dkprotocol prefix because the bare name inside this class refers to the
        // event field of the same name.
        if (status == dkprotocol.GuildPlayerQuitResponse.ResponseStatus.SUCCESS)
        {
            // Only a successful quit logs the leave and resets both guild copies. Each copy is
            // checked for null first.
            TelemetryManager.LogGuildJoinLeave(false);

            if (GameManager.GuildData != null)
                GameManager.GuildData.Reset();

            if (GameManager.PendingGuildData != null)
                GameManager.PendingGuildData.Reset();
        }

        // Listeners get the guild data event and the quit status whatever the result. After a
        // failed quit, the data they receive is unchanged.
        OnGuildDataReceived(GameManager.GuildData);

        OnGuildPlayerQuitResponse(status);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildChatResponse(GuildChatResponse msg)
    {
        OnGuildChatResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleDisableChat(DisableChat msg)
    {
        // A one-way switch. The message's contents are not read.
        DisableGuildChat = true;
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleResetArmyWithdrawalCooldownResponse(ResetArmyWithdrawalCooldownResponse msg)
    {
        // GameManager.GuildArmy must already have been set by an army total reply, because it is
        // used here without a null check. SUCCESS clears the remaining withdrawal cooldown and
        // charges the configured gem cost. NO_COOLDOWN_IN_EFFECT also clears it but charges
        // nothing.
        switch (msg.status)
        {
            case ResetArmyWithdrawalCooldownResponse.ResponseStatus.SUCCESS:
                GameManager.GuildArmy.WithdrawalCooldownRemainingMs = 0;
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, GameManager.CoreData.guild_variables.withdrawal_accelerate_cost, "withdrawal_cooldown");
                break;

            case ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_PLAYER_FOUND:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_IN_GUILD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;

            // The dialog's button opens the gem prompt. The cooldown stays as it was.
            case ResetArmyWithdrawalCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_ENOUGH_GEMS_RESET_COOLDOWN"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], () =>
                                       {
                                           DialogWindow.ShowGemsPrompt();
                                       }));
                break;

            case ResetArmyWithdrawalCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT:
                GameManager.GuildArmy.WithdrawalCooldownRemainingMs = 0;
                break;

            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;
        }

        // Listeners are notified after the local cooldown and gem changes, for every status.
        OnResetArmyWithdrawalCooldownResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleResetArmyDonationCooldownResponse(ResetArmyDonationCooldownResponse msg)
    {
        // Works like the withdrawal reset, but for the donation cooldown and its own cost from
        // guild_variables. It likewise expects GameManager.GuildArmy to be set.
        switch (msg.status)
        {
            case ResetArmyDonationCooldownResponse.ResponseStatus.SUCCESS:
                GameManager.GuildArmy.DonateCooldownRemainingMS = 0;
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, GameManager.CoreData.guild_variables.donation_accelerate_cost, "donation_cooldown");
                break;

            case ResetArmyDonationCooldownResponse.ResponseStatus.NO_PLAYER_FOUND:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_IN_GUILD"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;

            // Insufficient gems leaves the donation cooldown as it was and offers the gem prompt.
            case ResetArmyDonationCooldownResponse.ResponseStatus.INSUFFICIENT_GEMS:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_NOT_ENOUGH_GEMS_RESET_COOLDOWN"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], () =>
                                        {
                                            DialogWindow.ShowGemsPrompt();
                                        }));
                break;

            case ResetArmyDonationCooldownResponse.ResponseStatus.NO_COOLDOWN_IN_EFFECT:
                GameManager.GuildArmy.DonateCooldownRemainingMS = 0;
                break;

            default:
                DialogWindow.ShowModal(StringTables.Guild["DIALOG_GUILD_ERROR_TITLE"],
                                       StringTables.Guild["DIALOG_GENERAL_GUILD_ERROR"],
                                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"]));
                break;
        }

        OnResetArmyDonationCooldownResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildAchievementsResponse(GuildAchievementsResponse msg)
    {
        // The achievement list is handed to listeners as it came in the reply.
        OnGuildAchievementsReceived(msg.achievements);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void HandleGuildDonateGoldResponse(GuildDonateGoldResponse msg)
    {
        // The oldest queued amount is taken for every reply, success or not, so later replies stay
        // paired with their own requests. With an empty queue the amount is 0, so the success
        // branch deducts nothing.
        uint requestedGold = m_pendingGoldDonations.Count > 0 ? m_pendingGoldDonations.Dequeue() : 0;

        switch (msg.status)
        {
            // For example, with 500 requested, a stored total of 9800 and a reply total of 10000,
            // the deduction is Math.Min(500, 200), which is 200 gold. Any status other than
            // SUCCESS changes neither the gold nor the total.
            case GuildDonateGoldResponse.ResponseStatus.SUCCESS:

                // The gold deducted is the amount this client requested, but no more than the rise
                // in the guild's donated total, since the server takes less when the total reaches
                // the cap; the rise alone may include other members' donations.
                GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gold, Math.Min(requestedGold, msg.total_gold_donated - GameManager.GuildData.goldDonated), "guild_gold_donation");
                // The guild's new donated total is stored from the reply.
                GameManager.GuildData.goldDonated = msg.total_gold_donated;
                break;
        }

        // Listeners are notified after the gold and total are updated, for every status.
        OnGuildDonateGoldResponseReceived(msg);
    }
    #endregion MESSAGE HANDLERS
    //------------------------------------------------------------------------------------------------------------------
    #region EVENT HANDLERS
    //==================================================================================================================
    //==================================================================================================================
    public static void OnGuildDataReceived(GuildData data)
    {
        // Each On… wrapper checks for subscribers first, since invoking a delegate with none
        // attached would throw a NullReferenceException.
        if (GuildDataReceived != null) GuildDataReceived(data);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void OnGuildArmyReceived(GuildArmy army)
    {
        if(GuildArmyReceived != null) GuildArmyReceived(army);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static bool IsChatBadged()
    {
        // Reads the timestamp saved when chat was last opened, defaulting to 0 when nothing is
        // saved. Convert.ToInt64 throws a FormatException if the stored string is not a number.
        long savedChatTimeStamp = Convert.ToInt64(PlayerPrefs.GetString(c_SAVED_CHAT_TIMESTAMP, "0"));
        // The badge shows while the server's newest chat time from the last poll is later than the
        // saved one. For example, with 1000 saved and 1500 polled it returns true, and after
        // OnChatOpened saves 1500 it returns false until a later poll brings a newer time.
        return savedChatTimeStamp < m_lastChatTimeStamp;
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void OnChatOpened()
    {
        // Saves the timestamp from the last successful poll, not the time the chat is opened. A
        // message that arrives after that poll badges chat again at the next poll.
        PlayerPrefs.SetString(c_SAVED_CHAT_TIMESTAMP, m_lastChatTimeStamp.ToString());
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void OnGuildArmyTransactionResponseReceived(GuildArmyTransactionResponse msg)
    {
        // Public, like OnGuildDataReceived, so code outside this class can raise the transaction
        // event too.
        if(GuildArmyTransactionResponseReceived != null) GuildArmyTransactionResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildSearchResultReceived(GuildSearchResponse.ResponseStatus responseStatus, List<GuildSearchData> searchResults)
    {
        // Private wrapper used only by HandleGuildSearchResponse to pass the status and list
        // along.
        if (GuildSearchResultReceived != null) GuildSearchResultReceived(responseStatus, searchResults);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildInviteResponseReceived(GuildInviteResponse msg)
    {
        if (GuildInviteResponseReceived != null) GuildInviteResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    public static void OnProcessJoinRequestReceived(ProcessJoinResponse msg)
    {
        // Public wrapper raised by HandleProcessJoinRequestReceived after any guild data update.
        if (ProcessJoinResponseReceived != null) ProcessJoinResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnJoinGuildRequestSent(JoinGuildRequest msg)
    {
        // Raised only from SendJoinGuildRequest, straight after the send.
        if (JoinGuildRequestSent != null) JoinGuildRequestSent(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnJoinGuildResponseReceived(JoinGuildResponse msg)
    {
        if (JoinGuildResponseReceived != null) JoinGuildResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildPlayerQuitResponse(GuildPlayerQuitResponse.ResponseStatus status)
    {
        // Uses the event field that shares its name with the protocol type. This is the reason the
        // handler above spells the type out in full.
        if (GuildPlayerQuitResponse != null) GuildPlayerQuitResponse(status);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildChatResponseReceived(GuildChatResponse msg)
    {
        if (GuildChatResponseReceived != null) GuildChatResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildCreated(CreateGuildResponse msg)
    {
        // Raised only on successful creation, after the guild data event and before gems are
        // deducted.
        if (GuildCreated != null) GuildCreated(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnResetArmyWithdrawalCooldownResponseReceived(ResetArmyWithdrawalCooldownResponse msg)
    {
        // Raised after the withdrawal cooldown and gem changes have been applied.
        if (ResetArmyWithdrawalCooldownResponseReceived != null) ResetArmyWithdrawalCooldownResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnResetArmyDonationCooldownResponseReceived(ResetArmyDonationCooldownResponse msg)
    {
        // Raised after the donation cooldown and gem changes have been applied.
        if (ResetArmyDonationCooldownResponseReceived != null) ResetArmyDonationCooldownResponseReceived(msg);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildAchievementsReceived(List<GuildAchievement> achievements)
    {
        // Passes only the achievement list, not the response status.
        if (GuildAchievementsReceived != null) GuildAchievementsReceived(achievements);
    }

    //==================================================================================================================
    //==================================================================================================================
    static void OnGuildDonateGoldResponseReceived(GuildDonateGoldResponse msg)
    {
        // Raised after the donated total has been stored, so listeners reading
        // GameManager.GuildData see the new total.
        if (GuildDonateGoldResponseReceived != null) GuildDonateGoldResponseReceived(msg);
    }
    #endregion EVENT HANDLERS
}
