/*
 * Carries the standings of one bracket: a required tournament id and bracket id, followed by a
 * repeated list of TournamentEntry rows.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TournamentResults")]
  public class TournamentResults : global::ProtoBuf.IExtensible {
    public TournamentResults() {}

    /// <summary>
    /// The list is readonly and created up front, so it is never null. protobuf-net fills it by
    /// adding to this instance, which is why bracket has no setter. It is declared before
    /// tournament_id, but it is still written as field 3, because the tag sets wire order, not
    /// declaration order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TournamentEntry> _bracket = new global::System.Collections.Generic.List<TournamentEntry>();
    private uint _tournament_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tournament_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_id {
      get { return _tournament_id; }
      set { _tournament_id = value; }
    }
    private uint _bracket_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bracket_id {
      get { return _bracket_id; }
      set { _bracket_id = value; }
    }
    [global::ProtoBuf.ProtoMember(3, Name=@"bracket", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TournamentEntry> bracket {
      get { return _bracket; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
