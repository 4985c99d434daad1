/*
 * Declares the wire message that carries one override kind as a protocol buffers contract for
 * protobuf-net. The single field is required, and the nested enum lists the kinds that can be
 * sent.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"BotOverride")]
  [global::System.Serializable]
  public class BotOverride : ProtoBuf.IExtensible {
    /// <summary>
    /// The enum has no member with value 0, so a new instance holds 0, which matches no kind, until
    /// override_type is assigned.
    /// </summary>
    private dkprotocol.BotOverride.OverrideType _override_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"override_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.BotOverride.OverrideType override_type
    {
      get => _override_type;
      set => _override_type = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Each ProtoEnum Value equals its C# value, and that number is what goes on the wire.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"OverrideType")]
    public enum OverrideType
    {

      [global::ProtoBuf.ProtoEnum(Name = @"MAX_RESOURCE", Value = 1)]
      MAX_RESOURCE = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"REQUIREMENTS", Value = 2)]
      REQUIREMENTS = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"MAX_POPULATION", Value = 3)]
      MAX_POPULATION = 3
    }
  }
}
