/*
 * Converts four guild messages (a quit response, a player record, a QA achievement grant and a
 * guild record) to and from the protobuf wire format with protobuf-net's ProtoWriter and
 * ProtoReader. Each message has a Write that emits its fields in field-number order and then
 * re-emits any retained unknown fields. Each also has a Read that loops over field headers,
 * creates the target object lazily and merges values into it. Enums travel as varints through
 * explicit switch tables in both directions. The GuildQAHack pair hands its nested message to the
 * GrantAchievement pair inside a length-delimited sub-item.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using dkprotocol;

public sealed partial class dkserializer : TypeModel {
    /// <summary>
    /// Emits the status as field 1, then any extension data. The status is written every time,
    /// including SUCCESS, whose wire value is 0.
    /// </summary>
    private static void Write(GuildPlayerQuitResponse value, ProtoWriter dest) {
        // Only the exact class is accepted. A derived instance is rejected before any byte is
        // written, because this method writes only the fields declared on this type.
        if (value.GetType() != typeof(GuildPlayerQuitResponse))
            TypeModel.ThrowUnexpectedSubtype(typeof(GuildPlayerQuitResponse), value.GetType());
        GuildPlayerQuitResponse.ResponseStatus status = value.status;
        // The header goes out before the switch, so each case below only has to supply the varint
        // payload.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // Each member maps to a fixed wire number, for example NO_RANK_TO_QUIT_GUILD becomes 4.
        // This table must stay in step with the reverse table in Read, or a round trip changes the
        // status.
        switch (status) {
            case GuildPlayerQuitResponse.ResponseStatus.SUCCESS:
                ProtoWriter.WriteInt32(0, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.DB_ADD_REQUEST_FAILED:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.QUERY_NOT_PROCESSED:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_FOUND:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.NO_RANK_TO_QUIT_GUILD:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_UPDATED:
                ProtoWriter.WriteInt32(5, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_UPDATED:
                ProtoWriter.WriteInt32(6, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_DELETED:
                ProtoWriter.WriteInt32(7, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_FOUND:
                ProtoWriter.WriteInt32(8, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_DELETED:
                ProtoWriter.WriteInt32(9, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                ProtoWriter.WriteInt32(10, dest);
                break;
            default:
                // A status without a case here is reported through protobuf-net's enum exception
                // instead of being written as its underlying number.
                ProtoWriter.ThrowEnumException(dest, (object)status);
                break;
        }
        // Writes back the unknown fields that Read stored on the object, so fields outside this
        // table survive a read-then-write round trip.
        ProtoWriter.AppendExtensionData((IExtensible)value, dest);
    }
    /// <summary>
    /// Loops until ReadFieldHeader returns 0 at the end of the message. When the caller passes an
    /// existing instance, the fields are merged into it; otherwise one is created on demand.
    /// </summary>
    private static GuildPlayerQuitResponse Read(GuildPlayerQuitResponse value, ProtoReader source) {
        // Holds the decoded status between the enum switch and the assignment. The member is set
        // only when field 1 is actually present, so an absent field leaves it as the object
        // already had it.
        GuildPlayerQuitResponse.ResponseStatus status = new GuildPlayerQuitResponse.ResponseStatus();
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    // The object is created only when the first field arrives, so a
                    // caller-supplied instance is reused. NoteObject registers the new instance
                    // with the reader before any field is stored on it.
                    if (value == null) {
                        GuildPlayerQuitResponse response = new GuildPlayerQuitResponse();
                        ProtoReader.NoteObject((object)response, source);
                        value = response;
                    }
                    GuildPlayerQuitResponse target = value;
                    // Reads the varint and maps it back through the table. For example, raw 8
                    // becomes GUILD_RECORD_NOT_FOUND and raw 0 becomes SUCCESS.
                    int raw = source.ReadInt32();
                    switch (raw) {
                        case 0:
                            status = GuildPlayerQuitResponse.ResponseStatus.SUCCESS;
                            break;
                        case 1:
                            status = GuildPlayerQuitResponse.ResponseStatus.DB_ADD_REQUEST_FAILED;
                            break;
                        case 2:
                            status = GuildPlayerQuitResponse.ResponseStatus.QUERY_NOT_PROCESSED;
                            break;
                        case 3:
                            status = GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_FOUND;
                            break;
                        case 4:
                            status = GuildPlayerQuitResponse.ResponseStatus.NO_RANK_TO_QUIT_GUILD;
                            break;
                        case 5:
                            status = GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_UPDATED;
                            break;
                        case 6:
                            status = GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_UPDATED;
                            break;
                        case 7:
                            status = GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_DELETED;
                            break;
                        case 8:
                            status = GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_FOUND;
                            break;
                        case 9:
                            status = GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_DELETED;
                            break;
                        case 10:
                            status = GuildPlayerQuitResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
                            break;
                        default:
                            // A number outside 0 to 10 is passed to ThrowEnumException rather than
                            // cast into the enum.
                            source.ThrowEnumException(typeof(GuildPlayerQuitResponse.ResponseStatus), raw);
                            break;
                    }
                    // If field 1 appears more than once, each occurrence overwrites the previous
                    // one, so the last one wins.
                    target.status = status;
                    continue;
                default:
                    if (value == null) {
                        GuildPlayerQuitResponse response = new GuildPlayerQuitResponse();
                        ProtoReader.NoteObject((object)response, source);
                        value = response;
                    }
                    // Any other field number is kept as extension data on the object, which Write
                    // later re-emits.
                    source.AppendExtensionData((IExtensible)value);
                    continue;
            }
        }
        // A message with no fields still yields a fresh instance, so the method never returns
        // null.
        if (value == null) {
            GuildPlayerQuitResponse response = new GuildPlayerQuitResponse();
            ProtoReader.NoteObject((object)response, source);
            value = response;
        }
        return value;
    }

    /// <summary>
    /// Writes a status on its own as field 1, using the same number table as the message Write
    /// above.
    /// </summary>
    private static void Write(GuildPlayerQuitResponse.ResponseStatus value, ProtoWriter dest) {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch (value) {
            case GuildPlayerQuitResponse.ResponseStatus.SUCCESS:
                ProtoWriter.WriteInt32(0, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.DB_ADD_REQUEST_FAILED:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.QUERY_NOT_PROCESSED:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_FOUND:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.NO_RANK_TO_QUIT_GUILD:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_UPDATED:
                ProtoWriter.WriteInt32(5, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_UPDATED:
                ProtoWriter.WriteInt32(6, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_DELETED:
                ProtoWriter.WriteInt32(7, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_FOUND:
                ProtoWriter.WriteInt32(8, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_DELETED:
                ProtoWriter.WriteInt32(9, dest);
                break;
            case GuildPlayerQuitResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                ProtoWriter.WriteInt32(10, dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, (object)value);
                break;
        }
    }

    /// <summary>
    /// Reads no field header, only the varint payload, so the reader must already be positioned on
    /// it. The result depends only on the number read, not on the value passed in.
    /// </summary>
    private static GuildPlayerQuitResponse.ResponseStatus Read(GuildPlayerQuitResponse.ResponseStatus value, ProtoReader source) {
        int raw = source.ReadInt32();
        switch (raw) {
            case 0:
                return GuildPlayerQuitResponse.ResponseStatus.SUCCESS;
            case 1:
                return GuildPlayerQuitResponse.ResponseStatus.DB_ADD_REQUEST_FAILED;
            case 2:
                return GuildPlayerQuitResponse.ResponseStatus.QUERY_NOT_PROCESSED;
            case 3:
                return GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_FOUND;
            case 4:
                return GuildPlayerQuitResponse.ResponseStatus.NO_RANK_TO_QUIT_GUILD;
            case 5:
                return GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_UPDATED;
            case 6:
                return GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_UPDATED;
            case 7:
                return GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_DELETED;
            case 8:
                return GuildPlayerQuitResponse.ResponseStatus.GUILD_RECORD_NOT_FOUND;
            case 9:
                return GuildPlayerQuitResponse.ResponseStatus.PLAYER_RECORD_NOT_DELETED;
            case 10:
                return GuildPlayerQuitResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
            default:
                source.ThrowEnumException(typeof(GuildPlayerQuitResponse.ResponseStatus), raw);
                // Reached only if ThrowEnumException returns. It gives every path a return value.
                return new GuildPlayerQuitResponse.ResponseStatus();
        }
    }

    /// <summary>
    /// Writes nine fields in number order. The name is written only when it is non-null, while the
    /// id, rank and every counter are always written, followed by extension data.
    /// </summary>
    private static void Write(GuildPlayerRecord value, ProtoWriter dest) {
        if (value.GetType() != typeof(GuildPlayerRecord))
            TypeModel.ThrowUnexpectedSubtype(typeof(GuildPlayerRecord), value.GetType());
        string playerName = value.playerName;
        // A null name is left off the wire, so a reader merging into an existing record keeps that
        // record's previous name.
        if (playerName != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(playerName, dest);
        }
        // The account id is a 64-bit varint. The counters below use 32-bit unsigned varints and
        // are written even when they are zero.
        ulong accountId = value.playerAccountId;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteUInt64(accountId, dest);
        GuildPlayerRecord.GuildPlayerRank rank = value.playerGuildRank;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        // Rank numbers start at 1, for example LIEUTENANT is written as 4 and LEADER as 5. No
        // member has a case for wire value 0.
        switch (rank) {
            case GuildPlayerRecord.GuildPlayerRank.REQUESTOR:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.INVITEE:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.MEMBER:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.LIEUTENANT:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.LEADER:
                ProtoWriter.WriteInt32(5, dest);
                break;
            default:
                // A rank value without a case is rejected here instead of being written out.
                ProtoWriter.ThrowEnumException(dest, (object)rank);
                break;
        }
        uint elo = value.playerElo;
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(elo, dest);
        uint combatPoints = value.playerCombatPts;
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(combatPoints, dest);
        uint goldDonated = value.playerGoldDonated;
        ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(goldDonated, dest);
        uint minionsDonated = value.player_minions_donated;
        ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(minionsDonated, dest);
        uint tournamentPoints = value.tournament_points;
        ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(tournamentPoints, dest);
        // The timestamp is held in a uint, so it is limited to the 32-bit unsigned range like the
        // counters above.
        uint lastUpdate = value.last_update_timestamp_sec;
        ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(lastUpdate, dest);
        ProtoWriter.AppendExtensionData((IExtensible)value, dest);
    }
    /// <summary>
    /// Fields may arrive in any order. Each known number assigns one member directly, and a
    /// repeated number overwrites the earlier value.
    /// </summary>
    private static GuildPlayerRecord Read(GuildPlayerRecord value, ProtoReader source) {
        // Carries the decoded rank from the switch to the assignment. Its default is stored only
        // if field 3 is present and the switch assigns it.
        GuildPlayerRecord.GuildPlayerRank rank = new GuildPlayerRecord.GuildPlayerRank();
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    GuildPlayerRecord nameTarget = value;
                    string str = source.ReadString();
                    // A null string leaves the existing name unchanged instead of clearing it.
                    if (str != null) {
                        nameTarget.playerName = str;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.playerAccountId = source.ReadUInt64();
                    continue;
                case 3:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    GuildPlayerRecord rankTarget = value;
                    // Raw 1 to 5 map back to REQUESTOR through LEADER, for example 3 becomes
                    // MEMBER. Raw 0, negatives and values above 5 go to ThrowEnumException.
                    int raw = source.ReadInt32();
                    switch (raw) {
                        case 1:
                            rank = GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
                            break;
                        case 2:
                            rank = GuildPlayerRecord.GuildPlayerRank.INVITEE;
                            break;
                        case 3:
                            rank = GuildPlayerRecord.GuildPlayerRank.MEMBER;
                            break;
                        case 4:
                            rank = GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;
                            break;
                        case 5:
                            rank = GuildPlayerRecord.GuildPlayerRank.LEADER;
                            break;
                        default:
                            source.ThrowEnumException(typeof(GuildPlayerRecord.GuildPlayerRank), raw);
                            break;
                    }
                    rankTarget.playerGuildRank = rank;
                    continue;
                case 4:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.playerElo = source.ReadUInt32();
                    continue;
                case 5:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.playerCombatPts = source.ReadUInt32();
                    continue;
                case 6:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.playerGoldDonated = source.ReadUInt32();
                    continue;
                case 7:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.player_minions_donated = source.ReadUInt32();
                    continue;
                case 8:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.tournament_points = source.ReadUInt32();
                    continue;
                case 9:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.last_update_timestamp_sec = source.ReadUInt32();
                    continue;
                default:
                    if (value == null) {
                        GuildPlayerRecord record = new GuildPlayerRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    // Unrecognized field numbers are stored as extension data so Write can re-emit
                    // them after field 9.
                    source.AppendExtensionData((IExtensible)value);
                    continue;
            }
        }
        // An empty record message still produces a new instance rather than null.
        if (value == null) {
            GuildPlayerRecord record = new GuildPlayerRecord();
            ProtoReader.NoteObject((object)record, source);
            value = record;
        }
        return value;
    }

    /// <summary>
    /// Writes a rank on its own as field 1 with the same 1 to 5 table used inside the record Write.
    /// </summary>
    private static void Write(GuildPlayerRecord.GuildPlayerRank value, ProtoWriter dest) {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch (value) {
            case GuildPlayerRecord.GuildPlayerRank.REQUESTOR:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.INVITEE:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.MEMBER:
                ProtoWriter.WriteInt32(3, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.LIEUTENANT:
                ProtoWriter.WriteInt32(4, dest);
                break;
            case GuildPlayerRecord.GuildPlayerRank.LEADER:
                ProtoWriter.WriteInt32(5, dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, (object)value);
                break;
        }
    }

    /// <summary>
    /// Reads only the varint payload with the 1 to 5 table. The value parameter plays no part in
    /// the result.
    /// </summary>
    private static GuildPlayerRecord.GuildPlayerRank Read(GuildPlayerRecord.GuildPlayerRank value, ProtoReader source) {
        int raw = source.ReadInt32();
        switch (raw) {
            case 1:
                return GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
            case 2:
                return GuildPlayerRecord.GuildPlayerRank.INVITEE;
            case 3:
                return GuildPlayerRecord.GuildPlayerRank.MEMBER;
            case 4:
                return GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;
            case 5:
                return GuildPlayerRecord.GuildPlayerRank.LEADER;
            default:
                source.ThrowEnumException(typeof(GuildPlayerRecord.GuildPlayerRank), raw);
                // Reached only if ThrowEnumException returns. It gives every path a return value.
                return new GuildPlayerRecord.GuildPlayerRank();
        }
    }

    /// <summary>
    /// Writes the nested grant as field 1 only when grant_achievement is non-null. Otherwise only
    /// extension data reaches the stream.
    /// </summary>
    private static void Write(GuildQAHack value, ProtoWriter dest) {
        if (value.GetType() != typeof(GuildQAHack))
            TypeModel.ThrowUnexpectedSubtype(typeof(GuildQAHack), value.GetType());
        GuildQAHack.GrantAchievement grantAchievement = value.grant_achievement;
        if (grantAchievement != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem and EndSubItem bracket the nested Write so the writer can produce the
            // length-delimited framing. The two calls must stay paired around exactly that one
            // Write.
            SubItemToken sub = ProtoWriter.StartSubItem((object)grantAchievement, dest);
            dkserializer.Write(grantAchievement, dest);
            ProtoWriter.EndSubItem(sub, dest);
        }
        ProtoWriter.AppendExtensionData((IExtensible)value, dest);
    }
    /// <summary>
    /// Reads the outer message. The only known field is the nested grant, and every other field
    /// number becomes extension data.
    /// </summary>
    private static GuildQAHack Read(GuildQAHack value, ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (value == null) {
                        GuildQAHack hack = new GuildQAHack();
                        ProtoReader.NoteObject((object)hack, source);
                        value = hack;
                    }
                    GuildQAHack target = value;
                    // Passing the current grant to the nested Read means a repeated field 1 merges
                    // into the same nested object instead of replacing it.
                    GuildQAHack.GrantAchievement existing = value.grant_achievement;
                    // StartSubItem confines the reader to the nested message's bytes, so the
                    // nested Read's header loop stops at the sub-message's end. EndSubItem then
                    // returns to the outer message.
                    SubItemToken subItemToken = ProtoReader.StartSubItem(source);
                    GuildQAHack.GrantAchievement grantAchievement = dkserializer.Read(existing, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    // The nested Read creates an instance even for an empty sub-message, so this
                    // assignment happens whenever field 1 is read.
                    if (grantAchievement != null) {
                        target.grant_achievement = grantAchievement;
                        continue;
                    }
                    continue;
                default:
                    if (value == null) {
                        GuildQAHack hack = new GuildQAHack();
                        ProtoReader.NoteObject((object)hack, source);
                        value = hack;
                    }
                    source.AppendExtensionData((IExtensible)value);
                    continue;
            }
        }
        // An outer message with no fields yields a new GuildQAHack whose grant is whatever its
        // constructor leaves.
        if (value == null) {
            GuildQAHack hack = new GuildQAHack();
            ProtoReader.NoteObject((object)hack, source);
            value = hack;
        }
        return value;
    }

    /// <summary>
    /// Writes the key as field 1 only when it is non-null, then rank and progress as 32-bit varints
    /// every time, then extension data.
    /// </summary>
    private static void Write(GuildQAHack.GrantAchievement value, ProtoWriter dest) {
        if (value.GetType() != typeof(GuildQAHack.GrantAchievement))
            TypeModel.ThrowUnexpectedSubtype(typeof(GuildQAHack.GrantAchievement), value.GetType());
        string key = value.key;
        if (key != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(key, dest);
        }
        uint rank = value.rank;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(rank, dest);
        uint progress = value.progress;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(progress, dest);
        ProtoWriter.AppendExtensionData((IExtensible)value, dest);
    }

    /// <summary>
    /// Called directly by the GuildQAHack Read inside a sub-item, so its loop ends at the
    /// sub-message boundary rather than at the end of the whole stream.
    /// </summary>
    private static GuildQAHack.GrantAchievement Read(GuildQAHack.GrantAchievement value, ProtoReader source) {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (value == null) {
                        GuildQAHack.GrantAchievement grantAchievement = new GuildQAHack.GrantAchievement();
                        ProtoReader.NoteObject((object)grantAchievement, source);
                        value = grantAchievement;
                    }
                    GuildQAHack.GrantAchievement target = value;
                    string str = source.ReadString();
                    // A null string keeps the key the object already had.
                    if (str != null) {
                        target.key = str;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null) {
                        GuildQAHack.GrantAchievement grantAchievement = new GuildQAHack.GrantAchievement();
                        ProtoReader.NoteObject((object)grantAchievement, source);
                        value = grantAchievement;
                    }
                    // Rank and progress are plain unsigned numbers here, with no enum table. Any
                    // 32-bit value is accepted as it stands.
                    value.rank = source.ReadUInt32();
                    continue;
                case 3:
                    if (value == null) {
                        GuildQAHack.GrantAchievement grantAchievement = new GuildQAHack.GrantAchievement();
                        ProtoReader.NoteObject((object)grantAchievement, source);
                        value = grantAchievement;
                    }
                    value.progress = source.ReadUInt32();
                    continue;
                default:
                    if (value == null) {
                        GuildQAHack.GrantAchievement grantAchievement = new GuildQAHack.GrantAchievement();
                        ProtoReader.NoteObject((object)grantAchievement, source);
                        value = grantAchievement;
                    }
                    source.AppendExtensionData((IExtensible)value);
                    continue;
            }
        }
        // Even an empty nested message returns a fresh instance, which lets the caller store it
        // without a null case.
        if (value == null) {
            GuildQAHack.GrantAchievement grantAchievement = new GuildQAHack.GrantAchievement();
            ProtoReader.NoteObject((object)grantAchievement, source);
            value = grantAchievement;
        }
        return value;
    }

    /// <summary>
    /// Writes the name only when it is non-null, the icon and the recruiting status every time,
    /// then extension data, in field order 1, 2, 3.
    /// </summary>
    private static void Write(GuildRecord value, ProtoWriter dest) {
        if (value.GetType() != typeof(GuildRecord))
            TypeModel.ThrowUnexpectedSubtype(typeof(GuildRecord), value.GetType());
        string guildName = value.guildName;
        if (guildName != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(guildName, dest);
        }
        uint guildIcon = value.guildIcon;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(guildIcon, dest);
        GuildRecord.GuildRecruitingStatus recruitingStatus = value.guildRecruitingStatus;
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        // OPEN, INVITE_ONLY and CLOSED go out as 1, 2 and 3. Any other value is refused by
        // ThrowEnumException after the field 3 header.
        switch (recruitingStatus) {
            case GuildRecord.GuildRecruitingStatus.OPEN:
                ProtoWriter.WriteInt32(1, dest);
                break;
            case GuildRecord.GuildRecruitingStatus.INVITE_ONLY:
                ProtoWriter.WriteInt32(2, dest);
                break;
            case GuildRecord.GuildRecruitingStatus.CLOSED:
                ProtoWriter.WriteInt32(3, dest);
                break;
            default:
                ProtoWriter.ThrowEnumException(dest, (object)recruitingStatus);
                break;
        }
        ProtoWriter.AppendExtensionData((IExtensible)value, dest);
    }
    /// <summary>
    /// Merges fields into value or a lazily created record. Unknown field numbers are kept as
    /// extension data for the next Write.
    /// </summary>
    private static GuildRecord Read(GuildRecord value, ProtoReader source) {
        // Holds the decoded recruiting status until it is stored. If field 3 never arrives, the
        // record's member is not touched.
        GuildRecord.GuildRecruitingStatus recruitingStatus = new GuildRecord.GuildRecruitingStatus();
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            switch (field) {
                case 1:
                    if (value == null) {
                        GuildRecord record = new GuildRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    GuildRecord nameTarget = value;
                    string str = source.ReadString();
                    if (str != null) {
                        nameTarget.guildName = str;
                        continue;
                    }
                    continue;
                case 2:
                    if (value == null) {
                        GuildRecord record = new GuildRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    value.guildIcon = source.ReadUInt32();
                    continue;
                case 3:
                    if (value == null) {
                        GuildRecord record = new GuildRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    GuildRecord statusTarget = value;
                    // Raw 2 becomes INVITE_ONLY. Raw 0 or anything above 3 goes to
                    // ThrowEnumException.
                    int raw = source.ReadInt32();
                    switch (raw) {
                        case 1:
                            recruitingStatus = GuildRecord.GuildRecruitingStatus.OPEN;
                            break;
                        case 2:
                            recruitingStatus = GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
                            break;
                        case 3:
                            recruitingStatus = GuildRecord.GuildRecruitingStatus.CLOSED;
                            break;
                        default:
                            source.ThrowEnumException(typeof(GuildRecord.GuildRecruitingStatus), raw);
                            break;
                    }
                    statusTarget.guildRecruitingStatus = recruitingStatus;
                    continue;
                default:
                    if (value == null) {
                        GuildRecord record = new GuildRecord();
                        ProtoReader.NoteObject((object)record, source);
                        value = record;
                    }
                    source.AppendExtensionData((IExtensible)value);
                    continue;
            }
        }
        // A message with no fields still returns a new GuildRecord, so the result is never null.
        if (value == null) {
            GuildRecord record = new GuildRecord();
            ProtoReader.NoteObject((object)record, source);
            value = record;
        }
        return value;
    }
}
