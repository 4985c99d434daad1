/*
 * Protobuf-net message with three optional JsonData members, core, buildings and creatures, as
 * fields 1 to 3; each is null by default and left out of the output while null.
 */
namespace dkprotocol {
  
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OverrideDataSetResponse")]
  public class OverrideDataSetResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unlike FullDataSet, every member here is optional, and buildings and creatures are single
    /// JsonData values, not lists.
    /// </summary>
    private JsonData _core = null;
    private JsonData _buildings = null;
    private JsonData _creatures = null;
    private global::ProtoBuf.IExtension extensionObject;
    
    public OverrideDataSetResponse() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"core", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData core
    {
      get { return _core; }
      set { _core = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"buildings", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData buildings
    {
      get { return _buildings; }
      set { _buildings = value; }
    }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"creatures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public JsonData creatures
    {
      get { return _creatures; }
      set { _creatures = value; }
    }
    /// <summary>
    /// Unknown fields read from the wire land in the extension object, which is created lazily when
    /// asked for.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
