/*
 * Declares a request for the guild's army totals. Its one optional bool field uses the nullable
 * backing and Specified pattern, so an empty message or an explicit true or false can be sent.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"GuildArmyTotalRequest")]
  [global::System.Serializable]
  public class GuildArmyTotalRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Null means the field is left off the wire. The getter then reads false. Assigning false
    /// through the property still marks it present, so it gets written.
    /// </summary>
    private bool? _dummy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy
    {
      get => _dummy ?? default(bool);
      set => _dummy = value;
    }

    [Browsable(false)]
    public bool dummySpecified
    {
      get => _dummy != null;
      set
      {
        if (value == (_dummy == null))
          _dummy = value ? dummy : (bool?)null;
      }
    }
    private bool ShouldSerializedummy() { return dummySpecified;}
    private void Resetdummy() { dummySpecified = false;}

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
