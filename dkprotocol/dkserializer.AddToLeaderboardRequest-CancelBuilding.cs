public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Serializes one leaderboard entry as protobuf fields 1 to 10 in ascending order. Fields 1, 2, 3
  /// and 5 are written on every call and field 4 whenever name is non-null. Fields 6 to 10 are
  /// written only when their matching Specified flag is set, so a reader can tell "absent" apart
  /// from a zero value for those five.
  /// </summary>
  private static void Write(global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj, ProtoBuf.ProtoWriter writer)
  {
    // Only the exact type is accepted. A derived instance fails here because this method writes
    // only the fields it knows and would drop anything a subtype adds.
    if (obj.GetType() != typeof (global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry), obj.GetType());
    // Field 1 always goes out, even when leaderboard_type holds the enum's zero value, so that
    // value must be one of the three accepted below or the write throws.
    global::dkprotocol.LeaderboardType leaderboardType = obj.leaderboard_type;
    // Varint header for field 1; the tag byte is (1 << 3) | 0 = 0x08.
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    global::dkprotocol.LeaderboardType leaderboardType1 = leaderboardType;
    // Only the three named leaderboard types pass, and any other number cast into the enum reaches
    // ThrowEnumException, so a bad value fails at write time instead of reaching the wire. The
    // value written is the enum's underlying integer, which must agree with the 1/2/3 mapping that
    // Read decodes.
    if (leaderboardType1 != global::dkprotocol.LeaderboardType.TOP_PLAYERS)
    {
      if (leaderboardType1 != global::dkprotocol.LeaderboardType.TOP_GUILDS)
      {
        if (leaderboardType1 != global::dkprotocol.LeaderboardType.TOURNAMENT_GUILD)
          ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) leaderboardType1);
        else
          ProtoBuf.ProtoWriter.WriteInt32((int) leaderboardType1, writer);
      }
      else
        ProtoBuf.ProtoWriter.WriteInt32((int) leaderboardType1, writer);
    }
    else
      ProtoBuf.ProtoWriter.WriteInt32((int) leaderboardType1, writer);
    // Field 2 (tag byte 0x10) follows the same always-written rule as field 1.
    global::dkprotocol.ScoreType scoreType = obj.score_type;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
    global::dkprotocol.ScoreType scoreType1 = scoreType;
    // Same guard for the six score types. Read maps wire values 1 to 6 back in this same order, so
    // a new ScoreType member needs a branch here and a case in Read, or it either throws on write
    // or fails to decode.
    if (scoreType1 != global::dkprotocol.ScoreType.PLAYER_EVIL)
    {
      if (scoreType1 != global::dkprotocol.ScoreType.PLAYER_COMBAT_POINTS)
      {
        if (scoreType1 != global::dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED)
        {
          if (scoreType1 != global::dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED)
          {
            if (scoreType1 != global::dkprotocol.ScoreType.GUILD_EVIL)
            {
              if (scoreType1 != global::dkprotocol.ScoreType.TOURNAMENT_POINTS)
                ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) scoreType1);
              else
                ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
            }
            else
              ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
          }
          else
            ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
        }
        else
          ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
      }
      else
        ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
    }
    else
      ProtoBuf.ProtoWriter.WriteInt32((int) scoreType1, writer);
    // score is written even when zero, costing two bytes: tag 0x18 and value 0x00.
    uint score = obj.score;
    // As an unsigned varint, 300 is written as the two bytes 0xAC 0x02, while any value below 128
    // takes one byte.
    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
    ProtoBuf.ProtoWriter.WriteUInt32(score, writer);
    // Field 4 uses the length-delimited wire type (tag 0x22): a length varint followed by the
    // string's bytes.
    string name = obj.name;
    // A null name omits field 4 entirely, so reading the bytes back leaves name at the new
    // object's default.
    if (name != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
      ProtoBuf.ProtoWriter.WriteString(name, writer);
    }
    ulong id = obj.id;
    // id is written as a fixed 8-byte value (tag 0x29) rather than a varint, so id 1 still costs 8
    // bytes. Read's ReadUInt64 decodes according to the wire type in the header, so the two sides
    // stay matched through that header.
    ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed64, writer);
    ProtoBuf.ProtoWriter.WriteUInt64(id, writer);
    // Field 6 needs both the flag and a non-null value; a set flag with a null guild_name writes
    // nothing.
    if (obj.guild_nameSpecified)
    {
      string guildName = obj.guild_name;
      if (guildName != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
        ProtoBuf.ProtoWriter.WriteString(guildName, writer);
      }
    }
    // Fields 7 to 10 depend only on their flags, so a zero value is still written when flagged:
    // icon 0 with iconSpecified true produces tag 0x38 followed by byte 0x00.
    if (obj.iconSpecified)
    {
      uint icon = obj.icon;
      ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(icon, writer);
    }
    // Field 8, tag 0x40, is gated like field 7.
    if (obj.membersSpecified)
    {
      uint members = obj.members;
      ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(members, writer);
    }
    // Field 9, tag 0x48, is gated like field 7.
    if (obj.winsSpecified)
    {
      uint wins = obj.wins;
      ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(wins, writer);
    }
    // Field 10, tag 0x50, is the last known field; anything after it comes from extension data.
    if (obj.bracket_idSpecified)
    {
      uint bracketId = obj.bracket_id;
      ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
      ProtoBuf.ProtoWriter.WriteUInt32(bracketId, writer);
    }
    // Writes back any unknown fields that Read stored on the object in its default branch, so a
    // message passing through this model keeps fields it does not recognize.
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  /// <summary>
  /// Fills instance, or a new entry when instance is null, from fields until the end of the
  /// message. Fields may arrive in any order, and a repeated scalar field overwrites the earlier
  /// value, so the last occurrence wins.
  /// </summary>
  private static global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry Read(global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry instance, ProtoBuf.ProtoReader reader)
  {
    // These locals hold decoded enum values and start at each enum's zero value; each decoding
    // path either assigns them or throws before they are stored.
    global::dkprotocol.LeaderboardType leaderboardType = new global::dkprotocol.LeaderboardType();
    global::dkprotocol.ScoreType scoreType = new global::dkprotocol.ScoreType();
    int num;
    // ReadFieldHeader returns the next field number, and 0 at the end of the current message or
    // sub-item, which ends the loop.
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          // Every case repeats this lazy creation: the object is made on the first field seen and
          // registered with the reader through NoteObject, while a non-null incoming instance is
          // updated in place rather than replaced.
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry instance1 = instance;
          // Wire values 1, 2 and 3 map to the three leaderboard types; for example 2 yields
          // TOP_GUILDS, while 0 or 4 reaches ThrowEnumException.
          int num2 = reader.ReadInt32();
          if (num2 != 1)
          {
            if (num2 != 2)
            {
              if (num2 != 3)
                reader.ThrowEnumException(typeof (global::dkprotocol.LeaderboardType), num2);
              else
                leaderboardType = global::dkprotocol.LeaderboardType.TOURNAMENT_GUILD;
            }
            else
              leaderboardType = global::dkprotocol.LeaderboardType.TOP_GUILDS;
          }
          else
            leaderboardType = global::dkprotocol.LeaderboardType.TOP_PLAYERS;
          // The local persists across iterations, but it is reassigned on every pass through this
          // case, so a repeated field 1 simply replaces the earlier value.
          instance1.leaderboard_type = leaderboardType;
          continue;
        case 2:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry instance2 = instance;
          // Wire values 1 to 6 map in order to PLAYER_EVIL through TOURNAMENT_POINTS; for example
          // 5 yields GUILD_EVIL and 7 throws.
          int num3 = reader.ReadInt32();
          if (num3 != 1)
          {
            if (num3 != 2)
            {
              if (num3 != 3)
              {
                if (num3 != 4)
                {
                  if (num3 != 5)
                  {
                    if (num3 != 6)
                      reader.ThrowEnumException(typeof (global::dkprotocol.ScoreType), num3);
                    else
                      scoreType = global::dkprotocol.ScoreType.TOURNAMENT_POINTS;
                  }
                  else
                    scoreType = global::dkprotocol.ScoreType.GUILD_EVIL;
                }
                else
                  scoreType = global::dkprotocol.ScoreType.PLAYER_RESOURCES_PLUNDERED;
              }
              else
                scoreType = global::dkprotocol.ScoreType.PLAYER_DUNGEON_HEARTS_DESTROYED;
            }
            else
              scoreType = global::dkprotocol.ScoreType.PLAYER_COMBAT_POINTS;
          }
          else
            scoreType = global::dkprotocol.ScoreType.PLAYER_EVIL;
          // score_type has no Specified flag, so its presence is not recorded; a message without
          // field 2 leaves the object's default.
          instance2.score_type = scoreType;
          continue;
        case 3:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          // ReadUInt32 decodes the varint written by WriteUInt32; for example 0xAC 0x02 gives 300.
          instance.score = reader.ReadUInt32();
          continue;
        case 4:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry instance3 = instance;
          string str1 = reader.ReadString();
          // A null result leaves the existing name untouched instead of clearing it.
          if (str1 != null)
            instance3.name = str1;
          continue;
        case 5:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          // The header read for this field carries the Fixed64 wire type, so ReadUInt64 consumes
          // exactly 8 bytes here.
          instance.id = reader.ReadUInt64();
          continue;
        case 6:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry instance4 = instance;
          string str2 = reader.ReadString();
          if (str2 != null)
            instance4.guild_name = str2;
          // The flag is set whenever field 6 appears, even if the string came back null, so
          // presence is recorded independently of the value.
          instance.guild_nameSpecified = true;
          continue;
        case 7:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          instance.icon = reader.ReadUInt32();
          // Marking icon present lets a later Write emit field 7 again, zero included, which keeps
          // a read-then-write round trip stable.
          instance.iconSpecified = true;
          continue;
        case 8:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          instance.members = reader.ReadUInt32();
          // Same presence rule as icon, applied to field 8.
          instance.membersSpecified = true;
          continue;
        case 9:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          instance.wins = reader.ReadUInt32();
          // Same presence rule as icon, applied to field 9.
          instance.winsSpecified = true;
          continue;
        case 10:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          instance.bracket_id = reader.ReadUInt32();
          // Same presence rule as icon, applied to field 10.
          instance.bracket_idSpecified = true;
          continue;
        // Any other field number, for example 11, is stored as extension data on the instance
        // rather than discarded, which is what lets Write's AppendExtensionData reproduce it.
        default:
          if (instance == null)
          {
            global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          reader.AppendExtensionData((ProtoBuf.IExtensible) instance);
          continue;
      }
    }
    // Input with no fields still yields a new default entry rather than null, so callers always
    // get an object back.
    if (instance == null)
    {
      global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry obj = new global::dkprotocol.AddToLeaderboardRequest.LeaderboardEntry();
      ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
      instance = obj;
    }
    return instance;
  }

  /// <summary>
  /// The request carries a single field: the account id as a varint, unlike the leaderboard entry's
  /// id, which is fixed 8 bytes.
  /// </summary>
  private static void Write(global::dkprotocol.BanishGuildMemberRequest obj, ProtoBuf.ProtoWriter writer)
  {
    if (obj.GetType() != typeof (global::dkprotocol.BanishGuildMemberRequest))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::dkprotocol.BanishGuildMemberRequest), obj.GetType());
    ulong banisheeAccountId = obj.banishee_account_id;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    // A 64-bit unsigned varint takes 1 byte for values up to 127 and at most 10 bytes for large
    // values.
    ProtoBuf.ProtoWriter.WriteUInt64(banisheeAccountId, writer);
    // Unknown fields captured by the matching Read are written after field 1.
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  /// <summary>
  /// Field 1 sets banishee_account_id and every other field number goes to extension data; a
  /// message lacking field 1 leaves the id at its default.
  /// </summary>
  private static global::dkprotocol.BanishGuildMemberRequest Read(global::dkprotocol.BanishGuildMemberRequest instance, ProtoBuf.ProtoReader reader)
  {
    int num;
    // The loop ends when ReadFieldHeader returns 0 at the end of the message.
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      if (num != 1)
      {
        if (instance == null)
        {
          global::dkprotocol.BanishGuildMemberRequest obj = new global::dkprotocol.BanishGuildMemberRequest();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        reader.AppendExtensionData((ProtoBuf.IExtensible) instance);
      }
      else
      {
        if (instance == null)
        {
          global::dkprotocol.BanishGuildMemberRequest obj = new global::dkprotocol.BanishGuildMemberRequest();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        instance.banishee_account_id = reader.ReadUInt64();
      }
    }
    // Empty input still returns a new request object rather than null.
    if (instance == null)
    {
      global::dkprotocol.BanishGuildMemberRequest obj = new global::dkprotocol.BanishGuildMemberRequest();
      ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
      instance = obj;
    }
    return instance;
  }

  /// <summary>
  /// Writes the response status as field 1, which is always present, followed by any preserved
  /// unknown fields.
  /// </summary>
  private static void Write(global::dkprotocol.BanishGuildMemberResponse obj, ProtoBuf.ProtoWriter writer)
  {
    if (obj.GetType() != typeof (global::dkprotocol.BanishGuildMemberResponse))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::dkprotocol.BanishGuildMemberResponse), obj.GetType());
    global::dkprotocol.BanishGuildMemberResponse.ResponseStatus status = obj.status;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    global::dkprotocol.BanishGuildMemberResponse.ResponseStatus responseStatus = status;
    // The twelve listed statuses are the only values written; any other number cast into the enum
    // throws. Read decodes wire values 0 to 11 to these statuses in the listed order, so both
    // lists must change together.
    switch (responseStatus)
    {
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INTERNAL:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_SELF:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_GUILD_MASTER:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_ASYNC_REQUEST:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_ACCOUNT:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_GUILD_BUSY:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_COOLDOWN:
        ProtoBuf.ProtoWriter.WriteInt32((int) responseStatus, writer);
        break;
      default:
        ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) responseStatus);
        break;
    }
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  private static global::dkprotocol.BanishGuildMemberResponse Read(global::dkprotocol.BanishGuildMemberResponse instance, ProtoBuf.ProtoReader reader)
  {
    // If field 1 never arrives, this local is unused and the instance keeps its own default
    // status.
    global::dkprotocol.BanishGuildMemberResponse.ResponseStatus responseStatus = new global::dkprotocol.BanishGuildMemberResponse.ResponseStatus();
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      if (num != 1)
      {
        if (instance == null)
        {
          global::dkprotocol.BanishGuildMemberResponse obj = new global::dkprotocol.BanishGuildMemberResponse();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        reader.AppendExtensionData((ProtoBuf.IExtensible) instance);
      }
      else
      {
        if (instance == null)
        {
          global::dkprotocol.BanishGuildMemberResponse obj = new global::dkprotocol.BanishGuildMemberResponse();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        global::dkprotocol.BanishGuildMemberResponse instance1 = instance;
        // For example, wire value 4 gives STATUS_ERROR_CANT_BANISH_GUILD_MASTER, and 12 or a
        // negative number reaches ThrowEnumException.
        int num2 = reader.ReadInt32();
        switch (num2)
        {
          case 0:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS;
            break;
          case 1:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INTERNAL;
            break;
          case 2:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD;
            break;
          case 3:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_SELF;
            break;
          case 4:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_GUILD_MASTER;
            break;
          case 5:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED;
            break;
          case 6:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_GUILD;
            break;
          case 7:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_ASYNC_REQUEST;
            break;
          case 8:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_ACCOUNT;
            break;
          case 9:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD;
            break;
          case 10:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_GUILD_BUSY;
            break;
          case 11:
            responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_COOLDOWN;
            break;
          default:
            reader.ThrowEnumException(typeof (global::dkprotocol.BanishGuildMemberResponse.ResponseStatus), num2);
            break;
        }
        // The status has no presence flag, so a repeated field 1 simply leaves the last decoded
        // value.
        instance1.status = responseStatus;
      }
    }
    // Empty input still returns a new response object rather than null.
    if (instance == null)
    {
      global::dkprotocol.BanishGuildMemberResponse obj = new global::dkprotocol.BanishGuildMemberResponse();
      ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
      instance = obj;
    }
    return instance;
  }

  /// <summary>
  /// Writes the enum on its own as field 1, with the same accepted set as the status field inside
  /// the response message.
  /// </summary>
  private static void Write(global::dkprotocol.BanishGuildMemberResponse.ResponseStatus value, ProtoBuf.ProtoWriter writer)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    switch (value)
    {
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INTERNAL:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_SELF:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_GUILD_MASTER:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_ASYNC_REQUEST:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_ACCOUNT:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_GUILD_BUSY:
      case global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_COOLDOWN:
        ProtoBuf.ProtoWriter.WriteInt32((int) value, writer);
        break;
      default:
        ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) value);
        break;
    }
  }

  /// <summary>
  /// Reads a single int32 and maps it to a status; the instance argument is not consulted, so the
  /// result depends only on the wire value.
  /// </summary>
  private static global::dkprotocol.BanishGuildMemberResponse.ResponseStatus Read(global::dkprotocol.BanishGuildMemberResponse.ResponseStatus instance, ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.BanishGuildMemberResponse.ResponseStatus responseStatus = new global::dkprotocol.BanishGuildMemberResponse.ResponseStatus();
    // For example, 0 gives STATUS_SUCCESS and 11 gives STATUS_ERROR_COOLDOWN.
    int num = reader.ReadInt32();
    switch (num)
    {
      case 0:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_SUCCESS;
        break;
      case 1:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INTERNAL;
        break;
      case 2:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_NOT_IN_GUILD;
        break;
      case 3:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_SELF;
        break;
      case 4:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_CANT_BANISH_GUILD_MASTER;
        break;
      case 5:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_PERMISSION_DENIED;
        break;
      case 6:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_GUILD;
        break;
      case 7:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_ASYNC_REQUEST;
        break;
      case 8:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_INVALID_ACCOUNT;
        break;
      case 9:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_TARGET_NOT_IN_GUILD;
        break;
      case 10:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_GUILD_BUSY;
        break;
      case 11:
        responseStatus = global::dkprotocol.BanishGuildMemberResponse.ResponseStatus.STATUS_ERROR_COOLDOWN;
        break;
      default:
        reader.ThrowEnumException(typeof (global::dkprotocol.BanishGuildMemberResponse.ResponseStatus), num);
        break;
    }
    return responseStatus;
  }

  /// <summary>
  /// Writes the single override_type field on every call, then any preserved unknown fields.
  /// </summary>
  private static void Write(global::dkprotocol.BotOverride obj, ProtoBuf.ProtoWriter writer)
  {
    if (obj.GetType() != typeof (global::dkprotocol.BotOverride))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::dkprotocol.BotOverride), obj.GetType());
    global::dkprotocol.BotOverride.OverrideType overrideType = obj.override_type;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    global::dkprotocol.BotOverride.OverrideType overrideType1 = overrideType;
    // Only MAX_RESOURCE, REQUIREMENTS and MAX_POPULATION pass; any other value, including zero if
    // no member has it, throws before being written.
    if (overrideType1 != global::dkprotocol.BotOverride.OverrideType.MAX_RESOURCE)
    {
      if (overrideType1 != global::dkprotocol.BotOverride.OverrideType.REQUIREMENTS)
      {
        if (overrideType1 != global::dkprotocol.BotOverride.OverrideType.MAX_POPULATION)
          ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) overrideType1);
        else
          ProtoBuf.ProtoWriter.WriteInt32((int) overrideType1, writer);
      }
      else
        ProtoBuf.ProtoWriter.WriteInt32((int) overrideType1, writer);
    }
    else
      ProtoBuf.ProtoWriter.WriteInt32((int) overrideType1, writer);
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  private static global::dkprotocol.BotOverride Read(global::dkprotocol.BotOverride instance, ProtoBuf.ProtoReader reader)
  {
    // Starts at the enum's zero value and is replaced by the value decoded from field 1.
    global::dkprotocol.BotOverride.OverrideType overrideType = new global::dkprotocol.BotOverride.OverrideType();
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      if (num != 1)
      {
        if (instance == null)
        {
          global::dkprotocol.BotOverride obj = new global::dkprotocol.BotOverride();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        reader.AppendExtensionData((ProtoBuf.IExtensible) instance);
      }
      else
      {
        if (instance == null)
        {
          global::dkprotocol.BotOverride obj = new global::dkprotocol.BotOverride();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        global::dkprotocol.BotOverride instance1 = instance;
        // 1 maps to MAX_RESOURCE, 2 to REQUIREMENTS and 3 to MAX_POPULATION; 0 is not accepted and
        // throws.
        int num2 = reader.ReadInt32();
        if (num2 != 1)
        {
          if (num2 != 2)
          {
            if (num2 != 3)
              reader.ThrowEnumException(typeof (global::dkprotocol.BotOverride.OverrideType), num2);
            else
              overrideType = global::dkprotocol.BotOverride.OverrideType.MAX_POPULATION;
          }
          else
            overrideType = global::dkprotocol.BotOverride.OverrideType.REQUIREMENTS;
        }
        else
          overrideType = global::dkprotocol.BotOverride.OverrideType.MAX_RESOURCE;
        instance1.override_type = overrideType;
      }
    }
    // Empty input still returns a new BotOverride rather than null.
    if (instance == null)
    {
      global::dkprotocol.BotOverride obj = new global::dkprotocol.BotOverride();
      ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
      instance = obj;
    }
    return instance;
  }

  /// <summary>
  /// Writes the enum on its own as field 1, guarded by the same three-member check as the message
  /// form.
  /// </summary>
  private static void Write(global::dkprotocol.BotOverride.OverrideType value, ProtoBuf.ProtoWriter writer)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
    if (value != global::dkprotocol.BotOverride.OverrideType.MAX_RESOURCE)
    {
      if (value != global::dkprotocol.BotOverride.OverrideType.REQUIREMENTS)
      {
        if (value != global::dkprotocol.BotOverride.OverrideType.MAX_POPULATION)
          ProtoBuf.ProtoWriter.ThrowEnumException(writer, (object) value);
        else
          ProtoBuf.ProtoWriter.WriteInt32((int) value, writer);
      }
      else
        ProtoBuf.ProtoWriter.WriteInt32((int) value, writer);
    }
    else
      ProtoBuf.ProtoWriter.WriteInt32((int) value, writer);
  }

  /// <summary>
  /// Decodes only the wire integer and ignores instance; for example 3 yields MAX_POPULATION.
  /// </summary>
  private static global::dkprotocol.BotOverride.OverrideType Read(global::dkprotocol.BotOverride.OverrideType instance, ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.BotOverride.OverrideType overrideType = new global::dkprotocol.BotOverride.OverrideType();
    int num = reader.ReadInt32();
    switch (num)
    {
      case 1:
        overrideType = global::dkprotocol.BotOverride.OverrideType.MAX_RESOURCE;
        break;
      case 2:
        overrideType = global::dkprotocol.BotOverride.OverrideType.REQUIREMENTS;
        break;
      case 3:
        overrideType = global::dkprotocol.BotOverride.OverrideType.MAX_POPULATION;
        break;
      default:
        reader.ThrowEnumException(typeof (global::dkprotocol.BotOverride.OverrideType), num);
        break;
    }
    return overrideType;
  }

  /// <summary>
  /// Writes the nested position as length-delimited field 1 (tag 0x0A), then cancel_time as varint
  /// field 2 (tag 0x10), then any preserved unknown fields.
  /// </summary>
  private static void Write(global::dkprotocol.CancelBuilding obj, ProtoBuf.ProtoWriter writer)
  {
    if (obj.GetType() != typeof (global::dkprotocol.CancelBuilding))
      ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::dkprotocol.CancelBuilding), obj.GetType());
    global::dkprotocol.Coordinates position = obj.position;
    // A null position omits field 1, so a reader leaves position at its default.
    if (position != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
      // StartSubItem and EndSubItem bracket the nested Coordinates so its bytes get their own
      // length prefix; without them, its fields would merge into this message's field numbers.
      ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem((object) position, writer);
      global::dkserializer.Write(position, writer);
      ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }
    // cancel_time is always written, zero included.
    long cancelTime = obj.cancel_time;
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
    // As an int64 varint, small non-negative values are short, but any negative value is
    // sign-extended to 64 bits and takes 10 bytes.
    ProtoBuf.ProtoWriter.WriteInt64(cancelTime, writer);
    ProtoBuf.ProtoWriter.AppendExtensionData((ProtoBuf.IExtensible) obj, writer);
  }

  /// <summary>
  /// Fills instance, or a new CancelBuilding when instance is null, from fields 1 and 2; any other
  /// field number is kept as extension data.
  /// </summary>
  private static global::dkprotocol.CancelBuilding Read(global::dkprotocol.CancelBuilding instance, ProtoBuf.ProtoReader reader)
  {
    int num;
    while ((num = reader.ReadFieldHeader()) > 0)
    {
      if (num != 1)
      {
        if (num != 2)
        {
          if (instance == null)
          {
            global::dkprotocol.CancelBuilding obj = new global::dkprotocol.CancelBuilding();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          reader.AppendExtensionData((ProtoBuf.IExtensible) instance);
        }
        else
        {
          if (instance == null)
          {
            global::dkprotocol.CancelBuilding obj = new global::dkprotocol.CancelBuilding();
            ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
            instance = obj;
          }
          // ReadInt64 reverses WriteInt64's varint, including the 10-byte form used for negative
          // values.
          instance.cancel_time = reader.ReadInt64();
        }
      }
      else
      {
        if (instance == null)
        {
          global::dkprotocol.CancelBuilding obj = new global::dkprotocol.CancelBuilding();
          ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
          instance = obj;
        }
        global::dkprotocol.CancelBuilding cancelBuilding = instance;
        // The existing position is passed to Read(Coordinates) as its starting instance, and the
        // result replaces position only when it is non-null.
        global::dkprotocol.Coordinates position = instance.position;
        // StartSubItem reads the length prefix and limits the nested read to those bytes, so the
        // nested reader sees end-of-message at the sub-message boundary. EndSubItem must follow to
        // restore the outer limit before the loop continues.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
        global::dkprotocol.Coordinates coordinates = global::dkserializer.Read(position, reader);
        ProtoBuf.ProtoReader.EndSubItem(token, reader);
        if (coordinates != null)
          cancelBuilding.position = coordinates;
      }
    }
    // Empty input still returns a new CancelBuilding rather than null.
    if (instance == null)
    {
      global::dkprotocol.CancelBuilding obj = new global::dkprotocol.CancelBuilding();
      ProtoBuf.ProtoReader.NoteObject((object) obj, reader);
      instance = obj;
    }
    return instance;
  }
}
