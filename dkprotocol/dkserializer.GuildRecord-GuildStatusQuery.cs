/*
 * Converts guild search and guild status messages between objects and the protobuf wire format,
 * with one Write and one Read overload per message or enum. Message writers first check the exact
 * runtime type, then emit each field as a header followed by its payload, and finish by writing
 * back any stored unknown fields. Message readers loop over field headers until the message ends,
 * create the target object on the first field they see, and keep unknown fields for that later
 * write. Enums travel as int32 varints mapped one named value at a time, and any unmapped value
 * throws on both sides. GuildSearchResponse nests GuildSearchData entries as length-prefixed
 * sub-messages, so its Write and Read call the GuildSearchData overloads between sub-item start
 * and end calls.
 */
using System.Collections.Generic;
using ProtoBuf;
public sealed partial class dkserializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Writes a recruiting status on its own as field 1. The wire numbers 1, 2 and 3 come from the
  /// comparisons below, not from the enum's numeric values, so reordering the enum members does not
  /// change the encoding. OPEN, for example, becomes header byte 0x08 (field 1 shifted left three
  /// bits, wire type 0) followed by 0x01.
  /// </summary>
  private static void Write(global::dkprotocol.GuildRecord.GuildRecruitingStatus value, global::ProtoBuf.ProtoWriter writer)
  {
    // The header goes out before the value is checked, so an unmapped value throws after the
    // header is already in the output.
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    if(value == global::dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(value == global::dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else if(value == global::dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    }
    else
    {
      // ThrowEnumException throws, so an undefined value, such as one cast from 7, never reaches
      // the output as a number.
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
    }
  }

  /// <summary>
  /// Decodes a bare int32 into a recruiting status. The caller has already consumed any field
  /// header, and the incoming value argument is not used. Only 1, 2 and 3 are accepted, mapping to
  /// OPEN, INVITE_ONLY and CLOSED.
  /// </summary>
  private static global::dkprotocol.GuildRecord.GuildRecruitingStatus Read(global::dkprotocol.GuildRecord.GuildRecruitingStatus value, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.GuildRecord.GuildRecruitingStatus result = default(global::dkprotocol.GuildRecord.GuildRecruitingStatus);
    int raw = reader.ReadInt32();
    if(raw == 1)
    {
      result = global::dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN;
    }
    else if(raw == 2)
    {
      result = global::dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
    }
    else if(raw == 3)
    {
      result = global::dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED;
    }
    else
    {
      // Any other number, including 0, throws here, so the default assigned above is never
      // returned for bad input.
      reader.ThrowEnumException(typeof(global::dkprotocol.GuildRecord.GuildRecruitingStatus), raw);
    }
    return result;
  }

  private static void Write(global::dkprotocol.GuildSearchData value, global::ProtoBuf.ProtoWriter writer)
  {
    // Only the exact type is accepted: a derived instance throws instead of being written with
    // just these seven fields.
    if(value.GetType() != typeof(global::dkprotocol.GuildSearchData))
    {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildSearchData), value.GetType());
    }
    string name = value.name;
    // A null name omits field 1 entirely, so a reader keeps whatever name its target already had.
    // A name "abc" encodes as 0x0A, a length byte 0x03, then the three characters.
    if(name != null)
    {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
      global::ProtoBuf.ProtoWriter.WriteString(name, writer);
    }
    // Fields 2 through 6 are always written, even when zero, so a zero id or member count still
    // appears on the wire.
    ulong id = value.id;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
    global::ProtoBuf.ProtoWriter.WriteUInt64(id, writer);
    uint icon = value.icon;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
    global::ProtoBuf.ProtoWriter.WriteUInt32(icon, writer);
    uint elo = value.elo;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
    global::ProtoBuf.ProtoWriter.WriteUInt32(elo, writer);
    uint level = value.level;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
    global::ProtoBuf.ProtoWriter.WriteUInt32(level, writer);
    uint numMembers = value.num_members;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
    global::ProtoBuf.ProtoWriter.WriteUInt32(numMembers, writer);
    // Field 7's header is 0x38 (7 shifted left three bits, wire type 0). Its value uses the same
    // 1-to-3 mapping as the standalone recruiting-status writer, repeated here inline.
    global::dkprotocol.GuildRecord.GuildRecruitingStatus recruitingStatus = value.recruiting_status;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
    if(recruitingStatus == global::dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(recruitingStatus == global::dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else if(recruitingStatus == global::dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    }
    else
    {
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, recruitingStatus);
    }
    // Unknown fields captured when this object was read are written back last, so fields this code
    // does not map survive a read followed by a write.
    global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
  }

  /// <summary>
  /// Reads fields until ReadFieldHeader returns 0 at the end of the message or sub-message. A null
  /// value means build a new object. A non-null value is updated in place, so fields missing from
  /// the input keep their previous values. Fields may arrive in any order, and a repeated field
  /// number overwrites the earlier value.
  /// </summary>
  private static global::dkprotocol.GuildSearchData Read(global::dkprotocol.GuildSearchData value, global::ProtoBuf.ProtoReader reader)
  {
    // Holds the decoded status between the range check and the assignment. It is declared outside
    // the loop, but every field-7 pass reassigns it before it is used.
    global::dkprotocol.GuildRecord.GuildRecruitingStatus recruitingStatus = default(global::dkprotocol.GuildRecord.GuildRecruitingStatus);
    int field;
    while ((field = reader.ReadFieldHeader()) > 0)
      if(field == 1)
      {
        // The object is created on the first field and registered with NoteObject before any
        // member is set, so the reader can track it while it is still being filled.
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // A present but empty string still overwrites the name; only a null result leaves the
        // earlier name in place.
        string name = reader.ReadString();
        if(name != null)
        {
          value.name = name;
        }
        continue;
      }
      else if(field == 2)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // id is a 64-bit varint; values above uint.MaxValue round-trip because both sides use the
        // UInt64 calls.
        value.id = reader.ReadUInt64();
        continue;
      }
      else if(field == 3)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.icon = reader.ReadUInt32();
        continue;
      }
      else if(field == 4)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.elo = reader.ReadUInt32();
        continue;
      }
      else if(field == 5)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.level = reader.ReadUInt32();
        continue;
      }
      else if(field == 6)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.num_members = reader.ReadUInt32();
        continue;
      }
      else if(field == 7)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // An out-of-range number throws here and aborts the whole read before recruiting_status is
        // touched.
        int raw = reader.ReadInt32();
        if(raw == 1)
        {
          recruitingStatus = global::dkprotocol.GuildRecord.GuildRecruitingStatus.OPEN;
        }
        else if(raw == 2)
        {
          recruitingStatus = global::dkprotocol.GuildRecord.GuildRecruitingStatus.INVITE_ONLY;
        }
        else if(raw == 3)
        {
          recruitingStatus = global::dkprotocol.GuildRecord.GuildRecruitingStatus.CLOSED;
        }
        else
        {
          reader.ThrowEnumException(typeof(global::dkprotocol.GuildRecord.GuildRecruitingStatus), raw);
        }
        value.recruiting_status = recruitingStatus;
        continue;
      }
      else
      {
        // Any other field number is stored as extension data, so the matching Write can emit it
        // again unchanged.
        if(value == null)
        {
          global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.AppendExtensionData(value);
      }

    // An empty message, where ReadFieldHeader returns 0 at once, still yields a fresh registered
    // object rather than null.
    if(value == null)
    {
      global::dkprotocol.GuildSearchData created = new global::dkprotocol.GuildSearchData();
      global::ProtoBuf.ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }

  private static void Write(global::dkprotocol.GuildSearchRequest value, global::ProtoBuf.ProtoWriter writer)
  {
    if(value.GetType() != typeof(global::dkprotocol.GuildSearchRequest))
    {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildSearchRequest), value.GetType());
    }
    // search_type is always written. Only BY_NAME_EXACT_MATCH (1) and BY_NAME_SUBSTR_MATCH (2) are
    // mapped, so any other value throws after the field header is already written.
    global::dkprotocol.GuildSearchRequest.SearchType searchType = value.search_type;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    if(searchType == global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_EXACT_MATCH)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(searchType == global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else
    {
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, searchType);
    }
    // search_string is sent only when its Specified flag is set and the string is non-null. A
    // flagged null string writes nothing for field 2.
    if(value.search_stringSpecified)
    {
      string searchString = value.search_string;
      if(searchString != null)
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(searchString, writer);
      }
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
  }

  /// <summary>
  /// Same lazy-creation and merge rules as the GuildSearchData reader: a null value gets a new
  /// request, and a non-null one is updated in place.
  /// </summary>
  private static global::dkprotocol.GuildSearchRequest Read(global::dkprotocol.GuildSearchRequest value, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.GuildSearchRequest.SearchType searchType = default(global::dkprotocol.GuildSearchRequest.SearchType);
    int field;
    while ((field = reader.ReadFieldHeader()) > 0)
      if(field == 1)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchRequest created = new global::dkprotocol.GuildSearchRequest();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // Wire 1 maps to exact match and 2 to substring match; 0 or anything else throws.
        int raw = reader.ReadInt32();
        if(raw == 1)
        {
          searchType = global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_EXACT_MATCH;
        }
        else if(raw == 2)
        {
          searchType = global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH;
        }
        else
        {
          reader.ThrowEnumException(typeof(global::dkprotocol.GuildSearchRequest.SearchType), raw);
        }
        value.search_type = searchType;
        continue;
      }
      else if(field == 2)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchRequest created = new global::dkprotocol.GuildSearchRequest();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        string searchString = reader.ReadString();
        if(searchString != null)
        {
          value.search_string = searchString;
        }
        // The flag is set whenever field 2 appears, so a request read and then written again keeps
        // its search string. If field 2 is missing, both the flag and the string stay as they were
        // in the passed-in value.
        value.search_stringSpecified = true;
        continue;
      }
      else
      {
        // Unmapped fields are kept as extension data so Write can emit them again.
        if(value == null)
        {
          global::dkprotocol.GuildSearchRequest created = new global::dkprotocol.GuildSearchRequest();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.AppendExtensionData(value);
      }

    if(value == null)
    {
      global::dkprotocol.GuildSearchRequest created = new global::dkprotocol.GuildSearchRequest();
      global::ProtoBuf.ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }

  /// <summary>
  /// Writes a search type on its own as field 1, using the same 1 and 2 mapping as the request
  /// writer.
  /// </summary>
  private static void Write(global::dkprotocol.GuildSearchRequest.SearchType value, global::ProtoBuf.ProtoWriter writer)
  {
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    if(value == global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_EXACT_MATCH)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(value == global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else
    {
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
    }
  }

  /// <summary>
  /// Decodes a bare int32 with no header; anything other than 1 or 2 throws, so the default is
  /// never returned.
  /// </summary>
  private static global::dkprotocol.GuildSearchRequest.SearchType Read(global::dkprotocol.GuildSearchRequest.SearchType value, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.GuildSearchRequest.SearchType result = default(global::dkprotocol.GuildSearchRequest.SearchType);
    int raw = reader.ReadInt32();
    if(raw == 1)
    {
      result = global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_EXACT_MATCH;
    }
    else if(raw == 2)
    {
      result = global::dkprotocol.GuildSearchRequest.SearchType.BY_NAME_SUBSTR_MATCH;
    }
    else
    {
      reader.ThrowEnumException(typeof(global::dkprotocol.GuildSearchRequest.SearchType), raw);
    }
    return result;
  }

  private static void Write(global::dkprotocol.GuildSearchResponse value, global::ProtoBuf.ProtoWriter writer)
  {
    if(value.GetType() != typeof(global::dkprotocol.GuildSearchResponse))
    {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildSearchResponse), value.GetType());
    }
    // Status uses 0-based wire numbers, unlike the 1-based enums above. SUCCESS is written as 0,
    // giving bytes 0x08 0x00, and it is emitted even though 0 is the protobuf default.
    global::dkprotocol.GuildSearchResponse.ResponseStatus status = value.status;
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    if(status == global::dkprotocol.GuildSearchResponse.ResponseStatus.SUCCESS)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
    }
    else if(status == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_SERVER)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(status == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_START_PAST_END)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else if(status == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    }
    else
    {
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, status);
    }
    System.Collections.Generic.List<global::dkprotocol.GuildSearchData> foundGuilds = value.found_guilds;
    // A null or empty list writes nothing. Each entry becomes its own field-2 record rather than
    // one combined block.
    if(foundGuilds != null)
    {
      foreach(global::dkprotocol.GuildSearchData guild in foundGuilds)
      {
        // Each guild is written as a length-delimited sub-message. StartSubItem opens the length
        // prefix, the nested Write fills the body, and EndSubItem completes the length, so these
        // three calls must stay in this order.
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(guild, writer);
        dkserializer.Write(guild, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
  }

  /// <summary>
  /// Reads status and guild entries in any order until the message ends, creating the response on
  /// the first field when none was passed in.
  /// </summary>
  private static global::dkprotocol.GuildSearchResponse Read(global::dkprotocol.GuildSearchResponse value, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.GuildSearchResponse.ResponseStatus status = default(global::dkprotocol.GuildSearchResponse.ResponseStatus);
    int field;
    while ((field = reader.ReadFieldHeader()) > 0)
    {
      if(field == 1)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchResponse created = new global::dkprotocol.GuildSearchResponse();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // 0 to 3 map to SUCCESS, ERR_SERVER, ERR_START_PAST_END and ERR_NOT_FOUND, matching the
        // writer; any other number throws.
        int raw = reader.ReadInt32();
        if(raw == 0)
        {
          status = global::dkprotocol.GuildSearchResponse.ResponseStatus.SUCCESS;
        }
        else if(raw == 1)
        {
          status = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_SERVER;
        }
        else if(raw == 2)
        {
          status = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_START_PAST_END;
        }
        else if(raw == 3)
        {
          status = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND;
        }
        else
        {
          reader.ThrowEnumException(typeof(global::dkprotocol.GuildSearchResponse.ResponseStatus), raw);
        }
        value.status = status;
        continue;
      }
      else if(field == 2)
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchResponse created = new global::dkprotocol.GuildSearchResponse();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        // When the response already holds a list, new entries are added after the existing ones
        // rather than replacing them.
        System.Collections.Generic.List<global::dkprotocol.GuildSearchData> foundGuilds = value.found_guilds;
        if(foundGuilds == null)
        {
          foundGuilds = new System.Collections.Generic.List<global::dkprotocol.GuildSearchData>();
        }
        // The do-while reads a run of consecutive field-2 records in one pass. TryReadFieldHeader
        // advances only when the next header has this same field number; otherwise the outer loop
        // handles whatever follows. With three guilds in a row, the body runs three times.
        int repeatedField = reader.FieldNumber;
        do
        {
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // Passing null makes the nested Read build a new GuildSearchData for every entry. The
          // sub-item token limits that Read to this entry's bytes, so its field loop stops at the
          // entry's end.
          global::dkprotocol.GuildSearchData guild = dkserializer.Read((global::dkprotocol.GuildSearchData)null, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          foundGuilds.Add(guild);
        }
        while (reader.TryReadFieldHeader(repeatedField));
        continue;
      }
      else
      {
        if(value == null)
        {
          global::dkprotocol.GuildSearchResponse created = new global::dkprotocol.GuildSearchResponse();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.AppendExtensionData(value);
      }

    }
    // An empty input still returns a fresh registered response with default status.
    if(value == null)
    {
      global::dkprotocol.GuildSearchResponse created = new global::dkprotocol.GuildSearchResponse();
      global::ProtoBuf.ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }

  /// <summary>
  /// Writes a response status on its own as field 1, using the 0-based mapping shared with the
  /// response writer.
  /// </summary>
  private static void Write(global::dkprotocol.GuildSearchResponse.ResponseStatus value, global::ProtoBuf.ProtoWriter writer)
  {
    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
    if(value == global::dkprotocol.GuildSearchResponse.ResponseStatus.SUCCESS)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
    }
    else if(value == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_SERVER)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
    }
    else if(value == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_START_PAST_END)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
    }
    else if(value == global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND)
    {
      global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
    }
    else
    {
      global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
    }
  }

  /// <summary>
  /// Decodes a bare int32 with no header; only 0 to 3 are accepted, and anything else throws.
  /// </summary>
  private static global::dkprotocol.GuildSearchResponse.ResponseStatus Read(global::dkprotocol.GuildSearchResponse.ResponseStatus value, global::ProtoBuf.ProtoReader reader)
  {
    global::dkprotocol.GuildSearchResponse.ResponseStatus result = default(global::dkprotocol.GuildSearchResponse.ResponseStatus);
    int raw = reader.ReadInt32();
    if(raw == 0)
    {
      result = global::dkprotocol.GuildSearchResponse.ResponseStatus.SUCCESS;
    }
    else if(raw == 1)
    {
      result = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_SERVER;
    }
    else if(raw == 2)
    {
      result = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_START_PAST_END;
    }
    else if(raw == 3)
    {
      result = global::dkprotocol.GuildSearchResponse.ResponseStatus.ERR_NOT_FOUND;
    }
    else
    {
      reader.ThrowEnumException(typeof(global::dkprotocol.GuildSearchResponse.ResponseStatus), raw);
    }
    return result;
  }

  /// <summary>
  /// The message carries only an optional boolean in field 1. When dummySpecified is false, the
  /// body holds nothing apart from any stored unknown fields.
  /// </summary>
  private static void Write(global::dkprotocol.GuildServerStatusRequest value, global::ProtoBuf.ProtoWriter writer)
  {
    if(value.GetType() != typeof(global::dkprotocol.GuildServerStatusRequest))
    {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildServerStatusRequest), value.GetType());
    }
    // true encodes as 0x08 0x01 and false as 0x08 0x00. false is still written when the flag is
    // set.
    if(value.dummySpecified)
    {
      bool dummy = value.dummy;
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      global::ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
  }

  /// <summary>
  /// Reads the optional boolean and any unknown fields, creating the request on the first field or
  /// at the end if there were none.
  /// </summary>
  private static global::dkprotocol.GuildServerStatusRequest Read(global::dkprotocol.GuildServerStatusRequest value, global::ProtoBuf.ProtoReader reader)
  {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0)
      if(field == 1)
      {
        if(value == null)
        {
          global::dkprotocol.GuildServerStatusRequest created = new global::dkprotocol.GuildServerStatusRequest();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.dummy = reader.ReadBoolean();
        // Setting dummySpecified means a later write emits field 1 again, even when the value read
        // was false.
        value.dummySpecified = true;
        continue;
      }
      else
      {
        if(value == null)
        {
          global::dkprotocol.GuildServerStatusRequest created = new global::dkprotocol.GuildServerStatusRequest();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.AppendExtensionData(value);
      }

    // With no fields at all, a new registered request is returned with dummySpecified left unset.
    if(value == null)
    {
      global::dkprotocol.GuildServerStatusRequest created = new global::dkprotocol.GuildServerStatusRequest();
      global::ProtoBuf.ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }

  /// <summary>
  /// Same layout as GuildServerStatusRequest: an optional boolean in field 1 plus preserved unknown
  /// fields, handled by this separate but identical pair of overloads.
  /// </summary>
  private static void Write(global::dkprotocol.GuildStatusQuery value, global::ProtoBuf.ProtoWriter writer)
  {
    if(value.GetType() != typeof(global::dkprotocol.GuildStatusQuery))
    {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::dkprotocol.GuildStatusQuery), value.GetType());
    }
    // Field 1 is written only when flagged; true gives 0x08 0x01 and false gives 0x08 0x00.
    if(value.dummySpecified)
    {
      bool dummy = value.dummy;
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      global::ProtoBuf.ProtoWriter.WriteBoolean(dummy, writer);
    }
    global::ProtoBuf.ProtoWriter.AppendExtensionData(value, writer);
  }

  /// <summary>
  /// Mirrors the GuildServerStatusRequest reader: the object is created lazily, field 1 sets both
  /// the value and its flag, and every other field goes to extension data.
  /// </summary>
  private static global::dkprotocol.GuildStatusQuery Read(global::dkprotocol.GuildStatusQuery value, global::ProtoBuf.ProtoReader reader)
  {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0)
      if(field == 1)
      {
        if(value == null)
        {
          global::dkprotocol.GuildStatusQuery created = new global::dkprotocol.GuildStatusQuery();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        value.dummy = reader.ReadBoolean();
        // Marking the flag keeps a read-then-write round trip from dropping field 1.
        value.dummySpecified = true;
        continue;
      }
      else
      {
        if(value == null)
        {
          global::dkprotocol.GuildStatusQuery created = new global::dkprotocol.GuildStatusQuery();
          global::ProtoBuf.ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.AppendExtensionData(value);
      }

    // Empty input still yields a new registered query instead of null.
    if(value == null)
    {
      global::dkprotocol.GuildStatusQuery created = new global::dkprotocol.GuildStatusQuery();
      global::ProtoBuf.ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }
}
