/*
 * Describes one payout tier as a required starting rank plus an optional end rank, gem amount and
 * dreadstone amount; TournamentStatusResponse uses it for its payout lists and lucky_break_payout.
 * Each optional value sits in a nullable field. Its property returns 0 when the value is absent,
 * and its Specified flag reports whether it is present. protobuf-net calls ShouldSerialize to
 * decide whether to write the value and Reset to clear it.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TournamentPayout")]
  public class TournamentPayout : global::ProtoBuf.IExtensible {
    public TournamentPayout() {}

    private uint _rank_start;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank_start", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint rank_start {
      get { return _rank_start; }
      set { _rank_start = value; }
    }

    /// <summary>
    /// Absent and 0 read the same through rank_end. A caller must check rank_endSpecified to tell
    /// whether an end rank was sent at all.
    /// </summary>
    private uint? _rank_end;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank_end", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint rank_end {
      get { return _rank_end ?? default(uint); }
      set { _rank_end = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool rank_endSpecified {
      get { return _rank_end != null; }
      set {
        if (value == (_rank_end == null))
          _rank_end = value ? this.rank_end : (uint?)null;
      }
    }
    private bool ShouldSerializerank_end() { return rank_endSpecified; }
    private void Resetrank_end() { rank_endSpecified = false; }

    private uint? _gems;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"gems", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint gems {
      get { return _gems ?? default(uint); }
      // Any assignment, including 0, marks the field present: after gems = 0, gemsSpecified is
      // true and field 3 is written with value zero.
      set { _gems = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool gemsSpecified {
      get { return _gems != null; }
      set {
        if (value == (_gems == null))
          _gems = value ? this.gems : (uint?)null;
      }
    }
    private bool ShouldSerializegems() { return gemsSpecified; }
    private void Resetgems() { gemsSpecified = false; }

    private uint? _dreadstones;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dreadstones", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint dreadstones {
      get { return _dreadstones ?? default(uint); }
      set { _dreadstones = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool dreadstonesSpecified {
      get { return _dreadstones != null; }
      set {
        // Clearing works the same way. Setting dreadstonesSpecified = false while the value is 40
        // sets the field to null, and the getter then returns 0.
        if (value == (_dreadstones == null))
          _dreadstones = value ? this.dreadstones : (uint?)null;
      }
    }
    private bool ShouldSerializedreadstones() { return dreadstonesSpecified; }
    private void Resetdreadstones() { dreadstonesSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
