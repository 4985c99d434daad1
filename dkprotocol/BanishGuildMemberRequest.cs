/*
 * Carries one required account id as a protobuf-net message, and keeps any unknown fields in an
 * extension object so they survive a read and rewrite.
 */
using System;
#pragma warning disable CS1591, CS0612, NX8019, NX8000
namespace dkprotocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BanishGuildMemberRequest")]
    public class BanishGuildMemberRequest : global::ProtoBuf.IExtensible
    {
        private ulong _banishee_account_id;
        /// <summary>
        /// IsRequired makes protobuf-net write field 1 even when the id is 0, encoded as a plain
        /// varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"banishee_account_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong banishee_account_id
        {
          get => _banishee_account_id;
          set => _banishee_account_id = value;
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The extension store stays null until protobuf-net asks with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            => GetExtensionObject(createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, NX8019, NX8000
