/*
 * Defines a protobuf-net reply that pairs a required status code with a repeated list of
 * GuildAchievement entries. The status enum is nested, so its numbers are scoped to this message,
 * and other replies can reuse the same names with different values.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildAchievementsResponse")]
	[global::System.Serializable]
	public class GuildAchievementsResponse : global::ProtoBuf.IExtensible {
		[global::ProtoBuf.ProtoContractAttribute(Name=@"ResponseStatus")]
		public enum ResponseStatus
		{
					/// <summary>
					/// SUCCESS is zero, the enum's default, so a newly constructed reply reports
					/// success until status is assigned.
					/// </summary>
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"SUCCESS", Value=0)]
			SUCCESS = 0,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"TEMPORARILY_UNAVAILABLE", Value=1)]
			TEMPORARILY_UNAVAILABLE = 1,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"PLAYER_NOT_FOUND", Value=2)]
			PLAYER_NOT_FOUND = 2,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GUILD_NOT_FOUND", Value=3)]
			GUILD_NOT_FOUND = 3,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GENERAL_ERROR", Value=4)]
			GENERAL_ERROR = 4
		}
	
		private GuildAchievementsResponse.ResponseStatus _status;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GuildAchievementsResponse.ResponseStatus status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// The list is created once and exposed without a setter, so callers and the deserializer
		/// add to the same instance; an empty list writes no entries for field 2.
		/// </summary>
		private readonly List<GuildAchievement> _achievements = new List<GuildAchievement>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<GuildAchievement> achievements
		{
			get { return _achievements; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
	}
	
}
