/*
 * Converts support-ticket, email-address and building-swap messages and their nested enums between
 * objects and the protobuf wire format, as static Read and Write overloads on the dkserializer
 * type model. Each message Write first rejects subclasses, then emits its fields as a field header
 * plus payload, and finally re-emits any unknown fields that a Read captured as extension data.
 * Each message Read loops over field headers until ReadFieldHeader returns 0 and creates the
 * target object lazily on the first field. Enum-typed fields go through the matching enum Read
 * overload, which maps the raw integer back and throws on values it does not know. Enum Write
 * overloads emit their value under field number 1, using the same integer table the readers
 * accept.
 */
using System;
using ProtoBuf.Meta;

public sealed partial class dkserializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Maps the varint at the reader's current position back to a CSTicketType, taking the result
    /// from the wire integer alone. Accepted values run from 1 to 5, so a 0 or a 6 from the stream
    /// lands in default and raises ThrowEnumException instead of producing an undefined enum.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.CSTicketType Read(global::dkprotocol.SubmitCSTicket.CSTicketType value, global::ProtoBuf.ProtoReader source)
    {
        // ReadInt32 consumes the payload of a field whose header the caller has already read; this
        // method never reads a header itself.
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_STORE_PURCHASE_ISSUE;
            case 2: return global::dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_SPEND_ISSUE;
            case 3: return global::dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT;
            case 4: return global::dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT;
            case 5: return global::dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT;
            default:
                // Any integer outside the mapped set, including 0 and negatives, is rejected here
                // rather than cast to the enum type.
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.CSTicketType), raw);
                // Keeps every path returning a value; it is reached only if ThrowEnumException
                // returns without throwing.
                return default(global::dkprotocol.SubmitCSTicket.CSTicketType);
        }
    }

    /// <summary>
    /// Writes a standalone FeedbackType as field 1 with varint wire type, so the mapping below must
    /// stay in step with the FeedbackType Read overload, which accepts exactly 1 to 3.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.FeedbackType value, global::ProtoBuf.ProtoWriter source)
    {
        // Field 1 with WireType.Variant encodes as the single header byte 0x08, that is (1 << 3) |
        // 0.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_BUG_REPORT: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_POSITIVE: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_NEGATIVE: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            // A value outside the three named members, such as an arbitrary integer cast to
            // FeedbackType, is rejected instead of being written as a raw number.
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Inverse of the FeedbackType writer: 1, 2 and 3 map back to the members the writer emits them
    /// for, so a value survives a round trip unchanged.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.FeedbackType Read(global::dkprotocol.SubmitCSTicket.FeedbackType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_BUG_REPORT;
            case 2: return global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_POSITIVE;
            case 3: return global::dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_NEGATIVE;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.FeedbackType), raw);
                return default(global::dkprotocol.SubmitCSTicket.FeedbackType);
        }
    }

    /// <summary>
    /// The six HarassmentType cases map to 1 through 6; adding a member needs a new case both here
    /// and in the HarassmentType Read overload, or that value will throw on write and on read.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.HarassmentType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_VIOLENCE: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_TERRORISM: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_SUICIDE: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_ENDANGERMENT: global::ProtoBuf.ProtoWriter.WriteInt32((int)4, source); break;
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_SOLICITATION: global::ProtoBuf.ProtoWriter.WriteInt32((int)5, source); break;
            case global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_GENERAL: global::ProtoBuf.ProtoWriter.WriteInt32((int)6, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Uses the same numbering as the writer above, so 4 read from the stream yields
    /// HARASSMENT_TYPE_CHILD_ENDANGERMENT, while 7 throws.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.HarassmentType Read(global::dkprotocol.SubmitCSTicket.HarassmentType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_VIOLENCE;
            case 2: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_TERRORISM;
            case 3: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_SUICIDE;
            case 4: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_ENDANGERMENT;
            case 5: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_SOLICITATION;
            case 6: return global::dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_GENERAL;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.HarassmentType), raw);
                return default(global::dkprotocol.SubmitCSTicket.HarassmentType);
        }
    }

    /// <summary>
    /// Only two OffensiveContentType members are encodable, as 1 and 2; anything else throws.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.OffensiveContentType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_BAD_DUNGEON_NAME: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_GENERAL: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Reads 1 or 2 back into OffensiveContentType; every other integer is rejected.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.OffensiveContentType Read(global::dkprotocol.SubmitCSTicket.OffensiveContentType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_BAD_DUNGEON_NAME;
            case 2: return global::dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_GENERAL;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.OffensiveContentType), raw);
                return default(global::dkprotocol.SubmitCSTicket.OffensiveContentType);
        }
    }

    /// <summary>
    /// PlatformType goes out as 1 to 4; PLATFORM_UNKNOWN is encoded as 4 like any other member, not
    /// as 0.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.PlatformType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_APPLE: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_GOOGLE: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_AMAZON: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            case global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_UNKNOWN: global::ProtoBuf.ProtoWriter.WriteInt32((int)4, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Reads 1 to 4 as PlatformType; a 0 is not mapped and throws rather than falling back to
    /// PLATFORM_UNKNOWN.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.PlatformType Read(global::dkprotocol.SubmitCSTicket.PlatformType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_APPLE;
            case 2: return global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_GOOGLE;
            case 3: return global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_AMAZON;
            case 4: return global::dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_UNKNOWN;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.PlatformType), raw);
                return default(global::dkprotocol.SubmitCSTicket.PlatformType);
        }
    }

    /// <summary>
    /// SpendIssueType members map to 1 to 4; these numbers are the wire contract and must match the
    /// SpendIssueType Read overload.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.SpendIssueType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_ROOM_TRAP: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_SPELL: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_MINION: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            case global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_RAID: global::ProtoBuf.ProtoWriter.WriteInt32((int)4, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// SPEND_ISSUE_TYPE_RAID reads from 4 here, while STORE_ISSUE_TYPE_RAID in the store enum uses
    /// 6; each enum keeps its own numbering.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.SpendIssueType Read(global::dkprotocol.SubmitCSTicket.SpendIssueType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_ROOM_TRAP;
            case 2: return global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_SPELL;
            case 3: return global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_MINION;
            case 4: return global::dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_RAID;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.SpendIssueType), raw);
                return default(global::dkprotocol.SubmitCSTicket.SpendIssueType);
        }
    }

    /// <summary>
    /// StoreIssueType members map to 1 through 6; writing STORE_ISSUE_TYPE_RUSH, for example,
    /// produces header 0x08 followed by payload 0x05.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicket.StoreIssueType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_GEMS: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_BOOSTS: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_IMPS: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RESOURCES: global::ProtoBuf.ProtoWriter.WriteInt32((int)4, source); break;
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RUSH: global::ProtoBuf.ProtoWriter.WriteInt32((int)5, source); break;
            case global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RAID: global::ProtoBuf.ProtoWriter.WriteInt32((int)6, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Reads 1 to 6 back into StoreIssueType with the same table as the writer.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicket.StoreIssueType Read(global::dkprotocol.SubmitCSTicket.StoreIssueType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_GEMS;
            case 2: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_BOOSTS;
            case 3: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_IMPS;
            case 4: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RESOURCES;
            case 5: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RUSH;
            case 6: return global::dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RAID;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitCSTicket.StoreIssueType), raw);
                return default(global::dkprotocol.SubmitCSTicket.StoreIssueType);
        }
    }

    /// <summary>
    /// Serializes SubmitCSTicketResult as a single bool in field 1, followed by any extension data
    /// kept from an earlier Read.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitCSTicketResult value, global::ProtoBuf.ProtoWriter source)
    {
        // Exact-type check: a subclass could carry members this writer does not handle, so
        // ThrowUnexpectedSubtype rejects it before anything is written.
        if (value.GetType() != typeof(global::dkprotocol.SubmitCSTicketResult)) ThrowUnexpectedSubtype(typeof(global::dkprotocol.SubmitCSTicketResult), value.GetType());
        // The bool is written unconditionally, so false still costs two bytes, 0x08 0x00, and true
        // gives 0x08 0x01.
        global::System.Boolean local = value.ticket_collected_ok;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        global::ProtoBuf.ProtoWriter.WriteBoolean(local, source);
        // Re-emits fields that Read stored through AppendExtensionData, so unknown field numbers
        // from a peer survive a read-then-write pass; they follow the known field in the output.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(value, source);
    }

    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0 at the end of the current message; a non-null
    /// value has the fields merged into it, otherwise an instance is created on the first field.
    /// </summary>
    private static global::dkprotocol.SubmitCSTicketResult Read(global::dkprotocol.SubmitCSTicketResult value, global::ProtoBuf.ProtoReader source)
    {
        int i;
        // Each iteration has consumed one header, so the case below must consume exactly that
        // field's payload, or the next header read would start in the middle of a field.
        while ((i = source.ReadFieldHeader()) > 0)
            switch (i)
            {
                case 1:
                    // The object is created lazily so that a caller-supplied instance is reused;
                    // NoteObject registers a new instance with the reader as soon as it exists.
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitCSTicketResult();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // A repeated field 1 overwrites the earlier one, so the last occurrence in the
                    // stream wins.
                    value.ticket_collected_ok = source.ReadBoolean();
                    break;
                // A field number other than 1 is not dropped: AppendExtensionData stores it on the
                // object so the Write overload can emit it again.
                default:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitCSTicketResult();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.AppendExtensionData(value);
                    break;
            }
        // Empty input with no fields at all still yields a fresh SubmitCSTicketResult with
        // ticket_collected_ok at its default, never null.
        if (value == null)
        {
            value = new global::dkprotocol.SubmitCSTicketResult();
            global::ProtoBuf.ProtoReader.NoteObject(value, source);

        }
        return value;
    }

    /// <summary>
    /// Writes email_address as field 1, then the type and source enums inline as fields 2 and 3,
    /// then any retained extension data.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitEmailAddressRequest value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::dkprotocol.SubmitEmailAddressRequest)) ThrowUnexpectedSubtype(typeof(global::dkprotocol.SubmitEmailAddressRequest), value.GetType());
        global::System.String local = value.email_address;
        // A null address is left out entirely, so a reader of this message does not set
        // email_address at all.
        if (local != null)
        {
            // Field 1 with WireType.String is a length-delimited UTF-8 string with header byte
            // 0x0A.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
            global::ProtoBuf.ProtoWriter.WriteString(local, source);
        }
        global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType enun = value.type;
        // The enum fields are always written, even EMAIL_NONE, whose wire value is 0; field 2 uses
        // header byte 0x10.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, source);
        // This switch repeats the numbering of the standalone ReceiveEmailType writer but writes
        // under field 2 instead of 1, so the two tables must change together.
        switch (enun)
        {
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_NONE: global::ProtoBuf.ProtoWriter.WriteInt32((int)0, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_DK_ONLY: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_ONLY: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_DK: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, enun); break;
        }
        global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource enun2 = value.source;
        // Field 3 uses header byte 0x18; SubmitEmailSource has no case for 0, so its integers
        // start at 1.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, source);
        switch (enun2)
        {
            case global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.TICKET: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.FREE_GEMS_SIGN_UP: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, enun2); break;
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData(value, source);
    }

    /// <summary>
    /// Merges fields 1 to 3 into value, creating an instance on the first field if the caller
    /// passed null; unknown fields are kept as extension data.
    /// </summary>
    private static global::dkprotocol.SubmitEmailAddressRequest Read(global::dkprotocol.SubmitEmailAddressRequest value, global::ProtoBuf.ProtoReader source)
    {
        int i;
        while ((i = source.ReadFieldHeader()) > 0)
            switch (i)
            {
                case 1:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    {
                        // ReadString consumes the length prefix and the string bytes of field 1; a
                        // repeated field 1 overwrites the earlier address.
                        global::System.String obj = source.ReadString();
                        if (obj != null)
                        {
                            value.email_address = obj;
                        }
                        break;
                    }
                case 2:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Overload resolution on value.type selects the ReceiveEmailType reader, which
                    // throws on integers outside 0 to 3; the current value is passed in, but the
                    // result comes from the stream.
                    value.type = Read(value.type, source);
                    break;
                case 3:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // This likewise dispatches to the SubmitEmailSource reader, so a 0 here
                    // throws, because only 1 and 2 are mapped.
                    value.source = Read(value.source, source);
                    break;
                default:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Field numbers not handled above, for example 4, are stored so that Write can
                    // emit them again.
                    source.AppendExtensionData(value);
                    break;
            }
        // An empty message produces a new request whose type and source hold their enum defaults
        // rather than values read from the stream.
        if (value == null)
        {
            value = new global::dkprotocol.SubmitEmailAddressRequest();
            global::ProtoBuf.ProtoReader.NoteObject(value, source);

        }
        return value;
    }

    /// <summary>
    /// Standalone writer for ReceiveEmailType under field 1 using 0 to 3; EMAIL_NONE is the only
    /// member encoded as 0.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_NONE: global::ProtoBuf.ProtoWriter.WriteInt32((int)0, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_DK_ONLY: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_ONLY: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_DK: global::ProtoBuf.ProtoWriter.WriteInt32((int)3, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Reverses the mapping above: for example, raw 0 returns EMAIL_NONE and raw 4 throws.
    /// </summary>
    private static global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType Read(global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0: return global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_NONE;
            case 1: return global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_DK_ONLY;
            case 2: return global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_ONLY;
            case 3: return global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_DK;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType), raw);
                return default(global::dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType);
        }
    }

    /// <summary>
    /// SubmitEmailSource goes out as 1 or 2 under field 1.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.TICKET: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            case global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.FREE_GEMS_SIGN_UP: global::ProtoBuf.ProtoWriter.WriteInt32((int)2, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Reads 1 as TICKET and 2 as FREE_GEMS_SIGN_UP; any other integer, 0 included, throws.
    /// </summary>
    private static global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource Read(global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 1: return global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.TICKET;
            case 2: return global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.FREE_GEMS_SIGN_UP;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource), raw);
                return default(global::dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource);
        }
    }

    /// <summary>
    /// Writes status as field 1 and then extension data; only SUCCESS and ERROR are encodable.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitEmailAddressResponse value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::dkprotocol.SubmitEmailAddressResponse)) ThrowUnexpectedSubtype(typeof(global::dkprotocol.SubmitEmailAddressResponse), value.GetType());
        global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus enun = value.status;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        // SUCCESS encodes as 0 yet is still written explicitly, giving bytes 0x08 0x00, while
        // ERROR gives 0x08 0x01.
        switch (enun)
        {
            case global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.SUCCESS: global::ProtoBuf.ProtoWriter.WriteInt32((int)0, source); break;
            case global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.ERROR: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, enun); break;
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData(value, source);
    }

    /// <summary>
    /// Uses the same lazy-create and merge loop as the other message readers, with status routed to
    /// the ResponseStatus reader.
    /// </summary>
    private static global::dkprotocol.SubmitEmailAddressResponse Read(global::dkprotocol.SubmitEmailAddressResponse value, global::ProtoBuf.ProtoReader source)
    {
        int i;
        while ((i = source.ReadFieldHeader()) > 0)
            switch (i)
            {
                case 1:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressResponse();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Resolves to the ResponseStatus overload of Read, which maps 0 and 1 and
                    // throws on anything else.
                    value.status = Read(value.status, source);
                    break;
                default:
                    if (value == null)
                    {
                        value = new global::dkprotocol.SubmitEmailAddressResponse();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.AppendExtensionData(value);
                    break;
            }
        // With no fields in the stream, the response is created with status at its default instead
        // of returning null.
        if (value == null)
        {
            value = new global::dkprotocol.SubmitEmailAddressResponse();
            global::ProtoBuf.ProtoReader.NoteObject(value, source);

        }
        return value;
    }

    /// <summary>
    /// Standalone ResponseStatus writer: SUCCESS as 0 and ERROR as 1, under field 1.
    /// </summary>
    private static void Write(global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus value, global::ProtoBuf.ProtoWriter source)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, source);
        switch (value)
        {
            case global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.SUCCESS: global::ProtoBuf.ProtoWriter.WriteInt32((int)0, source); break;
            case global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.ERROR: global::ProtoBuf.ProtoWriter.WriteInt32((int)1, source); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(source, value); break;
        }
    }
    /// <summary>
    /// Inverse of the ResponseStatus writer: raw 0 returns SUCCESS and raw 2 throws.
    /// </summary>
    private static global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus Read(global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus value, global::ProtoBuf.ProtoReader source)
    {
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0: return global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.SUCCESS;
            case 1: return global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus.ERROR;
            default:
                source.ThrowEnumException(typeof(global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus), raw);
                return default(global::dkprotocol.SubmitEmailAddressResponse.ResponseStatus);
        }
    }
    /// <summary>
    /// Serializes the two Coordinates of a SwapBuildings message as nested sub-messages in fields 1
    /// and 2, then any extension data.
    /// </summary>
    private static void Write(global::dkprotocol.SwapBuildings value, global::ProtoBuf.ProtoWriter source)
    {
        if (value.GetType() != typeof(global::dkprotocol.SwapBuildings)) ThrowUnexpectedSubtype(typeof(global::dkprotocol.SwapBuildings), value.GetType());
        // A null first_position is skipped entirely, so field 1 is absent from the output rather
        // than written empty.
        global::dkprotocol.Coordinates obj = value.first_position;
        if (obj != null)
        {
            // Nested messages use WireType.String, the length-delimited wire type; field 1 gives
            // header byte 0x0A.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, source);
            // StartSubItem opens a length-delimited section and returns a token; EndSubItem with
            // that same token must follow the nested Write so the writer can close the section and
            // record its length.
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(obj, source);
            // Overload resolution on Coordinates calls the Coordinates Write in this class, which
            // writes the nested fields between the two sub-item calls.
            Write(obj, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
        // second_position is handled independently, so either position, both or neither may appear
        // in the output.
        global::dkprotocol.Coordinates obj2 = value.second_position;
        if (obj2 != null)
        {
            // Field 2, length-delimited, encodes as header byte 0x12.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, source);
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(obj2, source);
            Write(obj2, source);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, source);
        }
        // Extension data comes last, after both positions, as in the other message writers.
        global::ProtoBuf.ProtoWriter.AppendExtensionData(value, source);
    }
}
