/*
 * Defines ReviveImmortal, a request naming which creature_type to revive, whether the revive is
 * accelerated, and a finish_time. All three fields are required. Its accelerated and finish_time
 * fields match those of FinishTrainCreature in type and format, but here they are numbered 2 and 3
 * behind creature_type.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReviveImmortal")]
  public partial class ReviveImmortal : global::ProtoBuf.IExtensible
  {
    private string _creature_type;
    private bool _accelerated;
    /// <summary>
    /// Signed 64-bit, ZigZag-encoded as field 3. This type doesn't fix the unit, and a new instance
    /// holds 0.
    /// </summary>
    private long _finish_time;
    private global::ProtoBuf.IExtension extensionObject;
    
    public ReviveImmortal() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string creature_type
    {
      get { return _creature_type; }
      set { _creature_type = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"accelerated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool accelerated
    {
      get { return _accelerated; }
      set { _accelerated = value; }
    }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"finish_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long finish_time
    {
      get { return _finish_time; }
      set { _finish_time = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
