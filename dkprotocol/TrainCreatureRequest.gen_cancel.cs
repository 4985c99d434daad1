/*
 * Defines CancelTrainCreature, whose only member is an optional bool named dummy, so the message
 * can be sent with no fields at all.
 */
using System;
namespace dkprotocol
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CancelTrainCreature")]
  public partial class CancelTrainCreature : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Left null by default, so a new instance serializes to an empty message. Assigning dummy,
    /// even the value false, makes field 1 present.
    /// </summary>
    private bool? _dummy;
    private global::ProtoBuf.IExtension extensionObject;
    
    public CancelTrainCreature() {}
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy
    {
      get { return _dummy ?? default(bool); }
      set { _dummy = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool dummySpecified
    {
      get { return _dummy != null; }
      // Setting true while unset stores false and marks the field present; setting false clears it
      // so nothing is written.
      set { if (value == (_dummy == null)) _dummy = value ? this.dummy : (bool?)null; }
    }
    private bool ShouldSerializedummy() { return dummySpecified; }
    private void Resetdummy() { dummySpecified = false; }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
