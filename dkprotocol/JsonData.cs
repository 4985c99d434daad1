/*
 * Protobuf-net wrapper holding one required string, json, as field 1, so JSON text can travel
 * inside other messages.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JsonData")]
  public class JsonData : global::ProtoBuf.IExtensible
  {
    private string _json;
    private global::ProtoBuf.IExtension extensionObject;
    
    public JsonData() {}
    
    /// <summary>
    /// The text is stored as given; nothing here parses or checks it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"json", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string json
    {
      get { return _json; }
      set { _json = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
