/*
 * Declares a guild's summary as a protocol buffers message: its name, an icon number, and a
 * recruiting status. All three fields are required, so each is always written. The nested enum
 * fixes the status numbers.
 */
using System;
using ProtoBuf;

namespace dkprotocol {

  [ProtoBuf.ProtoContract(Name = @"GuildRecord")]
  [global::System.Serializable]
  public class GuildRecord : ProtoBuf.IExtensible {
    private string _guildName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string guildName
    {
      get => _guildName;
      set => _guildName = value;
    }

    /// <summary>
    /// The icon is sent only as an unsigned integer. This class gives it no further meaning.
    /// </summary>
    private uint _guildIcon;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"guildIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guildIcon
    {
      get => _guildIcon;
      set => _guildIcon = value;
    }

    /// <summary>
    /// GuildRecruitingStatus starts at 1, so a new record holds 0, which matches no status, until
    /// this is assigned.
    /// </summary>
    private dkprotocol.GuildRecord.GuildRecruitingStatus _guildRecruitingStatus;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"guildRecruitingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public dkprotocol.GuildRecord.GuildRecruitingStatus guildRecruitingStatus
    {
      get => _guildRecruitingStatus;
      set => _guildRecruitingStatus = value;
    }

    private global::ProtoBuf.IExtension extensionObject;
    IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    [ProtoBuf.ProtoContract(Name = @"GuildRecruitingStatus")]
    public enum GuildRecruitingStatus
    {

      [global::ProtoBuf.ProtoEnum(Name = @"OPEN", Value = 1)]
      OPEN = 1,
      [global::ProtoBuf.ProtoEnum(Name = @"INVITE_ONLY", Value = 2)]
      INVITE_ONLY = 2,
      [global::ProtoBuf.ProtoEnum(Name = @"CLOSED", Value = 3)]
      CLOSED = 3
    }
  }
}
