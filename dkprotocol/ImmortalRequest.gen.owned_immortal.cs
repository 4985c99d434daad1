/*
 * Adds OwnedImmortal, the entry type of ActiveImmortalResponse's owned_immortals list. It holds a
 * creature_type and a set of knockdown timing values in milliseconds: start time, duration,
 * acceleration, a speed percentage and the time that speed last changed. It also holds a
 * captured_by_id. Every member is marked required, and all the numeric ones are declared with
 * ZigZag data format.
 */
using System;
namespace dkprotocol
{
  public partial class ActiveImmortalResponse
  {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OwnedImmortal")]
    public partial class OwnedImmortal : global::ProtoBuf.IExtensible
    {
      private string _creature_type;
      /// <summary>
      /// Signed 64-bit with ZigZag encoding, so small negative values stay short on the wire
      /// instead of taking the full varint length.
      /// </summary>
      private long _knockdown_start_time_ms;
      private ulong _knockdown_duration_ms;
      private long _knockdown_acceleration_ms;
      /// <summary>
      /// Unsigned, so it can't go below zero; no upper bound such as 100 is enforced here.
      /// </summary>
      private uint _knockdown_speed_percent;
      private long _knockdown_speed_change_timestamp_ms;
      /// <summary>
      /// Required like the others, so it is written even when it holds 0.
      /// </summary>
      private long _captured_by_id;
      private global::ProtoBuf.IExtension extensionObject;
      
      public OwnedImmortal() {}
      
      /// <summary>
      /// Field numbers run 1, then 3 through 8. protobuf-net matches by these numbers, not by
      /// declaration order, so changing one stops data written under the old number from being read
      /// into this property.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string creature_type
      {
        get { return _creature_type; }
        set { _creature_type = value; }
      }
      
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"knockdown_start_time_ms", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public long knockdown_start_time_ms
      {
        get { return _knockdown_start_time_ms; }
        set { _knockdown_start_time_ms = value; }
      }
      
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"knockdown_duration_ms", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public ulong knockdown_duration_ms
      {
        get { return _knockdown_duration_ms; }
        set { _knockdown_duration_ms = value; }
      }
      
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"knockdown_acceleration_ms", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public long knockdown_acceleration_ms
      {
        get { return _knockdown_acceleration_ms; }
        set { _knockdown_acceleration_ms = value; }
      }
      
      [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"knockdown_speed_percent", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public uint knockdown_speed_percent
      {
        get { return _knockdown_speed_percent; }
        set { _knockdown_speed_percent = value; }
      }
      
      [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"knockdown_speed_change_timestamp_ms", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public long knockdown_speed_change_timestamp_ms
      {
        get { return _knockdown_speed_change_timestamp_ms; }
        set { _knockdown_speed_change_timestamp_ms = value; }
      }
      
      [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"captured_by_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public long captured_by_id
      {
        get { return _captured_by_id; }
        set { _captured_by_id = value; }
      }
      
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
}
