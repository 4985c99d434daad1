/*
 * Converts several protocol message types to and from the protobuf wire format using
 * protobuf-net's low-level ProtoReader and ProtoWriter. Each message type has a static Read, and
 * several also have a Write; all share the same two names, so the right one is chosen by argument
 * type. Each Read loops over field headers until the reader reports the end of the current
 * message. It creates the target object lazily on the first field, or at the end if no field
 * arrived, and turns enum wire integers into named values through explicit switches. Each Write
 * emits known fields in field-number order, then re-emits any unknown fields kept from an earlier
 * read. Nested and repeated messages are framed by StartSubItem/EndSubItem pairs around a
 * recursive Read or Write for the child type, and each pair must stay balanced for the reader or
 * writer to stay positioned correctly.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
///  Serialization/deserialization of protocol messages
/// </summary>
public sealed partial class dkserializer : TypeModel
{
    /// <summary>
    /// Reads one TournamentStatusResponse from the current message or sub-item. A non-null instance
    /// is filled in place, so fields already set survive unless the stream repeats them. A null
    /// instance is replaced by a new object on the first field seen.
    /// </summary>
    private static dkprotocol.TournamentStatusResponse Read(dkprotocol.TournamentStatusResponse instance, ProtoReader source)
    {
        int i;
        // ReadFieldHeader gives the next field number, or 0 when the current message or sub-item
        // is exhausted, which ends the loop.
        while ((i = source.ReadFieldHeader()) > 0)
        {
            switch (i)
            {
                case 1:
                    {
                        // The object is created only when a field actually arrives, and NoteObject
                        // registers it with the reader for reference tracking. The same guard
                        // repeats in every case because the fields may come in any order.
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        dkprotocol.TournamentStatusResponse.ResponseStatus value;
                        int wireValue = source.ReadInt32();
                        // Only wire values 1 and 2 are accepted. For example, 2 becomes
                        // NO_ACTIVE_TOURNAMENT, while 0 or 3 fall to the default branch and raise
                        // an enum exception.
                        switch (wireValue)
                        {
                            case 1: value = dkprotocol.TournamentStatusResponse.ResponseStatus.SUCCESS; break;
                            case 2: value = dkprotocol.TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT; break;
                            // ThrowEnumException raises an exception, so the assignment after it
                            // only keeps value definitely assigned for C#.
                            default: source.ThrowEnumException(typeof(dkprotocol.TournamentStatusResponse.ResponseStatus), wireValue); value = default(dkprotocol.TournamentStatusResponse.ResponseStatus); break;
                        }
                        instance.response_status = value;
                        break;
                    }
                case 2:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.tournament_id = source.ReadUInt32();
                        // The Specified flag records that field 2 was present on the wire, so a
                        // tournament_id of 0 that was sent can be told apart from one that was
                        // never sent.
                        instance.tournament_idSpecified = true;
                        break;
                    }
                case 3:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        dkprotocol.TournamentState value;
                        int wireValue = source.ReadInt32();
                        // Wire values 1 to 5 map in order onto the tournament states. For example,
                        // 3 gives TOURNAMENT_ACTIVE and 5 gives TOURNAMENT_NONE; 0 or 6 throw.
                        switch (wireValue)
                        {
                            case 1: value = dkprotocol.TournamentState.TOURNAMENT_QUALIFYING; break;
                            case 2: value = dkprotocol.TournamentState.TOURNAMENT_QUALIFIED; break;
                            case 3: value = dkprotocol.TournamentState.TOURNAMENT_ACTIVE; break;
                            case 4: value = dkprotocol.TournamentState.TOURNAMENT_CLOSED; break;
                            case 5: value = dkprotocol.TournamentState.TOURNAMENT_NONE; break;
                            default: source.ThrowEnumException(typeof(dkprotocol.TournamentState), wireValue); value = default(dkprotocol.TournamentState); break;
                        }
                        instance.state = value;
                        instance.stateSpecified = true;
                        break;
                    }
                case 4:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        // Read as a signed 64-bit varint; the same encoding is used for end_time
                        // in field 5.
                        instance.start_time = source.ReadInt64();
                        instance.start_timeSpecified = true;
                        break;
                    }
                case 5:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.end_time = source.ReadInt64();
                        instance.end_timeSpecified = true;
                        break;
                    }
                case 6:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.tournament_points = source.ReadUInt32();
                        instance.tournament_pointsSpecified = true;
                        break;
                    }
                case 7:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.bracket_id = source.ReadUInt32();
                        instance.bracket_idSpecified = true;
                        break;
                    }
                case 8:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.qualifer_threshold = source.ReadUInt32();
                        instance.qualifer_thresholdSpecified = true;
                        break;
                    }
                case 9:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.qualifer_seats_available = source.ReadUInt32();
                        instance.qualifer_seats_availableSpecified = true;
                        break;
                    }
                case 10:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.bracket_size = source.ReadUInt32();
                        instance.bracket_sizeSpecified = true;
                        break;
                    }
                case 11:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.elite_bracket_size = source.ReadUInt32();
                        instance.elite_bracket_sizeSpecified = true;
                        break;
                    }
                case 12:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        instance.elite_auto_qualify_count = source.ReadUInt32();
                        instance.elite_auto_qualify_countSpecified = true;
                        break;
                    }
                case 13:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        // Starts from the existing payout list when one is present, otherwise from
                        // a new empty list.
                        List<dkprotocol.TournamentPayout> list = instance.payout ?? new List<dkprotocol.TournamentPayout>();
                        // Saves the current field number (13) so the inner loop can keep consuming
                        // back-to-back repeats of the same field without returning to the outer
                        // switch.
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            // Each repeated element is a length-delimited TournamentPayout. The
                            // token from StartSubItem must be handed to EndSubItem, which closes
                            // the sub-item and returns the reader to the enclosing message.
                            SubItemToken item_token = ProtoReader.StartSubItem(source);
                            dkprotocol.TournamentPayout item = Read(default(dkprotocol.TournamentPayout), source);
                            ProtoReader.EndSubItem(item_token, source);
                            list.Add(item);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        break;
                    }
                case 14:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        // Same repeated-field pattern as field 13, for the elite payout entries.
                        List<dkprotocol.TournamentPayout> list0 = instance.elite_payout ?? new List<dkprotocol.TournamentPayout>();
                        int fieldNumber0 = source.FieldNumber;
                        do
                        {
                            SubItemToken item_token = ProtoReader.StartSubItem(source);
                            dkprotocol.TournamentPayout item = Read(default(dkprotocol.TournamentPayout), source);
                            ProtoReader.EndSubItem(item_token, source);
                            list0.Add(item);
                        } while (source.TryReadFieldHeader(fieldNumber0));
                        break;
                    }
                case 15:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        SubItemToken item_token = ProtoReader.StartSubItem(source);
                        // Passes the current lucky_break_payout into the nested Read, so a
                        // repeated field 15 merges into the object already read instead of
                        // starting fresh.
                        dkprotocol.TournamentPayout payout = Read(instance.lucky_break_payout, source);
                        ProtoReader.EndSubItem(item_token, source);
                        // The property is overwritten only when the nested read produced an
                        // object.
                        if (payout != null) { instance.lucky_break_payout = payout; }
                        break;
                    }
                case 16:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        // Repeated TournamentEntry messages under field 16 are consumed with the
                        // same loop as the payout lists.
                        List<dkprotocol.TournamentEntry> list0 = instance.last_season_winners ?? new List<dkprotocol.TournamentEntry>();
                        int fieldNumber0 = source.FieldNumber;
                        do
                        {
                            SubItemToken item_token = ProtoReader.StartSubItem(source);
                            dkprotocol.TournamentEntry item = Read(default(dkprotocol.TournamentEntry), source);
                            ProtoReader.EndSubItem(item_token, source);
                            list0.Add(item);
                        } while (source.TryReadFieldHeader(fieldNumber0));
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
                        // Unknown field numbers are stored as extension data on the instance, so a
                        // Write's AppendExtensionData call can emit them again instead of dropping
                        // them.
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        // A message with no fields at all still yields a fresh default object rather than null.
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TournamentStatusResponse(), source); }
        return instance;
    }
    /// <summary>
    /// Writes a standalone ResponseStatus as field 1: SUCCESS becomes 1 and NO_ACTIVE_TOURNAMENT
    /// becomes 2. Any other value, such as an integer cast to the enum, makes ThrowEnumException
    /// abort the write.
    /// </summary>
    private static void Write(dkprotocol.TournamentStatusResponse.ResponseStatus value, ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch (value)
        {
            case dkprotocol.TournamentStatusResponse.ResponseStatus.SUCCESS: ProtoWriter.WriteInt32(1, dest); break;
            case dkprotocol.TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT: ProtoWriter.WriteInt32(2, dest); break;
            default: ProtoWriter.ThrowEnumException(dest, value); break;
        }
    }
    /// <summary>
    /// Reads a standalone ResponseStatus using the same 1 and 2 mapping as the Write above. The
    /// value argument is not read; it only selects this overload.
    /// </summary>
    private static dkprotocol.TournamentStatusResponse.ResponseStatus Read(dkprotocol.TournamentStatusResponse.ResponseStatus value, ProtoReader source)
    {
        dkprotocol.TournamentStatusResponse.ResponseStatus result;
        int wireValue = source.ReadInt32();
        switch (wireValue)
        {
            case 1: result = dkprotocol.TournamentStatusResponse.ResponseStatus.SUCCESS; break;
            case 2: result = dkprotocol.TournamentStatusResponse.ResponseStatus.NO_ACTIVE_TOURNAMENT; break;
            default: source.ThrowEnumException(typeof(dkprotocol.TournamentStatusResponse.ResponseStatus), wireValue); result = default(dkprotocol.TournamentStatusResponse.ResponseStatus); break;
        }
        return result;
    }
    /// <summary>
    /// Writes a TrainCreature. An object whose runtime type is a subclass is rejected before
    /// anything is written, because only the exact type's fields are handled here.
    /// </summary>
    private static void Write(dkprotocol.TrainCreature instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.TrainCreature)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.TrainCreature), instance.GetType()); }
        // A null creature_type is left out of the output entirely rather than being written as an
        // empty string.
        if (instance.creature_type != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(instance.creature_type, dest);
        }
        // train_time is written unconditionally, so a value of 0 is still sent as field 2.
        long num = instance.train_time;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteInt64(num, dest);
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads a TrainCreature with the same lazy-creation and extension-data handling as the other
    /// Read methods.
    /// </summary>
    private static dkprotocol.TrainCreature Read(dkprotocol.TrainCreature instance, ProtoReader source)
    {
        int i;
        while ((i = source.ReadFieldHeader()) > 0)
        {
            switch (i)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TrainCreature(), source); }
                        string value = source.ReadString();
                        // The null check leaves any existing creature_type in place when the
                        // reader returns null.
                        if (value != null) { instance.creature_type = value; }
                        break;
                    }
                case 2:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TrainCreature(), source); }
                        instance.train_time = source.ReadInt64();
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TrainCreature(), source); }
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.TrainCreature(), source); }
        return instance;
    }
    /// <summary>
    /// Writes a TutorialRaidType as field 1 with a zero-based mapping: TUTORIAL_ATTACK_RAID becomes
    /// 0 and TUTORIAL_DEFENSE_RAID becomes 1.
    /// </summary>
    private static void Write(dkprotocol.TutorialRaidType value, ProtoWriter dest)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch (value)
        {
            case dkprotocol.TutorialRaidType.TUTORIAL_ATTACK_RAID: ProtoWriter.WriteInt32(0, dest); break;
            case dkprotocol.TutorialRaidType.TUTORIAL_DEFENSE_RAID: ProtoWriter.WriteInt32(1, dest); break;
            default: ProtoWriter.ThrowEnumException(dest, value); break;
        }
    }
    /// <summary>
    /// Each case returns directly, so no temporary is needed. For example, wire 1 yields
    /// TUTORIAL_DEFENSE_RAID, and wire 2 throws.
    /// </summary>
    private static dkprotocol.TutorialRaidType Read(dkprotocol.TutorialRaidType value, ProtoReader source)
    {
        int wireValue = source.ReadInt32();
        switch (wireValue)
        {
            case 0: return dkprotocol.TutorialRaidType.TUTORIAL_ATTACK_RAID;
            case 1: return dkprotocol.TutorialRaidType.TUTORIAL_DEFENSE_RAID;
            default: source.ThrowEnumException(typeof(dkprotocol.TutorialRaidType), wireValue); return default(dkprotocol.TutorialRaidType);
        }
    }
    /// <summary>
    /// Writes an UnlinkFacebookAccount whose only known field is facebook_id; it is skipped when
    /// null, followed by any preserved unknown fields.
    /// </summary>
    private static void Write(dkprotocol.UnlinkFacebookAccount instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.UnlinkFacebookAccount)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UnlinkFacebookAccount), instance.GetType()); }
        if (instance.facebook_id != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(instance.facebook_id, dest);
        }
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads an UnlinkFacebookAccount. Field 1 fills facebook_id, and every other field number goes
    /// to extension data.
    /// </summary>
    private static dkprotocol.UnlinkFacebookAccount Read(dkprotocol.UnlinkFacebookAccount instance, ProtoReader source)
    {
        int i;
        while ((i = source.ReadFieldHeader()) > 0)
        {
            switch (i)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UnlinkFacebookAccount(), source); }
                        string value = source.ReadString();
                        if (value != null) { instance.facebook_id = value; }
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UnlinkFacebookAccount(), source); }
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UnlinkFacebookAccount(), source); }
        return instance;
    }
    /// <summary>
    /// Writes an UpdateDigQueue. new_value is always emitted as field 1, so false is sent as varint
    /// 0 rather than omitted.
    /// </summary>
    private static void Write(dkprotocol.UpdateDigQueue instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.UpdateDigQueue)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UpdateDigQueue), instance.GetType()); }
        bool value = instance.new_value;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        ProtoWriter.WriteBoolean(value, dest);
        List<dkprotocol.Coordinates> items = instance.cube_positions;
        // A null cube_positions list writes nothing for field 2, which is the same output as an
        // empty list.
        if (items != null)
        {
            List<dkprotocol.Coordinates> list = items;
            foreach (var item in list)
            {
                // Each Coordinates element gets its own field 2 header, unpacked, with the
                // length-delimited wire type. This matches the repeated-header loop in the Read
                // below.
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                // The token ties the nested Coordinates Write to its length-delimited frame, and
                // EndSubItem completes that frame. The two calls must wrap exactly one element
                // each.
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads an UpdateDigQueue. Field 1 sets new_value, and field 2 gathers consecutive Coordinates
    /// sub-messages using the same loop as the tournament lists.
    /// </summary>
    private static dkprotocol.UpdateDigQueue Read(dkprotocol.UpdateDigQueue instance, ProtoReader source)
    {
        int num3;
        List<dkprotocol.Coordinates> coordinateses;
        int fieldNumber;
        SubItemToken coordinates;
        while ((num3 = source.ReadFieldHeader()) > 0)
        {
            switch (num3)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateDigQueue(), source); }
                        instance.new_value = source.ReadBoolean();
                        break;
                    }
                case 2:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateDigQueue(), source); }
                        coordinateses = instance.cube_positions ?? new List<dkprotocol.Coordinates>();
                        // Saves field number 2 so TryReadFieldHeader keeps pulling consecutive
                        // Coordinates entries until a different field appears.
                        fieldNumber = source.FieldNumber;
                        do
                        {
                            coordinates = ProtoReader.StartSubItem(source);
                            dkprotocol.Coordinates item = Read(default(dkprotocol.Coordinates), source);
                            ProtoReader.EndSubItem(coordinates, source);
                            coordinateses.Add(item);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateDigQueue(), source); }
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateDigQueue(), source); }
        return instance;
    }
    /// <summary>
    /// Writes an UpdateGamblingWheelSpins. spins is always written as an unsigned varint in field
    /// 1, even when it is 0, and is followed by any preserved unknown fields.
    /// </summary>
    private static void Write(dkprotocol.UpdateGamblingWheelSpins instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.UpdateGamblingWheelSpins)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UpdateGamblingWheelSpins), instance.GetType()); }
        uint value = instance.spins;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        ProtoWriter.WriteUInt32(value, dest);
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads an UpdateGamblingWheelSpins. Field 1 is read as an unsigned 32-bit varint into spins.
    /// </summary>
    private static dkprotocol.UpdateGamblingWheelSpins Read(dkprotocol.UpdateGamblingWheelSpins instance, ProtoReader source)
    {
        int i;
        while ((i = source.ReadFieldHeader()) > 0)
        {
            switch (i)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateGamblingWheelSpins(), source); }
                        instance.spins = source.ReadUInt32();
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateGamblingWheelSpins(), source); }
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpdateGamblingWheelSpins(), source); }
        return instance;
    }
    /// <summary>
    /// Writes an UpgradeAccount. The login method is always sent as field 1, and the two platform
    /// ids are sent as fields 2 and 3 only under the conditions below.
    /// </summary>
    private static void Write(dkprotocol.UpgradeAccount instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.UpgradeAccount)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UpgradeAccount), instance.GetType()); }
        dkprotocol.ClientLogin.LoginMethod loginMethod;
        string gameCenter;
        string googlePlay;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // Zero-based mapping shared with the Read below: DEVICE_ID 0, GAMECENTER 1, GOOGLEPLAY 2,
        // FACEBOOK 3, GUEST 4. Any other value throws before any id field is written.
        switch ((loginMethod = instance.login_method))
        {
            case dkprotocol.ClientLogin.LoginMethod.DEVICE_ID: ProtoWriter.WriteInt32(0, dest); break;
            case dkprotocol.ClientLogin.LoginMethod.GAMECENTER: ProtoWriter.WriteInt32(1, dest); break;
            case dkprotocol.ClientLogin.LoginMethod.GOOGLEPLAY: ProtoWriter.WriteInt32(2, dest); break;
            case dkprotocol.ClientLogin.LoginMethod.FACEBOOK: ProtoWriter.WriteInt32(3, dest); break;
            case dkprotocol.ClientLogin.LoginMethod.GUEST: ProtoWriter.WriteInt32(4, dest); break;
            default: ProtoWriter.ThrowEnumException(dest, loginMethod); break;
        }
        // gamecenter_id is written only when its Specified flag is set and the string is non-null.
        // If either check fails, field 2 is left out.
        if (instance.gamecenter_idSpecified)
        {
            if ((gameCenter = instance.gamecenter_id) != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoWriter.WriteString(gameCenter, dest);
            }
        }
        // Same two conditions gate googleplay_id as field 3.
        if (instance.googleplay_idSpecified)
        {
            if ((googlePlay = instance.googleplay_id) != null)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                ProtoWriter.WriteString(googlePlay, dest);
            }
        }
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads an UpgradeAccount, turning wire integers 0 to 4 back into LoginMethod values and
    /// filling the two optional id strings.
    /// </summary>
    private static dkprotocol.UpgradeAccount Read(dkprotocol.UpgradeAccount instance, ProtoReader source)
    {
        int num3;
        while ((num3 = source.ReadFieldHeader()) > 0)
        {
            switch (num3)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccount(), source); }
                        dkprotocol.ClientLogin.LoginMethod value;
                        int wireValue = source.ReadInt32();
                        switch (wireValue)
                        {
                            case 0: value = dkprotocol.ClientLogin.LoginMethod.DEVICE_ID; break;
                            case 1: value = dkprotocol.ClientLogin.LoginMethod.GAMECENTER; break;
                            case 2: value = dkprotocol.ClientLogin.LoginMethod.GOOGLEPLAY; break;
                            case 3: value = dkprotocol.ClientLogin.LoginMethod.FACEBOOK; break;
                            case 4: value = dkprotocol.ClientLogin.LoginMethod.GUEST; break;
                            // Wire values outside 0 to 4, such as 5 or -1, reach the enum
                            // exception.
                            default: source.ThrowEnumException(typeof(dkprotocol.ClientLogin.LoginMethod), wireValue); value = default(dkprotocol.ClientLogin.LoginMethod); break;
                        }
                        instance.login_method = value;
                        break;
                    }
                case 2:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccount(), source); }
                        string value0 = source.ReadString();
                        if (value0 != null) { instance.gamecenter_id = value0; }
                        // The Specified flag is set whenever field 2 is seen, even if ReadString
                        // returned null and gamecenter_id kept its old value.
                        instance.gamecenter_idSpecified = true;
                        break;
                    }
                case 3:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccount(), source); }
                        string value0 = source.ReadString();
                        if (value0 != null) { instance.googleplay_id = value0; }
                        // Mirrors field 2: seeing field 3 marks googleplay_id as specified.
                        instance.googleplay_idSpecified = true;
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccount(), source); }
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccount(), source); }
        return instance;
    }
    /// <summary>
    /// Writes an UpgradeAccountResult as field 1 with a zero-based mapping from SUCCESS (0) to
    /// SYSTEM_UNAVAILABLE (3). NUM_UPGRADE_ACCOUNT_RESULT_TYPES is written as 4 like any other
    /// accepted value.
    /// </summary>
    private static void Write(dkprotocol.UpgradeAccountResult instance, ProtoWriter dest)
    {
        if (instance.GetType() != typeof(dkprotocol.UpgradeAccountResult)) { TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.UpgradeAccountResult), instance.GetType()); }
        dkprotocol.UpgradeAccountResult.UpgradeAccountResultType value;
        value = instance.upgrade_result;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        switch (value)
        {
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SUCCESS: ProtoWriter.WriteInt32(0, dest); break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_FAILURE: ProtoWriter.WriteInt32(1, dest); break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_UNSUPPORTED: ProtoWriter.WriteInt32(2, dest); break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE: ProtoWriter.WriteInt32(3, dest); break;
            case dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.NUM_UPGRADE_ACCOUNT_RESULT_TYPES: ProtoWriter.WriteInt32(4, dest); break;
            default: ProtoWriter.ThrowEnumException(dest, value); break;
        }
        ProtoWriter.AppendExtensionData(instance, dest);
    }
    /// <summary>
    /// Reads an UpgradeAccountResult, accepting wire values 0 to 4 in the same order the Write
    /// above uses. For example, wire 2 gives UPGRADE_ACCOUNT_UNSUPPORTED, and wire 5 throws.
    /// </summary>
    private static dkprotocol.UpgradeAccountResult Read(dkprotocol.UpgradeAccountResult instance, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccountResult(), source); }
                        dkprotocol.UpgradeAccountResult.UpgradeAccountResultType value;
                        int wireValue = source.ReadInt32();
                        switch (wireValue)
                        {
                            case 0: value = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SUCCESS; break;
                            case 1: value = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_FAILURE; break;
                            case 2: value = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_UNSUPPORTED; break;
                            case 3: value = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.UPGRADE_ACCOUNT_SYSTEM_UNAVAILABLE; break;
                            case 4: value = dkprotocol.UpgradeAccountResult.UpgradeAccountResultType.NUM_UPGRADE_ACCOUNT_RESULT_TYPES; break;
                            default: source.ThrowEnumException(typeof(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType), wireValue); value = default(dkprotocol.UpgradeAccountResult.UpgradeAccountResultType); break;
                        }
                        instance.upgrade_result = value;
                        break;
                    }
                default:
                    {
                        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccountResult(), source); }
                        // Unknown fields are kept so the Write above can emit them again after
                        // upgrade_result.
                        source.AppendExtensionData(instance);
                        break;
                    }
            }
        }
        if (instance == null) { ProtoReader.NoteObject(instance = new dkprotocol.UpgradeAccountResult(), source); }
        return instance;
    }
}
