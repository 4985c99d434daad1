/*
 * Defines a protobuf-net query message with the same shape as GuildAchievementsRequest under its
 * own contract name: one optional bool at field 1, with presence tracked by a nullable.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildStatusQuery")]
	[global::System.Serializable]
	public class GuildStatusQuery : global::ProtoBuf.IExtensible {
		private bool? _dummy;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"dummy", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool dummy
		{
			get { return _dummy ?? default(bool); }
			set { _dummy = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool dummySpecified
		{
			get { return _dummy != null; }
			set 
			{
				// Sets presence only when it changes. Marking the field present stores the
				// getter's false, so a query with dummySpecified true encodes field 1 as false
				// instead of omitting it.
				if (value == (_dummy == null))
					_dummy = value ? this.dummy : (bool?)null;
			}
		}
		private bool ShouldSerializedummy() { return dummySpecified; }
		private void Resetdummy() { dummySpecified = false; }

	}
	
}
