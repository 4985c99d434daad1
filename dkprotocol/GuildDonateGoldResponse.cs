/*
 * Defines a protobuf-net reply to a gold donation: a required status and two optional unsigned
 * totals. The optional fields use nullable stores with Specified, ShouldSerialize and Reset
 * companions, so a reply can omit them. A reader then gets 0 from the getter while the Specified
 * flag reports false.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildDonateGoldResponse")]
	[global::System.Serializable]
	public class GuildDonateGoldResponse : global::ProtoBuf.IExtensible {
		[global::ProtoBuf.ProtoContractAttribute(Name=@"ResponseStatus")]
		public enum ResponseStatus
		{
					/// <summary>
					/// SUCCESS is zero and the default, so a new reply reads as success before
					/// status is set. INSUFFICIENT_GOLD is 1 here, while 1 means something
					/// different in the other guild replies.
					/// </summary>
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"SUCCESS", Value=0)]
			SUCCESS = 0,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"INSUFFICIENT_GOLD", Value=1)]
			INSUFFICIENT_GOLD = 1,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"MAX_CAPACITY_REACHED", Value=2)]
			MAX_CAPACITY_REACHED = 2,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"INSUFFICIENT_RANK", Value=3)]
			INSUFFICIENT_RANK = 3,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GUILD_MEMBER_NOT_FOUND", Value=4)]
			GUILD_MEMBER_NOT_FOUND = 4,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GUILD_NOT_FOUND", Value=5)]
			GUILD_NOT_FOUND = 5,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"PLAYER_NOT_FOUND_ON_DS", Value=6)]
			PLAYER_NOT_FOUND_ON_DS = 6,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"PLAYER_NOT_FOUND_ON_UEP", Value=7)]
			PLAYER_NOT_FOUND_ON_UEP = 7,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GENERAL_ERROR", Value=8)]
			GENERAL_ERROR = 8
		}
	
		private GuildDonateGoldResponse.ResponseStatus _status;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GuildDonateGoldResponse.ResponseStatus status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// A uint, so a total above 4294967295 cannot be represented; the getter returns 0 both
		/// when the field is absent and when it is truly zero.
		/// </summary>
		private uint? _total_gold_donated;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"total_gold_donated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint total_gold_donated
		{
			get { return _total_gold_donated ?? default(uint); }
			set { _total_gold_donated = value; }
		}
		/// <summary>
		/// Independent of the donated total; either optional field may be present without the
		/// other.
		/// </summary>
		private uint? _unlocked_guild_level;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"unlocked_guild_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint unlocked_guild_level
		{
			get { return _unlocked_guild_level ?? default(uint); }
			set { _unlocked_guild_level = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool total_gold_donatedSpecified
		{
			get { return _total_gold_donated != null; }
			set 
			{
				// Toggles presence only on change: setting true on an absent field stores 0, and
				// setting false discards the stored total.
				if (value == (_total_gold_donated == null))
					_total_gold_donated = value ? this.total_gold_donated : (uint?)null;
			}
		}
		private bool ShouldSerializetotal_gold_donated() { return total_gold_donatedSpecified; }
		private void Resettotal_gold_donated() { total_gold_donatedSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool unlocked_guild_levelSpecified
		{
			get { return _unlocked_guild_level != null; }
			set 
			{
				if (value == (_unlocked_guild_level == null))
					_unlocked_guild_level = value ? this.unlocked_guild_level : (uint?)null;
			}
		}
		/// <summary>
		/// protobuf-net matches this through the ShouldSerialize prefix, so field 3 is written only
		/// while present.
		/// </summary>
		private bool ShouldSerializeunlocked_guild_level() { return unlocked_guild_levelSpecified; }
		private void Resetunlocked_guild_level() { unlocked_guild_levelSpecified = false; }

	}
	
}
