/*
 * Writes and reads the guild messages field by field with the protobuf-net writer and reader,
 * instead of discovering fields by reflection. For the status reply, the writer emits field 1
 * always, then the leader and the four player lists as nested records, then each optional scalar
 * only when its Specified flag is true, and finally any kept unknown fields. The reader loops over
 * field headers, creates the reply on its first field, fills properties as fields arrive, and
 * stores unrecognised fields as extension data. Enum values are mapped to explicit wire integers
 * in both directions, and any value outside the known set throws. Player records are handed to
 * dkserializer overloads for GuildPlayerRecord.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class dkserializer : TypeModel
{
  /// <summary>
  /// Serializes a whole reply in ascending field order, 1 to 20, then appends the extension data.
  /// The writer must already be positioned inside the enclosing message or stream.
  /// </summary>
  private static void Write(dkprotocol.GuildStatusResponse obj, ProtoWriter writer)
  { 
    // Only the exact type is accepted. An instance of a subclass throws here before any byte is
    // written, so no fields of a subclass can be silently lost.
    if (((object)obj).GetType()!=typeof(dkprotocol.GuildStatusResponse))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(dkprotocol.GuildStatusResponse), ((object)obj).GetType());
    // Field 1 has no presence check: every serialized reply carries a status, including the
    // default INVALID_REQUEST.
    dkprotocol.GuildStatusResponse.ResponseStatus status = obj.status;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    dkprotocol.GuildStatusResponse.ResponseStatus statusValue = status;
    // Each known status becomes its wire integer. For example, NOT_IN_GUILD produces the bytes 08
    // 01 (header for field 1 as a varint, then 1). A cast value outside 0 to 8 throws instead of
    // being written.
    if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.SUCCESS)
      ProtoBuf.ProtoWriter.WriteInt32(0, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.DB_ADD_REQUEST_FAILED)
      ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_PLAYERS_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(4, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE)
      ProtoBuf.ProtoWriter.WriteInt32(5, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_SERVER_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(6, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.USER_CONNECTION_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(7, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(8, writer);
    else
      ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) statusValue);
    // A null leader leaves out field 2. A reader then keeps whatever leader its target object
    // already had, or null for a new one.
    dkprotocol.GuildPlayerRecord leaderRecord;
    if ((leaderRecord = obj.guildLeaderRecord) != null)
    {
      // A length-delimited header, followed by the nested record framed by StartSubItem and
      // EndSubItem. The token must be passed back to EndSubItem so the writer can close the right
      // nesting level and fix the length.
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
      ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) leaderRecord, writer);
      dkserializer.Write(leaderRecord, writer);
      ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }
    // The four lists below share one layout: each entry is a separate occurrence of the same field
    // number rather than a packed block. An empty list writes nothing at all.
    System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> lieutenants;
    if ((lieutenants = obj.guildLieutenantList) != null)
    {
      // Entries are written in list order. The reader appends them in the same order, so positions
      // survive a round trip.
      foreach (dkprotocol.GuildPlayerRecord record in lieutenants)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) record, writer);
        dkserializer.Write(record, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> members;
    if ((members = obj.guildMemberList) != null)
    {
      foreach (dkprotocol.GuildPlayerRecord record in members)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) record, writer);
        dkserializer.Write(record, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> invitees;
    if ((invitees = obj.guildInviteeList) != null)
    {
      foreach (dkprotocol.GuildPlayerRecord record in invitees)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) record, writer);
        dkserializer.Write(record, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> requestors;
    if ((requestors = obj.guildRequestorList) != null)
    {
      foreach (dkprotocol.GuildPlayerRecord record in requestors)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) record, writer);
        dkserializer.Write(record, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    // Presence is whether a name was ever assigned. An assigned empty string still goes out as
    // field 7 with length 0, while an unset name is omitted.
    if (obj.guildNameSpecified)
    {
      string name;
      // The getter never returns null, so this test always passes once the flag is true.
      if ((name = obj.guildName) != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteString(name, writer);
      }
    }
    // Sent only when non-zero. For example, icon 5 writes the header byte 0x40 (8 shifted left by
    // 3, wire type 0), then 0x05.
    if (obj.guildIconSpecified)
    {
      uint icon = obj.guildIcon;
      ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(icon, writer);
    }
    // Only a non-default status reaches this point. OPEN, INVITE_ONLY and CLOSED go out as 1, 2
    // and 3, and any other value throws while the message is half written.
    if (obj.guildRecruitingStatusSpecified)
    {
      dkprotocol.GuildRecord.GuildRecruitingStatus recruitingStatus = obj.guildRecruitingStatus;
      ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
      dkprotocol.GuildRecord.GuildRecruitingStatus recruitingValue = recruitingStatus;
      if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN)
        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
      else if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
      else if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED)
        ProtoBuf.ProtoWriter.WriteInt32(3, writer);
      else
        ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) recruitingValue);
    }
    // Fields 10 to 13 are unsigned varints, sent only when non-zero. For example, a combat score
    // of 300 takes two bytes, AC 02.
    if (obj.guild_combat_scoreSpecified)
    {
      uint combatScore = obj.guild_combat_score;
      ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(combatScore, writer);
    }
    if (obj.guild_elo_ratingSpecified)
    {
      uint eloRating = obj.guild_elo_rating;
      ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(eloRating, writer);
    }
    if (obj.guild_gold_donatedSpecified)
    {
      uint goldDonated = obj.guild_gold_donated;
      ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(goldDonated, writer);
    }
    if (obj.guild_achievements_earnedSpecified)
    {
      uint achievementsEarned = obj.guild_achievements_earned;
      ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(achievementsEarned, writer);
    }
    // Reached only when the value is true, so field 14 always carries 1 when present.
    if (obj.guild_army_availableSpecified)
    {
      bool armyAvailable = obj.guild_army_available;
      ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteBoolean(armyAvailable, writer);
    }
    // Wire values start at 1: None is 1, Registration 2, Playoffs 3, Completed 4, Locked 5. Any
    // other value throws.
    if (obj.tournament_stateSpecified)
    {
      dkprotocol.TournamentState tournamentState = obj.tournament_state;
      ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
      dkprotocol.TournamentState tournamentValue = tournamentState;
      if (tournamentValue == dkprotocol.TournamentState.TOURNAMENT_QUALIFYING)
        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
      else if (tournamentValue == dkprotocol.TournamentState.TOURNAMENT_QUALIFIED)
        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
      else if (tournamentValue == dkprotocol.TournamentState.TOURNAMENT_ACTIVE)
        ProtoBuf.ProtoWriter.WriteInt32(3, writer);
      else if (tournamentValue == dkprotocol.TournamentState.TOURNAMENT_CLOSED)
        ProtoBuf.ProtoWriter.WriteInt32(4, writer);
      else if (tournamentValue == dkprotocol.TournamentState.TOURNAMENT_NONE)
        ProtoBuf.ProtoWriter.WriteInt32(5, writer);
      else
        ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) tournamentValue);
    }
    // Fields 16 to 19 share the same rule: an unsigned varint, emitted only for non-zero values.
    if (obj.tournament_idSpecified)
    {
      uint tournamentId = obj.tournament_id;
      ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(tournamentId, writer);
    }
    if (obj.tournament_winsSpecified)
    {
      uint tournamentWins = obj.tournament_wins;
      ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(tournamentWins, writer);
    }
    if (obj.tournament_pointsSpecified)
    {
      uint tournamentPoints = obj.tournament_points;
      ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(tournamentPoints, writer);
    }
    if (obj.tournament_bracketSpecified)
    {
      uint tournamentBracket = obj.tournament_bracket;
      ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(tournamentBracket, writer);
    }
    // Field 20 needs a two-byte header, A0 01, because 20 shifted left by 3 is 160. A negative
    // timestamp written as a signed 64-bit varint takes ten bytes.
    if (obj.guild_chat_timestamp_msSpecified)
    {
      long chatTimestamp = obj.guild_chat_timestamp_ms;
      ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteInt64(chatTimestamp, writer);
    }
    // Written last, after all known fields, so unknown fields kept from an earlier read end up
    // behind the recognised ones.
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  /// <summary>
  /// Reads a reply from the current message or sub-item. It fills obj when one is supplied,
  /// otherwise it creates one lazily. The result is never null, even for empty input.
  /// </summary>
  private static dkprotocol.GuildStatusResponse Read(dkprotocol.GuildStatusResponse obj, ProtoReader reader)
  {
    // These locals carry the mapped enum value from the switch to the property assignment. They
    // start at the enum defaults.
    dkprotocol.GuildStatusResponse.ResponseStatus responseStatus = default (dkprotocol.GuildStatusResponse.ResponseStatus);
    dkprotocol.GuildRecord.GuildRecruitingStatus recruitingStatus = default (dkprotocol.GuildRecord.GuildRecruitingStatus);
    dkprotocol.TournamentState tournamentState = default (dkprotocol.TournamentState);
    int field;
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
    // loop. Fields may arrive in any order, and a repeated scalar field overwrites the earlier
    // value.
    while ((field = reader.ReadFieldHeader()) > 0)
    {
      int enumValue;
      if (field == 1)
      {
        // Every branch repeats this step so the instance exists and is registered with the reader
        // before it is filled, whichever field comes first.
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        dkprotocol.GuildStatusResponse response = obj;
        // Accepts only wire values 0 to 8. For example, 7 becomes GUILD_NAME_TAKEN, while 9 throws
        // through the reader's enum error.
        switch (enumValue = reader.ReadInt32())
        {
          case 0:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.SUCCESS;
            break;
          case 1:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.DB_ADD_REQUEST_FAILED;
            break;
          case 2:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND;
            break;
          case 3:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_NOT_FOUND;
            break;
          case 4:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_PLAYERS_NOT_FOUND;
            break;
          case 5:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
            break;
          case 6:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_SERVER_NOT_FOUND;
            break;
          case 7:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.USER_CONNECTION_NOT_FOUND;
            break;
          case 8:
            responseStatus = dkprotocol.GuildStatusResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND;
            break;
          default:
            reader.ThrowEnumException(typeof (dkprotocol.GuildStatusResponse.ResponseStatus), enumValue);
            break;
        }
        response.status = responseStatus;
      }
      else if (field == 2)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        dkprotocol.GuildStatusResponse response = obj;
        // The current leader, possibly null, is passed to the record reader together with the
        // stream. The property is replaced only when a non-null record comes back.
        dkprotocol.GuildPlayerRecord guildLeaderRecord = obj.guildLeaderRecord;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        dkprotocol.GuildPlayerRecord record = dkserializer.Read(guildLeaderRecord, reader);
        ProtoReader.EndSubItem(token, reader);
        if (record != null)
          response.guildLeaderRecord = record;
      }
      else if (field == 3)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Entries are appended to the list the reply already owns. Reading into an existing object
        // therefore adds to its lieutenants rather than replacing them.
        List<dkprotocol.GuildPlayerRecord> guildLieutenantList = obj.guildLieutenantList;
        if (guildLieutenantList == null)
          guildLieutenantList = new List<dkprotocol.GuildPlayerRecord>();
        // The field number is kept so the loop below can swallow consecutive records of the same
        // field without going back through the outer dispatch.
        int fieldNumber = reader.FieldNumber;
        // Reads one framed record, then repeats while the next header is the same field. Records
        // of this field that come later, after other fields, reach this branch again and append to
        // the same list.
        do
        {
          List<dkprotocol.GuildPlayerRecord> list = guildLieutenantList;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // Each entry is read with no existing instance, so every wire record becomes a separate
          // object in the list.
          dkprotocol.GuildPlayerRecord record = dkserializer.Read((dkprotocol.GuildPlayerRecord) null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(record);
        }
        while (reader.TryReadFieldHeader(fieldNumber));
      }
      else if (field == 4)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Same append-only rule as the lieutenants, here for field 4.
        List<dkprotocol.GuildPlayerRecord> guildMemberList = obj.guildMemberList;
        if (guildMemberList == null)
          guildMemberList = new List<dkprotocol.GuildPlayerRecord>();
        int fieldNumber = reader.FieldNumber;
        do
        {
          List<dkprotocol.GuildPlayerRecord> list = guildMemberList;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          dkprotocol.GuildPlayerRecord record = dkserializer.Read((dkprotocol.GuildPlayerRecord) null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(record);
        }
        while (reader.TryReadFieldHeader(fieldNumber));
      }
      else if (field == 5)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Same append-only rule, for the field-5 entries.
        List<dkprotocol.GuildPlayerRecord> guildInviteeList = obj.guildInviteeList;
        if (guildInviteeList == null)
          guildInviteeList = new List<dkprotocol.GuildPlayerRecord>();
        int fieldNumber = reader.FieldNumber;
        do
        {
          List<dkprotocol.GuildPlayerRecord> list = guildInviteeList;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          dkprotocol.GuildPlayerRecord record = dkserializer.Read((dkprotocol.GuildPlayerRecord) null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(record);
        }
        while (reader.TryReadFieldHeader(fieldNumber));
      }
      else if (field == 6)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Same append-only rule, for the field-6 entries.
        List<dkprotocol.GuildPlayerRecord> guildRequestorList = obj.guildRequestorList;
        if (guildRequestorList == null)
          guildRequestorList = new List<dkprotocol.GuildPlayerRecord>();
        int fieldNumber = reader.FieldNumber;
        do
        {
          List<dkprotocol.GuildPlayerRecord> list = guildRequestorList;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          dkprotocol.GuildPlayerRecord record = dkserializer.Read((dkprotocol.GuildPlayerRecord) null, reader);
          ProtoReader.EndSubItem(token, reader);
          list.Add(record);
        }
        while (reader.TryReadFieldHeader(fieldNumber));
      }
      else if (field == 7)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        dkprotocol.GuildStatusResponse response = obj;
        // A zero-length string field gives "", which is stored, so the reply then reports a
        // specified empty name.
        string name = reader.ReadString();
        if (name != null)
          response.guildName = name;
        // Once a name has been stored this flag is already true, so the assignment leaves it as it
        // is.
        obj.guildNameSpecified = true;
      }
      else if (field == 8)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // A received 0 is stored, and the flag assignment after it cannot mark it present. Such a
        // reply re-serializes without field 8.
        obj.guildIcon = reader.ReadUInt32();
        obj.guildIconSpecified = true;
      }
      else if (field == 9)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        dkprotocol.GuildStatusResponse response = obj;
        // Wire 0 is not accepted for this field and throws. Only 1, 2 and 3 map to OPEN,
        // INVITE_ONLY and CLOSED.
        switch (enumValue = reader.ReadInt32())
        {
          case 1:
            recruitingStatus = dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN;
            break;
          case 2:
            recruitingStatus = dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
            break;
          case 3:
            recruitingStatus = dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED;
            break;
          default:
            reader.ThrowEnumException(typeof (dkprotocol.GuildRecord.GuildRecruitingStatus), enumValue);
            break;
        }
        response.guildRecruitingStatus = recruitingStatus;
        obj.guildRecruitingStatusSpecified = true;
      }
      else if (field == 10)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Fields 10 to 13 and 16 to 19 read the same way: an unsigned varint that overwrites the
        // property, with presence following from the value being non-zero.
        obj.guild_combat_score = reader.ReadUInt32();
        obj.guild_combat_scoreSpecified = true;
      }
      else if (field == 11)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.guild_elo_rating = reader.ReadUInt32();
        obj.guild_elo_ratingSpecified = true;
      }
      else if (field == 12)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.guild_gold_donated = reader.ReadUInt32();
        obj.guild_gold_donatedSpecified = true;
      }
      else if (field == 13)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.guild_achievements_earned = reader.ReadUInt32();
        obj.guild_achievements_earnedSpecified = true;
      }
      else if (field == 14)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // A received false is stored and still reads as absent, because the flag only reflects a
        // true value.
        obj.guild_army_available = reader.ReadBoolean();
        obj.guild_army_availableSpecified = true;
      }
      else if (field == 15)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        dkprotocol.GuildStatusResponse response = obj;
        // Accepts 1 to 5 only, mirroring the writer. A wire 0 or anything above 5 throws.
        switch (enumValue = reader.ReadInt32())
        {
          case 1:
            tournamentState = dkprotocol.TournamentState.TOURNAMENT_QUALIFYING;
            break;
          case 2:
            tournamentState = dkprotocol.TournamentState.TOURNAMENT_QUALIFIED;
            break;
          case 3:
            tournamentState = dkprotocol.TournamentState.TOURNAMENT_ACTIVE;
            break;
          case 4:
            tournamentState = dkprotocol.TournamentState.TOURNAMENT_CLOSED;
            break;
          case 5:
            tournamentState = dkprotocol.TournamentState.TOURNAMENT_NONE;
            break;
          default:
            reader.ThrowEnumException(typeof (dkprotocol.TournamentState), enumValue);
            break;
        }
        response.tournament_state = tournamentState;
        obj.tournament_stateSpecified = true;
      }
      else if (field == 16)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.tournament_id = reader.ReadUInt32();
        obj.tournament_idSpecified = true;
      }
      else if (field == 17)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.tournament_wins = reader.ReadUInt32();
        obj.tournament_winsSpecified = true;
      }
      else if (field == 18)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.tournament_points = reader.ReadUInt32();
        obj.tournament_pointsSpecified = true;
      }
      else if (field == 19)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        obj.tournament_bracket = reader.ReadUInt32();
        obj.tournament_bracketSpecified = true;
      }
      else if (field == 20)
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // The signed 64-bit read matches the writer's encoding, so negative timestamps come back
        // unchanged.
        obj.guild_chat_timestamp_ms = reader.ReadInt64();
        obj.guild_chat_timestamp_msSpecified = true;
      }
      else
      {
        if (obj == null)
        {
          dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
          ProtoReader.NoteObject((object) guildStatusResponse, reader);
          obj = guildStatusResponse;
        }
        // Unknown field numbers are not skipped. Their raw data goes into the extension object,
        // where the writer will append it again.
        reader.AppendExtensionData((ProtoBuf.IExtensible) obj);
      }
    }
    // An empty message never enters the loop. This still returns a new reply with status
    // INVALID_REQUEST, empty lists and every optional field absent.
    if (obj == null)
    {
      dkprotocol.GuildStatusResponse guildStatusResponse = new dkprotocol.GuildStatusResponse();
      ProtoReader.NoteObject((object) guildStatusResponse, reader);
      obj = guildStatusResponse;
    }
    return obj;
  }

  /// <summary>
  /// Writes a bare status as field 1, using the same integer mapping as the reply's status, so the
  /// two encodings stay identical.
  /// </summary>
  private static void Write(dkprotocol.GuildStatusResponse.ResponseStatus obj, ProtoWriter writer)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    dkprotocol.GuildStatusResponse.ResponseStatus statusValue = obj;
    if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.SUCCESS)
      ProtoBuf.ProtoWriter.WriteInt32(0, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.DB_ADD_REQUEST_FAILED)
      ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_PLAYERS_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(4, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE)
      ProtoBuf.ProtoWriter.WriteInt32(5, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_SERVER_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(6, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.USER_CONNECTION_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(7, writer);
    else if (statusValue == dkprotocol.GuildStatusResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND)
      ProtoBuf.ProtoWriter.WriteInt32(8, writer);
    else
      ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) statusValue);
  }

  /// <summary>
  /// The obj argument is not read. The result depends only on the next varint, 0 to 8, and any
  /// other value throws.
  /// </summary>
  private static dkprotocol.GuildStatusResponse.ResponseStatus Read(dkprotocol.GuildStatusResponse.ResponseStatus obj, ProtoReader reader)
  {
    // This default is returned only after the enum error call, because C# needs every path of the
    // switch to yield a value.
    dkprotocol.GuildStatusResponse.ResponseStatus responseStatus = default (dkprotocol.GuildStatusResponse.ResponseStatus);
    int value = reader.ReadInt32();
    switch (value)
    {
      case 0:
        return dkprotocol.GuildStatusResponse.ResponseStatus.SUCCESS;
      case 1:
        return dkprotocol.GuildStatusResponse.ResponseStatus.DB_ADD_REQUEST_FAILED;
      case 2:
        return dkprotocol.GuildStatusResponse.ResponseStatus.PLAYER_NOT_FOUND;
      case 3:
        return dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_NOT_FOUND;
      case 4:
        return dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_PLAYERS_NOT_FOUND;
      case 5:
        return dkprotocol.GuildStatusResponse.ResponseStatus.TEMPORARILY_UNAVAILABLE;
      case 6:
        return dkprotocol.GuildStatusResponse.ResponseStatus.GUILD_SERVER_NOT_FOUND;
      case 7:
        return dkprotocol.GuildStatusResponse.ResponseStatus.USER_CONNECTION_NOT_FOUND;
      case 8:
        return dkprotocol.GuildStatusResponse.ResponseStatus.DUNGEON_SIM_NOT_FOUND;
      default:
        reader.ThrowEnumException(typeof (dkprotocol.GuildStatusResponse.ResponseStatus), value);
        return responseStatus;
    }
  }

  /// <summary>
  /// Serializes an update request: field 1 for the icon, field 2 for recruiting, then any kept
  /// unknown fields. With nothing set and no extension data, nothing is written.
  /// </summary>
  private static void Write(dkprotocol.GuildUpdateRequest obj, ProtoWriter writer)
  {
    // Same exact-type rule as the reply writer: an instance of a subclass throws before output
    // starts.
    if (((object) obj).GetType() != typeof (dkprotocol.GuildUpdateRequest))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (dkprotocol.GuildUpdateRequest), ((object) obj).GetType());
    // A zero icon is left out, so a request cannot send icon 0 through this path.
    if (obj.guildIconSpecified)
    {
      uint icon = obj.guildIcon;
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(icon, writer);
    }
    // The mapping is the same as field 9 of the reply (OPEN 1, INVITE_ONLY 2, CLOSED 3) but under
    // field number 2, and any other non-default value throws.
    if (obj.guildRecruitingStatusSpecified)
    {
      dkprotocol.GuildRecord.GuildRecruitingStatus recruitingStatus = obj.guildRecruitingStatus;
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
      dkprotocol.GuildRecord.GuildRecruitingStatus recruitingValue = recruitingStatus;
      if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN)
        ProtoBuf.ProtoWriter.WriteInt32(1, writer);
      else if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
        ProtoBuf.ProtoWriter.WriteInt32(2, writer);
      else if (recruitingValue == dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED)
        ProtoBuf.ProtoWriter.WriteInt32(3, writer);
      else
        ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) recruitingValue);
    }
    // Kept unknown fields follow the two known ones, so a request that was read and then written
    // again keeps them.
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }
}
