public sealed partial class dkserializer : global::ProtoBuf.Meta.TypeModel
{
    #pragma warning disable 1591

    /// <summary>
    /// Writes a LoginResult as a standalone value: a field-1 varint header followed by the enum's
    /// integer. Each of the fourteen declared members is tested by name, so an integer that matches
    /// none of them, such as one made by casting an arbitrary int to the enum, reaches
    /// ThrowEnumException instead of going to the stream.
    /// </summary>
    private static void Write(dkprotocol.ClientLoginResult.LoginResult value, global::ProtoBuf.ProtoWriter writer)
    {
        // Field 1 with the Variant wire type encodes as the single header byte (1 << 3) | 0 =
        // 0x08, and the integer that follows is a varint.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                if(value == dkprotocol.ClientLoginResult.LoginResult.SUCCESS)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.SUCCESS, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.AUTH_FAILED)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.AUTH_FAILED, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.NO_UEP)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.NO_UEP, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.BAD_CLIENT_VERSION)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.BAD_CLIENT_VERSION, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.EMPTY_DEVICE_ID)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.EMPTY_DEVICE_ID, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.MISSING_SOCIAL_CREDENTIALS)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.MISSING_SOCIAL_CREDENTIALS, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.UNSUPPORTED_LOGIN_METHOD)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.UNSUPPORTED_LOGIN_METHOD, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.LAS_UNAVAILABLE)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.LAS_UNAVAILABLE, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.LAS_ERROR)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.LAS_ERROR, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.MM_UNAVAILABLE)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.MM_UNAVAILABLE, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.ALREADY_LOGGED_IN)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.ALREADY_LOGGED_IN, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.IN_MATCH)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.IN_MATCH, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.LAS_REJECTED)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.LAS_REJECTED, writer);
        }
        else
        if(value == dkprotocol.ClientLoginResult.LoginResult.MAX_POPULATION)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientLoginResult.LoginResult.MAX_POPULATION, writer);
        }
        else
        {
            // Reached only when value equals none of the fourteen members above; by the time this
            // throws, the field-1 header has already been handed to the writer.
            global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
        }
	}

	/// <summary>
	/// Reads the varint that follows an already consumed header and maps it back to a LoginResult.
	/// The value parameter is never consulted, so the result depends only on the wire data, and
	/// integers outside the declared members are refused rather than cast through.
	/// </summary>
	private static dkprotocol.ClientLoginResult.LoginResult Read(dkprotocol.ClientLoginResult.LoginResult value, global::ProtoBuf.ProtoReader reader)
	{
        // ReadInt32 decodes the varint into a signed int, so a negative value written in its
        // ten-byte sign-extended form comes back as the same negative number.
        int wireValue = reader.ReadInt32();
        switch (wireValue)
        {
            case (int)dkprotocol.ClientLoginResult.LoginResult.SUCCESS: return dkprotocol.ClientLoginResult.LoginResult.SUCCESS;
            case (int)dkprotocol.ClientLoginResult.LoginResult.AUTH_FAILED: return dkprotocol.ClientLoginResult.LoginResult.AUTH_FAILED;
            case (int)dkprotocol.ClientLoginResult.LoginResult.NO_UEP: return dkprotocol.ClientLoginResult.LoginResult.NO_UEP;
            case (int)dkprotocol.ClientLoginResult.LoginResult.BAD_CLIENT_VERSION: return dkprotocol.ClientLoginResult.LoginResult.BAD_CLIENT_VERSION;
            case (int)dkprotocol.ClientLoginResult.LoginResult.EMPTY_DEVICE_ID: return dkprotocol.ClientLoginResult.LoginResult.EMPTY_DEVICE_ID;
            case (int)dkprotocol.ClientLoginResult.LoginResult.MISSING_SOCIAL_CREDENTIALS: return dkprotocol.ClientLoginResult.LoginResult.MISSING_SOCIAL_CREDENTIALS;
            case (int)dkprotocol.ClientLoginResult.LoginResult.UNSUPPORTED_LOGIN_METHOD: return dkprotocol.ClientLoginResult.LoginResult.UNSUPPORTED_LOGIN_METHOD;
            case (int)dkprotocol.ClientLoginResult.LoginResult.LAS_UNAVAILABLE: return dkprotocol.ClientLoginResult.LoginResult.LAS_UNAVAILABLE;
            case (int)dkprotocol.ClientLoginResult.LoginResult.LAS_ERROR: return dkprotocol.ClientLoginResult.LoginResult.LAS_ERROR;
            case (int)dkprotocol.ClientLoginResult.LoginResult.MM_UNAVAILABLE: return dkprotocol.ClientLoginResult.LoginResult.MM_UNAVAILABLE;
            case (int)dkprotocol.ClientLoginResult.LoginResult.ALREADY_LOGGED_IN: return dkprotocol.ClientLoginResult.LoginResult.ALREADY_LOGGED_IN;
            case (int)dkprotocol.ClientLoginResult.LoginResult.IN_MATCH: return dkprotocol.ClientLoginResult.LoginResult.IN_MATCH;
            case (int)dkprotocol.ClientLoginResult.LoginResult.LAS_REJECTED: return dkprotocol.ClientLoginResult.LoginResult.LAS_REJECTED;
            case (int)dkprotocol.ClientLoginResult.LoginResult.MAX_POPULATION: return dkprotocol.ClientLoginResult.LoginResult.MAX_POPULATION;
            // An integer the enum does not declare, for example one sent by a peer whose enum has
            // an extra member, is rejected here instead of becoming an unnamed LoginResult.
            default: reader.ThrowEnumException(typeof(dkprotocol.ClientLoginResult.LoginResult), wireValue); break;
        }
        // C# requires a value on every path and does not know that the call above throws; default
        // here is the integer zero taken as a LoginResult.
        return default(dkprotocol.ClientLoginResult.LoginResult);
	}

	/// <summary>
	/// Writes a ClientRequestGameData body in ascending field order. Fields 1 and 4 go out on every
	/// call. Fields 2, 3, 6, 10 and 11 are gated by their Specified flags, field 5 by the nested
	/// object being non-null, and fields 7 to 9 need both the flag and a non-null string. Unknown
	/// fields kept from an earlier read are appended last.
	/// </summary>
	private static void Write(dkprotocol.ClientRequestGameData obj, global::ProtoBuf.ProtoWriter writer)
	{
        // The exact-type check refuses derived classes, because this writer knows only the fields
        // declared on this type and would otherwise write a subclass as if it were the base.
        if (obj.GetType() != typeof(dkprotocol.ClientRequestGameData))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientRequestGameData), obj.GetType());
        }
        // The request type is copied into a local once, so the switch and the exception in its
        // default branch both see the same value.
        dkprotocol.ClientRequestGameData.RequestType __request_type = obj.request_type;
        // Field 1 has no Specified flag and is written whenever the method gets this far, so the
        // receiver always gets a request type, even when it holds the enum's zero value.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
            switch(__request_type)
        {
                case dkprotocol.ClientRequestGameData.RequestType.GAME_DATA:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.RequestType.GAME_DATA, writer);
                    break;
                case dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA, writer);
                    break;
                // Any request type other than GAME_DATA or PLAYER_DATA throws here, after the
                // field-1 header has already been written.
                default:
                    global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, __request_type);
                    break;
            }
            // Only the Specified flag decides whether the override is sent; the enum value by
            // itself, zero or not, does not.
            if (obj.debug_overrideSpecified)
        {
                // The switch below matches the standalone DungeonOverrideType writer but emits no
                // header of its own, because the field-2 header has just been written.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                    switch(obj.debug_override)
                {
                        case dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON, writer);
                            break;
                        case dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON, writer);
                            break;
                        case dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON, writer);
                            break;
                        case dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON, writer);
                            break;
                        // An override value outside the four declared members throws after the
                        // field-2 header has been written.
                        default:
                    global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, obj.debug_override);
                            break;
                }
            }
            if (obj.have_data_hashSpecified)
        {
                // Fixed64 writes the hash as exactly eight little-endian bytes after the header
                // byte (3 << 3) | 1 = 0x19, whatever its size; a small hash such as 5 still takes
                // eight bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed64, writer);
                global::ProtoBuf.ProtoWriter.WriteUInt64(obj.have_data_hash, writer);
            }
            // Field 4 is written on every call. The platform is an unsigned varint, so 300 encodes
            // as 0xAC 0x02 after the header byte 0x20.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteUInt32(obj.platform, writer);
        // A null nested object leaves field 5 out completely; there is no Specified flag for it.
        if (obj.qa_hack_fast_forward != null)
        {

            // Wire type String (2) marks a length-delimited payload, header byte (5 << 3) | 2 =
            // 0x2A. StartSubItem and EndSubItem bracket the nested write so the library can record
            // how many bytes the nested writer produced; each token must be ended in the order it
            // was started.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(obj.qa_hack_fast_forward, writer);
            // Overload resolution selects the QAHackFastForward writer, which writes its delta as
            // field 1 inside this length-delimited block.
            Write(obj.qa_hack_fast_forward, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        if (obj.mobile_idSpecified)
        {
            // The id is signed but uses Fixed64, so it always takes eight bytes; a negative id
            // costs eight bytes instead of the ten a sign-extended varint would need.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed64, writer);
            global::ProtoBuf.ProtoWriter.WriteInt64(obj.mobile_id, writer);
        }
        // Field 7 needs both the flag and a non-null string: with the flag set and sell_id null,
        // nothing is written for this field.
        if (obj.sell_idSpecified)
        {
            if (((string)obj.sell_id) != null)
            {
                // Strings are length-delimited: the header 0x3A, a varint byte count, then the
                // string's bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(obj.sell_id, writer);
            }
        }
        // Field 8 follows the same two-step rule as field 7, flag first and then a null check on
        // the string.
        if (obj.language_codeSpecified)
        {
            if (((string)obj.language_code) != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(obj.language_code, writer);
            }
        }
        // Field 9 follows the same two-step rule, so the country code is sent only when it is
        // flagged and non-null.
        if (obj.country_codeSpecified)
        {
            if (((string)obj.country_code) != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(obj.country_code, writer);
            }
        }
        // Field 10 is written only when its flag is set, so a false that was never marked as
        // specified does not go on the wire.
        if (obj.request_resupplySpecified)
        {
            // Booleans go out as a varint of 0 or 1, one byte after the header 0x50.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(obj.request_resupply, writer);
        }
        if (obj.purchase_premiumSpecified)
        {
            // Field 11 uses the same flag gate and the same one-byte 0 or 1 encoding, after the
            // header 0x58.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(obj.purchase_premium, writer);
        }
		// Appends the unknown fields captured when this object was read, so data in field numbers
		// this code does not handle survives a read-then-write round trip.
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Reads field headers until ReadFieldHeader returns zero, which marks the end of the message
	/// or of the current sub-item. Fields may arrive in any order and may repeat; a later scalar
	/// overwrites an earlier one. If a non-null obj is passed in, the data merges into it.
	/// Otherwise an instance is created when the first field arrives, or at the end for an empty
	/// message, so the result is never null.
	/// </summary>
	private static dkprotocol.ClientRequestGameData Read(dkprotocol.ClientRequestGameData obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            // The same lazy-creation block opens every case, so
                                            // whichever field arrives first creates the instance;
                                            // NoteObject registers the new object with the reader
                                            // before any of its fields are filled.
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Field 1 sets request_type with no Specified flag, matching the writer, which
                    // emits it unconditionally.
                    int requestTypeValue = reader.ReadInt32();
                    switch (requestTypeValue)
                    {
                        case (int)dkprotocol.ClientRequestGameData.RequestType.GAME_DATA: obj.request_type = dkprotocol.ClientRequestGameData.RequestType.GAME_DATA; break;
                        case (int)dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA: obj.request_type = dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA; break;
                        // An integer outside the two declared request types throws here, before
                        // anything is assigned to request_type.
                        default: reader.ThrowEnumException(typeof(dkprotocol.ClientRequestGameData.RequestType), requestTypeValue); break;
                    }
                    continue;
                        case 2:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    int overrideValue = reader.ReadInt32();
                    switch (overrideValue)
                    {
                        case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON: obj.debug_override = dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON; break;
                        case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON: obj.debug_override = dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON; break;
                        case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON: obj.debug_override = dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON; break;
                        case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON: obj.debug_override = dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON; break;
                        default: reader.ThrowEnumException(typeof(dkprotocol.ClientRequestGameData.DungeonOverrideType), overrideValue); break;
                    }
                    // The flag is set only after a recognized value has been stored, because an
                    // unknown override integer has already thrown; a later write then sends field
                    // 2 back out.
                    obj.debug_overrideSpecified = true;
                    continue;
                        case 3:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The header's wire type tells ReadUInt64 how many bytes to consume; the
                    // writer sends this field as Fixed64, so eight bytes are read.
                    obj.have_data_hash = reader.ReadUInt64();
                    obj.have_data_hashSpecified = true;
                    continue;
                        case 4:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Platform has no Specified flag, so reading it just replaces the current
                    // value.
                    obj.platform = reader.ReadUInt32();
                    continue;
                        case 5:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Passing the current nested object in means that a second field-5 occurrence
                    // merges into the instance built by the first, instead of replacing it.
                    dkprotocol.ClientRequestGameData.QAHackFastForward existing = obj.qa_hack_fast_forward;
                                            // The token limits the nested Read to this field's
                                            // declared byte length, so the nested loop ends when
                                            // ReadFieldHeader returns zero at the end of that
                                            // length.
                                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                                            dkprotocol.ClientRequestGameData.QAHackFastForward result = Read(existing, reader);
                                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        
                    // The nested Read creates an object even for an empty payload, so this check
                    // keeps an existing value only when no result comes back.
                    if(result != null)
                    {
                        obj.qa_hack_fast_forward = result;
                    }
                    continue;
                        case 6:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The id is stored as read, and its flag is set so that a later write includes
                    // field 6.
                    obj.mobile_id = reader.ReadInt64();
                    obj.mobile_idSpecified = true;
                    continue;
                        case 7:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // A non-null string replaces sell_id, and the Specified flag is set either
                    // way, so a field that is present marks sell_id as specified.
                    string sellId = reader.ReadString();
                    if(sellId != null)
                    {
                        obj.sell_id = sellId;
                    }
                    obj.sell_idSpecified = true;
                    continue;
                        case 8:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Same rule as field 7: the language code changes only for a non-null string,
                    // while the flag is always set.
                    string languageCode = reader.ReadString();
                    if(languageCode != null)
                    {
                        obj.language_code = languageCode;
                    }
                    obj.language_codeSpecified = true;
                    continue;
                        case 9:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Same rule again for the country code: a non-null string replaces it and the
                    // flag is set in any case.
                    string countryCode = reader.ReadString();
                    if(countryCode != null)
                    {
                        obj.country_code = countryCode;
                    }
                    obj.country_codeSpecified = true;
                    continue;
                        case 10:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // ReadBoolean takes any nonzero varint as true, and the flag then makes a
                    // later write include field 10.
                    obj.request_resupply = reader.ReadBoolean();
                    obj.request_resupplySpecified = true;
                    continue;
                        case 11:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // Same handling as field 10: the value is stored and the flag is set, so a
                    // later write includes field 11.
                    obj.purchase_premium = reader.ReadBoolean();
                    obj.purchase_premiumSpecified = true;
                    continue;
                }
                                    // Any field number without a case falls through to here. The
                                    // field is stored in obj's extension data rather than dropped,
                                    // and the writer re-emits it through AppendExtensionData.
                                    if (obj == null)
                {
                    obj = new dkprotocol.ClientRequestGameData();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.AppendExtensionData(obj);
            }
            // A message with no fields at all still yields a new instance that holds only default
            // values.
            if(obj == null)
        {
            obj = new dkprotocol.ClientRequestGameData();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}

	/// <summary>
	/// Standalone writer for the dungeon override: a field-1 varint header, then the integer of one
	/// of the four declared members. Any other value throws after the header has been written.
	/// </summary>
	private static void Write(dkprotocol.ClientRequestGameData.DungeonOverrideType value, global::ProtoBuf.ProtoWriter writer)
	{
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                if(value == dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON, writer);
        }
        else
        if(value == dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON, writer);
        }
        else
        if(value == dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON, writer);
        }
        else
        if(value == dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON, writer);
        }
        else
        {
            global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
        }
	}

	/// <summary>
	/// Maps a wire integer back to one of the four override members; the value parameter is not
	/// used, and an unknown integer is rejected rather than cast.
	/// </summary>
	private static dkprotocol.ClientRequestGameData.DungeonOverrideType Read(dkprotocol.ClientRequestGameData.DungeonOverrideType value, global::ProtoBuf.ProtoReader reader)
	{
        int wireValue = reader.ReadInt32();
        switch (wireValue)
        {
            case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON: return dkprotocol.ClientRequestGameData.DungeonOverrideType.NEW_DUNGEON;
            case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON: return dkprotocol.ClientRequestGameData.DungeonOverrideType.POST_FTUE_DUNGEON;
            case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON: return dkprotocol.ClientRequestGameData.DungeonOverrideType.ELDER_DUNGEON;
            case (int)dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON: return dkprotocol.ClientRequestGameData.DungeonOverrideType.BOT_DUNGEON;
            default: reader.ThrowEnumException(typeof(dkprotocol.ClientRequestGameData.DungeonOverrideType), wireValue); break;
        }
        // Reached only if ThrowEnumException does not throw; it gives the integer zero as a
        // DungeonOverrideType.
        return default(dkprotocol.ClientRequestGameData.DungeonOverrideType);
	}

	/// <summary>
	/// Writes a QAHackFastForward body: delta_ms goes out on every call as a field-1 signed varint,
	/// so a delta of 1000 encodes as 0x08 0xE8 0x07. Unknown fields kept from an earlier read
	/// follow it.
	/// </summary>
	private static void Write(dkprotocol.ClientRequestGameData.QAHackFastForward obj, global::ProtoBuf.ProtoWriter writer)
	{
        // Exact-type check, so a subclass is refused instead of being written with only the base
        // fields.
        if (obj.GetType() != typeof(dkprotocol.ClientRequestGameData.QAHackFastForward))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientRequestGameData.QAHackFastForward), obj.GetType());
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt64(obj.delta_ms, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Same field loop as the other readers: field 1 sets delta_ms, unknown fields go to extension
	/// data, and an empty payload still returns a new instance.
	/// </summary>
	private static dkprotocol.ClientRequestGameData.QAHackFastForward Read(dkprotocol.ClientRequestGameData.QAHackFastForward obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientRequestGameData.QAHackFastForward();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // ReadInt64 overwrites delta_ms, so if field 1 appears twice, the last value
                    // is kept.
                    obj.delta_ms = reader.ReadInt64();
                    continue;
                }
                                    if (obj == null)
                {
                    obj = new dkprotocol.ClientRequestGameData.QAHackFastForward();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                // An unrecognized field in the nested message is kept on this object and written
                // back by AppendExtensionData.
                reader.AppendExtensionData(obj);
            }
            if(obj == null)
        {
            obj = new dkprotocol.ClientRequestGameData.QAHackFastForward();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}

	/// <summary>
	/// Standalone writer for the request type: a field-1 varint header, then GAME_DATA or
	/// PLAYER_DATA as an integer. Any other value throws after the header has been written.
	/// </summary>
	private static void Write(dkprotocol.ClientRequestGameData.RequestType value, global::ProtoBuf.ProtoWriter writer)
	{
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                if(value == dkprotocol.ClientRequestGameData.RequestType.GAME_DATA)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.RequestType.GAME_DATA, writer);
        }
        else
        if(value == dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA)
        {
            global::ProtoBuf.ProtoWriter.WriteInt32((int)dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA, writer);
        }
        else
        {
            global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
        }
	}

	/// <summary>
	/// Maps a wire integer back to one of the two request types; the value parameter is ignored,
	/// and anything else is rejected through ThrowEnumException.
	/// </summary>
	private static dkprotocol.ClientRequestGameData.RequestType Read(dkprotocol.ClientRequestGameData.RequestType value, global::ProtoBuf.ProtoReader reader)
	{
        int wireValue = reader.ReadInt32();
        switch (wireValue)
        {
            case (int)dkprotocol.ClientRequestGameData.RequestType.GAME_DATA: return dkprotocol.ClientRequestGameData.RequestType.GAME_DATA;
            case (int)dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA: return dkprotocol.ClientRequestGameData.RequestType.PLAYER_DATA;
            default: reader.ThrowEnumException(typeof(dkprotocol.ClientRequestGameData.RequestType), wireValue); break;
        }
        // Reached only if the call above returns; gives the integer zero as a RequestType.
        return default(dkprotocol.ClientRequestGameData.RequestType);
	}

	/// <summary>
	/// Writes a ClientUEPConnect body: uep_token goes out on every call as field 1 in eight fixed
	/// little-endian bytes after the header 0x09, followed by any retained unknown fields.
	/// </summary>
	private static void Write(dkprotocol.ClientUEPConnect obj, global::ProtoBuf.ProtoWriter writer)
	{
        // A subclass is refused here, so only the exact message type is serialized.
        if (obj.GetType() != typeof(dkprotocol.ClientUEPConnect))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.ClientUEPConnect), obj.GetType());
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed64, writer);
        global::ProtoBuf.ProtoWriter.WriteUInt64(obj.uep_token, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Reads uep_token from field 1 and routes every other field number into extension data. The
	/// instance is created lazily and returned even when the message is empty.
	/// </summary>
	private static dkprotocol.ClientUEPConnect Read(dkprotocol.ClientUEPConnect obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.ClientUEPConnect();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The Fixed64 header makes ReadUInt64 consume exactly eight bytes, and a
                    // repeated field 1 leaves the last token read.
                    obj.uep_token = reader.ReadUInt64();
                    continue;
                }
                                    if (obj == null)
                {
                    obj = new dkprotocol.ClientUEPConnect();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.AppendExtensionData(obj);
            }
            if(obj == null)
        {
            obj = new dkprotocol.ClientUEPConnect();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}

	/// <summary>
	/// Writes a CombatBuildingIdent body: the nested loc coordinate as length-delimited field 1
	/// when it is non-null, then hp_start and hp_end as unsigned varints in fields 2 and 3 on every
	/// call, then retained unknown fields.
	/// </summary>
	private static void Write(dkprotocol.CombatBuildingIdent obj, global::ProtoBuf.ProtoWriter writer)
	{
        if (obj.GetType() != typeof(dkprotocol.CombatBuildingIdent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CombatBuildingIdent), obj.GetType());
        }
        // A null loc omits field 1; the two hit-point fields are still written.
        if (obj.loc != null)
        {

            // Header byte (1 << 3) | 2 = 0x0A. The token brackets the nested CombatCoord write so
            // its byte length can be recorded in front of it.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(obj.loc, writer);
            Write(obj.loc, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
        // hp_start is written even when it is zero; unsigned varints take one byte for 0 to 127
        // and two bytes for 128 to 16383.
        global::ProtoBuf.ProtoWriter.WriteUInt32(obj.hp_start, writer);
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteUInt32(obj.hp_end, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Reads loc, hp_start and hp_end from fields 1 to 3 in any order. A repeated field 1 merges
	/// into the existing coordinate, and unknown fields go to extension data.
	/// </summary>
	private static dkprotocol.CombatBuildingIdent Read(dkprotocol.CombatBuildingIdent obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatBuildingIdent();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // The current coordinate is handed to the nested Read, so a second loc
                    // occurrence updates x and y on the same CombatCoord instead of replacing it.
                    dkprotocol.CombatCoord existing = obj.loc;
                                            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                                            dkprotocol.CombatCoord result = Read(existing, reader);
                                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        
                    // loc is replaced only when the nested Read returns an object, which it does
                    // even for an empty payload.
                    if(result != null)
                    {
                        obj.loc = result;
                    }
                    continue;
                        case 2:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatBuildingIdent();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    obj.hp_start = reader.ReadUInt32();
                    continue;
                        case 3:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatBuildingIdent();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // hp_end is stored without any range check against hp_start; any uint32 from
                    // the wire is accepted.
                    obj.hp_end = reader.ReadUInt32();
                    continue;
                }
                                    if (obj == null)
                {
                    obj = new dkprotocol.CombatBuildingIdent();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.AppendExtensionData(obj);
            }
            if(obj == null)
        {
            obj = new dkprotocol.CombatBuildingIdent();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}

	/// <summary>
	/// Writes a CombatCaptureImmortal body: currency_type goes out on every call as a field-1
	/// unsigned varint, even when it is zero, followed by retained unknown fields.
	/// </summary>
	private static void Write(dkprotocol.CombatCaptureImmortal obj, global::ProtoBuf.ProtoWriter writer)
	{
        if (obj.GetType() != typeof(dkprotocol.CombatCaptureImmortal))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CombatCaptureImmortal), obj.GetType());
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteUInt32(obj.currency_type, writer);
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Reads currency_type from field 1 and sends every other field to extension data; an empty
	/// payload yields an instance whose currency_type is zero.
	/// </summary>
	private static dkprotocol.CombatCaptureImmortal Read(dkprotocol.CombatCaptureImmortal obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatCaptureImmortal();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // A repeated field 1 overwrites currency_type, so the last value on the wire
                    // is kept.
                    obj.currency_type = reader.ReadUInt32();
                    continue;
                }
                                    if (obj == null)
                {
                    obj = new dkprotocol.CombatCaptureImmortal();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                reader.AppendExtensionData(obj);
            }
            if(obj == null)
        {
            obj = new dkprotocol.CombatCaptureImmortal();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}

	/// <summary>
	/// Writes a CombatCoord body: x and y go out as fields 1 and 2 on every call. WriteInt32 on a
	/// Variant sign-extends, so x = 3 costs one byte but x = -1 costs ten bytes after the header
	/// 0x08.
	/// </summary>
	private static void Write(dkprotocol.CombatCoord obj, global::ProtoBuf.ProtoWriter writer)
	{
        // Exact-type check, as in the other message writers, so a subclass is refused.
        if (obj.GetType() != typeof(dkprotocol.CombatCoord))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.CombatCoord), obj.GetType());
        }
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(obj.x, writer);
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
        global::ProtoBuf.ProtoWriter.WriteInt32(obj.y, writer);
		// Any unknown fields read into this coordinate earlier are written after y.
		global::ProtoBuf.ProtoWriter.AppendExtensionData(obj, writer);
    }

	/// <summary>
	/// Reads x and y from fields 1 and 2, in either order. A coordinate with no fields comes back
	/// as a new instance holding the numeric defaults.
	/// </summary>
	private static dkprotocol.CombatCoord Read(dkprotocol.CombatCoord obj, global::ProtoBuf.ProtoReader reader)
	{
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
                	switch (num)
                {
                        case 1:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatCoord();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    // ReadInt32 turns the ten-byte sign-extended varint back into the original
                    // negative value, so -1 goes through a round trip unchanged.
                    obj.x = reader.ReadInt32();
                    continue;
                        case 2:
                                            if (obj == null)
                    {
                        obj = new dkprotocol.CombatCoord();
                        global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                    }
                    obj.y = reader.ReadInt32();
                    continue;
                }
                                    if (obj == null)
                {
                    obj = new dkprotocol.CombatCoord();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
                }
                // Fields other than 1 and 2 are kept on the coordinate, so a later write of this
                // object re-emits them after y.
                reader.AppendExtensionData(obj);
            }
            if(obj == null)
        {
            obj = new dkprotocol.CombatCoord();
            global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
        }
        return obj;
	}
    #pragma warning restore 1591
}
