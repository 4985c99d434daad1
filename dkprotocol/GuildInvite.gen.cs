/*
 * Defines the protobuf-net message contracts for guild invites: a request naming the invitee by a
 * third-party account type and string id, the invitee's accept-or-decline answer, a cancel request
 * keyed by a numeric account id, and a status reply for each, plus a banish reply and a
 * chat-disable message. Each class only holds data. protobuf-net reads the ProtoMember number and
 * DataFormat on each property to write and read it, so those numbers, not the property names, are
 * the wire contract. Every class keeps an extension object, so fields it does not define survive a
 * read and are written back. Each reply nests its own ResponseStatus enum, and the same name can
 * carry different numbers in different replies.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  /// <summary>
  /// Invites a friend, named by the id of a third-party account, into the sender's guild.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildInviteRequest")]
  [global::System.Serializable]
  public class GuildInviteRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is written as a varint of the enum's number. IsRequired makes protobuf-net write it
    /// even when it holds 0, so a request whose type was never set goes out as FACEBOOK.
    /// </summary>
    private dkprotocol.GuildInviteRequest.ThirdParty _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildInviteRequest.ThirdParty type
    {
      get => _type;
      set => _type = value;
    }

    /// <summary>
    /// Field 2 is a length-delimited string. The class gives it no default, so a new request holds
    /// null here until the caller assigns it.
    /// </summary>
    private string _id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string id
    {
      get => _id;
      set => _id = value;
    }

    /// <summary>
    /// Holds fields read from the wire that this contract has no member for.
    /// Extensible.GetExtensionObject creates it only when asked with createIfMissing true, so it
    /// stays null for messages that carry no unknown data.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// The serializer accepts wire values 0 to 2 only; the other platforms, which the client uses to
    /// label friends, are rejected when written.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ThirdParty")]
    public enum ThirdParty
    {
      /// <summary>
      /// Value is the number that travels on the wire, and for every member here it equals the C#
      /// constant, so a cast from int and a decoded value agree. The enum declares six members,
      /// numbered 0 through 5.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"FACEBOOK", Value = 0)]
      FACEBOOK = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"GAMECENTER", Value = 1)]
      GAMECENTER = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"GAME_CIRCLE", Value = 2)]
      GAME_CIRCLE = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"GOOGLE_PLAY", Value = 3)]
      GOOGLE_PLAY = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"GOOGLE_PLUS", Value = 4)]
      GOOGLE_PLUS = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"KONGREGATE", Value = 5)]
      KONGREGATE = 5
    }
  }

  /// <summary>
  /// Result of a GuildInviteRequest.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildInviteResponse")]
  [global::System.Serializable]
  public class GuildInviteResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, so it is always written. A reply built without setting it reports
    /// SUCCESS, because SUCCESS is 0.
    /// </summary>
    private dkprotocol.GuildInviteResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildInviteResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// The serializer accepts wire values 0 to 14; zero is success.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      /// <summary>
      /// The members run from 0 through 10 with no gaps, and FAILURE, at 10, is the last.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
      SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"ALREADY_IN_GUILD", Value = 1)]
      ALREADY_IN_GUILD = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITER_TOO_LOW", Value = 2)]
      INVITER_TOO_LOW = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITE_ONLY", Value = 3)]
      INVITE_ONLY = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITER_NOT_IN_GUILD", Value = 4)]
      INVITER_NOT_IN_GUILD = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"NOT_IN_GUILD", Value = 5)]
      NOT_IN_GUILD = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"NO_LAIR", Value = 6)]
      NO_LAIR = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"USER_NOT_LINKED", Value = 7)]
      USER_NOT_LINKED = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"GAME_CIRCLE_UNAVAILABLE", Value = 8)]
      GAME_CIRCLE_UNAVAILABLE = 8,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITE_PARTY_MISSING", Value = 9)]
      INVITE_PARTY_MISSING = 9,
      [global::ProtoBuf.ProtoEnum(Name = @"FAILURE", Value = 10)]
      FAILURE = 10
    }
  }

  /// <summary>
  /// The invitee's answer to a pending guild invite.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildInviteAcceptDeclineMsg")]
  [global::System.Serializable]
  public class GuildInviteAcceptDeclineMsg : ProtoBuf.IExtensible {
    /// <summary>
    /// ACCEPT is 0 and the field is required, so a message whose action was never set is written as
    /// an acceptance. A caller that means to decline must assign DECLINE.
    /// </summary>
    private dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline _action;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"action", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildInviteAcceptDeclineMsg.AcceptDecline action
    {
      get => _action;
      set => _action = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Only two members exist, 0 and 1, and no other number is named by this enum.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"AcceptDecline")]
    public enum AcceptDecline
    {
      [global::ProtoBuf.ProtoEnum(Name = @"ACCEPT", Value = 0)]
      ACCEPT = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"DECLINE", Value = 1)]
      DECLINE = 1
    }
  }

  /// <summary>
  /// Result of a GuildInviteAcceptDeclineMsg.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"GuildInviteAcceptDeclineResponse")]
  [global::System.Serializable]
  public class GuildInviteAcceptDeclineResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, and an unset reply reads as SUCCESS.
    /// </summary>
    private dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildInviteAcceptDeclineResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// The serializer accepts wire values 0 to 8; zero is success.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      /// <summary>
      /// Four members, numbered 0 through 3. INVITER_NOT_IN_GUILD is 1 here but 4 in
      /// GuildInviteResponse.ResponseStatus, so the two enums must not be cast into each other.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
      SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITER_NOT_IN_GUILD", Value = 1)]
      INVITER_NOT_IN_GUILD = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITEE_NOT_IN_GUILD", Value = 2)]
      INVITEE_NOT_IN_GUILD = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITEE_GUILD_ACCEPT_BLOCKED", Value = 3)]
      INVITEE_GUILD_ACCEPT_BLOCKED = 3
    }
  }

  /// <summary>
  /// Withdraws an invite sent earlier to the given account.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"CancelGuildInviteRequest")]
  [global::System.Serializable]
  public class CancelGuildInviteRequest : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is the invitee's account id as an unsigned varint, so small ids take one byte and
    /// ids at or above 2^63 take ten. This is a numeric id, unlike the string id plus ThirdParty
    /// type that GuildInviteRequest sends.
    /// </summary>
    private ulong _invitee_account_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"invitee_account_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong invitee_account_id
    {
      get => _invitee_account_id;
      set => _invitee_account_id = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Result of a CancelGuildInviteRequest.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"CancelGuildInviteResponse")]
  [global::System.Serializable]
  public class CancelGuildInviteResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, and an unset reply reports OK, which is 0.
    /// </summary>
    private dkprotocol.CancelGuildInviteResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.CancelGuildInviteResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// A separate set of eleven members, numbered 0 through 10. Its names use the FAIL_ prefix
    /// rather than the forms the other replies use.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      [global::ProtoBuf.ProtoEnum(Name = @"OK", Value = 0)]
      OK = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_GENERIC", Value = 1)]
      FAIL_GENERIC = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_NOT_ENOUGH_GP", Value = 2)]
      FAIL_NOT_ENOUGH_GP = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_COOLDOWN", Value = 3)]
      FAIL_COOLDOWN = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_GUILD_FULL", Value = 4)]
      FAIL_GUILD_FULL = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_PLAYER_NOT_ONLINE", Value = 5)]
      FAIL_PLAYER_NOT_ONLINE = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_INVITATION_ALREADY_SENT", Value = 6)]
      FAIL_INVITATION_ALREADY_SENT = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_PLAYER_SAME_GUILD", Value = 7)]
      FAIL_PLAYER_SAME_GUILD = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_NOT_MY_GUILD", Value = 8)]
      FAIL_NOT_MY_GUILD = 8,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_TARGET_NO_PERMISSION", Value = 9)]
      FAIL_TARGET_NO_PERMISSION = 9,
      [global::ProtoBuf.ProtoEnum(Name = @"FAIL_PLAYER_IN_BATTLEGROUND", Value = 10)]
      FAIL_PLAYER_IN_BATTLEGROUND = 10
    }
  }

  /// <summary>
  /// Result of a BanishGuildMemberRequest.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"BanishGuildMemberResponse")]
  [global::System.Serializable]
  public class BanishGuildMemberResponse : ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 is required, and an unset reply reports STATUS_SUCCESS, which is 0.
    /// </summary>
    private dkprotocol.BanishGuildMemberResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.BanishGuildMemberResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Twelve members, numbered 0 through 11, each prefixed STATUS_.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_SUCCESS", Value = 0)]
      STATUS_SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_INTERNAL", Value = 1)]
      STATUS_ERROR_INTERNAL = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_NOT_IN_GUILD", Value = 2)]
      STATUS_ERROR_NOT_IN_GUILD = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_CANT_BANISH_SELF", Value = 3)]
      STATUS_ERROR_CANT_BANISH_SELF = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_CANT_BANISH_GUILD_MASTER", Value = 4)]
      STATUS_ERROR_CANT_BANISH_GUILD_MASTER = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_PERMISSION_DENIED", Value = 5)]
      STATUS_ERROR_PERMISSION_DENIED = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_INVALID_GUILD", Value = 6)]
      STATUS_ERROR_INVALID_GUILD = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_ASYNC_REQUEST", Value = 7)]
      STATUS_ERROR_ASYNC_REQUEST = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_INVALID_ACCOUNT", Value = 8)]
      STATUS_ERROR_INVALID_ACCOUNT = 8,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_TARGET_NOT_IN_GUILD", Value = 9)]
      STATUS_ERROR_TARGET_NOT_IN_GUILD = 9,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_GUILD_BUSY", Value = 10)]
      STATUS_ERROR_GUILD_BUSY = 10,
      [global::ProtoBuf.ProtoEnum(Name = @"STATUS_ERROR_COOLDOWN", Value = 11)]
      STATUS_ERROR_COOLDOWN = 11
    }
  }

  /// <summary>
  /// Tells the client to switch guild chat off; the message carries no data of its own.
  /// </summary>
  [ProtoBuf.ProtoContract(Name = @"DisableChat")]
  [global::System.Serializable]
  public class DisableChat : ProtoBuf.IExtensible {
    /// <summary>
    /// The backing value is nullable. Null means optional field 1 is absent and nothing is written
    /// for it, while true or false means it is present.
    /// </summary>
    private bool? _dummy;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool dummy
    {
      // The getter reads as false when the field is absent, so it cannot tell an absent field from
      // an explicit false; dummySpecified can.
      get => _dummy ?? default(bool);
      // Any assignment, false included, makes the field present.
      set => _dummy = value;
    }
    /// <summary>
    /// Browsable(false) hides the Specified flag from property grids and other ComponentModel
    /// tooling. It has no effect on serialization.
    /// </summary>
    [Browsable(false)]
    public bool dummySpecified
    {
      get => _dummy != null;
      set
      {
        // The setter acts only when the requested state differs from the current one. With _dummy
        // null, setting true stores the getter's default, false, so the field is then written as
        // false. With _dummy true, setting false clears it to null. Setting true when the field is
        // already present keeps the stored value.
        if (value == (_dummy == null))
          _dummy = value ? dummy : (bool?)null;
      }
    }
    /// <summary>
    /// The name follows the ShouldSerialize pattern that protobuf-net checks before writing a
    /// member, so field 1 is written only while present.
    /// </summary>
    private bool ShouldSerializedummy() { return dummySpecified; }
    /// <summary>
    /// The name follows the ComponentModel Reset pattern, and calling it makes the field absent.
    /// </summary>
    private void Resetdummy() { dummySpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}
