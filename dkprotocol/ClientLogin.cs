/*
 * Protobuf-net contracts for the opening of a login connection: the client's ClientLogin, with
 * device id, version, sign-in method and optional platform ids, and the server's
 * InitialConnectError with its rejection reason. Required fields are read and written as raw
 * values. Each optional string pairs a backing field with a Specified flag and
 * ShouldSerialize/Reset hooks, so null means absent and the getter substitutes an empty string.
 * Enum fields are written as the varint of their ProtoEnum value.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// First message on the login connection: the device id, the client version and how the player signs in.
  /// Only the platform id that matches login_method is normally set.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ClientLogin")]
  [global::System.Serializable]
  public class ClientLogin : ProtoBuf.IExtensible {
    private string _device_id;
    /// <summary>
    /// Required and without a Specified flag: the getter hands back null unchanged when nothing was
    /// assigned.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string device_id
    {
      get => _device_id;
      set => _device_id = value;
    }

    private string _client_version;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"client_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string client_version
    {
      get => _client_version;
      set => _client_version = value;
    }

    private dkprotocol.ClientLogin.LoginMethod _login_method;
    /// <summary>
    /// TwosComplement writes the enum's ProtoEnum Value as a plain varint; GOOGLEPLAY, for example,
    /// goes out as 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"login_method", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.ClientLogin.LoginMethod login_method
    {
      get => _login_method;
      set => _login_method = value;
    }

    private string _gamecenter_id;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"gamecenter_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string gamecenter_id
    {
      // An unset field reads as an empty string; gamecenter_idSpecified is the only way to see
      // whether a value is present.
      get => _gamecenter_id ?? "";
      set => _gamecenter_id = value;
    }
    [Browsable(false)]
    public bool gamecenter_idSpecified
    {
      get => _gamecenter_id != null;
      set
      {
        // value == (_gamecenter_id == null) is true only on a change of state. Setting true on
        // null stores an empty string and marks the id as sent. Setting false on a stored id
        // clears it to null. Setting the current state again does nothing.
        if (value == (_gamecenter_id == null))
          _gamecenter_id = value ? gamecenter_id : (string)null;
      }
    }
    /// <summary>
    /// protobuf-net consults this before writing tag 4, so a null id is left off the message
    /// entirely.
    /// </summary>
    private bool ShouldSerializegamecenter_id() { return gamecenter_idSpecified; }
    /// <summary>
    /// Returns the field to absent through the Specified setter.
    /// </summary>
    private void Resetgamecenter_id() { gamecenter_idSpecified = false; }

    private string _googleplay_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"googleplay_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string googleplay_id
    {
      get => _googleplay_id ?? "";
      set => _googleplay_id = value;
    }
    [Browsable(false)]
    public bool googleplay_idSpecified
    {
      get => _googleplay_id != null;
      set
      {
        // Same state-change rule as gamecenter_idSpecified: setting it true twice stores an empty
        // string once and then leaves it alone.
        if (value == (_googleplay_id == null))
          _googleplay_id = value ? googleplay_id : (string)null;
      }
    }
    private bool ShouldSerializegoogleplay_id() { return googleplay_idSpecified; }
    private void Resetgoogleplay_id() { googleplay_idSpecified = false; }

    private string _new_device_id;
    /// <summary>
    /// Same null-as-absent pattern as the platform ids, under tag 6.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"new_device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string new_device_id
    {
      get => _new_device_id ?? "";
      set => _new_device_id = value;
    }
    [Browsable(false)]
    public bool new_device_idSpecified
    {
      get => _new_device_id != null;
      set
      {
        if (value == (_new_device_id == null))
          _new_device_id = value ? new_device_id : (string)null;
      }
    }
    private bool ShouldSerializenew_device_id() { return new_device_idSpecified; }
    private void Resetnew_device_id() { new_device_idSpecified = false; }

    private string _amazongamecircle_id;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"amazongamecircle_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string amazongamecircle_id
    {
      get => _amazongamecircle_id ?? "";
      set => _amazongamecircle_id = value;
    }
    [Browsable(false)]
    public bool amazongamecircle_idSpecified
    {
      get => _amazongamecircle_id != null;
      set
      {
        if (value == (_amazongamecircle_id == null))
          _amazongamecircle_id = value ? amazongamecircle_id : (string)null;
      }
    }
    private bool ShouldSerializeamazongamecircle_id() { return amazongamecircle_idSpecified; }
    private void Resetamazongamecircle_id() { amazongamecircle_idSpecified = false; }

    private string _gamecenter_username;
    /// <summary>
    /// Same optional-string pattern under tag 8. Assigning an empty string still counts as
    /// specified and is written, which assigning null is not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"gamecenter_username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string gamecenter_username
    {
      get => _gamecenter_username ?? "";
      set => _gamecenter_username = value;
    }
    [Browsable(false)]
    public bool gamecenter_usernameSpecified
    {
      get => _gamecenter_username != null;
      set
      {
        if (value == (_gamecenter_username == null))
          _gamecenter_username = value ? gamecenter_username : (string)null;
      }
    }
    private bool ShouldSerializegamecenter_username() { return gamecenter_usernameSpecified; }
    private void Resetgamecenter_username() { gamecenter_usernameSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Holds fields with unknown tags met while reading; it is created on first request when
    /// createIfMissing is true.
    /// </summary>
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// The serializer accepts wire values 0 to 4 only; AMAZON_GAMECIRCLE_ID, which the client sets
    /// for an Amazon GameCircle sign-in, has no wire value there and is rejected when written.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"LoginMethod")]
    public enum LoginMethod
    {
      [global::ProtoBuf.ProtoEnum(Name = @"DEVICE_ID", Value = 0)]
      DEVICE_ID = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"GAMECENTER", Value = 1)]
      GAMECENTER = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"GOOGLEPLAY", Value = 2)]
      GOOGLEPLAY = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"FACEBOOK", Value = 3)]
      FACEBOOK = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"GUEST", Value = 4)]
      GUEST = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"AMAZON_GAMECIRCLE_ID", Value = 5)]
      AMAZON_GAMECIRCLE_ID = 5
    }
  }

  /// <summary>
  /// Sent by the login server instead of a ClientLoginResult when it refuses the connection outright.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"InitialConnectError")]
  [global::System.Serializable]
  public class InitialConnectError : ProtoBuf.IExtensible {
    private dkprotocol.InitialConnectError.RejectionReason _reject_reason;
    /// <summary>
    /// Required, so it is written even when it holds AccountNotFound, the zero value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"reject_reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.InitialConnectError.RejectionReason reject_reason
    {
      get => _reject_reason;
      set => _reject_reason = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Same unknown-field store as ClientLogin's, kept per message instance.
    /// </summary>
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// The serializer accepts wire value 0 only; TOO_MANY_CONNECTIONS, which the client checks for,
    /// has no wire value there.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"RejectionReason")]
    public enum RejectionReason
    {
      /// <summary>
      /// Zero is the enum's default, so a newly built InitialConnectError reads as AccountNotFound
      /// until reject_reason is assigned.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"AccountNotFound", Value = 0)]
      AccountNotFound = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"TOO_MANY_CONNECTIONS", Value = 1)]
      TOO_MANY_CONNECTIONS = 1
    }
  }

}
