/*
 * Defines a status query whose only content is an optional boolean named dummy. The value lives in
 * a nullable backing field that the Specified, ShouldSerialize and Reset members test or clear.
 */
namespace dkprotocol {
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TournamentStatusRequest")]
  public class TournamentStatusRequest : global::ProtoBuf.IExtensible {
    public TournamentStatusRequest() {}

    /// <summary>
    /// While this stays null and no extension data is held, the message has no fields to write and
    /// encodes to zero bytes. Setting dummy, even to false, adds field 1.
    /// </summary>
    private bool? _dummy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy {
      get { return _dummy ?? default(bool); }
      set { _dummy = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    public bool dummySpecified {
      get { return _dummy != null; }
      set {
        if (value == (_dummy == null))
          _dummy = value ? this.dummy : (bool?)null;
      }
    }
    private bool ShouldSerializedummy() { return dummySpecified; }
    private void Resetdummy() { dummySpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
