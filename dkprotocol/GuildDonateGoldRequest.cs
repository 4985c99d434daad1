/*
 * Defines a protobuf-net request with one required unsigned amount. Because the field is required,
 * protobuf-net writes it even when it is 0, and the uint type rules out negative amounts.
 */
using System;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildDonateGoldRequest")]
	[global::System.Serializable]
	public class GuildDonateGoldRequest : global::ProtoBuf.IExtensible {
		private uint _amount;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint amount
		{
			get { return _amount; }
			set { _amount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
	}
	
}
