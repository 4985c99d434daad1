public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Serializes a CombatEnd as protobuf fields 1 through 6 in ascending order, then any unknown
    /// fields kept from an earlier read. Read(CombatEnd) below consumes the same numbering, so
    /// field numbers and wire types must stay in step between the two methods.
    /// </summary>
    private static void Write(dkprotocol.CombatEnd message, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact CombatEnd type is accepted. A derived instance is handed to
        // ThrowUnexpectedSubtype instead of being written with the base layout.
        if (message.GetType() != typeof(dkprotocol.CombatEnd))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatEnd), message.GetType());
        }

        // end_type has no Specified flag, so field 1 is written on every call, even for the zero
        // value; its tag byte is (1 << 3) | 0 = 0x08.
        dkprotocol.CombatEndType endType = message.end_type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        // Only the three declared members are written as their integer value. Any other number
        // cast into the enum reaches ThrowEnumException, so no value outside the three is written.
        switch (endType)
        {
            case dkprotocol.CombatEndType.COMBAT_END_SKIP:
            case dkprotocol.CombatEndType.COMBAT_END_NORMAL:
            case dkprotocol.CombatEndType.COMBAT_END_UPDATE_NOT_END:
                ProtoBuf.ProtoWriter.WriteInt32((int)endType, writer);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, endType);
                break;
        }

        // Optional scalars are gated on their Specified flag, not on the value. With
        // client_replay_versionSpecified false nothing is emitted even for a nonzero version; with
        // it true, a zero version is still written as 0x10 0x00.
        if (message.client_replay_versionSpecified)
        {
            uint clientReplayVersion = message.client_replay_version;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(clientReplayVersion, writer);
        }

        // The replay bytes go out only when the flag is set and the array is non-null. An empty
        // array with the flag set still produces tag 0x1A and a zero length byte.
        if (message.replaySpecified)
        {
            byte[] replay = message.replay;
            if (replay != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteBytes(replay, writer);
            }
        }

        // Each list element becomes its own field-4 record (tag 0x22) holding a length-delimited
        // CombatBuildingIdent. A null list writes nothing.
        System.Collections.Generic.List<dkprotocol.CombatBuildingIdent> buildings = message.buildings;
        if (buildings != null)
        {
            foreach (dkprotocol.CombatBuildingIdent building in buildings)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                // StartSubItem and EndSubItem bracket the nested Write so the element gets its
                // length prefix. Each token must be closed by its matching EndSubItem before the
                // next element starts.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(building, writer);
                Write(building, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }

        // num_waves_complete and percent follow the same flag-gated pattern as field 2, using tags
        // 0x28 and 0x30.
        if (message.num_waves_completeSpecified)
        {
            uint numWavesComplete = message.num_waves_complete;
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(numWavesComplete, writer);
        }

        if (message.percentSpecified)
        {
            uint percent = message.percent;
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(percent, writer);
        }

        // Unknown fields captured by AppendExtensionData during Read are re-emitted last. A
        // message that is read and then rewritten therefore keeps fields that have no case here.
        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0, which ends the stream or the enclosing
    /// sub-item. Fields may arrive in any order, and a later occurrence of a scalar overwrites an
    /// earlier one.
    /// </summary>
    private static dkprotocol.CombatEnd Read(dkprotocol.CombatEnd message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // The object is created only when the first field arrives, so an instance passed in by
            // the caller is merged into rather than replaced. NoteObject registers the new object
            // with the reader.
            if (message == null)
            {
                message = new dkprotocol.CombatEnd();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            switch (field)
            {
                case 1:
                    // Delegates to the enum overload below, which maps the raw varint and rejects
                    // numbers outside 0 to 2.
                    message.end_type = Read(message.end_type, reader);
                    break;
                case 2:
                    message.client_replay_version = reader.ReadUInt32();
                    message.client_replay_versionSpecified = true;
                    break;
                case 3:
                    // AppendBytes receives the current replay array and appends this field's bytes
                    // to it. A null result keeps the previous array.
                    byte[] replay = ProtoBuf.ProtoReader.AppendBytes(message.replay, reader);
                    if (replay != null)
                    {
                        message.replay = replay;
                    }
                    // The flag is set whenever field 3 is present, even with a zero-length
                    // payload, so Write will emit the field again.
                    message.replaySpecified = true;
                    break;
                case 4:
                    System.Collections.Generic.List<dkprotocol.CombatBuildingIdent> buildings = message.buildings;
                    if (buildings == null)
                    {
                        buildings = new System.Collections.Generic.List<dkprotocol.CombatBuildingIdent>();
                    }
                    // Remembers the field number so the loop can keep consuming consecutive
                    // field-4 records without going back through the outer switch.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        dkprotocol.CombatBuildingIdent building = Read((dkprotocol.CombatBuildingIdent)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        buildings.Add(building);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    break;
                case 5:
                    message.num_waves_complete = reader.ReadUInt32();
                    message.num_waves_completeSpecified = true;
                    break;
                case 6:
                    message.percent = reader.ReadUInt32();
                    message.percentSpecified = true;
                    break;
                default:
                    reader.AppendExtensionData(message);
                    break;
            }
        }

        // Input with no headers at all, such as a zero-length sub-message, still yields a fresh
        // default CombatEnd, so the caller never gets null back.
        if (message == null)
        {
            message = new dkprotocol.CombatEnd();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// Writes a bare CombatEndType as field 1, using the same accepted-member check as the inline
    /// code in Write(CombatEnd).
    /// </summary>
    private static void Write(dkprotocol.CombatEndType value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            case dkprotocol.CombatEndType.COMBAT_END_SKIP:
            case dkprotocol.CombatEndType.COMBAT_END_NORMAL:
            case dkprotocol.CombatEndType.COMBAT_END_UPDATE_NOT_END:
                ProtoBuf.ProtoWriter.WriteInt32((int)value, writer);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }

    /// <summary>
    /// The value argument is never read; it only selects this overload. Wire numbers 0, 1 and 2 map
    /// to the three members, and anything else, for example 3 or -1, goes to ThrowEnumException.
    /// </summary>
    private static dkprotocol.CombatEndType Read(dkprotocol.CombatEndType value, ProtoBuf.ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 0:
                return dkprotocol.CombatEndType.COMBAT_END_SKIP;
            case 1:
                return dkprotocol.CombatEndType.COMBAT_END_NORMAL;
            case 2:
                return dkprotocol.CombatEndType.COMBAT_END_UPDATE_NOT_END;
            default:
                reader.ThrowEnumException(typeof(dkprotocol.CombatEndType), raw);
                return default(dkprotocol.CombatEndType);
        }
    }

    /// <summary>
    /// Writes the three fields of CombatImmortalKnockDown. Only name can be left out: it is skipped
    /// when null, since it has no Specified flag.
    /// </summary>
    private static void Write(dkprotocol.CombatImmortalKnockDown message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatImmortalKnockDown))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatImmortalKnockDown), message.GetType());
        }

        string name = message.name;
        if (name != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(name, writer);
        }

        // tier and the boolean in field 3 are written every time. A zero tier still costs two
        // bytes (0x10 0x00), and false is written as 0x18 0x00.
        uint tier = message.tier;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteUInt32(tier, writer);

        bool attacker = message.attacker;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(attacker, writer);

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    /// <summary>
    /// Uses the same lazy-create-and-merge loop as Read(CombatEnd). Fields missing from the input
    /// keep whatever the passed-in instance already held.
    /// </summary>
    private static dkprotocol.CombatImmortalKnockDown Read(dkprotocol.CombatImmortalKnockDown message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatImmortalKnockDown();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            switch (field)
            {
                case 1:
                    string name = reader.ReadString();
                    // A null string leaves the existing name in place instead of clearing it.
                    if (name != null)
                    {
                        message.name = name;
                    }
                    break;
                case 2:
                    message.tier = reader.ReadUInt32();
                    break;
                case 3:
                    // Read as a varint, so any nonzero value yields true.
                    message.attacker = reader.ReadBoolean();
                    break;
                default:
                    reader.AppendExtensionData(message);
                    break;
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatImmortalKnockDown();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    private static void Write(dkprotocol.CombatPurchaseBoost message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatPurchaseBoost))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatPurchaseBoost), message.GetType());
        }

        // boost_id is the only field and is written every time, so a default message serializes to
        // 0x08 0x00 plus any extension data.
        uint boostId = message.boost_id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteUInt32(boostId, writer);

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatPurchaseBoost Read(dkprotocol.CombatPurchaseBoost message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatPurchaseBoost();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            // With one known field, the switch becomes a single test. Every other field number is
            // kept as extension data.
            if (field == 1)
            {
                message.boost_id = reader.ReadUInt32();
            }
            else
            {
                reader.AppendExtensionData(message);
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatPurchaseBoost();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    private static void Write(dkprotocol.CombatResult message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatResult))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatResult), message.GetType());
        }

        // success is written unconditionally. The two JSON strings need both their Specified flag
        // and a non-null value.
        bool success = message.success;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(success, writer);

        if (message.summary_jsonSpecified)
        {
            string summaryJson = message.summary_json;
            if (summaryJson != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(summaryJson, writer);
            }
        }

        if (message.resupply_jsonSpecified)
        {
            string resupplyJson = message.resupply_json;
            if (resupplyJson != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(resupplyJson, writer);
            }
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatResult Read(dkprotocol.CombatResult message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatResult();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            switch (field)
            {
                case 1:
                    message.success = reader.ReadBoolean();
                    break;
                case 2:
                    string summaryJson = reader.ReadString();
                    if (summaryJson != null)
                    {
                        message.summary_json = summaryJson;
                    }
                    // summary_jsonSpecified is set even when ReadString yields null, so the flag
                    // records that field 2 was present, not that summary_json is non-null.
                    message.summary_jsonSpecified = true;
                    break;
                case 3:
                    string resupplyJson = reader.ReadString();
                    if (resupplyJson != null)
                    {
                        message.resupply_json = resupplyJson;
                    }
                    // Same rule as field 2: the flag follows presence of field 3 on the wire.
                    message.resupply_jsonSpecified = true;
                    break;
                default:
                    reader.AppendExtensionData(message);
                    break;
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatResult();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// The two nested messages are written as length-delimited fields 1 and 2 when non-null,
    /// followed by field 3 if its flag is set.
    /// </summary>
    private static void Write(dkprotocol.CombatSimQAHack message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatSimQAHack))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatSimQAHack), message.GetType());
        }

        // One token variable serves both nested messages. Each sub-item is closed before the next
        // is opened, so they never overlap.
        ProtoBuf.SubItemToken token;

        dkprotocol.CombatSimQAHack.ForceScheduledRaid forceScheduledRaid = message.force_scheduled_raid;
        if (forceScheduledRaid != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(forceScheduledRaid, writer);
            Write(forceScheduledRaid, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }

        dkprotocol.CombatSimQAHack.ForcePvpRaid forcePvpRaid = message.force_pvp_raid;
        if (forcePvpRaid != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(forcePvpRaid, writer);
            Write(forcePvpRaid, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }

        // tournament_points_scored is emitted only when its flag is true; a zero score with the
        // flag set is still written.
        if (message.tournament_points_scoredSpecified)
        {
            uint tournamentPointsScored = message.tournament_points_scored;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteUInt32(tournamentPointsScored, writer);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatSimQAHack Read(dkprotocol.CombatSimQAHack message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatSimQAHack();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            // The token is declared per loop pass, and each case that opens a sub-item closes it
            // before break.
            ProtoBuf.SubItemToken token;
            switch (field)
            {
                case 1:
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing force_scheduled_raid is passed in, so a repeated field 1 merges
                    // into the same object instead of replacing it. The nested Read stops at the
                    // sub-item boundary, and EndSubItem then returns the reader to the outer
                    // message.
                    dkprotocol.CombatSimQAHack.ForceScheduledRaid forceScheduledRaid = Read(message.force_scheduled_raid, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (forceScheduledRaid != null)
                    {
                        message.force_scheduled_raid = forceScheduledRaid;
                    }
                    break;
                case 2:
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Same merge-and-bracket sequence as field 1, for force_pvp_raid.
                    dkprotocol.CombatSimQAHack.ForcePvpRaid forcePvpRaid = Read(message.force_pvp_raid, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (forcePvpRaid != null)
                    {
                        message.force_pvp_raid = forcePvpRaid;
                    }
                    break;
                case 3:
                    // Setting the flag alongside the value lets Write emit field 3 again after a
                    // round trip.
                    message.tournament_points_scored = reader.ReadUInt32();
                    message.tournament_points_scoredSpecified = true;
                    break;
                default:
                    reader.AppendExtensionData(message);
                    break;
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatSimQAHack();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// player_id is a ulong, always written as a plain varint. Values of 2^63 or above use the full
    /// 10 bytes.
    /// </summary>
    private static void Write(dkprotocol.CombatSimQAHack.ForcePvpRaid message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatSimQAHack.ForcePvpRaid))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatSimQAHack.ForcePvpRaid), message.GetType());
        }

        ulong playerId = message.player_id;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteUInt64(playerId, writer);

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatSimQAHack.ForcePvpRaid Read(dkprotocol.CombatSimQAHack.ForcePvpRaid message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatSimQAHack.ForcePvpRaid();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            if (field == 1)
            {
                // A repeated field 1 overwrites the earlier player_id; other fields go to
                // extension data.
                message.player_id = reader.ReadUInt64();
            }
            else
            {
                reader.AppendExtensionData(message);
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatSimQAHack.ForcePvpRaid();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    private static void Write(dkprotocol.CombatSimQAHack.ForceScheduledRaid message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatSimQAHack.ForceScheduledRaid))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatSimQAHack.ForceScheduledRaid), message.GetType());
        }

        // time is written with WriteInt64 as a plain varint, not zigzag. Any negative value, such
        // as -1, takes 10 bytes, while 300 encodes as 0xAC 0x02.
        long time = message.time;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt64(time, writer);

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatSimQAHack.ForceScheduledRaid Read(dkprotocol.CombatSimQAHack.ForceScheduledRaid message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatSimQAHack.ForceScheduledRaid();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            if (field == 1)
            {
                // ReadInt64 restores the sign from the 64-bit varint written by the matching
                // Write.
                message.time = reader.ReadInt64();
            }
            else
            {
                reader.AppendExtensionData(message);
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatSimQAHack.ForceScheduledRaid();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    private static void Write(dkprotocol.CombatStart message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CombatStart))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CombatStart), message.GetType());
        }

        // dummy is the only field and is emitted only when dummySpecified is true. Otherwise the
        // body holds nothing but extension data.
        if (message.dummySpecified)
        {
            bool dummy = message.dummy;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
        }

        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }

    private static dkprotocol.CombatStart Read(dkprotocol.CombatStart message, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (message == null)
            {
                message = new dkprotocol.CombatStart();
                ProtoBuf.ProtoReader.NoteObject(message, reader);
            }

            if (field == 1)
            {
                // Presence of field 1 alone turns the flag on, whatever boolean it carries.
                message.dummy = reader.ReadBoolean();
                message.dummySpecified = true;
            }
            else
            {
                reader.AppendExtensionData(message);
            }
        }

        if (message == null)
        {
            message = new dkprotocol.CombatStart();
            ProtoBuf.ProtoReader.NoteObject(message, reader);
        }
        return message;
    }

    /// <summary>
    /// Writes a bare CombatType as field 1. Only the eight declared members pass the switch, and
    /// any other cast value goes to ThrowEnumException.
    /// </summary>
    private static void Write(dkprotocol.CombatType value, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (value)
        {
            case dkprotocol.CombatType.COMBAT_TYPE_NONE:
            case dkprotocol.CombatType.PVP_RAID:
            case dkprotocol.CombatType.PVE_ATTACK:
            case dkprotocol.CombatType.PVE_DEFENSE:
            case dkprotocol.CombatType.PVP_SELF:
            case dkprotocol.CombatType.PVP_GUILD:
            case dkprotocol.CombatType.PVP_FRIEND:
            case dkprotocol.CombatType.PVE_CHALLENGE:
                ProtoBuf.ProtoWriter.WriteInt32((int)value, writer);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
                break;
        }
    }

    /// <summary>
    /// The value argument is ignored. Wire numbers 0 to 7 map to the eight members in order, and an
    /// unlisted number such as 8 goes to ThrowEnumException.
    /// </summary>
    private static dkprotocol.CombatType Read(dkprotocol.CombatType value, ProtoBuf.ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 0:
                return dkprotocol.CombatType.COMBAT_TYPE_NONE;
            case 1:
                return dkprotocol.CombatType.PVP_RAID;
            case 2:
                return dkprotocol.CombatType.PVE_ATTACK;
            case 3:
                return dkprotocol.CombatType.PVE_DEFENSE;
            case 4:
                return dkprotocol.CombatType.PVP_SELF;
            case 5:
                return dkprotocol.CombatType.PVP_GUILD;
            case 6:
                return dkprotocol.CombatType.PVP_FRIEND;
            case 7:
                return dkprotocol.CombatType.PVE_CHALLENGE;
            default:
                reader.ThrowEnumException(typeof(dkprotocol.CombatType), raw);
                return default(dkprotocol.CombatType);
        }
    }

    /// <summary>
    /// Serializes CompletedTutorialRaid with the same exact-type guard and extension-data tail as
    /// the other message writers above.
    /// </summary>
    private static void Write(dkprotocol.CompletedTutorialRaid message, ProtoBuf.ProtoWriter writer)
    {
        if (message.GetType() != typeof(dkprotocol.CompletedTutorialRaid))
        {
            ThrowUnexpectedSubtype(typeof(dkprotocol.CompletedTutorialRaid), message.GetType());
        }

        // raid_type is written as field 1 on every call. Only TUTORIAL_ATTACK_RAID and
        // TUTORIAL_DEFENSE_RAID pass the switch, and any other number cast into TutorialRaidType
        // reaches ThrowEnumException.
        dkprotocol.TutorialRaidType raidType = message.raid_type;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (raidType)
        {
            case dkprotocol.TutorialRaidType.TUTORIAL_ATTACK_RAID:
            case dkprotocol.TutorialRaidType.TUTORIAL_DEFENSE_RAID:
                ProtoBuf.ProtoWriter.WriteInt32((int)raidType, writer);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, raidType);
                break;
        }

        // Unknown fields retained from a prior read are appended after field 1, keeping them
        // across a round trip.
        ProtoBuf.ProtoWriter.AppendExtensionData(message, writer);
    }
}
