/*
 * Defines TrainCreature, a two-field message with a required creature_type string and a required
 * train_time sent as ZigZag field 2.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TrainCreature")]
  public partial class TrainCreature : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null until set; required as field 1, yet not checked here.
    /// </summary>
    private string _creature_type;
    /// <summary>
    /// Signed 64-bit; ZigZag keeps negative values compact. This type doesn't fix the unit.
    /// </summary>
    private long _train_time;
    private global::ProtoBuf.IExtension extensionObject;
    
    public TrainCreature() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string creature_type
    {
      get { return _creature_type; }
      set { _creature_type = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"train_time", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long train_time
    {
      get { return _train_time; }
      set { _train_time = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
