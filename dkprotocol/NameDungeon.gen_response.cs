/*
 * Defines NameDungeonResponse, holding a required numeric error_type and an optional dungeon_name.
 * Whether the name is present is tracked only by whether its backing string is null.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"NameDungeonResponse")]
  public partial class NameDungeonResponse : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unsigned and required, so it is always written, including when left at 0.
    /// </summary>
    private uint _error_type;
    private string _dungeon_name;
    private global::ProtoBuf.IExtension extensionObject;
    
    public NameDungeonResponse() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"error_type", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public uint error_type
    {
      get { return _error_type; }
      set { _error_type = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dungeon_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string dungeon_name
    {
      // Returns an empty string when unset, so a caller must use dungeon_nameSpecified to tell an
      // absent name from an empty one.
      get { return _dungeon_name ?? ""; }
      set { _dungeon_name = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool dungeon_nameSpecified
    {
      get { return _dungeon_name != null; }
      // Setting true on an unset name stores the empty string from the getter. Setting false drops
      // the value to null so it is not serialized.
      set { if (value == (_dungeon_name == null)) _dungeon_name = value ? this.dungeon_name : null; }
    }
    private bool ShouldSerializedungeon_name() { return dungeon_nameSpecified; }
    private void Resetdungeon_name() { dungeon_nameSpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
