/*
 * Declares a request that deposits or withdraws a set of creature counts for a guild army. A
 * required transaction type says which, and a repeated list of GuildCreatureCount entries says how
 * many of each creature type.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"GuildArmyTransactionRequest")]
  [global::System.Serializable]
  public class GuildArmyTransactionRequest : ProtoBuf.IExtensible {
    private dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType _transaction_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"transaction_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildArmyTransactionRequest.GuildArmyTransactionType transaction_type
    {
      get => _transaction_type;
      set => _transaction_type = value;
    }

    /// <summary>
    /// The list is read-only and filled in place when a message is read. Callers add entries to it
    /// rather than replace it.
    /// </summary>
    private readonly List<dkprotocol.GuildCreatureCount> _creatures = new List<dkprotocol.GuildCreatureCount>();
    [global::ProtoBuf.ProtoMember(2, Name = @"creatures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.GuildCreatureCount> creatures => _creatures;

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// DEPOSIT is 0, so a new request holds DEPOSIT until transaction_type is assigned.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"GuildArmyTransactionType")]
    public enum GuildArmyTransactionType
    {

      [global::ProtoBuf.ProtoEnum(Name = @"DEPOSIT", Value = 0)]
      DEPOSIT = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"WITHDRAWAL", Value = 1)]
      WITHDRAWAL = 1
    }
  }
}
