/*
 * Carries one required boost_id as a protobuf message, and keeps any fields that this contract
 * does not declare in an extension slot so they survive being read and written again.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace dkprotocol
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "CombatPurchaseBoost")]
    public partial class CombatPurchaseBoost : global::ProtoBuf.IExtensible
    {
        private uint _boost_id;
        /// <summary>
        /// Required, so the id is written even when it is 0. As a TwosComplement varint, values up
        /// to 127 take one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "boost_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint boost_id
        {
            get { return _boost_id; }
            set { _boost_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
