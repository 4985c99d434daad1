// The Write/Read pairs that the Serialize and Deserialize switches call for keys 72 to 76 and
// 158 to 167 and that no other piece of the class holds, written in the pattern of the others,
// and the static constructor that fills knownTypes.
public sealed partial class dkserializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills knownTypes with one entry per key of the Serialize switch, in key order, so GetKeyImpl can
    /// map a message or enum type to the key that Serialize and Deserialize switch on.
    /// </summary>
    static dkserializer()
    {
        // The keys are positions in this list, so inserting a type in the middle shifts every
        // later key. For example, a new entry placed before FullDataSet would move FullDataSet
        // from 74 to 75, and the Serialize and Deserialize cases would then need renumbering to
        // match. Nested enums such as FulfillmentTransactionStatus (73) get keys of their own.
        // Lookup goes by exact Type, so a subclass of a listed message is not found under its
        // parent's key. A duplicate type would make Add throw inside the type initializer, and
        // every later use of the class would then fail with TypeInitializationException.
        knownTypes = new System.Collections.Generic.Dictionary<System.Type, int>
        {
            { typeof(dkprotocol.AccelerateSummon), 0 },
            { typeof(dkprotocol.AchievementRewardClaimed), 1 },
            { typeof(dkprotocol.AchievementUnlockProcessed), 2 },
            { typeof(dkprotocol.AchievementUpdate), 3 },
            { typeof(dkprotocol.ActiveImmortalResponse), 4 },
            { typeof(dkprotocol.ActiveImmortalResponse.CapturedImmortal), 5 },
            { typeof(dkprotocol.ActiveImmortalResponse.OwnedImmortal), 6 },
            { typeof(dkprotocol.AddBolsteringImp), 7 },
            { typeof(dkprotocol.AddToLeaderboardRequest), 8 },
            { typeof(dkprotocol.AddToLeaderboardRequest.LeaderboardEntry), 9 },
            { typeof(dkprotocol.BanishGuildMemberRequest), 10 },
            { typeof(dkprotocol.BanishGuildMemberResponse), 11 },
            { typeof(dkprotocol.BanishGuildMemberResponse.ResponseStatus), 12 },
            { typeof(dkprotocol.BotOverride), 13 },
            { typeof(dkprotocol.BotOverride.OverrideType), 14 },
            { typeof(dkprotocol.CancelBuilding), 15 },
            { typeof(dkprotocol.CancelGuildInviteRequest), 16 },
            { typeof(dkprotocol.CancelGuildInviteResponse), 17 },
            { typeof(dkprotocol.CancelGuildInviteResponse.ResponseStatus), 18 },
            { typeof(dkprotocol.CancelResearchSpell), 19 },
            { typeof(dkprotocol.CancelTrainCreature), 20 },
            { typeof(dkprotocol.ChallengeCompleted), 21 },
            { typeof(dkprotocol.ChallengePlayerDataRequest), 22 },
            { typeof(dkprotocol.ChallengePlayerDataResponse), 23 },
            { typeof(dkprotocol.ChatNotificationType), 24 },
            { typeof(dkprotocol.ClientDropped), 25 },
            { typeof(dkprotocol.ClientDropped.DropReason), 26 },
            { typeof(dkprotocol.ClientEvent), 27 },
            { typeof(dkprotocol.ClientEvent.ActionType), 28 },
            { typeof(dkprotocol.ClientLogin), 29 },
            { typeof(dkprotocol.ClientLogin.LoginMethod), 30 },
            { typeof(dkprotocol.ClientLoginResult), 31 },
            { typeof(dkprotocol.ClientLoginResult.LoginResult), 32 },
            { typeof(dkprotocol.ClientRequestGameData), 33 },
            { typeof(dkprotocol.ClientRequestGameData.DungeonOverrideType), 34 },
            { typeof(dkprotocol.ClientRequestGameData.QAHackFastForward), 35 },
            { typeof(dkprotocol.ClientRequestGameData.RequestType), 36 },
            { typeof(dkprotocol.ClientUEPConnect), 37 },
            { typeof(dkprotocol.CombatBuildingIdent), 38 },
            { typeof(dkprotocol.CombatCaptureImmortal), 39 },
            { typeof(dkprotocol.CombatCoord), 40 },
            { typeof(dkprotocol.CombatEnd), 41 },
            { typeof(dkprotocol.CombatEndType), 42 },
            { typeof(dkprotocol.CombatImmortalKnockDown), 43 },
            { typeof(dkprotocol.CombatPurchaseBoost), 44 },
            { typeof(dkprotocol.CombatResult), 45 },
            { typeof(dkprotocol.CombatSimQAHack), 46 },
            { typeof(dkprotocol.CombatSimQAHack.ForcePvpRaid), 47 },
            { typeof(dkprotocol.CombatSimQAHack.ForceScheduledRaid), 48 },
            { typeof(dkprotocol.CombatStart), 49 },
            { typeof(dkprotocol.CombatType), 50 },
            { typeof(dkprotocol.CompletedTutorialRaid), 51 },
            { typeof(dkprotocol.ConsumeTrap), 52 },
            { typeof(dkprotocol.Coordinates), 53 },
            { typeof(dkprotocol.CreateGuildRequest), 54 },
            { typeof(dkprotocol.CreateGuildResponse), 55 },
            { typeof(dkprotocol.CreateGuildResponse.ResponseStatus), 56 },
            { typeof(dkprotocol.CubeAccelerated), 57 },
            { typeof(dkprotocol.CubeDigCanceled), 58 },
            { typeof(dkprotocol.CubeDigFinish), 59 },
            { typeof(dkprotocol.CubeDigStart), 60 },
            { typeof(dkprotocol.CubeFilled), 61 },
            { typeof(dkprotocol.CurrentDungeonClock), 62 },
            { typeof(dkprotocol.Debug_RemoveBuilding), 63 },
            { typeof(dkprotocol.Debug_RemoveSpell), 64 },
            { typeof(dkprotocol.DisableChat), 65 },
            { typeof(dkprotocol.DisplayedSpenderConversionOffer), 66 },
            { typeof(dkprotocol.FinishBuilding), 67 },
            { typeof(dkprotocol.FinishQuestRequest), 68 },
            { typeof(dkprotocol.FinishQuestRequest.FinishReason), 69 },
            { typeof(dkprotocol.FinishResearchSpell), 70 },
            { typeof(dkprotocol.FinishTrainCreature), 71 },
            { typeof(dkprotocol.FulfillmentStatusNotification), 72 },
            { typeof(dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus), 73 },
            { typeof(dkprotocol.FullDataSet), 74 },
            { typeof(dkprotocol.FullDataSetResponse), 75 },
            { typeof(dkprotocol.GuildAchievement), 76 },
            { typeof(dkprotocol.GuildAchievementsRequest), 77 },
            { typeof(dkprotocol.GuildAchievementsResponse), 78 },
            { typeof(dkprotocol.GuildAchievementsResponse.ResponseStatus), 79 },
            { typeof(dkprotocol.GuildArmyTotalRequest), 80 },
            { typeof(dkprotocol.GuildArmyTotalResponse), 81 },
            { typeof(dkprotocol.GuildArmyTotalResponse.ResponseStatus), 82 },
            { typeof(dkprotocol.GuildArmyTransactionRequest), 83 },
            { typeof(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType), 84 },
            { typeof(dkprotocol.GuildArmyTransactionResponse), 85 },
            { typeof(dkprotocol.GuildArmyTransactionResponse.ResponseStatus), 86 },
            { typeof(dkprotocol.GuildChatAddRequest), 87 },
            { typeof(dkprotocol.GuildChatEvent), 88 },
            { typeof(dkprotocol.GuildChatQuery), 89 },
            { typeof(dkprotocol.GuildChatResponse), 90 },
            { typeof(dkprotocol.GuildChatResponse.ResponseStatus), 91 },
            { typeof(dkprotocol.GuildChatType), 92 },
            { typeof(dkprotocol.GuildCreatureCount), 93 },
            { typeof(dkprotocol.GuildDefenderKilled), 94 },
            { typeof(dkprotocol.GuildDonateGoldRequest), 95 },
            { typeof(dkprotocol.GuildDonateGoldResponse), 96 },
            { typeof(dkprotocol.GuildDonateGoldResponse.ResponseStatus), 97 },
            { typeof(dkprotocol.GuildInviteAcceptDeclineMsg), 98 },
            { typeof(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline), 99 },
            { typeof(dkprotocol.GuildInviteAcceptDeclineResponse), 100 },
            { typeof(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus), 101 },
            { typeof(dkprotocol.GuildInviteRequest), 102 },
            { typeof(dkprotocol.GuildInviteRequest.ThirdParty), 103 },
            { typeof(dkprotocol.GuildInviteResponse), 104 },
            { typeof(dkprotocol.GuildInviteResponse.ResponseStatus), 105 },
            { typeof(dkprotocol.GuildPlayerQuitRequest), 106 },
            { typeof(dkprotocol.GuildPlayerQuitResponse), 107 },
            { typeof(dkprotocol.GuildPlayerQuitResponse.ResponseStatus), 108 },
            { typeof(dkprotocol.GuildPlayerRecord), 109 },
            { typeof(dkprotocol.GuildPlayerRecord.GuildPlayerRank), 110 },
            { typeof(dkprotocol.GuildQAHack), 111 },
            { typeof(dkprotocol.GuildQAHack.GrantAchievement), 112 },
            { typeof(dkprotocol.GuildRecord), 113 },
            { typeof(dkprotocol.GuildRecord.GuildRecruitingStatus), 114 },
            { typeof(dkprotocol.GuildSearchData), 115 },
            { typeof(dkprotocol.GuildSearchRequest), 116 },
            { typeof(dkprotocol.GuildSearchRequest.SearchType), 117 },
            { typeof(dkprotocol.GuildSearchResponse), 118 },
            { typeof(dkprotocol.GuildSearchResponse.ResponseStatus), 119 },
            { typeof(dkprotocol.GuildServerStatusRequest), 120 },
            { typeof(dkprotocol.GuildStatusQuery), 121 },
            { typeof(dkprotocol.GuildStatusResponse), 122 },
            { typeof(dkprotocol.GuildStatusResponse.ResponseStatus), 123 },
            { typeof(dkprotocol.GuildUpdateRequest), 124 },
            { typeof(dkprotocol.GuildUpdateResponse), 125 },
            { typeof(dkprotocol.GuildUpdateResponse.ResponseStatus), 126 },
            { typeof(dkprotocol.HarvestBuilding), 127 },
            { typeof(dkprotocol.ImpSlap), 128 },
            { typeof(dkprotocol.InformClientOfSocialIncentiveGrant), 129 },
            { typeof(dkprotocol.InitialConnectError), 130 },
            { typeof(dkprotocol.InitialConnectError.RejectionReason), 131 },
            { typeof(dkprotocol.JoinGuildRequest), 132 },
            { typeof(dkprotocol.JoinGuildResponse), 133 },
            { typeof(dkprotocol.JoinGuildResponse.ResponseStatus), 134 },
            { typeof(dkprotocol.JsonData), 135 },
            { typeof(dkprotocol.LeaderboardRequest), 136 },
            { typeof(dkprotocol.LeaderboardResponse), 137 },
            { typeof(dkprotocol.LeaderboardResponse.ResponseStatus), 138 },
            { typeof(dkprotocol.LeaderboardType), 139 },
            { typeof(dkprotocol.LinkFacebookAccount), 140 },
            { typeof(dkprotocol.MatchmakingResult), 141 },
            { typeof(dkprotocol.MatchmakingResult.ResultStatus), 142 },
            { typeof(dkprotocol.MoveBuilding), 143 },
            { typeof(dkprotocol.NameDungeonRequest), 144 },
            { typeof(dkprotocol.NameDungeonResponse), 145 },
            { typeof(dkprotocol.NewQuestInformation), 146 },
            { typeof(dkprotocol.NotificationMessages), 147 },
            { typeof(dkprotocol.NotificationsRead), 148 },
            { typeof(dkprotocol.NotifyQuestComplete), 149 },
            { typeof(dkprotocol.OverrideDataSetResponse), 150 },
            { typeof(dkprotocol.PerksUpdate), 151 },
            { typeof(dkprotocol.PerksUpdate.PerkUpdate), 152 },
            { typeof(dkprotocol.PingPong), 153 },
            { typeof(dkprotocol.PlaceBuilding), 154 },
            { typeof(dkprotocol.ProcessJoinRequest), 155 },
            { typeof(dkprotocol.ProcessJoinResponse), 156 },
            { typeof(dkprotocol.ProcessJoinResponse.ResponseStatus), 157 },
            { typeof(dkprotocol.PromoteDemoteRequest), 158 },
            { typeof(dkprotocol.PromoteDemoteRequest.PromoteDemote), 159 },
            { typeof(dkprotocol.PromoteDemoteResponse), 160 },
            { typeof(dkprotocol.PromoteDemoteResponse.ResponseStatus), 161 },
            { typeof(dkprotocol.PurchaseBoost), 162 },
            { typeof(dkprotocol.PurchaseBoostResponse), 163 },
            { typeof(dkprotocol.PurchaseBoostResponse.BoostTypeUpdate), 164 },
            { typeof(dkprotocol.PurchaseCreature), 165 },
            { typeof(dkprotocol.PurchaseGold), 166 },
            { typeof(dkprotocol.PurchaseMana), 167 },
            { typeof(dkprotocol.PurchaseStone), 168 },
            { typeof(dkprotocol.PVEAttackRaidSummary), 169 },
            { typeof(dkprotocol.PVEDefenseRaidSummary), 170 },
            { typeof(dkprotocol.PveMatchType), 171 },
            { typeof(dkprotocol.PVERequestDefenseRaid), 172 },
            { typeof(dkprotocol.QAHack), 173 },
            { typeof(dkprotocol.QAHack.GrantAttackPoints), 174 },
            { typeof(dkprotocol.QAHack.GrantDefendPoints), 175 },
            { typeof(dkprotocol.QAHack.GrantDreadstones), 176 },
            { typeof(dkprotocol.QAHack.GrantGemHack), 177 },
            { typeof(dkprotocol.QAHack.GrantTournamentPoints), 178 },
            { typeof(dkprotocol.QAHack.QuestInformation), 179 },
            { typeof(dkprotocol.QAHack.QuestInformation.QuestOption), 180 },
            { typeof(dkprotocol.QAHack.SetEloRating), 181 },
            { typeof(dkprotocol.RearmAllTraps), 182 },
            { typeof(dkprotocol.RearmTrap), 183 },
            { typeof(dkprotocol.RefundCreatureFromPortal), 184 },
            { typeof(dkprotocol.RefundCreatureFromQueue), 185 },
            { typeof(dkprotocol.RemoveBolsteringImp), 186 },
            { typeof(dkprotocol.RemoveFromLeaderboardRequest), 187 },
            { typeof(dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry), 188 },
            { typeof(dkprotocol.ReplayResponse), 189 },
            { typeof(dkprotocol.RequestPveMatch), 190 },
            { typeof(dkprotocol.RequestPvpMatch), 191 },
            { typeof(dkprotocol.RequestReplay), 192 },
            { typeof(dkprotocol.ResearchSpell), 193 },
            { typeof(dkprotocol.ResetArmyDonationCooldownRequest), 194 },
            { typeof(dkprotocol.ResetArmyDonationCooldownResponse), 195 },
            { typeof(dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus), 196 },
            { typeof(dkprotocol.ResetArmyWithdrawalCooldownRequest), 197 },
            { typeof(dkprotocol.ResetArmyWithdrawalCooldownResponse), 198 },
            { typeof(dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus), 199 },
            { typeof(dkprotocol.ResourceChangeType), 200 },
            { typeof(dkprotocol.ResourcesChanged), 201 },
            { typeof(dkprotocol.ReviveImmortal), 202 },
            { typeof(dkprotocol.SaveTutorialSequence), 203 },
            { typeof(dkprotocol.ScoreType), 204 },
            { typeof(dkprotocol.ServerStatus), 205 },
            { typeof(dkprotocol.ServerStatus.ServerProcessStatus), 206 },
            { typeof(dkprotocol.ServerStatus.ServerProcessType), 207 },
            { typeof(dkprotocol.ServerStatusRequest), 208 },
            { typeof(dkprotocol.ServerStatusResponse), 209 },
            { typeof(dkprotocol.SetActiveImmortal), 210 },
            { typeof(dkprotocol.ShownHint), 211 },
            { typeof(dkprotocol.ShowSpenderConversionOffer), 212 },
            { typeof(dkprotocol.SpawnMinion), 213 },
            { typeof(dkprotocol.SpawnPortal), 214 },
            { typeof(dkprotocol.SpellCast), 215 },
            { typeof(dkprotocol.SpinGamblingWheelRequest), 216 },
            { typeof(dkprotocol.SpinGamblingWheelResult), 217 },
            { typeof(dkprotocol.SpinGamblingWheelResult.GamblingWheelResult), 218 },
            { typeof(dkprotocol.SubmitCSTicket), 219 },
            { typeof(dkprotocol.SubmitCSTicket.CSTicketType), 220 },
            { typeof(dkprotocol.SubmitCSTicket.FeedbackType), 221 },
            { typeof(dkprotocol.SubmitCSTicket.HarassmentType), 222 },
            { typeof(dkprotocol.SubmitCSTicket.OffensiveContentType), 223 },
            { typeof(dkprotocol.SubmitCSTicket.PlatformType), 224 },
            { typeof(dkprotocol.SubmitCSTicket.SpendIssueType), 225 },
            { typeof(dkprotocol.SubmitCSTicket.StoreIssueType), 226 },
            { typeof(dkprotocol.SubmitCSTicketResult), 227 },
            { typeof(dkprotocol.SubmitEmailAddressRequest), 228 },
            { typeof(dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType), 229 },
            { typeof(dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource), 230 },
            { typeof(dkprotocol.SubmitEmailAddressResponse), 231 },
            { typeof(dkprotocol.SubmitEmailAddressResponse.ResponseStatus), 232 },
            { typeof(dkprotocol.SwapBuildings), 233 },
            { typeof(dkprotocol.TestYourDungeon), 234 },
            { typeof(dkprotocol.TournamentEntry), 235 },
            { typeof(dkprotocol.TournamentPayout), 236 },
            { typeof(dkprotocol.TournamentResults), 237 },
            { typeof(dkprotocol.TournamentState), 238 },
            { typeof(dkprotocol.TournamentStatusRequest), 239 },
            { typeof(dkprotocol.TournamentStatusResponse), 240 },
            { typeof(dkprotocol.TournamentStatusResponse.ResponseStatus), 241 },
            { typeof(dkprotocol.TrainCreature), 242 },
            { typeof(dkprotocol.TutorialRaidType), 243 },
            { typeof(dkprotocol.UnlinkFacebookAccount), 244 },
            { typeof(dkprotocol.UpdateDigQueue), 245 },
            { typeof(dkprotocol.UpdateGamblingWheelSpins), 246 },
            { typeof(dkprotocol.UpgradeAccount), 247 },
            { typeof(dkprotocol.UpgradeAccountResult), 248 },
            { typeof(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType), 249 },
            { typeof(dkprotocol.UpgradeBuilding), 250 },
            { typeof(dkprotocol.ValidatePurchaseReceipt), 251 },
            { typeof(dkprotocol.ValidatePurchaseReceipt.FulfillmentResolutionDataType), 252 },
            { typeof(dkprotocol.ValidatePurchaseReceiptResult), 253 },
            { typeof(dkprotocol.ValidatePurchaseReceiptResult.FulfillmentRequestResult), 254 },
            { typeof(dkprotocol.ViewDungeonRequest), 255 },
            { typeof(dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo), 256 },
            { typeof(dkprotocol.ViewDungeonRequest.ThirdPartyAccountType), 257 },
            { typeof(dkprotocol.ViewDungeonResponse), 258 },
        };
    }

    /// <summary>
    /// Reads a FulfillmentStatusNotification into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.FulfillmentStatusNotification Read(global::dkprotocol.FulfillmentStatusNotification instance, global::ProtoBuf.ProtoReader reader)
    {
        // Holds the field number taken from each header. The wire type from the same header stays
        // inside the reader and decides how the next Read call decodes the payload.
        int num;
        // ReadFieldHeader returns 0 once the current sub-message's length is used up or the stream
        // ends, so one loop serves both a top-level message and one nested inside a StartSubItem
        // span.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            // The instance is created inside the loop, not before it, so a caller that passes an
            // existing object has the fields merged into that object. NoteObject registers a new
            // object with the reader before any of its fields are filled in.
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FulfillmentStatusNotification(), reader);
            // Fields may arrive in any order and may repeat. Each case assigns or appends
            // independently, so wire order does not matter.
            switch (num)
            {
                case 1:
                {
                    // The enum overload ignores its first argument, so default(...) is only a
                    // placeholder. It reads the varint and maps it; a number outside 1 to 5 throws
                    // there and aborts the whole message read.
                    instance.result = Read(default(global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus), reader);
                    break;
                }
                case 2:
                {
                    // ReadString decodes a length-prefixed UTF-8 payload. If field 2 appears twice
                    // on the wire, the later value overwrites the earlier one.
                    instance.requested_external_transaction_id = reader.ReadString();
                    break;
                }
                default:
                {
                    // For example, a field 3 sent by a newer peer is copied with its header and
                    // payload into the object's extension store. This call takes an IExtensible,
                    // which is why every message type read here has to implement that interface.
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // This catches a message with zero fields, such as a zero-length sub-message. The loop
        // body never runs, so without this line the method would return the caller's null. With
        // it, the caller gets an object holding only constructor defaults.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FulfillmentStatusNotification(), reader);
        // When the caller passed a non-null instance, that same object comes back with the decoded
        // fields applied.
        return instance;
    }

    /// <summary>
    /// Writes a FulfillmentTransactionStatus as field 1 holding its wire number. Only the declared members are accepted;
    /// any other value throws instead of being sent.
    /// </summary>
    private static void Write(global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus value, global::ProtoBuf.ProtoWriter writer)
    {
        // The tag byte 0x08 (field 1, varint) goes out before the value is checked. An undeclared
        // value therefore throws after that byte is already in the writer's output.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        // The switch maps each member to a fixed wire number, not to the member's underlying C#
        // value. A cast such as (FulfillmentTransactionStatus)42 reaches the default case.
        switch (value)
        {
            // Wire numbers for this enum start at 1, so no member is sent as 0.
            // FULFILLMENT_COMPLETE, for example, goes out as bytes 08 03.
            case global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.INVALID_FULFILLMENT_STATUS: global::ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
            case global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_PENDING: global::ProtoBuf.ProtoWriter.WriteInt32(2, writer); break;
            case global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_COMPLETE: global::ProtoBuf.ProtoWriter.WriteInt32(3, writer); break;
            case global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.PARTIAL_MODULE_FAILURE: global::ProtoBuf.ProtoWriter.WriteInt32(4, writer); break;
            case global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.COMPLETE_MODULE_FAILURE: global::ProtoBuf.ProtoWriter.WriteInt32(5, writer); break;
            // ThrowEnumException throws, so nothing after this branch runs for an undeclared
            // value.
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Reads a FulfillmentTransactionStatus from its wire number; the incoming value is ignored and an unknown number throws.
    /// </summary>
    private static global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus Read(global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus value, global::ProtoBuf.ProtoReader reader)
    {
        // ReadInt32 decodes the varint as a signed 32-bit number. The payload must therefore be a
        // varint, matching what the Write overload produces.
        int wireValue = reader.ReadInt32();
        // This is the exact inverse of the Write table. When a member is added, both switches need
        // the same wire number, or values will not survive a round trip.
        switch (wireValue)
        {
            // For example, payload 1 yields INVALID_FULFILLMENT_STATUS. A 0 on the wire matches no
            // case here and throws.
            case 1: return global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.INVALID_FULFILLMENT_STATUS;
            case 2: return global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_PENDING;
            case 3: return global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.FULFILLMENT_COMPLETE;
            case 4: return global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.PARTIAL_MODULE_FAILURE;
            case 5: return global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus.COMPLETE_MODULE_FAILURE;
            // Any number outside 1 to 5, such as 6 from a newer peer, throws instead of being kept
            // as an unknown value. break is never reached.
            default: reader.ThrowEnumException(typeof(global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus), wireValue); break;
        }
        // The compiler cannot tell that ThrowEnumException always throws, so a return is needed to
        // close the method. At run time this line is reached only if that helper were to return.
        return default(global::dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus);
    }

    /// <summary>
    /// Writes a FullDataSet field by field in number order (1 core, 2 creatures, 3 buildings, 4 spells, 5 statuses, 6 defense_raids, 7 attack_raids, 8 boosts, 9 achievements, 10 store, 11 guildPerks, 12 scheduled_events, 13 guild_achievements, 14 scheduled_tournaments, 15 leagues, 16 challenges, 17 quests), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.FullDataSet instance, global::ProtoBuf.ProtoWriter writer)
    {
        // GetType on a null instance throws NullReferenceException, so callers must pass a
        // non-null object. The nested Write calls in this class check for null before they call. A
        // derived type fails here before any byte is written.
        if (instance.GetType() != typeof(global::dkprotocol.FullDataSet)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.FullDataSet), instance.GetType());
        // A null core is simply omitted. The wire carries no marker for its absence, so a reader
        // cannot tell a null core from one that was never sent.
        if (instance.core != null)
        {
            // Field 1 with wire type String (length-delimited) produces tag byte 0x0A.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // StartSubItem reserves room for the length prefix and returns a token. The nested
            // Write must run between this call and EndSubItem with the same token.
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.core, writer);
            // The overload is chosen by the static type of core at compile time. Changing that
            // field's declared type changes which Write runs here.
            Write(instance.core, writer);
            // EndSubItem fills in the byte length of everything written since StartSubItem. Tokens
            // must be closed innermost first, which holds here because each nested Write closes
            // its own tokens before it returns.
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Each element gets its own field-2 header and length prefix, so the list is not packed.
        // Three creatures give three separate entries with tag 0x12, and an empty list writes
        // nothing. A null list makes foreach throw NullReferenceException.
        foreach (global::dkprotocol.JsonData item in instance.creatures)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // buildings go out as field 3 (tag 0x1A), one length-delimited entry per element, in list
        // order.
        foreach (global::dkprotocol.JsonData item in instance.buildings)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // spells go out as field 4 (tag 0x22). They share the JsonData element type with fields 2,
        // 3 and 5, so only the field number tells a reader which list an entry belongs to.
        foreach (global::dkprotocol.JsonData item in instance.spells)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // statuses go out as field 5 (tag 0x2A), in the same per-element form as the other
        // JsonData lists.
        foreach (global::dkprotocol.JsonData item in instance.statuses)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // defense_raids go out as field 6 (tag 0x32), with each element written by the
        // PVEDefenseRaidSummary overload.
        foreach (global::dkprotocol.PVEDefenseRaidSummary item in instance.defense_raids)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // attack_raids go out as field 7 (tag 0x3A), with each element written by the
        // PVEAttackRaidSummary overload.
        foreach (global::dkprotocol.PVEAttackRaidSummary item in instance.attack_raids)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // From field 8 (tag 0x42) onward every member is a single nested message that is omitted
        // when null, like core.
        if (instance.boosts != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.boosts, writer);
            Write(instance.boosts, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (instance.achievements != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.achievements, writer);
            Write(instance.achievements, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (instance.store != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.store, writer);
            Write(instance.store, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // guildPerks use field 11, tag 0x5A. Tags stay one byte up to field 15, because a tag is
        // field number times 8 plus the wire type and must stay below 128.
        if (instance.guildPerks != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.guildPerks, writer);
            Write(instance.guildPerks, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (instance.scheduled_events != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.scheduled_events, writer);
            Write(instance.scheduled_events, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (instance.guild_achievements != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.guild_achievements, writer);
            Write(instance.guild_achievements, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (instance.scheduled_tournaments != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.scheduled_tournaments, writer);
            Write(instance.scheduled_tournaments, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // leagues use field 15, tag 0x7A, the last field number whose tag fits in one byte.
        if (instance.leagues != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.leagues, writer);
            Write(instance.leagues, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Field 16 is the first that needs two tag bytes: 16×8+2 is 130, which encodes as 0x82
        // 0x01.
        if (instance.challenges != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.challenges, writer);
            Write(instance.challenges, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Field 17 gives 17×8+2 = 138, written as 0x8A 0x01.
        if (instance.quests != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.quests, writer);
            Write(instance.quests, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Unknown fields kept by Read are written after all known ones, whatever their original
        // position. A round trip therefore keeps their content but can change field order.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a FullDataSet into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.FullDataSet Read(global::dkprotocol.FullDataSet instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        // This loop runs inside the span opened by whoever called this method. For a top-level
        // message it runs to the end of the input.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            // Creating the object lazily lets an existing FullDataSet, for example one held by a
            // FullDataSetResponse, absorb a second copy of the message.
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FullDataSet(), reader);
            switch (num)
            {
                case 1:
                {
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. The nested Read's loop then stops at the end of the core message and
                    // does not run into the next field of this one.
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The current core is passed in, so a second field-1 entry on the wire merges
                    // into the same object instead of replacing it.
                    instance.core = Read(instance.core, reader);
                    // EndSubItem checks that the nested read used exactly the prefixed length,
                    // then restores the outer limit. Skipping it would leave the reader confined
                    // to the finished sub-message.
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 2:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // null is passed so every entry becomes a new JsonData. The result is
                    // appended, not assigned, so reading into an instance that already holds 2
                    // creatures, with 3 more on the wire, leaves 5. Add on a null list throws.
                    instance.creatures.Add(Read((global::dkprotocol.JsonData)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 3:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // buildings are appended the same way: one new JsonData per field-3 entry.
                    instance.buildings.Add(Read((global::dkprotocol.JsonData)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 4:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // spells are appended one per field-4 entry. Entries with different field
                    // numbers never mix, even though the element type is the same.
                    instance.spells.Add(Read((global::dkprotocol.JsonData)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 5:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // statuses are appended one per field-5 entry.
                    instance.statuses.Add(Read((global::dkprotocol.JsonData)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 6:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Each field-6 entry becomes a new PVEDefenseRaidSummary appended to
                    // defense_raids.
                    instance.defense_raids.Add(Read((global::dkprotocol.PVEDefenseRaidSummary)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 7:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Each field-7 entry becomes a new PVEAttackRaidSummary appended to
                    // attack_raids.
                    instance.attack_raids.Add(Read((global::dkprotocol.PVEAttackRaidSummary)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 8:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Like core, boosts and every field after it pass the current value in, so
                    // repeated entries merge into one object.
                    instance.boosts = Read(instance.boosts, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 9:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.achievements = Read(instance.achievements, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 10:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.store = Read(instance.store, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 11:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.guildPerks = Read(instance.guildPerks, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 12:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.scheduled_events = Read(instance.scheduled_events, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 13:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // guild_achievements come from field 13. Its sub-message is decoded by the
                    // overload whose parameter type matches that field's declared type.
                    instance.guild_achievements = Read(instance.guild_achievements, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 14:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.scheduled_tournaments = Read(instance.scheduled_tournaments, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 15:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.leagues = Read(instance.leagues, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 16:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The two-byte tag written for field 16 is decoded by ReadFieldHeader as the
                    // number 16, so this case needs no special handling.
                    instance.challenges = Read(instance.challenges, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 17:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    instance.quests = Read(instance.quests, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                default:
                {
                    // Unknown fields, such as an 18 from a newer server, are kept. The Write above
                    // then sends them back after field 17.
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // An empty FullDataSet sub-message still yields an object, so a FullDataSetResponse whose
        // data was sent with zero length gets a non-null data member.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FullDataSet(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a FullDataSetResponse field by field in number order (1 up_to_date, 2 data), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.FullDataSetResponse instance, global::ProtoBuf.ProtoWriter writer)
    {
        // A null instance throws at GetType, and a subclass throws here, both before any output.
        if (instance.GetType() != typeof(global::dkprotocol.FullDataSetResponse)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.FullDataSetResponse), instance.GetType());
        {
            // up_to_date has no null or Specified check, so it is always sent: false as bytes 08
            // 00, true as 08 01.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(instance.up_to_date, writer);
        }
        // data is omitted when null. A response with up_to_date set and no data is therefore only
        // two bytes, plus any extension data.
        if (instance.data != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(instance.data, writer);
            // This recurses into the FullDataSet writer above inside a length-delimited field-2
            // entry (tag 0x12).
            Write(instance.data, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Extension bytes kept from an earlier Read of this response follow field 2.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a FullDataSetResponse into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.FullDataSetResponse Read(global::dkprotocol.FullDataSetResponse instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        // The same loop pattern as the other readers. It stops at the end of the enclosing span or
        // of the input.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FullDataSetResponse(), reader);
            switch (num)
            {
                case 1:
                {
                    // ReadBoolean treats any non-zero varint as true. A later field-1 entry
                    // overwrites an earlier one.
                    instance.up_to_date = reader.ReadBoolean();
                    break;
                }
                case 2:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing data is passed in, so a second field-2 entry merges into the
                    // same FullDataSet and its lists grow rather than being replaced.
                    instance.data = Read(instance.data, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // Guarantees a non-null result for an empty response, with up_to_date left at its
        // constructor default.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.FullDataSetResponse(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a GuildAchievement field by field in number order (1 key, 2 rank, 3 value), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.GuildAchievement instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.GuildAchievement)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildAchievement), instance.GetType());
        // Only a null key is skipped. An empty string is still sent as 0A 00, a header followed by
        // length zero.
        if (instance.key != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(instance.key, writer);
        }
        {
            // rank is always sent, even when zero (bytes 10 00). The unsigned varint takes 1 to 5
            // bytes.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.rank, writer);
        }
        {
            // value is field 3 (tag 0x18). For example, 300 becomes 18 AC 02, because 300 = 2×128
            // + 44, and 44 is sent with the continuation bit as 0xAC, followed by 0x02.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.value, writer);
        }
        // Unknown fields kept from an earlier read come after field 3.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PromoteDemoteRequest into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PromoteDemoteRequest Read(global::dkprotocol.PromoteDemoteRequest instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        // Each field case reads exactly one scalar or enum. A missing field leaves the member at
        // its current value, or at the constructor default for a new object.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PromoteDemoteRequest(), reader);
            switch (num)
            {
                case 1:
                {
                    // ReadUInt64 accepts the full unsigned 64-bit range, decoded from a varint of
                    // up to 10 bytes.
                    instance.promotee_id = reader.ReadUInt64();
                    break;
                }
                case 2:
                {
                    // The PromoteDemote overload below maps 0 and 1. Any other number throws and
                    // stops the whole read.
                    instance.action = Read(default(global::dkprotocol.PromoteDemoteRequest.PromoteDemote), reader);
                    break;
                }
                case 3:
                {
                    // Field 3 is decoded by the GuildPlayerRank overload of Read, the same enum
                    // type that GuildPlayerRecord uses for a member's rank.
                    instance.new_rank = Read(default(global::dkprotocol.GuildPlayerRecord.GuildPlayerRank), reader);
                    break;
                }
                default:
                {
                    // Unknown fields, including ones with numbers above 3, go to the extension
                    // store.
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // A request with no fields at all still returns an object holding constructor defaults.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PromoteDemoteRequest(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a PromoteDemote as field 1 holding its wire number. Only the declared members are accepted;
    /// any other value throws instead of being sent.
    /// </summary>
    private static void Write(global::dkprotocol.PromoteDemoteRequest.PromoteDemote value, global::ProtoBuf.ProtoWriter writer)
    {
        // The standalone enum form writes its own field-1 header, so the enum travels as a
        // one-field message. The tag 0x08 is emitted before the value is checked.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            // DEMOTE maps to wire number 0, so a demote written here is still sent explicitly as
            // 08 00. PROMOTE becomes 08 01.
            case global::dkprotocol.PromoteDemoteRequest.PromoteDemote.DEMOTE: global::ProtoBuf.ProtoWriter.WriteInt32(0, writer); break;
            case global::dkprotocol.PromoteDemoteRequest.PromoteDemote.PROMOTE: global::ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
            // Any value other than the two declared members throws after the header byte is
            // already written.
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Reads a PromoteDemote from its wire number; the incoming value is ignored and an unknown number throws.
    /// </summary>
    private static global::dkprotocol.PromoteDemoteRequest.PromoteDemote Read(global::dkprotocol.PromoteDemoteRequest.PromoteDemote value, global::ProtoBuf.ProtoReader reader)
    {
        // The value is decoded as a signed 32-bit varint.
        int wireValue = reader.ReadInt32();
        switch (wireValue)
        {
            // 0 is the valid wire value for DEMOTE here, unlike FulfillmentTransactionStatus,
            // whose table starts at 1.
            case 0: return global::dkprotocol.PromoteDemoteRequest.PromoteDemote.DEMOTE;
            case 1: return global::dkprotocol.PromoteDemoteRequest.PromoteDemote.PROMOTE;
            // Any number other than 0 or 1, such as 2, throws.
            default: reader.ThrowEnumException(typeof(global::dkprotocol.PromoteDemoteRequest.PromoteDemote), wireValue); break;
        }
        // Needed only because the compiler cannot see that the throw helper never returns.
        return default(global::dkprotocol.PromoteDemoteRequest.PromoteDemote);
    }

    /// <summary>
    /// Writes a PromoteDemoteResponse field by field in number order (1 status, 2 promoter_id, 3 promotee_id), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PromoteDemoteResponse instance, global::ProtoBuf.ProtoWriter writer)
    {
        // The exact-type check runs before anything is written, so a subclass produces no partial
        // output.
        if (instance.GetType() != typeof(global::dkprotocol.PromoteDemoteResponse)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PromoteDemoteResponse), instance.GetType());
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            // This inline switch copies the table in the ResponseStatus overload below. Both must
            // change together when a member is added, because Read uses only the overload's
            // inverse table.
            switch (instance.status)
            {
                // PLAYER_UPDATED_SUCCESSFULLY is 0 and is still written, so every response carries
                // a status field.
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PLAYER_UPDATED_SUCCESSFULLY: global::ProtoBuf.ProtoWriter.WriteInt32(0, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTER_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(2, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.MEMBERS_NOT_IN_SAME_GUILD: global::ProtoBuf.ProtoWriter.WriteInt32(3, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTER_LEVEL: global::ProtoBuf.ProtoWriter.WriteInt32(4, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTEE_LEVEL: global::ProtoBuf.ProtoWriter.WriteInt32(5, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.GUILD_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(6, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE: global::ProtoBuf.ProtoWriter.WriteInt32(7, writer); break;
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_EXPECTED_RANK_MISMATCH: global::ProtoBuf.ProtoWriter.WriteInt32(8, writer); break;
                // 999 does not fit in one varint byte: it encodes as E7 07, making the whole field
                // 08 E7 07. Wire numbers 9 to 998 are unused.
                case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.UNABLE_TO_FULFILL_REQUEST: global::ProtoBuf.ProtoWriter.WriteInt32(999, writer); break;
                // An undeclared status throws after the field-1 header is written, partway through
                // this message.
                default: global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, instance.status); break;
            }
        }
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            // promoter_id is always sent, even when zero, as field 2 (tag 0x10). A value of 2^63
            // or more takes the full 10 varint bytes.
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.promoter_id, writer);
        }
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            // promotee_id is field 3 (tag 0x18), again sent unconditionally.
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.promotee_id, writer);
        }
        // Extension bytes follow the three known fields.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PromoteDemoteResponse into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PromoteDemoteResponse Read(global::dkprotocol.PromoteDemoteResponse instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PromoteDemoteResponse(), reader);
            switch (num)
            {
                case 1:
                {
                    // The overload below maps the ten declared wire numbers. Anything else, such
                    // as 9, throws and abandons the whole response.
                    instance.status = Read(default(global::dkprotocol.PromoteDemoteResponse.ResponseStatus), reader);
                    break;
                }
                case 2:
                {
                    // As in the request, a repeated field-2 entry keeps only its last value.
                    instance.promoter_id = reader.ReadUInt64();
                    break;
                }
                case 3:
                {
                    // The field number matches promotee_id in PromoteDemoteRequest (field 1 there,
                    // field 3 here). The numbers are per message and do not carry over.
                    instance.promotee_id = reader.ReadUInt64();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // An empty response still returns an object, with status at its constructor default.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PromoteDemoteResponse(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a ResponseStatus as field 1 holding its wire number. Only the declared members are accepted;
    /// any other value throws instead of being sent.
    /// </summary>
    private static void Write(global::dkprotocol.PromoteDemoteResponse.ResponseStatus value, global::ProtoBuf.ProtoWriter writer)
    {
        // According to the class's opening comment, this is one of the pairs the Serialize switch
        // calls. Here the header is written inside the overload, whereas PromoteDemoteResponse
        // writes its own header before its inline switch.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            // The wire numbers are 0 to 8 plus 999, identical to the inline table in the
            // PromoteDemoteResponse writer.
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PLAYER_UPDATED_SUCCESSFULLY: global::ProtoBuf.ProtoWriter.WriteInt32(0, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTER_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(2, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.MEMBERS_NOT_IN_SAME_GUILD: global::ProtoBuf.ProtoWriter.WriteInt32(3, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTER_LEVEL: global::ProtoBuf.ProtoWriter.WriteInt32(4, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTEE_LEVEL: global::ProtoBuf.ProtoWriter.WriteInt32(5, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.GUILD_NOT_FOUND: global::ProtoBuf.ProtoWriter.WriteInt32(6, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE: global::ProtoBuf.ProtoWriter.WriteInt32(7, writer); break;
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_EXPECTED_RANK_MISMATCH: global::ProtoBuf.ProtoWriter.WriteInt32(8, writer); break;
            // UNABLE_TO_FULFILL_REQUEST goes out as 08 E7 07.
            case global::dkprotocol.PromoteDemoteResponse.ResponseStatus.UNABLE_TO_FULFILL_REQUEST: global::ProtoBuf.ProtoWriter.WriteInt32(999, writer); break;
            // An undeclared value throws with the tag byte already written.
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Reads a ResponseStatus from its wire number; the incoming value is ignored and an unknown number throws.
    /// </summary>
    private static global::dkprotocol.PromoteDemoteResponse.ResponseStatus Read(global::dkprotocol.PromoteDemoteResponse.ResponseStatus value, global::ProtoBuf.ProtoReader reader)
    {
        // The value is decoded as a signed 32-bit varint. A negative number sent as ten bytes
        // matches no case and throws.
        int wireValue = reader.ReadInt32();
        switch (wireValue)
        {
            case 0: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PLAYER_UPDATED_SUCCESSFULLY;
            case 1: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTER_NOT_FOUND;
            case 2: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_NOT_FOUND;
            case 3: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.MEMBERS_NOT_IN_SAME_GUILD;
            case 4: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTER_LEVEL;
            case 5: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.INVALID_PROMOTEE_LEVEL;
            case 6: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.GUILD_NOT_FOUND;
            case 7: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
            case 8: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.PROMOTEE_EXPECTED_RANK_MISMATCH;
            // 999 is the only number above 8 that is accepted. Every value from 9 to 998 reaches
            // the default case.
            case 999: return global::dkprotocol.PromoteDemoteResponse.ResponseStatus.UNABLE_TO_FULFILL_REQUEST;
            default: reader.ThrowEnumException(typeof(global::dkprotocol.PromoteDemoteResponse.ResponseStatus), wireValue); break;
        }
        // Unreachable in practice; present only so that every path returns a value.
        return default(global::dkprotocol.PromoteDemoteResponse.ResponseStatus);
    }

    /// <summary>
    /// Writes a PurchaseBoost field by field in number order (1 boost_id), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseBoost instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseBoost)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseBoost), instance.GetType());
        {
            // boost_id has no Specified check, so even 0 is sent as 08 00.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.boost_id, writer);
        }
        // Extension bytes from an earlier read follow field 1.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PurchaseBoost into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PurchaseBoost Read(global::dkprotocol.PurchaseBoost instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoost(), reader);
            switch (num)
            {
                case 1:
                {
                    // A repeated field-1 entry keeps only the last value read.
                    instance.boost_id = reader.ReadUInt32();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // An empty PurchaseBoost sub-message still produces an object, with boost_id left at its
        // default.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoost(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a PurchaseBoostResponse field by field in number order (1 boost_id, 2 granted, 3 updated_boosts, 4 start_time, 5 end_time, 6 cooldown), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseBoostResponse instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseBoostResponse)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseBoostResponse), instance.GetType());
        {
            // boost_id and granted are always written. A response whose boost was not granted
            // still carries 10 00 for field 2.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.boost_id, writer);
        }
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(instance.granted, writer);
        }
        // Each BoostTypeUpdate goes out as its own field-3 entry (tag 0x1A) with a length prefix.
        // An empty list adds nothing, and a null list throws.
        foreach (global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate item in instance.updated_boosts)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        {
            // start_time is always sent, but end_time and cooldown below depend on their Specified
            // flags. Each field is guarded separately.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.start_time, writer);
        }
        // When end_timeSpecified is false, field 5 is left out entirely, whatever end_time holds.
        if (instance.end_timeSpecified)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.end_time, writer);
        }
        // cooldown follows the same rule, as field 6 (tag 0x30).
        if (instance.cooldownSpecified)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.cooldown, writer);
        }
        // Extension bytes follow field 6, or the last field actually written.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PurchaseBoostResponse into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PurchaseBoostResponse Read(global::dkprotocol.PurchaseBoostResponse instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoostResponse(), reader);
            switch (num)
            {
                case 1:
                {
                    instance.boost_id = reader.ReadUInt32();
                    break;
                }
                case 2:
                {
                    instance.granted = reader.ReadBoolean();
                    break;
                }
                case 3:
                {
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Each field-3 entry becomes a new BoostTypeUpdate appended to updated_boosts,
                    // so existing entries are kept.
                    instance.updated_boosts.Add(Read((global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate)null, reader));
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    break;
                }
                case 4:
                {
                    instance.start_time = reader.ReadUInt64();
                    break;
                }
                case 5:
                {
                    // end_time is assigned directly. Whether that also sets end_timeSpecified
                    // depends on the member's own definition.
                    instance.end_time = reader.ReadUInt64();
                    break;
                }
                case 6:
                {
                    // cooldown is read the same way, as an unsigned 64-bit varint.
                    instance.cooldown = reader.ReadUInt64();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // An empty response still returns an object, with its lists as the constructor left them.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoostResponse(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a BoostTypeUpdate field by field in number order (1 boost_type, 2 end_time, 3 start_time), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate), instance.GetType());
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            // Here end_time is field 2 and start_time is field 3, the reverse of
            // PurchaseBoostResponse (start 4, end 5). Swapping them would break compatibility with
            // peers.
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.boost_type, writer);
        }
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            // end_time is always written in this message, while start_time is optional. This is
            // again the opposite of PurchaseBoostResponse.
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.end_time, writer);
        }
        // Field 3 appears only when start_timeSpecified is set.
        if (instance.start_timeSpecified)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt64(instance.start_time, writer);
        }
        // Extension data comes after the three fields, inside the length prefix opened by the
        // caller's StartSubItem.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a BoostTypeUpdate into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate Read(global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            // PurchaseBoostResponse passes null for each element, so this creation path runs once
            // per list entry.
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate(), reader);
            switch (num)
            {
                case 1:
                {
                    instance.boost_type = reader.ReadUInt32();
                    break;
                }
                case 2:
                {
                    // Field 2 is end_time in this message, matching the writer above.
                    instance.end_time = reader.ReadUInt64();
                    break;
                }
                case 3:
                {
                    // Field 3 is start_time.
                    instance.start_time = reader.ReadUInt64();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseBoostResponse.BoostTypeUpdate(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a PurchaseCreature field by field in number order (1 unit_name, 2 purchase_time), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseCreature instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseCreature)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseCreature), instance.GetType());
        // A null unit_name is skipped. An empty one is sent as 0A 00.
        if (instance.unit_name != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.ProtoWriter.WriteString(instance.unit_name, writer);
        }
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
            // WriteInt64 uses a plain varint, not zigzag, so a negative purchase_time such as -1
            // takes ten bytes (nine 0xFF and then 0x01). Zero takes one byte.
            global::ProtoBuf.ProtoWriter.WriteInt64(instance.purchase_time, writer);
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PurchaseCreature into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PurchaseCreature Read(global::dkprotocol.PurchaseCreature instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseCreature(), reader);
            switch (num)
            {
                case 1:
                {
                    instance.unit_name = reader.ReadString();
                    break;
                }
                case 2:
                {
                    // ReadInt64 reverses that encoding, so a ten-byte varint comes back as the
                    // same negative value.
                    instance.purchase_time = reader.ReadInt64();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // Guarantees a non-null result for an empty message, with unit_name at its constructor
        // default.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseCreature(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a PurchaseGold field by field in number order (1 amount), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseGold instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseGold)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseGold), instance.GetType());
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            // amount has no Specified check here, so 0 is sent as 08 00. PurchaseMana below gates
            // the same field on amountSpecified.
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.amount, writer);
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

    /// <summary>
    /// Reads a PurchaseGold into instance, or into a new one created when the first field arrives.
    /// Repeated fields are appended to the existing lists; unknown fields are kept on the object so
    /// that the next Write sends them again.
    /// </summary>
    private static global::dkprotocol.PurchaseGold Read(global::dkprotocol.PurchaseGold instance, global::ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseGold(), reader);
            switch (num)
            {
                case 1:
                {
                    // The unsigned varint is read into a 32-bit field.
                    instance.amount = reader.ReadUInt32();
                    break;
                }
                default:
                {
                    reader.AppendExtensionData(instance);
                    break;
                }
            }
        }
        // An empty PurchaseGold still yields an object, with amount at its default.
        if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::dkprotocol.PurchaseGold(), reader);
        return instance;
    }

    /// <summary>
    /// Writes a PurchaseMana field by field in number order (1 amount), then any unknown
    /// fields kept from an earlier read. Optional fields go out only when their Specified flag is set,
    /// repeated ones once per element. Only the exact type is accepted, and a subclass throws.
    /// </summary>
    private static void Write(global::dkprotocol.PurchaseMana instance, global::ProtoBuf.ProtoWriter writer)
    {
        if (instance.GetType() != typeof(global::dkprotocol.PurchaseMana)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PurchaseMana), instance.GetType());
        // With amountSpecified false, the message body is empty apart from any extension data,
        // even if amount holds a value. PurchaseGold always sends its amount.
        if (instance.amountSpecified)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteUInt32(instance.amount, writer);
        }
        // This is the only output when amountSpecified is false, so a fresh PurchaseMana with
        // nothing specified serializes to zero bytes.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(instance, writer);
    }

}
