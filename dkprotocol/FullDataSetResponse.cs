/*
 * Protobuf-net response with a required flag, up_to_date, as field 1 and an optional FullDataSet
 * as field 2 that is only written when not null.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FullDataSetResponse")]
  public class FullDataSetResponse : global::ProtoBuf.IExtensible
  {
    private bool _up_to_date;
    private FullDataSet _data = null;
    private global::ProtoBuf.IExtension extensionObject;
    
    public FullDataSetResponse() {}
    
    /// <summary>
    /// Required, so false is still written; a new instance starts at false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"up_to_date", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool up_to_date
    {
      get { return _up_to_date; }
      set { _up_to_date = value; }
    }
    
    /// <summary>
    /// Optional nested message; nothing in this class ties its presence to up_to_date.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public FullDataSet data
    {
      get { return _data; }
      set { _data = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
