/*
 * Defines the protobuf-net contracts for changing and reading leaderboards.
 * AddToLeaderboardRequest carries a list of entries, each with a score and optional guild details,
 * and RemoveFromLeaderboardRequest carries a list of entries naming what to drop.
 * LeaderboardResponse returns one board as a JSON string with a rank. The two request classes each
 * nest their own LeaderboardEntry type with different field numbers, so an entry of one cannot
 * stand in for the other. Optional values use a nullable backing field plus a Specified flag and a
 * ShouldSerialize method, which lets a reader tell an absent value from one set to zero.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// Adds or updates scores on one or more leaderboards.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"AddToLeaderboardRequest")]
  [global::System.Serializable]
  public class AddToLeaderboardRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// The list is readonly and created with the request, so it is never null. Each element is
    /// written as its own field-1 record in list order, and an empty list writes no entries.
    /// </summary>
    private readonly List<dkprotocol.AddToLeaderboardRequest.LeaderboardEntry> _entry_list = new List<dkprotocol.AddToLeaderboardRequest.LeaderboardEntry>();
    [global::ProtoBuf.ProtoMember(1, Name = @"entry_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.AddToLeaderboardRequest.LeaderboardEntry> entry_list => _entry_list;

    /// <summary>
    /// Optional field 2, where null means absent and nothing is written, so a receiver sees no
    /// value rather than false. Any assignment, false included, marks it present.
    /// </summary>
    private bool? _overwrite_and_skip_checks;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"overwrite_and_skip_checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool overwrite_and_skip_checks
    {
      get => _overwrite_and_skip_checks ?? default(bool);
      set => _overwrite_and_skip_checks = value;
    }
    [Browsable(false)]
    public bool overwrite_and_skip_checksSpecified
    {
      get => _overwrite_and_skip_checks != null;
      set
      {
        // The setter changes state only. Setting true on an absent flag stores false, so false is
        // then written explicitly. Setting false on a present flag clears it.
        if (value == (_overwrite_and_skip_checks == null))
          _overwrite_and_skip_checks = value ? overwrite_and_skip_checks : (bool?)null;
      }
    }
    private bool ShouldSerializeoverwrite_and_skip_checks() { return overwrite_and_skip_checksSpecified; }
    private void Resetoverwrite_and_skip_checks() { overwrite_and_skip_checksSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Entry type for adding scores. Its field numbers belong to this type alone: id is field 5
    /// here but field 3 in RemoveFromLeaderboardRequest.LeaderboardEntry, and bracket_id is field
    /// 10 here but field 4 there.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"LeaderboardEntry")]
    [global::System.Serializable]
    public class LeaderboardEntry : ProtoBuf.IExtensible {
      /// <summary>
      /// Fields 1 and 2 pick the board and the score kind as enum varints. Both are required, so
      /// they are written even when 0.
      /// </summary>
      private dkprotocol.LeaderboardType _leaderboard_type;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public dkprotocol.LeaderboardType leaderboard_type
      {
        get => _leaderboard_type;
        set => _leaderboard_type = value;
      }

      private dkprotocol.ScoreType _score_type;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"score_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public dkprotocol.ScoreType score_type
      {
        get => _score_type;
        set => _score_type = value;
      }

      /// <summary>
      /// Field 3 is the score as an unsigned varint. It is required, so a score of 0 is still sent,
      /// and the uint type limits it to 0 through 4,294,967,295.
      /// </summary>
      private uint _score;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint score
      {
        get => _score;
        set => _score = value;
      }

      /// <summary>
      /// Field 4 is a required length-delimited string.
      /// </summary>
      private string _name;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string name
      {
        get => _name;
        set => _name = value;
      }

      /// <summary>
      /// Field 5 uses FixedSize, so the id is a fixed64 that takes eight bytes whatever its value.
      /// An id of 1 costs eight bytes, and an id near 2^64 also costs eight rather than the ten a
      /// varint needs. Changing the format changes the wire type, and peers reading the old type
      /// would misread it.
      /// </summary>
      private ulong _id;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      public ulong id
      {
        get => _id;
        set => _id = value;
      }

      /// <summary>
      /// Optional field 6. When absent it reads as an empty string, so guild_nameSpecified is what
      /// separates an absent name from an explicit empty one.
      /// </summary>
      private string _guild_name;
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"guild_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string guild_name
      {
        get => _guild_name ?? "";
        set => _guild_name = value;
      }
      [Browsable(false)]
      public bool guild_nameSpecified
      {
        get => _guild_name != null;
        set
        {
          // Setting true on an absent name stores an empty string, so an empty name is then
          // written. Setting false drops the stored name.
          if (value == (_guild_name == null))
            _guild_name = value ? guild_name : (string)null;
        }
      }
      private bool ShouldSerializeguild_name() { return guild_nameSpecified; }
      private void Resetguild_name() { guild_nameSpecified = false; }

      /// <summary>
      /// Optional fields 7 to 10 share one pattern. A null backing value is absent and not written,
      /// the getter reports 0 while absent, and any assignment, 0 included, marks the value
      /// present. For example, setting members to 0 writes field 8 with value 0, while never
      /// setting it writes no field 8.
      /// </summary>
      private uint? _icon;
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint icon
      {
        get => _icon ?? default(uint);
        set => _icon = value;
      }
      [Browsable(false)]
      public bool iconSpecified
      {
        get => _icon != null;
        set
        {
          // The setter acts only on a change of presence. Setting true on an absent icon stores 0,
          // and setting false on a present one clears it.
          if (value == (_icon == null))
            _icon = value ? icon : (uint?)null;
        }
      }
      private bool ShouldSerializeicon() { return iconSpecified; }
      private void Reseticon() { iconSpecified = false; }

      private uint? _members;
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"members", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint members
      {
        get => _members ?? default(uint);
        set => _members = value;
      }
      [Browsable(false)]
      public bool membersSpecified
      {
        get => _members != null;
        set
        {
          if (value == (_members == null))
            _members = value ? members : (uint?)null;
        }
      }
      private bool ShouldSerializemembers() { return membersSpecified; }
      private void Resetmembers() { membersSpecified = false; }

      private uint? _wins;
      [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"wins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint wins
      {
        get => _wins ?? default(uint);
        set => _wins = value;
      }
      [Browsable(false)]
      public bool winsSpecified
      {
        get => _wins != null;
        set
        {
          if (value == (_wins == null))
            _wins = value ? wins : (uint?)null;
        }
      }
      private bool ShouldSerializewins() { return winsSpecified; }
      private void Resetwins() { winsSpecified = false; }

      /// <summary>
      /// Optional field 10 in this entry type. RemoveFromLeaderboardRequest.LeaderboardEntry
      /// carries the same value as field 4.
      /// </summary>
      private uint? _bracket_id;
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint bracket_id
      {
        get => _bracket_id ?? default(uint);
        set => _bracket_id = value;
      }
      [Browsable(false)]
      public bool bracket_idSpecified
      {
        get => _bracket_id != null;
        set
        {
          if (value == (_bracket_id == null))
            _bracket_id = value ? bracket_id : (uint?)null;
        }
      }
      private bool ShouldSerializebracket_id() { return bracket_idSpecified; }
      private void Resetbracket_id() { bracket_idSpecified = false; }

      /// <summary>
      /// Keeps wire fields this entry type has no member for, so they are written back when the
      /// entry is serialized again.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  /// <summary>
  /// Removes entries, named by board, score type and id, from leaderboards.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"RemoveFromLeaderboardRequest")]
  [global::System.Serializable]
  public class RemoveFromLeaderboardRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// The list is readonly and never null. protobuf-net appends each field-1 entry it reads, and
    /// an empty list writes no entries.
    /// </summary>
    private readonly List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry> _entry_list = new List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry>();
    [global::ProtoBuf.ProtoMember(1, Name = @"entry_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.RemoveFromLeaderboardRequest.LeaderboardEntry> entry_list => _entry_list;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"LeaderboardEntry")]
    [global::System.Serializable]
    public class LeaderboardEntry : ProtoBuf.IExtensible {
      /// <summary>
      /// Fields 1 and 2 are required enum varints with the same numbers they have in the add entry.
      /// </summary>
      private dkprotocol.LeaderboardType _leaderboard_type;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public dkprotocol.LeaderboardType leaderboard_type
      {
        get => _leaderboard_type;
        set => _leaderboard_type = value;
      }

      private dkprotocol.ScoreType _score_type;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"score_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public dkprotocol.ScoreType score_type
      {
        get => _score_type;
        set => _score_type = value;
      }

      /// <summary>
      /// Field 3 is a fixed64, like the add entry's id, so both write the same eight bytes for one
      /// id even though their field numbers differ.
      /// </summary>
      private ulong _id;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      public ulong id
      {
        get => _id;
        set => _id = value;
      }

      /// <summary>
      /// Optional field 4. It reads as 0 while absent, so bracket_idSpecified is the only way to
      /// tell a missing bracket from bracket 0.
      /// </summary>
      private uint? _bracket_id;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint bracket_id
      {
        get => _bracket_id ?? default(uint);
        set => _bracket_id = value;
      }
      [Browsable(false)]
      public bool bracket_idSpecified
      {
        get => _bracket_id != null;
        set
        {
          if (value == (_bracket_id == null))
            _bracket_id = value ? bracket_id : (uint?)null;
        }
      }
      private bool ShouldSerializebracket_id() { return bracket_idSpecified; }
      private void Resetbracket_id() { bracket_idSpecified = false; }

      private global::ProtoBuf.IExtension extensionObject;
      IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  /// <summary>
  /// One leaderboard, as JSON, with the player's own rank.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"LeaderboardResponse")]
  [global::System.Serializable]
  public class LeaderboardResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required. LEADERBOARD_STATUS_OK is 0, so an unset reply reports success.
    /// </summary>
    private dkprotocol.LeaderboardResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.LeaderboardResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    /// <summary>
    /// Optional field 2, held as a nullable enum. While absent, the getter returns
    /// default(LeaderboardType), the enum's zero value, so leaderboard_typeSpecified is needed to
    /// tell absence from a board numbered 0.
    /// </summary>
    private dkprotocol.LeaderboardType? _leaderboard_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.LeaderboardType leaderboard_type
    {
      get => _leaderboard_type ?? default(dkprotocol.LeaderboardType);
      set => _leaderboard_type = value;
    }
    [Browsable(false)]
    public bool leaderboard_typeSpecified
    {
      get => _leaderboard_type != null;
      set
      {
        if (value == (_leaderboard_type == null))
          _leaderboard_type = value ? leaderboard_type : (dkprotocol.LeaderboardType?)null;
      }
    }
    private bool ShouldSerializeleaderboard_type() { return leaderboard_typeSpecified; }
    private void Resetleaderboard_type() { leaderboard_typeSpecified = false; }

    /// <summary>
    /// Optional field 3 follows the same pattern for the score kind: it reads as the ScoreType zero
    /// value while absent.
    /// </summary>
    private dkprotocol.ScoreType? _score_type;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"score_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.ScoreType score_type
    {
      get => _score_type ?? default(dkprotocol.ScoreType);
      set => _score_type = value;
    }
    [Browsable(false)]
    public bool score_typeSpecified
    {
      get => _score_type != null;
      set
      {
        if (value == (_score_type == null))
          _score_type = value ? score_type : (dkprotocol.ScoreType?)null;
      }
    }
    private bool ShouldSerializescore_type() { return score_typeSpecified; }
    private void Resetscore_type() { score_typeSpecified = false; }

    /// <summary>
    /// Optional field 4 holds the board as JSON text, and this class does not parse it. While
    /// absent it reads as an empty string, which is not valid JSON, so a caller that parses it
    /// should check leaderboard_jsonSpecified first.
    /// </summary>
    private string _leaderboard_json;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"leaderboard_json", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string leaderboard_json
    {
      get => _leaderboard_json ?? "";
      set => _leaderboard_json = value;
    }
    [Browsable(false)]
    public bool leaderboard_jsonSpecified
    {
      get => _leaderboard_json != null;
      set
      {
        if (value == (_leaderboard_json == null))
          _leaderboard_json = value ? leaderboard_json : (string)null;
      }
    }
    private bool ShouldSerializeleaderboard_json() { return leaderboard_jsonSpecified; }
    private void Resetleaderboard_json() { leaderboard_jsonSpecified = false; }

    /// <summary>
    /// Optional field 5 is a signed int written as a TwosComplement varint. A non-negative rank
    /// takes at most five bytes, but a negative one is sign-extended to 64 bits and always takes
    /// ten. It reads as 0 while absent.
    /// </summary>
    private int? _rank;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank
    {
      get => _rank ?? default(int);
      set => _rank = value;
    }
    [Browsable(false)]
    public bool rankSpecified
    {
      get => _rank != null;
      set
      {
        // Setting true on an absent rank stores 0, so rank 0 is then written. Setting false clears
        // it.
        if (value == (_rank == null))
          _rank = value ? rank : (int?)null;
      }
    }
    private bool ShouldSerializerank() { return rankSpecified; }
    private void Resetrank() { rankSpecified = false; }

    /// <summary>
    /// Optional field 6 is the bracket as an unsigned varint, and it reads as 0 while absent.
    /// </summary>
    private uint? _bracket_id;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bracket_id
    {
      get => _bracket_id ?? default(uint);
      set => _bracket_id = value;
    }
    [Browsable(false)]
    public bool bracket_idSpecified
    {
      get => _bracket_id != null;
      set
      {
        if (value == (_bracket_id == null))
          _bracket_id = value ? bracket_id : (uint?)null;
      }
    }
    private bool ShouldSerializebracket_id() { return bracket_idSpecified; }
    private void Resetbracket_id() { bracket_idSpecified = false; }

    /// <summary>
    /// Optional field 7 is a signed 64-bit value written as a varint, so, as with rank, a negative
    /// value takes ten bytes. It reads as 0 while absent, so last_update_time_msSpecified is what
    /// separates no value from a value of 0.
    /// </summary>
    private long? _last_update_time_ms;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"last_update_time_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long last_update_time_ms
    {
      get => _last_update_time_ms ?? default(long);
      set => _last_update_time_ms = value;
    }
    [Browsable(false)]
    public bool last_update_time_msSpecified
    {
      get => _last_update_time_ms != null;
      set
      {
        if (value == (_last_update_time_ms == null))
          _last_update_time_ms = value ? last_update_time_ms : (long?)null;
      }
    }
    /// <summary>
    /// The name follows the ShouldSerialize pattern protobuf-net checks, so field 7 is written only
    /// while present.
    /// </summary>
    private bool ShouldSerializelast_update_time_ms() { return last_update_time_msSpecified; }
    private void Resetlast_update_time_ms() { last_update_time_msSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Three members, numbered 0 through 2.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      [global::ProtoBuf.ProtoEnum(Name = @"LEADERBOARD_STATUS_OK", Value = 0)]
      LEADERBOARD_STATUS_OK = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"LEADERBOARD_STATUS_ERROR", Value = 1)]
      LEADERBOARD_STATUS_ERROR = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"LEADERBOARD_STATUS_ERROR_AUTHORIZATION", Value = 2)]
      LEADERBOARD_STATUS_ERROR_AUTHORIZATION = 2
    }
  }

}
