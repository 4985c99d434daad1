/*
 * Declares one guild member's record as a protocol buffers message. It holds name, account id,
 * rank, and several counters and a timestamp. All nine fields are required, so each is written
 * even when it holds its default. The nested rank enum is also used by PromoteDemoteRequest to
 * name a target rank. Field numbers one to nine fix the wire layout.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"GuildPlayerRecord")]
  [global::System.Serializable]
  public class GuildPlayerRecord : ProtoBuf.IExtensible {
    private string _playerName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get => _playerName;
      set => _playerName = value;
    }

    /// <summary>
    /// The account id is a 64-bit unsigned value, sent as a varint.
    /// </summary>
    private ulong _playerAccountId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"playerAccountId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong playerAccountId
    {
      get => _playerAccountId;
      set => _playerAccountId = value;
    }

    /// <summary>
    /// GuildPlayerRank has no member with value 0, so a new record holds 0, which is no rank, until
    /// this is set.
    /// </summary>
    private dkprotocol.GuildPlayerRecord.GuildPlayerRank _playerGuildRank;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"playerGuildRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildPlayerRecord.GuildPlayerRank playerGuildRank
    {
      get => _playerGuildRank;
      set => _playerGuildRank = value;
    }

    /// <summary>
    /// Each of these counters is a uint, from 0 to 4294967295. A value past that cannot be stored
    /// here.
    /// </summary>
    private uint _playerElo;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"playerElo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint playerElo
    {
      get => _playerElo;
      set => _playerElo = value;
    }

    private uint _playerCombatPts;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"playerCombatPts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint playerCombatPts
    {
      get => _playerCombatPts;
      set => _playerCombatPts = value;
    }

    private uint _playerGoldDonated;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"playerGoldDonated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint playerGoldDonated
    {
      get => _playerGoldDonated;
      set => _playerGoldDonated = value;
    }

    private uint _player_minions_donated;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"player_minions_donated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint player_minions_donated
    {
      get => _player_minions_donated;
      set => _player_minions_donated = value;
    }

    private uint _tournament_points;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"tournament_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_points
    {
      get => _tournament_points;
      set => _tournament_points = value;
    }

    /// <summary>
    /// A count of seconds held in 32 bits. The record itself does not set or update it.
    /// </summary>
    private uint _last_update_timestamp_sec;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"last_update_timestamp_sec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint last_update_timestamp_sec
    {
      get => _last_update_timestamp_sec;
      set => _last_update_timestamp_sec = value;
    }

    /// <summary>
    /// Unknown fields read from the wire are kept here, so re-sending the record does not drop
    /// them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// Values rise from 1 to 5 in the order listed. The numbers must stay fixed, because other
    /// messages send them as plain integers.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"GuildPlayerRank")]
    public enum GuildPlayerRank
    {

      [global::ProtoBuf.ProtoEnum(Name = @"REQUESTOR", Value = 1)]
      REQUESTOR = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITEE", Value = 2)]
      INVITEE = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"MEMBER", Value = 3)]
      MEMBER = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"LIEUTENANT", Value = 4)]
      LIEUTENANT = 4,
      [global::ProtoBuf.ProtoEnum(Name = @"LEADER", Value = 5)]
      LEADER = 5
    }
  }
}
