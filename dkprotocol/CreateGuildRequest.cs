/*
 * Declares the request message that names a guild to create. protobuf-net reads and writes its one
 * required string field.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [global::System.Serializable]
  [ProtoBuf.ProtoContract(Name = @"CreateGuildRequest")]
  public class CreateGuildRequest : ProtoBuf.IExtensible {
    private string _guild_name;
    /// <summary>
    /// The name is required, so protobuf-net always writes it. It stays null until assigned.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guild_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string guild_name
    {
      get => _guild_name;
      set => _guild_name = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
