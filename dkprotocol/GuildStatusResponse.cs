/*
 * Describes a guild status reply: a required status, an optional leader record, four repeated
 * player lists and fourteen optional scalar fields for guild stats, tournament standing and a chat
 * timestamp. Each scalar sits in a nullable backing field where null means absent, and its
 * Specified property reports that presence. Protobuf-net calls the matching ShouldSerialize and
 * Reset methods by name when writing or clearing. Getters hide absence by returning a fallback
 * value, so callers must read presence from the Specified properties.
 */
using System;
#pragma warning disable CS1591, CS0612, NX8019, NX8000
namespace dkprotocol
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GuildStatusResponse")]
    public class GuildStatusResponse : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts at 0, which is SUCCESS, so a reply whose status is never assigned reads and
        /// serializes as success.
        /// </summary>
        private GuildStatusResponse.ResponseStatus _status;
        /// <summary>
        /// Required, so protobuf-net writes field 1 even for SUCCESS, as a plain varint of the enum
        /// number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildStatusResponse.ResponseStatus status
        {
          get => _status;
          set => _status = value;
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool guildNameSpecified
        {
            // Checks the raw field, not the getter, because the getter never returns null.
            get => _guildName != null;
            set 
            {
                // The condition is true only when presence would flip, so setting the same flag
                // twice leaves the stored value alone; setting false on a present name discards
                // its text.
                if (value == (_guildName == null)) _guildName = value ? guildName : (string) null;
            }
        }
        /// <summary>
        /// Protobuf-net finds this by its name and leaves field 7 out whenever it returns false.
        /// </summary>
        private bool ShouldSerializeguildName() => guildNameSpecified;
        /// <summary>
        /// Clears through the Specified setter, which sets the backing field to null.
        /// </summary>
        private void ResetguildName() => guildNameSpecified = false;
        
        [global::System.ComponentModel.Browsable(false)]
        public bool guildIconSpecified
        {
            get => _guildIcon != null;
            set 
            {
                // Example: with guildIcon unset, setting guildIconSpecified to true stores 0, so
                // field 8 is then written as 0 instead of left out.
                if (value == (_guildIcon == null)) _guildIcon = value ? guildIcon : (uint?) null;
            }
        }
        private bool ShouldSerializeguildIcon() => guildIconSpecified;
        private void ResetguildIcon() => guildIconSpecified = false;

        [global::System.ComponentModel.Browsable(false)]
        public bool guildRecruitingStatusSpecified
        {
            get => _guildRecruitingStatus != null;
            set 
            {
                // Enabling presence while unset stores CLOSED, the getter's fallback, as an
                // explicit value that is then sent.
                if (value == (_guildRecruitingStatus == null)) _guildRecruitingStatus = value ? guildRecruitingStatus : (GuildRecord.GuildRecruitingStatus?) null;
            }
        }
        private bool ShouldSerializeguildRecruitingStatus() => guildRecruitingStatusSpecified;
        private void ResetguildRecruitingStatus() => guildRecruitingStatusSpecified = false;
        
    [global::System.ComponentModel.Browsable(false)]
    public bool guild_combat_scoreSpecified
    {
      get => _guild_combat_score != null;
      set 
      {
        if (value == (_guild_combat_score == null)) _guild_combat_score = value ? guild_combat_score : (uint?) null;
      }
    }
        /// <summary>
        /// Protobuf-net skips field 10 while this returns false, so an absent score never reaches
        /// the wire.
        /// </summary>
        private bool ShouldSerializeguild_combat_score() => guild_combat_scoreSpecified;
        private void Resetguild_combat_score() => guild_combat_scoreSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool guild_elo_ratingSpecified
    {
      get => _guild_elo_rating != null;
      set 
      {
        // Enabling presence on an absent rating stores 0; disabling it on a present rating throws
        // the stored value away.
        if (value == (_guild_elo_rating == null)) _guild_elo_rating = value ? guild_elo_rating : (uint?) null;
      }
   }
        private bool ShouldSerializeguild_elo_rating() => guild_elo_ratingSpecified;
        private void Resetguild_elo_rating() => guild_elo_ratingSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool guild_gold_donatedSpecified
    {
      get => _guild_gold_donated != null;
      set 
      {
        if (value == (_guild_gold_donated == null)) _guild_gold_donated = value ? guild_gold_donated : (uint?) null;
      }
    }
        private bool ShouldSerializeguild_gold_donated() => guild_gold_donatedSpecified;
        private void Resetguild_gold_donated() => guild_gold_donatedSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool guild_achievements_earnedSpecified
    {
      get => _guild_achievements_earned != null;
      set 
      {
        if (value == (_guild_achievements_earned == null)) _guild_achievements_earned = value ? guild_achievements_earned : (uint?) null;
      }
    }
        private bool ShouldSerializeguild_achievements_earned() => guild_achievements_earnedSpecified;
        /// <summary>
        /// After a reset the getter reads 0, which by value alone cannot be told apart from a real
        /// count of 0.
        /// </summary>
        private void Resetguild_achievements_earned() => guild_achievements_earnedSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool guild_army_availableSpecified
    {
      get => _guild_army_available != null;
      set 
      {
        // Enabling presence on an absent flag stores false, which then goes out as an explicit
        // false on field 14.
        if (value == (_guild_army_available == null)) _guild_army_available = value ? guild_army_available : (bool?) null;
      }
    }
        private bool ShouldSerializeguild_army_available() => guild_army_availableSpecified;
        private void Resetguild_army_available() => guild_army_availableSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_stateSpecified
    {
      get => _tournament_state != null;
      set 
      {
        // Enabling presence on an absent state stores TOURNAMENT_CLOSED, the getter's fallback.
        if (value == (_tournament_state == null)) _tournament_state = value ? tournament_state : (TournamentState?) null;
      }
      }
        private bool ShouldSerializetournament_state() => tournament_stateSpecified;
        private void Resettournament_state() => tournament_stateSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_idSpecified
    {
      get => _tournament_id != null;
      set 
      {
        // Enabling presence on an absent id stores 0, which is then written as an explicit
        // tournament id of 0.
        if (value == (_tournament_id == null)) _tournament_id = value ? tournament_id : (uint?) null;
      }
    }
        private bool ShouldSerializetournament_id() => tournament_idSpecified;
        private void Resettournament_id() => tournament_idSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_winsSpecified
    {
      get => _tournament_wins != null;
      set 
      {
        if (value == (_tournament_wins == null)) _tournament_wins = value ? tournament_wins : (uint?) null;
      }
    }
        private bool ShouldSerializetournament_wins() => tournament_winsSpecified;
        private void Resettournament_wins() => tournament_winsSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_pointsSpecified
    {
      get => _tournament_points != null;
      set 
      {
        if (value == (_tournament_points == null)) _tournament_points = value ? tournament_points : (uint?) null;
      }
    }
        private bool ShouldSerializetournament_points() => tournament_pointsSpecified;
        private void Resettournament_points() => tournament_pointsSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool tournament_bracketSpecified
    {
      get => _tournament_bracket != null;
      set 
      {
        // Same flip rule as the other Specified setters: true on an absent bracket stores 0, while
        // true on a present one keeps its value.
        if (value == (_tournament_bracket == null)) _tournament_bracket = value ? tournament_bracket : (uint?) null;
      }
    }
        private bool ShouldSerializetournament_bracket() => tournament_bracketSpecified;
        private void Resettournament_bracket() => tournament_bracketSpecified = false;

    [global::System.ComponentModel.Browsable(false)]
    public bool guild_chat_timestamp_msSpecified
    {
      get => _guild_chat_timestamp_ms != null;
      set 
      {
        // Enabling presence on an absent timestamp stores 0 as a long.
        if (value == (_guild_chat_timestamp_ms == null)) _guild_chat_timestamp_ms = value ? guild_chat_timestamp_ms : (long?) null;
      }
    }
        private bool ShouldSerializeguild_chat_timestamp_ms() => guild_chat_timestamp_msSpecified;
        private void Resetguild_chat_timestamp_ms() => guild_chat_timestamp_msSpecified = false;

    /// <summary>
    /// Null means there is no leader record; protobuf-net leaves field 2 out when it is null, and
    /// the DefaultValue attribute marks null as the default.
    /// </summary>
    private GuildPlayerRecord _guildLeaderRecord = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildLeaderRecord", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(GuildPlayerRecord))]
    public GuildPlayerRecord guildLeaderRecord
    {
      get => _guildLeaderRecord;
      set => _guildLeaderRecord = value;
    }
        /// <summary>
        /// Readonly and exposed without a setter, so callers change its contents rather than
        /// replacing it, and protobuf-net adds decoded entries to this same list. An empty list
        /// writes nothing for field 3.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GuildPlayerRecord> _guildLieutenantList = new global::System.Collections.Generic.List<GuildPlayerRecord>();
        [global::ProtoBuf.ProtoMember(3, Name=@"guildLieutenantList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GuildPlayerRecord> guildLieutenantList
        {
            get => _guildLieutenantList;
        }

        /// <summary>
        /// Follows the same pattern on field 4. Repeated fields carry no presence flag, so an empty
        /// list and a missing field decode the same way.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GuildPlayerRecord> _guildMemberList = new global::System.Collections.Generic.List<GuildPlayerRecord>();
        [global::ProtoBuf.ProtoMember(4, Name=@"guildMemberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GuildPlayerRecord> guildMemberList
        {
            get => _guildMemberList;
        }

        /// <summary>
        /// Field 5, filled in place like the other lists; entries keep their wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GuildPlayerRecord> _guildInviteeList = new global::System.Collections.Generic.List<GuildPlayerRecord>();
        [global::ProtoBuf.ProtoMember(5, Name=@"guildInviteeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GuildPlayerRecord> guildInviteeList
        {
            get => _guildInviteeList;
        }

        /// <summary>
        /// Field 6, with the same get-only, append-in-place behaviour as the other three lists.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GuildPlayerRecord> _guildRequestorList = new global::System.Collections.Generic.List<GuildPlayerRecord>();
        [global::ProtoBuf.ProtoMember(6, Name=@"guildRequestorList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<GuildPlayerRecord> guildRequestorList
        {
            get => _guildRequestorList;
        }

        private string _guildName = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string guildName
        {
            // An absent name reads as an empty string, so only guildNameSpecified distinguishes
            // absence from an empty name.
            get => _guildName ?? "";
            // Assigning null clears presence, since the backing field then reads as absent.
            set => _guildName = value;
        }

        private uint? _guildIcon = default;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"guildIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint guildIcon
        {
            get => _guildIcon ?? default(uint);
            // Any assignment, 0 included, marks the icon present.
            set => _guildIcon = value;
        }

        private GuildRecord.GuildRecruitingStatus? _guildRecruitingStatus = default;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"guildRecruitingStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GuildRecord.GuildRecruitingStatus guildRecruitingStatus
        {
            // Absent reads as CLOSED, the same as an explicit CLOSED.
            get => _guildRecruitingStatus ?? GuildRecord.GuildRecruitingStatus.CLOSED;
            set => _guildRecruitingStatus = value;
      }

    private uint? _guild_combat_score = default;
    /// <summary>
    /// TwosComplement writes uint fields as plain varints, so values from 0 to 127 take one byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"guild_combat_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_combat_score
    {
      get => _guild_combat_score ?? default(uint);
      set => _guild_combat_score = value;
    }

    private uint? _guild_elo_rating = default;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"guild_elo_rating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_elo_rating
    {
      get => _guild_elo_rating ?? default(uint);
      set => _guild_elo_rating = value;
    }

    /// <summary>
    /// The uint type caps the stored total at uint.MaxValue.
    /// </summary>
    private uint? _guild_gold_donated = default;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"guild_gold_donated", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_gold_donated
    {
      get => _guild_gold_donated ?? default(uint);
      set => _guild_gold_donated = value;
    }

    private uint? _guild_achievements_earned = default;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"guild_achievements_earned", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint guild_achievements_earned
    {
      get => _guild_achievements_earned ?? default(uint);
      set => _guild_achievements_earned = value;
    }

    private bool? _guild_army_available = default;
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"guild_army_available", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool guild_army_available
    {
      // Absent reads as false.
      get => _guild_army_available ?? default(bool);
      set => _guild_army_available = value;
    }

    private TournamentState? _tournament_state = default;
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"tournament_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public TournamentState tournament_state
    {
      // Absent reads as TOURNAMENT_CLOSED, so check tournament_stateSpecified to tell a reported
      // closed state from no data.
      get => _tournament_state ?? TournamentState.TOURNAMENT_CLOSED;
      set => _tournament_state = value;
      }

    private uint? _tournament_id = default;
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"tournament_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_id
    {
      get => _tournament_id ?? default(uint);
      set => _tournament_id = value;
    }

    /// <summary>
    /// Like every scalar here, assigning through the setter marks the field present even when the
    /// value is 0.
    /// </summary>
    private uint? _tournament_wins = default;
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"tournament_wins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_wins
    {
      get => _tournament_wins ?? default(uint);
      set => _tournament_wins = value;
    }

    private uint? _tournament_points = default;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"tournament_points", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_points
    {
      get => _tournament_points ?? default(uint);
      set => _tournament_points = value;
    }

    private uint? _tournament_bracket = default;
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"tournament_bracket", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint tournament_bracket
    {
      get => _tournament_bracket ?? default(uint);
      set => _tournament_bracket = value;
    }

    private long? _guild_chat_timestamp_ms = default;
    /// <summary>
    /// As a signed long with TwosComplement, a negative timestamp goes out as a ten-byte varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"guild_chat_timestamp_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long guild_chat_timestamp_ms
    {
      // Absent reads as 0.
      get => _guild_chat_timestamp_ms ?? default(long);
      set => _guild_chat_timestamp_ms = value;
    }
        /// <summary>
        /// Holds fields this type does not declare that protobuf-net kept while reading, so they
        /// are written back out when the message is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Extensible.GetExtensionObject creates the store only when createIfMissing is true;
        /// otherwise an unused store stays null.
        /// </summary>
        private global::ProtoBuf.IExtension GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Explicit interface implementation that protobuf-net calls; it forwards to the private
        /// helper so both share one store.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) 
            => GetExtensionObject(createIfMissing);
            
        /// <summary>
        /// These numbers are what travel on the wire, and they differ from
        /// GuildUpdateResponse.ResponseStatus, where DB_ADD_REQUEST_FAILED is 2 rather than 1.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name=@"ResponseStatus")]
        public enum ResponseStatus
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
            SUCCESS = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"DB_ADD_REQUEST_FAILED", Value=1)]
            DB_ADD_REQUEST_FAILED = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PLAYER_NOT_FOUND", Value=2)]
            PLAYER_NOT_FOUND = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GUILD_NOT_FOUND", Value=3)]
            GUILD_NOT_FOUND = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GUILD_PLAYERS_NOT_FOUND", Value=4)]
            GUILD_PLAYERS_NOT_FOUND = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TEMPORARILY_UNAVAILABLE", Value=5)]
            TEMPORARILY_UNAVAILABLE = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GUILD_SERVER_NOT_FOUND", Value=6)]
            GUILD_SERVER_NOT_FOUND = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"USER_CONNECTION_NOT_FOUND", Value=7)]
            USER_CONNECTION_NOT_FOUND = 7,
            
            /// <summary>
            /// Highest value here; a new code needs an unused number so that existing numbers keep
            /// their meaning for peers.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"DUNGEON_SIM_NOT_FOUND", Value=8)]
            DUNGEON_SIM_NOT_FOUND = 8
        }
  
    }

}

#pragma warning restore CS1591, CS0612, NX8019, NX8000
