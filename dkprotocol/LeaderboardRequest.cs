/*
 * Describes a leaderboard query as a protobuf-net message with two required enum selectors, a
 * required 64-bit id and an optional bracket id. The optional field keeps its value in a nullable
 * backing field, and a Specified flag, a ShouldSerialize method and a Reset method all read or
 * clear that same field.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LeaderboardRequest")]
  public class LeaderboardRequest : global::ProtoBuf.IExtensible {
    public LeaderboardRequest() {}

    private LeaderboardType _leaderboard_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public LeaderboardType leaderboard_type {
      get { return _leaderboard_type; }
      set { _leaderboard_type = value; }
    }

    private ScoreType _score_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"score_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ScoreType score_type {
      get { return _score_type; }
      set { _score_type = value; }
    }

    private ulong _id;
    /// <summary>
    /// FixedSize makes this a fixed64 field. It always takes eight bytes on the wire whatever its
    /// value, unlike the varint fields around it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public ulong id {
      get { return _id; }
      set { _id = value; }
    }

    private uint? _bracket_id;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bracket_id {
      get { return _bracket_id ?? default(uint); }
      set { _bracket_id = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool bracket_idSpecified {
      get { return _bracket_id != null; }
      set {
        // The setter acts only when the requested state differs from the current one. Setting true
        // on an absent field stores 0 (the getter's fallback), so a later write sends bracket_id =
        // 0. Setting false on a present field drops the value.
        if (value == (_bracket_id == null))
          _bracket_id = value ? this.bracket_id : (uint?)null;
      }
    }
    private bool ShouldSerializebracket_id() { return bracket_idSpecified; }
    private void Resetbracket_id() { bracket_idSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
