/*
 * Defines two protobuf-net message contracts. SetActiveImmortal carries one required creature_type
 * string. ActiveImmortalResponse answers with a required active_immortal name, a repeated list of
 * OwnedImmortal entries and an optional CapturedImmortal; both entry types are nested partial
 * classes declared in the next two files. The serializer builds each instance through its
 * parameterless constructor and fills it through the setters, matching values by field number
 * rather than by property name.
 */
using System;
using System.Collections.Generic;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SetActiveImmortal")]
  public partial class SetActiveImmortal : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Marked required as field 1, but the class does no checking of its own, so it stays null
    /// until a setter or the deserializer assigns it.
    /// </summary>
    private string _creature_type;
    private global::ProtoBuf.IExtension extensionObject;
    
    public SetActiveImmortal() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string creature_type
    {
      get { return _creature_type; }
      set { _creature_type = value; }
    }
    
    /// <summary>
    /// Explicit IExtensible member, reachable only through the interface. protobuf-net uses it to
    /// keep fields whose numbers this contract doesn't define, and the store is allocated only when
    /// createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveImmortalResponse")]
  public partial class ActiveImmortalResponse : global::ProtoBuf.IExtensible
  {
    private string _active_immortal;
    /// <summary>
    /// Created here and readonly, so owned_immortals is never null. With no setter, deserialized
    /// entries are added to this list, and callers change it with Add or Clear rather than
    /// replacing it.
    /// </summary>
    private readonly List<dkprotocol.ActiveImmortalResponse.OwnedImmortal> _owned_immortals = new List<dkprotocol.ActiveImmortalResponse.OwnedImmortal>();
    /// <summary>
    /// Null means the optional field 3 is absent; the DefaultValue(null) on its property matches
    /// this starting value.
    /// </summary>
    private dkprotocol.ActiveImmortalResponse.CapturedImmortal _captured_immortal = null;
    private global::ProtoBuf.IExtension extensionObject;
    
    public ActiveImmortalResponse() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"active_immortal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string active_immortal
    {
      get { return _active_immortal; }
      set { _active_immortal = value; }
    }
    
    [global::ProtoBuf.ProtoMember(2, Name=@"owned_immortals", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.ActiveImmortalResponse.OwnedImmortal> owned_immortals
    {
      get { return _owned_immortals; }
    }
  
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"captured_immortal", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public dkprotocol.ActiveImmortalResponse.CapturedImmortal captured_immortal
    {
      get { return _captured_immortal; }
      set { _captured_immortal = value; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
