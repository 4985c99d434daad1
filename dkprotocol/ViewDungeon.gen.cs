/*
 * Defines the protobuf-net contracts for asking to view a dungeon and for the reply.
 * ViewDungeonRequest can name a dungeon by a numeric player id, by a third-party account given as
 * an id and account type, or by both, since both fields are optional and nothing here requires
 * one. ViewDungeonResponse returns a required success flag plus JSON text that is written only
 * when it has been set.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// Asks for another player's dungeon, by player id or by a third-party account.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ViewDungeonRequest")]
  [global::System.Serializable]
  public class ViewDungeonRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Optional id; the getter returns 0 when absent, so player_idSpecified is what shows whether
    /// an id was sent.
    /// </summary>
    private ulong? _player_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong player_id
    {
      get => _player_id ?? default(ulong);
      set => _player_id = value;
    }
    [Browsable(false)]
    public bool player_idSpecified
    {
      get => _player_id != null;
      set
      {
        if (value == (_player_id == null))
          _player_id = value ? player_id : (ulong?)null;
      }
    }
    /// <summary>
    /// protobuf-net calls this to decide whether to write field 1; an unset id adds no bytes.
    /// </summary>
    private bool ShouldSerializeplayer_id() { return player_idSpecified; }
    private void Resetplayer_id() { player_idSpecified = false; }

    /// <summary>
    /// Optional embedded message; leaving it null omits field 2.
    /// </summary>
    private dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo _account_info = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"account_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public dkprotocol.ViewDungeonRequest.ThirdPartyAccountInfo account_info
    {
      get => _account_info;
      set => _account_info = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"ThirdPartyAccountInfo")]
    [global::System.Serializable]
    public class ThirdPartyAccountInfo : ProtoBuf.IExtensible {
      private string _account_id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"account_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string account_id
      {
        get => _account_id;
        set => _account_id = value;
      }

      /// <summary>
      /// No ThirdPartyAccountType member has the value 0, yet a new instance holds 0 here. Because
      /// the field is required, it is written as whatever number it holds.
      /// </summary>
      private dkprotocol.ViewDungeonRequest.ThirdPartyAccountType _type;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public dkprotocol.ViewDungeonRequest.ThirdPartyAccountType type
      {
        get => _type;
        set => _type = value;
      }

      private global::ProtoBuf.IExtension extensionObject;
      IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoBuf.ProtoContract(Name = @"ThirdPartyAccountType")]
    public enum ThirdPartyAccountType
    {
      /// <summary>
      /// The numbering starts at 1, and these values are what goes on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"FACEBOOK", Value = 1)]
      FACEBOOK = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"TWITTER", Value = 2)]
      TWITTER = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"NOT_FACEBOOK_OR_TWITTER", Value = 3)]
      NOT_FACEBOOK_OR_TWITTER = 3
    }
  }

  /// <summary>
  /// The requested dungeon as JSON, when success is true.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"ViewDungeonResponse")]
  [global::System.Serializable]
  public class ViewDungeonResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Required, so false is written explicitly.
    /// </summary>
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
      // Reading json while unset returns an empty string instead of null, so only jsonSpecified
      // separates a missing field from an empty one. Assigning null clears the field.
      get => _json ?? "";
      set => _json = value;
    }
    [Browsable(false)]
    public bool jsonSpecified
    {
      get => _json != null;
      set
      {
        // Setting jsonSpecified to true while unset stores the empty string and marks it present,
        // so an empty field 2 is written; setting it to false drops the value.
        if (value == (_json == null))
          _json = value ? json : (string)null;
      }
    }
    private bool ShouldSerializejson() { return jsonSpecified; }
    private void Resetjson() { jsonSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
