/*
 * Declares the reply to a guild creation request: a required status and an optional id for the new
 * guild. The optional id follows protobuf-net's nullable pattern. A null backing field means
 * absent. The public property reads 0 while absent. The Specified flag, with the ShouldSerialize
 * and Reset methods, tells the serializer whether to write the field. Status values are fixed wire
 * numbers shared with the other end.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"CreateGuildResponse")]
  [global::System.Serializable]
  public class CreateGuildResponse : ProtoBuf.IExtensible {
    private dkprotocol.CreateGuildResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.CreateGuildResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    /// <summary>
    /// Null here means the id was not received or was never set. Any assignment through the
    /// property, 0 included, marks it present.
    /// </summary>
    private ulong? _new_guild_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"new_guild_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong new_guild_id
    {
      // Reading while absent returns 0, so use new_guild_idSpecified to tell a real id of 0 from a
      // missing one.
      get => _new_guild_id ?? default(ulong);
      set => _new_guild_id = value;
    }

    [Browsable(false)]
    public bool new_guild_idSpecified
    {
      get => _new_guild_id != null;
      set
      {
        // The branch runs only when the flag actually changes. Setting true while absent stores
        // the current getter value, 0, so the field becomes present with id 0. Setting false while
        // present clears it to null. Repeating the current state does nothing.
        if (value == (_new_guild_id == null))
          _new_guild_id = value ? new_guild_id : (ulong?)null;
      }
    }
    /// <summary>
    /// protobuf-net finds these by name. The id is written only while present, and a reset clears
    /// it back to absent.
    /// </summary>
    private bool ShouldSerializenew_guild_id() { return new_guild_idSpecified;}
    private void Resetnew_guild_id() { new_guild_idSpecified = false;}

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Value 0 is success, so a newly built response reads as success until status is set to
    /// something else.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {

      [global::ProtoBuf.ProtoEnum(Name = @"GUILD_CREATED_SUCCESSFULLY", Value = 0)]
      GUILD_CREATED_SUCCESSFULLY = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_READ_MSG", Value = 1)]
      UNABLE_TO_READ_MSG = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_PLAYER_NAME", Value = 2)]
      INVALID_PLAYER_NAME = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_ACCOUNT_ID", Value = 3)]
      INVALID_ACCOUNT_ID = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_GUILD_NAME", Value = 4)]
      INVALID_GUILD_NAME = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_CREATE_GUILD_RECORD", Value = 5)]
      UNABLE_TO_CREATE_GUILD_RECORD = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_CREATE_GUILD_PLAYER_RECORD", Value = 6)]
      UNABLE_TO_CREATE_GUILD_PLAYER_RECORD = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_CREATE_GUILD_CHAT_ROWS", Value = 7)]
      UNABLE_TO_CREATE_GUILD_CHAT_ROWS = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_DELETE_GUILD_RECORD", Value = 8)]
      UNABLE_TO_DELETE_GUILD_RECORD = 8,
      [global::ProtoBuf.ProtoEnum(Name = @"TEMP_NO_GUILD_CREATION_CLEARANCE", Value = 9)]
      TEMP_NO_GUILD_CREATION_CLEARANCE = 9,
      [global::ProtoBuf.ProtoEnum(Name = @"NOT_ENOUGH_GEMS", Value = 10)]
      NOT_ENOUGH_GEMS = 10,
      [global::ProtoBuf.ProtoEnum(Name = @"GUILD_LAIR_NOT_FOUND", Value = 11)]
      GUILD_LAIR_NOT_FOUND = 11,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_INITIATE_PLAYER_SESSION", Value = 12)]
      UNABLE_TO_INITIATE_PLAYER_SESSION = 12,
      [global::ProtoBuf.ProtoEnum(Name = @"UEP_UNABLE_TO_FIND_GUILD_SERVER", Value = 13)]
      UEP_UNABLE_TO_FIND_GUILD_SERVER = 13,
      [global::ProtoBuf.ProtoEnum(Name = @"TEMPORARILY_UNAVAILABLE", Value = 14)]
      TEMPORARILY_UNAVAILABLE = 14,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_GUILD_NAME_LENGTH", Value = 15)]
      INVALID_GUILD_NAME_LENGTH = 15,
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_CREATE_GUILD_FOR_USER", Value = 16)]
      UNABLE_TO_CREATE_GUILD_FOR_USER = 16,
      [global::ProtoBuf.ProtoEnum(Name = @"GUILD_NAME_IN_USE", Value = 17)]
      GUILD_NAME_IN_USE = 17
    }
  }
}
