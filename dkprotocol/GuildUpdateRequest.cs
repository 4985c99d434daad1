/*
 * Describes a guild change request with two optional fields, icon and recruiting status, each held
 * in a nullable field so that only the fields a caller assigns are written. Protobuf-net calls the
 * ShouldSerialize and Reset methods by name to decide which fields go on the wire and to clear
 * them.
 */
using System;
#pragma warning disable CS1591, CS0612, NX8019, NX8000
namespace dkprotocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildUpdateRequest")]
    public class GuildUpdateRequest : global::ProtoBuf.IExtensible
    {
        [global::System.ComponentModel.Browsable(false)]
        public bool guildIconSpecified
        {
            get => _guildIcon != null;
            set 
            {
                // Runs only when presence flips; turning it on for an unset icon stores 0, so the
                // request then carries icon 0.
                if (value == (_guildIcon == null)) _guildIcon = value ? guildIcon : (uint?) null;
            }
        }
        private bool ShouldSerializeguildIcon() => guildIconSpecified;
        private void ResetguildIcon() => guildIconSpecified = false;
        
        [global::System.ComponentModel.Browsable(false)]
        public bool guildRecruitingStatusSpecified
        {
            get => _guildRecruitingStatus != null;
            set 
            {
                // Turning this on while unset stores CLOSED, the getter's fallback, which is then
                // sent as an explicit value.
                if (value == (_guildRecruitingStatus == null)) _guildRecruitingStatus = value ? guildRecruitingStatus : (GuildRecord.GuildRecruitingStatus?) null;
            }
        }
        private bool ShouldSerializeguildRecruitingStatus() => guildRecruitingStatusSpecified;
        private void ResetguildRecruitingStatus() => guildRecruitingStatusSpecified = false;
        
        private uint? _guildIcon = default;
        private global::ProtoBuf.IExtension extensionObject;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint guildIcon
        {
            get => _guildIcon ?? default(uint);
            // Any assignment, 0 included, marks the field present.
            set => _guildIcon = value;
        }
        private GuildRecord.GuildRecruitingStatus? _guildRecruitingStatus = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildRecruitingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildRecord.GuildRecruitingStatus guildRecruitingStatus
        {
            // An absent status reads as CLOSED, so check guildRecruitingStatusSpecified before
            // treating CLOSED as requested.
            get => _guildRecruitingStatus ?? GuildRecord.GuildRecruitingStatus.CLOSED;
            set => _guildRecruitingStatus = value;
        }
        private global::ProtoBuf.IExtension GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            => GetExtensionObject(createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, NX8019, NX8000
