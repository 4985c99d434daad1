    /*
     * Converts a set of game protocol messages to and from the protobuf wire format, with one
     * static Write and one static Read per message type on a partial TypeModel. Each Write checks
     * that the object is exactly the expected type, emits every field as a field header followed
     * by a varint or a length-prefixed payload, and ends by re-emitting any unknown fields kept
     * from an earlier read. Each Read loops over field headers until the reader reports none left,
     * creates the target object on the first field it sees, and stores field numbers it does not
     * recognise as extension data. Nested Coordinates and CombatCoord values go through the
     * matching overloads inside sub-item tokens. Enum fields are translated between named values
     * and the integers 0 upward by explicit switches that throw on anything unlisted.
     */
    using System;
    using dkprotocol;
    using ProtoBuf;
    using ProtoBuf.Meta;
    public sealed partial class dkserializer : TypeModel
    {
        // CompletedTutorialRaid
        private static CompletedTutorialRaid Read(CompletedTutorialRaid instance, ProtoReader source)
        {
            // Holds the decoded enum between the switch and the assignment. It is copied into the
            // instance only when field 1 actually occurs, so a message without field 1 leaves
            // raid_type as the passed-in or newly constructed object already had it.
            TutorialRaidType finalValue = default(TutorialRaidType);
            int fieldIndex;
            // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
            // the loop. Inside a nested read that boundary is the sub-item's length rather than
            // the end of the whole stream.
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        // The object is created only when the first field arrives, and NoteObject
                        // records it with the reader before its fields are filled in. When the
                        // caller passed an existing instance, the read merges into it instead.
                        if(instance==null) { instance = new CompletedTutorialRaid(); ProtoReader.NoteObject(instance, source); }
                        // Wire value 0 becomes TUTORIAL_ATTACK_RAID and 1 becomes
                        // TUTORIAL_DEFENSE_RAID. For example, the bytes 0x08 0x01 (field 1 as a
                        // varint, value 1) decode to TUTORIAL_DEFENSE_RAID.
                        int enumValue = source.ReadInt32();
                        switch(enumValue)
                        {
                            case 0:
                                finalValue = TutorialRaidType.TUTORIAL_ATTACK_RAID;
                                break;
                            case 1:
                                finalValue = TutorialRaidType.TUTORIAL_DEFENSE_RAID;
                                break;
                            default:
                                // Any other integer, such as 2 or -1, throws here, so the
                                // assignment below is never reached with an unmapped value.
                                source.ThrowEnumException(typeof(TutorialRaidType), enumValue);
                                break;
                        }
                        // If field 1 appears more than once in the input, each occurrence
                        // overwrites the last and the final one wins.
                        instance.raid_type = finalValue;
                        continue;
                    default:
                        // Unknown field numbers are kept on the instance rather than dropped, so a
                        // later Write can re-emit them through AppendExtensionData and the data
                        // survives a read-then-write round trip.
                        if(instance==null) { instance = new CompletedTutorialRaid(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            // Reached when the input held no fields at all. Zero bytes therefore still yield a
            // fresh object with default values rather than null, and a caller-supplied instance
            // comes back unchanged.
            if(instance==null) { instance = new CompletedTutorialRaid(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // ConsumeTrap
        private static void Write(ConsumeTrap instance, ProtoWriter dest)
        {
            // The comparison is on the exact runtime type, so an instance of a derived class
            // throws instead of being written as its base, which would silently drop whatever the
            // subclass adds.
            if((object)instance.GetType()!=typeof(ConsumeTrap)) ThrowUnexpectedSubtype(typeof(ConsumeTrap), instance.GetType());
            CombatCoord loc = instance.loc;
            // A null loc writes nothing for field 1. A reader of the result then leaves loc as it
            // was, because the matching Read only assigns it when field 1 is present.
            if((loc!=null))
            {
                // WireType.String marks a length-delimited payload, here a nested message. With
                // field number 1 the header is the single byte 0x0A.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // StartSubItem and EndSubItem bracket the nested write so that the length prefix
                // matches the bytes the nested Write produced. The token must be handed back to
                // EndSubItem for the same item, in nesting order.
                SubItemToken stoken = ProtoWriter.StartSubItem(loc, dest);
                Write(loc, dest);
                ProtoWriter.EndSubItem(stoken, dest);
            }
            // Unknown fields captured by an earlier Read are written after the known fields, so
            // they are not lost when a message is decoded and re-encoded.
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static ConsumeTrap Read(ConsumeTrap instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        if(instance==null) { instance = new ConsumeTrap(); ProtoReader.NoteObject(instance, source); }
                        // StartSubItem limits the reader to the nested message's declared length,
                        // so the nested Read's loop stops at its boundary instead of consuming the
                        // outer message's remaining fields.
                        SubItemToken stoken = ProtoReader.StartSubItem(source);
                        // The current loc is passed in so that the nested fields merge into the
                        // existing object. When loc is null, the nested Read builds a new one.
                        CombatCoord tmp = instance.loc;
                        tmp = Read(tmp, source);
                        ProtoReader.EndSubItem(stoken, source);
                        // Assigns the result only when it is non-null, so an existing loc object
                        // stays attached to the instance.
                        if(tmp!=null)instance.loc = tmp;
                        continue;
                    default:
                        if(instance==null) { instance = new ConsumeTrap(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new ConsumeTrap(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // Coordinates
        private static void Write(Coordinates instance, ProtoWriter dest)
        {
            // x and y are written unconditionally, zeros included, so every encoded Coordinates
            // carries both fields.
            if((object)instance.GetType()!=typeof(Coordinates)) ThrowUnexpectedSubtype(typeof(Coordinates), instance.GetType());
            int sVal = instance.x;
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            // Int32 values go out as varints, for example x = 5 as 0x08 0x05. A negative value
            // such as -1 is sign-extended to 64 bits and takes ten bytes after its header.
            ProtoWriter.WriteInt32(sVal, dest);
            sVal = instance.y;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            // Field 2 uses header byte 0x10, so y = 3 adds the bytes 0x10 0x03.
            ProtoWriter.WriteInt32(sVal, dest);
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static Coordinates Read(Coordinates instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        if(instance==null) { instance = new Coordinates(); ProtoReader.NoteObject(instance, source); }
                        // Repeated occurrences of field 1 or field 2 overwrite earlier ones. A
                        // field missing from the input leaves the instance's current x or y in
                        // place.
                        instance.x = source.ReadInt32();
                        continue;
                    case 2:
                        if(instance==null) { instance = new Coordinates(); ProtoReader.NoteObject(instance, source); }
                        instance.y = source.ReadInt32();
                        continue;
                    default:
                        if(instance==null) { instance = new Coordinates(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new Coordinates(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // CreateGuildRequest
        private static void Write(CreateGuildRequest instance, ProtoWriter dest)
        {
            if((object)instance.GetType()!=typeof(CreateGuildRequest)) ThrowUnexpectedSubtype(typeof(CreateGuildRequest), instance.GetType());
            string sVal = instance.guild_name;
            // A null guild_name is omitted entirely, while an empty string is still written, as
            // the header 0x0A followed by a zero length byte.
            if(sVal!=null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(sVal, dest);
            }
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static CreateGuildRequest Read(CreateGuildRequest instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        if(instance==null) { instance = new CreateGuildRequest(); ProtoReader.NoteObject(instance, source); }
                        string finalValue;
                        // ReadString decodes the length-prefixed bytes of field 1 as text.
                        finalValue = source.ReadString();
                        // The null check means a null result never clears a name the instance
                        // already held.
                        if(finalValue!=null) instance.guild_name = finalValue;
                        continue;
                    default:
                        if(instance==null) { instance = new CreateGuildRequest(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new CreateGuildRequest(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // CreateGuildResponse
        private static void Write(CreateGuildResponse instance, ProtoWriter dest)
        {
            // The exact-type check matches the other writers, so a subclass instance throws before
            // any byte is written for it.
            if((object)instance.GetType()!=typeof(CreateGuildResponse)) ThrowUnexpectedSubtype(typeof(CreateGuildResponse), instance.GetType());
            CreateGuildResponse.ResponseStatus finalValue = instance.status;
            // status is always written. Its header goes out before the switch, so an undefined
            // value throws after the header is already in dest.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            // Each named status maps to a fixed integer from 0 to 17 in the order listed here. The
            // C# enum's underlying values are not used. For example, NOT_ENOUGH_GEMS is written as
            // 10, which gives the bytes 0x08 0x0A.
            switch(finalValue)
            {
                case CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY:
                    ProtoWriter.WriteInt32(0, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_READ_MSG:
                    ProtoWriter.WriteInt32(1, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_PLAYER_NAME:
                    ProtoWriter.WriteInt32(2, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_ACCOUNT_ID:
                    ProtoWriter.WriteInt32(3, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME:
                    ProtoWriter.WriteInt32(4, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_RECORD:
                    ProtoWriter.WriteInt32(5, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_PLAYER_RECORD:
                    ProtoWriter.WriteInt32(6, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_CHAT_ROWS:
                    ProtoWriter.WriteInt32(7, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_DELETE_GUILD_RECORD:
                    ProtoWriter.WriteInt32(8, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.TEMP_NO_GUILD_CREATION_CLEARANCE:
                    ProtoWriter.WriteInt32(9, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS:
                    ProtoWriter.WriteInt32(10, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.GUILD_LAIR_NOT_FOUND:
                    ProtoWriter.WriteInt32(11, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_INITIATE_PLAYER_SESSION:
                    ProtoWriter.WriteInt32(12, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UEP_UNABLE_TO_FIND_GUILD_SERVER:
                    ProtoWriter.WriteInt32(13, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                    ProtoWriter.WriteInt32(14, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH:
                    ProtoWriter.WriteInt32(15, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER:
                    ProtoWriter.WriteInt32(16, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE:
                    ProtoWriter.WriteInt32(17, dest);
                    break;
                default:
                    // Reached only for a value outside the eighteen named statuses, such as an
                    // integer cast to the enum. It throws rather than writing an unmapped number.
                    ProtoWriter.ThrowEnumException(dest, finalValue);
                    break;
            }
            // new_guild_id is written only when its Specified flag is set, not when the id is
            // non-zero. An id of 0 with the flag set still goes out as 0x10 0x00.
            if(instance.new_guild_idSpecified)
            {
                ulong uVal = instance.new_guild_id;
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                // The id is an unsigned 64-bit varint, so large ids take up to ten bytes and are
                // never treated as negative.
                ProtoWriter.WriteUInt64(uVal, dest);
            }
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static CreateGuildResponse Read(CreateGuildResponse instance, ProtoReader source)
        {
            // Holds the decoded status until it is stored. It is copied into the instance only
            // when field 1 is present, so a message without a status keeps the instance's current
            // one.
            CreateGuildResponse.ResponseStatus finalValue = default(CreateGuildResponse.ResponseStatus);
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        if(instance==null) { instance = new CreateGuildResponse(); ProtoReader.NoteObject(instance, source); }
                        // Integers 0 to 17 map back to the same names the writer uses, so a value
                        // round-trips. Anything else, such as 18, throws below.
                        int enumValue = source.ReadInt32();
                        switch(enumValue)
                        {
                            case 0:
                                finalValue = CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY;
                                break;
                            case 1:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_READ_MSG;
                                break;
                            case 2:
                                finalValue = CreateGuildResponse.ResponseStatus.INVALID_PLAYER_NAME;
                                break;
                            case 3:
                                finalValue = CreateGuildResponse.ResponseStatus.INVALID_ACCOUNT_ID;
                                break;
                            case 4:
                                finalValue = CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME;
                                break;
                            case 5:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_RECORD;
                                break;
                            case 6:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_PLAYER_RECORD;
                                break;
                            case 7:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_CHAT_ROWS;
                                break;
                            case 8:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_DELETE_GUILD_RECORD;
                                break;
                            case 9:
                                finalValue = CreateGuildResponse.ResponseStatus.TEMP_NO_GUILD_CREATION_CLEARANCE;
                                break;
                            case 10:
                                finalValue = CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS;
                                break;
                            case 11:
                                finalValue = CreateGuildResponse.ResponseStatus.GUILD_LAIR_NOT_FOUND;
                                break;
                            case 12:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_INITIATE_PLAYER_SESSION;
                                break;
                            case 13:
                                finalValue = CreateGuildResponse.ResponseStatus.UEP_UNABLE_TO_FIND_GUILD_SERVER;
                                break;
                            case 14:
                                finalValue = CreateGuildResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
                                break;
                            case 15:
                                finalValue = CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH;
                                break;
                            case 16:
                                finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER;
                                break;
                            case 17:
                                finalValue = CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE;
                                break;
                            default:
                                // Throws for any integer outside 0 to 17, so instance.status never
                                // receives an unmapped value.
                                source.ThrowEnumException(typeof(CreateGuildResponse.ResponseStatus), enumValue);
                                break;
                        }
                        instance.status = finalValue;
                        continue;
                    case 2:
                        if(instance==null) { instance = new CreateGuildResponse(); ProtoReader.NoteObject(instance, source); }
                        // The id is stored together with its Specified flag, so re-writing this
                        // object emits field 2 again. If field 2 is absent, the flag keeps
                        // whatever value the instance already had.
                        instance.new_guild_id = source.ReadUInt64();
                        instance.new_guild_idSpecified = true;
                        continue;
                    default:
                        if(instance==null) { instance = new CreateGuildResponse(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new CreateGuildResponse(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // ResponseStatus
        private static void Write(CreateGuildResponse.ResponseStatus finalValue, ProtoWriter dest)
        {
            // Emits a complete field-1 entry, header plus value, using the same integer mapping as
            // the message writer above. The two switches must be kept in step.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            switch(finalValue)
            {
                case CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY:
                    ProtoWriter.WriteInt32(0, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_READ_MSG:
                    ProtoWriter.WriteInt32(1, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_PLAYER_NAME:
                    ProtoWriter.WriteInt32(2, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_ACCOUNT_ID:
                    ProtoWriter.WriteInt32(3, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME:
                    ProtoWriter.WriteInt32(4, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_RECORD:
                    ProtoWriter.WriteInt32(5, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_PLAYER_RECORD:
                    ProtoWriter.WriteInt32(6, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_CHAT_ROWS:
                    ProtoWriter.WriteInt32(7, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_DELETE_GUILD_RECORD:
                    ProtoWriter.WriteInt32(8, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.TEMP_NO_GUILD_CREATION_CLEARANCE:
                    ProtoWriter.WriteInt32(9, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS:
                    ProtoWriter.WriteInt32(10, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.GUILD_LAIR_NOT_FOUND:
                    ProtoWriter.WriteInt32(11, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_INITIATE_PLAYER_SESSION:
                    ProtoWriter.WriteInt32(12, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UEP_UNABLE_TO_FIND_GUILD_SERVER:
                    ProtoWriter.WriteInt32(13, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                    ProtoWriter.WriteInt32(14, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH:
                    ProtoWriter.WriteInt32(15, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER:
                    ProtoWriter.WriteInt32(16, dest);
                    break;
                case CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE:
                    ProtoWriter.WriteInt32(17, dest);
                    break;
                default:
                    // Throws for a value outside the eighteen listed statuses, after the header
                    // has already been written.
                    ProtoWriter.ThrowEnumException(dest, finalValue);
                    break;
            }
        }
        /// <summary>
        /// Reads only the varint value, not a field header, so the caller must already have
        /// consumed the header. The incoming finalValue is never returned: every listed integer
        /// reassigns it and anything else throws.
        /// </summary>
        private static CreateGuildResponse.ResponseStatus Read(CreateGuildResponse.ResponseStatus finalValue, ProtoReader source)
        {
            // For example, a value of 14 yields TEMPORARILY_UNAVAILABLE, and 17 yields
            // GUILD_NAME_IN_USE.
            int enumValue = source.ReadInt32();
            switch(enumValue)
            {
                case 0:
                    finalValue = CreateGuildResponse.ResponseStatus.GUILD_CREATED_SUCCESSFULLY;
                    break;
                case 1:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_READ_MSG;
                    break;
                case 2:
                    finalValue = CreateGuildResponse.ResponseStatus.INVALID_PLAYER_NAME;
                    break;
                case 3:
                    finalValue = CreateGuildResponse.ResponseStatus.INVALID_ACCOUNT_ID;
                    break;
                case 4:
                    finalValue = CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME;
                    break;
                case 5:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_RECORD;
                    break;
                case 6:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_PLAYER_RECORD;
                    break;
                case 7:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_CHAT_ROWS;
                    break;
                case 8:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_DELETE_GUILD_RECORD;
                    break;
                case 9:
                    finalValue = CreateGuildResponse.ResponseStatus.TEMP_NO_GUILD_CREATION_CLEARANCE;
                    break;
                case 10:
                    finalValue = CreateGuildResponse.ResponseStatus.NOT_ENOUGH_GEMS;
                    break;
                case 11:
                    finalValue = CreateGuildResponse.ResponseStatus.GUILD_LAIR_NOT_FOUND;
                    break;
                case 12:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_INITIATE_PLAYER_SESSION;
                    break;
                case 13:
                    finalValue = CreateGuildResponse.ResponseStatus.UEP_UNABLE_TO_FIND_GUILD_SERVER;
                    break;
                case 14:
                    finalValue = CreateGuildResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
                    break;
                case 15:
                    finalValue = CreateGuildResponse.ResponseStatus.INVALID_GUILD_NAME_LENGTH;
                    break;
                case 16:
                    finalValue = CreateGuildResponse.ResponseStatus.UNABLE_TO_CREATE_GUILD_FOR_USER;
                    break;
                case 17:
                    finalValue = CreateGuildResponse.ResponseStatus.GUILD_NAME_IN_USE;
                    break;
                default:
                    source.ThrowEnumException(typeof(CreateGuildResponse.ResponseStatus), enumValue);
                    break;
            }
            return finalValue;
        }
    
        // CubeAccelerated
        private static void Write(CubeAccelerated instance, ProtoWriter dest)
        {
            // The exact-type check is the same as in the other writers. The position is optional,
            // while the time field below is always present.
            if((object)instance.GetType()!=typeof(CubeAccelerated)) ThrowUnexpectedSubtype(typeof(CubeAccelerated), instance.GetType());
            Coordinates cube_position = instance.cube_position;
            // A null cube_position writes no field 1, so a reader keeps its existing position.
            if((cube_position!=null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken stoken = ProtoWriter.StartSubItem(cube_position, dest);
                Write(cube_position, dest);
                ProtoWriter.EndSubItem(stoken, dest);
            }
            // finish_time is written even when it is 0, giving 0x10 0x00. A negative value takes
            // ten bytes, because Int64 varints are not zig-zag encoded.
            long value = instance.finish_time;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt64(value, dest);
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static CubeAccelerated Read(CubeAccelerated instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        if(instance==null) { instance = new CubeAccelerated(); ProtoReader.NoteObject(instance, source); }
                        // The sub-item scope keeps the nested Coordinates read within field 1's
                        // length, so the outer loop can go on to field 2.
                        SubItemToken stoken = ProtoReader.StartSubItem(source);
                        // The existing position is passed in, so incoming x and y merge into it
                        // rather than replacing the object.
                        Coordinates tmp = instance.cube_position;
                        tmp = Read(tmp, source);
                        ProtoReader.EndSubItem(stoken, source);
                        if(tmp!=null)instance.cube_position = tmp;
                        continue;
                    case 2:
                        if(instance==null) { instance = new CubeAccelerated(); ProtoReader.NoteObject(instance, source); }
                        // A repeated field 2 overwrites earlier values, and an absent field 2
                        // leaves finish_time as it was.
                        instance.finish_time = source.ReadInt64();
                        continue;
                    default:
                        if(instance==null) { instance = new CubeAccelerated(); ProtoReader.NoteObject(instance, source); }
                        // Unknown fields are kept for re-emission, the same as in the other
                        // readers.
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new CubeAccelerated(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // CubeDigCanceled
        private static void Write(CubeDigCanceled instance, ProtoWriter dest)
        {
            // Has the same shape as the CubeAccelerated writer but with no time field. An instance
            // with a null position encodes to just its extension data, possibly nothing at all.
            if((object)instance.GetType()!=typeof(CubeDigCanceled)) ThrowUnexpectedSubtype(typeof(CubeDigCanceled), instance.GetType());
            Coordinates cube_position = instance.cube_position;
            if((cube_position!=null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken stoken = ProtoWriter.StartSubItem(cube_position, dest);
                Write(cube_position, dest);
                ProtoWriter.EndSubItem(stoken, dest);
            }
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static CubeDigCanceled Read(CubeDigCanceled instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        // The lazy creation means a message consisting only of field 1 still
                        // produces an object, with its position read into it.
                        if(instance==null) { instance = new CubeDigCanceled(); ProtoReader.NoteObject(instance, source); }
                        SubItemToken stoken = ProtoReader.StartSubItem(source);
                        // The merge semantics match the other nested reads: the current position
                        // object receives the decoded fields when it exists.
                        Coordinates tmp = instance.cube_position;
                        tmp = Read(tmp, source);
                        ProtoReader.EndSubItem(stoken, source);
                        if(tmp!=null)instance.cube_position = tmp;
                        continue;
                    default:
                        if(instance==null) { instance = new CubeDigCanceled(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            if(instance==null) { instance = new CubeDigCanceled(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // CubeDigFinish
        private static void Write(CubeDigFinish instance, ProtoWriter dest)
        {
            // Field 1 is the only known field. It is written only when the position is non-null,
            // and extension data follows.
            if((object)instance.GetType()!=typeof(CubeDigFinish)) ThrowUnexpectedSubtype(typeof(CubeDigFinish), instance.GetType());
            Coordinates cube_position = instance.cube_position;
            if((cube_position!=null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken stoken = ProtoWriter.StartSubItem(cube_position, dest);
                Write(cube_position, dest);
                ProtoWriter.EndSubItem(stoken, dest);
            }
            ProtoWriter.AppendExtensionData(instance, dest);
        }
        private static CubeDigFinish Read(CubeDigFinish instance, ProtoReader source)
        {
            int fieldIndex;
            while ((fieldIndex = source.ReadFieldHeader()) > 0)
            {
                switch (fieldIndex)
                {
                    case 1:
                        // The same lazy create-and-note step as in the other readers, performed
                        // once per object on its first field.
                        if(instance==null) { instance = new CubeDigFinish(); ProtoReader.NoteObject(instance, source); }
                        SubItemToken stoken = ProtoReader.StartSubItem(source);
                        // Existing coordinates are reused as the merge target. Only a non-null
                        // result is stored back below.
                        Coordinates tmp = instance.cube_position;
                        tmp = Read(tmp, source);
                        ProtoReader.EndSubItem(stoken, source);
                        if(tmp!=null)instance.cube_position = tmp;
                        continue;
                    default:
                        if(instance==null) { instance = new CubeDigFinish(); ProtoReader.NoteObject(instance, source); }
                        source.AppendExtensionData(instance);
                        continue;
                }
            }
            // With an empty input, the result is a new object whose cube_position is left at the
            // constructor's value.
            if(instance==null) { instance = new CubeDigFinish(); ProtoReader.NoteObject(instance, source); }
            return instance;
        }
    
        // CubeDigStart
        private static void Write(CubeDigStart instance, ProtoWriter dest)
        {
            // The exact-type check is the same as in the other writers. The layout matches
            // CubeAccelerated, with start_time in field 2.
            if((object)instance.GetType()!=typeof(CubeDigStart)) ThrowUnexpectedSubtype(typeof(CubeDigStart), instance.GetType());
            Coordinates cube_position = instance.cube_position;
            // The position goes out through the Coordinates writer, so both x and y appear inside
            // its length-prefixed payload whenever it is non-null.
            if((cube_position!=null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken stoken = ProtoWriter.StartSubItem(cube_position, dest);
                Write(cube_position, dest);
                ProtoWriter.EndSubItem(stoken, dest);
            }
            // start_time is always written as a 64-bit varint in field 2, so a zero time still
            // adds the two bytes 0x10 0x00.
            long value = instance.start_time;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt64(value, dest);
            // Extension data comes last here too, after both known fields.
            ProtoWriter.AppendExtensionData(instance, dest);
        }
    }
