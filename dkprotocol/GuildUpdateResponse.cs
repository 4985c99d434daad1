/*
 * Defines a reply holding one required status code, plus any unknown fields that protobuf-net
 * keeps in the extension object. The nested enum numbers are what travel on the wire.
 */
using System;
#pragma warning disable CS1591, CS0612, NX8019, NX8000
namespace dkprotocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildUpdateResponse")]
    public class GuildUpdateResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts at 0, which is SUCCESS, so a response whose status is never set reports success.
        /// </summary>
        private GuildUpdateResponse.ResponseStatus _status;
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Required, so the status is written even when it is SUCCESS.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildUpdateResponse.ResponseStatus status
        {
            get => _status;
            set => _status = value;
        }
        private global::ProtoBuf.IExtension GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            => GetExtensionObject(createIfMissing);
            
        /// <summary>
        /// The numbering differs from GuildStatusResponse.ResponseStatus: here
        /// DB_ADD_REQUEST_FAILED is 2 and PLAYER_NOT_FOUND is 3, where that enum uses 1 and 2, so
        /// one cannot be cast to the other by value.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
        public enum ResponseStatus
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
            SUCCESS = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"NO_UPDATES_FOUND", Value=1)]
            NO_UPDATES_FOUND = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"DB_ADD_REQUEST_FAILED", Value=2)]
            DB_ADD_REQUEST_FAILED = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PLAYER_NOT_FOUND", Value=3)]
            PLAYER_NOT_FOUND = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PLAYER_NOT_LEADER", Value=4)]
            PLAYER_NOT_LEADER = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GUILD_NOT_FOUND", Value=5)]
            GUILD_NOT_FOUND = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"DB_GUILD_UPDATE_FAILED", Value=6)]
            DB_GUILD_UPDATE_FAILED = 6,
            
            /// <summary>
            /// Renumbering or reusing a value changes how peers decode existing status codes.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"TEMPORARILY_UNAVAILABLE", Value=7)]
            TEMPORARILY_UNAVAILABLE = 7
        }
  
    }

}

#pragma warning restore CS1591, CS0612, NX8019, NX8000
