/*
 * Converts game protocol messages to and from protobuf wire bytes through pairs of static Write
 * and Read overloads, one pair per message type. A Write emits each field as a tag and value, and
 * for a nested message it opens a length-prefixed sub-item and calls the overload for the nested
 * type. A Read loops over field headers until the reader reports none are left, creates the target
 * object only once a field arrives, and stores unknown fields on the object. On the next Write
 * those stored fields are appended again, so data this code does not understand survives a round
 * trip. Enum fields go through explicit value tables, and any value outside a table throws.
 */
    public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Writes the three JsonData members as fields 1, 2 and 3, each as a length-prefixed nested
        /// message, and then writes back any unknown fields kept from an earlier Read.
        /// </summary>
        private static void Write(global::dkprotocol.OverrideDataSetResponse instance, ProtoBuf.ProtoWriter dest)
        {
            // The exact type must match: a derived object throws instead of being written, because
            // only the fields declared on this type would be emitted and the extra data would be
            // lost.
            if(instance.GetType() != typeof(global::dkprotocol.OverrideDataSetResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.OverrideDataSetResponse), instance.GetType());
            // One local is reused for all three members, and each null check assigns it just
            // before that member is used.
            global::dkprotocol.JsonData tmp;
            // A null member writes nothing at all, not even a header, so on the wire it looks the
            // same as a field that was never set.
            if((tmp = instance.core) != null) {
                // Field 1 with the String (length-delimited) wire type gives the tag byte 0x0A,
                // that is 1 << 3 | 2, which tells the reader a length prefix follows.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                // The token records where the length prefix goes, and EndSubItem uses it once the
                // nested bytes are known. Every StartSubItem needs its matching EndSubItem with
                // the same token, or the prefix and the writer's nesting state end up wrong.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
                // Picks the JsonData overload of Write by argument type, so the nested fields are
                // encoded inside the open sub-item.
                Write(tmp, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            // Same pattern as core, with tag 2, so its tag byte is 0x12.
            if((tmp = instance.buildings) != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
                Write(tmp, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            // Same pattern with tag 3, giving tag byte 0x1A.
            if((tmp = instance.creatures) != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
                Write(tmp, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            // Re-emits the raw bytes of fields that Read did not recognise and stored on this
            // object. They are written after the known fields, so the field order may differ from
            // the bytes first received.
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Merges fields from the reader into an existing object, or creates one when given null.
        /// It always returns a non-null object, even when the input holds no fields at all.
        /// </summary>
        private static  global::dkprotocol.OverrideDataSetResponse Read(global::dkprotocol.OverrideDataSetResponse instance, ProtoBuf.ProtoReader source)
        {
            int num;
            // ReadFieldHeader returns 0 at the end of the data or at the end of the enclosing
            // sub-item, which is how this loop knows to stop. Fields may come in any order, and a
            // repeated tag is handled again.
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            // The object is created when the first field arrives, and the reader
                            // is told of it straight away through NoteObject, before any nested
                            // data is read.
                            if(instance == null) {
                                instance = new global::dkprotocol.OverrideDataSetResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.OverrideDataSetResponse target = instance;
                            // The current core value is passed in, so a second field-1 entry
                            // merges into the JsonData already read instead of replacing it.
                            global::dkprotocol.JsonData tmpsubItem = instance.core;
                            // Opens the length-limited region, so the nested Read sees end-of-data
                            // at the end of this sub-message and not at the end of the outer
                            // buffer.
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                            tmpsubItem = Read(tmpsubItem, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            // The existing value is replaced only when the nested Read gives back
                            // an object, so a null result leaves any current value in place.
                            if(tmpsubItem != null) {
                                target.core = tmpsubItem;
                            }
                        }
                        break;
                    case 2:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.OverrideDataSetResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.OverrideDataSetResponse target = instance;
                            // Same merge rule as field 1, applied to buildings.
                            global::dkprotocol.JsonData tmpsubItem = instance.buildings;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                            tmpsubItem = Read(tmpsubItem, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            if(tmpsubItem != null) {
                                target.buildings = tmpsubItem;
                            }
                        }
                        break;
                    case 3:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.OverrideDataSetResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.OverrideDataSetResponse target = instance;
                            // Same merge rule again, applied to creatures.
                            global::dkprotocol.JsonData tmpsubItem = instance.creatures;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                            tmpsubItem = Read(tmpsubItem, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            if(tmpsubItem != null) {
                                target.creatures = tmpsubItem;
                            }
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.OverrideDataSetResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // An unrecognised field is copied onto the instance as extension data,
                            // rather than being thrown away, so a later Write can send it on.
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            // An empty message, such as a zero-length sub-item, never enters the loop, so the
            // object is created here and an empty instance comes back instead of null.
            if(instance == null) {
                instance = new global::dkprotocol.OverrideDataSetResponse();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes every element of perks as a separate field-1 sub-message, then writes back any
        /// unknown fields.
        /// </summary>
        private static void Write(global::dkprotocol.PerksUpdate instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.PerksUpdate)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PerksUpdate), instance.GetType());
            System.Collections.Generic.List<global::dkprotocol.PerksUpdate.PerkUpdate> __fld_perks;
            // A null list writes nothing, and so does an empty one, because the loop body never
            // runs; on the wire the two look the same.
            if((__fld_perks = instance.perks) != null) {
                System.Collections.Generic.List<global::dkprotocol.PerksUpdate.PerkUpdate> ___perks = __fld_perks;
                int i = 0;
                // The count is read once before the loop, so the list must not be changed while it
                // is being written.
                int len = ___perks.Count;
                while(i < len) {
                    global::dkprotocol.PerksUpdate.PerkUpdate item = ___perks[i];
                    // Each element gets its own header, so three perks produce three separate
                    // 0x0A-tagged, length-prefixed entries instead of one packed block.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
                        // Calls the PerkUpdate overload for the nested id and level fields.
                        Write(item, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
                    i++;
                }
            }
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Reads field-1 entries as PerkUpdate sub-messages and keeps unknown fields as extension
        /// data. With no input it returns a new PerksUpdate.
        /// </summary>
        private static  global::dkprotocol.PerksUpdate Read(global::dkprotocol.PerksUpdate instance, ProtoBuf.ProtoReader source)
        {
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PerksUpdate();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // Uses the current perks list when there is one, otherwise a new list,
                            // so elements are added to whatever fld refers to.
                            var fld = instance.perks ?? new System.Collections.Generic.List<global::dkprotocol.PerksUpdate.PerkUpdate>();
                            // Saves the field number so the loop below keeps reading only while
                            // the next header has this same number.
                            int tmpfieldNumber = source.FieldNumber;
                            // Consumes a run of back-to-back field-1 entries in one pass.
                            // TryReadFieldHeader moves forward only when the next tag matches, so
                            // any other tag is left for the outer loop.
                            do {
                                        System.Collections.Generic.List<global::dkprotocol.PerksUpdate.PerkUpdate> list = fld;
                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                                        // Passes null, so every element is a new PerkUpdate built
                                        // from its own sub-message and never merged into an
                                        // earlier one.
                                        global::dkprotocol.PerksUpdate.PerkUpdate tmpsubItem = Read((global::dkprotocol.PerksUpdate.PerkUpdate)null, source);
                                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                                        // Adds whatever the nested Read returned; that Read always
                                        // returns an object, even for an empty sub-message.
                                        list.Add(tmpsubItem);
                            } while (source.TryReadFieldHeader(tmpfieldNumber));
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PerksUpdate();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.PerksUpdate();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes id as field 1 and level as field 2, both always, even when zero. An empty
        /// PerkUpdate therefore still takes four bytes: 08 00 10 00.
        /// </summary>
        private static void Write(global::dkprotocol.PerksUpdate.PerkUpdate instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.PerksUpdate.PerkUpdate)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PerksUpdate.PerkUpdate), instance.GetType());
            int __fld_id;
            __fld_id = instance.id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                // WriteInt32 uses a plain varint, so id 5 is one byte (0x05), while a negative id
                // takes ten bytes because the value is sign-extended to 64 bits.
                ProtoBuf.ProtoWriter.WriteInt32(__fld_id, dest);
            int __fld_level;
            __fld_level = instance.level;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteInt32(__fld_level, dest);
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Plain assignment is used for both fields, so if a tag appears twice, the later value
        /// wins. Fields that are missing keep the value the object already had, or the constructor
        /// default for a new object.
        /// </summary>
        private static  global::dkprotocol.PerksUpdate.PerkUpdate Read(global::dkprotocol.PerksUpdate.PerkUpdate instance, ProtoBuf.ProtoReader source)
        {
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PerksUpdate.PerkUpdate();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // Field 1 is read as a varint int32 and assigned to id.
                            instance.id = source.ReadInt32();
                        }
                        break;
                    case 2:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PerksUpdate.PerkUpdate();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // Field 2 is read the same way into level.
                            instance.level = source.ReadInt32();
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PerksUpdate.PerkUpdate();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.PerksUpdate.PerkUpdate();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes current_time only when its Specified flag is set, so a timestamp of 0 can still
        /// be sent and told apart from no timestamp at all.
        /// </summary>
        private static void Write(global::dkprotocol.PingPong instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.PingPong)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PingPong), instance.GetType());
            long __fld_current_time;
            // When the flag is false, the field is left off entirely and the output holds only the
            // extension data.
            if(instance.current_timeSpecified) {
                __fld_current_time = instance.current_time;
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                    // As a varint, a millisecond-style value near 1.7e12 takes six bytes (7 bits
                    // each, 41 bits needed), and a negative value takes ten.
                    ProtoBuf.ProtoWriter.WriteInt64(__fld_current_time, dest);
            }
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Reads the optional timestamp and sets its Specified flag, so a message without field 1
        /// leaves the flag as it was.
        /// </summary>
        private static  global::dkprotocol.PingPong Read(global::dkprotocol.PingPong instance, ProtoBuf.ProtoReader source)
        {
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PingPong();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            instance.current_time = source.ReadInt64();
                            // Setting the flag together with the value keeps the two in step, so
                            // writing the object back emits field 1 again even when the value read
                            // was 0.
                            instance.current_timeSpecified = true;
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PingPong();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.PingPong();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes position as a nested Coordinates message, building_type as a string when not
        /// null, and place_time always. A default PlaceBuilding becomes just 18 00.
        /// </summary>
        private static void Write(global::dkprotocol.PlaceBuilding instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.PlaceBuilding)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PlaceBuilding), instance.GetType());
            global::dkprotocol.Coordinates tmp;
            // A null position leaves out field 1, so the reader keeps whatever position it already
            // had.
            if((tmp = instance.position) != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
                // Calls the Coordinates overload to encode the nested position.
                Write(tmp, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
            string buildingType;
            // Null skips the field, but an empty string is still written as tag 0x12 with length
            // 0, so the two are told apart on the wire.
            if((buildingType = instance.building_type) != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(buildingType, dest);
            }
            long __fld_place_time;
            // place_time has no Specified flag and is always sent. For example, 300 is written as
            // 18 AC 02: tag 3 with varint, then 300 in two 7-bit groups.
            __fld_place_time = instance.place_time;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteInt64(__fld_place_time, dest);
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Merges position into any existing Coordinates, replaces building_type when present, and
        /// overwrites place_time. With no input it returns a new PlaceBuilding.
        /// </summary>
        private static  global::dkprotocol.PlaceBuilding Read(global::dkprotocol.PlaceBuilding instance, ProtoBuf.ProtoReader source)
        {
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PlaceBuilding();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.PlaceBuilding target = instance;
                            // The current position is handed to the nested Read, so repeated
                            // field-1 entries merge into one Coordinates object.
                            global::dkprotocol.Coordinates tmpsubItem = instance.position;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                            tmpsubItem = Read(tmpsubItem, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            // Only a non-null result replaces the position; the nested Read
                            // returns an object even for an empty sub-message, so a present
                            // field-1 entry sets position in practice.
                            if(tmpsubItem != null) {
                                target.position = tmpsubItem;
                            }
                        }
                        break;
                    case 2:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PlaceBuilding();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.PlaceBuilding target = instance;
                            string buildingType;
                            buildingType = source.ReadString();
                            // The null check only guards the assignment; a zero-length string on
                            // the wire is taken as it comes from ReadString.
                            if(buildingType != null) {
                                target.building_type = buildingType;
                            }
                        }
                        break;
                    case 3:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PlaceBuilding();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // A repeated field 3 overwrites the earlier value, so the last
                            // timestamp in the data wins.
                            instance.place_time = source.ReadInt64();
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.PlaceBuilding();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.PlaceBuilding();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes the requester id as an unsigned varint in field 1 and the decision as a bool in
        /// field 2. Both fields are always sent, so a rejection still writes 10 00.
        /// </summary>
        private static void Write(global::dkprotocol.ProcessJoinRequest instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.ProcessJoinRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ProcessJoinRequest), instance.GetType());
            ulong __fld_requester_account_id;
            __fld_requester_account_id = instance.requester_account_id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                // The ulong is written unsigned and never sign-extended, so an id of 1 takes the
                // two bytes 08 01 and the largest id takes eleven bytes in total.
                ProtoBuf.ProtoWriter.WriteUInt64(__fld_requester_account_id, dest);
            bool __fld_accept;
            __fld_accept = instance.accept;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                // A bool is written as the varint 0 or 1, so accept = true becomes 10 01.
                ProtoBuf.ProtoWriter.WriteBoolean(__fld_accept, dest);
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Reads the requester id and the accept flag, with the last value winning when a tag
        /// repeats. Missing fields keep their current or default values.
        /// </summary>
        private static  global::dkprotocol.ProcessJoinRequest Read(global::dkprotocol.ProcessJoinRequest instance, ProtoBuf.ProtoReader source)
        {
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinRequest();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // Read as unsigned, so large ids come back exactly as they were
                            // written.
                            instance.requester_account_id = source.ReadUInt64();
                        }
                        break;
                    case 2:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinRequest();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // Reads the field-2 varint into accept.
                            instance.accept = source.ReadBoolean();
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinRequest();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.ProcessJoinRequest();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes the result status through the value table below as field 1, then the requester id
        /// as field 2; the status must be one of the nine listed members or the write fails.
        /// </summary>
        private static void Write(global::dkprotocol.ProcessJoinResponse instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.ProcessJoinResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.ProcessJoinResponse), instance.GetType());
            // The status is sent as an explicit wire number taken from the table, so the mapping
            // holds even if the enum's own numeric values differ.
            global::dkprotocol.ProcessJoinResponse.ResponseStatus __fld_result;
            __fld_result = instance.result;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                // Maps each status to its wire number, ACCEPTED to 0 through BANNED to 8. For
                // example, BANNED goes out as the bytes 08 08.
                switch(__fld_result)
                {
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.SUCCESS:
                        ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER:
                        ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK:
                        ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GUILD_NOT_FOUND:
                        ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUESTOR_NOT_FOUND:
                        ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED:
                        ProtoBuf.ProtoWriter.WriteInt32((int)5, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_DB_UPDTE_ERROR:
                        ProtoBuf.ProtoWriter.WriteInt32((int)6, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GENERAL_DB_ERROR:
                        ProtoBuf.ProtoWriter.WriteInt32((int)7, dest);
                        break;
                    case global::dkprotocol.ProcessJoinResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                        ProtoBuf.ProtoWriter.WriteInt32((int)8, dest);
                        break;
                    default:
                        // Any enum value not in the table throws here. The field header has
                        // already been written by then, so the output is partly written when the
                        // exception is raised.
                        ProtoBuf.ProtoWriter.ThrowEnumException(dest, __fld_result);
                        break;
                }
            // The requester id follows the status, and it is always written, even as 0.
            ulong __fld_requester_account_id;
            __fld_requester_account_id = instance.requester_account_id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteUInt64(__fld_requester_account_id, dest);
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
        /// <summary>
        /// Reads the status through the reverse table and the requester id as an unsigned varint.
        /// An unknown status number throws, and it does not end up stored as extension data.
        /// </summary>
        private static  global::dkprotocol.ProcessJoinResponse Read(global::dkprotocol.ProcessJoinResponse instance, ProtoBuf.ProtoReader source)
        {
            // Declared outside the loop and set in every case of the inner switch before
            // target.result is assigned. If a wire value has no case, the enum exception is thrown
            // before that assignment.
            dkprotocol.ProcessJoinResponse.ResponseStatus status = default(dkprotocol.ProcessJoinResponse.ResponseStatus);
            int num;
            while((num = source.ReadFieldHeader()) > 0) {
                switch(num)
                {
                    case 1:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            global::dkprotocol.ProcessJoinResponse target = instance;
                            // The wire number is read as a varint int32 and looked up below; for
                            // example, 5 maps to UNDER_10_SECONDS_FROM_LAST_REQUEST.
                            int wireValue = source.ReadInt32();
                            switch(wireValue)
                            {
                                case (int)0:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.SUCCESS;
                                    break;
                                case (int)1:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER;
                                    break;
                                case (int)2:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK;
                                    break;
                                case (int)3:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GUILD_NOT_FOUND;
                                    break;
                                case (int)4:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUESTOR_NOT_FOUND;
                                    break;
                                case (int)5:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED;
                                    break;
                                case (int)6:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_DB_UPDTE_ERROR;
                                    break;
                                case (int)7:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GENERAL_DB_ERROR;
                                    break;
                                case (int)8:
                                    status = global::dkprotocol.ProcessJoinResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
                                    break;
                                default:
                                    // A wire number outside 0–8, such as 9 from a newer peer,
                                    // throws here instead of being kept as an unknown value.
                                    source.ThrowEnumException(typeof(global::dkprotocol.ProcessJoinResponse.ResponseStatus), wireValue);
                                    break;
                            }
                            // Overwrites result each time field 1 appears, so with repeated
                            // entries the last one wins.
                            target.result = status;
                        }
                        break;
                    case 2:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            // A repeated field 2 overwrites the earlier value.
                            instance.requester_account_id = source.ReadUInt64();
                        }
                        break;
                    default:
                        {
                            if(instance == null) {
                                instance = new global::dkprotocol.ProcessJoinResponse();
                                ProtoBuf.ProtoReader.NoteObject(instance,source);
                            }
                            source.AppendExtensionData(instance);
                        }
                        break;
                }
            }
            if(instance == null) {
                instance = new global::dkprotocol.ProcessJoinResponse();
                ProtoBuf.ProtoReader.NoteObject(instance,source);
            }
            return instance;
        }
        /// <summary>
        /// Writes a bare status as field 1 with the same 0–8 table used inside ProcessJoinResponse.
        /// The header is written before the switch, so an unknown value throws after the tag is
        /// out.
        /// </summary>
        private static void Write(global::dkprotocol.ProcessJoinResponse.ResponseStatus value, ProtoBuf.ProtoWriter dest)
        {
            // The field number is always 1 here, whatever field the caller may be using.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            switch(value)
            {
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.SUCCESS:
                    ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER:
                    ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK:
                    ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GUILD_NOT_FOUND:
                    ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUESTOR_NOT_FOUND:
                    ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED:
                    ProtoBuf.ProtoWriter.WriteInt32((int)5, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_DB_UPDTE_ERROR:
                    ProtoBuf.ProtoWriter.WriteInt32((int)6, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GENERAL_DB_ERROR:
                    ProtoBuf.ProtoWriter.WriteInt32((int)7, dest);
                    break;
                case global::dkprotocol.ProcessJoinResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                    ProtoBuf.ProtoWriter.WriteInt32((int)8, dest);
                    break;
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
                    break;
            }
        }
        /// <summary>
        /// Reads the value as a bare varint with no header, so the caller must already have read
        /// the field header. It returns the member matching that number, for example 7 gives
        /// REJECTED, and throws for anything outside 0–8.
        /// </summary>
        private static  global::dkprotocol.ProcessJoinResponse.ResponseStatus Read(global::dkprotocol.ProcessJoinResponse.ResponseStatus value, ProtoBuf.ProtoReader source)
        {
            // Every case of the switch assigns toReturn, and the default case throws, so this
            // starting value is returned only if ThrowEnumException returns without throwing.
            dkprotocol.ProcessJoinResponse.ResponseStatus toReturn = default(dkprotocol.ProcessJoinResponse.ResponseStatus);
            int wireValue = source.ReadInt32();
            switch(wireValue)
            {
                case (int)0:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.SUCCESS;
                    break;
                case (int)1:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_NOT_GUILD_MEMBER;
                    break;
                case (int)2:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_HANDLER_INSUFFICIENT_RANK;
                    break;
                case (int)3:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GUILD_NOT_FOUND;
                    break;
                case (int)4:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUESTOR_NOT_FOUND;
                    break;
                case (int)5:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_REQUEST_ALREADY_PROCESSED;
                    break;
                case (int)6:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_DB_UPDTE_ERROR;
                    break;
                case (int)7:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.FAILED_GENERAL_DB_ERROR;
                    break;
                case (int)8:
                    toReturn = global::dkprotocol.ProcessJoinResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
                    break;
                default:
                    source.ThrowEnumException(typeof(global::dkprotocol.ProcessJoinResponse.ResponseStatus), wireValue);
                    break;
            }
            return toReturn;
        }
        /// <summary>
        /// Writes the promotee id, the action and the new rank as fields 1 to 3, all of them
        /// always, then writes back any unknown fields.
        /// </summary>
        private static void Write(global::dkprotocol.PromoteDemoteRequest instance, ProtoBuf.ProtoWriter dest)
        {
            if(instance.GetType() != typeof(global::dkprotocol.PromoteDemoteRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.PromoteDemoteRequest), instance.GetType());
            ulong __fld_promotee_id;
            __fld_promotee_id = instance.promotee_id;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                // Written as an unsigned varint, so promotee id 300 becomes 08 AC 02.
                ProtoBuf.ProtoWriter.WriteUInt64(__fld_promotee_id, dest);
            global::dkprotocol.PromoteDemoteRequest.PromoteDemote __fld_action;
            __fld_action = instance.action;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
                // PROMOTE goes out as 1 and DEMOTE as 0. Any other action value throws after the
                // 0x10 tag has already been written.
                switch(__fld_action)
                {
                    case global::dkprotocol.PromoteDemoteRequest.PromoteDemote.PROMOTE:
                        ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
                        break;
                    case global::dkprotocol.PromoteDemoteRequest.PromoteDemote.DEMOTE:
                        ProtoBuf.ProtoWriter.WriteInt32((int)0, dest);
                        break;
                    default:
                        ProtoBuf.ProtoWriter.ThrowEnumException(dest, __fld_action);
                        break;
                }
            global::dkprotocol.GuildPlayerRecord.GuildPlayerRank __fld_new_rank;
            __fld_new_rank = instance.new_rank;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
                // Rank wire numbers run from 1 to 5, REQUESTOR to LEADER; no rank is written as 0.
                // For example, LIEUTENANT becomes 18 04, and a rank missing from this table throws.
                switch(__fld_new_rank)
                {
                    case global::dkprotocol.GuildPlayerRecord.GuildPlayerRank.REQUESTOR:
                        ProtoBuf.ProtoWriter.WriteInt32((int)1, dest);
                        break;
                    case global::dkprotocol.GuildPlayerRecord.GuildPlayerRank.INVITEE:
                        ProtoBuf.ProtoWriter.WriteInt32((int)2, dest);
                        break;
                    case global::dkprotocol.GuildPlayerRecord.GuildPlayerRank.MEMBER:
                        ProtoBuf.ProtoWriter.WriteInt32((int)3, dest);
                        break;
                    case global::dkprotocol.GuildPlayerRecord.GuildPlayerRank.LIEUTENANT:
                        ProtoBuf.ProtoWriter.WriteInt32((int)4, dest);
                        break;
                    case global::dkprotocol.GuildPlayerRecord.GuildPlayerRank.LEADER:
                        ProtoBuf.ProtoWriter.WriteInt32((int)5, dest);
                        break;
                    default:
                        ProtoBuf.ProtoWriter.ThrowEnumException(dest, __fld_new_rank);
                        break;
                }
            // Extension data kept from an earlier Read is appended last, after the three known
            // fields.
            ProtoBuf.ProtoWriter.AppendExtensionData(instance, dest);
        }
    }


#pragma warning restore 1591
