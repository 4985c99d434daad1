/*
 * Defines NameDungeonRequest, which carries a required dungeon_name and an optional
 * debug_force_flush_to_couch flag. The flag lives in a nullable field so that "not sent" stays
 * distinct from "sent as false". protobuf-net checks ShouldSerialize and the Specified property to
 * decide whether to write it.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NameDungeonRequest")]
  public partial class NameDungeonRequest : global::ProtoBuf.IExtensible
  {
    private string _dungeon_name;
    /// <summary>
    /// Null means the optional field 2 is absent; the public property hides this by reading false.
    /// </summary>
    private bool? _debug_force_flush_to_couch;
    private global::ProtoBuf.IExtension extensionObject;
    
    public NameDungeonRequest() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dungeon_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string dungeon_name
    {
      get { return _dungeon_name; }
      set { _dungeon_name = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"debug_force_flush_to_couch", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool debug_force_flush_to_couch
    {
      // Returns false both when the flag is unset and when it is set to false; only
      // debug_force_flush_to_couchSpecified tells these apart.
      get { return _debug_force_flush_to_couch ?? default(bool); }
      set { _debug_force_flush_to_couch = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool debug_force_flush_to_couchSpecified
    {
      get { return _debug_force_flush_to_couch != null; }
      // Setting true while the field is null stores false (the getter's default). Setting true
      // when it is already set changes nothing. Setting false clears it to null.
      set { if (value == (_debug_force_flush_to_couch == null)) _debug_force_flush_to_couch = value ? this.debug_force_flush_to_couch : (bool?)null; }
    }
    private bool ShouldSerializedebug_force_flush_to_couch() { return debug_force_flush_to_couchSpecified; }
    private void Resetdebug_force_flush_to_couch() { debug_force_flush_to_couchSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
