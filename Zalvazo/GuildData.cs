using System;
using System.Collections.Generic;
using dkprotocol;

/// <summary>
/// Represents the guild army that the player has on loan from guild members.
/// </summary>
public class GuildArmy
{
	/// <summary>
	/// Represents a single type of creature the player has been loaned from guild members.
	/// </summary>
	public class GuildArmyCreature
	{
		public string Type = string.Empty;
		public uint Deposited;
		public uint Traveling;

		public GuildArmyCreature()
		{
		}

		public uint Total
		{
			get
			{
				// Unchecked uint addition, so a sum above uint.MaxValue wraps rather than
				// throwing.
				return Deposited + Traveling;
			}
		}

		/// <summary>
		/// Sets the values for this army.
		/// </summary>
		/// <param name="creatureCount">The creature count.</param>
		public void Set(GuildCreatureCount creatureCount)
		{
			Type = creatureCount.creature_type;
			Deposited = creatureCount.creature_count;
			// When the optional traveling count is absent, it is cleared to zero, so a stale value
			// from an earlier Set never survives.
			if (creatureCount.traveling_countSpecified) {
				Traveling = creatureCount.traveling_count;
			}
			else {
				Traveling = 0;
			}
		}

		public void Set(GuildArmyCreature armyCreature)
		{
			Type = armyCreature.Type;
			Deposited = armyCreature.Deposited;
			Traveling = armyCreature.Traveling;
		}
	}

	public List<GuildArmyCreature>	Creatures = new List<GuildArmyCreature>();

	public ulong DonateCooldownRemainingMS;
	public ulong WithdrawalCooldownRemainingMs;

	/// <summary>
	/// Gets the army pop cap.
	/// </summary>
	/// <returns>The army pop cap.</returns>
	/// <param name="guildLevel">Guild level.</param>
	public uint GetArmyPopCap( uint guildLevel )
	{
		uint numLevels = (uint)GameManager.CoreData.guild_variables.population_cap_per_guild_level.Length;
		uint maxLevel = numLevels - 1;
		// numLevels - 1 wraps to uint.MaxValue when the table is empty, so this test is true only
		// for an empty table and returns a cap of 0 instead of indexing past the end.
		if( maxLevel > numLevels ) //guard against crazy configuration where there's no data
		{
			return 0;
		}
		// Levels beyond the table clamp to the last entry, e.g. 4 entries and level 9 reads index
		// 3.
		if( guildLevel < numLevels)
		{
			maxLevel = guildLevel;
		}
		return GameManager.CoreData.guild_variables.population_cap_per_guild_level[maxLevel];
	}


	/// <summary>
	/// Get the total guild army pop on loan.
	/// </summary>
	/// <returns>Current army pop.</returns>
	public uint GetArmyPop()
	{
		uint totalPop = 0;
		for( int i = 0; i < Creatures.Count; ++i )
		{
			totalPop += Creatures[i].Total;
		}
		return totalPop;
	}

	public uint GetArmyDepositedPop()
	{
		uint totalPop = 0;
		for( int i = 0; i < Creatures.Count; ++i )
		{
			totalPop += Creatures[i].Deposited;
		}
		return totalPop;
	}

	public uint GetArmyTravelingPop()
	{
		uint totalPop = 0;
		for( int i = 0; i < Creatures.Count; ++i )
		{
			totalPop += Creatures[i].Traveling;
		}
		return totalPop;
	}

	/// <summary>
	/// Gets a creature on loan from guild member.
	/// </summary>
	/// <returns>The creature.</returns>
	/// <param name="creatureType">Creature type.</param>
	public GuildArmyCreature FindCreature( string creatureType )
	{
		for( int i = 0; i < Creatures.Count; ++i )
		{
			// Returns the first entry with a matching type; a duplicate type further down the list
			// is never found.
			GuildArmyCreature creature = Creatures[i];
			if( creature.Type == creatureType )
			{
				return creature;
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the deposited count of a creature type.
	/// </summary>
	/// <returns>The creature deposited count.</returns>
	/// <param name="creatureType">Creature type.</param>
	public uint GetCreatureDepositedCount( string creatureType )
	{
		GuildArmyCreature c = FindCreature(creatureType);
		if(c != null)
		{
			return c.Deposited;
		}
		return 0;
	}

	/// <summary>
	/// Gets the traveling count of a creature type.
	/// </summary>
	/// <returns>The creature traveling count.</returns>
	/// <param name="creatureType">Creature type.</param>
	public uint GetCreatureTravelingCount( string creatureType )
	{
		GuildArmyCreature c = FindCreature(creatureType);
		if(c != null)
		{
			return c.Traveling;
		}
		return 0;
	}

	/// <summary>
	/// Gets the total count of a creature type.
	/// </summary>
	/// <returns>The creature total count.</returns>
	/// <param name="creatureType">Creature type.</param>
	public uint GetCreatureTotalCount( string creatureType )
	{
		GuildArmyCreature c = FindCreature(creatureType);
		if(c != null)
		{
			return c.Total;
		}
		return 0;
	}

	/// <summary>
	/// Set all army data.
	/// </summary>
	/// <param name="army">Army.</param>
	public void Set(GuildArmy army)
	{
		Creatures.Clear();
		// Adds references, not copies, so a later Set on a creature changes both armies.
		Creatures.AddRange(army.Creatures);
	}
}

/// <summary>
/// Represents the current members of the guild.
/// </summary>
public class GuildData
{
	public const uint NO_GUILD_ICON_ID = 0xffffffff;

	#region Nested Classes

	/// <summary>
	/// Represents the data associated with a single member of a guild.
	/// </summary>
	public class GuildMember
	{
		public string								playerName = string.Empty;
		public ulong								playerAccountId;
		public GuildPlayerRecord.GuildPlayerRank	rank = GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
		public uint									elo;
		public uint									minionsDonated;
		public uint									goldDonated;
		public uint									combatPoints;
		public uint									lastLogin;
		public uint									tournamentPoints;

		public GuildMember()
		{
		}

		/// <summary>
		/// Sets the values for this member from the given GuildPlayerRecord.
		/// </summary>
		/// <param name="record">Record.</param>
		public void Set(GuildPlayerRecord record)
		{
			playerName = DkUtil.SanitizePlayerInput(record.playerName);
			rank = record.playerGuildRank;
			playerAccountId = record.playerAccountId;
			combatPoints = record.playerCombatPts;
			minionsDonated = record.player_minions_donated;
			goldDonated = record.playerGoldDonated;
			elo = record.playerElo;
			lastLogin = record.last_update_timestamp_sec;
			tournamentPoints = record.tournament_points;
		}

		/// <summary>
		/// Set this instance to the given member.
		/// </summary>
		/// <param name="member">Member.</param>
		public void Set(GuildMember member)
		{
			playerName = DkUtil.SanitizePlayerInput(member.playerName);
			rank = member.rank;
			playerAccountId = member.playerAccountId;
			combatPoints = member.combatPoints;
			minionsDonated = member.minionsDonated;
			goldDonated = member.goldDonated;
			elo = member.elo;
			lastLogin = member.lastLogin;
			tournamentPoints = member.tournamentPoints;
		}

		/// <summary>
		/// Resets the values fot this member.
		/// </summary>
		public void Reset()
		{
			playerName = string.Empty;
			rank = GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
			playerAccountId = 0;
			lastLogin = 0;
			elo = 0;
			minionsDonated = 0;
			goldDonated = 0;
			combatPoints = 0;
			tournamentPoints = 0;
		}
	}

	/// <summary>
	/// Represents the tournament status of the guild.
	/// </summary>
	public class TournamentStatus
	{
		public uint					id = 0;
		public uint					totalWins = 0;
		public uint					points = 0;
		public uint 				bracket = 0;
		public TournamentState		state = TournamentState.TOURNAMENT_NONE;

		public TournamentStatus()
		{
		}

		/// <summary>
		/// Sets the values from the given response.
		/// </summary>
		/// <param name="guildStatus">Guild status.</param>
		public void Set(GuildStatusResponse guildStatus)
		{
			state = guildStatus.tournament_state;
			id = guildStatus.tournament_id;
			totalWins = guildStatus.tournament_wins;
			points = guildStatus.tournament_points;
			bracket = guildStatus.tournament_bracket;
		}
	}

	#endregion // Nested Classes

	public string						guildName = string.Empty;
	public uint							guildIcon = NO_GUILD_ICON_ID;
	public GuildRecord.GuildRecruitingStatus recruitingStatus = GuildRecord.GuildRecruitingStatus.OPEN;
	public uint 						combatScore;
	public uint 						elo;
	public uint 						goldDonated;
	public bool							guild_army_available;

	public GuildMember 					thisPlayer = new GuildMember();
	public GuildMember 					leader = new GuildMember();
	public List<GuildMember>			lieutenants = new List<GuildMember>();
	public List<GuildMember>			members = new List<GuildMember>();
	public List<GuildMember>			invitees = new List<GuildMember>();
	public List<GuildMember>			requestors = new List<GuildMember>();

	public TournamentStatus				tournamentStatus = new TournamentStatus();

	// NOTE: Changing the achievementsEarned directly will not update the cache.
	private uint achievementsEarned;
	/// <summary>
	/// Null means the level must be recomputed; only the AchievmentsEarned setter clears it.
	/// </summary>
	private uint? cachedGuildLevel;

	public GuildData()
	{
	}

	/// <summary>
	/// Wrapper for calling into GuildPerkData.
	/// </summary>
	public uint GuildLevel => cachedGuildLevel ?? (cachedGuildLevel = GameManager.CoreData.GuildPerks.GetGuildLevelFromAchievementsEarned(AchievmentsEarned)).Value;

	/// <summary>
	/// Wrapper for accessing the number of achievements earned.
	/// </summary>
	public uint AchievmentsEarned
	{
		get => achievementsEarned;
		set { achievementsEarned = value; cachedGuildLevel = null; }
	}

	/// <summary>
	/// Wrapper for accessing the guild_army_available property.
	/// </summary>
	public bool TroopsAvailable
	{
		get
		{
			return guild_army_available;
		}
	}

	/// <summary>
	/// Sets the given record as the guild leader.
	/// </summary>
	/// <param name="record">Record.</param>
	public void SetLeader(GuildPlayerRecord record)
	{
		leader.Set(record);
	}

	/// <summary>
	/// Sets the given record as the current player's record.
	/// </summary>
	/// <param name="record">Record.</param>
	public void SetThisPlayer(GuildPlayerRecord record)
	{
		thisPlayer.Set(record);
	}

	/// <summary>
	/// Adds the given record as a member of the guild.
	/// </summary>
	/// <param name="record">Record.</param>
	public void AddMember(GuildPlayerRecord record)
	{
		InternalAddMember(record, members);
	}

	/// <summary>
	/// Adds the given record as a lieutenant of the guild.
	/// </summary>
	/// <param name="record">Record.</param>
	public void AddLieutenant(GuildPlayerRecord record)
	{
		InternalAddMember(record, lieutenants);
	}

	/// <summary>
	/// Adds the given record as an invitee to the guild.
	/// </summary>
	/// <param name="record">Record.</param>
	public void AddInvitee(GuildPlayerRecord record)
	{
		InternalAddMember(record, invitees);
	}

	/// <summary>
	/// Adds the given record as a requestor to the guild.
	/// </summary>
	/// <param name="record">Record.</param>
	public void AddRequestor(GuildPlayerRecord record)
	{
		InternalAddMember(record, requestors);
	}

	/// <summary>
	/// Adds the given member as a member of the guild.
	/// </summary>
	/// <param name="member">Member.</param>
	public void AddMember(GuildMember member)
	{
		if (member != null)
		{
			members.Add(member);
		}
	}

	/// <summary>
	/// Adds the given member as a lieutenant of the guild.
	/// </summary>
	/// <param name="member">Member.</param>
	public void AddLieutenant(GuildMember member)
	{
		if (member != null)
		{
			lieutenants.Add(member);
		}
	}

	/// <summary>
	/// Adds the given member as an invitee to the guild.
	/// </summary>
	/// <param name="member">Member.</param>
	public void AddInvitee(GuildMember member)
	{
		if (member != null)
		{
			invitees.Add(member);
		}
	}

	/// <summary>
	/// Adds the given member as a requestor to the guild.
	/// </summary>
	/// <param name="member">Member.</param>
	public void AddRequestor(GuildMember member)
	{
		if (member != null)
		{
			requestors.Add(member);
		}
	}

	/// <summary>
	/// Removes the member from the member list.
	/// </summary>
	/// <returns>The member.</returns>
	/// <param name="playerAccountId">Player account ID.</param>
	public GuildMember RemoveMember(ulong playerAccountId)
	{
		int index = FindMemberIndex(playerAccountId);
		return InternalRemoveMember(index, members);
	}

	/// <summary>
	/// Removes the member from the lieutenant list.
	/// </summary>
	/// <returns>The lieutenant.</returns>
	/// <param name="playerAccountId">Player account ID.</param>
	public GuildMember RemoveLieutenant(ulong playerAccountId)
	{
		int index = FindLieutenantIndex(playerAccountId);
		return InternalRemoveMember(index, lieutenants);
	}

	/// <summary>
	/// Removes the member from the invitee list.
	/// </summary>
	/// <returns>The invitee.</returns>
	/// <param name="playerAccountId">Player account ID.</param>
	public GuildMember RemoveInvitee(ulong playerAccountId)
	{
		int index = FindInviteeIndex(playerAccountId);
		return InternalRemoveMember(index, invitees);
	}

	/// <summary>
	/// Removes the member from the requestor list.
	/// </summary>
	/// <returns>The requestor.</returns>
	/// <param name="playerAccountId">Player account ID.</param>
	public GuildMember RemoveRequestor(ulong playerAccountId)
	{
		int index = FindRequestorIndex(playerAccountId);
		return InternalRemoveMember(index, requestors);
	}

	/// <summary>
	/// Gets the member's rank in the guild.
	/// </summary>
	/// <returns>The guild player rank.</returns>
	/// <param name="playerAccountId">Player account ID.</param>
	public GuildPlayerRecord.GuildPlayerRank GetGuildPlayerRank(ulong playerAccountId)
	{
		// Checked in order leader, lieutenant, invitee, requestor; any id found in none of these,
		// including an unknown one, is reported as a member.
		if (leader.playerAccountId == playerAccountId)
		{
			return GuildPlayerRecord.GuildPlayerRank.LEADER;
		}
		if (FindLieutenantIndex(playerAccountId) != -1)
		{
			return GuildPlayerRecord.GuildPlayerRank.LIEUTENANT;
		}
		if (FindInviteeIndex(playerAccountId) != -1)
		{
			return GuildPlayerRecord.GuildPlayerRank.INVITEE;
		}
		if( FindRequestorIndex( playerAccountId ) != -1 )
		{
			return GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
		}
		return GuildPlayerRecord.GuildPlayerRank.MEMBER;
	}

	/// <summary>
	/// Clears out all of the members of this guild.
	/// </summary>
	public void ClearMembers()
	{
		members.Clear();
	}

	/// <summary>
	/// Clears out all of the lieutenants of this guild.
	/// </summary>
	public void ClearLieutenants()
	{
		lieutenants.Clear();
	}

	/// <summary>
	/// Clears out all of the invitees of this guild.
	/// </summary>
	public void ClearInvitees()
	{
		invitees.Clear();
	}

	/// <summary>
	/// Clears out all of the requestors of this guild.
	/// </summary>
	public void ClearRequestors()
	{
		requestors.Clear();
	}

	/// <summary>
	/// Finds the index of the member given its account ID.
	/// </summary>
	/// <returns>The member index.</returns>
	/// <param name="accountId">Account ID.</param>
	public int FindMemberIndex(ulong accountId)
	{
		return InternalFindMember(accountId, members);
	}

	/// <summary>
	/// Finds the index of the lieutenant given its account ID.
	/// </summary>
	/// <returns>The lieutenant index.</returns>
	/// <param name="accountId">Account ID.</param>
	public int FindLieutenantIndex(ulong accountId)
	{
		return InternalFindMember(accountId, lieutenants);
	}

	/// <summary>
	/// Finds the index of the invitee given its account ID.
	/// </summary>
	/// <returns>The invitee index.</returns>
	/// <param name="accountId">Account ID.</param>
	public int FindInviteeIndex(ulong accountId)
	{
		return InternalFindMember(accountId, invitees);
	}

	/// <summary>
	/// Finds the index of the requestor given its account ID.
	/// </summary>
	/// <returns>The requestor index.</returns>
	/// <param name="accountId">Account ID.</param>
	public int FindRequestorIndex(ulong accountId)
	{
		return InternalFindMember(accountId, requestors);
	}

	/// <summary>
	/// Set all guild data.
	/// </summary>
	/// <param name="guildData">Guild data.</param>
	public void Set(GuildData guildData)
	{
		SetGuildInfo(guildData);
		SetMembers(guildData);
		SetTournamentStatus(guildData);
	}

	/// <summary>
	/// Sets the guild info.
	/// </summary>
	/// <param name="guildData">Guild data.</param>
	public void SetGuildInfo(GuildData guildData)
	{
		guildName			= guildData.guildName;
		guildIcon			= guildData.guildIcon;
		recruitingStatus	= guildData.recruitingStatus;
		combatScore			= guildData.combatScore;
		elo					= guildData.elo;
		goldDonated			= guildData.goldDonated;
		// Goes through the property so the cached guild level is dropped.
		AchievmentsEarned	= guildData.AchievmentsEarned;
	}

	/// <summary>
	/// Update existing members from a member.
	/// </summary>
	/// <param name="member">Member.</param>
	public void UpdateMemberFromMember(GuildMember member)
	{
		ulong id = member.playerAccountId;
		// Not exclusive with the checks below: the current player's record is updated and the same
		// id may still update the leader or a list entry.
		if( id == thisPlayer.playerAccountId )
		{
			thisPlayer.Set(member);
		}
		if(id == leader.playerAccountId)
		{
			leader.Set(member);
		}
		else
		{
			// We need to process all these lists in a loop, because leader needs to be processed FIRST
			//  leader might be in another list as well as leader (single source of truth for leader)
			bool found = false;
			Action<List<GuildMember>> failedUpdatesSourcedOnOldData =
				(memberList) =>
			{
				// Only the first list that holds the id is updated, checked in the order members,
				// lieutenants, invitees, requestors.
				if(found)
					return;
				int index = InternalFindMember(id, memberList);
				if(index != -1)
				{
					memberList[index].Set(member);
					found = true;
				}
			};
			failedUpdatesSourcedOnOldData.Invoke(members);
			failedUpdatesSourcedOnOldData.Invoke(lieutenants);
			failedUpdatesSourcedOnOldData.Invoke(invitees);
			failedUpdatesSourcedOnOldData.Invoke(requestors);
		}
	}

	/// <summary>
	/// Set this object to a clone of the given guild's members.
	/// </summary>
	/// <param name="guildData">Guild data.</param>
	public void SetMembers(GuildData guildData)
	{
		thisPlayer.Set(guildData.thisPlayer);
		leader.Set(guildData.leader);
		// Each entry is copied into a new GuildMember, so later changes to the source lists or
		// members do not reach this instance.
		Action<List<GuildMember>, List<GuildMember>> deepCloneAccordingToReceivedMessage =
			(source, dest) =>
			{
				// Clears the destination first, so an empty source list leaves it empty.
				dest.Clear();
				for (int i = 0; i < source.Count; ++i)
				{
					GuildMember member = new GuildMember();
					member.Set(source[i]);
					dest.Add(member);
				}
			};
		deepCloneAccordingToReceivedMessage.Invoke(guildData.lieutenants, lieutenants);
		deepCloneAccordingToReceivedMessage.Invoke(guildData.members, members);
		deepCloneAccordingToReceivedMessage.Invoke(guildData.invitees, invitees);
		deepCloneAccordingToReceivedMessage.Invoke(guildData.requestors, requestors);
	}

	/// <summary>
	/// Sets the tournament status.
	/// </summary>
	/// <param name="guildData">Guild data.</param>
	public void SetTournamentStatus(GuildData guildData)
	{
		tournamentStatus.id = guildData.tournamentStatus.id;
		tournamentStatus.points = guildData.tournamentStatus.points;
		tournamentStatus.state = guildData.tournamentStatus.state;
		tournamentStatus.totalWins = guildData.tournamentStatus.totalWins;
		tournamentStatus.bracket = guildData.tournamentStatus.bracket;
	}

	/// <summary>
	/// Determines whether this instance is in guild. Only meaningful for the current player.
	/// </summary>
	/// <returns>True if the current player is in a guild.</returns>
	public bool IsInGuild()
	{
		// Requires the stored record to belong to the logged-in account; a record left from
		// another account, or a reset one with id 0, reads as not in a guild.
		return thisPlayer.playerAccountId == ClientNet.PlayerAccountId && !IsGuildInvitee() && !IsGuildRequestor();
	}

	/// <summary>
	/// Returns true if the current player is a requestor.
	/// </summary>
	/// <returns>True if the current player is a requestor.</returns>
	public bool IsGuildRequestor()
	{
		return thisPlayer.playerAccountId == ClientNet.PlayerAccountId && thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.REQUESTOR;
	}

	/// <summary>
	/// Returns true if the current player is an invitee.
	/// </summary>
	/// <returns>True if the current player is an invitee.</returns>
	public bool IsGuildInvitee()
	{
		return thisPlayer.playerAccountId == ClientNet.PlayerAccountId && thisPlayer.rank == GuildPlayerRecord.GuildPlayerRank.INVITEE;
	}

	/// <summary>
	/// Returns true if the guild has tournament data.
	/// </summary>
	/// <returns>True if the tournament state is known and not none.</returns>
	public bool	HasTournamentData()
	{
		return (tournamentStatus.state != TournamentState.TOURNAMENT_NONE && tournamentStatus.state != TournamentState.TOURNAMENT_NONE);
	}

	/// <summary>
	/// Determines whether this instance has tournament points.
	/// </summary>
	/// <returns><c>true</c> if this instance has tournament points; otherwise, <c>false</c>.</returns>
	public bool HasTournamentPoints()
	{
		return HasTournamentData() && tournamentStatus.points > 0;
	}

	/// <summary>
	/// Resets all the guild data.
	/// </summary>
	public void Reset()
	{
		ClearMembers();
		ClearLieutenants();
		ClearInvitees();
		ClearRequestors();
		guildName			= string.Empty;
		// Sets the icon to 0, not NO_GUILD_ICON_ID, which is the initial value of a new instance.
		guildIcon			= 0;
		recruitingStatus	= GuildRecord.GuildRecruitingStatus.OPEN;
		combatScore			= 0;
		elo					= 0;
		goldDonated			= 0;
		// Uses the property rather than the field so the cached level is cleared along with the
		// count.
		AchievmentsEarned	= 0;
		thisPlayer.Reset();
		leader.Reset();
	}

	/// <summary>
	/// Resets the guild settings.
	/// </summary>
	public void	ResetSettings()
	{
		guildIcon			= 0;
		recruitingStatus	= GuildRecord.GuildRecruitingStatus.OPEN;
	}

	/// <summary>
	/// Gets the size of the guild.
	/// </summary>
	/// <returns>The guild size.</returns>
	public int GetGuildSize()
	{
		// Counts members, lieutenants and one leader; invitees and requestors are excluded.
		return members.Count + lieutenants.Count + 1; // +1 because the leader is not in the members 
	}

	private void InternalAddMember(GuildPlayerRecord record, List<GuildMember> memberList)
	{
		GuildMember member = new GuildMember();
		member.Set(record);
		memberList.Add(member);
	}

	private GuildMember InternalRemoveMember(int index, List<GuildMember> memberList)
	{
		// Covers the -1 returned by the Find methods when the id is absent, giving null instead of
		// throwing.
		if( index < memberList.Count && index >= 0 )
		{
			GuildMember member = memberList[index];
			memberList.RemoveAt(index);
			return member;
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the first match, or -1 when the id is absent or the list is empty.
	/// </summary>
	private int InternalFindMember(ulong playerAccountId, List<GuildMember> memberList)
	{
		int index = -1;
		for( int i = 0; i < memberList.Count; ++i)
		{
			if(memberList[i].playerAccountId == playerAccountId)
			{
				index = i;
				break;
			}
		}
		return index;
	}
}

public class GuildPerkData
{
	#region Nested Classes

	public class GuildLevelPerks
	{
		public int id;
		public int level;
	}

	public class GuildLevel
	{
		public uint num_achievements_required;

		public uint gold_to_unlock;
		public List<GuildLevelPerks> perks = new List<GuildLevelPerks>();
	}

	public List<GuildLevel> guild_levels = new List<GuildLevel>();
	public List<PerkData> perks;

	#endregion Nested Classes

	#region Constants

	const string c_PAST_COLOR = "FFFFFF";
	const string c_CURRENT_COLOR = "F5B21C";
	const string c_FUTURE_COLOR = "878787";

	#endregion Constants

	/// <summary>
	/// Get the max guild level.
	/// </summary>
	public uint MaxGuildLevel
	{
		get
		{
			// With an empty guild_levels this casts -1 to uint and gives uint.MaxValue.
			return (uint)(guild_levels.Count - 1);
		}
	}

	public int GuildPerksLevel
	{
		get
		{
			// Starts at -1 so a guild that has donated less than level 0's gold threshold reports
			// level -1.
			for(int i = -1; i < guild_levels.Count; ++i)
			{
				// Threshold for step i is gold_to_unlock of level i + 1, and is 0 past the end of
				// the table, so the loop always stops by its last step.
				if(GameManager.GuildData.goldDonated < GetCumulativeGoldToUnlockNext(i))
				{
					return i;
				}
			}
			return (int)MaxGuildLevel;
		}
	}

	/// <summary>
	/// Get the level the guild is at.
	/// </summary>
	public uint GetGuildLevelFromAchievementsEarned(uint achievementsEarned)
	{
		uint? inferredLevel = null;
		// Finds the first level whose requirement exceeds the count; the guild is at the level
		// before it.
		for (uint i = 0; i < guild_levels.Count; i++)
		{
			var level = guild_levels[(int) i];
			if (achievementsEarned < level.num_achievements_required)
			{
				inferredLevel = i;
				break;
			}
		}
		// No requirement exceeds the count, so the guild is at the top level.
		if (!inferredLevel.HasValue)
			return MaxGuildLevel; // off the charts-level guild, len(levels) > len(achievements)
		// For requirements 0, 10, 25 and 12 achievements, index 2 is found first and level 1 is
		// returned; a count below level 0's requirement still returns 0.
		return inferredLevel.Value == 0 ? 0 : inferredLevel.Value - 1;
	}

	public uint GetGuildDisplayLevel(uint level)
	{
		return level + 1;
	}

	public GuildLevel GetGuildLevel(uint level)
	{
		if(level >= guild_levels.Count)
			return null;
		return guild_levels[(int) level];
	}

	public uint GetCumulativeNumAchievementsRequired(uint guildLevel)
	{
		var level = GetGuildLevel(guildLevel);
		// Levels past the table count as needing 0 achievements.
		return level?.num_achievements_required ?? 0;
	}

	public uint GetNumAchievementsRequiredForNextLevel(uint currentGuildLevel)
	{
		var currentCumulativeRequired = GetCumulativeNumAchievementsRequired(currentGuildLevel);
		var nextCumulativeRequired = GetCumulativeNumAchievementsRequired(currentGuildLevel + 1);
		// At the top level the next requirement reads 0, so this returns 0 rather than wrapping.
		return nextCumulativeRequired > currentCumulativeRequired
			       ? nextCumulativeRequired - currentCumulativeRequired
			       : 0;
	}

	public uint GetNumAchievementsEarnedForNextLevel(uint currentGuildLevel, uint achievementsEarned)
	{
		var guildLevelRequired = GetCumulativeNumAchievementsRequired(currentGuildLevel);
		// Progress above the current level's cumulative requirement, e.g. 12 earned at level 1
		// requiring 10 gives 2.
		return achievementsEarned > guildLevelRequired ? achievementsEarned - guildLevelRequired : 0;
	}

	/// <summary>
	/// Calculated from the level that contains this perk level.
	/// </summary>
	public uint GetCumulativeGoldToUnlockNext(int perkLevel)
	{
		// Perk level -1 maps to guild level 0, so perk level n reads gold from guild level n + 1.
		var level = GetGuildLevel((uint)(perkLevel + 1));
		return level?.gold_to_unlock ?? 0;
	}

	/// <summary>
	/// Get a specific perk.
	/// </summary>
	public PerkData GetPerk(int id)
	{
		if(perks == null) 	
			return null;
		return perks.Find(p => p.id == id);
	}

	/// <summary>
	/// Get a specific perk.
	/// </summary>
	public PerkData GetPerk(string perkName)
	{
		return perks.Find((perkData) => { return perkData.name == perkName; });
	}

	public int GetPerkID(string perkName)
	{
		PerkData perkData = perks.Find((perk) => { return perk.name == perkName; });
		return perkData == null ? -1 : perkData.id;
	}

	/// <summary>
	/// Get level requirements for a specific perk.
	/// </summary>
	public List<int> RequiredGuildLevelsForPerk(string perkName)
	{
		List<int> levels = new List<int>();
		int perkId = GetPerkID(perkName);
		// Only ids of 0 and above are searched; a missing name (-1) gives null rather than an
		// empty list.
		if (perkId >= 0)
		{
			for(int i = 0; i < guild_levels.Count; ++i)
			{
				GuildLevel level = guild_levels [i];
				int perkLevel = level.perks.FindIndex ((GuildLevelPerks levelPerk) => {
					return levelPerk.id == perkId;
				});

				if(perkLevel >= 0)
				{
					// Collects every guild level index that lists this perk, in ascending order,
					// so position k in the result is perk level k.
					levels.Add(i);
				}
			}
			return levels;
		}
		return null;
	}

	/// <summary>
	/// Get percent modifiers for a specific perk.
	/// </summary>
	public List<uint> PercentModifiersByPerk(string perkName)
	{
		return perks.Find( (perkData) => { return perkData.name == perkName; }).param1;
	}

	/// <summary>
	/// Gets the current level of a perk.
	/// </summary>
	/// <returns>The level.</returns>
	public int PerkLevel(string perkName)
	{
		List<int> levels = RequiredGuildLevelsForPerk(perkName);
		// Finds the first perk level whose guild level is above the current perk level; the perk
		// is at the one before it.
		int index = levels.FindIndex( (int requiredLevel) => { return requiredLevel > GameManager.CoreData.GuildPerks.GuildPerksLevel; });
		if(index < 0)
		{
			// All required levels are reached, so the perk is at its highest level; an empty list
			// gives -1.
			return levels.Count - 1;
		}
		// When even the first required level is above the current one, this gives -1, meaning not
		// yet unlocked.
		return index - 1;
	}

	/// <summary>
	/// Get the perk title.
	/// </summary>
	public string GetPerkTitle(string perk)
	{
		return StringTables.Perks["PERK_" + perk.ToUpper()];
	}

	/// <summary>
	/// Gets the perk level description.
	/// </summary>
	/// <returns>The perk description.</returns>
	public string GetPerkDescriptionForLevel(string perk, int level)
	{
		List<uint> modifiers = PercentModifiersByPerk(perk);
		int perkLevel = PerkLevel(perk);
		string description = string.Empty;
		for(int i = 0; i < modifiers.Count; ++i)
		{
			if(i == level)
			{
				string color = string.Empty;
				// Levels below the current one use the past colour, the current one the highlight
				// and later ones grey.
				if(i < perkLevel)
				{
					color = c_PAST_COLOR;
				}
				else if(i == perkLevel)
				{
					color = c_CURRENT_COLOR;
				}
				else
				{
					color = c_FUTURE_COLOR;
				}
				description = DkUtil.EncodeTextWithColor(StringTables.Ui["GENERIC_PERCENT_FORMAT", modifiers[i]], color);
				break;
			}
		}
		// If level is outside the modifier range, description stays empty and is still passed to
		// the format string.
		return StringTables.Perks["INFO_DESCRIPTION_" + perk.ToUpper(), description];
	}

	/// <summary>
	/// Gets the perk description.
	/// </summary>
	/// <returns>The perk description.</returns>
	public string GetPerkDescription(string perk)
	{
		List<uint> modifiers = PercentModifiersByPerk(perk);
		int perkLevel = PerkLevel(perk);
		string[] summary = new string[modifiers.Count];
		for(int i = 0; i < summary.Length; ++i)
		{
			string color = string.Empty;
			if(i < perkLevel)
			{
				color = c_PAST_COLOR;
			}
			else if(i == perkLevel)
			{
				color = c_CURRENT_COLOR;
			}
			else
			{
				color = c_FUTURE_COLOR;
			}
			summary[i] = DkUtil.EncodeTextWithColor(StringTables.Ui["GENERIC_PERCENT_FORMAT", modifiers[i]], color);
		}

		// Every level's percentage is listed with its colour, e.g. with 3 modifiers and perk level
		// 1, past / current / future.
		return StringTables.Perks["INFO_DESCRIPTION_" + perk.ToUpper(), string.Join( " / ", summary)];
	}
}
