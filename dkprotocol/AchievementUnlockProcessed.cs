/*
 * Protobuf-net message carrying one string, key, as field 1; its extension object keeps any fields
 * the reader did not recognize, so they survive a read and a re-write.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementUnlockProcessed")]
  public class AchievementUnlockProcessed : global::ProtoBuf.IExtensible
  {
    private string _key;
    private global::ProtoBuf.IExtension extensionObject;
    
    public AchievementUnlockProcessed() {}
    
    /// <summary>
    /// Field 1 on the wire, written with the default length-prefixed string encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get { return _key; }
      set { _key = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
