/*
 * Describes a tournament's status as a protobuf-net message: a required status code followed by
 * fifteen optional or repeated fields covering the tournament, its bracket, qualification numbers,
 * payout tiers and previous winners. Each scalar uses a nullable backing field whose property
 * falls back to 0 (or to TOURNAMENT_NONE for state) when absent. A Specified flag, a
 * ShouldSerialize method and a Reset method all test or clear that one field. Lists are readonly
 * and filled in place, and the lucky-break payout is a nested message that is left out when null.
 * The nested ResponseStatus enum supplies the status codes.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TournamentStatusResponse")]
  public class TournamentStatusResponse : global::ProtoBuf.IExtensible {
    public TournamentStatusResponse() {}

    /// <summary>
    /// Because the field is required, it is always written. A freshly constructed response holds 0,
    /// which matches no ResponseStatus member, until this field is assigned.
    /// </summary>
    private TournamentStatusResponse.ResponseStatus _response_status;
    /// <summary>
    /// Enums with TwosComplement are written as the varint of their numeric value, so SUCCESS goes
    /// out as 1 and NO_ACTIVE_TOURNAMENT as 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"response_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public TournamentStatusResponse.ResponseStatus response_status {
      get { return _response_status; }
      set { _response_status = value; }
    }

    /// <summary>
    /// As with every optional scalar below, absence is stored as null here and the public getter
    /// hides it by returning 0. Read tournament_idSpecified to tell absence from a real id of 0.
    /// </summary>
    private uint? _tournament_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tournament_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_id {
      get { return _tournament_id ?? default(uint); }
      set { _tournament_id = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_idSpecified {
      get { return _tournament_id != null; }
      set {
        if (value == (_tournament_id == null))
          _tournament_id = value ? this.tournament_id : (uint?)null;
      }
    }
    private bool ShouldSerializetournament_id() { return tournament_idSpecified; }
    private void Resettournament_id() { tournament_idSpecified = false; }

    private TournamentState? _state;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public TournamentState state {
      // Absence falls back to TournamentState.TOURNAMENT_NONE, so an unsent state and an explicit
      // TOURNAMENT_NONE read the same. Only stateSpecified tells them apart.
      get { return _state ?? TournamentState.TOURNAMENT_NONE; }
      set { _state = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool stateSpecified {
      get { return _state != null; }
      set {
        // Setting stateSpecified = true on an absent field stores TOURNAMENT_NONE, the getter's
        // fallback, which is then written as field 3.
        if (value == (_state == null))
          _state = value ? this.state : (TournamentState?)null;
      }
    }
    private bool ShouldSerializestate() { return stateSpecified; }
    private void Resetstate() { stateSpecified = false; }

    private long? _start_time;
    /// <summary>
    /// This is a signed long varint. Non-negative values are compact, but any negative value takes
    /// the full ten bytes, because TwosComplement does not zigzag-encode.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long start_time {
      get { return _start_time ?? default(long); }
      set { _start_time = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool start_timeSpecified {
      get { return _start_time != null; }
      set {
        if (value == (_start_time == null))
          _start_time = value ? this.start_time : (long?)null;
      }
    }
    private bool ShouldSerializestart_time() { return start_timeSpecified; }
    private void Resetstart_time() { start_timeSpecified = false; }

    private long? _end_time;
    /// <summary>
    /// Nothing here relates end_time to start_time; each one is set, sent and cleared on its own.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long end_time {
      get { return _end_time ?? default(long); }
      set { _end_time = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool end_timeSpecified {
      get { return _end_time != null; }
      set {
        if (value == (_end_time == null))
          _end_time = value ? this.end_time : (long?)null;
      }
    }
    private bool ShouldSerializeend_time() { return end_timeSpecified; }
    private void Resetend_time() { end_timeSpecified = false; }

    /// <summary>
    /// This and the optional uints below are plain varints: 1000 points encode as the two bytes
    /// 0xE8 0x07.
    /// </summary>
    private uint? _tournament_points;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"tournament_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_points {
      get { return _tournament_points ?? default(uint); }
      set { _tournament_points = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_pointsSpecified {
      get { return _tournament_points != null; }
      set {
        if (value == (_tournament_points == null))
          _tournament_points = value ? this.tournament_points : (uint?)null;
      }
    }
    private bool ShouldSerializetournament_points() { return tournament_pointsSpecified; }
    private void Resettournament_points() { tournament_pointsSpecified = false; }

    /// <summary>
    /// This is optional field 7 here, while TournamentResults carries bracket_id as required field
    /// 2. Each class numbers its tags independently.
    /// </summary>
    private uint? _bracket_id;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bracket_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bracket_id {
      get { return _bracket_id ?? default(uint); }
      set { _bracket_id = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool bracket_idSpecified {
      get { return _bracket_id != null; }
      set {
        if (value == (_bracket_id == null))
          _bracket_id = value ? this.bracket_id : (uint?)null;
      }
    }
    private bool ShouldSerializebracket_id() { return bracket_idSpecified; }
    private void Resetbracket_id() { bracket_idSpecified = false; }

    private uint? _qualifer_threshold;
    /// <summary>
    /// The binary encoding identifies this field by tag 8, not by the Name string.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"qualifer_threshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint qualifer_threshold {
      get { return _qualifer_threshold ?? default(uint); }
      set { _qualifer_threshold = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool qualifer_thresholdSpecified {
      get { return _qualifer_threshold != null; }
      set {
        if (value == (_qualifer_threshold == null))
          _qualifer_threshold = value ? this.qualifer_threshold : (uint?)null;
      }
    }
    private bool ShouldSerializequalifer_threshold() { return qualifer_thresholdSpecified; }
    private void Resetqualifer_threshold() { qualifer_thresholdSpecified = false; }

    private uint? _qualifer_seats_available;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"qualifer_seats_available", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint qualifer_seats_available {
      get { return _qualifer_seats_available ?? default(uint); }
      set { _qualifer_seats_available = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool qualifer_seats_availableSpecified {
      get { return _qualifer_seats_available != null; }
      set {
        if (value == (_qualifer_seats_available == null))
          _qualifer_seats_available = value ? this.qualifer_seats_available : (uint?)null;
      }
    }
    private bool ShouldSerializequalifer_seats_available() { return qualifer_seats_availableSpecified; }
    private void Resetqualifer_seats_available() { qualifer_seats_availableSpecified = false; }

    private uint? _bracket_size;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"bracket_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint bracket_size {
      get { return _bracket_size ?? default(uint); }
      set { _bracket_size = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool bracket_sizeSpecified {
      get { return _bracket_size != null; }
      set {
        // Example: with _bracket_size at 32, setting bracket_sizeSpecified = true changes nothing,
        // because value == (field == null) is false. Setting bracket_sizeSpecified = false then
        // sets the field to null.
        if (value == (_bracket_size == null))
          _bracket_size = value ? this.bracket_size : (uint?)null;
      }
    }
    private bool ShouldSerializebracket_size() { return bracket_sizeSpecified; }
    private void Resetbracket_size() { bracket_sizeSpecified = false; }

    private uint? _elite_bracket_size;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"elite_bracket_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint elite_bracket_size {
      get { return _elite_bracket_size ?? default(uint); }
      set { _elite_bracket_size = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool elite_bracket_sizeSpecified {
      get { return _elite_bracket_size != null; }
      set {
        if (value == (_elite_bracket_size == null))
          _elite_bracket_size = value ? this.elite_bracket_size : (uint?)null;
      }
    }
    private bool ShouldSerializeelite_bracket_size() { return elite_bracket_sizeSpecified; }
    private void Resetelite_bracket_size() { elite_bracket_sizeSpecified = false; }

    /// <summary>
    /// Nothing compares elite_auto_qualify_count with elite_bracket_size; any combination is
    /// accepted.
    /// </summary>
    private uint? _elite_auto_qualify_count;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"elite_auto_qualify_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint elite_auto_qualify_count {
      get { return _elite_auto_qualify_count ?? default(uint); }
      set { _elite_auto_qualify_count = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool elite_auto_qualify_countSpecified {
      get { return _elite_auto_qualify_count != null; }
      set {
        if (value == (_elite_auto_qualify_count == null))
          _elite_auto_qualify_count = value ? this.elite_auto_qualify_count : (uint?)null;
      }
    }
    private bool ShouldSerializeelite_auto_qualify_count() { return elite_auto_qualify_countSpecified; }
    private void Resetelite_auto_qualify_count() { elite_auto_qualify_countSpecified = false; }

    /// <summary>
    /// Repeated nested messages are not packed, so each TournamentPayout is written as its own
    /// length-prefixed field 13. An empty list writes nothing, so a receiver cannot tell an empty
    /// list from an absent one.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TournamentPayout> _payout = new global::System.Collections.Generic.List<TournamentPayout>();
    [global::ProtoBuf.ProtoMember(13, Name=@"payout", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TournamentPayout> payout {
      get { return _payout; }
    }

    /// <summary>
    /// This is a separate list under tag 14. Entries are appended on read, so deserializing into an
    /// existing instance adds to whatever it already holds.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TournamentPayout> _elite_payout = new global::System.Collections.Generic.List<TournamentPayout>();
    [global::ProtoBuf.ProtoMember(14, Name=@"elite_payout", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TournamentPayout> elite_payout {
      get { return _elite_payout; }
    }

    /// <summary>
    /// Unlike the lists, this single tier can be null. DefaultValue(null) lets protobuf-net skip it
    /// when null, so readers must null-check it.
    /// </summary>
    private TournamentPayout _lucky_break_payout = null;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"lucky_break_payout", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public TournamentPayout lucky_break_payout {
      get { return _lucky_break_payout; }
      set { _lucky_break_payout = value; }
    }

    /// <summary>
    /// Reuses TournamentEntry rows under tag 16; like the other lists, it is read-only and never
    /// null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TournamentEntry> _last_season_winners = new global::System.Collections.Generic.List<TournamentEntry>();
    [global::ProtoBuf.ProtoMember(16, Name=@"last_season_winners", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TournamentEntry> last_season_winners {
      get { return _last_season_winners; }
    }

    /// <summary>
    /// Keeps tags this class does not declare, so a response that is read and rewritten still
    /// carries those fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      /// <summary>
      /// Status codes for response_status. Numbering starts at 1, and the Value in each ProtoEnum
      /// attribute is what goes on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
      public enum ResponseStatus {
            
        [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=1)]
        SUCCESS = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"NO_ACTIVE_TOURNAMENT", Value=2)]
        NO_ACTIVE_TOURNAMENT = 2
      }
  
  }

}
