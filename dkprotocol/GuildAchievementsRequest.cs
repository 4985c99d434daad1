/*
 * Defines a protobuf-net request message whose only declared field is an optional bool. Presence
 * is tracked by a nullable backing field rather than by the value, so false and absent are
 * different states on the wire.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildAchievementsRequest")]
	[global::System.Serializable]
	public class GuildAchievementsRequest : global::ProtoBuf.IExtensible {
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
				// Changes state only when the requested presence differs from the current one.
				// Setting true stores the getter's value, which is false when absent, and setting
				// false clears the field; e.g. true on an absent field yields a present false.
				if (value == (_dummy == null))
					_dummy = value ? this.dummy : (bool?)null;
			}
		}
		/// <summary>
		/// protobuf-net finds ShouldSerialize and Reset by naming convention, so field 1 is written
		/// only while present.
		/// </summary>
		private bool ShouldSerializedummy() { return dummySpecified; }
		private void Resetdummy() { dummySpecified = false; }

	}
	
}
