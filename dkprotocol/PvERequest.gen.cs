/*
 * Defines three single-field request messages. SaveTutorialSequence carries a numeric sequence_id,
 * CompletedTutorialRaid carries a TutorialRaidType raid_type, and PVERequestDefenseRaid carries a
 * raid_name string. Each field is required and numbered 1, and each class keeps an extension store
 * so unknown fields read from the wire are kept.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SaveTutorialSequence")]
  public partial class SaveTutorialSequence : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unsigned, starts at 0, and is written even at 0 because it is required.
    /// </summary>
    private uint _sequence_id;
    private global::ProtoBuf.IExtension extensionObject;
    
    public SaveTutorialSequence() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"sequence_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint sequence_id
    {
      get { return _sequence_id; }
      set { _sequence_id = value; }
    }
    
    /// <summary>
    /// Explicit interface member, reachable only through an IExtensible reference; protobuf-net
    /// calls it to read or create the unknown-field store.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompletedTutorialRaid")]
  public partial class CompletedTutorialRaid : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Holds default(TutorialRaidType) until set; because the field is required, that value is
    /// still written.
    /// </summary>
    private TutorialRaidType _raid_type;
    private global::ProtoBuf.IExtension extensionObject;
    
    public CompletedTutorialRaid() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"raid_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public TutorialRaidType raid_type
    {
      get { return _raid_type; }
      set { _raid_type = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PVERequestDefenseRaid")]
  public partial class PVERequestDefenseRaid : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null until assigned; nothing in this class checks it before serialization.
    /// </summary>
    private string _raid_name;
    private global::ProtoBuf.IExtension extensionObject;
    
    public PVERequestDefenseRaid() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"raid_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string raid_name
    {
      get { return _raid_name; }
      set { _raid_name = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
