public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Routes a deserialization request to the Read overload chosen by __key. The protobuf-net
    /// TypeModel base class calls this with the integer key for the target type, the reader
    /// positioned on that type's data, and value, an existing instance or null. Whatever the chosen
    /// overload returns comes back boxed as object. For message keys that is the message instance;
    /// for the enum keys handled by the numbered helpers it is a boxed enum value.
    /// </summary>
    protected override object Deserialize(int __key, object value, ProtoBuf.ProtoReader source)
    {
// Each integer from 0 to 258 is bound to exactly one protocol type, so the number behind __key
// must use the same numbering. A mismatch does not always fail loudly. With a non-null value, the
// cast on the wrong case throws. With a null value, a reference cast succeeds for any class, so
// the stream would be parsed against the wrong message's layout.
switch(__key) {
// Any key outside 0 to 258, negative ones included, lands here. The method returns null without
// reading anything from source, so an unknown key shows up as a null result rather than an
// exception.
default: return null;
// Inline casts like this one turn a null value into a null reference of the target class, and Read
// receives that null. A non-null value of an unrelated type throws InvalidCastException before
// Read is reached, so nothing is consumed from source in that case.
case 0 : return Read((dkprotocol.AccelerateSummon)value, source);
case 1 : return Read((dkprotocol.AchievementRewardClaimed)value, source);
case 2 : return Read((dkprotocol.AchievementUnlockProcessed)value, source);
case 3 : return Read((dkprotocol.AchievementUpdate)value, source);
case 4 : return Read((dkprotocol.ActiveImmortalResponse)value, source);
// The keys run in case-insensitive alphabetical order of full type names, and each nested type
// follows directly after its enclosing type. So ActiveImmortalResponse is 4, its nested
// CapturedImmortal is 5 and OwnedImmortal is 6, and AddBolsteringImp comes next at 7.
case 5 : return Read((dkprotocol.ActiveImmortalResponse.CapturedImmortal)value, source);
case 6 : return Read((dkprotocol.ActiveImmortalResponse.OwnedImmortal)value, source);
case 7 : return Read((dkprotocol.AddBolsteringImp)value, source);
case 8 : return Read((dkprotocol.AddToLeaderboardRequest)value, source);
case 9 : return Read((dkprotocol.AddToLeaderboardRequest.LeaderboardEntry)value, source);
case 10 : return Read((dkprotocol.BanishGuildMemberRequest)value, source);
case 11 : return Read((dkprotocol.BanishGuildMemberResponse)value, source);
// Key 12 is BanishGuildMemberResponse.ResponseStatus, an enum, so it goes through _12 instead of
// an inline cast. Unboxing a null object straight to an enum type throws NullReferenceException.
// The helper avoids that by substituting the enum's default when value is null.
case 12 : return _12(value, source);
case 13 : return Read((dkprotocol.BotOverride)value, source);
case 14 : return _14(value, source);
case 15 : return Read((dkprotocol.CancelBuilding)value, source);
case 16 : return Read((dkprotocol.CancelGuildInviteRequest)value, source);
case 17 : return Read((dkprotocol.CancelGuildInviteResponse)value, source);
case 18 : return _18(value, source);
case 19 : return Read((dkprotocol.CancelResearchSpell)value, source);
case 20 : return Read((dkprotocol.CancelTrainCreature)value, source);
case 21 : return Read((dkprotocol.ChallengeCompleted)value, source);
case 22 : return Read((dkprotocol.ChallengePlayerDataRequest)value, source);
case 23 : return Read((dkprotocol.ChallengePlayerDataResponse)value, source);
case 24 : return _24(value, source);
case 25 : return Read((dkprotocol.ClientDropped)value, source);
case 26 : return _26(value, source);
case 27 : return Read((dkprotocol.ClientEvent)value, source);
case 28 : return _28(value, source);
case 29 : return Read((dkprotocol.ClientLogin)value, source);
case 30 : return _30(value, source);
case 31 : return Read((dkprotocol.ClientLoginResult)value, source);
case 32 : return _32(value, source);
case 33 : return Read((dkprotocol.ClientRequestGameData)value, source);
case 34 : return _34(value, source);
// The nested QAHack request type keeps the same pattern. ClientRequestGameData is 33, its
// DungeonOverrideType enum is 34 via a helper, QAHackFastForward is 35, and its RequestType enum
// is 36 via a helper. Enum and class members of one parent are interleaved purely by name.
case 35 : return Read((dkprotocol.ClientRequestGameData.QAHackFastForward)value, source);
case 36 : return _36(value, source);
case 37 : return Read((dkprotocol.ClientUEPConnect)value, source);
case 38 : return Read((dkprotocol.CombatBuildingIdent)value, source);
case 39 : return Read((dkprotocol.CombatCaptureImmortal)value, source);
case 40 : return Read((dkprotocol.CombatCoord)value, source);
case 41 : return Read((dkprotocol.CombatEnd)value, source);
case 42 : return _42(value, source);
case 43 : return Read((dkprotocol.CombatImmortalKnockDown)value, source);
case 44 : return Read((dkprotocol.CombatPurchaseBoost)value, source);
case 45 : return Read((dkprotocol.CombatResult)value, source);
case 46 : return Read((dkprotocol.CombatSimQAHack)value, source);
// CombatSimQAHack (46) is followed by its nested classes ForcePvpRaid (47) and ForceScheduledRaid
// (48), each with its own key and its own Read overload, before the numbering returns to top-level
// CombatStart at 49.
case 47 : return Read((dkprotocol.CombatSimQAHack.ForcePvpRaid)value, source);
case 48 : return Read((dkprotocol.CombatSimQAHack.ForceScheduledRaid)value, source);
case 49 : return Read((dkprotocol.CombatStart)value, source);
case 50 : return _50(value, source);
case 51 : return Read((dkprotocol.CompletedTutorialRaid)value, source);
case 52 : return Read((dkprotocol.ConsumeTrap)value, source);
case 53 : return Read((dkprotocol.Coordinates)value, source);
case 54 : return Read((dkprotocol.CreateGuildRequest)value, source);
case 55 : return Read((dkprotocol.CreateGuildResponse)value, source);
case 56 : return _56(value, source);
case 57 : return Read((dkprotocol.CubeAccelerated)value, source);
case 58 : return Read((dkprotocol.CubeDigCanceled)value, source);
case 59 : return Read((dkprotocol.CubeDigFinish)value, source);
case 60 : return Read((dkprotocol.CubeDigStart)value, source);
case 61 : return Read((dkprotocol.CubeFilled)value, source);
case 62 : return Read((dkprotocol.CurrentDungeonClock)value, source);
case 63 : return Read((dkprotocol.Debug_RemoveBuilding)value, source);
case 64 : return Read((dkprotocol.Debug_RemoveSpell)value, source);
case 65 : return Read((dkprotocol.DisableChat)value, source);
case 66 : return Read((dkprotocol.DisplayedSpenderConversionOffer)value, source);
case 67 : return Read((dkprotocol.FinishBuilding)value, source);
case 68 : return Read((dkprotocol.FinishQuestRequest)value, source);
case 69 : return _69(value, source);
case 70 : return Read((dkprotocol.FinishResearchSpell)value, source);
case 71 : return Read((dkprotocol.FinishTrainCreature)value, source);
case 72 : return Read((dkprotocol.FulfillmentStatusNotification)value, source);
case 73 : return _73(value, source);
case 74 : return Read((dkprotocol.FullDataSet)value, source);
case 75 : return Read((dkprotocol.FullDataSetResponse)value, source);
case 76 : return Read((dkprotocol.GuildAchievement)value, source);
case 77 : return Read((dkprotocol.GuildAchievementsRequest)value, source);
case 78 : return Read((dkprotocol.GuildAchievementsResponse)value, source);
case 79 : return _79(value, source);
case 80 : return Read((dkprotocol.GuildArmyTotalRequest)value, source);
case 81 : return Read((dkprotocol.GuildArmyTotalResponse)value, source);
case 82 : return _82(value, source);
case 83 : return Read((dkprotocol.GuildArmyTransactionRequest)value, source);
case 84 : return _84(value, source);
case 85 : return Read((dkprotocol.GuildArmyTransactionResponse)value, source);
case 86 : return _86(value, source);
case 87 : return Read((dkprotocol.GuildChatAddRequest)value, source);
case 88 : return Read((dkprotocol.GuildChatEvent)value, source);
case 89 : return Read((dkprotocol.GuildChatQuery)value, source);
case 90 : return Read((dkprotocol.GuildChatResponse)value, source);
case 91 : return _91(value, source);
case 92 : return _92(value, source);
case 93 : return Read((dkprotocol.GuildCreatureCount)value, source);
case 94 : return Read((dkprotocol.GuildDefenderKilled)value, source);
case 95 : return Read((dkprotocol.GuildDonateGoldRequest)value, source);
case 96 : return Read((dkprotocol.GuildDonateGoldResponse)value, source);
case 97 : return _97(value, source);
case 98 : return Read((dkprotocol.GuildInviteAcceptDeclineMsg)value, source);
case 99 : return _99(value, source);
case 100 : return Read((dkprotocol.GuildInviteAcceptDeclineResponse)value, source);
case 101 : return _101(value, source);
case 102 : return Read((dkprotocol.GuildInviteRequest)value, source);
case 103 : return _103(value, source);
case 104 : return Read((dkprotocol.GuildInviteResponse)value, source);
case 105 : return _105(value, source);
case 106 : return Read((dkprotocol.GuildPlayerQuitRequest)value, source);
case 107 : return Read((dkprotocol.GuildPlayerQuitResponse)value, source);
case 108 : return _108(value, source);
case 109 : return Read((dkprotocol.GuildPlayerRecord)value, source);
case 110 : return _110(value, source);
case 111 : return Read((dkprotocol.GuildQAHack)value, source);
case 112 : return Read((dkprotocol.GuildQAHack.GrantAchievement)value, source);
case 113 : return Read((dkprotocol.GuildRecord)value, source);
case 114 : return _114(value, source);
case 115 : return Read((dkprotocol.GuildSearchData)value, source);
case 116 : return Read((dkprotocol.GuildSearchRequest)value, source);
case 117 : return _117(value, source);
case 118 : return Read((dkprotocol.GuildSearchResponse)value, source);
case 119 : return _119(value, source);
case 120 : return Read((dkprotocol.GuildServerStatusRequest)value, source);
case 121 : return Read((dkprotocol.GuildStatusQuery)value, source);
case 122 : return Read((dkprotocol.GuildStatusResponse)value, source);
case 123 : return _123(value, source);
case 124 : return Read((dkprotocol.GuildUpdateRequest)value, source);
case 125 : return Read((dkprotocol.GuildUpdateResponse)value, source);
case 126 : return _126(value, source);
case 127 : return Read((dkprotocol.HarvestBuilding)value, source);
case 128 : return Read((dkprotocol.ImpSlap)value, source);
case 129 : return Read((dkprotocol.InformClientOfSocialIncentiveGrant)value, source);
case 130 : return Read((dkprotocol.InitialConnectError)value, source);
case 131 : return _131(value, source);
case 132 : return Read((dkprotocol.JoinGuildRequest)value, source);
case 133 : return Read((dkprotocol.JoinGuildResponse)value, source);
case 134 : return _134(value, source);
case 135 : return Read((dkprotocol.JsonData)value, source);
case 136 : return Read((dkprotocol.LeaderboardRequest)value, source);
case 137 : return Read((dkprotocol.LeaderboardResponse)value, source);
case 138 : return _138(value, source);
case 139 : return _139(value, source);
case 140 : return Read((dkprotocol.LinkFacebookAccount)value, source);
case 141 : return Read((dkprotocol.MatchmakingResult)value, source);
case 142 : return _142(value, source);
case 143 : return Read((dkprotocol.MoveBuilding)value, source);
case 144 : return Read((dkprotocol.NameDungeonRequest)value, source);
case 145 : return Read((dkprotocol.NameDungeonResponse)value, source);
case 146 : return Read((dkprotocol.NewQuestInformation)value, source);
case 147 : return Read((dkprotocol.NotificationMessages)value, source);
case 148 : return Read((dkprotocol.NotificationsRead)value, source);
case 149 : return Read((dkprotocol.NotifyQuestComplete)value, source);
case 150 : return Read((dkprotocol.OverrideDataSetResponse)value, source);
case 151 : return Read((dkprotocol.PerksUpdate)value, source);
case 152 : return Read((dkprotocol.PerksUpdate.PerkUpdate)value, source);
case 153 : return Read((dkprotocol.PingPong)value, source);
case 154 : return Read((dkprotocol.PlaceBuilding)value, source);
case 155 : return Read((dkprotocol.ProcessJoinRequest)value, source);
case 156 : return Read((dkprotocol.ProcessJoinResponse)value, source);
case 157 : return _157(value, source);
case 158 : return Read((dkprotocol.PromoteDemoteRequest)value, source);
case 159 : return _159(value, source);
case 160 : return Read((dkprotocol.PromoteDemoteResponse)value, source);
case 161 : return _161(value, source);
case 162 : return Read((dkprotocol.PurchaseBoost)value, source);
case 163 : return Read((dkprotocol.PurchaseBoostResponse)value, source);
case 164 : return Read((dkprotocol.PurchaseBoostResponse.BoostTypeUpdate)value, source);
case 165 : return Read((dkprotocol.PurchaseCreature)value, source);
case 166 : return Read((dkprotocol.PurchaseGold)value, source);
case 167 : return Read((dkprotocol.PurchaseMana)value, source);
case 168 : return Read((dkprotocol.PurchaseStone)value, source);
// PVEAttackRaidSummary (169) sorts after PurchaseStone (168). This is only true under
// case-insensitive comparison: ordinal comparison would put the uppercase V before the lowercase u
// and move every PVE type ahead of the Purchase types.
case 169 : return Read((dkprotocol.PVEAttackRaidSummary)value, source);
case 170 : return Read((dkprotocol.PVEDefenseRaidSummary)value, source);
// PveMatchType, spelled with lowercase letters, is routed through _171 and sits between
// PVEDefenseRaidSummary (170) and PVERequestDefenseRaid (172). The letters "pvem" sort between
// "pved" and "pver" once case is ignored.
case 171 : return _171(value, source);
case 172 : return Read((dkprotocol.PVERequestDefenseRaid)value, source);
case 173 : return Read((dkprotocol.QAHack)value, source);
case 174 : return Read((dkprotocol.QAHack.GrantAttackPoints)value, source);
case 175 : return Read((dkprotocol.QAHack.GrantDefendPoints)value, source);
case 176 : return Read((dkprotocol.QAHack.GrantDreadstones)value, source);
case 177 : return Read((dkprotocol.QAHack.GrantGemHack)value, source);
case 178 : return Read((dkprotocol.QAHack.GrantTournamentPoints)value, source);
case 179 : return Read((dkprotocol.QAHack.QuestInformation)value, source);
case 180 : return _180(value, source);
case 181 : return Read((dkprotocol.QAHack.SetEloRating)value, source);
case 182 : return Read((dkprotocol.RearmAllTraps)value, source);
case 183 : return Read((dkprotocol.RearmTrap)value, source);
case 184 : return Read((dkprotocol.RefundCreatureFromPortal)value, source);
case 185 : return Read((dkprotocol.RefundCreatureFromQueue)value, source);
case 186 : return Read((dkprotocol.RemoveBolsteringImp)value, source);
case 187 : return Read((dkprotocol.RemoveFromLeaderboardRequest)value, source);
case 188 : return Read((dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry)value, source);
case 189 : return Read((dkprotocol.ReplayResponse)value, source);
case 190 : return Read((dkprotocol.RequestPveMatch)value, source);
case 191 : return Read((dkprotocol.RequestPvpMatch)value, source);
case 192 : return Read((dkprotocol.RequestReplay)value, source);
case 193 : return Read((dkprotocol.ResearchSpell)value, source);
case 194 : return Read((dkprotocol.ResetArmyDonationCooldownRequest)value, source);
case 195 : return Read((dkprotocol.ResetArmyDonationCooldownResponse)value, source);
case 196 : return _196(value, source);
case 197 : return Read((dkprotocol.ResetArmyWithdrawalCooldownRequest)value, source);
case 198 : return Read((dkprotocol.ResetArmyWithdrawalCooldownResponse)value, source);
case 199 : return _199(value, source);
case 200 : return _200(value, source);
case 201 : return Read((dkprotocol.ResourcesChanged)value, source);
case 202 : return Read((dkprotocol.ReviveImmortal)value, source);
case 203 : return Read((dkprotocol.SaveTutorialSequence)value, source);
case 204 : return _204(value, source);
case 205 : return Read((dkprotocol.ServerStatus)value, source);
case 206 : return _206(value, source);
case 207 : return _207(value, source);
case 208 : return Read((dkprotocol.ServerStatusRequest)value, source);
case 209 : return Read((dkprotocol.ServerStatusResponse)value, source);
case 210 : return Read((dkprotocol.SetActiveImmortal)value, source);
case 211 : return Read((dkprotocol.ShownHint)value, source);
case 212 : return Read((dkprotocol.ShowSpenderConversionOffer)value, source);
case 213 : return Read((dkprotocol.SpawnMinion)value, source);
case 214 : return Read((dkprotocol.SpawnPortal)value, source);
case 215 : return Read((dkprotocol.SpellCast)value, source);
case 216 : return Read((dkprotocol.SpinGamblingWheelRequest)value, source);
case 217 : return Read((dkprotocol.SpinGamblingWheelResult)value, source);
case 218 : return Read((dkprotocol.SpinGamblingWheelResult.GamblingWheelResult)value, source);
case 219 : return Read((dkprotocol.SubmitCSTicket)value, source);
// Keys 220 through 226 all go through the numbered helpers _220 to _226 rather than inline casts,
// the form this switch uses for its enum keys. By name order they all fall between SubmitCSTicket
// (219) and SubmitCSTicketResult (227).
case 220 : return _220(value, source);
case 221 : return _221(value, source);
case 222 : return _222(value, source);
case 223 : return _223(value, source);
case 224 : return _224(value, source);
case 225 : return _225(value, source);
case 226 : return _226(value, source);
case 227 : return Read((dkprotocol.SubmitCSTicketResult)value, source);
case 228 : return Read((dkprotocol.SubmitEmailAddressRequest)value, source);
case 229 : return _229(value, source);
case 230 : return _230(value, source);
case 231 : return Read((dkprotocol.SubmitEmailAddressResponse)value, source);
case 232 : return _232(value, source);
case 233 : return Read((dkprotocol.SwapBuildings)value, source);
case 234 : return Read((dkprotocol.TestYourDungeon)value, source);
case 235 : return Read((dkprotocol.TournamentEntry)value, source);
case 236 : return Read((dkprotocol.TournamentPayout)value, source);
case 237 : return Read((dkprotocol.TournamentResults)value, source);
case 238 : return _238(value, source);
case 239 : return Read((dkprotocol.TournamentStatusRequest)value, source);
case 240 : return Read((dkprotocol.TournamentStatusResponse)value, source);
case 241 : return _241(value, source);
case 242 : return Read((dkprotocol.TrainCreature)value, source);
case 243 : return _243(value, source);
case 244 : return Read((dkprotocol.UnlinkFacebookAccount)value, source);
case 245 : return Read((dkprotocol.UpdateDigQueue)value, source);
case 246 : return Read((dkprotocol.UpdateGamblingWheelSpins)value, source);
case 247 : return Read((dkprotocol.UpgradeAccount)value, source);
case 248 : return Read((dkprotocol.UpgradeAccountResult)value, source);
case 249 : return _249(value, source);
case 250 : return Read((dkprotocol.UpgradeBuilding)value, source);
case 251 : return Read((dkprotocol.ValidatePurchaseReceipt)value, source);
case 252 : return _252(value, source);
case 253 : return Read((dkprotocol.ValidatePurchaseReceiptResult)value, source);
case 254 : return _254(value, source);
case 255 : return Read((dkprotocol.ViewDungeonRequest)value, source);
case 256 : return Read((dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo)value, source);
case 257 : return _257(value, source);
// 258 is the highest key handled. A caller passing 259 or more falls through to the default branch
// and gets null back instead of an instance.
case 258 : return Read((dkprotocol.ViewDungeonResponse)value, source);
}}

/// <summary>
/// Gives key 12 a path that tolerates a null value. A boxed ResponseStatus is unboxed and passed to
/// Read as the starting value. A null value is replaced by default(ResponseStatus), the enum's zero
/// value. For example, Deserialize(12, null, reader) skips the unbox and calls Read(default(...),
/// reader), while Deserialize(12, boxedStatus, reader) unboxes first. A value that cannot be
/// unboxed to ResponseStatus throws InvalidCastException before source is read.
/// </summary>
internal static object _12(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.BanishGuildMemberResponse.ResponseStatus)value, source); return Read(default(dkprotocol.BanishGuildMemberResponse.ResponseStatus), source); }
/// <summary>
/// BotOverride.OverrideType, key 14, sits directly after its enclosing BotOverride (13). The null
/// check, default fallback and unbox rules are those described for _12.
/// </summary>
internal static object _14(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.BotOverride.OverrideType)value, source); return Read(default(dkprotocol.BotOverride.OverrideType), source); }
internal static object _18(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.CancelGuildInviteResponse.ResponseStatus)value, source); return Read(default(dkprotocol.CancelGuildInviteResponse.ResponseStatus), source); }
/// <summary>
/// ChatNotificationType is a top-level enum in dkprotocol rather than one nested in a message. It
/// still uses the same null-check-then-default shape, so a null value reaches Read as the enum's
/// zero value.
/// </summary>
internal static object _24(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ChatNotificationType)value, source); return Read(default(dkprotocol.ChatNotificationType), source); }
internal static object _26(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientDropped.DropReason)value, source); return Read(default(dkprotocol.ClientDropped.DropReason), source); }
internal static object _28(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientEvent.ActionType)value, source); return Read(default(dkprotocol.ClientEvent.ActionType), source); }
/// <summary>
/// ClientLogin.LoginMethod (30) and ClientLoginResult.LoginResult (32) are two different enums.
/// Each is unboxed only to its own type, so a boxed LoginMethod is valid here and nowhere else in
/// this switch unless the underlying types allow the CLR's enum unboxing to succeed.
/// </summary>
internal static object _30(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientLogin.LoginMethod)value, source); return Read(default(dkprotocol.ClientLogin.LoginMethod), source); }
internal static object _32(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientLoginResult.LoginResult)value, source); return Read(default(dkprotocol.ClientLoginResult.LoginResult), source); }
internal static object _34(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientRequestGameData.DungeonOverrideType)value, source); return Read(default(dkprotocol.ClientRequestGameData.DungeonOverrideType), source); }
internal static object _36(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ClientRequestGameData.RequestType)value, source); return Read(default(dkprotocol.ClientRequestGameData.RequestType), source); }
/// <summary>
/// CombatEndType, key 42, is top-level and lands between CombatEnd (41) and CombatImmortalKnockDown
/// (43) because "CombatEndT" sorts after "CombatEnd" and before "CombatI".
/// </summary>
internal static object _42(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.CombatEndType)value, source); return Read(default(dkprotocol.CombatEndType), source); }
internal static object _50(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.CombatType)value, source); return Read(default(dkprotocol.CombatType), source); }
internal static object _56(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.CreateGuildResponse.ResponseStatus)value, source); return Read(default(dkprotocol.CreateGuildResponse.ResponseStatus), source); }
internal static object _69(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.FinishQuestRequest.FinishReason)value, source); return Read(default(dkprotocol.FinishQuestRequest.FinishReason), source); }
/// <summary>
/// Read is handed default(FulfillmentTransactionStatus) only as a starting value when value is
/// null. What the method returns is whatever that Read overload produces from source, boxed to
/// object by the return.
/// </summary>
internal static object _73(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus)value, source); return Read(default(dkprotocol.FulfillmentStatusNotification.FulfillmentTransactionStatus), source); }
internal static object _79(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildAchievementsResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildAchievementsResponse.ResponseStatus), source); }
internal static object _82(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildArmyTotalResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildArmyTotalResponse.ResponseStatus), source); }
/// <summary>
/// This helper serves an enum nested in a request type, not a response. GuildArmyTransactionType
/// belongs to GuildArmyTransactionRequest (83) and takes key 84, ahead of
/// GuildArmyTransactionResponse (85).
/// </summary>
internal static object _84(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType)value, source); return Read(default(dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType), source); }
internal static object _86(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildArmyTransactionResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildArmyTransactionResponse.ResponseStatus), source); }
internal static object _91(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildChatResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildChatResponse.ResponseStatus), source); }
/// <summary>
/// GuildChatType, key 92, is a top-level enum placed after GuildChatResponse.ResponseStatus (91)
/// and before GuildCreatureCount (93), since "GuildChatT" follows "GuildChatR" and precedes
/// "GuildCr".
/// </summary>
internal static object _92(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildChatType)value, source); return Read(default(dkprotocol.GuildChatType), source); }
internal static object _97(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildDonateGoldResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildDonateGoldResponse.ResponseStatus), source); }
internal static object _99(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)value, source); return Read(default(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline), source); }
internal static object _101(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus), source); }
/// <summary>
/// GuildInviteRequest.ThirdParty is the only enum between GuildInviteRequest (102) and
/// GuildInviteResponse (104). A null value gives Read the ThirdParty zero value.
/// </summary>
internal static object _103(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildInviteRequest.ThirdParty)value, source); return Read(default(dkprotocol.GuildInviteRequest.ThirdParty), source); }
internal static object _105(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildInviteResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildInviteResponse.ResponseStatus), source); }
internal static object _108(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildPlayerQuitResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildPlayerQuitResponse.ResponseStatus), source); }
/// <summary>
/// GuildPlayerRank is nested in GuildPlayerRecord (109) and takes key 110. As with every helper
/// here, a null value gives Read the zero value rather than failing on the unbox.
/// </summary>
internal static object _110(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildPlayerRecord.GuildPlayerRank)value, source); return Read(default(dkprotocol.GuildPlayerRecord.GuildPlayerRank), source); }
internal static object _114(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildRecord.GuildRecruitingStatus)value, source); return Read(default(dkprotocol.GuildRecord.GuildRecruitingStatus), source); }
internal static object _117(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildSearchRequest.SearchType)value, source); return Read(default(dkprotocol.GuildSearchRequest.SearchType), source); }
internal static object _119(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildSearchResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildSearchResponse.ResponseStatus), source); }
internal static object _123(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildStatusResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildStatusResponse.ResponseStatus), source); }
internal static object _126(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.GuildUpdateResponse.ResponseStatus)value, source); return Read(default(dkprotocol.GuildUpdateResponse.ResponseStatus), source); }
/// <summary>
/// InitialConnectError.RejectionReason, key 131, follows InitialConnectError (130). The helper body
/// is identical to the others except for the enum type named in both branches.
/// </summary>
internal static object _131(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.InitialConnectError.RejectionReason)value, source); return Read(default(dkprotocol.InitialConnectError.RejectionReason), source); }
internal static object _134(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.JoinGuildResponse.ResponseStatus)value, source); return Read(default(dkprotocol.JoinGuildResponse.ResponseStatus), source); }
internal static object _138(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.LeaderboardResponse.ResponseStatus)value, source); return Read(default(dkprotocol.LeaderboardResponse.ResponseStatus), source); }
/// <summary>
/// LeaderboardType is a top-level enum, key 139. It is sorted after LeaderboardResponse's nested
/// ResponseStatus (138) because "LeaderboardResponse." precedes "LeaderboardT".
/// </summary>
internal static object _139(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.LeaderboardType)value, source); return Read(default(dkprotocol.LeaderboardType), source); }
internal static object _142(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.MatchmakingResult.ResultStatus)value, source); return Read(default(dkprotocol.MatchmakingResult.ResultStatus), source); }
internal static object _157(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ProcessJoinResponse.ResponseStatus)value, source); return Read(default(dkprotocol.ProcessJoinResponse.ResponseStatus), source); }
internal static object _159(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.PromoteDemoteRequest.PromoteDemote)value, source); return Read(default(dkprotocol.PromoteDemoteRequest.PromoteDemote), source); }
internal static object _161(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.PromoteDemoteResponse.ResponseStatus)value, source); return Read(default(dkprotocol.PromoteDemoteResponse.ResponseStatus), source); }
/// <summary>
/// This is the helper for key 171. The cast target and the default must both name PveMatchType;
/// changing one without the other would make the two branches call different Read overloads.
/// </summary>
internal static object _171(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.PveMatchType)value, source); return Read(default(dkprotocol.PveMatchType), source); }
/// <summary>
/// QuestOption is nested two levels deep, inside QAHack.QuestInformation. It still gets a single
/// flat key, 180, placed right after QuestInformation (179) and before SetEloRating (181).
/// </summary>
internal static object _180(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.QAHack.QuestInformation.QuestOption)value, source); return Read(default(dkprotocol.QAHack.QuestInformation.QuestOption), source); }
internal static object _196(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus)value, source); return Read(default(dkprotocol.ResetArmyDonationCooldownResponse.ResponseStatus), source); }
internal static object _199(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus)value, source); return Read(default(dkprotocol.ResetArmyWithdrawalCooldownResponse.ResponseStatus), source); }
/// <summary>
/// ResourceChangeType, key 200, comes before ResourcesChanged (201) because "resourcec" sorts ahead
/// of "resourcesc" when case is ignored.
/// </summary>
internal static object _200(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ResourceChangeType)value, source); return Read(default(dkprotocol.ResourceChangeType), source); }
internal static object _204(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ScoreType)value, source); return Read(default(dkprotocol.ScoreType), source); }
/// <summary>
/// ServerStatus.ServerProcessStatus takes key 206 and ServerProcessType takes 207. Both sort after
/// ServerStatus (205) and before ServerStatusRequest (208), since the period in the nested names
/// orders before the letter R.
/// </summary>
internal static object _206(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ServerStatus.ServerProcessStatus)value, source); return Read(default(dkprotocol.ServerStatus.ServerProcessStatus), source); }
/// <summary>
/// Last helper in this file, for key 207. Like the rest, it checks for null before unboxing, so
/// both a boxed ServerProcessType and a null value produce a Read call, while any other object
/// throws on the unbox.
/// </summary>
internal static object _207(object value, ProtoBuf.ProtoReader source) { if(value!=null) return Read((dkprotocol.ServerStatus.ServerProcessType)value, source); return Read(default(dkprotocol.ServerStatus.ServerProcessType), source); }
}
