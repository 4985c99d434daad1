/*
 * Defines a protobuf-net reply carrying a required status plus seven optional fields: the cooldown
 * timing values, a speed percentage and a donation count. Each optional field keeps a nullable
 * store, and its public property returns zero when the field is absent. A paired Specified
 * property, ShouldSerialize method and Reset method let protobuf-net and callers tell absent apart
 * from zero. Only fields marked present are written, so a reply with just a status encodes field 1
 * alone.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace dkprotocol {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"GuildArmyTransactionResponse")]
	[global::System.Serializable]
	public class GuildArmyTransactionResponse : global::ProtoBuf.IExtensible {
		[global::ProtoBuf.ProtoContractAttribute(Name=@"ResponseStatus")]
		public enum ResponseStatus
		{
					/// <summary>
					/// Zero is both SUCCESS and the enum default, so an unassigned status reads as
					/// success; the numbers differ from the other guild replies, so codes must be
					/// interpreted per message type.
					/// </summary>
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"SUCCESS", Value=0)]
			SUCCESS = 0,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"COOLDOWN_IN_EFFECT", Value=1)]
			COOLDOWN_IN_EFFECT = 1,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"MAX_POPULATION_REACHED", Value=2)]
			MAX_POPULATION_REACHED = 2,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"NO_CREATURES_AVAILABLE", Value=3)]
			NO_CREATURES_AVAILABLE = 3,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"TEMPORARILY_UNAVAILABLE", Value=4)]
			TEMPORARILY_UNAVAILABLE = 4,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"PLAYER_NOT_FOUND", Value=5)]
			PLAYER_NOT_FOUND = 5,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GUILD_NOT_FOUND", Value=6)]
			GUILD_NOT_FOUND = 6,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"GENERAL_ERROR", Value=7)]
			GENERAL_ERROR = 7,
					[global::ProtoBuf.ProtoEnumAttribute(Name=@"NO_RANK_TO_MODIFY_CREATURES", Value=8)]
			NO_RANK_TO_MODIFY_CREATURES = 8
		}
	
		private GuildArmyTransactionResponse.ResponseStatus _status;
		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GuildArmyTransactionResponse.ResponseStatus status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// Stored as nullable so that a genuine zero start time stays distinguishable from no
		/// value; the getter hides this and returns 0 in either case.
		/// </summary>
		private long? _cooldown_start_time_ms;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"cooldown_start_time_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long cooldown_start_time_ms
		{
			get { return _cooldown_start_time_ms ?? default(long); }
			set { _cooldown_start_time_ms = value; }
		}
	
		/// <summary>
		/// Unsigned, unlike the signed start and acceleration fields, so a duration cannot be
		/// negative; TwosComplement gives plain varint encoding.
		/// </summary>
		private ulong? _cooldown_duration_ms;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"cooldown_duration_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ulong cooldown_duration_ms
		{
			get { return _cooldown_duration_ms ?? default(ulong); }
			set { _cooldown_duration_ms = value; }
		}
	
		/// <summary>
		/// Signed 64-bit, so negative values can be encoded; because TwosComplement is used instead
		/// of ZigZag, a negative value takes ten bytes on the wire.
		/// </summary>
		private long? _cooldown_acceleration_ms;
		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"cooldown_acceleration_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long cooldown_acceleration_ms
		{
			get { return _cooldown_acceleration_ms ?? default(long); }
			set { _cooldown_acceleration_ms = value; }
		}
	
		/// <summary>
		/// No range is enforced here; any uint, including values above 100, is stored and written
		/// as given.
		/// </summary>
		private uint? _cooldown_speed_percent;
		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"cooldown_speed_percent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint cooldown_speed_percent
		{
			get { return _cooldown_speed_percent ?? default(uint); }
			set { _cooldown_speed_percent = value; }
		}
	
		private long? _cooldown_speed_change_timestamp_ms;
		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"cooldown_speed_change_timestamp_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long cooldown_speed_change_timestamp_ms
		{
			get { return _cooldown_speed_change_timestamp_ms ?? default(long); }
			set { _cooldown_speed_change_timestamp_ms = value; }
		}
	
		private uint? _total_minions_donated;
		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"total_minions_donated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint total_minions_donated
		{
			get { return _total_minions_donated ?? default(uint); }
			set { _total_minions_donated = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool cooldown_start_time_msSpecified
		{
			get { return _cooldown_start_time_ms != null; }
			set 
			{
				// Acts only when the requested presence differs from the current one. True on an
				// absent field stores 0 through the getter, and false on a present field drops the
				// value. Setting true on a present field keeps its value, e.g. 5000 stays 5000.
				if (value == (_cooldown_start_time_ms == null))
					_cooldown_start_time_ms = value ? this.cooldown_start_time_ms : (long?)null;
			}
		}
		/// <summary>
		/// protobuf-net finds these private methods by their ShouldSerialize and Reset prefixes
		/// plus the member name, so renaming them or the property breaks conditional writing of
		/// field 2.
		/// </summary>
		private bool ShouldSerializecooldown_start_time_ms() { return cooldown_start_time_msSpecified; }
		private void Resetcooldown_start_time_ms() { cooldown_start_time_msSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool cooldown_duration_msSpecified
		{
			get { return _cooldown_duration_ms != null; }
			set 
			{
				// Follows the same toggle rule as the start time: turning presence back on stores
				// 0, not an earlier value, because clearing already discarded the nullable.
				if (value == (_cooldown_duration_ms == null))
					_cooldown_duration_ms = value ? this.cooldown_duration_ms : (ulong?)null;
			}
		}
		private bool ShouldSerializecooldown_duration_ms() { return cooldown_duration_msSpecified; }
		private void Resetcooldown_duration_ms() { cooldown_duration_msSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool cooldown_acceleration_msSpecified
		{
			get { return _cooldown_acceleration_ms != null; }
			set 
			{
				if (value == (_cooldown_acceleration_ms == null))
					_cooldown_acceleration_ms = value ? this.cooldown_acceleration_ms : (long?)null;
			}
		}
		private bool ShouldSerializecooldown_acceleration_ms() { return cooldown_acceleration_msSpecified; }
		private void Resetcooldown_acceleration_ms() { cooldown_acceleration_msSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool cooldown_speed_percentSpecified
		{
			get { return _cooldown_speed_percent != null; }
			set 
			{
				// Assigning the main property always marks the field present, even when the value
				// is 0; only setting this flag to false makes it absent again.
				if (value == (_cooldown_speed_percent == null))
					_cooldown_speed_percent = value ? this.cooldown_speed_percent : (uint?)null;
			}
		}
		private bool ShouldSerializecooldown_speed_percent() { return cooldown_speed_percentSpecified; }
		private void Resetcooldown_speed_percent() { cooldown_speed_percentSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool cooldown_speed_change_timestamp_msSpecified
		{
			get { return _cooldown_speed_change_timestamp_ms != null; }
			set 
			{
				if (value == (_cooldown_speed_change_timestamp_ms == null))
					_cooldown_speed_change_timestamp_ms = value ? this.cooldown_speed_change_timestamp_ms : (long?)null;
			}
		}
		private bool ShouldSerializecooldown_speed_change_timestamp_ms() { return cooldown_speed_change_timestamp_msSpecified; }
		private void Resetcooldown_speed_change_timestamp_ms() { cooldown_speed_change_timestamp_msSpecified = false; }
	
		[global::System.ComponentModel.Browsable(false)]
		public bool total_minions_donatedSpecified
		{
			get { return _total_minions_donated != null; }
			set 
			{
				if (value == (_total_minions_donated == null))
					_total_minions_donated = value ? this.total_minions_donated : (uint?)null;
			}
		}
		/// <summary>
		/// Reset clears presence rather than writing zero, so after a reset the field is left out
		/// of the output instead of being written as 0.
		/// </summary>
		private bool ShouldSerializetotal_minions_donated() { return total_minions_donatedSpecified; }
		private void Resettotal_minions_donated() { total_minions_donatedSpecified = false; }

	}
	
}
