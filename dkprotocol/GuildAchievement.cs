/*
 * Defines a protobuf-net message holding one achievement entry: a string key and two unsigned
 * integers. All three are marked required, so protobuf-net writes each of them even when it holds
 * its default value.
 */
using System;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildAchievement")]
	[global::System.Serializable]
	public class GuildAchievement : global::ProtoBuf.IExtensible {
		private string _key;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}
		private uint _rank;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint rank
		{
			get { return _rank; }
			set { _rank = value; }
		}
		private uint _value;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint value
		{
			get { return _value; }
			set { _value = value; }
		}
		/// <summary>
		/// Holds fields the contract does not declare. GetExtensionObject creates this only when
		/// createIfMissing is true, so unknown data can survive a read-then-write round trip.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
	}
	
}
