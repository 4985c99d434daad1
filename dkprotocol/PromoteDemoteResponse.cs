/*
 * Declares the reply to a rank change request. It carries a required status and the ids of the
 * member who asked and the member affected. All three fields are always written. Status 0 is
 * success, and the others name specific failures. UNABLE_TO_FULFILL_REQUEST sits at 999, apart
 * from the numbered sequence.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"PromoteDemoteResponse")]
  [global::System.Serializable]
  public class PromoteDemoteResponse : ProtoBuf.IExtensible {
    private dkprotocol.PromoteDemoteResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.PromoteDemoteResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    /// <summary>
    /// Both ids are required 64-bit values and are written even when left at 0.
    /// </summary>
    private ulong _promoter_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"promoter_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong promoter_id
    {
      get => _promoter_id;
      set => _promoter_id = value;
    }

    private ulong _promotee_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"promotee_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong promotee_id
    {
      get => _promotee_id;
      set => _promotee_id = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// PLAYER_UPDATED_SUCCESSFULLY is 0, so a new response reports success until status is changed.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {

      [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_UPDATED_SUCCESSFULLY", Value = 0)]
      PLAYER_UPDATED_SUCCESSFULLY = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"PROMOTER_NOT_FOUND", Value = 1)]
      PROMOTER_NOT_FOUND = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"PROMOTEE_NOT_FOUND", Value = 2)]
      PROMOTEE_NOT_FOUND = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"MEMBERS_NOT_IN_SAME_GUILD", Value = 3)]
      MEMBERS_NOT_IN_SAME_GUILD = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_PROMOTER_LEVEL", Value = 4)]
      INVALID_PROMOTER_LEVEL = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"INVALID_PROMOTEE_LEVEL", Value = 5)]
      INVALID_PROMOTEE_LEVEL = 5,
      [global::ProtoBuf.ProtoEnum(Name = @"GUILD_NOT_FOUND", Value = 6)]
      GUILD_NOT_FOUND = 6,
      [global::ProtoBuf.ProtoEnum(Name = @"TEMPORARILY_UNAVAILABLE", Value = 7)]
      TEMPORARILY_UNAVAILABLE = 7,
      [global::ProtoBuf.ProtoEnum(Name = @"PROMOTEE_EXPECTED_RANK_MISMATCH", Value = 8)]
      PROMOTEE_EXPECTED_RANK_MISMATCH = 8,
      /// <summary>
      /// The value jumps from 8 to 999. Statuses added later can take the free numbers between them
      /// without clashing.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name = @"UNABLE_TO_FULFILL_REQUEST", Value = 999)]
      UNABLE_TO_FULFILL_REQUEST = 999
    }
  }
}
