/*
 * Maps two guild messages to and from protocol buffer fields: a status reply, and an update
 * request that carries an icon and a recruiting status. Each message keeps its values in private
 * backing fields. Each optional scalar has a companion "Specified" flag, and that flag is derived
 * from the value itself rather than stored separately. The serializer reads these flags to decide
 * which fields go on the wire, and sets them after reading a field. Unknown fields are kept in a
 * per-instance extension object so they survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace dkprotocol
{
	[global::ProtoBuf.ProtoContract(Name="GuildStatusResponse")]
	[global::System.Serializable]
	public partial class GuildStatusResponse : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A new instance starts with status INVALID_REQUEST (0), no leader, four empty lists, a
		/// null name and every optional scalar at zero, so every optional field reads as
		/// unspecified.
		/// </summary>
		public GuildStatusResponse() {}
		
		/// <summary>
		/// Field 1 is required, so the serializer always writes it, even when it holds the default
		/// INVALID_REQUEST.
		/// </summary>
		private dkprotocol.GuildStatusResponse.ResponseStatus _status;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(dkprotocol.GuildStatusResponse.ResponseStatus))]
		public dkprotocol.GuildStatusResponse.ResponseStatus status
		{
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// Null means no leader, and the serializer skips field 2 entirely in that case.
		/// </summary>
		private dkprotocol.GuildPlayerRecord _guildLeaderRecord = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildLeaderRecord", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public dkprotocol.GuildPlayerRecord guildLeaderRecord
		{
			get { return _guildLeaderRecord; }
			set { _guildLeaderRecord = value; }
		}

		/// <summary>
		/// The list is created once and only exposed through a getter, so it is never null. Callers
		/// fill it with Add and Clear instead of assigning a new list, and the reader appends into
		/// this same instance.
		/// </summary>
		private readonly global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> _guildLieutenantList = new global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord>();
		[global::ProtoBuf.ProtoMember(3, Name=@"guildLieutenantList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> guildLieutenantList
		{
			get { return _guildLieutenantList; }
		}

		/// <summary>
		/// Every entry is written as its own field-4 record, in list order, so the order of members
		/// is kept over the wire.
		/// </summary>
		private readonly global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> _guildMemberList = new global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord>();
		[global::ProtoBuf.ProtoMember(4, Name=@"guildMemberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> guildMemberList
		{
			get { return _guildMemberList; }
		}

		/// <summary>
		/// Entries go out as repeated field 5. They work like the lieutenant and member lists: the
		/// list is always present, and empty means no field-5 records are written.
		/// </summary>
		private readonly global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> _guildInviteeList = new global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord>();
		[global::ProtoBuf.ProtoMember(5, Name=@"guildInviteeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> guildInviteeList
		{
			get { return _guildInviteeList; }
		}

		/// <summary>
		/// Entries go out as repeated field 6. A message may hold any number of these records,
		/// including none.
		/// </summary>
		private readonly global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> _guildRequestorList = new global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord>();
		[global::ProtoBuf.ProtoMember(6, Name=@"guildRequestorList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<dkprotocol.GuildPlayerRecord> guildRequestorList
		{
			get { return _guildRequestorList; }
		}

		/// <summary>
		/// The backing string stays null until it is set, so that "never set" can be told apart
		/// from an explicit empty name.
		/// </summary>
		private string _guildName;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string guildName
		{
			// Callers never see null here. An unset name reads as "", the same as an empty one, so
			// use guildNameSpecified to tell the two apart.
			get { return _guildName ?? ""; }
			set { _guildName = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guildNameSpecified
		{
		  	// True exactly when a name has been assigned, even an empty one. The serializer writes
		  	// field 7 only when this is true.
		  	get { return _guildName != null; }
		  	// The flag changes only when it differs from the current state. Setting true on a null
		  	// name stores "", taken from the getter. Setting false on a set name clears it back to
		  	// null. Setting the flag to the state it already has leaves the name untouched.
		  	set { if (value == (_guildName== null)) _guildName = value ? this.guildName : null; }
		}

		/// <summary>
		/// Zero counts as "no icon". The flag below is derived from the value, so an icon of 0 is
		/// never written.
		/// </summary>
		private uint _guildIcon;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"guildIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guildIcon
		{
			get { return _guildIcon; }
			set { _guildIcon = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guildIconSpecified
		{
		  	// Presence is simply the value being non-zero. For example, icon 7 reports true and
		  	// icon 0 reports false.
		  	get { return _guildIcon != default(uint); }
		  	// Setting false on a non-zero icon resets it to 0. Setting true on a zero icon
		  	// re-stores 0, so the flag still reads false afterwards. Only assigning a non-zero
		  	// icon makes the field present.
		  	set { if (value == (_guildIcon== default(uint))) _guildIcon = value ? this.guildIcon : default(uint) ; }
		}

		/// <summary>
		/// Uses the recruiting enum nested in GuildRecord. Its default value counts as unset for
		/// the flag below.
		/// </summary>
		private dkprotocol.GuildRecord.GuildRecruitingStatus _guildRecruitingStatus;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"guildRecruitingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(dkprotocol.GuildRecord.GuildRecruitingStatus))]
		public dkprotocol.GuildRecord.GuildRecruitingStatus guildRecruitingStatus
		{
			get { return _guildRecruitingStatus; }
			set { _guildRecruitingStatus = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guildRecruitingStatusSpecified
		{
		  	// Reports presence whenever the status differs from the enum's default. The serializer
		  	// then writes it, and throws for any value outside OPEN, INVITE_ONLY and CLOSED.
		  	get { return _guildRecruitingStatus != default(dkprotocol.GuildRecord.GuildRecruitingStatus); }
		  	set { if (value == (_guildRecruitingStatus== default(dkprotocol.GuildRecord.GuildRecruitingStatus))) _guildRecruitingStatus = value ? this.guildRecruitingStatus : default(dkprotocol.GuildRecord.GuildRecruitingStatus) ; }
		}

		/// <summary>
		/// This field and the scalar fields after it, through field 20, follow one pattern: a value
		/// of zero (or false) is treated as absent and is not written. The Specified flag is
		/// computed as "not default".
		/// </summary>
		private uint _guild_combat_score;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"guild_combat_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guild_combat_score
		{
			get { return _guild_combat_score; }
			set { _guild_combat_score = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_combat_scoreSpecified
		{
		  	get { return _guild_combat_score != default(uint); }
		  	// As with the other numeric flags, setting true while the score is 0 has no visible
		  	// effect. The score has to be assigned a non-zero value to be sent.
		  	set { if (value == (_guild_combat_score== default(uint))) _guild_combat_score = value ? this.guild_combat_score : default(uint) ; }
		}

		private uint _guild_elo_rating;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"guild_elo_rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guild_elo_rating
		{
			get { return _guild_elo_rating; }
			set { _guild_elo_rating = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_elo_ratingSpecified
		{
		  	get { return _guild_elo_rating != default(uint); }
		  	set { if (value == (_guild_elo_rating== default(uint))) _guild_elo_rating = value ? this.guild_elo_rating : default(uint) ; }
		}

		private uint _guild_gold_donated;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"guild_gold_donated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guild_gold_donated
		{
			get { return _guild_gold_donated; }
			set { _guild_gold_donated = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_gold_donatedSpecified
		{
		  	get { return _guild_gold_donated != default(uint); }
		  	set { if (value == (_guild_gold_donated== default(uint))) _guild_gold_donated = value ? this.guild_gold_donated : default(uint) ; }
		}

		private uint _guild_achievements_earned;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"guild_achievements_earned", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guild_achievements_earned
		{
			get { return _guild_achievements_earned; }
			set { _guild_achievements_earned = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_achievements_earnedSpecified
		{
		  	get { return _guild_achievements_earned != default(uint); }
		  	set { if (value == (_guild_achievements_earned== default(uint))) _guild_achievements_earned = value ? this.guild_achievements_earned : default(uint) ; }
		}

		/// <summary>
		/// The flag below treats false as absent, so only a true value is ever sent. A receiver
		/// that gets no field 14 therefore reads false.
		/// </summary>
		private bool _guild_army_available;
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"guild_army_available", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool guild_army_available
		{
			get { return _guild_army_available; }
			set { _guild_army_available = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_army_availableSpecified
		{
		  	get { return _guild_army_available != default(bool); }
		  	// Setting false while the value is true resets it to false. Setting true while it is
		  	// false changes nothing.
		  	set { if (value == (_guild_army_available== default(bool))) _guild_army_available = value ? this.guild_army_available : default(bool) ; }
		}

		/// <summary>
		/// Uses the TournamentState enum. Its default counts as absent for
		/// tournament_stateSpecified.
		/// </summary>
		private dkprotocol.TournamentState _tournament_state;
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"tournament_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(dkprotocol.TournamentState))]
		public dkprotocol.TournamentState tournament_state
		{
			get { return _tournament_state; }
			set { _tournament_state = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool tournament_stateSpecified
		{
		  	get { return _tournament_state != default(dkprotocol.TournamentState); }
		  	set { if (value == (_tournament_state== default(dkprotocol.TournamentState))) _tournament_state = value ? this.tournament_state : default(dkprotocol.TournamentState) ; }
		}

		private uint _tournament_id;
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"tournament_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint tournament_id
		{
			get { return _tournament_id; }
			set { _tournament_id = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool tournament_idSpecified
		{
		  	get { return _tournament_id != default(uint); }
		  	set { if (value == (_tournament_id== default(uint))) _tournament_id = value ? this.tournament_id : default(uint) ; }
		}

		private uint _tournament_wins;
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"tournament_wins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint tournament_wins
		{
			get { return _tournament_wins; }
			set { _tournament_wins = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool tournament_winsSpecified
		{
		  	get { return _tournament_wins != default(uint); }
		  	set { if (value == (_tournament_wins== default(uint))) _tournament_wins = value ? this.tournament_wins : default(uint) ; }
		}

		private uint _tournament_points;
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"tournament_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint tournament_points
		{
			get { return _tournament_points; }
			set { _tournament_points = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool tournament_pointsSpecified
		{
		  	get { return _tournament_points != default(uint); }
		  	set { if (value == (_tournament_points== default(uint))) _tournament_points = value ? this.tournament_points : default(uint) ; }
		}

		private uint _tournament_bracket;
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"tournament_bracket", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint tournament_bracket
		{
			get { return _tournament_bracket; }
			set { _tournament_bracket = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool tournament_bracketSpecified
		{
		  	get { return _tournament_bracket != default(uint); }
		  	set { if (value == (_tournament_bracket== default(uint))) _tournament_bracket = value ? this.tournament_bracket : default(uint) ; }
		}

		/// <summary>
		/// A signed 64-bit value. The flag below tests against 0 only, so negative values count as
		/// present and are sent.
		/// </summary>
		private long _guild_chat_timestamp_ms;
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"guild_chat_timestamp_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long guild_chat_timestamp_ms
		{
			get { return _guild_chat_timestamp_ms; }
			set { _guild_chat_timestamp_ms = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guild_chat_timestamp_msSpecified
		{
		  	get { return _guild_chat_timestamp_ms != default(long); }
		  	// Setting false on any non-zero value, negative ones included, resets it to 0.
		  	set { if (value == (_guild_chat_timestamp_ms== default(long))) _guild_chat_timestamp_ms = value ? this.guild_chat_timestamp_ms : default(long) ; }
		}

		/// <summary>
		/// Holds unknown fields captured while reading and stays null until it is first needed. The
		/// serializer appends its contents when writing, which keeps fields from newer senders.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Delegates to the library helper, which creates the extension object on demand only when
		/// createIfMissing is true. Otherwise it returns the current value, possibly null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// The numeric values equal the wire values 0 to 8 that the serializer writes and accepts.
		/// INVALID_REQUEST is 0, which makes it the default of a fresh or empty reply.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name="ResponseStatus")]
		public enum ResponseStatus
            	{
					
			[global::ProtoBuf.ProtoEnum(Name="INVALID_REQUEST", Value=0)]
			INVALID_REQUEST = 0,
					
			[global::ProtoBuf.ProtoEnum(Name="NOT_IN_GUILD", Value=1)]
			NOT_IN_GUILD = 1,
					
			[global::ProtoBuf.ProtoEnum(Name="ALREADY_IN_GUILD", Value=2)]
			ALREADY_IN_GUILD = 2,
					
			[global::ProtoBuf.ProtoEnum(Name="PERMISSION_DENIED", Value=3)]
			PERMISSION_DENIED = 3,
					
			[global::ProtoBuf.ProtoEnum(Name="GUILD_NAME_EMPTY", Value=4)]
			GUILD_NAME_EMPTY = 4,
					
			[global::ProtoBuf.ProtoEnum(Name="GUILD_NAME_TOO_LONG", Value=5)]
			GUILD_NAME_TOO_LONG = 5,
					
			[global::ProtoBuf.ProtoEnum(Name="GUILD_NAME_INAPPROPRIATE", Value=6)]
			GUILD_NAME_INAPPROPRIATE = 6,
					
			[global::ProtoBuf.ProtoEnum(Name="GUILD_NAME_TAKEN", Value=7)]
			GUILD_NAME_TAKEN = 7,
					
			[global::ProtoBuf.ProtoEnum(Name="GUILD_TOO_FEW_MEMBERS", Value=8)]
			GUILD_TOO_FEW_MEMBERS = 8
		}
	}

		[global::ProtoBuf.ProtoContract(Name="GuildUpdateRequest")]
	[global::System.Serializable]
	public partial class GuildUpdateRequest : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Both fields are optional and nothing is required, so a fresh instance with no extension
		/// data serializes to zero bytes.
		/// </summary>
		public GuildUpdateRequest() {}
		
		/// <summary>
		/// Field 1 in this message, unlike field 8 in GuildStatusResponse. The wire numbers belong
		/// to each message, not to the property name.
		/// </summary>
		private uint _guildIcon;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guildIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(uint))]
		public uint guildIcon
		{
			get { return _guildIcon; }
			set { _guildIcon = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guildIconSpecified
		{
		  	get { return _guildIcon != default(uint); }
		  	// Same rule as the reply's icon flag: false resets a non-zero icon to 0, and true
		  	// cannot make a zero icon present.
		  	set { if (value == (_guildIcon== default(uint))) _guildIcon = value ? this.guildIcon : default(uint) ; }
		}

		/// <summary>
		/// Field 2 here. It is written only when it differs from the enum default, and then only
		/// OPEN, INVITE_ONLY or CLOSED are accepted.
		/// </summary>
		private dkprotocol.GuildRecord.GuildRecruitingStatus _guildRecruitingStatus;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildRecruitingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(dkprotocol.GuildRecord.GuildRecruitingStatus))]
		public dkprotocol.GuildRecord.GuildRecruitingStatus guildRecruitingStatus
		{
			get { return _guildRecruitingStatus; }
			set { _guildRecruitingStatus = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool guildRecruitingStatusSpecified
		{
		  	get { return _guildRecruitingStatus != default(dkprotocol.GuildRecord.GuildRecruitingStatus); }
		  	// The flag only clears. Setting true leaves a default status unchanged, so it still
		  	// reads as absent.
		  	set { if (value == (_guildRecruitingStatus== default(dkprotocol.GuildRecord.GuildRecruitingStatus))) _guildRecruitingStatus = value ? this.guildRecruitingStatus : default(dkprotocol.GuildRecord.GuildRecruitingStatus) ; }
		}

		/// <summary>
		/// Keeps unknown fields received in an update request, so the serializer can write them
		/// back out unchanged.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
