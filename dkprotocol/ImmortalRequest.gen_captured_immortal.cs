/*
 * Adds CapturedImmortal, the type of ActiveImmortalResponse's optional captured_immortal field. It
 * identifies a player by numeric id and name and gives a creature_type and a tier. All four
 * members are marked required, so each is written even when it holds its default.
 */
using System;
namespace dkprotocol
{
  public partial class ActiveImmortalResponse
  {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CapturedImmortal")]
    public partial class CapturedImmortal : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Unsigned 64-bit id sent as field 1 with ZigZag data format; 0 after construction.
      /// </summary>
      private ulong _player_id;
      /// <summary>
      /// Strings start as null, and the constructor fills neither this nor creature_type.
      /// </summary>
      private string _player_name;
      private string _creature_type;
      /// <summary>
      /// Starts at 0, and that 0 is still serialized because the field is required.
      /// </summary>
      private uint _tier;
      private global::ProtoBuf.IExtension extensionObject;
      
      public CapturedImmortal() {}
      
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public ulong player_id
      {
        get { return _player_id; }
        set { _player_id = value; }
      }
      
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string player_name
      {
        get { return _player_name; }
        set { _player_name = value; }
      }
      
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string creature_type
      {
        get { return _creature_type; }
        set { _creature_type = value; }
      }
      
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"tier", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
      public uint tier
      {
        get { return _tier; }
        set { _tier = value; }
      }
      
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
}
