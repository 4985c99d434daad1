/*
 * Protobuf-net contracts for the challenge messages: a completion report and a data request, each
 * carrying only a challenge name, and a reply holding a success flag plus optional JSON. The
 * numbers in ProtoMember are the wire tags, and both ends must agree on them.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// Reports that the player finished a challenge.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ChallengeCompleted")]
  [global::System.Serializable]
  public class ChallengeCompleted : ProtoBuf.IExtensible {
    private string _challenge_name;
    /// <summary>
    /// Required string with no Specified pair, so the getter returns the stored value as it is,
    /// null included.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"challenge_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string challenge_name
    {
      get => _challenge_name;
      set => _challenge_name = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Fields that arrive with tags this class does not declare are kept in the extension object,
    /// created when first needed, so they survive a read and a re-write.
    /// </summary>
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Asks for the data of a challenge.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ChallengePlayerDataRequest")]
  [global::System.Serializable]
  public class ChallengePlayerDataRequest : ProtoBuf.IExtensible {
    private string _challenge_name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"challenge_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string challenge_name
    {
      get => _challenge_name;
      set => _challenge_name = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// The challenge data as JSON, when success is true.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ChallengePlayerDataResponse")]
  [global::System.Serializable]
  public class ChallengePlayerDataResponse : ProtoBuf.IExtensible {
    private bool _success;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool success
    {
      get => _success;
      set => _success = value;
    }

    private string _json;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"json", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string json
    {
      // An unset json reads as an empty string, so this getter cannot tell absent from empty;
      // jsonSpecified can.
      get => _json ?? "";
      set => _json = value;
    }
    [Browsable(false)]
    public bool jsonSpecified
    {
      get => _json != null;
      set
      {
        // Acts only when the requested state differs from the current one: true on an unset field
        // stores the empty string from the getter, and false drops a stored value to null.
        if (value == (_json == null))
          _json = value ? json : (string)null;
      }
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to write tag 2, so json is sent only when
    /// jsonSpecified is true.
    /// </summary>
    private bool ShouldSerializejson() { return jsonSpecified; }
    private void Resetjson() { jsonSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
