/*
 * Declares a request to change a guild member's rank. It names the target by account id, says
 * whether this is a promotion or a demotion, and gives the rank expected afterwards. All three
 * fields are required. The rank reuses GuildPlayerRecord's enum.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"PromoteDemoteRequest")]
  [global::System.Serializable]
  public class PromoteDemoteRequest : ProtoBuf.IExtensible {
    private ulong _promotee_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"promotee_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong promotee_id
    {
      get => _promotee_id;
      set => _promotee_id = value;
    }

    private dkprotocol.PromoteDemoteRequest.PromoteDemote _action;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"action", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.PromoteDemoteRequest.PromoteDemote action
    {
      get => _action;
      set => _action = value;
    }

    /// <summary>
    /// The new rank uses the same enum and numbers as GuildPlayerRecord.playerGuildRank. It has no
    /// 0 member, so it must be set before sending.
    /// </summary>
    private dkprotocol.GuildPlayerRecord.GuildPlayerRank _new_rank;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"new_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildPlayerRecord.GuildPlayerRank new_rank
    {
      get => _new_rank;
      set => _new_rank = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// DEMOTE is 0, so a request whose action is never assigned is sent as a demotion.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"PromoteDemote")]
    public enum PromoteDemote
    {

      [global::ProtoBuf.ProtoEnum(Name = @"DEMOTE", Value = 0)]
      DEMOTE = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"PROMOTE", Value = 1)]
      PROMOTE = 1
    }
  }
}
