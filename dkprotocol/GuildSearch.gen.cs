/*
 * Defines the protobuf-net contracts for finding and joining guilds. A search request matches
 * guild names exactly or by substring, and its reply carries a status and a list of
 * GuildSearchData summaries. A join request names a guild by numeric id, and its reply's status
 * also covers petitions. GuildSearchData.id and JoinGuildRequest.guildId are both ulong values
 * written as varints. Field numbers and formats form the wire contract, and each class keeps an
 * extension object for fields it does not define.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// One guild in a search result.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildSearchData")]
  [global::System.Serializable]
  public class GuildSearchData : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, so protobuf-net writes it even when it is an empty string.
    /// </summary>
    private string _name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get => _name;
      set => _name = value;
    }

    /// <summary>
    /// Field 2 is an unsigned varint, the same encoding JoinGuildRequest.guildId uses, so a value
    /// read here can be assigned there unchanged.
    /// </summary>
    private ulong _id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get => _id;
      set => _id = value;
    }

    /// <summary>
    /// Fields 3 to 6 are required uint varints, so each is written even at 0. A guild with no
    /// members still sends num_members as 0 rather than leaving it out.
    /// </summary>
    private uint _icon;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint icon
    {
      get => _icon;
      set => _icon = value;
    }

    private uint _elo;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"elo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint elo
    {
      get => _elo;
      set => _elo = value;
    }

    private uint _level;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint level
    {
      get => _level;
      set => _level = value;
    }

    private uint _num_members;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"num_members", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint num_members
    {
      get => _num_members;
      set => _num_members = value;
    }

    /// <summary>
    /// Field 7 uses the recruiting status enum nested in GuildRecord, so renumbering that enum
    /// changes how this field decodes.
    /// </summary>
    private dkprotocol.GuildRecord.GuildRecruitingStatus _recruiting_status;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"recruiting_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildRecord.GuildRecruitingStatus recruiting_status
    {
      get => _recruiting_status;
      set => _recruiting_status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Looks guilds up by name.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildSearchRequest")]
  [global::System.Serializable]
  public class GuildSearchRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required. SearchType has no member at 0, so a new request holds 0 here, which
    /// matches neither BY_NAME_EXACT_MATCH nor BY_NAME_SUBSTR_MATCH, until the caller sets one.
    /// </summary>
    private dkprotocol.GuildSearchRequest.SearchType _search_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"search_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildSearchRequest.SearchType search_type
    {
      get => _search_type;
      set => _search_type = value;
    }

    /// <summary>
    /// Optional field 2, where null means absent. The getter returns an empty string when the field
    /// is absent, so use search_stringSpecified to tell an absent string from an explicit empty
    /// one.
    /// </summary>
    private string _search_string;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"search_string", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string search_string
    {
      get => _search_string ?? "";
      // Assigning any non-null string, even an empty one, marks the field present. Assigning null
      // makes it absent again.
      set => _search_string = value;
    }
    [Browsable(false)]
    public bool search_stringSpecified
    {
      get => _search_string != null;
      set
      {
        // Only a change of state does anything. Setting true on an absent string stores an empty
        // string, so an empty string is then written. Setting false discards the stored text.
        if (value == (_search_string == null))
          _search_string = value ? search_string : (string)null;
      }
    }
    /// <summary>
    /// The name follows the ShouldSerialize pattern protobuf-net consults, so field 2 is written
    /// only while present.
    /// </summary>
    private bool ShouldSerializesearch_string() { return search_stringSpecified; }
    private void Resetsearch_string() { search_stringSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"SearchType")]
    public enum SearchType
    {
      /// <summary>
      /// Numbering starts at 1, and these numbers are what travels on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"BY_NAME_EXACT_MATCH", Value = 1)]
      BY_NAME_EXACT_MATCH = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"BY_NAME_SUBSTR_MATCH", Value = 2)]
      BY_NAME_SUBSTR_MATCH = 2
    }
  }

  /// <summary>
  /// Result of a GuildSearchRequest; found_guilds is never null.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildSearchResponse")]
  [global::System.Serializable]
  public class GuildSearchResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, and an unset reply reports SUCCESS, which is 0.
    /// </summary>
    private dkprotocol.GuildSearchResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildSearchResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    /// <summary>
    /// The list is readonly and created with the object, so found_guilds is still a list after
    /// reading a message with no entries. protobuf-net adds each field-2 record it reads to this
    /// list in wire order, and an empty list writes nothing.
    /// </summary>
    private readonly List<dkprotocol.GuildSearchData> _found_guilds = new List<dkprotocol.GuildSearchData>();
    [global::ProtoBuf.ProtoMember(2, Name = @"found_guilds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.GuildSearchData> found_guilds => _found_guilds;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Four members, numbered 0 through 3.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
      SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"ERR_SERVER", Value = 1)]
      ERR_SERVER = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"ERR_START_PAST_END", Value = 2)]
      ERR_START_PAST_END = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"ERR_NOT_FOUND", Value = 3)]
      ERR_NOT_FOUND = 3
    }
  }

  /// <summary>
  /// Asks to join, or petition, the guild with this id.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"JoinGuildRequest")]
  [global::System.Serializable]
  public class JoinGuildRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is the guild id as an unsigned varint. It is required, so it is written even when 0.
    /// </summary>
    private ulong _guildId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guildId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong guildId
    {
      get => _guildId;
      set => _guildId = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Result of a JoinGuildRequest.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"JoinGuildResponse")]
  [global::System.Serializable]
  public class JoinGuildResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, and an unset reply reports JOIN_SUCCESS, which is 0.
    /// </summary>
    private dkprotocol.JoinGuildResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.JoinGuildResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// One number space, 0 through 14, holds both the JOIN_ outcomes (0 to 8) and the PETITION_
    /// outcomes (9 to 14). A caller can tell a join result from a petition result by which range
    /// the value falls in.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_SUCCESS", Value = 0)]
      JOIN_SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_AUTHORIZATION_ERROR", Value = 1)]
      JOIN_FAIL_AUTHORIZATION_ERROR = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_NOT_FOUND", Value = 2)]
      JOIN_FAIL_NOT_FOUND = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_GUILD_FULL", Value = 3)]
      JOIN_FAIL_GUILD_FULL = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_INTERNAL_ERROR", Value = 4)]
      JOIN_FAIL_INTERNAL_ERROR = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_BAD_ALTANOR_ID", Value = 5)]
      JOIN_FAIL_BAD_ALTANOR_ID = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_AUTO_MODERATION", Value = 6)]
      JOIN_FAIL_AUTO_MODERATION = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_NO_USER_SESSION", Value = 7)]
      JOIN_FAIL_NO_USER_SESSION = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"JOIN_FAIL_BANNED", Value = 8)]
      JOIN_FAIL_BANNED = 8,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_SENT", Value = 9)]
      PETITION_SENT = 9,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_DECLINED", Value = 10)]
      PETITION_DECLINED = 10,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_APPROVED", Value = 11)]
      PETITION_APPROVED = 11,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_FAIL_ALREADY_SENT", Value = 12)]
      PETITION_FAIL_ALREADY_SENT = 12,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_FAIL_AUTHORIZATION_ERROR", Value = 13)]
      PETITION_FAIL_AUTHORIZATION_ERROR = 13,
      [global::ProtoBuf.ProtoEnum(Name = @"PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS", Value = 14)]
      PETITION_FAIL_NOT_ENOUGH_EVENT_POINTS = 14
    }
  }

}
