/*
 * Declares six protobuf-net enum contracts. Each member's ProtoEnum Value equals its C# value, and
 * protobuf sends that number, not the name, so renumbering a member breaks agreement with any peer
 * built from the same contract. The Name strings set the contract and member names protobuf-net
 * uses, not the wire encoding.
 */
namespace dkprotocol {
	/// <summary>
	/// Numbering starts at 1, so default(LeaderboardType), which is 0, matches no named member.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"LeaderboardType")]
		public enum LeaderboardType
		{
				[global::ProtoBuf.ProtoEnum(Name=@"TOP_PLAYERS", Value=1)]
				TOP_PLAYERS = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"TOP_GUILDS", Value=2)]
				TOP_GUILDS = 2,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_GUILD", Value=3)]
				TOURNAMENT_GUILD = 3
		}

	/// <summary>
	/// PVE_MATCH_NONE is 0, so an unset PveMatchType field or default(PveMatchType) reads as NONE.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"PveMatchType")]
		public enum PveMatchType
		{
				[global::ProtoBuf.ProtoEnum(Name=@"PVE_MATCH_NONE", Value=0)]
				PVE_MATCH_NONE = 0,
				[global::ProtoBuf.ProtoEnum(Name=@"PVE_MATCH_SELF", Value=1)]
				PVE_MATCH_SELF = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"PVE_MATCH_DEFENSE", Value=2)]
				PVE_MATCH_DEFENSE = 2,
				[global::ProtoBuf.ProtoEnum(Name=@"PVE_MATCH_ATTACK", Value=3)]
				PVE_MATCH_ATTACK = 3,
				[global::ProtoBuf.ProtoEnum(Name=@"PVE_MATCH_SCHEDULED_RAID", Value=4)]
				PVE_MATCH_SCHEDULED_RAID = 4
		}

	/// <summary>
	/// GRANT is 0 and is therefore the C# default for this type.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ResourceChangeType")]
		public enum ResourceChangeType
		{
				[global::ProtoBuf.ProtoEnum(Name=@"RESOURCE_CHANGE_GRANT", Value=0)]
				RESOURCE_CHANGE_GRANT = 0,
				[global::ProtoBuf.ProtoEnum(Name=@"RESOURCE_CHANGE_TOTAL", Value=1)]
				RESOURCE_CHANGE_TOTAL = 1
		}

	/// <summary>
	/// Player scores take values 1 to 4, guild score 5 and tournament points 6. There is no 0
	/// member.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ScoreType")]
		public enum ScoreType
		{
				[global::ProtoBuf.ProtoEnum(Name=@"PLAYER_EVIL", Value=1)]
				PLAYER_EVIL = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"PLAYER_COMBAT_POINTS", Value=2)]
				PLAYER_COMBAT_POINTS = 2,
				[global::ProtoBuf.ProtoEnum(Name=@"PLAYER_DUNGEON_HEARTS_DESTROYED", Value=3)]
				PLAYER_DUNGEON_HEARTS_DESTROYED = 3,
				[global::ProtoBuf.ProtoEnum(Name=@"PLAYER_RESOURCES_PLUNDERED", Value=4)]
				PLAYER_RESOURCES_PLUNDERED = 4,
				[global::ProtoBuf.ProtoEnum(Name=@"GUILD_EVIL", Value=5)]
				GUILD_EVIL = 5,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_POINTS", Value=6)]
				TOURNAMENT_POINTS = 6
		}

	/// <summary>
	/// TOURNAMENT_NONE is 5 rather than 0, so default(TournamentState) is 0 and is not a named
	/// state.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"TournamentState")]
		public enum TournamentState
		{
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_QUALIFYING", Value=1)]
				TOURNAMENT_QUALIFYING = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_QUALIFIED", Value=2)]
				TOURNAMENT_QUALIFIED = 2,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_ACTIVE", Value=3)]
				TOURNAMENT_ACTIVE = 3,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_CLOSED", Value=4)]
				TOURNAMENT_CLOSED = 4,
				[global::ProtoBuf.ProtoEnum(Name=@"TOURNAMENT_NONE", Value=5)]
				TOURNAMENT_NONE = 5
		}

	/// <summary>
	/// TUTORIAL_ATTACK_RAID is 0, so it is the default for this type.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"TutorialRaidType")]
		public enum TutorialRaidType
		{
				[global::ProtoBuf.ProtoEnum(Name=@"TUTORIAL_ATTACK_RAID", Value=0)]
				TUTORIAL_ATTACK_RAID = 0,
				[global::ProtoBuf.ProtoEnum(Name=@"TUTORIAL_DEFENSE_RAID", Value=1)]
				TUTORIAL_DEFENSE_RAID = 1
		}
	
}
