/*
 * Converts guild, harvest, reward, connection-error and keep-alive messages between objects and
 * protobuf-net's binary stream, with one Write and one Read overload per message type and per
 * status enum. Each Read loops over field headers until the reader reports the end of the current
 * message or sub-item. It creates the target object only when the caller passed null, and
 * registers it with NoteObject. Unrecognised fields go into the object's extension data, and the
 * matching Write re-emits them after the known fields, so unknown fields survive a read-then-write
 * round trip. Message Writes delegate enum fields to the enum overloads, which write their own
 * field header.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using dkprotocol;

public sealed partial class dkserializer : TypeModel
{
    /// <summary>
    /// Reads a GuildUpdateRequest. If a non-null request is passed in, incoming fields overwrite
    /// that instance, so fields absent from the stream keep their earlier values; with null, a new
    /// instance is built.
    /// </summary>
    private static GuildUpdateRequest Read(GuildUpdateRequest request, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns zero at the end of the message or sub-item, which ends the loop;
        // any positive value is a field number.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // Creation waits until the first field arrives, so an existing instance passed in is
            // reused rather than replaced.
            if (request == null)
            {
                request = new GuildUpdateRequest();
                // NoteObject registers the new instance with the reader as soon as it exists,
                // before its fields are filled in.
                ProtoReader.NoteObject(request, reader);
            }
            switch (field)
            {
                case 1:
                    request.guildIcon = reader.ReadUInt32();
                    // The Specified flag records that field 1 was present, so a received zero can
                    // be told apart from an absent icon.
                    request.guildIconSpecified = true;
                    break;
                case 2:
                {
                    // Wire values 1, 2 and 3 map to Open, ApplicationOnly and Closed. For example,
                    // a wire 2 becomes ApplicationOnly, while a wire 0 or 4 reaches
                    // ThrowEnumException.
                    int value = reader.ReadInt32();
                    GuildRecord.GuildRecruitingStatus status = default(GuildRecord.GuildRecruitingStatus);
                    switch (value)
                    {
                        case 1:
                            status = GuildRecord.GuildRecruitingStatus.OPEN;
                            break;
                        case 2:
                            status = GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
                            break;
                        case 3:
                            status = GuildRecord.GuildRecruitingStatus.CLOSED;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(GuildRecord.GuildRecruitingStatus), value);
                            break;
                    }
                    request.guildRecruitingStatus = status;
                    // The presence flag is set only after the value has been mapped successfully.
                    request.guildRecruitingStatusSpecified = true;
                    break;
                }
                default:
                    // Unknown field numbers are stored with the object rather than skipped, so a
                    // later write can send them on unchanged.
                    reader.AppendExtensionData(request);
                    break;
            }
        }
        // An empty message yields no field headers, so the object is created here instead; Read
        // therefore never returns null.
        if (request == null)
        {
            request = new GuildUpdateRequest();
            ProtoReader.NoteObject(request, reader);
        }
        return request;
    }

    /// <summary>
    /// Writes a GuildUpdateResponse. It has a single field, the status, followed by any preserved
    /// unknown fields.
    /// </summary>
    private static void Write(GuildUpdateResponse response, ProtoWriter writer)
    {
        // Only the exact type is accepted, because this method writes only the base type's fields;
        // a derived instance is rejected through ThrowUnexpectedSubtype.
        if (response.GetType() != typeof(GuildUpdateResponse))
        {
            ThrowUnexpectedSubtype(typeof(GuildUpdateResponse), response.GetType());
        }
        // The status has no presence flag, so field 1 is written on every call, even for Ok. The
        // enum overload emits the field header itself.
        Write(response.status, writer);
        // Extension data goes after the known fields, so unknown fields that were read come out
        // last.
        ProtoWriter.AppendExtensionData(response, writer);
    }

    private static GuildUpdateResponse Read(GuildUpdateResponse response, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (response == null)
            {
                response = new GuildUpdateResponse();
                ProtoReader.NoteObject(response, reader);
            }
            if (field == 1)
            {
                // The default argument only selects the enum overload; that overload ignores it
                // and reads the value from the stream.
                response.status = Read(default(GuildUpdateResponse.ResponseStatus), reader);
            }
            else
            {
                reader.AppendExtensionData(response);
            }
        }
        if (response == null)
        {
            response = new GuildUpdateResponse();
            ProtoReader.NoteObject(response, reader);
        }
        return response;
    }

    /// <summary>
    /// Writes field 1's header before checking the value. A status outside the listed members
    /// therefore throws after the header is already in the output.
    /// </summary>
    private static void Write(GuildUpdateResponse.ResponseStatus status, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (status)
        {
            case GuildUpdateResponse.ResponseStatus.SUCCESS:
            case GuildUpdateResponse.ResponseStatus.NO_UPDATES_FOUND:
            case GuildUpdateResponse.ResponseStatus.DB_ADD_REQUEST_FAILED:
            case GuildUpdateResponse.ResponseStatus.PLAYER_NOT_FOUND:
            case GuildUpdateResponse.ResponseStatus.PLAYER_NOT_LEADER:
            case GuildUpdateResponse.ResponseStatus.GUILD_NOT_FOUND:
            case GuildUpdateResponse.ResponseStatus.DB_GUILD_UPDATE_FAILED:
            case GuildUpdateResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE:
                // The member's underlying integer is written as a varint. The reader accepts only
                // wire values 0 to 7, so a round trip needs each listed member's underlying value
                // to fall in that table.
                ProtoWriter.WriteInt32((int)status, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, status);
                break;
        }
    }

    /// <summary>
    /// The status parameter is not read; the result comes entirely from the varint in the stream.
    /// </summary>
    private static GuildUpdateResponse.ResponseStatus Read(GuildUpdateResponse.ResponseStatus status, ProtoReader reader)
    {
        int value = reader.ReadInt32();
        switch (value)
        {
            // Example: a wire value of 5 returns PlayerIsNoLongerLeaderOfTargetGuild.
            case 0: return GuildUpdateResponse.ResponseStatus.SUCCESS;
            case 1: return GuildUpdateResponse.ResponseStatus.NO_UPDATES_FOUND;
            case 2: return GuildUpdateResponse.ResponseStatus.DB_ADD_REQUEST_FAILED;
            case 3: return GuildUpdateResponse.ResponseStatus.PLAYER_NOT_FOUND;
            case 4: return GuildUpdateResponse.ResponseStatus.PLAYER_NOT_LEADER;
            case 5: return GuildUpdateResponse.ResponseStatus.GUILD_NOT_FOUND;
            case 6: return GuildUpdateResponse.ResponseStatus.DB_GUILD_UPDATE_FAILED;
            case 7: return GuildUpdateResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
        }
        // Any value outside 0 to 7 reaches ThrowEnumException. The return after it only gives the
        // method a value on every path.
        reader.ThrowEnumException(typeof(GuildUpdateResponse.ResponseStatus), value);
        return default(GuildUpdateResponse.ResponseStatus);
    }

    /// <summary>
    /// Writes a HarvestBuilding as an optional nested position in field 1 and a harvest time in
    /// field 2.
    /// </summary>
    private static void Write(HarvestBuilding harvest, ProtoWriter writer)
    {
        if (harvest.GetType() != typeof(HarvestBuilding))
        {
            ThrowUnexpectedSubtype(typeof(HarvestBuilding), harvest.GetType());
        }
        Coordinates position = harvest.position;
        // A null position leaves field 1 out entirely, and the reader then keeps whatever position
        // its target already has.
        if (position != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // The token from StartSubItem must be handed to EndSubItem after the nested Write. The
            // pair delimits the length-prefixed coordinates inside this message.
            SubItemToken token = ProtoWriter.StartSubItem(position, writer);
            Write(position, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        // harvest_time is written on every call, including zero, as a varint; a negative value
        // takes ten bytes on the wire.
        ProtoWriter.WriteInt64(harvest.harvest_time, writer);
        ProtoWriter.AppendExtensionData(harvest, writer);
    }

    private static HarvestBuilding Read(HarvestBuilding harvest, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (harvest == null)
            {
                harvest = new HarvestBuilding();
                ProtoReader.NoteObject(harvest, reader);
            }
            switch (field)
            {
                case 1:
                {
                    // The sub-item token bounds the nested read, so the inner loop's end-of-fields
                    // signal comes at the end of the coordinates rather than at the end of the
                    // harvest.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The existing position is passed in so the Coordinates Read can fill that
                    // same instance when one is already present.
                    Coordinates position = Read(harvest.position, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Only a non-null result replaces the field, so an existing position is never
                    // cleared here.
                    if (position != null)
                    {
                        harvest.position = position;
                    }
                    break;
                }
                case 2:
                    harvest.harvest_time = reader.ReadInt64();
                    break;
                default:
                    reader.AppendExtensionData(harvest);
                    break;
            }
        }
        if (harvest == null)
        {
            harvest = new HarvestBuilding();
            ProtoReader.NoteObject(harvest, reader);
        }
        return harvest;
    }

    private static void Write(ImpSlap slap, ProtoWriter writer)
    {
        if (slap.GetType() != typeof(ImpSlap))
        {
            ThrowUnexpectedSubtype(typeof(ImpSlap), slap.GetType());
        }
        // The boolean is written only when dummySpecified is set. An unspecified ImpSlap with no
        // extension data therefore produces an empty message body.
        if (slap.dummySpecified)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(slap.dummy, writer);
        }
        ProtoWriter.AppendExtensionData(slap, writer);
    }

    private static ImpSlap Read(ImpSlap slap, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (slap == null)
            {
                slap = new ImpSlap();
                ProtoReader.NoteObject(slap, reader);
            }
            if (field == 1)
            {
                slap.dummy = reader.ReadBoolean();
                // The presence flag is set on read, so a message that carried the field writes it
                // again even if its value is false.
                slap.dummySpecified = true;
            }
            else
            {
                reader.AppendExtensionData(slap);
            }
        }
        if (slap == null)
        {
            slap = new ImpSlap();
            ProtoReader.NoteObject(slap, reader);
        }
        return slap;
    }

    private static void Write(InformClientOfSocialIncentiveGrant grant, ProtoWriter writer)
    {
        if (grant.GetType() != typeof(InformClientOfSocialIncentiveGrant))
        {
            ThrowUnexpectedSubtype(typeof(InformClientOfSocialIncentiveGrant), grant.GetType());
        }
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        // gems_granted is written on every call, even when zero, because it has no presence flag.
        ProtoWriter.WriteUInt32(grant.gems_granted, writer);
        ProtoWriter.AppendExtensionData(grant, writer);
    }

    private static InformClientOfSocialIncentiveGrant Read(InformClientOfSocialIncentiveGrant grant, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (grant == null)
            {
                grant = new InformClientOfSocialIncentiveGrant();
                ProtoReader.NoteObject(grant, reader);
            }
            if (field == 1)
            {
                // A repeated field 1 overwrites the earlier value, so the last occurrence wins.
                grant.gems_granted = reader.ReadUInt32();
            }
            else
            {
                reader.AppendExtensionData(grant);
            }
        }
        if (grant == null)
        {
            grant = new InformClientOfSocialIncentiveGrant();
            ProtoReader.NoteObject(grant, reader);
        }
        return grant;
    }

    private static void Write(InitialConnectError error, ProtoWriter writer)
    {
        if (error.GetType() != typeof(InitialConnectError))
        {
            ThrowUnexpectedSubtype(typeof(InitialConnectError), error.GetType());
        }
        // The rejection reason is always written; the enum overload emits field 1's header and the
        // value.
        Write(error.reject_reason, writer);
        ProtoWriter.AppendExtensionData(error, writer);
    }

    private static InitialConnectError Read(InitialConnectError error, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (error == null)
            {
                error = new InitialConnectError();
                ProtoReader.NoteObject(error, reader);
            }
            if (field == 1)
            {
                // As with the other enum fields, the default argument only picks the overload; the
                // value comes from the stream.
                error.reject_reason = Read(default(InitialConnectError.RejectionReason), reader);
            }
            else
            {
                reader.AppendExtensionData(error);
            }
        }
        if (error == null)
        {
            error = new InitialConnectError();
            ProtoReader.NoteObject(error, reader);
        }
        return error;
    }

    private static void Write(InitialConnectError.RejectionReason reason, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        // AccountNotFound is the only value this writer accepts; every other value throws after
        // the header has been written.
        if (reason == InitialConnectError.RejectionReason.AccountNotFound)
        {
            ProtoWriter.WriteInt32((int)reason, writer);
        }
        else
        {
            ProtoWriter.ThrowEnumException(writer, reason);
        }
    }

    private static InitialConnectError.RejectionReason Read(InitialConnectError.RejectionReason reason, ProtoReader reader)
    {
        int value = reader.ReadInt32();
        // Wire value 0 is the only one accepted. For example, a wire 1 reaches ThrowEnumException
        // instead of returning a reason.
        if (value == 0)
        {
            return InitialConnectError.RejectionReason.AccountNotFound;
        }
        reader.ThrowEnumException(typeof(InitialConnectError.RejectionReason), value);
        return default(InitialConnectError.RejectionReason);
    }

    private static void Write(JoinGuildRequest request, ProtoWriter writer)
    {
        if (request.GetType() != typeof(JoinGuildRequest))
        {
            ThrowUnexpectedSubtype(typeof(JoinGuildRequest), request.GetType());
        }
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        // guildId is always written as an unsigned 64-bit varint, so a zero id is sent explicitly
        // rather than left out.
        ProtoWriter.WriteUInt64(request.guildId, writer);
        ProtoWriter.AppendExtensionData(request, writer);
    }

    private static JoinGuildRequest Read(JoinGuildRequest request, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (request == null)
            {
                request = new JoinGuildRequest();
                ProtoReader.NoteObject(request, reader);
            }
            if (field == 1)
            {
                // A later field 1 in the same message overwrites the id, so the last value read is
                // kept.
                request.guildId = reader.ReadUInt64();
            }
            else
            {
                reader.AppendExtensionData(request);
            }
        }
        if (request == null)
        {
            request = new JoinGuildRequest();
            ProtoReader.NoteObject(request, reader);
        }
        return request;
    }

    private static void Write(JoinGuildResponse response, ProtoWriter writer)
    {
        if (response.GetType() != typeof(JoinGuildResponse))
        {
            ThrowUnexpectedSubtype(typeof(JoinGuildResponse), response.GetType());
        }
        // The status check is written inline here rather than through a separate enum overload,
        // but it keeps the same rule: header first, then the value or an exception.
        JoinGuildResponse.ResponseStatus status = response.status;
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch (status)
        {
            case JoinGuildResponse.ResponseStatus.JOIN_SUCCESS:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION:
            case JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED:
            case JoinGuildResponse.ResponseStatus.PETITION_SENT:
            case JoinGuildResponse.ResponseStatus.PETITION_DECLINED:
            case JoinGuildResponse.ResponseStatus.PETITION_APPROVED:
            case JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT:
            case JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR:
            case JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS:
                // Fifteen members are accepted, and each is written as its underlying integer. The
                // reader maps wire values 0 to 14 back in the listed order.
                ProtoWriter.WriteInt32((int)status, writer);
                break;
            default:
                ProtoWriter.ThrowEnumException(writer, status);
                break;
        }
        ProtoWriter.AppendExtensionData(response, writer);
    }

    private static JoinGuildResponse Read(JoinGuildResponse response, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (response == null)
            {
                response = new JoinGuildResponse();
                ProtoReader.NoteObject(response, reader);
            }
            if (field == 1)
            {
                // Example: a wire 7 yields GuildNotFound, and a wire 15 reaches
                // ThrowEnumException.
                int value = reader.ReadInt32();
                JoinGuildResponse.ResponseStatus status = default(JoinGuildResponse.ResponseStatus);
                switch (value)
                {
                    case 0: status = JoinGuildResponse.ResponseStatus.JOIN_SUCCESS; break;
                    case 1: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTHORIZATION_ERROR; break;
                    case 2: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_NOT_FOUND; break;
                    case 3: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_GUILD_FULL; break;
                    case 4: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_INTERNAL_ERROR; break;
                    case 5: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_BAD_ALTANOR_ID; break;
                    case 6: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_AUTO_MODERATION; break;
                    case 7: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_NO_USER_SESSION; break;
                    case 8: status = JoinGuildResponse.ResponseStatus.JOIN_FAIL_BANNED; break;
                    case 9: status = JoinGuildResponse.ResponseStatus.PETITION_SENT; break;
                    case 10: status = JoinGuildResponse.ResponseStatus.PETITION_DECLINED; break;
                    case 11: status = JoinGuildResponse.ResponseStatus.PETITION_APPROVED; break;
                    case 12: status = JoinGuildResponse.ResponseStatus.PETITION_FAIL_ALREADY_SENT; break;
                    case 13: status = JoinGuildResponse.ResponseStatus.PETITION_FAIL_AUTHORIZATION_ERROR; break;
                    case 14: status = JoinGuildResponse.ResponseStatus.PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS; break;
                    default:
                        reader.ThrowEnumException(typeof(JoinGuildResponse.ResponseStatus), value);
                        break;
                }
                // The mapped status is assigned only after the switch; the default value there
                // just gives the local a definite value before the mapping.
                response.status = status;
            }
            else
            {
                reader.AppendExtensionData(response);
            }
        }
        // A response with no fields still comes back as a new object with a default status, never
        // null.
        if (response == null)
        {
            response = new JoinGuildResponse();
            ProtoReader.NoteObject(response, reader);
        }
        return response;
    }
}
