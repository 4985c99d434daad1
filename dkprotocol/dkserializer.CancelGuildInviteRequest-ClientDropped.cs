/*
 * Converts several game protocol messages, and the enums they carry, to and from the protobuf wire
 * format through protobuf-net's ProtoWriter and ProtoReader. Each Write method first rejects any
 * instance whose runtime type is not exactly the declared message type. It then emits the known
 * fields in ascending field-number order and finishes by appending any stored extension data. Each
 * Read method loops over field headers until the reader reports no more fields, creating the
 * message only when something needs to be stored, and always returns an instance. Enum values map
 * to wire codes through explicit switch tables, and a value outside a table throws on both sides,
 * so every Write table and its matching Read table must stay in step.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using dkprotocol;
public sealed partial class dkserializer : TypeModel {
    /// <summary>
    /// Field 1 has no Specified flag, so the account id is written on every call, even when it is
    /// zero. Extension data goes last, so unknown fields kept by Read reappear after the known
    /// field.
    /// </summary>
    private static void Write(dkprotocol.CancelGuildInviteRequest dkForValue, ProtoWriter dkForWriter) {
        // The check is for the exact type, not assignability. A derived instance throws here
        // instead of being written as the base type, which would silently lose whatever extra data
        // the subtype holds.
        if (dkForValue.GetType() != typeof(dkprotocol.CancelGuildInviteRequest)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CancelGuildInviteRequest), dkForValue.GetType());
        }
        ulong invitee_account_id = dkForValue.invitee_account_id;
        // For an id of 300, the header is the single byte 0x08 (field 1 shifted left three bits,
        // OR wire type 0). WriteUInt64 then emits the varint bytes 0xAC 0x02.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        ProtoWriter.WriteUInt64(invitee_account_id, dkForWriter);
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// The incoming value may be null, in which case a new message is built, or an existing
    /// instance that decoded fields are merged into. ReadFieldHeader returns 0 or less at the end
    /// of the message, which stops the loop.
    /// </summary>
    private static dkprotocol.CancelGuildInviteRequest Read(dkprotocol.CancelGuildInviteRequest dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            // The instance is created lazily on the first field that needs it. NoteObject records
            // it with the reader before any field is stored, so the reader knows about the object
            // it is filling in.
            if ((object)dkForValue == null) {
                dkprotocol.CancelGuildInviteRequest dkForValue2 = new dkprotocol.CancelGuildInviteRequest();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            // If field 1 appears more than once in the stream, each read overwrites the last, so
            // the final occurrence wins.
            dkForValue.invitee_account_id = dkForReader.ReadUInt64();
        }
        break;
        // Any field number other than 1 is kept as extension data on the message instead of being
        // discarded. This lets a later Write reproduce fields that this code does not model.
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelGuildInviteRequest dkForValue2 = new dkprotocol.CancelGuildInviteRequest();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    // An empty message with zero fields never enters the switch, so this creates and registers the
    // instance. The method therefore returns a non-null message for empty input.
    if (dkForValue == null) {
        dkprotocol.CancelGuildInviteRequest dkForValue2 = new dkprotocol.CancelGuildInviteRequest();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// Status has no Specified flag and is always written as field 1. The switch maps each member
    /// to a fixed wire code rather than casting the enum, so the bytes do not depend on the enum's
    /// numeric values. For example, FAIL_COOLDOWN is written as 3.
    /// </summary>
    private static void Write(dkprotocol.CancelGuildInviteResponse dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.CancelGuildInviteResponse)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CancelGuildInviteResponse), dkForValue.GetType());
        }
        dkprotocol.CancelGuildInviteResponse.ResponseStatus status = dkForValue.status;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        switch (status) {
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.OK:
            ProtoWriter.WriteInt32(0, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC:
            ProtoWriter.WriteInt32(1, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_ENOUGH_GP:
            ProtoWriter.WriteInt32(2, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_COOLDOWN:
            ProtoWriter.WriteInt32(3, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GUILD_FULL:
            ProtoWriter.WriteInt32(4, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_NOT_ONLINE:
            ProtoWriter.WriteInt32(5, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_INVITATION_ALREADY_SENT:
            ProtoWriter.WriteInt32(6, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD:
            ProtoWriter.WriteInt32(7, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD:
            ProtoWriter.WriteInt32(8, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION:
            ProtoWriter.WriteInt32(9, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_IN_BATTLEGROUND:
            ProtoWriter.WriteInt32(10, dkForWriter);
            break;
        // Any status that is not one of the eleven listed members, such as an integer cast to the
        // enum type, goes to ThrowEnumException instead of being written as a number.
        default:
            ProtoWriter.ThrowEnumException(dkForWriter, status);
            break;
        }
        // Unknown fields captured by Read are re-emitted after field 1.
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// The local status starts at the enum's default. It is overwritten only by a matching case,
    /// because any other code throws before the assignment below is reached.
    /// </summary>
    private static dkprotocol.CancelGuildInviteResponse Read(dkprotocol.CancelGuildInviteResponse dkForValue, ProtoReader dkForReader) {
    dkprotocol.CancelGuildInviteResponse.ResponseStatus status = default(dkprotocol.CancelGuildInviteResponse.ResponseStatus);
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelGuildInviteResponse dkForValue2 = new dkprotocol.CancelGuildInviteResponse();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            // The message reference is taken after the lazy creation above, so the assignment
            // after the switch always targets a non-null instance.
            dkprotocol.CancelGuildInviteResponse response = dkForValue;
            // Wire codes 0 to 10 map back to the same members Write uses. For example, a raw value
            // of 4 becomes FAIL_GUILD_FULL.
            int raw = dkForReader.ReadInt32();
            switch (raw) {
            case 0:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.OK;
                break;
            case 1:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC;
                break;
            case 2:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_ENOUGH_GP;
                break;
            case 3:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_COOLDOWN;
                break;
            case 4:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GUILD_FULL;
                break;
            case 5:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_NOT_ONLINE;
                break;
            case 6:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_INVITATION_ALREADY_SENT;
                break;
            case 7:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD;
                break;
            case 8:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD;
                break;
            case 9:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION;
                break;
            case 10:
                status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_IN_BATTLEGROUND;
                break;
            // A code outside 0 to 10, including a negative one, throws here. Unlike an unknown
            // field number, an unknown enum code is not kept as extension data.
            default:
                dkForReader.ThrowEnumException(typeof(dkprotocol.CancelGuildInviteResponse.ResponseStatus), raw);
                break;
            }
            // Assigned only after the switch finishes, so a thrown code leaves the message's
            // existing status untouched.
            response.status = status;
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelGuildInviteResponse dkForValue2 = new dkprotocol.CancelGuildInviteResponse();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    if (dkForValue == null) {
        dkprotocol.CancelGuildInviteResponse dkForValue2 = new dkprotocol.CancelGuildInviteResponse();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// This writes its own header for field 1 and then the code, using the same table as the status
    /// branch inside the response Write. All three status tables in this partial class must change
    /// together.
    /// </summary>
    private static void Write(dkprotocol.CancelGuildInviteResponse.ResponseStatus dkForValue, ProtoWriter dkForWriter) {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        switch (dkForValue) {
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.OK:
            ProtoWriter.WriteInt32(0, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC:
            ProtoWriter.WriteInt32(1, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_ENOUGH_GP:
            ProtoWriter.WriteInt32(2, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_COOLDOWN:
            ProtoWriter.WriteInt32(3, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GUILD_FULL:
            ProtoWriter.WriteInt32(4, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_NOT_ONLINE:
            ProtoWriter.WriteInt32(5, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_INVITATION_ALREADY_SENT:
            ProtoWriter.WriteInt32(6, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD:
            ProtoWriter.WriteInt32(7, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD:
            ProtoWriter.WriteInt32(8, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION:
            ProtoWriter.WriteInt32(9, dkForWriter);
            break;
        case dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_IN_BATTLEGROUND:
            ProtoWriter.WriteInt32(10, dkForWriter);
            break;
        default:
            ProtoWriter.ThrowEnumException(dkForWriter, dkForValue);
            break;
        }
    }

    /// <summary>
    /// The incoming value is ignored. The method reads a varint straight away without reading a
    /// field header, so the reader must already be positioned just past the header for this value.
    /// </summary>
    private static dkprotocol.CancelGuildInviteResponse.ResponseStatus Read(dkprotocol.CancelGuildInviteResponse.ResponseStatus dkForValue, ProtoReader dkForReader) {
    dkprotocol.CancelGuildInviteResponse.ResponseStatus status = default(dkprotocol.CancelGuildInviteResponse.ResponseStatus);
    int raw = dkForReader.ReadInt32();
    switch (raw) {
    case 0:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.OK;
        break;
    case 1:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GENERIC;
        break;
    case 2:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_ENOUGH_GP;
        break;
    case 3:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_COOLDOWN;
        break;
    case 4:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_GUILD_FULL;
        break;
    case 5:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_NOT_ONLINE;
        break;
    case 6:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_INVITATION_ALREADY_SENT;
        break;
    case 7:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_SAME_GUILD;
        break;
    case 8:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_NOT_MY_GUILD;
        break;
    case 9:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_TARGET_NO_PERMISSION;
        break;
    case 10:
        status = dkprotocol.CancelGuildInviteResponse.ResponseStatus.FAIL_PLAYER_IN_BATTLEGROUND;
        break;
    default:
        dkForReader.ThrowEnumException(typeof(dkprotocol.CancelGuildInviteResponse.ResponseStatus), raw);
        break;
    }
    // Only values 0 to 10 reach this return, because all other codes throw in the default branch.
    return status;
    }

    /// <summary>
    /// Field 1 is written only when dummySpecified is true. When the flag is false, the message
    /// body holds nothing but any extension data, so an empty message is valid output.
    /// </summary>
    private static void Write(dkprotocol.CancelResearchSpell dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.CancelResearchSpell)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CancelResearchSpell), dkForValue.GetType());
        }
        if (dkForValue.dummySpecified) {
            // The value is read only inside the flag check, so a false dummy with the flag set is
            // still written, as a single 0 byte after the header.
            bool dummy = dkForValue.dummy;
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
            ProtoWriter.WriteBoolean(dummy, dkForWriter);
        }
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// Shares the lazy-creation and extension-data pattern of the other Read methods, and
    /// additionally tracks whether field 1 was present.
    /// </summary>
    private static dkprotocol.CancelResearchSpell Read(dkprotocol.CancelResearchSpell dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelResearchSpell dkForValue2 = new dkprotocol.CancelResearchSpell();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForValue.dummy = dkForReader.ReadBoolean();
            // The flag is set whenever field 1 arrives, whatever its value. For example, reading
            // false yields dummy false with dummySpecified true, so a later Write re-emits field 1
            // with 0 instead of dropping it.
            dkForValue.dummySpecified = true;
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelResearchSpell dkForValue2 = new dkprotocol.CancelResearchSpell();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    // With no fields present, dummySpecified stays at the default of the new instance, and a later
    // Write will emit no field 1.
    if (dkForValue == null) {
        dkprotocol.CancelResearchSpell dkForValue2 = new dkprotocol.CancelResearchSpell();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// Same shape as the CancelResearchSpell writer: field 1 is emitted only while dummySpecified
    /// is true, and extension data is appended last.
    /// </summary>
    private static void Write(dkprotocol.CancelTrainCreature dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.CancelTrainCreature)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CancelTrainCreature), dkForValue.GetType());
        }
        if (dkForValue.dummySpecified) {
            bool dummy = dkForValue.dummy;
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
            ProtoWriter.WriteBoolean(dummy, dkForWriter);
        }
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// Mirrors the CancelResearchSpell reader. Reading field 1 sets both the value and its
    /// Specified flag, and any other field goes to extension data.
    /// </summary>
    private static dkprotocol.CancelTrainCreature Read(dkprotocol.CancelTrainCreature dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelTrainCreature dkForValue2 = new dkprotocol.CancelTrainCreature();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForValue.dummy = dkForReader.ReadBoolean();
            // Marks the field as present even when the decoded value is false, so the value
            // survives a round trip through Write.
            dkForValue.dummySpecified = true;
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.CancelTrainCreature dkForValue2 = new dkprotocol.CancelTrainCreature();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    if (dkForValue == null) {
        dkprotocol.CancelTrainCreature dkForValue2 = new dkprotocol.CancelTrainCreature();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// The challenge name has no Specified flag. Presence is decided by null alone, so a null name
    /// is omitted, while an empty string is still written as field 1 with length 0.
    /// </summary>
    private static void Write(dkprotocol.ChallengeCompleted dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.ChallengeCompleted)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ChallengeCompleted), dkForValue.GetType());
        }
        string name = dkForValue.challenge_name;
        if (name != null) {
            // WireType.String is protobuf's length-delimited type. A length varint precedes the
            // string's bytes.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dkForWriter);
            ProtoWriter.WriteString(name, dkForWriter);
        }
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// Field 1 is the only known field. Everything else ends up in extension data, and empty input
    /// still returns a new, registered instance.
    /// </summary>
    private static dkprotocol.ChallengeCompleted Read(dkprotocol.ChallengeCompleted dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengeCompleted dkForValue2 = new dkprotocol.ChallengeCompleted();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkprotocol.ChallengeCompleted challenge = dkForValue;
            string text = dkForReader.ReadString();
            // Stores the text only when it is non-null, so a null result leaves any name already
            // on a merged instance unchanged.
            if (text != null) {
                challenge.challenge_name = text;
            }
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengeCompleted dkForValue2 = new dkprotocol.ChallengeCompleted();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    if (dkForValue == null) {
        dkprotocol.ChallengeCompleted dkForValue2 = new dkprotocol.ChallengeCompleted();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// Identical layout to ChallengeCompleted: an optional length-delimited field 1, omitted when
    /// the name is null, followed by extension data.
    /// </summary>
    private static void Write(dkprotocol.ChallengePlayerDataRequest dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.ChallengePlayerDataRequest)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ChallengePlayerDataRequest), dkForValue.GetType());
        }
        string name = dkForValue.challenge_name;
        if (name != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dkForWriter);
            ProtoWriter.WriteString(name, dkForWriter);
        }
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    /// <summary>
    /// Same decoding as ChallengeCompleted's reader. The name is assigned only for a non-null
    /// string, and other field numbers are preserved as extension data.
    /// </summary>
    private static dkprotocol.ChallengePlayerDataRequest Read(dkprotocol.ChallengePlayerDataRequest dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengePlayerDataRequest dkForValue2 = new dkprotocol.ChallengePlayerDataRequest();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkprotocol.ChallengePlayerDataRequest request = dkForValue;
            string text = dkForReader.ReadString();
            // A non-null string overwrites any name already on the instance passed in for merging.
            if (text != null) {
                request.challenge_name = text;
            }
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengePlayerDataRequest dkForValue2 = new dkprotocol.ChallengePlayerDataRequest();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    if (dkForValue == null) {
        dkprotocol.ChallengePlayerDataRequest dkForValue2 = new dkprotocol.ChallengePlayerDataRequest();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// Field 1 is always written, so a false success still produces the header and a 0 byte. Field
    /// 2 needs both jsonSpecified and a non-null json before it is written.
    /// </summary>
    private static void Write(dkprotocol.ChallengePlayerDataResponse dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.ChallengePlayerDataResponse)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ChallengePlayerDataResponse), dkForValue.GetType());
        }
        bool success = dkForValue.success;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        ProtoWriter.WriteBoolean(success, dkForWriter);
        // Both conditions are required. A null json with the flag set produces no field 2 at all,
        // not an empty string.
        if (dkForValue.jsonSpecified) {
            string json = dkForValue.json;
            if (json != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dkForWriter);
                ProtoWriter.WriteString(json, dkForWriter);
            }
        }
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }

    private static dkprotocol.ChallengePlayerDataResponse Read(dkprotocol.ChallengePlayerDataResponse dkForValue, ProtoReader dkForReader) {
    int num;
    while ((num = dkForReader.ReadFieldHeader()) > 0) {
        switch (num) {
        case 1:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengePlayerDataResponse dkForValue2 = new dkprotocol.ChallengePlayerDataResponse();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            // Success has no Specified flag. Its value is simply taken from the stream, or left at
            // the instance's existing value if field 1 is absent.
            dkForValue.success = dkForReader.ReadBoolean();
        }
        break;
        case 2:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengePlayerDataResponse dkForValue2 = new dkprotocol.ChallengePlayerDataResponse();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkprotocol.ChallengePlayerDataResponse response = dkForValue;
            string text = dkForReader.ReadString();
            if (text != null) {
                response.json = text;
            }
            // The flag is set after any field 2 read, even when the string comes back null and
            // json is left unchanged.
            dkForValue.jsonSpecified = true;
        }
        break;
        default:
        {
            if ((object)dkForValue == null) {
                dkprotocol.ChallengePlayerDataResponse dkForValue2 = new dkprotocol.ChallengePlayerDataResponse();
                ProtoReader.NoteObject(dkForValue2, dkForReader);
                dkForValue = dkForValue2;
            }
            dkForReader.AppendExtensionData(dkForValue);
        }
        break;
        }
    }
    // An empty stream returns a fresh response whose flag is at its default, so Write on it emits
    // only field 1.
    if (dkForValue == null) {
        dkprotocol.ChallengePlayerDataResponse dkForValue2 = new dkprotocol.ChallengePlayerDataResponse();
        ProtoReader.NoteObject(dkForValue2, dkForReader);
        dkForValue = dkForValue2;
    }
    return dkForValue;
    }

    /// <summary>
    /// Chat notification kinds use fixed codes 0 to 12. Both switches must change together when a
    /// kind is added.
    /// </summary>
    private static void Write(dkprotocol.ChatNotificationType dkForValue, ProtoWriter dkForWriter) {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        switch (dkForValue) {
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_NONE:
            ProtoWriter.WriteInt32(0, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOIN_ACCEPTED:
            ProtoWriter.WriteInt32(1, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION:
            ProtoWriter.WriteInt32(2, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_KICK:
            ProtoWriter.WriteInt32(3, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_LEAVE:
            ProtoWriter.WriteInt32(4, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION:
            ProtoWriter.WriteInt32(5, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP:
            ProtoWriter.WriteInt32(6, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_NEW_PERK:
            ProtoWriter.WriteInt32(7, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOINED:
            ProtoWriter.WriteInt32(8, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_LEADER_IDLE_REPLACE:
            ProtoWriter.WriteInt32(9, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRE_SOON:
            ProtoWriter.WriteInt32(10, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRED:
            ProtoWriter.WriteInt32(11, dkForWriter);
            break;
        case ChatNotificationType.NOTIFICATION_TYPE_MEMBER_RENAME:
            ProtoWriter.WriteInt32(12, dkForWriter);
            break;
        default:
            ProtoWriter.ThrowEnumException(dkForWriter, dkForValue);
            break;
        }
    }

    /// <summary>
    /// The incoming value is ignored. The result comes only from the next varint, which must follow
    /// a header the caller has already consumed.
    /// </summary>
    private static dkprotocol.ChatNotificationType Read(dkprotocol.ChatNotificationType dkForValue, ProtoReader dkForReader) {
    dkprotocol.ChatNotificationType notificationType = default(dkprotocol.ChatNotificationType);
    // Codes outside 0 to 12 throw rather than yielding a default notification kind.
    int raw = dkForReader.ReadInt32();
    switch (raw) {
    case 0:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_NONE;
        break;
    case 1:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOIN_ACCEPTED;
        break;
    case 2:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_PROMOTION;
        break;
    case 3:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_KICK;
        break;
    case 4:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_LEAVE;
        break;
    case 5:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_DEMOTION;
        break;
    case 6:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_GUILD_LEVEL_UP;
        break;
    case 7:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_NEW_PERK;
        break;
    case 8:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_JOINED;
        break;
    case 9:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_LEADER_IDLE_REPLACE;
        break;
    case 10:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRE_SOON;
        break;
    case 11:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_PERK_EXPIRED;
        break;
    case 12:
        notificationType = ChatNotificationType.NOTIFICATION_TYPE_MEMBER_RENAME;
        break;
    default:
        dkForReader.ThrowEnumException(typeof(dkprotocol.ChatNotificationType), raw);
        break;
    }
    // Only codes 0 to 12 reach this return.
    return notificationType;
    }

    /// <summary>
    /// Fields are written in order 1 to 4. The drop reason is always present, and fields 2 to 4
    /// each depend on their own Specified flag. Extension data is appended last.
    /// </summary>
    private static void Write(dkprotocol.ClientDropped dkForValue, ProtoWriter dkForWriter) {
        if (dkForValue.GetType() != typeof(dkprotocol.ClientDropped)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientDropped), dkForValue.GetType());
        }
        dkprotocol.ClientDropped.DropReason drop_reason = dkForValue.drop_reason;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dkForWriter);
        // Wire codes follow the table below rather than the enum's values. NONE is written as 6
        // and OLD_CLIENT as 0, so a maintainer must not assume that code 0 means no reason.
        switch (drop_reason) {
        case dkprotocol.ClientDropped.DropReason.OLD_CLIENT:
            ProtoWriter.WriteInt32(0, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.DESYNC:
            ProtoWriter.WriteInt32(1, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.RECORD_LOCK:
            ProtoWriter.WriteInt32(2, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.SERVICE_UNAVAILABLE:
            ProtoWriter.WriteInt32(3, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.RECORD_FAILED_PARSE:
            ProtoWriter.WriteInt32(4, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.ACCOUNT_IN_USE:
            ProtoWriter.WriteInt32(5, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.NONE:
            ProtoWriter.WriteInt32(6, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.SUSPENDED:
            ProtoWriter.WriteInt32(7, dkForWriter);
            break;
        case dkprotocol.ClientDropped.DropReason.BANNED:
            ProtoWriter.WriteInt32(8, dkForWriter);
            break;
        // Any value other than the nine listed reasons throws instead of being written as a raw
        // number.
        default:
            ProtoWriter.ThrowEnumException(dkForWriter, drop_reason);
            break;
        }
        // Like json in ChallengePlayerDataResponse, the explanation needs both its flag and a
        // non-null string before it is written.
        if (dkForValue.explanationSpecified) {
            string explanation = dkForValue.explanation;
            if (explanation != null) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dkForWriter);
                ProtoWriter.WriteString(explanation, dkForWriter);
            }
        }
        if (dkForValue.account_idSpecified) {
            // Written as an unsigned varint. An id below 128 takes one byte after the header, and
            // the largest value takes ten.
            ulong account_id = dkForValue.account_id;
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dkForWriter);
            ProtoWriter.WriteUInt64(account_id, dkForWriter);
        }
        if (dkForValue.suspension_end_timeSpecified) {
            // WriteInt64 with WireType.Variant uses plain varint encoding, not zigzag. A positive
            // time takes as many bytes as its magnitude needs, while any negative value always
            // takes ten bytes.
            long suspension_end_time = dkForValue.suspension_end_time;
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dkForWriter);
            ProtoWriter.WriteInt64(suspension_end_time, dkForWriter);
        }
        // Extension data follows field 4, so unknown fields captured on read are written after all
        // the known ones.
        ProtoWriter.AppendExtensionData(dkForValue, dkForWriter);
    }
}
