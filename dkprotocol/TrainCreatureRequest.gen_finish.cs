/*
 * Defines FinishTrainCreature, carrying a required accelerated flag and a required signed
 * finish_time. Unlike ReviveImmortal, it names no creature_type.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FinishTrainCreature")]
  public partial class FinishTrainCreature : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required bool, so false is still written as field 1.
    /// </summary>
    private bool _accelerated;
    /// <summary>
    /// Signed 64-bit, sent as ZigZag field 2; starts at 0.
    /// </summary>
    private long _finish_time;
    private global::ProtoBuf.IExtension extensionObject;
    
    /// <summary>
    /// Public parameterless constructor that protobuf-net uses to create instances when reading.
    /// </summary>
    public FinishTrainCreature() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"accelerated", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool accelerated
    {
      get { return _accelerated; }
      set { _accelerated = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"finish_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long finish_time
    {
      get { return _finish_time; }
      set { _finish_time = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
