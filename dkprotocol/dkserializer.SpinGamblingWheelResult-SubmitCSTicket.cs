public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes one spin result by emitting every entry of wheel_results as its own field-2 record;
    /// the message has no scalar fields of its own.
    /// </summary>
    private static void Write(dkprotocol.SpinGamblingWheelResult obj, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact declared type is accepted, because only that type's fields are written
        // here; an instance of a derived class throws instead of losing its extra members without
        // notice.
        if (obj.GetType() != typeof(dkprotocol.SpinGamblingWheelResult)) ThrowUnexpectedSubtype(typeof(dkprotocol.SpinGamblingWheelResult), obj.GetType());
        // A null list writes nothing, so it reads back the same as an empty list. Each entry is
        // written as a separate field-2 record with its own length-delimited sub-item. The entries
        // are not packed together, so three results produce three field-2 headers, each followed
        // by the bytes of one GamblingWheelResult.
        if (obj.wheel_results != null) foreach (dkprotocol.SpinGamblingWheelResult.GamblingWheelResult tmp in obj.wheel_results) { ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest); ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest); Write(tmp, dest); ProtoBuf.ProtoWriter.EndSubItem(token, dest);}
        // Unknown fields kept from an earlier read are written back after the known ones, so a
        // message can pass through this code without dropping fields it does not recognise.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Fills the given instance, or a new one if obj is null, from the current message. Fields are
    /// merged in the order they arrive.
    /// </summary>
    private static dkprotocol.SpinGamblingWheelResult Read(dkprotocol.SpinGamblingWheelResult obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns zero or less at the end of the current message or sub-item. That
        // ends the loop, and the reader stays positioned for the caller's EndSubItem.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber) {
                case 2: {
                    // The target object is created only when the first field arrives. NoteObject
                    // registers it with the reader before any nested data is read.
                    if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    // An existing list on the target is reused, so reading into an object that
                    // already holds results keeps those entries.
                    var tmp2 = obj.wheel_results;
                    if (tmp2==null) tmp2 = new System.Collections.Generic.List<dkprotocol.SpinGamblingWheelResult.GamblingWheelResult>();
                    // The do-while reads a run of adjacent field-2 records in one pass.
                    // TryReadFieldHeader consumes the next header only if it is also field 2, so a
                    // different field number leaves that header for the outer loop. Each element
                    // is read inside its own StartSubItem/EndSubItem pair, and a null target makes
                    // the nested Read build a fresh element.
                    do { System.Collections.Generic.List<dkprotocol.SpinGamblingWheelResult.GamblingWheelResult> _ = tmp2; var tmp = ProtoBuf.ProtoReader.StartSubItem(source); var item = Read((dkprotocol.SpinGamblingWheelResult.GamblingWheelResult)null, source); ProtoBuf.ProtoReader.EndSubItem(tmp, source); _.Add(item);} while (source.TryReadFieldHeader(fieldNumber));
                  break;
                }
                default: {
                    if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    source.AppendExtensionData(obj);
                  break;
                }
            }
        }
        // An empty message, or one with no fields at all, still yields a new registered instance,
        // so this method never returns null.
        if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult();
             ProtoBuf.ProtoReader.NoteObject(tmp, source);
             obj=tmp;
        }
        return obj;
    }
    /// <summary>
    /// Writes one wheel result as two varint fields. Field 1 holds wheel_active as 0 or 1, and
    /// field 2 holds result_index as an unsigned varint, so 300 takes two bytes.
    /// </summary>
    private static void Write(dkprotocol.SpinGamblingWheelResult.GamblingWheelResult obj, ProtoBuf.ProtoWriter dest)
    {
        // Both fields are written every time, even at their default values, so a reader always
        // sees fields 1 and 2 for each entry.
        if (obj.GetType() != typeof(dkprotocol.SpinGamblingWheelResult.GamblingWheelResult)) ThrowUnexpectedSubtype(typeof(dkprotocol.SpinGamblingWheelResult.GamblingWheelResult), obj.GetType());
        {bool tmp = obj.wheel_active; ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteBoolean(tmp, dest); }
        {uint tmp = obj.result_index; ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteUInt32(tmp, dest); }
        // Unknown fields captured on read follow the two known fields.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads one wheel result using the same lazy-creation pattern as the outer message. A field
    /// that is absent keeps whatever value the target already had, or the type's default for a new
    /// instance.
    /// </summary>
    private static dkprotocol.SpinGamblingWheelResult.GamblingWheelResult Read(dkprotocol.SpinGamblingWheelResult.GamblingWheelResult obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber) {
                case 1: {
                    if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult.GamblingWheelResult();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    // ReadBoolean turns the varint into wheel_active, where zero is false.
                    obj.wheel_active = source.ReadBoolean();
                  break;
                }
                case 2: {
                    if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult.GamblingWheelResult();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    // result_index is read as an unsigned 32-bit varint, so it cannot come back
                    // negative.
                    obj.result_index = source.ReadUInt32();
                  break;
                }
                default: {
                    if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult.GamblingWheelResult();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    source.AppendExtensionData(obj);
                  break;
                }
            }
        }
        if (obj==null) {var tmp = new dkprotocol.SpinGamblingWheelResult.GamblingWheelResult();
             ProtoBuf.ProtoReader.NoteObject(tmp, source);
             obj=tmp;
        }
        return obj;
    }
    /// <summary>
    /// Writes a support ticket. Fields 1, 7 and 8 are written every time. String fields 2 to 6 are
    /// skipped when null. Fields 9 to 15 are written only when their matching Specified flag is
    /// set.
    /// </summary>
    private static void Write(dkprotocol.SubmitCSTicket obj, ProtoBuf.ProtoWriter dest)
    {
        // As with the other messages, a subclass instance throws here rather than being written as
        // the base type.
        if (obj.GetType() != typeof(dkprotocol.SubmitCSTicket)) ThrowUnexpectedSubtype(typeof(dkprotocol.SubmitCSTicket), obj.GetType());
        {var tmp = obj.issue_type; ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	// issue_type is converted to fixed wire numbers 1 to 5 by name, not by the C# enum's
        	// numeric value. For example, TICKET_TYPE_HARASSMENT_REPORT goes on the wire as varint
        	// 3, and the Read case for 3 turns it back into the same member.
        	case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_STORE_PURCHASE_ISSUE: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_SPEND_ISSUE: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
            case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT: ProtoBuf.ProtoWriter.WriteInt32(5, dest);break;
            // A value not named in the switch, such as an integer cast to CSTicketType, throws and
            // aborts the write.
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // A null string omits its field entirely. On read, a missing field leaves the property as
        // it was, so null on a fresh object survives a round trip.
        if (obj.e_mail != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.e_mail, dest);}
        if (obj.hardware != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.hardware, dest);}
        if (obj.time_zone != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.time_zone, dest);}
        if (obj.language != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.language, dest);}
        if (obj.client_version != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.client_version, dest);}
        {var tmp = obj.platform; ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	// platform is written on every call with wire numbers 1 to 4, and an unnamed value
        	// throws. mobile_id after it uses the Fixed64 wire type, so it always takes eight
        	// bytes regardless of size.
        	case dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_APPLE: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_GOOGLE: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_AMAZON: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            case dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_UNKNOWN: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
            // Like issue_type, a platform value outside the four named members throws instead of
            // writing a number.
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        {long tmp = obj.mobile_id; ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Fixed64, dest); ProtoBuf.ProtoWriter.WriteInt64(tmp, dest); }
        // description needs both descriptionSpecified set and a non-null value. A Specified flag
        // with a null string writes nothing.
        if (obj.descriptionSpecified) { string tmp = obj.description; if (tmp != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(tmp, dest); } }
        // store_issue_type is written only when store_issue_typeSpecified is true, mapped to 1 to
        // 6. The flag, not the enum value, decides whether field 10 appears.
        if (obj.store_issue_typeSpecified) { var tmp = obj.store_issue_type; ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_GEMS: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_BOOSTS: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_IMPS: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RESOURCES: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
            case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RUSH: ProtoBuf.ProtoWriter.WriteInt32(5, dest);break;
            case dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RAID: ProtoBuf.ProtoWriter.WriteInt32(6, dest);break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // spend_issue_type maps four members to 1 to 4 under field 11, gated by its Specified
        // flag.
        if (obj.spend_issue_typeSpecified) { var tmp = obj.spend_issue_type; ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	case dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_ROOM_TRAP: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_SPELL: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_MINION: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            case dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_RAID: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // harassment_type uses field 12 with six members numbered 1 to 6, written only when
        // harassment_typeSpecified is set.
        if (obj.harassment_typeSpecified) { var tmp = obj.harassment_type; ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_VIOLENCE: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_TERRORISM: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_SUICIDE: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_ENDANGERMENT: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
            case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_SOLICITATION: ProtoBuf.ProtoWriter.WriteInt32(5, dest);break;
            case dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_GENERAL: ProtoBuf.ProtoWriter.WriteInt32(6, dest);break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // offensive_content_type uses field 13 with two members, 1 and 2, gated by its Specified
        // flag.
        if (obj.offensive_content_typeSpecified) { var tmp = obj.offensive_content_type; ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	case dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_BAD_DUNGEON_NAME: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_GENERAL: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // feedback_type uses field 14 with three members, 1 to 3, gated by its Specified flag.
        if (obj.feedback_typeSpecified) { var tmp = obj.feedback_type; ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, dest); switch (tmp) {
        	case dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_BUG_REPORT: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
            case dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_POSITIVE: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
            case dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_NEGATIVE: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp); break; 
        } }
        // target_dungeon_name follows the same rule as description: its flag must be set and the
        // value must be non-null.
        if (obj.target_dungeon_nameSpecified) { string tmp = obj.target_dungeon_name; if (tmp != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(tmp, dest); } }
        // Extension data from a previous read is written last, after field 15.
        ProtoBuf.ProtoWriter.AppendExtensionData(obj, dest);
    }
    /// <summary>
    /// Reads a ticket field by field into the given or lazily created object. Each case that reads
    /// an optional field also sets that field's Specified flag, so a later Write emits the field
    /// again.
    /// </summary>
    private static dkprotocol.SubmitCSTicket Read(dkprotocol.SubmitCSTicket obj, ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber) {
                case 1: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        // The switch is the reverse of the write mapping. Wire numbers 1 to 5
                        // select a CSTicketType member by name.
                        case 1: obj.issue_type = dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_STORE_PURCHASE_ISSUE; break;
                        case 2: obj.issue_type = dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_SPEND_ISSUE; break;
                        case 3: obj.issue_type = dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT; break;
                        case 4: obj.issue_type = dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT; break;
                        case 5: obj.issue_type = dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT; break;
                        // A ticket type number outside 1 to 5, such as 0 or 6, throws instead of
                        // storing an unnamed enum value.
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.CSTicketType), tmp); break;
                    } }
                  break;
                }
                // Fields 2 to 6 are plain strings. A null result from ReadString would leave the
                // property unchanged rather than clearing it.
                case 2: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.e_mail = tmp;}
                  break;
                }
                case 3: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.hardware = tmp;}
                  break;
                }
                case 4: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.time_zone = tmp;}
                  break;
                }
                case 5: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.language = tmp;}
                  break;
                }
                case 6: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.client_version = tmp;}
                  break;
                }
                case 7: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_APPLE; break;
                        case 2: obj.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_GOOGLE; break;
                        case 3: obj.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_AMAZON; break;
                        case 4: obj.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_UNKNOWN; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.PlatformType), tmp); break;
                    } }
                  break;
                }
                case 8: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    // mobile_id is read with ReadInt64, which follows the wire type in the header;
                    // Write sends it as Fixed64.
                    obj.mobile_id = source.ReadInt64();
                  break;
                }
                case 9: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.description = tmp;}
                    // The flag is set even when no string was assigned, so the Specified flag
                    // records that field 9 was present.
                    obj.descriptionSpecified = true;
                  break;
                }
                case 10: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_GEMS; break;
                        case 2: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_BOOSTS; break;
                        case 3: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_IMPS; break;
                        case 4: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RESOURCES; break;
                        case 5: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RUSH; break;
                        case 6: obj.store_issue_type = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RAID; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.StoreIssueType), tmp); break;
                    } }
                    // store_issue_typeSpecified is set only after a value from 1 to 6 has been
                    // stored; any other number throws before this line.
                    obj.store_issue_typeSpecified = true;
                  break;
                }
                case 11: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.spend_issue_type = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_ROOM_TRAP; break;
                        case 2: obj.spend_issue_type = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_SPELL; break;
                        case 3: obj.spend_issue_type = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_MINION; break;
                        case 4: obj.spend_issue_type = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_RAID; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.SpendIssueType), tmp); break;
                    } }
                    // The spend flag is set after a successful mapping of values 1 to 4.
                    obj.spend_issue_typeSpecified = true;
                  break;
                }
                case 12: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_VIOLENCE; break;
                        case 2: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_TERRORISM; break;
                        case 3: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_SUICIDE; break;
                        case 4: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_ENDANGERMENT; break;
                        case 5: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_SOLICITATION; break;
                        case 6: obj.harassment_type = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_GENERAL; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.HarassmentType), tmp); break;
                    } }
                    // The harassment flag follows the same order: map the value, then mark it
                    // present.
                    obj.harassment_typeSpecified = true;
                  break;
                }
                case 13: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.offensive_content_type = dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_BAD_DUNGEON_NAME; break;
                        case 2: obj.offensive_content_type = dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_GENERAL; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.OffensiveContentType), tmp); break;
                    } }
                    // The offensive content flag is set only after value 1 or 2 has been read.
                    obj.offensive_content_typeSpecified = true;
                  break;
                }
                case 14: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {int tmp = source.ReadInt32(); switch (tmp) {
                        case 1: obj.feedback_type = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_BUG_REPORT; break;
                        case 2: obj.feedback_type = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_POSITIVE; break;
                        case 3: obj.feedback_type = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_NEGATIVE; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.SubmitCSTicket.FeedbackType), tmp); break;
                    } }
                    // The feedback flag is set only after values 1 to 3 have been mapped.
                    obj.feedback_typeSpecified = true;
                  break;
                }
                case 15: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    {string tmp = source.ReadString(); if (tmp!=null) obj.target_dungeon_name = tmp;}
                    // target_dungeon_name is marked present on arrival, mirroring the description
                    // case.
                    obj.target_dungeon_nameSpecified = true;
                  break;
                }
                default: {
                    if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
                    ProtoBuf.ProtoReader.NoteObject(tmp, source);
                    obj=tmp;
                    }
                    source.AppendExtensionData(obj);
                  break;
                }
            }
        }
        // A ticket with no fields comes back as a new registered instance with default values and
        // every Specified flag false.
        if (obj==null) {var tmp = new dkprotocol.SubmitCSTicket();
             ProtoBuf.ProtoReader.NoteObject(tmp, source);
             obj=tmp;
        }
        return obj;
    }
    /// <summary>
    /// Writes a bare CSTicketType as field 1 with the same 1 to 5 numbering used for issue_type
    /// inside the ticket. An unnamed value throws.
    /// </summary>
    private static void Write(dkprotocol.SubmitCSTicket.CSTicketType obj, ProtoBuf.ProtoWriter dest) { ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest); switch (obj) {
    	case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_STORE_PURCHASE_ISSUE: ProtoBuf.ProtoWriter.WriteInt32(1, dest);break;
        case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_SPEND_ISSUE: ProtoBuf.ProtoWriter.WriteInt32(2, dest);break;
        case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT: ProtoBuf.ProtoWriter.WriteInt32(3, dest);break;
        case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT: ProtoBuf.ProtoWriter.WriteInt32(4, dest);break;
        case dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT: ProtoBuf.ProtoWriter.WriteInt32(5, dest);break;
        default: ProtoBuf.ProtoWriter.ThrowEnumException(dest, obj); break; 
    } }
}
