/*
 * Converts a fixed set of game network messages to and from the protocol-buffer wire format by
 * hand, with one static Write and one static Read for each message type, all on the protobuf-net
 * ProtoWriter and ProtoReader. Each Write checks the exact runtime type, emits every present field
 * as a field header followed by its value in field-number order, then appends any captured unknown
 * fields. Each Read loops over field headers until the reader reports none are left. It creates
 * the message on the first field it meets, records fields it does not know as extension data, and
 * never returns null. MoveBuilding nests Coordinates as length-delimited sub-messages through
 * StartSubItem and EndSubItem, which must always be called as a pair around the nested call. Enum
 * fields accept only the values 0 to 4 in both directions; any other value throws instead of being
 * written or stored.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using dkprotocol;

#pragma warning disable 612, 618, 414
public sealed partial class dkserializer : TypeModel
{
    /// <summary>
    /// Serializes a MatchmakingResult: the status is always written, and the other ten fields are
    /// written only when their Specified flag is set.
    /// </summary>
    private static void Write(MatchmakingResult message, ProtoBuf.ProtoWriter writer)
    {
        // Dereferences message at once, so callers must pass a non-null instance; an instance of a
        // derived class is rejected because the comparison is on the exact type, not
        // assignability.
        if (typeof(MatchmakingResult) != message.GetType()) ThrowUnexpectedSubtype(typeof(MatchmakingResult), message.GetType());
        MatchmakingResult.ResultStatus result = message.result;
        // A field header is the field number shifted left three bits, ORed with the wire type, so
        // field 1 as a varint is the single byte 0x08; the status has no Specified flag and is
        // written even when it is 0.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        // Each known enum member is written as its integer value; a status cast from 5 reaches the
        // default branch and throws, so nothing out of range reaches the stream.
        switch ( result ) 
        {
        case(MatchmakingResult.ResultStatus)0: 
            ProtoBuf.ProtoWriter.WriteInt32(0, writer);
            break;
        case(MatchmakingResult.ResultStatus)1: 
            ProtoBuf.ProtoWriter.WriteInt32(1, writer);
            break;
        case(MatchmakingResult.ResultStatus)2: 
            ProtoBuf.ProtoWriter.WriteInt32(2, writer);
            break;
        case(MatchmakingResult.ResultStatus)3: 
            ProtoBuf.ProtoWriter.WriteInt32(3, writer);
            break;
        case(MatchmakingResult.ResultStatus)4: 
            ProtoBuf.ProtoWriter.WriteInt32(4, writer);
            break;
        default: 
            ProtoBuf.ProtoWriter.ThrowEnumException(writer, result);
            break;
        }
        // Optional fields are gated only by their Specified flag, not by their value, so a
        // player_id of 0 with the flag set is still sent, and a non-zero value with the flag clear
        // is dropped.
        if (message.player_idSpecified)
        {
            UInt64 playerId = message.player_id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            // Written as a varint of up to ten bytes; for example, 300 encodes as 0xAC 0x02, the
            // low seven bits with the continuation bit set, then the remaining bits.
            ProtoBuf.ProtoWriter.WriteUInt64(playerId, writer);
        }
        if (message.player_jsonSpecified)
        {
            String playerJson = message.player_json;
            // For string fields both conditions must hold: a Specified flag that is set on a null
            // string writes nothing at all, so the receiver will not see that field flagged.
            if (playerJson != null) 
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(playerJson, writer);
            }
        }
        if (message.defense_raid_nameSpecified)
        {
            String defenseRaidName = message.defense_raid_name;
            if (defenseRaidName != null) 
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(defenseRaidName, writer);
            }
        }
        if (message.raid_jsonSpecified)
        {
            String raidJson = message.raid_json;
            if (raidJson != null) 
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(raidJson, writer);
            }
        }
        if (message.pve_typeSpecified)
        {
            PveMatchType pveTypeValue = message.pve_type;
            // The header is written before the value is checked, so a bad pve_type throws after
            // the header bytes for field 6 are already in the writer.
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            PveMatchType pveType = pveTypeValue;
            switch ( pveType ) 
            {
            case(PveMatchType)0: 
                ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                break;
            case(PveMatchType)1: 
                ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                break;
            case(PveMatchType)2: 
                ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                break;
            case(PveMatchType)3: 
                ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                break;
            case(PveMatchType)4: 
                ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                break;
            default: 
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, pveType);
                break;
            }
        }
        if (message.revengeSpecified)
        {
            Boolean revenge = message.revenge;
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
            // A boolean goes out as a one-byte varint, 0 or 1, after header byte 0x38 (field 7
            // shifted left three bits).
            ProtoBuf.ProtoWriter.WriteBoolean(revenge, writer);
        }
        if (message.raidable_goldSpecified)
        {
            UInt32 raidableGold = message.raidable_gold;
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(raidableGold, writer);
        }
        if (message.raidable_stoneSpecified)
        {
            UInt32 raidableStone = message.raidable_stone;
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(raidableStone, writer);
        }
        if (message.trophy_gainSpecified)
        {
            UInt32 trophyGain = message.trophy_gain;
            ProtoBuf.ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(trophyGain, writer);
        }
        if (message.trophy_lossSpecified)
        {
            // trophy_loss is the only signed numeric field here; WriteInt32 sign-extends a
            // negative value, so -1 takes ten bytes on the wire, while unsigned fields such as
            // trophy_gain at field 10 (header 0x50) stay short.
            Int32 trophyLoss = message.trophy_loss;
            ProtoBuf.ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(trophyLoss, writer);
        }
        // Unknown fields that Read kept on this instance through IExtensible are written after all
        // known fields, so a message can pass through this serializer without losing fields it
        // does not know.
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes into the given instance, or into a new one if message is null, reading until
    /// ReadFieldHeader returns 0 at the end of the stream or sub-item.
    /// </summary>
    private static MatchmakingResult Read(MatchmakingResult message, ProtoBuf.ProtoReader reader)
    {
        // These locals sit outside the loop and hold the last decoded enum for each case; every
        // valid read overwrites them before they are stored.
        MatchmakingResult.ResultStatus result = default(MatchmakingResult.ResultStatus);
        PveMatchType pveType = default(PveMatchType);
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // Shared by both enum cases to hold the raw integer before it is checked against the
            // known range.
            Int32 value;
            switch ( field ) 
            {
            case 1:
                // Each case creates the message lazily on the first field it meets and notes the
                // new object with the reader; later fields then find message non-null and reuse
                // it.
                if (message == null)
                {
                    MatchmakingResult createdForResult = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForResult, reader);
                    message = createdForResult;
                }
                MatchmakingResult resultTarget = message;
                value = reader.ReadInt32();
                // Only 0 to 4 are accepted; a stream holding 7 for field 1 throws from
                // ThrowEnumException, so result is never assigned an out-of-range member.
                switch ( value ) 
                {
                case 0:
                    result = (MatchmakingResult.ResultStatus)0;
                    break;
                case 1:
                    result = (MatchmakingResult.ResultStatus)1;
                    break;
                case 2:
                    result = (MatchmakingResult.ResultStatus)2;
                    break;
                case 3:
                    result = (MatchmakingResult.ResultStatus)3;
                    break;
                case 4:
                    result = (MatchmakingResult.ResultStatus)4;
                    break;
                default:
                    reader.ThrowEnumException(typeof(MatchmakingResult.ResultStatus), value);
                    break;
                }
                // The status has no Specified flag, so reading it only assigns the value.
                resultTarget.result = result;
                continue;
            case 2:
                if (message == null)
                {
                    MatchmakingResult createdForPlayerId = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForPlayerId, reader);
                    message = createdForPlayerId;
                }
                // If a field number appears more than once, each occurrence overwrites the last,
                // so the final value in the stream wins, as protocol buffers require for scalar
                // fields.
                message.player_id = reader.ReadUInt64();
                message.player_idSpecified = true;
                continue;
            case 3:
                if (message == null)
                {
                    MatchmakingResult createdForPlayerJson = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForPlayerJson, reader);
                    message = createdForPlayerJson;
                }
                MatchmakingResult playerJsonTarget = message;
                String playerJson = reader.ReadString();
                // ReadString is checked for null before assignment so that an existing value is
                // kept in that case, but the Specified flag below is set whenever field 3 is
                // present.
                if (playerJson != null) 
                {
                    playerJsonTarget.player_json = playerJson;
                }
                message.player_jsonSpecified = true;
                continue;
            case 4:
                if (message == null)
                {
                    MatchmakingResult createdForDefenseRaidName = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForDefenseRaidName, reader);
                    message = createdForDefenseRaidName;
                }
                MatchmakingResult defenseRaidNameTarget = message;
                String defenseRaidName = reader.ReadString();
                if (defenseRaidName != null) 
                {
                    defenseRaidNameTarget.defense_raid_name = defenseRaidName;
                }
                message.defense_raid_nameSpecified = true;
                continue;
            case 5:
                if (message == null)
                {
                    MatchmakingResult createdForRaidJson = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForRaidJson, reader);
                    message = createdForRaidJson;
                }
                MatchmakingResult raidJsonTarget = message;
                String raidJson = reader.ReadString();
                if (raidJson != null) 
                {
                    raidJsonTarget.raid_json = raidJson;
                }
                message.raid_jsonSpecified = true;
                continue;
            case 6:
                if (message == null)
                {
                    MatchmakingResult createdForPveType = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForPveType, reader);
                    message = createdForPveType;
                }
                MatchmakingResult pveTypeTarget = message;
                // The same range check as the status applies: a value of 5 for field 6 throws
                // before pve_type or its flag is touched.
                value = reader.ReadInt32();
                switch ( value ) 
                {
                case 0:
                    pveType = (PveMatchType)0;
                    break;
                case 1:
                    pveType = (PveMatchType)1;
                    break;
                case 2:
                    pveType = (PveMatchType)2;
                    break;
                case 3:
                    pveType = (PveMatchType)3;
                    break;
                case 4:
                    pveType = (PveMatchType)4;
                    break;
                default:
                    reader.ThrowEnumException(typeof(PveMatchType), value);
                    break;
                }
                pveTypeTarget.pve_type = pveType;
                message.pve_typeSpecified = true;
                continue;
            case 7:
                if (message == null)
                {
                    MatchmakingResult createdForRevenge = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForRevenge, reader);
                    message = createdForRevenge;
                }
                message.revenge = reader.ReadBoolean();
                message.revengeSpecified = true;
                continue;
            case 8:
                if (message == null)
                {
                    MatchmakingResult createdForRaidableGold = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForRaidableGold, reader);
                    message = createdForRaidableGold;
                }
                message.raidable_gold = reader.ReadUInt32();
                message.raidable_goldSpecified = true;
                continue;
            case 9:
                if (message == null)
                {
                    MatchmakingResult createdForRaidableStone = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForRaidableStone, reader);
                    message = createdForRaidableStone;
                }
                message.raidable_stone = reader.ReadUInt32();
                message.raidable_stoneSpecified = true;
                continue;
            case 10:
                if (message == null)
                {
                    MatchmakingResult createdForTrophyGain = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForTrophyGain, reader);
                    message = createdForTrophyGain;
                }
                message.trophy_gain = reader.ReadUInt32();
                message.trophy_gainSpecified = true;
                continue;
            case 11:
                if (message == null)
                {
                    MatchmakingResult createdForTrophyLoss = new MatchmakingResult();
                    ProtoBuf.ProtoReader.NoteObject(createdForTrophyLoss, reader);
                    message = createdForTrophyLoss;
                }
                // Reads the ten-byte sign-extended form back to a negative Int32, matching how
                // Write emitted it.
                message.trophy_loss = reader.ReadInt32();
                message.trophy_lossSpecified = true;
                continue;
            }
            // Only field numbers without a case, such as 12, reach here, because every known case
            // ends in continue.
            if (message == null)
            {
                MatchmakingResult createdForExtension = new MatchmakingResult();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            // Stores the current unknown field, header and payload, in the message's extension
            // data so that Write can send it again later.
            reader.AppendExtensionData(message);
        }
        // An empty stream never enters the loop, so the result is still a fresh, noted instance
        // rather than null.
        if (message == null)
        {
            MatchmakingResult createdEmpty = new MatchmakingResult();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Writes a bare ResultStatus as field 1, with the same 0 to 4 mapping and the same throw on
    /// any other value as the status inside Write(MatchmakingResult).
    /// </summary>
    private static void Write(MatchmakingResult.ResultStatus status, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch ( status ) 
        {
        case(MatchmakingResult.ResultStatus)0: 
            ProtoBuf.ProtoWriter.WriteInt32(0, writer);
            break;
        case(MatchmakingResult.ResultStatus)1: 
            ProtoBuf.ProtoWriter.WriteInt32(1, writer);
            break;
        case(MatchmakingResult.ResultStatus)2: 
            ProtoBuf.ProtoWriter.WriteInt32(2, writer);
            break;
        case(MatchmakingResult.ResultStatus)3: 
            ProtoBuf.ProtoWriter.WriteInt32(3, writer);
            break;
        case(MatchmakingResult.ResultStatus)4: 
            ProtoBuf.ProtoWriter.WriteInt32(4, writer);
            break;
        default: 
            ProtoBuf.ProtoWriter.ThrowEnumException(writer, status);
            break;
        }
    }

    /// <summary>
    /// The status parameter is never read; the result comes only from the next varint in the
    /// stream, which must lie between 0 and 4 or the call throws.
    /// </summary>
    private static MatchmakingResult.ResultStatus Read(MatchmakingResult.ResultStatus status, ProtoBuf.ProtoReader reader)
    {
        MatchmakingResult.ResultStatus result = default(MatchmakingResult.ResultStatus);
        Int32 value = reader.ReadInt32();
        switch ( value ) 
        {
        case 0:
            result = (MatchmakingResult.ResultStatus)0;
            break;
        case 1:
            result = (MatchmakingResult.ResultStatus)1;
            break;
        case 2:
            result = (MatchmakingResult.ResultStatus)2;
            break;
        case 3:
            result = (MatchmakingResult.ResultStatus)3;
            break;
        case 4:
            result = (MatchmakingResult.ResultStatus)4;
            break;
        default:
            reader.ThrowEnumException(typeof(MatchmakingResult.ResultStatus), value);
            break;
        }
        return result;
    }

    /// <summary>
    /// Serializes a MoveBuilding as two optional nested Coordinates messages, field 1 for the
    /// previous position and field 2 for the new one, each skipped when null.
    /// </summary>
    private static void Write(MoveBuilding message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(MoveBuilding) != message.GetType()) ThrowUnexpectedSubtype(typeof(MoveBuilding), message.GetType());
        Coordinates previousPosition = message.previous_position;
        // One token variable serves both sub-items; this works only because each StartSubItem is
        // closed by its EndSubItem before the next one begins.
        ProtoBuf.SubItemToken token;
        if (previousPosition != null)
        {
            // WireType.String marks a length-delimited payload, so field 1 has header byte 0x0A
            // and the nested Coordinates bytes follow behind a length prefix.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem and EndSubItem bracket the nested Write so that the writer can fill in
            // the length of the nested bytes; skipping EndSubItem would leave the stream
            // unfinished.
            token = ProtoBuf.ProtoWriter.StartSubItem(previousPosition, writer);
            Write(previousPosition, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Coordinates newPosition = message.new_position;
        if (newPosition != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(newPosition, writer);
            Write(newPosition, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        // Unknown fields kept from an earlier read are written after both positions.
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a MoveBuilding, reading each position through the Coordinates Read while the
    /// reader is limited to that sub-item's bytes.
    /// </summary>
    private static MoveBuilding Read(MoveBuilding message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    MoveBuilding createdForPrevious = new MoveBuilding();
                    ProtoBuf.ProtoReader.NoteObject(createdForPrevious, reader);
                    message = createdForPrevious;
                }
                MoveBuilding previousTarget = message;
                Coordinates existingPrevious = message.previous_position;
                // Reads the length prefix and bounds the reader to it, so the nested Read sees its
                // field loop end at the sub-message boundary rather than at the end of the outer
                // stream.
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                // The current value of the field, which may be null, is passed to the Coordinates
                // reader along with the bounded reader.
                Coordinates previousPosition = Read(existingPrevious, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                // The field is replaced only when the nested read returns an object, so a null
                // result leaves the previous value in place.
                if (previousPosition != null) 
                {
                    previousTarget.previous_position = previousPosition;
                }
                continue;
            case 2:
                if (message == null)
                {
                    MoveBuilding createdForNew = new MoveBuilding();
                    ProtoBuf.ProtoReader.NoteObject(createdForNew, reader);
                    message = createdForNew;
                }
                MoveBuilding newTarget = message;
                Coordinates existingNew = message.new_position;
                token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Coordinates newPosition = Read(existingNew, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                if (newPosition != null) 
                {
                    newTarget.new_position = newPosition;
                }
                continue;
            }
            if (message == null)
            {
                MoveBuilding createdForExtension = new MoveBuilding();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            MoveBuilding createdEmpty = new MoveBuilding();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes a NameDungeonRequest: the name is written whenever it is non-null, because it has
    /// no Specified flag, and the flag-guarded boolean is written as field 2.
    /// </summary>
    private static void Write(NameDungeonRequest message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NameDungeonRequest) != message.GetType()) ThrowUnexpectedSubtype(typeof(NameDungeonRequest), message.GetType());
        String dungeonName = message.dungeon_name;
        if (dungeonName != null) 
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(dungeonName, writer);
        }
        // The boolean is gated by its flag alone, so false is sent when the flag is set and true
        // is dropped when it is clear.
        if (message.debug_force_flush_to_couchSpecified)
        {
            Boolean forceFlush = message.debug_force_flush_to_couch;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(forceFlush, writer);
        }
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NameDungeonRequest; a repeated field 1 or 2 overwrites the earlier value, and
    /// unknown fields go to extension data.
    /// </summary>
    private static NameDungeonRequest Read(NameDungeonRequest message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NameDungeonRequest createdForName = new NameDungeonRequest();
                    ProtoBuf.ProtoReader.NoteObject(createdForName, reader);
                    message = createdForName;
                }
                NameDungeonRequest nameTarget = message;
                // There is no flag for the name, so its presence is shown only by the assigned
                // string; a null read keeps whatever the instance held before.
                String dungeonName = reader.ReadString();
                if (dungeonName != null) 
                {
                    nameTarget.dungeon_name = dungeonName;
                }
                continue;
            case 2:
                if (message == null)
                {
                    NameDungeonRequest createdForFlush = new NameDungeonRequest();
                    ProtoBuf.ProtoReader.NoteObject(createdForFlush, reader);
                    message = createdForFlush;
                }
                message.debug_force_flush_to_couch = reader.ReadBoolean();
                message.debug_force_flush_to_couchSpecified = true;
                continue;
            }
            if (message == null)
            {
                NameDungeonRequest createdForExtension = new NameDungeonRequest();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NameDungeonRequest createdEmpty = new NameDungeonRequest();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes a NameDungeonResponse: error_type is always written as field 1, even when it is
    /// 0, and the name only when its flag is set and it is non-null.
    /// </summary>
    private static void Write(NameDungeonResponse message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NameDungeonResponse) != message.GetType()) ThrowUnexpectedSubtype(typeof(NameDungeonResponse), message.GetType());
        UInt32 errorType = message.error_type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteUInt32(errorType, writer);
        // A set flag on a null dungeon_name writes nothing, so the reader will leave
        // dungeon_nameSpecified false in that case.
        if (message.dungeon_nameSpecified)
        {
            String dungeonName = message.dungeon_name;
            if (dungeonName != null) 
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(dungeonName, writer);
            }
        }
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NameDungeonResponse; error_type is plainly assigned, while the name also sets
    /// dungeon_nameSpecified.
    /// </summary>
    private static NameDungeonResponse Read(NameDungeonResponse message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NameDungeonResponse createdForError = new NameDungeonResponse();
                    ProtoBuf.ProtoReader.NoteObject(createdForError, reader);
                    message = createdForError;
                }
                // ReadUInt32 accepts the full unsigned range, so no range check is made here,
                // unlike the enum fields of MatchmakingResult.
                message.error_type = reader.ReadUInt32();
                continue;
            case 2:
                if (message == null)
                {
                    NameDungeonResponse createdForName = new NameDungeonResponse();
                    ProtoBuf.ProtoReader.NoteObject(createdForName, reader);
                    message = createdForName;
                }
                NameDungeonResponse nameTarget = message;
                String dungeonName = reader.ReadString();
                if (dungeonName != null) 
                {
                    nameTarget.dungeon_name = dungeonName;
                }
                message.dungeon_nameSpecified = true;
                continue;
            }
            if (message == null)
            {
                NameDungeonResponse createdForExtension = new NameDungeonResponse();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NameDungeonResponse createdEmpty = new NameDungeonResponse();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes a NewQuestInformation: the quest key whenever it is non-null, and the rank only
    /// when new_rankSpecified is set.
    /// </summary>
    private static void Write(NewQuestInformation message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NewQuestInformation) != message.GetType()) ThrowUnexpectedSubtype(typeof(NewQuestInformation), message.GetType());
        // new_quest_key has no Specified flag, so null is the only way to leave field 1 out of the
        // output.
        String newQuestKey = message.new_quest_key;
        if (newQuestKey != null) 
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(newQuestKey, writer);
        }
        if (message.new_rankSpecified)
        {
            UInt32 newRank = message.new_rank;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(newRank, writer);
        }
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NewQuestInformation, setting new_rankSpecified whenever field 2 appears,
    /// including when its value is 0.
    /// </summary>
    private static NewQuestInformation Read(NewQuestInformation message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NewQuestInformation createdForKey = new NewQuestInformation();
                    ProtoBuf.ProtoReader.NoteObject(createdForKey, reader);
                    message = createdForKey;
                }
                NewQuestInformation keyTarget = message;
                String newQuestKey = reader.ReadString();
                if (newQuestKey != null) 
                {
                    keyTarget.new_quest_key = newQuestKey;
                }
                continue;
            case 2:
                if (message == null)
                {
                    NewQuestInformation createdForRank = new NewQuestInformation();
                    ProtoBuf.ProtoReader.NoteObject(createdForRank, reader);
                    message = createdForRank;
                }
                // A rank that appears twice leaves the later value, with the flag still true.
                message.new_rank = reader.ReadUInt32();
                message.new_rankSpecified = true;
                continue;
            }
            if (message == null)
            {
                NewQuestInformation createdForExtension = new NewQuestInformation();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NewQuestInformation createdEmpty = new NewQuestInformation();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes a NotificationMessages as a single optional string, field 1, which is left out
    /// when null, followed by any unknown fields kept from reading.
    /// </summary>
    private static void Write(NotificationMessages message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NotificationMessages) != message.GetType()) ThrowUnexpectedSubtype(typeof(NotificationMessages), message.GetType());
        String json = message.json;
        if (json != null) 
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(json, writer);
        }
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NotificationMessages; any field other than 1 goes to extension data, so it
    /// can be sent out again unchanged.
    /// </summary>
    private static NotificationMessages Read(NotificationMessages message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NotificationMessages createdForJson = new NotificationMessages();
                    ProtoBuf.ProtoReader.NoteObject(createdForJson, reader);
                    message = createdForJson;
                }
                NotificationMessages jsonTarget = message;
                String json = reader.ReadString();
                if (json != null) 
                {
                    jsonTarget.json = json;
                }
                continue;
            }
            if (message == null)
            {
                NotificationMessages createdForExtension = new NotificationMessages();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NotificationMessages createdEmpty = new NotificationMessages();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes the repeated uuid strings of a NotificationsRead, writing one field-1 header per
    /// element so that each string is its own length-delimited entry.
    /// </summary>
    private static void Write(NotificationsRead message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NotificationsRead) != message.GetType()) ThrowUnexpectedSubtype(typeof(NotificationsRead), message.GetType());
        List<String> uuids = message.uuid;
        // A null list writes no entries, the same result as an empty list on the wire.
        if (uuids != null) 
        {
            // The list's struct enumerator is used directly; each element is sent in list order,
            // with header byte 0x0A before every string.
            List<String>.Enumerator enumerator = uuids.GetEnumerator();
            while (enumerator.MoveNext())
            {
                String uuid = enumerator.Current;
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(uuid, writer);
            }
        }
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NotificationsRead, collecting field-1 strings in stream order.
    /// </summary>
    private static NotificationsRead Read(NotificationsRead message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NotificationsRead createdForUuid = new NotificationsRead();
                    ProtoBuf.ProtoReader.NoteObject(createdForUuid, reader);
                    message = createdForUuid;
                }
                List<String> uuids = message.uuid;
                if (uuids == null)
                {
                    uuids = new List<String>();
                }
                // Keeps the number of the header just read so that the loop below can match the
                // headers that follow against it.
                Int32 fieldNumber = reader.FieldNumber;
                // The first string is read at once, because its header was already consumed by the
                // outer loop; TryReadFieldHeader then consumes further headers only while they
                // carry the same field number, and stops without consuming otherwise.
                do
                    uuids.Add(reader.ReadString());
                while (reader.TryReadFieldHeader(fieldNumber));
                // A field-1 run that is broken by another field comes back through the outer loop
                // and enters this case again.
                continue;
            }
            if (message == null)
            {
                NotificationsRead createdForExtension = new NotificationsRead();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NotificationsRead createdEmpty = new NotificationsRead();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }

    /// <summary>
    /// Serializes a NotifyQuestComplete: quest_id is written when non-null, and rank is always
    /// written, even when it is 0.
    /// </summary>
    private static void Write(NotifyQuestComplete message, ProtoBuf.ProtoWriter writer)
    {
        if (typeof(NotifyQuestComplete) != message.GetType()) ThrowUnexpectedSubtype(typeof(NotifyQuestComplete), message.GetType());
        String questId = message.quest_id;
        if (questId != null) 
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(questId, writer);
        }
        // rank has no Specified flag, so field 2 (header 0x10) is present in every serialized
        // NotifyQuestComplete.
        UInt32 rank = message.rank;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteUInt32(rank, writer);
        ProtoBuf.ProtoWriter.AppendExtensionData((IExtensible)message, writer);
    }

    /// <summary>
    /// Deserializes a NotifyQuestComplete; a stream with neither field still returns a new instance
    /// with the type's default values.
    /// </summary>
    private static NotifyQuestComplete Read(NotifyQuestComplete message, ProtoBuf.ProtoReader reader)
    {
        Int32 field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch ( field ) 
            {
            case 1:
                if (message == null)
                {
                    NotifyQuestComplete createdForQuestId = new NotifyQuestComplete();
                    ProtoBuf.ProtoReader.NoteObject(createdForQuestId, reader);
                    message = createdForQuestId;
                }
                NotifyQuestComplete questIdTarget = message;
                String questId = reader.ReadString();
                if (questId != null) 
                {
                    questIdTarget.quest_id = questId;
                }
                continue;
            case 2:
                if (message == null)
                {
                    NotifyQuestComplete createdForRank = new NotifyQuestComplete();
                    ProtoBuf.ProtoReader.NoteObject(createdForRank, reader);
                    message = createdForRank;
                }
                // Plainly assigned with no flag, so a message that omits field 2 is
                // indistinguishable from one that sent a rank of 0.
                message.rank = reader.ReadUInt32();
                continue;
            }
            if (message == null)
            {
                NotifyQuestComplete createdForExtension = new NotifyQuestComplete();
                ProtoBuf.ProtoReader.NoteObject(createdForExtension, reader);
                message = createdForExtension;
            }
            reader.AppendExtensionData(message);
        }
        if (message == null)
        {
            NotifyQuestComplete createdEmpty = new NotifyQuestComplete();
            ProtoBuf.ProtoReader.NoteObject(createdEmpty, reader);
            message = createdEmpty;
        }
        return message;
    }
}
#pragma warning restore 612, 618, 414
