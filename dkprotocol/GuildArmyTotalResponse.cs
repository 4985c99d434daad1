/*
 * Declares the reply to an army totals request. It has a required status, a repeated list of
 * per-creature counts, and two optional cooldowns in milliseconds. Each cooldown uses the
 * nullable, Specified and ShouldSerialize pattern, so it is written only when set. While absent it
 * reads 0.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Collections.Generic;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"GuildArmyTotalResponse")]
  [global::System.Serializable]
  public class GuildArmyTotalResponse : ProtoBuf.IExtensible {
    private dkprotocol.GuildArmyTotalResponse.ResponseStatus _status;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildArmyTotalResponse.ResponseStatus status
    {
      get => _status;
      set => _status = value;
    }

    /// <summary>
    /// The list is created once and has no setter. protobuf-net adds the decoded entries to this
    /// existing instance. An empty list writes nothing, and on the wire it cannot be told apart
    /// from an absent one.
    /// </summary>
    private readonly List<dkprotocol.GuildCreatureCount> _creatures = new List<dkprotocol.GuildCreatureCount>();
    [global::ProtoBuf.ProtoMember(2, Name = @"creatures", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<dkprotocol.GuildCreatureCount> creatures => _creatures;

    /// <summary>
    /// An absent cooldown and an explicit 0 both read 0 through the property. Only
    /// donate_cooldown_remaining_msSpecified tells them apart.
    /// </summary>
    private ulong? _donate_cooldown_remaining_ms;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"donate_cooldown_remaining_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong donate_cooldown_remaining_ms
    {
      get => _donate_cooldown_remaining_ms ?? default(ulong);
      set => _donate_cooldown_remaining_ms = value;
    }

    [Browsable(false)]
    public bool donate_cooldown_remaining_msSpecified
    {
      get => _donate_cooldown_remaining_ms != null;
      set
      {
        // The flag changes only when it differs from the current state. Turning it on stores 0.
        // Turning it off drops the stored value.
        if (value == (_donate_cooldown_remaining_ms == null))
          _donate_cooldown_remaining_ms = value ? donate_cooldown_remaining_ms : (ulong?)null;
      }
    }
    private bool ShouldSerializedonate_cooldown_remaining_ms() { return donate_cooldown_remaining_msSpecified;}
    private void Resetdonate_cooldown_remaining_ms() { donate_cooldown_remaining_msSpecified = false;}

    private ulong? _withdrawal_cooldown_remaining_ms;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"withdrawal_cooldown_remaining_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong withdrawal_cooldown_remaining_ms
    {
      get => _withdrawal_cooldown_remaining_ms ?? default(ulong);
      set => _withdrawal_cooldown_remaining_ms = value;
    }

    [Browsable(false)]
    public bool withdrawal_cooldown_remaining_msSpecified
    {
      get => _withdrawal_cooldown_remaining_ms != null;
      set
      {
        if (value == (_withdrawal_cooldown_remaining_ms == null))
          _withdrawal_cooldown_remaining_ms = value ? withdrawal_cooldown_remaining_ms : (ulong?)null;
      }
    }
    private bool ShouldSerializewithdrawal_cooldown_remaining_ms() { return withdrawal_cooldown_remaining_msSpecified;}
    private void Resetwithdrawal_cooldown_remaining_ms() { withdrawal_cooldown_remaining_msSpecified = false;}

    /// <summary>
    /// protobuf-net keeps unrecognised fields here, so they survive a read and re-write of the
    /// message.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// SUCCESS is 0, which is also the default of a new response's status.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ResponseStatus")]
    public enum ResponseStatus
    {

      [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS", Value = 0)]
      SUCCESS = 0,
      [global::ProtoBuf.ProtoEnum(Name = @"PLAYER_NOT_FOUND", Value = 1)]
      PLAYER_NOT_FOUND = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"GUILD_NOT_FOUND", Value = 2)]
      GUILD_NOT_FOUND = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"NOT_MEMBER_OF_GUILD", Value = 3)]
      NOT_MEMBER_OF_GUILD = 3,
      [global::ProtoBuf.ProtoEnum(Name = @"TEMPORARILY_UNAVAILABLE", Value = 4)]
      TEMPORARILY_UNAVAILABLE = 4
    }
  }
}
