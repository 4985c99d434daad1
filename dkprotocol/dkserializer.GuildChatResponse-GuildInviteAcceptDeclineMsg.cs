/*
 * Reads and writes several guild protocol messages and their enums in protobuf wire format, as
 * members of the partial dkserializer type model. Each message Read loops over field headers until
 * ReadFieldHeader returns 0. It creates the instance on the first field it sees and picks a branch
 * by field number, storing fields it does not recognize as extension data on the instance. Each
 * message Write appends that extension data after the known fields, so unknown fields survive a
 * read-write round trip. Enum values travel as varint Int32 and are checked against a fixed set of
 * allowed values in both directions, throwing on anything else. Optional numbers are paired with a
 * ...Specified flag that Write checks before emitting the field and Read sets when the field
 * arrives.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Decodes a GuildChatResponse by merging fields into instance, or into a new object when
    /// instance is null. Fields 1, 2 and 3 map to the status, chatVersion and the event list, and
    /// anything else is kept as extension data.
    /// </summary>
    private static dkprotocol.GuildChatResponse Read(dkprotocol.GuildChatResponse instance, global::ProtoBuf.ProtoReader source)
    {
        // status is declared outside the loop and assigned on every field 1, so if field 1 repeats
        // in the stream the last occurrence wins, as protobuf requires for scalar fields.
        dkprotocol.GuildChatResponse.ResponseStatus status = default(dkprotocol.GuildChatResponse.ResponseStatus);
        int num;
        // ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends
        // the loop. The field number is the header with the wire type stripped, e.g. header byte
        // 0x10 gives field 2 with varint encoding.
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    // The object is created only when the first field arrives, and NoteObject
                    // registers it with the reader for reference tracking. The same guard repeats
                    // in every branch because any field may come first.
                    if (instance == null) { instance = new dkprotocol.GuildChatResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    dkprotocol.GuildChatResponse target = instance;
                    // Only the values 0 to 9 are accepted. For example, a stored 10 reaches the
                    // default branch, and ThrowEnumException aborts the whole read, so
                    // target.status is never set to an unlisted number.
                    int val = source.ReadInt32();
                    switch (val)
                    {
                        case 0: status = (dkprotocol.GuildChatResponse.ResponseStatus)0; break;
                        case 1: status = (dkprotocol.GuildChatResponse.ResponseStatus)1; break;
                        case 2: status = (dkprotocol.GuildChatResponse.ResponseStatus)2; break;
                        case 3: status = (dkprotocol.GuildChatResponse.ResponseStatus)3; break;
                        case 4: status = (dkprotocol.GuildChatResponse.ResponseStatus)4; break;
                        case 5: status = (dkprotocol.GuildChatResponse.ResponseStatus)5; break;
                        case 6: status = (dkprotocol.GuildChatResponse.ResponseStatus)6; break;
                        case 7: status = (dkprotocol.GuildChatResponse.ResponseStatus)7; break;
                        case 8: status = (dkprotocol.GuildChatResponse.ResponseStatus)8; break;
                        case 9: status = (dkprotocol.GuildChatResponse.ResponseStatus)9; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.GuildChatResponse.ResponseStatus), val); break;
                    }
                    target.status = status;
                }
                break;
                case 2:
                {
                    if (instance == null) { instance = new dkprotocol.GuildChatResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    // chatVersion is optional: setting chatVersionSpecified records that it was
                    // present on the wire, which distinguishes an explicit 0 from an absent field.
                    instance.chatVersion = source.ReadUInt32();
                    instance.chatVersionSpecified = true;
                }
                break;
                case 3:
                {
                    if (instance == null) { instance = new dkprotocol.GuildChatResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    // The event list is taken from the instance, so when merging into an existing
                    // object new events are appended after the ones it already holds.
                    System.Collections.Generic.List<global::dkprotocol.GuildChatEvent> events = instance.eventList;
                    if(events == null)
                    {
                        events = new System.Collections.Generic.List<global::dkprotocol.GuildChatEvent>();
                    }
                    int fieldNumber;
                    // Repeated field 3 is read as a run. After each element, TryReadFieldHeader
                    // consumes the next header only if it carries the same field number, so
                    // adjacent events stay in this inner loop and any other field falls back to
                    // the outer switch.
                    fieldNumber = source.FieldNumber; do {
                    System.Collections.Generic.List<global::dkprotocol.GuildChatEvent> targetList = events;
                    // Each event is a length-prefixed sub-message. StartSubItem limits the reader
                    // to its bytes, and EndSubItem checks that the nested Read stopped exactly at
                    // that boundary before the outer message continues.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // Passing null makes the GuildChatEvent reader build a fresh object for each
                    // element instead of merging into a previous one.
                    global::dkprotocol.GuildChatEvent chatEvent = dkserializer.Read((dkprotocol.GuildChatEvent)null, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    // Events are added in the order they appear on the wire.
                    targetList.Add(chatEvent);
                    } while (source.TryReadFieldHeader(fieldNumber));
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildChatResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    // Unknown field numbers are not dropped: the raw field is copied into the
                    // instance's extension storage, which needs the type to implement IExtensible.
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        // Covers an empty message, where the loop body never ran, so callers never get null back.
        if (instance == null) { instance = new dkprotocol.GuildChatResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes a standalone ResponseStatus as field 1 with varint encoding. For example, status 3
    /// produces header byte 0x08, which is (1 &lt;&lt; 3) | 0, followed by 0x03. Values outside 0
    /// to 9 throw instead of being written.
    /// </summary>
    private static void Write(dkprotocol.GuildChatResponse.ResponseStatus value, global::ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (value)
        {
            case (dkprotocol.GuildChatResponse.ResponseStatus)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)2: ProtoBuf.ProtoWriter.WriteInt32(2, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)3: ProtoBuf.ProtoWriter.WriteInt32(3, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)4: ProtoBuf.ProtoWriter.WriteInt32(4, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)5: ProtoBuf.ProtoWriter.WriteInt32(5, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)6: ProtoBuf.ProtoWriter.WriteInt32(6, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)7: ProtoBuf.ProtoWriter.WriteInt32(7, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)8: ProtoBuf.ProtoWriter.WriteInt32(8, dest); break;
            case (dkprotocol.GuildChatResponse.ResponseStatus)9: ProtoBuf.ProtoWriter.WriteInt32(9, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)value); break;
        }
    }
    /// <summary>
    /// Reads a standalone ResponseStatus varint. The value parameter is not used, and the result is
    /// one of 0 to 9 or an exception.
    /// </summary>
    private static dkprotocol.GuildChatResponse.ResponseStatus Read(dkprotocol.GuildChatResponse.ResponseStatus value, global::ProtoBuf.ProtoReader source)
    {
        int val = source.ReadInt32();
        switch (val)
        {
            case 0: return (dkprotocol.GuildChatResponse.ResponseStatus)0;
            case 1: return (dkprotocol.GuildChatResponse.ResponseStatus)1;
            case 2: return (dkprotocol.GuildChatResponse.ResponseStatus)2;
            case 3: return (dkprotocol.GuildChatResponse.ResponseStatus)3;
            case 4: return (dkprotocol.GuildChatResponse.ResponseStatus)4;
            case 5: return (dkprotocol.GuildChatResponse.ResponseStatus)5;
            case 6: return (dkprotocol.GuildChatResponse.ResponseStatus)6;
            case 7: return (dkprotocol.GuildChatResponse.ResponseStatus)7;
            case 8: return (dkprotocol.GuildChatResponse.ResponseStatus)8;
            case 9: return (dkprotocol.GuildChatResponse.ResponseStatus)9;
            default: source.ThrowEnumException(typeof(dkprotocol.GuildChatResponse.ResponseStatus), val); break;
        }
        // Reached only if ThrowEnumException returns. C# requires a value on every path, so the
        // enum's default is returned.
        return default(dkprotocol.GuildChatResponse.ResponseStatus);
    }
    /// <summary>
    /// Writes a standalone GuildChatType as field 1, accepting only the values 0 and 1.
    /// </summary>
    private static void Write(dkprotocol.GuildChatType value, global::ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (value)
        {
            case (dkprotocol.GuildChatType)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildChatType)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)value); break;
        }
    }
    /// <summary>
    /// Reads a GuildChatType varint. Any value other than 0 or 1 throws, e.g. 2 is rejected rather
    /// than cast.
    /// </summary>
    private static dkprotocol.GuildChatType Read(dkprotocol.GuildChatType value, global::ProtoBuf.ProtoReader source)
    {
        int val = source.ReadInt32();
        switch (val)
        {
            case 0: return (dkprotocol.GuildChatType)0;
            case 1: return (dkprotocol.GuildChatType)1;
            default: source.ThrowEnumException(typeof(dkprotocol.GuildChatType), val); break;
        }
        return default(dkprotocol.GuildChatType);
    }
    /// <summary>
    /// Encodes a GuildCreatureCount in this order: field 1 string only when non-null, field 2 count
    /// always, field 3 only when its Specified flag is set, then any retained unknown fields.
    /// </summary>
    private static void Write(dkprotocol.GuildCreatureCount value, global::ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted. A subclass could carry fields the model does not know,
        // so ThrowUnexpectedSubtype rejects it before anything is written.
        if(((object)value).GetType() != typeof(dkprotocol.GuildCreatureCount)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildCreatureCount), ((object)value).GetType()); string creatureType = value.creature_type;
        // A null creature_type is omitted entirely, so a reader merging into an object keeps its
        // current value. An empty string is still written, as header 0x0A with length 0.
        if(creatureType != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(creatureType, dest);
        }
        uint creatureCount = value.creature_count;
        // creature_count has no Specified flag and is written even when it is 0, costing two
        // bytes, 0x10 0x00.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteUInt32(creatureCount, dest);
        // traveling_count is written only when flagged. For example, traveling_count 5 with the
        // flag false emits nothing for field 3, and with the flag true it emits 0x18 0x05.
        if(value.traveling_countSpecified)
        {
            uint travelingCount = value.traveling_count;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteUInt32(travelingCount, dest);
        }
        // Extension data captured by an earlier Read is appended after the known fields, so
        // unknown fields survive a read-write round trip.
        global::ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)value, dest);
    }
    /// <summary>
    /// Decodes a GuildCreatureCount, merging into instance when one is given and otherwise creating
    /// one on the first field or at the end.
    /// </summary>
    private static dkprotocol.GuildCreatureCount Read(dkprotocol.GuildCreatureCount instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    if (instance == null) { instance = new dkprotocol.GuildCreatureCount(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    string creatureType = source.ReadString();
                    // A null string leaves the current creature_type unchanged instead of clearing
                    // it.
                    if(creatureType != null)
                    {
                        instance.creature_type = creatureType;
                    }
                }
                break;
                case 2:
                {
                    if (instance == null) { instance = new dkprotocol.GuildCreatureCount(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    instance.creature_count = source.ReadUInt32();
                }
                break;
                case 3:
                {
                    if (instance == null) { instance = new dkprotocol.GuildCreatureCount(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    // Setting traveling_countSpecified alongside the value makes a later Write
                    // emit field 3 again, even when the value read was 0.
                    instance.traveling_count = source.ReadUInt32();
                    instance.traveling_countSpecified = true;
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildCreatureCount(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        if (instance == null) { instance = new dkprotocol.GuildCreatureCount(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Encodes GuildDefenderKilled as an optional name in field 1 followed by any retained unknown
    /// fields. A null name writes no field, so the message can be empty.
    /// </summary>
    private static void Write(dkprotocol.GuildDefenderKilled value, global::ProtoBuf.ProtoWriter dest)
    {
        if(((object)value).GetType() != typeof(dkprotocol.GuildDefenderKilled)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildDefenderKilled), ((object)value).GetType()); string name = value.name;
        if(name != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(name, dest);
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)value, dest);
    }
    /// <summary>
    /// Decodes GuildDefenderKilled. Only field 1 is known, every other field goes to extension
    /// data, and an empty message still yields a new object.
    /// </summary>
    private static dkprotocol.GuildDefenderKilled Read(dkprotocol.GuildDefenderKilled instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDefenderKilled(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    string name = source.ReadString();
                    // A null string is skipped, so an existing name on a merged instance is kept.
                    if(name != null)
                    {
                        instance.name = name;
                    }
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDefenderKilled(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        if (instance == null) { instance = new dkprotocol.GuildDefenderKilled(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Encodes GuildDonateGoldRequest with amount always present as field 1 varint, even when 0,
    /// followed by extension data.
    /// </summary>
    private static void Write(dkprotocol.GuildDonateGoldRequest value, global::ProtoBuf.ProtoWriter dest)
    {
        if(((object)value).GetType() != typeof(dkprotocol.GuildDonateGoldRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildDonateGoldRequest), ((object)value).GetType()); uint amount = value.amount;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteUInt32(amount, dest);
        global::ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)value, dest);
    }
    /// <summary>
    /// Decodes GuildDonateGoldRequest. Each field 1 overwrites amount, so the last value wins, and
    /// an absent field leaves amount as the object held it.
    /// </summary>
    private static dkprotocol.GuildDonateGoldRequest Read(dkprotocol.GuildDonateGoldRequest instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldRequest(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    instance.amount = source.ReadUInt32();
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldRequest(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        if (instance == null) { instance = new dkprotocol.GuildDonateGoldRequest(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Encodes GuildDonateGoldResponse. status is always written as field 1 and limited to 0 to 8.
    /// total_gold_donated (field 2) and unlocked_guild_level (field 3) are written only when their
    /// Specified flags are set.
    /// </summary>
    private static void Write(dkprotocol.GuildDonateGoldResponse value, global::ProtoBuf.ProtoWriter dest)
    {
        if(((object)value).GetType() != typeof(dkprotocol.GuildDonateGoldResponse)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildDonateGoldResponse), ((object)value).GetType()); dkprotocol.GuildDonateGoldResponse.ResponseStatus status = value.status;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        // This status set stops at 8, one short of the chat response's range, so a status of 9
        // throws here.
        switch (status)
        {
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)2: ProtoBuf.ProtoWriter.WriteInt32(2, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)3: ProtoBuf.ProtoWriter.WriteInt32(3, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)4: ProtoBuf.ProtoWriter.WriteInt32(4, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)5: ProtoBuf.ProtoWriter.WriteInt32(5, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)6: ProtoBuf.ProtoWriter.WriteInt32(6, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)7: ProtoBuf.ProtoWriter.WriteInt32(7, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)8: ProtoBuf.ProtoWriter.WriteInt32(8, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)status); break;
        }
        if(value.total_gold_donatedSpecified)
        {
            uint totalGoldDonated = value.total_gold_donated;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteUInt32(totalGoldDonated, dest);
        }
        if(value.unlocked_guild_levelSpecified)
        {
            uint unlockedGuildLevel = value.unlocked_guild_level;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteUInt32(unlockedGuildLevel, dest);
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)value, dest);
    }
    /// <summary>
    /// Decodes GuildDonateGoldResponse. Field 1 is checked against 0 to 8, and the two optional
    /// counts set their Specified flags so that absence and 0 stay distinguishable.
    /// </summary>
    private static dkprotocol.GuildDonateGoldResponse Read(dkprotocol.GuildDonateGoldResponse instance, global::ProtoBuf.ProtoReader source)
    {
        dkprotocol.GuildDonateGoldResponse.ResponseStatus status = default(dkprotocol.GuildDonateGoldResponse.ResponseStatus);
        int num;
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    dkprotocol.GuildDonateGoldResponse target = instance;
                    int val = source.ReadInt32();
                    switch (val)
                    {
                        case 0: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)0; break;
                        case 1: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)1; break;
                        case 2: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)2; break;
                        case 3: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)3; break;
                        case 4: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)4; break;
                        case 5: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)5; break;
                        case 6: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)6; break;
                        case 7: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)7; break;
                        case 8: status = (dkprotocol.GuildDonateGoldResponse.ResponseStatus)8; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.GuildDonateGoldResponse.ResponseStatus), val); break;
                    }
                    target.status = status;
                }
                break;
                case 2:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    // Marking the field as specified makes a later Write send it back, e.g. a
                    // received total of 0 is re-emitted as 0x10 0x00.
                    instance.total_gold_donated = source.ReadUInt32();
                    instance.total_gold_donatedSpecified = true;
                }
                break;
                case 3:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    instance.unlocked_guild_level = source.ReadUInt32();
                    instance.unlocked_guild_levelSpecified = true;
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildDonateGoldResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        if (instance == null) { instance = new dkprotocol.GuildDonateGoldResponse(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Standalone form of the donate status, written as field 1 varint with the same 0 to 8 range
    /// as the message writer.
    /// </summary>
    private static void Write(dkprotocol.GuildDonateGoldResponse.ResponseStatus value, global::ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (value)
        {
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)2: ProtoBuf.ProtoWriter.WriteInt32(2, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)3: ProtoBuf.ProtoWriter.WriteInt32(3, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)4: ProtoBuf.ProtoWriter.WriteInt32(4, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)5: ProtoBuf.ProtoWriter.WriteInt32(5, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)6: ProtoBuf.ProtoWriter.WriteInt32(6, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)7: ProtoBuf.ProtoWriter.WriteInt32(7, dest); break;
            case (dkprotocol.GuildDonateGoldResponse.ResponseStatus)8: ProtoBuf.ProtoWriter.WriteInt32(8, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)value); break;
        }
    }
    /// <summary>
    /// Reads a standalone donate status. The value argument is ignored, and anything outside 0 to 8
    /// throws.
    /// </summary>
    private static dkprotocol.GuildDonateGoldResponse.ResponseStatus Read(dkprotocol.GuildDonateGoldResponse.ResponseStatus value, global::ProtoBuf.ProtoReader source)
    {
        int val = source.ReadInt32();
        switch (val)
        {
            case 0: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)0;
            case 1: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)1;
            case 2: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)2;
            case 3: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)3;
            case 4: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)4;
            case 5: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)5;
            case 6: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)6;
            case 7: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)7;
            case 8: return (dkprotocol.GuildDonateGoldResponse.ResponseStatus)8;
            default: source.ThrowEnumException(typeof(dkprotocol.GuildDonateGoldResponse.ResponseStatus), val); break;
        }
        return default(dkprotocol.GuildDonateGoldResponse.ResponseStatus);
    }
    /// <summary>
    /// Encodes GuildInviteAcceptDeclineMsg. action is always written as field 1 and must be 0 or 1,
    /// followed by retained unknown fields.
    /// </summary>
    private static void Write(dkprotocol.GuildInviteAcceptDeclineMsg value, global::ProtoBuf.ProtoWriter dest)
    {
        if(((object)value).GetType() != typeof(dkprotocol.GuildInviteAcceptDeclineMsg)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildInviteAcceptDeclineMsg), ((object)value).GetType()); dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline action = value.action;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (action)
        {
            case (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)action); break;
        }
        global::ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible)value, dest);
    }
    /// <summary>
    /// Decodes GuildInviteAcceptDeclineMsg. An action other than 0 or 1 throws, and without field 1
    /// the object's action is left as it was created or passed in.
    /// </summary>
    private static dkprotocol.GuildInviteAcceptDeclineMsg Read(dkprotocol.GuildInviteAcceptDeclineMsg instance, global::ProtoBuf.ProtoReader source)
    {
        dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline action = default(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline);
        int num;
        while((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                {
                    if (instance == null) { instance = new dkprotocol.GuildInviteAcceptDeclineMsg(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    dkprotocol.GuildInviteAcceptDeclineMsg target = instance;
                    int val = source.ReadInt32();
                    switch (val)
                    {
                        case 0: action = (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)0; break;
                        case 1: action = (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)1; break;
                        default: source.ThrowEnumException(typeof(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline), val); break;
                    }
                    // The checked action is stored on the instance. Because the local outlives the
                    // loop, a repeated field 1 overwrites it with the last value.
                    target.action = action;
                }
                break;
                default:
                {
                    if (instance == null) { instance = new dkprotocol.GuildInviteAcceptDeclineMsg(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
                    source.AppendExtensionData((ProtoBuf.IExtensible)instance);
                }
                break;
            }
        }
        if (instance == null) { instance = new dkprotocol.GuildInviteAcceptDeclineMsg(); ProtoBuf.ProtoReader.NoteObject((object)instance, source); }
        return instance;
    }
    /// <summary>
    /// Writes a standalone AcceptDecline as field 1 varint. Only 0 and 1 are written; any other
    /// value throws.
    /// </summary>
    private static void Write(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline value, global::ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (value)
        {
            case (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)0: ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
            case (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)1: ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
            default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, (object)value); break;
        }
    }
    /// <summary>
    /// Reads a standalone AcceptDecline, ignoring the value argument. 0 and 1 are returned as is
    /// and anything else throws.
    /// </summary>
    private static dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline Read(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline value, global::ProtoBuf.ProtoReader source)
    {
        int val = source.ReadInt32();
        switch (val)
        {
            case 0: return (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)0;
            case 1: return (dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline)1;
            default: source.ThrowEnumException(typeof(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline), val); break;
        }
        return default(dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline);
    }
}
