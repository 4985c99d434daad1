/*
 * Declares one entry in the guild army lists: a creature type string, a required count, and an
 * optional traveling count. The optional field follows the nullable and Specified pattern used
 * across these messages, so it is written only once set.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace dkprotocol {

  [global::System.Serializable]
  [ProtoBuf.ProtoContract(Name = @"GuildCreatureCount")]
  public class GuildCreatureCount : ProtoBuf.IExtensible {
    private string _creature_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"creature_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string creature_type
    {
      get => _creature_type;
      set => _creature_type = value;
    }

    /// <summary>
    /// uint, so the count ranges from 0 to 4294967295 and cannot be negative.
    /// </summary>
    private uint _creature_count;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"creature_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint creature_count
    {
      get => _creature_count;
      set => _creature_count = value;
    }

    /// <summary>
    /// An absent traveling count reads 0. Check traveling_countSpecified to learn whether the
    /// sender included it. Assigning any value, 0 included, makes it present.
    /// </summary>
    private uint? _traveling_count;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"traveling_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint traveling_count
    {
      get => _traveling_count ?? default(uint);
      set => _traveling_count = value;
    }

    [Browsable(false)]
    public bool traveling_countSpecified
    {
      get => _traveling_count != null;
      set
      {
        if (value == (_traveling_count == null))
          _traveling_count = value ? traveling_count : (uint?)null;
      }
    }
    private bool ShouldSerializetraveling_count() { return traveling_countSpecified;}
    private void Resettraveling_count() { traveling_countSpecified = false;}

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
