/*
 * Provides shared static helpers for the game client. These cover mapping teams to players by the
 * active game state, a one-pass and a streamed 64-bit byte hash, integer collision tests and tile
 * rasterizing at 100 movement units per tile, sprite and string-table key building, time and
 * number formatting, and filling Unity child grids by reusing children. Most lookups read global
 * state through GameManager, StringTables and the core data, and several creature lists are caches
 * filled on first use and then handed out as shared instances. The bool-returning Notify methods
 * return true when an action should not go ahead, usually after queuing a message or opening a
 * dialog, and NotifyDoesntMeetBuildingRequirements chains them so only the first failure is shown.
 * Later helpers cover system switches from the login manifest, PlayerPrefs string arrays, epoch
 * time conversion and PlayHavenManager content requests.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

/// <summary>
/// Every member is static, so the cached lists and the shared tile buffer below live for as long as
/// the class is loaded and are seen by every caller.
/// </summary>
public static class DkUtil
{
	// Time constants (units: (d)ays/(h)ours/(m)inutes/(s)econds/(ms) milliseconds)
	public const uint c_oneMillisecondMS = 1;
	public const uint c_eighthSecondMS = 125;
	public const uint c_quarterSecondMS = 250;
	public const uint c_halfSecondMS = 500;
	public const uint c_oneSecondMS = 1000;
	public const uint c_oneDayH = 24;
	public const uint c_oneHourM = 60;
	public const uint c_oneMinuteS = 60;
	public const uint c_oneHourS = 3600;
	public const uint c_oneMinuteMS = 60000;
	/// <summary>
	/// Same value as c_oneSecondMS but typed int, so it mixes with int arithmetic without casts.
	/// </summary>
	public const int MILLISECONDS_IN_A_SECOND = 1000;
	// Dungeon positions count Creature.MOVE_UNITS_PER_TILE units per tile.
	public const int TILE_SIZE = Creature.MOVE_UNITS_PER_TILE;
	public const uint c_fiveMinutesMS = 300000;
	public const uint c_oneHourMS = 3600000;
	public const uint c_oneDayMS = 86400000;
	/// <summary>
	/// A .NET DateTime tick is 100 ns, so one millisecond is 10000 ticks; DateTimeToSyncMS divides
	/// by the same number written as a literal.
	/// </summary>
	public const uint c_oneMillisecondTicks = 10000;
	/// <summary>
	/// 1024 * 1024 bytes.
	/// </summary>
	public const long c_oneMBBytes = 1048576;

	/// <summary>
	/// Passed unchanged by NotifyCancelJob to DialogWindow.ShowCancelConfirmPrompt.
	/// </summary>
	public enum CanceledJobType
	{
		BUILDING,
		UPGRADE,
		TRAINING,
		RESEARCH,
		DREADSTONE
	}

	/// <summary>
	/// Selects the prefix in GetCreatureSpriteName: Default gives icon_, Cropped icons_crop_,
	/// Deployable icons_deployable_ and VictorySmall icons_used_.
	/// </summary>
	public enum CreatureSpriteType
	{
		Default,
		Cropped,	// smaller or iconic image, if applicable
		Deployable,	// race selection menu
		VictorySmall
	}

	/// <summary>
	/// Filter for GetImmortals: Owned and Unowned re-check the current player's army on each call,
	/// while All returns the cached list itself.
	/// </summary>
	public enum ImmortalType
	{
		Owned,
		Unowned,
		All
	}

	/// <summary>
	/// Selects the prefix in GetSpellSpriteName; CroppedMedium also appends _med to the name.
	/// </summary>
	public enum SpellSpriteType
	{
		Default,
		Deployable,	// race selection menu
		VictorySmall,
		CroppedMedium
	}
	
	// Format for scripted text to be colored
	private const string c_ENCODING_FORMAT = "[{0}]{1}[-]";

	/// <summary>
	/// Lazy cache for GetTrainableCreatures; it stays empty until a call finds creature types in
	/// core data and is never rebuilt after that.
	/// </summary>
	private static readonly List<string> m_trainableCreatures = new List<string>();
	/// <summary>
	/// Creature type names removed from the trainable and summonable lists; matching uses ==, so it
	/// is exact and case-sensitive.
	/// </summary>
	private static readonly string[] m_excludeCreatures =
	{
		"imp", 						// No one can train an imp
		"chicken",					// The Mascot Animal can't be trained
		"skeleton_banner",			// No one can train a skeleton banner
		"antonius",					// To be obtained through other means
		"avatar",					// To be obtained through other means
		"archer",					// Not ready yet
		"dwarf",					// Not ready yet
		"fairy",					// Not ready yet
		"giant",					// Not ready yet
		"monk",						// Not ready yet
		"priestess",				// Not ready yet
		"samurai"					// Not ready yet
	};
	/// <summary>
	/// Lazy cache for GetSummonableCreatures, filled the same way as the trainable list.
	/// </summary>
	private static readonly List<string> m_summonableCreatures = new List<string>();
	/// <summary>
	/// Lazy cache for GetImmortals; its contents depend on the current player at the moment it is
	/// first filled.
	/// </summary>
	private static readonly List<string> m_immortals = new List<string>();
	/// <summary>
	/// Separate copy of the summonable list, filled once by GetDeployableCreatures.
	/// </summary>
	private static readonly List<string> m_deployableCreatures = new List<string>();
	/// <summary>
	/// Captures everything before an underscore followed by three digits; the match is not anchored
	/// and (.*) is greedy, so gold_mine_002 yields gold_mine.
	/// </summary>
	private static Regex buildingNameRegex = new Regex(@"(.*)_[0-9]{3}");

	public static int s_tilesTouchingLineListMax = 160;				// 16 * 2 * 5 = 160, which is the max number tiles that can be touching this line formed by a 150 radius wall swing
	/// <summary>
	/// Shared result buffer for GetTilesTouchingLine, created on the first call with room for
	/// s_tilesTouchingLineListMax entries; each call clears it, so a caller must copy the tiles
	/// before calling again.
	/// </summary>
	public static List<IntVector2> s_tilesTouchingLineList = null;
	
	/// <summary>
	/// PlayerPrefs key under which IsSystemEnabled caches the last SWRVE_CLIENT switch value, read
	/// back when no manifest is loaded.
	/// </summary>
	private static string s_swrveEnabled = "CACHED_SWRVE_ENABLED";

	/// <summary>
	/// Upper-case ui_data keys whose values GetValueModifiedByActivePerks runs through a perk; the
	/// lookup is exact, so ParseUiData upper-cases keys first. The _D, _H, _M and _S suffixes tell
	/// GetValueInMS which unit the raw number is in.
	/// </summary>
	private static readonly Dictionary<string, PerkType> m_uiDataToPerkTypeMap = new Dictionary<string, PerkType>
	{
		{ "TRAINING_TIME_D", PerkType.PT_MINION_TRAINING },
		{ "TRAINING_TIME_H", PerkType.PT_MINION_TRAINING },
		{ "TRAINING_TIME_M", PerkType.PT_MINION_TRAINING },
		{ "TRAINING_TIME_S", PerkType.PT_MINION_TRAINING },
		{ "SUMMONING_TIME_D", PerkType.PT_MINION_SUMMON },
		{ "SUMMONING_TIME_H", PerkType.PT_MINION_SUMMON },
		{ "SUMMONING_TIME_M", PerkType.PT_MINION_SUMMON },
		{ "SUMMONING_TIME_S", PerkType.PT_MINION_SUMMON },
		{ "GOLD_PRODUCTION", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_02", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_03", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_04", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_05", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_06", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_07", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_08", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_09", PerkType.PT_STONE_GOLD },
		{ "GOLD_PRODUCTION_LEVEL_10", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_02", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_03", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_04", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_05", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_06", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_07", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_08", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_09", PerkType.PT_STONE_GOLD },
		{ "STONE_PRODUCTION_LEVEL_10", PerkType.PT_STONE_GOLD },
		{ "MANA_PRODUCTION", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_02", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_03", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_04", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_05", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_06", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_07", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_08", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_09", PerkType.PT_MANA },
		{ "MANA_PRODUCTION_LEVEL_10", PerkType.PT_MANA }
	};
	
	/// <summary>
	/// True when the state machine's current state is a T or derives from T; a null state gives
	/// false.
	/// </summary>
	public static bool IsCurrentGameState<T>() where T : class
	{
		return GameStateMachine.GameState != null && GameStateMachine.GameState as T != null;
	}

	/// <summary>
	/// An active DefenseRaid takes priority over the state machine and makes the current player the
	/// defender, with null for the offensive side. Combinations not listed, such as the offensive
	/// team in build mode or any team in the login, sync and scoreboard states, fall through to
	/// null.
	/// </summary>
	public static PlayerData GetPlayerByTeam(Creature.TeamType team)
	{
		if (GameManager.DefenseRaid != null)
		{
			if (team == Creature.TeamType.Defensive)
				 return GameManager.CurrentPlayer;
		}
		else if (IsCurrentGameState<PvpRaidState>())
		{
			if (team == Creature.TeamType.Offensive)
				return GameManager.CurrentPlayer;
			if (team == Creature.TeamType.Defensive)
				return GameManager.PvpPlayer;
		}
		else if (IsCurrentGameState<BuildModeState>())
		{
			if (team == Creature.TeamType.Defensive)
				return GameManager.CurrentPlayer;
		}
		else if (IsCurrentGameState<PvpReplayState>())
		{
			// A PvpReplay state is never the offensive player
			if (team == Creature.TeamType.Offensive)
				return null;
			if (team == Creature.TeamType.Defensive)
				return GameManager.PvpPlayer;
		}
		else if (IsCurrentGameState<VisitDungeonState>())
		{
			// A VisitDungeonState is never the offensive player
			if (team == Creature.TeamType.Defensive)
				return GameManager.CurrentPlayer;
		}
		else if (IsCurrentGameState<SyncState>() ||
			     IsCurrentGameState<LoginState>() ||
			     IsCurrentGameState<LocalModeLoginState>() ||
				 IsCurrentGameState<PvpScoreboardState>())
		{
			// not in a dungeon, do nothing
		}

		return null;
	}

	/// <summary>
	/// Mirrors GetPlayerByTeam, but any player who is not the current one gets the other team, and
	/// states with no rule give Offensive. The two are not exact inverses: in a replay the current
	/// player maps to Offensive, while GetPlayerByTeam returns null for Offensive there.
	/// </summary>
	public static Creature.TeamType GetTeamByPlayer(PlayerData player)
	{
		if (GameManager.DefenseRaid != null)
		{
			if (player == GameManager.CurrentPlayer)
				return Creature.TeamType.Defensive;
			return Creature.TeamType.Offensive;
		}
		
		if (IsCurrentGameState<PvpRaidState>())
		{
			if (player == GameManager.CurrentPlayer)
				return Creature.TeamType.Offensive;
			return Creature.TeamType.Defensive;
		}
		else if (IsCurrentGameState<BuildModeState>())
		{
			if (player == GameManager.CurrentPlayer)
				return Creature.TeamType.Defensive;
			return Creature.TeamType.Offensive;
		}
		else if (IsCurrentGameState<PvpReplayState>())
		{
			if (player == GameManager.CurrentPlayer)
				return Creature.TeamType.Offensive;
			return Creature.TeamType.Defensive;
		}

		return Creature.TeamType.Offensive;
	}
	
	/// <summary>
	/// Hashes the whole array in one pass. Full 12-byte blocks are read little-endian into a, b and
	/// c and mixed, the 1 to 12 bytes left over are added the same way, and a final mix runs. The
	/// result packs c into the high 32 bits and b into the low 32. pc and pb seed the state and so
	/// change the result. All uint arithmetic wraps modulo 2^32 in the default unchecked context.
	/// </summary>
	public static ulong JenkinsHash(byte[] input, uint pc = 0, uint pb = 0)
	{
		uint length = (uint)input.Length;
		uint a, b, c;

		// The byte length is folded into the starting state, so inputs that differ only by
		// trailing zero bytes still hash differently.
		a = b = c = 0xdeadbeef + length + pc;
		c += pb;

		byte[] array = input;
		int index = 0;
		// The loop runs while more than 12 bytes remain, not 12 or more, so a last block of
		// exactly 12 bytes is left for the switch and gets the final mix instead of the block mix;
		// a 24-byte input mixes one block here and leaves 12.
		while (length > 12)
		{
			a += array[index++];
			a += (uint)array[index++] << 8;
			a += (uint)array[index++] << 16;
			a += (uint)array[index++] << 24;

			b += array[index++];
			b += (uint)array[index++] << 8;
			b += (uint)array[index++] << 16;
			b += (uint)array[index++] << 24;

			c += array[index++];
			c += (uint)array[index++] << 8;
			c += (uint)array[index++] << 16;
			c += (uint)array[index++] << 24;

			// Block mix: each line subtracts, xors with a rotated copy and adds, spreading every
			// input bit across all three words; x << k | x >> (32 - k) is a 32-bit left rotation.
			a -= c;  a ^= c << 4 | c >> 28;  c += b;
			b -= a;  b ^= a << 6 | a >> 26;  a += c;
			c -= b;  c ^= b << 8 | b >> 24;  b += a;
			a -= c;  a ^= c << 16 | c >> 16;  c += b;
			b -= a;  b ^= a << 19 | a >> 13;  a += c;
			c -= b;  c ^= b << 4 | b >> 28;  b += a;

			length -= 12;
		}

		// The tail is read backwards from the last byte, and the fall-through cases add each byte
		// at the same little-endian position the loop would use; with 5 bytes left, the last byte
		// goes into the low byte of b and the four before it into a.
		index = input.Length - 1;
		switch (length)
		{
			case 12: c += (uint)input[index--] << 24; goto case 11;
			case 11: c += (uint)input[index--] << 16; goto case 10;
			case 10: c += (uint)input[index--] << 8; goto case 9;
			case 9: c += input[index--]; goto case 8;
			case 8: b += (uint)input[index--] << 24; goto case 7;
			case 7: b += (uint)input[index--] << 16; goto case 6;
			case 6: b += (uint)input[index--] << 8; goto case 5;
			case 5: b += input[index--]; goto case 4;
			case 4: a += (uint)input[index--] << 24; goto case 3;
			case 3: a += (uint)input[index--] << 16; goto case 2;
			case 2: a += (uint)input[index--] << 8; goto case 1;
			case 1: a += input[index--]; break;
			// An empty tail only happens for an empty input, which returns the seeded state with
			// no final mix.
			case 0: return ((ulong)c << 32) + b;
		}

		// Final mix over all three words before c and b are packed into the 64-bit result.
		c ^= b; c -= b << 14 | b >> 18;
		a ^= c; a -= c << 11 | c >> 21;
		b ^= a; b -= a << 25 | a >> 7;
		c ^= b; c -= b << 16 | b >> 16;
		a ^= c; a -= c << 4 | c >> 28;
		b ^= a; b -= a << 14 | a >> 18;
		c ^= b; c -= b << 24 | b >> 8;

		return ((ulong)c << 32) + b;
	}

	/// <summary>
	/// Incremental form of JenkinsHash: construct with the total byte count and seeds, call Update
	/// with each chunk in order, then call GetHash once. Given the same seeds and a length equal to
	/// the sum of the chunk lengths, it gives the same value as JenkinsHash over the joined bytes,
	/// because it mixes the same blocks and keeps the same last block for the tail step.
	/// </summary>
	public class JenkinsHashStreamed
	{
		/// <summary>
		/// Running hash state; only blocks that are known not to be the last one are mixed into it.
		/// </summary>
		private uint a, b, c;
		/// <summary>
		/// Bytes carried over from the previous Update, between 0 and 12; they are held back
		/// because the last block needs the tail handling in GetHash.
		/// </summary>
		private byte[] m_unhandled;
		private int m_unhandledLength;
		/// <summary>
		/// Two 12-byte buffers used in turn for m_unhandled, so the carry-over can be copied into
		/// one while the other is still being read.
		/// </summary>
		private byte[] m_tmp1 = new byte[12], m_tmp2 = new byte[12];
		/// <summary>
		/// Reused view over the carry-over plus the new input, so Update allocates nothing.
		/// </summary>
		private ArrayConcat m_array = new ArrayConcat();

		/// <summary>
		/// length must be the total number of bytes that will be passed to Update, since it seeds
		/// the state up front the way JenkinsHash uses input.Length.
		/// </summary>
		public JenkinsHashStreamed(uint length, uint pc = 0, uint pb = 0)
		{
			a = b = c = 0xdeadbeef + length + pc;
			c += pb;
		}

		/// <summary>
		/// Only the first inputLength bytes of input are used, so a reused read buffer can be
		/// passed. The carry-over and the new bytes are treated as one sequence: 5 carried plus 20
		/// new gives 25, two blocks are mixed and 1 byte is carried to the next call.
		/// </summary>
		public void Update(byte[] input, int inputLength)
		{
			m_array.init(m_unhandled, m_unhandledLength, input, inputLength);
			
			int length = m_array.Length;
			ArrayConcat array = m_array;
			int index = 0;
			while (length > 12)
			{
				a += array[index++];
				a += (uint)array[index++] << 8;
				a += (uint)array[index++] << 16;
				a += (uint)array[index++] << 24;
				
				b += array[index++];
				b += (uint)array[index++] << 8;
				b += (uint)array[index++] << 16;
				b += (uint)array[index++] << 24;
				
				c += array[index++];
				c += (uint)array[index++] << 8;
				c += (uint)array[index++] << 16;
				c += (uint)array[index++] << 24;
				
				a -= c;  a ^= c << 4 | c >> 28;  c += b;
				b -= a;  b ^= a << 6 | a >> 26;  a += c;
				c -= b;  c ^= b << 8 | b >> 24;  b += a;
				a -= c;  a ^= c << 16 | c >> 16;  c += b;
				b -= a;  b ^= a << 19 | a >> 13;  a += c;
				c -= b;  c ^= b << 4 | b >> 28;  b += a;
				
				length -= 12;
			}
			
			UpdateUnhandled(index);
		}

		/// <summary>
		/// Copies the bytes from index onward into whichever temp buffer is not the current
		/// carry-over (Array1), because the copy reads the old carry-over through m_array while
		/// writing. On the first call Array1 is null, so m_tmp1 is used.
		/// </summary>
		private void UpdateUnhandled(int index)
		{
			m_unhandled = m_array.Array1 == m_tmp1 ? m_tmp2 : m_tmp1;
			int length = m_array.Length - index;
			for (int i = 0; i < length; i++)
				m_unhandled[i] = m_array[index + i];
			m_unhandledLength = length;
		}

		/// <summary>
		/// Applies the same tail and final mix as JenkinsHash to the carry-over. It adds the tail
		/// into a, b and c in place, so call it once, after the last Update.
		/// </summary>
		public ulong GetHash()
		{
			int index = m_unhandledLength - 1;
			int length = m_unhandledLength;
			byte[] bytes = m_unhandled;
			switch (length)
			{
				case 12: c += (uint)bytes[index--] << 24; goto case 11;
				case 11: c += (uint)bytes[index--] << 16; goto case 10;
				case 10: c += (uint)bytes[index--] << 8; goto case 9;
				case 9: c += bytes[index--]; goto case 8;
				case 8: b += (uint)bytes[index--] << 24; goto case 7;
				case 7: b += (uint)bytes[index--] << 16; goto case 6;
				case 6: b += (uint)bytes[index--] << 8; goto case 5;
				case 5: b += bytes[index--]; goto case 4;
				case 4: a += (uint)bytes[index--] << 24; goto case 3;
				case 3: a += (uint)bytes[index--] << 16; goto case 2;
				case 2: a += (uint)bytes[index--] << 8; goto case 1;
				case 1: a += bytes[index--]; break;
				case 0: return ((ulong)c << 32) + b;
			}
			
			c ^= b; c -= b << 14 | b >> 18;
			a ^= c; a -= c << 11 | c >> 21;
			b ^= a; b -= a << 25 | a >> 7;
			c ^= b; c -= b << 16 | b >> 16;
			a ^= c; a -= c << 4 | c >> 28;
			b ^= a; b -= a << 14 | a >> 18;
			c ^= b; c -= b << 24 | b >> 8;
			
			return ((ulong)c << 32) + b;
		}

		/// <summary>
		/// Read-only view that indexes two arrays as one: positions below arr1Length come from arr1
		/// and the rest from arr2 shifted down. Only the given lengths count, not the arrays' full
		/// sizes.
		/// </summary>
		private class ArrayConcat
		{
			private byte[] arr1;
			private int arr1Length;
			private byte[] arr2;
			private int arr2Length;

			public ArrayConcat() {}

			public void init(byte[] arr1, int arr1Length, byte[] arr2, int arr2Length)
			{
				this.arr1 = arr1;
				this.arr1Length = arr1Length;
				this.arr2 = arr2;
				this.arr2Length = arr2Length;
			}

			public int Length { get { return arr1Length + arr2Length; } }
			public byte this[int i] { get { return i < arr1Length ? arr1[i] : arr2[i - arr1Length]; } }
			public byte[] Array1 { get { return arr1; } }
		}
	}

	/// <summary>
	/// Divides x and z by 100 movement units per tile and drops y. C# integer division truncates
	/// toward zero, so (250, 0, 730) gives tile (2, 7) and an x of -50 gives 0, not -1.
	/// </summary>
	public static IntVector2 GetTileFromMovementGrid(IntVector3 pos)
	{
		return new IntVector2(pos.x / 100, pos.z / 100);
	}

	/// <summary>
	/// Scales movement units to world units by 1/100 on every axis, so (250, 0, 730) becomes (2.5,
	/// 0, 7.3).
	/// </summary>
	public static Vector3 GetWorldVector(IntVector3 moveVec)
	{
		return new Vector3((float)moveVec.x, (float)moveVec.y, (float)moveVec.z) / 100.0f;
	}

	/// <summary>
	/// Rasterizes the segment with an integer form of Xiaolin Wu's line algorithm, where 100 units
	/// make one tile, and lists the tile on each side of the line at every column. The returned
	/// list is the shared s_tilesTouchingLineList, capped at s_tilesTouchingLineListMax entries and
	/// overwritten by the next call. Tiles are not de-duplicated, so a short segment whose
	/// endpoints round to the same column can list a tile twice.
	/// </summary>
	public static List<IntVector2> GetTilesTouchingLine(IntVector2 start, IntVector2 end)
	{
		if (s_tilesTouchingLineList == null)
			s_tilesTouchingLineList = new List<IntVector2>(s_tilesTouchingLineListMax);
		
		s_tilesTouchingLineList.Clear();
		// Counts the entries plot adds, so the cap check does not depend on the list; it matches
		// the list's Count because the list was just cleared.
		int internalTileCount = 0;

		// Moves both endpoints back by half a tile so ipart and round work on tile-centred
		// coordinates; plot adds the 50 back before dividing by 100 to get tile indices.
		start.x -= 50;
		start.y -= 50;
		end.x -= 50;
		end.y -= 50;
		// Records one tile. c is the coverage weight and is only used to drop entries whose weight
		// is negative, so zero-weight tiles are still listed; nothing is added once the cap is
		// reached.
		Action<int, int, int> plot = (x, y, c) =>
		{
			if (c < 0 || internalTileCount >= s_tilesTouchingLineListMax)
			{
				return;
			}

			x = (x + 50) / 100;
			y = (y + 50) / 100;
		
			s_tilesTouchingLineList.Add(new IntVector2(x, y));
			internalTileCount++;
		};
		// Fixed-point helpers at 100 units per tile: ipart keeps the whole-tile part, round goes
		// to the nearest multiple of 100, fpart is the remainder and rfpart its complement. C# %
		// keeps the sign of x, so for negative x ipart rounds toward zero and fpart is negative.
		Func<int, int> ipart = (int x) => { return x - (x % 100); };
		Func<int, int> round = (int x) => { return ipart(x + 50); };
		Func<int, int> fpart = (int x) => { return x % 100; };
		Func<int, int> rfpart = (int x) => { return 100 - fpart(x); };
		
		// A steep line swaps x and y so the loop always steps along the longer axis; the plot
		// calls swap the coordinates back.
		bool steep = Math.Abs(end.y - start.y) > Math.Abs(end.x - start.x);
		
		if (steep)
		{
			var temp = start.x;
			start.x = start.y;
			start.y = temp;
			
			temp = end.x;
			end.x = end.y;
			end.y = temp;
		}
		
		// Orders the endpoints so x increases, which the column loop below needs.
		if (start.x > end.x)
		{
			var temp = start.x;
			start.x = end.x;
			end.x = temp;
			
			temp = start.y;
			start.y = end.y;
			end.y = temp;
		}
		
		int dx = end.x - start.x;
		int dy = end.y - start.y;
		
		// After the swaps, dx is zero only when both endpoints are the same point, and that case
		// returns the cleared, empty list.
		if (dx == 0)
		{
			return s_tilesTouchingLineList;
		}
		
		// Slope scaled by 100 and truncated: dx 300 and dy 100 give 33, so y gains 33 units per
		// 100-unit column.
		int gradient = dy * 100 / dx;

		// handle first endpoint
		int xend = round(start.x);
		// y where the line crosses the rounded first column, from the scaled gradient; xgap is the
		// share of that column the segment covers.
		int yend = start.y + gradient * (xend - start.x) / 100;
		int xgap = rfpart(start.x + 50);
		int xpxl1 = xend;
		int ypxl1 = ipart(yend);

		if (steep)
		{
			plot(ypxl1, xpxl1, (rfpart(yend) * xgap) / 100);
			plot(ypxl1 + 100, xpxl1, (fpart(yend) * xgap) / 100);
		}
		else
		{
			plot(xpxl1, ypxl1, (rfpart(yend) * xgap) / 100);
			plot(xpxl1, ypxl1 + 100, (fpart(yend) * xgap) / 100);
		}

		// intery is y at the first interior column and is advanced by gradient at each step of the
		// main loop.
		int intery = yend + gradient;

		// handle second endpoint
		xend = round(end.x);
		yend = end.y + gradient * (xend - end.x) / 100;
		// The second endpoint uses fpart rather than rfpart for xgap because the segment covers
		// the left part of its last column.
		xgap = fpart(end.x + 50);
		int xpxl2 = xend;
		int ypxl2 = ipart(yend);

		if (steep)
		{
			plot(ypxl2, xpxl2, (rfpart(yend) * xgap) / 100);
			plot(ypxl2 + 100, xpxl2, (fpart(yend) * xgap) / 100);
		}
		else
		{
			plot(xpxl2, ypxl2, (rfpart(yend) * xgap) / 100);
			plot(xpxl2, ypxl2 + 100, (fpart(yend) * xgap) / 100);
		}

		// main loop
		for (var x = xpxl1 + 100; x <= xpxl2 - 100; x=x+100)
		{
			// Interior columns run from one tile past the first endpoint to one tile before the
			// second; at each, the tile holding intery and the one above it are both listed.
			if (steep)
			{
				plot(ipart(intery), x, rfpart(intery));
				plot(ipart(intery) + 100, x, fpart(intery));
			}
			else
			{
				plot(x, ipart(intery), rfpart(intery));
				plot(x, ipart(intery) + 100, fpart(intery));
			}
			
			intery += gradient;
		}

		return s_tilesTouchingLineList;
	}

	// Returns ms time of collision
	public static bool SegmentIntersection(IntVector2 start1, IntVector2 end1, IntVector2 start2, IntVector2 end2, out int timeInMs)
	{
		// Writes each segment as A*x + B*y = C and solves the pair with Cramer's rule. det is zero
		// for parallel or collinear segments, including a zero-length first segment, and all of
		// these return false. The output is the distance from start1 to the crossing in
		// thousandths of segment 1's length: (0,0)-(100,0) against (30,-10)-(30,10) gives det
		// 2000, crossing (30,0) and a time of 300.
		IntVector2 intersection = IntVector2.Zero;
		timeInMs = 0;

		int A1 = end1.y - start1.y;
		int B1 = start1.x - end1.x;
		int C1 = A1 * start1.x + B1 * start1.y;
		int A2 = end2.y - start2.y;
		int B2 = start2.x - end2.x;
		int C2 = A2 * start2.x + B2 * start2.y;
		int det = A1 * B2 - A2 * B1;

		// Check if wall lines are parallel
		if (det == 0)
			return false;

		// Lines intersection point
		intersection.x = (B2 * C1 - B1 * C2) / det;
		// Both coordinates of the crossing are truncated toward zero by integer division before
		// the range test.
		intersection.y = (A1 * C2 - A2 * C1) / det;

		// Check if intersection is along the segments
		if (intersection.x < Math.Min(start1.x, end1.x) ||
			intersection.x > Math.Max(start1.x, end1.x) ||
			intersection.y < Math.Min(start1.y, end1.y) ||
			intersection.y > Math.Max(start1.y, end1.y) ||
			intersection.x < Math.Min(start2.x, end2.x) ||
			intersection.x > Math.Max(start2.x, end2.x) ||
			intersection.y < Math.Min(start2.y, end2.y) ||
			intersection.y > Math.Max(start2.y, end2.y))
			return false;

		// Scales the ratio of distance travelled to segment length by 1000, so 0 is at start1 and
		// 1000 at end1.
		timeInMs = MathI.Sqrt((intersection - start1).sqrMagnitude) * 1000 / MathI.Sqrt((end1 - start1).sqrMagnitude);
		return true;
	}

	/// <summary>
	/// Tests a-b against each of the four box edges and keeps the smallest time, so the reported
	/// hit is the edge reached first from a. A segment lying wholly inside the box crosses no edge
	/// and returns false, with the time left at int.MaxValue.
	/// </summary>
	public static bool BoundsSegmentIntersection(IntVector2 a, IntVector2 b, IntBounds bounds, out int collisionTimeInMs)
	{
		bool collision = false;
		collisionTimeInMs = int.MaxValue;
		int t;
		
		IntVector2 boundsMin = bounds.Min;
		IntVector2 boundsMax = bounds.Max;
		// Corners go Min, (Min.x, Max.y), Max, (Max.x, Min.y), so the four pairs below trace the
		// whole outline.
		IntVector2 topLeft = boundsMin;
		IntVector2 topRight = new IntVector2(boundsMin.x, boundsMax.y);
		IntVector2 bottomRight = boundsMax;
		IntVector2 bottomLeft = new IntVector2(boundsMax.x, boundsMin.y);

		if (SegmentIntersection(a, b, topLeft, topRight, out t) && t < collisionTimeInMs)
		{
			collision = true;
			collisionTimeInMs = t;
		}
		if (SegmentIntersection(a, b, topRight, bottomRight, out t) && t < collisionTimeInMs)
		{
			collision = true;
			collisionTimeInMs = t;
		}
		if (SegmentIntersection(a, b, bottomRight, bottomLeft, out t) && t < collisionTimeInMs)
		{
			collision = true;
			collisionTimeInMs = t;
		}
		if (SegmentIntersection(a, b, bottomLeft, topLeft, out t) && t < collisionTimeInMs)
		{
			collision = true;
			collisionTimeInMs = t;
		}
		
		return collision;
	}

	/// <summary>
	/// Sweeps b1 against b2 using their relative motion over one step and reports the entry time in
	/// thousandths of that step. A quick overlap test on the swept area comes first; then, for each
	/// axis, the times to reach the near and far faces are compared. It returns false when the axis
	/// intervals miss, when the boxes already overlap on both axes at the start, or when entry
	/// falls after the step.
	/// </summary>
	public static bool SweptBoundsIntersection(IntBounds b1, IntVector2 b1Delta, IntBounds b2, IntVector2 b2Delta, out int collisionTimeInMs)
	{
		collisionTimeInMs = 0;
		
		// Get the time difference in the speeds
		IntVector2 adjustedDelta = b1Delta - b2Delta;
		
		// Figure out the bounds for the area that the first bounds will travel given the amount it travels (expanded if x or y delta < 0) and delta
		IntBounds bounds1DeltaBounds = new IntBounds
		{
			position = new IntVector2(adjustedDelta.x > 0 ? b1.position.x : b1.position.x + adjustedDelta.x, adjustedDelta.y > 0 ? b1.position.y : b1.position.y + adjustedDelta.y),
			extents = new IntVector2(b1.extents.x + Math.Abs(adjustedDelta.x), b1.extents.y + Math.Abs(adjustedDelta.y))
		};

		// If expanded bounds doesn't intersect with the opposing bounds, no collision
		if (!bounds1DeltaBounds.Intersects(b2))
			return false;

		// Compute the distances from the bounds edges to the updated
		IntVector2 near;
		IntVector2 far;
		
		// near is the gap to close before the boxes touch on that axis and far the gap until they
		// separate again, both picked by the direction of motion; b1 spanning x 0..10 moving +40
		// toward b2 spanning 20..30 gives near 10 and far 30.
		if(adjustedDelta.x > 0)
		{
			near.x = b2.Min.x - b1.Max.x;
			far.x = b2.Max.x - b1.Min.x;
		}
		else
		{
			near.x = b2.Max.x - b1.Min.x;
			far.x = b2.Min.x - b1.Max.x;
		}

		if(adjustedDelta.y > 0.0f)
		{
			near.y = b2.Min.y - b1.Max.y;
			far.y = b2.Max.y - b1.Min.y;
		}
		else
		{
			near.y = b2.Max.y - b1.Min.y;
			far.y = b2.Min.y - b1.Max.y;
		}

		// Compute how long we have left to travel before they collide
		IntVector2 tNear;
		IntVector2 tFar;

		// A zero delta on an axis makes that axis unbounded in time, so only the other axis
		// decides the entry and exit times.
		if (adjustedDelta.x == 0)
		{
			tNear.x = int.MinValue;
			tFar.x = int.MaxValue;
		}
		else
		{
			// Times are in thousandths of the step: near 10 with delta 40 meets at 250, and far 30
			// parts at 750.
			tNear.x = near.x * 1000 / adjustedDelta.x;
			tFar.x = far.x * 1000 / adjustedDelta.x;
		}
		
		if (adjustedDelta.y == 0)
		{
			tNear.y = int.MinValue;
			tFar.y = int.MaxValue;
		}
		else
		{
			tNear.y = near.y * 1000 / adjustedDelta.y;
			tFar.y = far.y * 1000 / adjustedDelta.y;
		}

		// Latest entry time
		int tMin = Mathf.Max(tNear.x, tNear.y);
		// Earliest exit time
		int tMax = Mathf.Min(tFar.x, tFar.y);

		// If the far time is less than the near time there is no collision
		if (tMin > tMax)
			return false;

		// If we're already intersecting in both dimensions exactly over top of each other, we don't need the swept collision
		if (tNear.x < 0 && tNear.y < 0)
			return false;

		// If the final collision time is more than the time left, no need to collide
		if (tNear.x > 1000 || tNear.y > 1000)
			return false;

		// Continuing the example with no y motion: tMin is 250, tMax 750 and tNear.y int.MinValue,
		// so the result is true with 250.
		collisionTimeInMs = tMin;
		return true;
	}

	/// <summary>
	/// Extension method that rescales only x and y of localScale to fit maxSize, keeping their
	/// ratio; z is untouched. With shrinkOnly, (4, 2) in a (2, 2) box becomes (2, 1), and a scale
	/// already inside is left alone. Without it both passes always run and the y pass runs last, so
	/// y always ends equal to maxSize.y and x takes whatever the ratio gives.
	/// </summary>
	public static void FitKeepingRatio(this Transform transform, Vector2 maxSize, bool shrinkOnly = true)
	{
		Vector2 newScale = transform.localScale;

		// Scale in X dimension, moving Y with it
		if (newScale.x > maxSize.x || !shrinkOnly)
		{
			float xRatio = maxSize.x / newScale.x;
			newScale.x = maxSize.x;
			newScale.y *= xRatio;
		}

		// Scale in Y dimension, moving X with it
		if (newScale.y > maxSize.y || !shrinkOnly)
		{
			float yRatio = maxSize.y / newScale.y;
			newScale.y = maxSize.y;
			newScale.x *= yRatio;
		}

		Vector3 slotScale = transform.localScale;
		slotScale.x = newScale.x;
		slotScale.y = newScale.y;

		transform.localScale = slotScale;
	}

	/// <summary>
	/// Binds data items to the parent's children by position. Child i is reused for item i, new
	/// children are cloned from prefab once the existing ones run out, and leftover children are
	/// deactivated rather than destroyed so a later call can reuse them. Reused children must carry
	/// a T component, and initFunction gets the item, the data and its index.
	/// </summary>
	public static void PopulateGrid<D, T>(Transform parentTransform, T prefab, IEnumerable<D> data, Action<T, D, int> initFunction) where T : MonoBehaviour
	{
		// track using the transform from the grid and not using a separate list
		int transformIndex = parentTransform.childCount;
		int dataIndex = 0;
		
		foreach (D d in data)
		{
			T item;
			Transform trans;
			
			// instantiate if the item doesn't exist
			if (dataIndex == transformIndex)
			{
				item = (T)GameObject.Instantiate(prefab);
				trans = item.transform;
				
				// Assigning parent keeps the world transform, so scale and position are reset to
				// local defaults right after.
				trans.parent = parentTransform;
				trans.localScale = Vector3.one;
				trans.localPosition = Vector3.zero;
				trans.name = transformIndex.ToString();
				
				transformIndex++;
			}
			else
			{
				trans = parentTransform.GetChild(dataIndex);
				item = trans.GetComponent<T>();
			}
			
			// Reactivates children that an earlier call with more items had switched off.
			item.gameObject.SetActive(true);
			initFunction(item, d, dataIndex);
			
			dataIndex++;
		}
		
		// Deactivate remaining children
		while (dataIndex < transformIndex)
		{
			Transform trans = parentTransform.GetChild(dataIndex);
			trans.gameObject.SetActive(false);
			
			dataIndex++;
		}
	}
	
	/// <summary>
	/// Same reuse scheme as PopulateGrid, but a new child is cloned from prefab[index %
	/// prefab.Length], so with two prefabs items 0, 1, 2 use prefabs 0, 1, 0. Reused children keep
	/// whatever prefab they were made from, and the array must not be empty once a new child is
	/// needed.
	/// </summary>
	public static void PopulateAlternatingGrid<D, T>(Transform parentTransform, T[] prefab, IEnumerable<D> data, Action<T, D, int> initFunction) where T : MonoBehaviour
	{
		// track using the transform from the grid and not using a separate list
		int transformIndex = parentTransform.childCount;
		int dataIndex = 0;
		int numPrefabs = prefab.Length;

		foreach (D d in data)
		{
			T item;
			Transform trans;
			
			// instantiate if the item doesn't exist
			if (dataIndex == transformIndex)
			{
				item = (T) GameObject.Instantiate(prefab[dataIndex % numPrefabs]);
				trans = item.transform;
				
				trans.parent = parentTransform;
				trans.localScale = Vector3.one;
				trans.localPosition = Vector3.zero;
				trans.name = transformIndex.ToString();
				
				transformIndex++;
			}
			else
			{
				trans = parentTransform.GetChild(dataIndex);
				item = trans.GetComponent<T>();
			}
			
			item.gameObject.SetActive(true);
			initFunction(item, d, dataIndex);
			
			dataIndex++;
		}
		
		// Deactivate remaining children
		while (dataIndex < transformIndex)
		{
			Transform trans = parentTransform.GetChild(dataIndex);
			trans.gameObject.SetActive(false);
			
			dataIndex++;
		}
	}

	/// <summary>
	/// Variant for parents whose children are not all T. Children without a T are skipped, so each
	/// data item binds to the next child that has one, and the index passed to initFunction is that
	/// child's position, not the item's count. When the data runs out, remaining children with a T
	/// are deactivated and the others are left untouched.
	/// </summary>
	public static void PopulateMixedGrid<D, T>(Transform parentTransform, T prefab, IEnumerable<D> data, Action<T, D, int> initFunction) where T : MonoBehaviour
	{
		// track using the transform from the grid and not using a separate list
		int transformIndex = parentTransform.childCount;
		int dataIndex = 0;
		
		foreach (D d in data)
		{
			T item = null;
			
			// Walks forward until a child with a T is found or a new one is created, which always
			// has one; dataIndex ends one past the child used, hence dataIndex - 1 below.
			while (item == null)
			{
				Transform trans;
				
				// instantiate if the item doesn't exist
				if (dataIndex == transformIndex)
				{
					item = (T)GameObject.Instantiate(prefab);
					trans = item.transform;
					
					trans.parent = parentTransform;
					trans.localScale = Vector3.one;
					trans.localPosition = Vector3.zero;
					trans.name = transformIndex.ToString();
					
					transformIndex++;
				}
				else
				{
					trans = parentTransform.GetChild(dataIndex);
					item = trans.GetComponent<T>();
				}
				
				dataIndex++;
			}
			
			item.gameObject.SetActive(true);
			initFunction(item, d, dataIndex - 1);
		}
		
		// Deactivate remaining children
		while (dataIndex < transformIndex)
		{
			Transform trans = parentTransform.GetChild(dataIndex);
			T incompatibleItem = trans.GetComponent<T>();
			
			if (incompatibleItem != null)
			{
				incompatibleItem.gameObject.SetActive(false);
			}
			
			dataIndex++;
		}
	}
	
	/// <summary>
	/// Object.Destroy is deferred to the end of the frame, so iterating the children while
	/// destroying them is allowed, but the children and childCount stay in place until then.
	/// </summary>
	public static void DestroyAllChildren(Transform parent)
	{
		foreach (Transform child in parent)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Looks the banner up by id in the guild client data and applies its icon and banner sprites
	/// and colours; with no matching id both sprites are left unchanged.
	/// </summary>
	public static void SetupGuildIcon(uint guildIconId, UISprite iconSprite, UISprite bannerSprite)
	{
		foreach (GuildClientData.GuildBannerData banner in GameManager.GuildClientData.banners)
		{
			if (banner.id == guildIconId)
			{
				iconSprite.spriteName = banner.icon;
				bannerSprite.spriteName = banner.banner;
				
				// The stored colours are 24-bit RGB; shifting left by 8 puts them in the top three
				// bytes that NGUIMath.IntToColor reads as red, green and blue, leaving alpha at 0,
				// which is then forced to opaque.
				Color tempColorRGB = NGUIMath.IntToColor(banner.iconColor << 8);
				tempColorRGB.a = 1.0f;
				iconSprite.color = tempColorRGB;
				
				tempColorRGB = NGUIMath.IntToColor(banner.bannerColor << 8);
				tempColorRGB.a = 1.0f;
				bannerSprite.color = tempColorRGB;
				
				break;
			}
		}
	}

	/// <summary>
	/// Short form: true picks the VictorySmall sprite and false the Default one.
	/// </summary>
	public static string GetCreatureSpriteName(string creature, bool getSmallIcon = false)
	{
		return GetCreatureSpriteName(creature, getSmallIcon ? CreatureSpriteType.VictorySmall : CreatureSpriteType.Default);
	}
	
	/// <summary>
	/// Builds a sprite name from a prefix per sprite type plus the creature key. A null or empty
	/// key gives an empty string, and imp has one fixed name for every type. The event from
	/// BundleManager.CurrentEventForCreatureModels can swap in a different model name first.
	/// Immortals use the lower-cased full name; others get creature_ plus StripPrefabName, so
	/// ftue_goblin_02 with Default becomes icon_creature_goblin.
	/// </summary>
	public static string GetCreatureSpriteName(string creature, CreatureSpriteType spriteType)
	{
		if (string.IsNullOrEmpty(creature))
		{
			return string.Empty;
		}

		// imps
		if (creature == "imp")
		{
			return @"icon_store_imps";
		}

		ScheduledEventData.ScheduledEvent creatureModel = BundleManager.CurrentEventForCreatureModels;
		if (creatureModel != null && creatureModel.creature_models.ContainsKey(creature))
		{
			// format and already handles ftue prefix
			creature = creatureModel.creature_models[creature].model_name;
		}
		
		// icon_creature_%s, icons_crop_creature_%s, icons_deployable_goblin_tek_miner
		string spritePrefix = string.Empty;

		switch (spriteType)
		{
			case CreatureSpriteType.Default: spritePrefix = @"icon_"; break;
			case CreatureSpriteType.VictorySmall: spritePrefix = @"icons_used_"; break;
			case CreatureSpriteType.Cropped: spritePrefix = @"icons_crop_"; break;
			case CreatureSpriteType.Deployable: spritePrefix = @"icons_deployable_"; break;
		}

		// legacy dehardcode immortals
		if (Creature.IsImmortalByName(creature))
		{
			return spritePrefix + creature.ToLower();
		}

		return spritePrefix + @"creature_" + DkUtil.StripPrefabName(creature);
	}

	/// <summary>
	/// Prefix per sprite type plus the stripped spell key; CroppedMedium also appends _med, so
	/// ftue_bolt_01 gives icons_crop_spell_bolt_med. An enum value outside the switch leaves the
	/// prefix empty.
	/// </summary>
	public static string GetSpellSpriteName(string spell, SpellSpriteType spriteType = SpellSpriteType.Default)
	{
		// icon_spell_%s, icons_deployable_spells_%s, icons_rcrop_spells_%s
		string spritePrefix = string.Empty;
		string postSpriteName = string.Empty;

		switch (spriteType)
		{
			case SpellSpriteType.Default: spritePrefix = @"icon_spell_"; break;
			case SpellSpriteType.VictorySmall: spritePrefix = @"icons_used_spell_"; break;
			case SpellSpriteType.Deployable: spritePrefix = @"icons_deployable_spells_"; break;
			case SpellSpriteType.CroppedMedium: spritePrefix = @"icons_crop_spell_"; postSpriteName = @"_med"; break;
		}

		return spritePrefix + DkUtil.StripPrefabName(spell) + postSpriteName;
	}

	/// <summary>
	/// Uses the enum name lower-cased with every bt_ removed, so BT_DIVINE_FOCUS gives
	/// icon_boost_divine_focus; values that are not declared members fall back to the divine focus
	/// icon.
	/// </summary>
	public static string GetBoostSpriteName(BoostType bt)
	{
		if (Enum.IsDefined(typeof(BoostType), bt))
		{
			return @"icon_boost_" + bt.ToString().ToLower().Replace("bt_", string.Empty);
		}
		else
		{
			return @"icon_boost_divine_focus";
		}
	}

	public static string GetPerkSpriteName(string perk)
	{
		return @"icon_guilds_perk_" + perk.ToLower();
	}
	
	/// <summary>
	/// Same scheme upper-cased for the string key, so BT_FIRST_STRIKE gives BOOST_FIRST_STRIKE;
	/// undeclared values give BOOST_COMBO.
	/// </summary>
	public static string GetBoostTitle(BoostType bt)
	{
		if (Enum.IsDefined(typeof(BoostType), bt))
		{
			return @"BOOST_" + bt.ToString().ToUpper().Replace("BT_", string.Empty);
		}
		else
		{
			return @"BOOST_COMBO";
		}
	}

	/// <summary>
	/// Looks up STORE_&lt;baseName&gt;_TITLE in the store string table.
	/// </summary>
	public static string CreateShopTitleName(string baseName)
	{
		return StringTables.Store[string.Concat("STORE_", baseName, "_TITLE")];
	}
	
	/// <summary>
	/// Lists (stat icon sprite, bonus) pairs for every type the boost has, with bonuses taken from
	/// the core boost data. Abundant growth adds three pairs, types without a case add nothing, and
	/// the order follows boost.GetTypes(); GetBoostDisplayValue searches this list by sprite name.
	/// </summary>
	public static List<Tuple<string, int>> GetBoostPerkIconData(Boost boost)
	{
		List<Tuple<string, int>> iconDataList = new List<Tuple<string, int>>();
		
		// fill up boost perk icon data
		BoostData boostData = GameManager.CoreData.Boosts;
		
		foreach (BoostType bt in boost.GetTypes())
		{
			switch (bt)
			{
				case BoostType.BT_FORTIFICATION:
				{
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.Hp), boostData.fortification.minion_hp_bonus));
					break;
				}
				case BoostType.BT_FIRST_STRIKE:
				{
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.Damage), boostData.first_strike.minion_dmg_bonus));
					break;
				}
				case BoostType.BT_ABUNDANT_GROWTH:
				{
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.Gold), boostData.resources.bonus));
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.Stone), boostData.resources.bonus));
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.Gems), boostData.gems.bonus));
					break;
				}
				case BoostType.BT_DIVINE_FOCUS:
				{
					iconDataList.Add(new Tuple<string, int>(GetBoostBonusIconSpriteName(BoostBonusIcon.CombatPoints), boostData.battle_point.bonus));
					break;
				}
				default: { break; } // other boosts don't need perk icon definitions here
			}
		}
		
		return iconDataList;
	}
	
	/// <summary>
	/// Lays the grid out first, then shifts it left by half the span between the first and last
	/// cell centres, so 3 items with cellWidth 100 put it at x = -100; y and z are kept.
	/// </summary>
	public static void CenterGridHorizontally(UIGrid grid, int itemCount)
	{
		Transform gridTransform = grid.transform;
		Vector3 gridTransformParentPosition = gridTransform.localPosition;
		grid.Reposition();

		gridTransformParentPosition.x = -((itemCount - 1) * grid.cellWidth / 2.0f);
		gridTransform.localPosition = gridTransformParentPosition;
	}
	
	/// <summary>
	/// One star each for at least 51 percent damage, for destroying the heart and for 100 percent:
	/// 75 percent without the heart gives 1, a full clear with the heart gives 3, and the heart
	/// alone under 51 percent still gives 1.
	/// </summary>
	public static int CalculateStars(uint damagePercent, bool heartDestroyed)
	{
		int stars = 0;
		if (damagePercent >= 51)
			stars++;
		if (heartDestroyed)
			stars++;
		if (damagePercent >= 100)
			stars++;
		return stars;
	}
	
	/// <summary>
	/// Rounds up to whole seconds and builds the text from the smallest unit upward, prepending
	/// minutes, hours and days, each taken modulo the next unit and skipped when zero; 3726 seconds
	/// gives the hours, minutes and seconds formats for 1, 2 and 6. With showSeconds off, seconds
	/// are dropped rather than rounded into minutes, and anything under a minute shows as one
	/// minute, so both 90 and 0 give one minute.
	/// </summary>
	public static string FormatTimerTextS(float timeLeft, bool showSeconds = true)
	{
		int ceilingTotalSeconds = (int)Mathf.Ceil(timeLeft);
		if (showSeconds && ceilingTotalSeconds == 0)
		{
			return StringTables.Ui["TIMER_FORMAT_SECONDS", 0];
		}

		StringBuilder sb = new StringBuilder();
		
		int seconds = ceilingTotalSeconds % 60;
		if (showSeconds && seconds != 0)
		{
			sb.Insert(0, StringTables.Ui["TIMER_FORMAT_SECONDS", seconds]);
		}
		
		int totalMinutes = ceilingTotalSeconds / 60;
		if (!showSeconds && totalMinutes == 0)
		{
			totalMinutes = 1;
		}

		if (totalMinutes > 0)
		{
			int minutes = totalMinutes % 60;
			if (minutes != 0)
			{
				if (sb.Length > 0)
				{
					sb.Insert(0, ' ');
				}
				sb.Insert(0, StringTables.Ui["TIMER_FORMAT_MINUTES", minutes]);
			}
		}
		
		int totalHours = totalMinutes / 60;
		if (totalHours > 0)
		{
			int hours = totalHours % 24;
			if (hours != 0)
			{
				if (sb.Length > 0)
				{
					sb.Insert(0, ' ');
				}
				sb.Insert(0, StringTables.Ui["TIMER_FORMAT_HOURS", hours]);
			}
		}
		
		int days = totalHours / 24;
		if (days > 0)
		{
			if (sb.Length > 0)
			{
				sb.Insert(0, ' ');
			}
			sb.Insert(0, StringTables.Ui["TIMER_FORMAT_DAYS", days]);
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Same formatting for a whole-second count, converted through float.
	/// </summary>
	public static string FormatTimerTextS(uint timeLeft, bool showSeconds = true)
	{
		return FormatTimerTextS((float)timeLeft, showSeconds);
	}
	
	public static string FormatTimerTextMS(long timeLeft, bool showSeconds = true)
	{
		// convert to seconds and call the next function
		return FormatTimerTextS(timeLeft / 1000.0f, showSeconds);
	}

	/// <summary>
	/// places is how many units to show, counted from the largest unit the value exceeds. Each
	/// threshold passed uses up one place, and at the last place the value is rounded to that unit
	/// and formatted. With places 1, 5000 seconds rounds to one hour; with places 2 it rounds to 83
	/// minutes and shows one hour 23 minutes; with places 3 the full text with seconds is used.
	/// Thresholds are strict, so exactly one hour is rounded in minutes, which still prints as one
	/// hour.
	/// </summary>
	public static string FormatShortTimerTextS(float timeLeft, int places = 1)
	{
		// For values of timeLeft of zero, this will always return at least one place
		if (timeLeft > 86400.0f)
		{
			if (places == 1)
			{
				return FormatTimerTextS(Mathf.RoundToInt(timeLeft / 86400.0f) * 86400.0f);
			}
			else
			{
				places -= 1;
			}
		}
		
		if (timeLeft > (float)DkUtil.c_oneHourS)
		{
			if (places == 1)
			{
				return FormatTimerTextS(Mathf.RoundToInt(timeLeft / DkUtil.c_oneHourS) * DkUtil.c_oneHourS);
			}
			else
			{
				places -= 1;
			}
		}
		
		if (timeLeft > (float)DkUtil.c_oneMinuteS)
		{
			if (places == 1)
			{
				return FormatTimerTextS(Mathf.RoundToInt(timeLeft / DkUtil.c_oneMinuteS) * DkUtil.c_oneMinuteS);
			}
			else
			{
				places -= 1;
			}
		}
		
		return FormatTimerTextS(timeLeft);
	}
	
	public static string FormatShortTimerTextMS(long timeLeft, int places = 1)
	{
		// convert to seconds and call the next function
		return FormatShortTimerTextS(timeLeft / 1000.0f, places);
	}
	
	/// <summary>
	/// The plus format is used only for positive amounts with showSign; zero and negatives always
	/// use the plain number format.
	/// </summary>
	public static string FormatAmountText(int amount, bool showSign = false)
	{
		if (showSign && amount > 0)
		{
			return StringTables.Ui["GENERIC_PLUS_FORMAT", amount];
		}
		return StringTables.Ui["GENERIC_NUMBER_FORMAT", amount];
	}
	
	public static string FormatAmountText(uint amount)
	{
		return StringTables.Ui["GENERIC_NUMBER_FORMAT", amount];
	}

	/// <summary>
	/// Wraps the signed or plain number text in the percent format, so 15 with showSign puts the
	/// plus format of 15 inside the percent format.
	/// </summary>
	public static string FormatAmountPercentText(int amount, bool showSign = false)
	{
		return StringTables.Ui["GENERIC_PERCENT_FORMAT", FormatAmountText(amount, showSign)];
	}

	/// <summary>
	/// Amounts of a million or more are divided by a million and tagged MILLIONS_SHORT, a thousand
	/// or more by a thousand and tagged THOUSANDS_SHORT, and smaller ones are shown in full.
	/// sigFigs -1 leaves the quotient unrounded, while 1234567 with 2 shows 1.2 with the millions
	/// tag. The plus format applies only to positive amounts with showSign, so -2500 shows -2.5
	/// with the thousands tag.
	/// </summary>
	public static string FormatShortAmountText(int amount, bool showSign = false, int sigFigs = -1)
	{
		if (Mathf.Abs(amount) >= 1000000)
		{
			if (!showSign || amount < 0)
			{
				return StringTables.Ui["GENERIC_SHORT_NUMBER_FORMAT", 
				                     RoundToSigFigs(amount / 1000000.0f, sigFigs),
				                     StringTables.Ui["MILLIONS_SHORT"]];
			}
			else
			{
				return StringTables.Ui["GENERIC_SHORT_NUMBER_PLUS_FORMAT", 
				                     RoundToSigFigs(amount / 1000000.0f, sigFigs),
				                     StringTables.Ui["MILLIONS_SHORT"]];
			}
		}
		else if (Mathf.Abs(amount) >= 1000)
		{
			if (!showSign || amount < 0)
			{
				return StringTables.Ui["GENERIC_SHORT_NUMBER_FORMAT", 
				                     RoundToSigFigs(amount / 1000.0f, sigFigs),
				                     StringTables.Ui["THOUSANDS_SHORT"]];
			}
			else
			{
				return StringTables.Ui["GENERIC_SHORT_NUMBER_PLUS_FORMAT", 
				                     RoundToSigFigs(amount / 1000.0f, sigFigs),
				                     StringTables.Ui["THOUSANDS_SHORT"]];
			}
		}
		else
		{
			return FormatAmountText(amount, showSign);
		}
	}

	/// <summary>
	/// Same tiers for unsigned amounts; the thousand threshold is written as c_oneSecondMS, whose
	/// value is 1000.
	/// </summary>
	public static string FormatShortAmountText(uint amount, int sigFigs = -1)
	{
		if (amount >= 1000000)
		{
			return StringTables.Ui["GENERIC_SHORT_NUMBER_FORMAT",
			                     RoundToSigFigs(amount / 1000000.0f, sigFigs),
			                     StringTables.Ui["MILLIONS_SHORT"]];
		}
		else if (amount >= c_oneSecondMS)
		{
			return StringTables.Ui["GENERIC_SHORT_NUMBER_FORMAT",
			                     RoundToSigFigs(amount / 1000.0f, sigFigs),
			                     StringTables.Ui["THOUSANDS_SHORT"]];
		}
		else
		{
			return FormatAmountText(amount);
		}
	}

	/// <summary>
	/// Divides by 10 until the magnitude is at most 1, rounds to figures decimal places, then
	/// scales back and restores the sign: 1234.5 with 2 becomes 0.12345, then 0.12, then 1200.
	/// Magnitudes at or below 1 skip the loop, so figures then counts decimal places, and 0 or
	/// figures &lt;= 0 return the input unchanged.
	/// </summary>
	public static float RoundToSigFigs(float number, int figures)
	{
		if (number == 0 || figures <= 0)
			return number;

		float sign = Mathf.Sign(number);
		number *= sign;

		int scale = 0;
		while (number > 1)
		{
			number /= 10;
			scale++;
		}

		number = (float)System.Math.Round((double)number, figures) * Mathf.Pow(10, scale) * sign;
		return number;
	}

	/// <summary>
	/// Joins names for a message. null stays null, none gives an empty string, one is returned as
	/// is, two go into STORE_EITHER_OR, and more are joined with STORE_LIST_DILIMITER and placed
	/// before the last entry in STORE_EITHER_OR. With more than two, the caller's list is left with
	/// an empty string in place of its last entry.
	/// </summary>
	public static string FormatList(List<string> entries)
	{
		if (entries == null)
		{
			return null;
		}
		
		string value = string.Empty;
		int count = entries.Count;
		
		if (count > 0)
		{
			if (count > 2)
			{
				string last = entries[count - 1];
				// Blanking the last slot leaves the delimiter at the end of the join, and TrimEnd
				// then removes trailing whitespace from it.
				entries[count - 1] = string.Empty;
				
				value = StringTables.Store["STORE_EITHER_OR", string.Join(StringTables.Store["STORE_LIST_DILIMITER"], entries.ToArray()).TrimEnd(), last];
			}
			else if (count == 2)
			{
				value = StringTables.Store["STORE_EITHER_OR", entries[0], entries[1]];
			}
			else
			{
				value = entries[0];
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// Wraps text in NGUI colour markup, so encoding ff0000 and text Hi give [ff0000]Hi[-].
	/// </summary>
	public static string EncodeTextWithColor(string text, string encoding)
	{
		return string.Format(c_ENCODING_FORMAT, encoding, text);
	}
	
	/// <summary>
	/// Filled once from the core creature types minus the exclude list, then the same list instance
	/// is returned every time, so callers must not change it. If core data has no types yet, the
	/// cache stays empty and the next call tries again.
	/// </summary>
	public static List<string> GetTrainableCreatures()
	{
		if (m_trainableCreatures.Count == 0)
		{
			foreach (string creature in GameManager.CoreData.CreatureTypes)
			{
				// pass to a local variable so anonymous delegate can use
				string creatureStr = creature;
				if (Array.Exists(m_excludeCreatures, (string e) => e == creatureStr) == false)
					m_trainableCreatures.Add(creatureStr);
			}
		}
		return m_trainableCreatures;
	}

	/// <summary>
	/// Same caching as GetTrainableCreatures, also dropping every creature that
	/// Creature.IsImmortalByName reports as an immortal.
	/// </summary>
	public static List<string> GetSummonableCreatures()
	{
		if (m_summonableCreatures.Count == 0)
		{
			foreach (string creature in GameManager.CoreData.CreatureTypes)
			{
				// pass to a local variable so anonymous delegate can use
				string creatureStr = creature;
				if (Array.Exists(m_excludeCreatures, (string e) => e == creatureStr) == false &&
					Creature.IsImmortalByName(creatureStr) == false)
					m_summonableCreatures.Add(creatureStr);
			}
		}

		return m_summonableCreatures;
	}

	/// <summary>
	/// The cache holds the immortals the current player owned, or whose tier 0 has a cost, at the
	/// moment of the first call, and it is not rebuilt later. Owned and Unowned build new lists by
	/// checking ownership now, while All returns the cache itself.
	/// </summary>
	public static List<string> GetImmortals(ImmortalType immortalType = ImmortalType.All)
	{
		if (m_immortals.Count == 0)
		{
			foreach (string creature in GameManager.CoreData.CreatureTypes)
			{
				string creatureStr = creature;
				if (Creature.IsImmortalByName(creatureStr))
				{
					CreatureData creatureData = GameManager.CoreData.GetTieredCreatureData(creatureStr).GetTier(0);
					if (GameManager.CurrentPlayer.army.OwnsImmortal(creatureStr) || creatureData.HasCost())
					{
						m_immortals.Add(creatureStr);
					}
				}
			}
		}

		switch (immortalType)
		{
		case ImmortalType.Owned:
			return m_immortals.FindAll(immortal => GameManager.CurrentPlayer.army.OwnsImmortal(immortal));
		case ImmortalType.Unowned:
			return m_immortals.FindAll(immortal => !GameManager.CurrentPlayer.army.OwnsImmortal(immortal));
		default:
			return m_immortals;
		}
	}

	/// <summary>
	/// Checks the given player against the full cached list; a null player gives false and an empty
	/// list gives true.
	/// </summary>
	public static bool PlayerHasAllImmortals(PlayerData player)
	{
		if (player == null)
		{
			return false;
		}

		List<string> immortals = GetImmortals(ImmortalType.All);
		foreach (string immortal in immortals)
		{
			if (!player.army.OwnsImmortal(immortal))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// A separate copy of the summonable list, filled once, so changes to one list do not show up
	/// in the other.
	/// </summary>
	public static List<string> GetDeployableCreatures()
	{
		if (m_deployableCreatures.Count == 0)
		{
			m_deployableCreatures.AddRange(GetSummonableCreatures());
		}

		return m_deployableCreatures;
	}
	
	/// <summary>
	/// Returns a new list of perk names on every call, in core data order.
	/// </summary>
	public static List<string> GetPerks()
	{
		List<string> perks = new List<string>();
		
		foreach (PerkData perk in GameManager.CoreData.GuildPerks.perks)
		{
			perks.Add(perk.name);
		}
		
		return perks;
	}

	/// <summary>
	/// Builds CREATURE_&lt;key&gt; with every ftue_ removed, so tutorial variants use the normal
	/// display name.
	/// </summary>
	public static string GetCreatureDisplayName(string creature)
	{
		return StringTables.Creature[@"CREATURE_" + creature.Replace("ftue_", string.Empty)];
	}

	public static string GetBuildingDisplayName(string building)
	{
		return StringTables.Building[string.Concat(@"BUILDING_", building)];
	}

	/// <summary>
	/// SPELL_ plus the key with every ftue_ removed.
	/// </summary>
	public static string GetSpellDisplayName(string spell)
	{
		return StringTables.Spell[@"SPELL_" + spell.Replace("ftue_", string.Empty)];
	}
	
	public static int GetSpellDisplayTier(string spell)
	{
		// currently spells do not support multiple tiers for research, so base everything at 1 since
		// research happens at caster level 0
		return GameManager.CurrentPlayer.GetSpellTier(spell) + 1;
	}

	/// <summary>
	/// HELP_BRIEF_ plus the key with every ftue_ removed.
	/// </summary>
	public static string GetSpellBriefHelpText(string spell)
	{
		return StringTables.Spell[@"HELP_BRIEF_" + spell.Replace("ftue_", string.Empty)];
	}

	public static string GetAchievementDisplayName(string achievement)
	{
		return StringTables.Achievement[@"ACHIEVEMENT_" + achievement];
	}

	public static string GetChallengeDisplayName(string challenge)
	{
		// Challenge keys are used as given, with _TITLE appended.
		return StringTables.Challenges[challenge + @"_TITLE"];
	}
	
	// default is to write forwards or with an appended <_PLURAL>
	public static void PluralizeKey(ref string baseKey)
	{
		baseKey = baseKey + @"_PLURAL";
	}

	/// <summary>
	/// Builds the key from the enum name minus its first three characters, so AE_TRAIN_BY_CREATURE
	/// becomes TRAIN_BY_CREATURE. A _BY_ name sends param1 through a second table named after the
	/// part following _BY_: with param1 goblin it looks up CREATURE_GOBLIN in the creature table
	/// and shortens the key to TRAIN. The outer string gets the formatted value and that inner text
	/// as arguments.
	/// </summary>
	public static string GetAchievementText(AchievementsData.Achievement achievement, int value)
	{
		string innerKey = null;

		// only pluralize if the type is registered to be and if the count is greater than 1 (this applies to static string tables as well)
		bool pluralize = DKConsts.c_PLURALIZABLE_ACHIEVEMENTS.Contains(achievement.type) && value > 1;
		
		// access achievement stable based on 'live' key
		string tableKey = achievement.type.ToString().Substring(3);
		if (tableKey.Contains("_BY_"))
		{
			// this is passed as a key into another string table before getting passed as a string into the parent string table
			int internalTableIndex = tableKey.IndexOf("_BY_");
			string internalTableName = tableKey.Substring(internalTableIndex + 4);
			
			StringTable internalStringTable = StringTables.GetTableByName(internalTableName.ToLower());
			if (internalStringTable != null)
			{
				string stringKey = string.Format(@"{0}_{1}", internalTableName, achievement.param1).ToUpper();
				
				// In the _BY_ case only the inner key is pluralized; the outer key is pluralized
				// only when there is no _BY_.
				if (pluralize)
				{
					PluralizeKey(ref stringKey);
				}
				
				innerKey = internalStringTable[stringKey];
			}
			
			tableKey = tableKey.Substring(0, internalTableIndex);
		}
		else if (pluralize)
		{
			PluralizeKey(ref tableKey);
		}
		else if (achievement.type == AchievementEvent.AE_CHALLENGE_COMPLETE)
		{
			// Reached only when the key was not pluralized, since the branches form one else-if
			// chain.
			innerKey = GetChallengeDisplayName(achievement.param1);
		}
		
		return StringTables.Achievement[tableKey, FormatAmountText(value, false), innerKey];
	}

	/// <summary>
	/// Same key building for guild achievements, using the guild pluralizable set; a rank with a
	/// member count adds that count as a third format argument.
	/// </summary>
	public static string GetAchievementText(GuildWindowAchievementsView.GuildAchievementEntry data)
	{
		string innerKey = null;

		// only pluralize if the type is registered to be and if the count is greater than 1 (this applies to static string tables as well)
		bool pluralize = DKConsts.c_PLURALIZABLE_GUILD_ACHIEVEMENTS.Contains(data.achievement.type) && data.value > 1;
		
		// access achievement stable based on 'live' key
		string tableKey = data.achievement.type.ToString().Substring(3);
		if (tableKey.Contains("_BY_"))
		{
			// this is passed as a key into another string table before getting passed as a string into the parent string table
			int internalTableIndex = tableKey.IndexOf("_BY_");
			string internalTableName = tableKey.Substring(internalTableIndex + 4);
			
			StringTable internalStringTable = StringTables.GetTableByName(internalTableName.ToLower());
			if (internalStringTable != null)
			{
				string stringKey = string.Format(@"{0}_{1}", internalTableName, data.achievement.param1).ToUpper();
				
				if (pluralize)
				{
					PluralizeKey(ref stringKey);
				}
				
				innerKey = internalStringTable[stringKey];
			}
			
			tableKey = tableKey.Substring(0, internalTableIndex);
		}
		else if (pluralize)
		{
			PluralizeKey(ref tableKey);
		}
		
		return (data.Rank != null && data.Rank.num_members != null) ?
			StringTables.Achievement[tableKey, 
			                         FormatAmountText(data.value, false),
			                         innerKey,
			                         FormatAmountText((int)data.Rank.num_members.Value, false)]:
			StringTables.Achievement[tableKey,
			                         FormatAmountText(data.value, false),
			                         innerKey];
	}

	/*
	 * Get single tier progress against max tier unlocked
	 */
	public static void GetAchievementProgress(AchievementsData.Achievement achievement, AchievementsData.Rank rank, int rankProgress, out int progress, out int maxProgress)
	{
		// Progress is capped at the rank value before the per-type adjustments below, which can
		// raise it again, so callers may see progress above maxProgress.
		maxProgress = (int)rank.value;
		progress = rankProgress;

		progress = Mathf.Min(progress, maxProgress);

		// For building-upgrade achievements, if the player has a building of that type, zero
		// progress falls back to the highest built tier and progress goes through NumericTier;
		// maxProgress is converted by NumericTier either way.
		if (achievement.type == AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING)
		{
			for (int i = 0; i < GameManager.CurrentPlayer.Dungeon.buildings.Count; i++)
			{
				if (GameManager.CurrentPlayer.Dungeon.buildings[i].type == achievement.param1)
				{
					if (progress == 0)
					{
						progress = GameManager.CurrentPlayer.Dungeon.GetHighestBuildingTier(achievement.param1);
					}
					progress = NumericTier(achievement.param1, progress);
					break;
				}
			}
			maxProgress = NumericTier(achievement.param1, maxProgress);
		}
		else if (achievement.type == AchievementEvent.AE_TRAIN_BY_CREATURE)
		{
			// Training progress is replaced outright by the creature's current tier, converted by
			// NumericTier.
			progress = NumericTier(achievement.param1, (int) GameManager.CurrentPlayer.GetCreatureTier(achievement.param1));
		}
		else if (achievement.type == AchievementEvent.AE_SPELL_UPGRADE_BY_SPELL)
		{
			// One is added to progress per spell tier record for this spell, and one is added to
			// maxProgress.
			for (int i = 0; i < GameManager.CurrentPlayer.spell_tiers.Count; i++)
			{
				if (GameManager.CurrentPlayer.spell_tiers[i].spell_type == achievement.param1)
				{
					progress += 1;
				}
			}
			maxProgress += 1;
		}
		else if (achievement.type == AchievementEvent.AE_BUY_IMP)
		{
			// existing imps before achievement will be considered as progress
			if (progress == 0)
			{
				progress = GameManager.CurrentPlayer.num_imps;
			}
		}
	}

	public static Boost GetPrimaryBoostReward(RewardData reward)
	{
		// Boosts are not rewarded singularly
		if (reward.boosts == null || reward.boosts.Count == 0)
		{
			return null;
		}

		// Returns the boost for the first id only; any further ids are ignored.
		Boost boost = GameManager.CoreData.GetBoost(reward.boosts[0]);
		return boost;
	}

	/// <summary>
	/// Complete when the player's record for the challenge's achievement has reached the rank still
	/// to be claimed; a missing achievement or record gives false.
	/// </summary>
	public static bool IsChallengeComplete(ChallengeData challenge)
	{
		// Get correct key
		AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievementForChallenge(challenge);
		if (achievement == null)
		{
			return false;
		}
		
		PlayerData.AchievementRecord record = GameManager.CurrentPlayer.achievements.Find(x => x.key == achievement.key);
		if (record == null)
		{
			return false;
		}
		
		return record.rank >= record.rank_to_be_claimed;
	}
	
	/// <summary>
	/// The duration is converted from hours to seconds, passed through the player's boost-duration
	/// perk and shown without seconds, so a 24-hour boost with no perk effect shows one day.
	/// </summary>
	public static string GetBoostDisplayName(Boost boost)
	{
		string primaryString = StringTables.Boost[boost.name];
		uint seconds = GameManager.CurrentPlayer.CalcPerkUint32(PerkType.PT_BOOST_DURATION, boost.duration_hours * c_oneHourS);
		return StringTables.Ui.GetValue(@"GENERIC_DURATION_FORMAT", primaryString, FormatTimerTextS(seconds, false));
	}

	// Returns percent value
	public static int GetBoostDisplayValue(BoostBonusIcon type, uint boostId)
	{
		// -1 means the id is unknown, 0 that the boost has no bonus for this icon, and anything
		// else is the bonus plus 100.
		Boost boost = GameManager.CoreData.GetBoost(boostId);
		if (boost == null)
		{
			// if no boost, ignore
			return -1;
		}
		
		List<Tuple<string, int>> boostPerkIconData = GetBoostPerkIconData(boost);
		
		return GetBoostDisplayValue(type, boostPerkIconData);
	}

	// Returns percent value
	public static int GetBoostDisplayValue(BoostBonusIcon type, List<Tuple<string, int>> boostPerkIconData)
	{
		// Pairs are matched by sprite name, so the icon type is converted with the same helper
		// GetBoostPerkIconData used to name them.
		foreach (Tuple<string, int> perkPair in boostPerkIconData)
		{
			if (perkPair.First == GetBoostBonusIconSpriteName(type))
			{
				return GetBoostDisplayValue(perkPair.Second);
			}
		}
		
		return 0;
	}

	// Returns percent value
	public static int GetBoostDisplayValue(int boostAmount)
	{
		// Turns a bonus into a total percentage, so a 25 bonus displays as 125.
		return boostAmount + 100;
	}

	public static string GetCreatureFlavorText(string creature)
	{
		return StringTables.Creature[string.Concat("FLAVOR_TEXT_", creature)];
	}

	public static string GetImmortalDescriptionText(string immortal)
	{
		return StringTables.Creature["INFO_DESCRIPTION_" + immortal];
	}

	public static string GetBuildingFlavorText(string building)
	{
		return StringTables.Building[string.Concat("FLAVOR_TEXT_", building)];
	}

	public static string GetSpellFlavorText(string spell)
	{
		return StringTables.Spell[string.Concat("FLAVOR_TEXT_", spell)];
	}

	public static string GetBoostFlavorText(Boost boost)
	{
		return StringTables.Boost[boost.flavor_text];
	}

	/// <summary>
	/// Strips a three-digit tier suffix, so gold_mine_002 becomes gold_mine, then applies any
	/// building model swap from the current event. It returns a resource path under UI/Icons, not a
	/// bare sprite name.
	/// </summary>
	public static string GetBuildingSpriteName(string building)
	{
		Match tier = buildingNameRegex.Match(building);
		if (tier.Success && tier.Groups.Count > 1 && tier.Groups[1].Success)
		{
			building = tier.Groups[1].Value;
		}

		ScheduledEventData.ScheduledEvent eventData = GameManager.CoreData.CurrentEvent;
		if (eventData != null && eventData.building_models.ContainsKey(building))
		{
			building = eventData.building_models[building];
		}

		return String.Format("{0}/{1}", "UI/Icons", "icon_store_" + building);
	}

	/// <summary>
	/// Returns null for resources without an icon here.
	/// </summary>
	public static string GetResourceSpriteName(ResourceMeter.Resource resourceType)
	{
		switch (resourceType)
		{
			case ResourceMeter.Resource.Battle:
				return "icon_cp";
			case ResourceMeter.Resource.ELORating:
				return "icon_trophy_hud";
			case ResourceMeter.Resource.Gems:
				return "icon_gem";
			case ResourceMeter.Resource.Gold:
				return "icon_gold";
			case ResourceMeter.Resource.Mana:
				return "icon_mana";
			case ResourceMeter.Resource.Stone:
				return "icon_stone";
			case ResourceMeter.Resource.Dreadstones:
				return "icon_dreadstone";
			default:
				return null;
		}
	}
	
	/*
	 * BoostBonusIcon literally refers to the visual icon and not the actual bonus. Use GetBoostDisplayValue to
	 * get which BoostBonusIcon a boost will be using for display.
	 */
	public static string GetBoostBonusIconSpriteName(BoostBonusIcon bonusType)
	{
		switch(bonusType)
		{
			case BoostBonusIcon.Hp: return "icon_stat_defense";
			case BoostBonusIcon.Damage: return "icon_stat_sword";
			case BoostBonusIcon.Gold: return "icon_stat_gold";
			case BoostBonusIcon.Stone: return "icon_stat_stone";
			case BoostBonusIcon.Mana: return "icon_stat_mana";
			case BoostBonusIcon.Gems: return "icon_stat_gem";
			case BoostBonusIcon.CombatPoints: return "icon_stat_battlepoints";
			default: return null;
		}
	}

	// These names come from dkprotocol.ResourceType
	public static uint GetResourceQuantity(ResourceMeter.Resource resourceType)
	{
		// Reads the current player's live amounts, so CurrentPlayer must be set; Battle uses
		// combat_points_deductable and unknown types give 0.
		switch (resourceType)
		{
			case ResourceMeter.Resource.Battle:
				return GameManager.CurrentPlayer.combat_points_deductable;
			case ResourceMeter.Resource.ELORating:
				return GameManager.CurrentPlayer.elo_rating;
			case ResourceMeter.Resource.Gems:
				return GameManager.CurrentPlayer.gems;
			case ResourceMeter.Resource.Gold:
				return GameManager.CurrentPlayer.gold;
			case ResourceMeter.Resource.Mana:
				return GameManager.CurrentPlayer.mana;
			case ResourceMeter.Resource.Stone:
				return GameManager.CurrentPlayer.stone;
			case ResourceMeter.Resource.Dreadstones:
				return GameManager.CurrentPlayer.dreadstones;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Mana, gold and stone keys come from the enum name, such as RESOURCE_GOLD; the others are
	/// fixed, and unknown types give an empty string.
	/// </summary>
	public static string GetResourceKey(ResourceMeter.Resource resource)
	{
		switch (resource)
		{
			case ResourceMeter.Resource.Dreadstones: 	return "RESOURCE_DREADSTONE";
			case ResourceMeter.Resource.Battle: 		return "RESOURCE_COMBAT_POINTS_PLURAL";
			case ResourceMeter.Resource.Gems: 			return "RESOURCE_GEM";
			case ResourceMeter.Resource.Mana:
			case ResourceMeter.Resource.Gold:
			case ResourceMeter.Resource.Stone: 			return "RESOURCE_" + resource.ToString().ToUpper();
			default:									return string.Empty;
		}
	}

	/// <summary>
	/// Unknown resource types fall back to the gold format.
	/// </summary>
	public static string GetResourceDripFormat(DungeonCubeResourceType resource)
	{
		switch (resource)
		{
			case DungeonCubeResourceType.DCRT_GOLD:		return "FIELD_GOLD_PRODUCTION_FORMAT";
			case DungeonCubeResourceType.DCRT_STONE:		return "FIELD_STONE_PRODUCTION_FORMAT";
			case DungeonCubeResourceType.DCRT_MANA: 		return "FIELD_MANA_PRODUCTION_FORMAT";
			default:										return "FIELD_GOLD_PRODUCTION_FORMAT"; // unsupported
		}
	}
	
	/// <summary>
	/// Applies the active resource boost, then the player's perk for that resource, to the base
	/// drip rate. The boost adds its percentage rounded half up: 200 with a 25 bonus becomes 250,
	/// and 3 with 25 becomes 4 because 0.75 + 0.5 truncates to 1. Gold and stone share
	/// PT_STONE_GOLD, and with no player the boosted rate is returned.
	/// </summary>
	public static uint GetModifiedDripRate(ResourceDrip drip)
	{
		uint maxDrip = drip.drip_rate_h;
		
		// calculate percent increase based on boosts
		BoostResource resourceBoost = GameManager.CoreData.Boosts.GetActiveResourceBoost();
		if (resourceBoost != null)
		{
			maxDrip += ((uint)(maxDrip * resourceBoost.bonus / 100.0f + 0.5f));
		}

		if (GameManager.CurrentPlayer != null)
		{
			PerkType perkType = PerkType.PT_NONE;
			switch (drip.resource)
			{
				case DungeonCubeResourceType.DCRT_GOLD:
					perkType = PerkType.PT_STONE_GOLD;
					break;
				case DungeonCubeResourceType.DCRT_STONE:
					perkType = PerkType.PT_STONE_GOLD;
					break;
				case DungeonCubeResourceType.DCRT_MANA:
					perkType = PerkType.PT_MANA;
					break;
			}

			if (perkType != PerkType.PT_NONE)
			{
				maxDrip = GameManager.CurrentPlayer.CalcPerkUint32(perkType, maxDrip);
			}
		}
		
		return maxDrip;
	}
	
	/// <summary>
	/// Takes the bonus of the last entry whose streak is at or below winStreak and stops at the
	/// first larger one, so the list must be sorted by streak ascending: entries (3, 10) and (5,
	/// 20) give 10 for a streak of 4 and 0 below 3.
	/// </summary>
	public static uint GetWinStreakBonus(uint winStreak)
	{
		uint streakBonus = 0;
		if (GameManager.CoreData != null && GameManager.CoreData.win_streak_raid_bonuses != null)
		{
			foreach (CoreData.WinStreakRaidBonus raidBonus in GameManager.CoreData.win_streak_raid_bonuses)
			{
				if (winStreak < raidBonus.streak)
				{
					break;
				}
				streakBonus = raidBonus.bonus_percent;
			}
		}
		
		return streakBonus;
	}

	/// <summary>
	/// Finds the first ResourceDrip behaviour for this resource and returns its modified rate, or 0
	/// if there is none.
	/// </summary>
	public static uint GetResourceDripRate(List<IBehaviorHack> behaviors, DungeonCubeResourceType resource)
	{
		ResourceDrip drip = behaviors.Find((IBehaviorHack behavior) =>
		                                   {
			ResourceDrip dripBehavior = behavior as ResourceDrip; if (dripBehavior == null) return false; if (dripBehavior.resource != resource) return false;
			return true;
		}) as ResourceDrip;
		if (drip == null)
		{
			return 0;
		}
		
		return GetModifiedDripRate(drip);
	}

	// the parameter here (tierData) is the data from the new 'leveled up' tier of the building or the 
	// data from the creature tier that was trained
	public static Dictionary<string, string> ParseUiData(TieredCreatureData creatureData, CreatureData tierData)
	{
		return ParseUiData(creatureData.ui_data, tierData.ui_data, StringTables.Creature);
	}

	public static Dictionary<string, string> ParseUiData(TieredBuildingData buildingData, BuildingData tierData)
	{
		return ParseUiData(buildingData.ui_data, tierData.ui_data, StringTables.Building);
	}

	public static Dictionary<string, string> ParseUiData(TieredSpellData spellData, SpellData tierData)
	{
		return ParseUiData(spellData.ui_data, tierData.ui_data, StringTables.Spell);
	}

	/// <summary>
	/// Copies the base entries and then the tier entries, so a tier value replaces a base value
	/// with the same key. The merged dictionary is never null, so this overload never returns null.
	/// </summary>
	public static Dictionary<string, string> ParseUiData(Dictionary<string, string> baseData, Dictionary<string, string> tierData, StringTable stringTable)
	{
		Dictionary<string, string> newTierData= new Dictionary<string, string>();

		// pump new ui data
		if (baseData != null)
		{
			foreach (KeyValuePair<string, string> keyData in baseData)
			{
				newTierData[keyData.Key] = keyData.Value;
			}
		}

		if (tierData != null)
		{
			foreach (KeyValuePair<string, string> keyData in tierData)
			{
				newTierData[keyData.Key] = keyData.Value;
			}
		}
		
		// parse into storable data
		return ParseUiData(newTierData, stringTable);
	}
	
	/// <summary>
	/// Turns raw ui_data into label-to-text pairs for display. Each key becomes FIELD_&lt;KEY&gt;
	/// and is looked up for its label; the value goes through active boosts, then perks, then
	/// number formatting, then an optional FIELD_&lt;KEY&gt;_FORMAT string fed with ';'-separated
	/// arguments. Entries are keyed by label, so two keys with the same label keep the later one,
	/// and null ui_data returns null.
	/// </summary>
	public static Dictionary<string, string> ParseUiData(Dictionary<string, string> ui_data, StringTable stringTable)
	{
		Dictionary<string, string> strings = null;

		bool rawTime = false;
		if (ui_data != null)
		{
			strings = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> key in ui_data)
			{
				string keyFormat = "FIELD_" + key.Key.ToUpperInvariant();
				string stringName = stringTable[keyFormat];
				string rawValue = key.Value;
				// Boosts only touch keys containing PRODUCTION, and perks only touch keys in
				// m_uiDataToPerkTypeMap, which is why the key is upper-cased for the perk step.
				string valuePostPerk = GetValueModifiedByActiveBoosts(key.Key, key.Value);
				// Get the postPerk value for formatting 
				valuePostPerk = GetValueModifiedByActivePerks(key.Key.ToUpperInvariant(), valuePostPerk);
				// Check if this is time so we don't modify
				rawTime = valuePostPerk != rawValue && IsCustomTimeKey(key.Key.ToUpperInvariant());

				// A mapped time key comes back from the perk step already formatted as time text,
				// so it differs from the raw value and skips number formatting and the format
				// string: SUMMONING_TIME_M of 30 becomes 1,800,000 ms and then, with no perk
				// change, thirty minutes as text. Time keys not in the map stay raw numbers and
				// are formatted as numbers.
				if (!rawTime)
				{
					// need to convert number to use commas
					int intValue = 0;
					float floatValue = 0;
					if (int.TryParse(valuePostPerk, out intValue))
					{
						valuePostPerk = StringTables.Ui["GENERIC_NUMBER_FORMAT", intValue];
					}
					else if (float.TryParse(valuePostPerk, out floatValue))
					{
						valuePostPerk = string.Format("{0:0.##}", floatValue);
					}
					else
					{
						// A value of ';'-separated integers is kept as is for the format string;
						// any other text is read as a table;key reference and becomes null if that
						// lookup fails, which drops the entry below.
						string[] comboValues = valuePostPerk.Split(new char[] { ';' });
						bool isCombo = true;

						foreach (string comboValue in comboValues)
						{
							if (!int.TryParse(comboValue, out intValue))
							{
								isCombo = false;
							}
						}

						if (!isCombo)
						{
							valuePostPerk = GetStringFromTable(valuePostPerk);
						}
					}
				}
				
				if (valuePostPerk != null)
				{
					if (!rawTime)
					{
						string formatKey = keyFormat + "_FORMAT";
						if (stringTable.HasValue(formatKey))
						{
							// split string for format params
							object[] formatParams = valuePostPerk.Split(new char[] { ';' });
							valuePostPerk = stringTable[formatKey, formatParams];
						}
					}
					
					strings[stringName] = valuePostPerk;
				}
			}
		}
		
		return strings;
	}
	
	/// <summary>
	/// Only keys containing PRODUCTION, in any case, whose value is a whole unsigned number are
	/// changed; the boost percentage is added rounded half up, so 100 with a 20 bonus becomes 120.
	/// Other values are returned unchanged.
	/// </summary>
	public static string GetValueModifiedByActiveBoosts(string key, string value)
	{
		// Only modify certain keys
		if (key.ToUpperInvariant().Contains("PRODUCTION"))
		{
			BoostResource drippingBoost = GameManager.CoreData.Boosts.GetActiveResourceBoost();
			if (drippingBoost != null)
			{
				// Modify Rate from boosts if any
				uint extraResources = 0u;
				if (uint.TryParse(value, out extraResources))
				{
					extraResources += ((uint)((extraResources * drippingBoost.bonus / 100.0f) + 0.5f));
					value = extraResources.ToString();
				}
			}
		}

		return value;
	}

	/// <summary>
	/// Keys must match the map exactly, so callers pass them upper-cased. Time values are converted
	/// to milliseconds before the perk and come back as short time text; other mapped values come
	/// back as the perked number.
	/// </summary>
	public static string GetValueModifiedByActivePerks(string key, string value)
	{
		if (!m_uiDataToPerkTypeMap.ContainsKey(key))
		{
			return value;
		}
		
		PerkType perkKey = m_uiDataToPerkTypeMap[key];
		
		// Modify Rate from perks if any
		uint extraResources = 0u;
		if (uint.TryParse(value, out extraResources))
		{
			extraResources = GetValueInMS(key, extraResources);
			extraResources = GameManager.CurrentPlayer.CalcPerkUint32(perkKey, extraResources);
			value = GetFormatedInfoValue(key, extraResources);
		}

		return value;
	}

	/// <summary>
	/// Multiplies by the unit given by the key suffix, so TRAINING_TIME_H of 2 becomes 7,200,000;
	/// keys without a time suffix are returned as is.
	/// </summary>
	public static uint GetValueInMS(string key, uint value)
	{
		// Will be used for seconds, minutes, hours, days, rarely by them because they only might make sense as ms
		if (key.EndsWith("TIME_D"))
		{
			value *= DkUtil.c_oneDayMS;
		}
		else if (key.EndsWith("TIME_H"))
		{
			value *= DkUtil.c_oneHourMS;
		}
		else if (key.EndsWith("TIME_M"))
		{
			value *= DkUtil.c_oneMinuteMS;
		}
		else if (key.EndsWith("TIME_S"))
		{
			value *= DkUtil.c_oneSecondMS;
		}
		return value;
	}

	/// <summary>
	/// Time keys are shown with up to three units, others as a plain number.
	/// </summary>
	public static string GetFormatedInfoValue(string key, uint value)
	{
		if (DkUtil.IsCustomTimeKey(key))
		{
			return DkUtil.FormatShortTimerTextMS((long)value, 3);
		}
		return value.ToString();
	}

	/// <summary>
	/// Uses the same suffix set as GetValueInMS, so the two must be kept in step.
	/// </summary>
	public static bool IsCustomTimeKey(string key)
	{
		return key.EndsWith("TIME_D") || key.EndsWith("TIME_H") || key.EndsWith("TIME_M") || key.EndsWith("TIME_S");
	}

	/// <summary>
	/// Resolves a value of the form table;key. It needs exactly two non-empty parts; the table name
	/// is lower-cased and the key upper-cased, so a;b reads key B from table a. Any other shape, an
	/// unknown table or a missing key gives null.
	/// </summary>
	public static string GetStringFromTable(string compoundKey)
	{
		string[] parts = compoundKey.Split(new char[] { ';' });
		if (parts.Length == 2 && !string.IsNullOrEmpty(parts[0]) && !string.IsNullOrEmpty(parts[1]))
		{
			string tableName = parts[0].ToLowerInvariant();
			string keyName = parts[1].ToUpperInvariant();

			StringTable table = StringTables.GetTableByName(tableName);
			if (table != null && table.HasValue(keyName))
			{
				return table[keyName];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Defensive and Offensive swap; any other team value gives Offensive.
	/// </summary>
	public static Creature.TeamType GetOppositeTeam(Creature.TeamType teamType)
	{
		if (teamType == Creature.TeamType.Defensive)
		{
			return Creature.TeamType.Offensive;
		}
		else if (teamType == Creature.TeamType.Offensive)
		{
			return Creature.TeamType.Defensive;
		}
		return Creature.TeamType.Offensive;
	}
	
	/// <summary>
	/// Claimable types show as unclaimed at tier 0 in GetBuildingName; the comparison ignores case.
	/// </summary>
	public static bool IsTypeClaimable(string type)
	{
		return type.Equals("gold_mine", StringComparison.OrdinalIgnoreCase) ||
			   type.Equals("stone_quarry", StringComparison.OrdinalIgnoreCase) ||
			   type.Equals("dungeon_heart", StringComparison.OrdinalIgnoreCase);
	}
	
	/// <summary>
	/// The claimable types other than dungeon_heart.
	/// </summary>
	public static bool IsMineOrQuarry(string type)
	{
		return type.Equals("gold_mine", StringComparison.OrdinalIgnoreCase) ||
			   type.Equals("stone_quarry", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Converts a stored tier to the displayed level. Claimable types use it as is, since their
	/// tier 0 is shown as unclaimed, while others add one and treat negatives as 1, so tier 0 of a
	/// non-claimable type shows 1 and tier 2 shows 3.
	/// </summary>
	public static int NumericTier(string type, int tier)
	{
		if(IsTypeClaimable(type))
		{
			return tier;
		}
		else
		{
			return tier < 0 ? 1 : tier + 1;
		}
	}

	/// <summary>
	/// Adds the unclaimed wording only for a claimable type at tier 0.
	/// </summary>
	public static string GetBuildingName(string type, int tier, string unclaimedFormatKey = "TITLE_UNCLAIMED")
	{
		string buildingName = GetBuildingDisplayName(type);

		if (tier == 0 && DkUtil.IsTypeClaimable(type))
		{
			buildingName = StringTables.Ui[unclaimedFormatKey, buildingName];
		}
		
		return buildingName;
	}
	
	/// <summary>
	/// A claimable type at tier 0 shows as unclaimed, any other tier from 0 up shows the level from
	/// NumericTier, and a negative tier shows the bare name.
	/// </summary>
	public static string GetBuildingNameAndTier(string type, int tier, string formatKey = "TITLE_LEVEL", string unclaimedFormatKey = "TITLE_UNCLAIMED")
	{
		string buildingName = GetBuildingDisplayName(type);
		
		if (tier == 0 && DkUtil.IsTypeClaimable(type))
		{
			buildingName = StringTables.Ui[unclaimedFormatKey, buildingName];
		}
		else if (tier >= 0)
		{
			buildingName = StringTables.Ui[formatKey, buildingName, NumericTier(type, tier)];
		}
		
		return buildingName;
	}
	
	/// <summary>
	/// Prefix test that ignores case.
	/// </summary>
	public static bool IsPVEOrFTUEType(string type)
	{
		return type.StartsWith("ftue", StringComparison.OrdinalIgnoreCase) ||
			   type.StartsWith("pve", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Removes every ftue_ and pve_ anywhere in the name, then cuts a trailing underscore part:
	/// pve_goblin_03 becomes goblin. The cut goes back to the last underscore whenever the name
	/// ends in a digit, so trap_a1 also becomes trap.
	/// </summary>
	public static string StripPrefabName(string name)
	{
		name = name.Replace("ftue_", "");
		name = name.Replace("pve_", "");

		if (name.Length > 0 && char.IsDigit(name[name.Length - 1]) && name.Contains("_"))
		{
			name = name.Substring(0, name.LastIndexOf("_"));
		}

		return name;
	}
	
	/*
	 * Get the countdown gem amount or zero if no current creature revivation
	 */
	public static uint GetReviveImmortalGemCost()
	{
		// Zero when GameManager.IsCombatTypeTest() holds, when there is no active immortal, or
		// when its knockdown timer has run out; otherwise it is the rush price of the remaining
		// time.
		if (GameManager.IsCombatTypeTest())
		{
			return 0;
		}
		
		if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.ActiveImmortal != null)
		{
			if (!GameManager.CurrentPlayer.ActiveImmortal.knockdown_timer.HasElapsed)
			{
				return GameManager.CoreData.GetRushGems(GameManager.CurrentPlayer.ActiveImmortal.knockdown_timer.TimeRemainingMS);
			}
		}
		
		return 0;
	}

	/// <summary>
	/// A missing TutorialController counts as not being in a tutorial for each of these properties.
	/// </summary>
	public static bool InMainTutorial
	{
		get { return MonoSingleton<TutorialController>.Instance != null && MonoSingleton<TutorialController>.Instance.InMainTutorial; }
	}
	
	/// <summary>
	/// Combines the main and mini flags, while InAnyTutorial below asks the controller directly.
	/// </summary>
	public static bool IsInTutorial
	{
		get { return InMainTutorial || InMiniTutorial; }
	}
	
	public static bool InMiniTutorial
	{
		get { return MonoSingleton<TutorialController>.Instance != null && MonoSingleton<TutorialController>.Instance.InMiniTutorial; }
	}
	
	public static bool InAnyTutorial
	{
		get { return MonoSingleton<TutorialController>.Instance != null && MonoSingleton<TutorialController>.Instance.InAnyTutorial; }
	}

	/// <summary>
	/// Returns true when the player may not proceed, including when there is no player. For an
	/// unmet requirement it looks up the achievement behind it; if that achievement is completing a
	/// challenge whose own requirements the player meets, it offers the challenge (except during
	/// the main tutorial) instead of the usual message. Otherwise it queues the requirement's text
	/// with an error voice.
	/// </summary>
	public static bool NotifyRequirementsNotMet(RequirementsData requirements, string unlockable, bool isOverridable = false)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}

		RequirementsData.Requirement failedRequirement;
		if (!requirements.MeetsRequirements(GameManager.CurrentPlayer, out failedRequirement))
		{
			AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement(failedRequirement.key);
			
			// More specialized response to a tier requirement that is a challenge
			if (achievement.type == AchievementEvent.AE_CHALLENGE_COMPLETE)
			{
				//get challenge, check requirement
				ChallengeData challenge = GameManager.CoreData.Challenges.GetChallenge(achievement.param1);
				RequirementsData.Requirement challengeFailedRequirement;
				if (challenge.requirements.MeetsRequirements(GameManager.CurrentPlayer, out challengeFailedRequirement))
				{
					if (MonoSingleton<TutorialController>.Instance != null && !MonoSingleton<TutorialController>.Instance.InMainTutorial)
					{
						DialogWindow.ShowUnlockWithChallengePrompt(challenge, unlockable);
					}
					
					return true;
				}
			}
			
			CenterScreenMessage.QueueCenterMessage(RequirementsData.GetRequirementString(failedRequirement), AudioController.VoiceError.ErrorHolder, isOverridable);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True, with a message queued, when the current player does not own the immortal.
	/// </summary>
	public static bool NotifyImmortalNotRecruited(string immortalName, bool isOverridable = false)
	{
		if (!GameManager.CurrentPlayer.army.OwnsImmortal(immortalName))
		{
			CenterScreenMessage.QueueCenterMessage(StringTables.Ui["REQUIREMENT_PURCHASE_IMMORTAL_BEFORE_UPGRADING"], AudioController.VoiceError.ErrorHolder, isOverridable);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Compares the costs with storage maximums, gold first, so only one message shows even when
	/// both are too small.
	/// </summary>
	public static bool NotifyInsufficientResourceCapacity(uint goldAmount, uint stoneAmount = 0, bool isOverridable = false)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}
		
		if (GameManager.CurrentPlayer.MaxGold < goldAmount)
		{
			CenterScreenMessage.QueueCenterMessage(StringTables.Ui["ERROR_NOT_ENOUGH_GOLD_CAPACITY", goldAmount], AudioController.VoiceError.LowGoldStorage, isOverridable);
			return true;
		}
		
		if (GameManager.CurrentPlayer.MaxStone < stoneAmount)
		{
			CenterScreenMessage.QueueCenterMessage(StringTables.Ui["ERROR_NOT_ENOUGH_STONE_CAPACITY", stoneAmount], AudioController.VoiceError.LowStoneStorage, isOverridable);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shows the buy prompt for the shortfall of the needed currency, so needing 500 gold with 300
	/// asks for 200. Battle points always route to the premium screen and dreadstones take no
	/// callback; currencies without a case, such as gems, return false.
	/// </summary>
	public static bool NotifyPurchaseMoreResources(Currency resourcesNeeded, Action continueCallback = null)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}

		switch (resourcesNeeded.currencyType)
		{
			case ResourceMeter.Resource.Battle:
				if (GameManager.CurrentPlayer.combat_points_deductable < resourcesNeeded.amount)
				{
					// launch the battle point dialog. coming soon! overlay
					DialogWindow.ShowInsufficientCombatPointsPrompt(resourcesNeeded.amount - GameManager.CurrentPlayer.combat_points_deductable, BuildUIController.OpenDKPremiumClicked);
					return true;
				}
				break;
	            
			case ResourceMeter.Resource.Gold:
				if (GameManager.CurrentPlayer.gold < resourcesNeeded.amount)
				{
					DialogWindow.ShowPurchaseGoldPrompt(resourcesNeeded.amount - GameManager.CurrentPlayer.gold, continueCallback);
					return true;
				}
				break;
	            
			case ResourceMeter.Resource.Stone:
				if (GameManager.CurrentPlayer.stone < resourcesNeeded.amount)
				{
					DialogWindow.ShowPurchaseStonePrompt(resourcesNeeded.amount - GameManager.CurrentPlayer.stone, continueCallback);
					return true;
				}
				break;

			case ResourceMeter.Resource.Dreadstones:
				if (GameManager.CurrentPlayer.dreadstones < resourcesNeeded.amount)
				{
					DialogWindow.ShowInsufficientDreadstonesPrompt(resourcesNeeded.amount - GameManager.CurrentPlayer.dreadstones);
					return true;
				}
				break;
		}

		return false;
	}
	
	/// <summary>
	/// Opens the gem prompt, without an amount, when gems fall short.
	/// </summary>
	public static bool NotifyPurchaseMoreGems(uint gemAmount)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}
		
		if (GameManager.CurrentPlayer.gems < gemAmount)
		{
			// open gem shop
			DialogWindow.ShowGemsPrompt();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Acts only when a job manager exists and no worker is free. It first offers a new imp if the
	/// cap allows and the player can afford one, then the cheapest job to rush; a bolster job gets
	/// a busy notice instead. When nothing can be offered it returns false even though every worker
	/// is busy.
	/// </summary>
	public static bool NotifyNeedsFreeWorker(Action continueCallback = null)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}
		
		// if all are busy
		if (GameManager.JobManager != null && GameManager.JobManager.CountFreeWorkers == 0)
		{
			// check free imp
			if (GameManager.CurrentPlayer.num_imps < GameManager.CoreData.max_imps)
			{
				// The imp price comes from core data by how many imps the player already has.
				uint gemCost = GameManager.CoreData.GetImpGemCost(GameManager.CurrentPlayer.num_imps);
				if (gemCost <= GameManager.CurrentPlayer.gems)
				{
					DialogWindow.ShowPurchaseImpPrompt(continueCallback);
					return true;
				}
			}

			// check cheapest rush (non bolster job)
			var job = GameManager.JobManager.GetCheapestRushJob();
			if (job != null)
			{
				if (job is BolsterJob)
				{
					DialogWindow.ShowAllWorkersBusyPrompt(null);
					return true;
				}

				DialogWindow.ShowRushJobPrompt(job, continueCallback);
                AudioController.PostEvent(AudioController.VoiceError.NoWorkers, 0);
				return true;
			}
		}
		
		return false;
	}

	public static void NotifyCancelJob(Action confirmCallback, CanceledJobType jobType)
	{
		DialogWindow.ShowCancelConfirmPrompt(confirmCallback, jobType);
	}

	/*
	 * For when many resources are being returned to the user simultaneously from
	 * the cancellation of some action
	 */
	public static void NotifyRefundExceedsCapacity(Action confirmCallback, uint stoneRefund, uint goldRefund)
	{
		// Stone is checked before gold and only one prompt shows, carrying the overflow: 900 stone
		// plus a 200 refund with room for 1000 reports 100. When both fit, confirmCallback runs at
		// once.
		if (GameManager.CurrentPlayer.stone + stoneRefund > GameManager.CurrentPlayer.MaxStone)
		{
			DialogWindow.ShowRefundExceedsCapacityPrompt(confirmCallback, GameManager.CurrentPlayer.stone + stoneRefund - GameManager.CurrentPlayer.MaxStone, ResourceMeter.Resource.Stone);
		}
		else if (GameManager.CurrentPlayer.gold + goldRefund > GameManager.CurrentPlayer.MaxGold)
		{
			DialogWindow.ShowRefundExceedsCapacityPrompt(confirmCallback, GameManager.CurrentPlayer.gold + goldRefund - GameManager.CurrentPlayer.MaxGold, ResourceMeter.Resource.Gold);
		}
		else
		{
			if (confirmCallback != null)
			{
				confirmCallback();
			}
		}
	}

	/*
	 * For when a specific amount of a resource is returned to the user
	 */
	public static void NotifyRefundExceedsCapacity(Action confirmCallback, TieredSpellData researchingSpell)
	{
		// A null spell does nothing, so confirmCallback is not called either.
		if (researchingSpell != null)
		{
			// Refunds are the research costs times the refund percentage over 100, truncated, so
			// 250 at 50 percent gives 125.
			uint stoneRefund = (uint) (researchingSpell.research_stone_cost * GameManager.CoreData.research_spell_refund_percent) / 100;
			uint goldRefund = (uint) (researchingSpell.research_gold_cost * GameManager.CoreData.research_spell_refund_percent) / 100;
			
			NotifyRefundExceedsCapacity(confirmCallback, stoneRefund, goldRefund);
		}
	}

	/// <summary>
	/// The refund is for the next tier of the creature being trained; a missing creature or tier
	/// returns without calling confirmCallback.
	/// </summary>
	public static void NotifyRefundExceedsCapacity(Action confirmCallback, TieredCreatureData trainingCreature)
	{
		if (trainingCreature == null)
		{
			return;
		}

		CreatureData creatureData = trainingCreature.GetTier((int)GameManager.CurrentPlayer.GetCreatureTier(GameManager.CurrentPlayer.train_creature) + 1);
		if (creatureData == null)
		{
			return;
		}

		uint stoneRefund = (creatureData.train_stone_cost * GameManager.CoreData.train_creature_refund_percent) / 100;
		uint goldRefund = (creatureData.train_gold_cost * GameManager.CoreData.train_creature_refund_percent) / 100;

		NotifyRefundExceedsCapacity(confirmCallback, stoneRefund, goldRefund);
	}

	/// <summary>
	/// The refund is based on the costs of the tier above the building's current one; missing data
	/// returns without calling confirmCallback.
	/// </summary>
	public static void NotifyRefundExceedsCapacity(Action confirmCallback, Building building)
	{
		if (building == null)
		{
			return;
		}
		
		BuildingData buildingData = GameManager.CoreData.GetBuildingData(building.Type, building.Tier + 1);
		if (buildingData == null)
		{
			return;
		}

		uint stoneRefund = (buildingData.stone_cost * GameManager.CoreData.cancel_building_refund_percent) / 100;
		uint goldRefund = (buildingData.gold_cost * GameManager.CoreData.cancel_building_refund_percent) / 100;
		
		NotifyRefundExceedsCapacity(confirmCallback, stoneRefund, goldRefund);
	}
	
	/* 
	 * Call this before ANY modification to player gold or stone amounts!
	 */
	public static bool NotifyHarvestExceedsCapacity(Action continueCallback, uint amountHarvested, ResourceMeter.Resource resourceType)
	{
		// Only gold and stone are checked. With storage already full there is no prompt and false
		// is returned; otherwise a harvest that would overflow shows the prompt with the excess
		// and returns true, leaving continueCallback to the prompt.
		if (resourceType == ResourceMeter.Resource.Gold)
		{
			// show capacity warning unless we're maxed out entirely
			if (GameManager.CurrentPlayer.gold >= GameManager.CurrentPlayer.MaxGold)
				return false;
			if (GameManager.CurrentPlayer.gold + amountHarvested > GameManager.CurrentPlayer.MaxGold)
			{
				DialogWindow.ShowHarvestExceedsCapacityPrompt(continueCallback, GameManager.CurrentPlayer.gold + amountHarvested - GameManager.CurrentPlayer.MaxGold, ResourceMeter.Resource.Gold);
				return true;
			}
		}
		else if (resourceType == ResourceMeter.Resource.Stone)
		{
			// show capacity warning unless we're maxed out entirely
			if (GameManager.CurrentPlayer.stone >= GameManager.CurrentPlayer.MaxStone)
				return false;
			if (GameManager.CurrentPlayer.stone + amountHarvested > GameManager.CurrentPlayer.MaxStone)
			{
				DialogWindow.ShowHarvestExceedsCapacityPrompt(continueCallback, GameManager.CurrentPlayer.stone + amountHarvested - GameManager.CurrentPlayer.MaxStone, ResourceMeter.Resource.Stone);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Offers to revive the last captured immortal for gems priced from its remaining knockdown
	/// time; if the captor's id is known and revenge is allowed, the prompt also gets a revenge
	/// action. The delegates keep the immortal read here, so a later capture does not change what
	/// they revive.
	/// </summary>
	public static void NotifyImmortalCaptured()
	{
		// save local reference just in case
		ArmyData.OwnedImmortal capturedImmortal = GameManager.CurrentPlayer.LastCapturedImmortal;
		if (capturedImmortal == null)
		{
			return;
		}

		// PvpRaid Challenge for revenge
		ulong playerID = GameManager.CurrentPlayer.LastCapturedImmortal.captured_by_id;
		if (playerID > 0 && GameManager.CurrentPlayer.CanSeekRevenge(playerID))
		{
			DialogWindow.ShowRescueCapturedImmortalPrompt(
				GameManager.CoreData.GetRushGems((uint)Mathf.CeilToInt(capturedImmortal.knockdown_timer.TimeRemainingMS)),
	            delegate() { AudioController.PostEvent(AudioController.Ui.SpendGems); AudioController.PostEvent(AudioController.Ui.ImmortalActivate); GameManager.CreatureManager.ReviveImmortal(capturedImmortal.immortal_type, true); },             
	            delegate() { AudioController.PostEvent(AudioController.Voice.Revenge); TelemetryManager.SetRevengeCapturedImmortalPlayerId(playerID); BuildUIController.OnRevengeClicked(playerID); });
		}
		else
		{
			DialogWindow.ShowRescueCapturedImmortalPrompt(
				GameManager.CoreData.GetRushGems((uint)Mathf.CeilToInt(capturedImmortal.knockdown_timer.TimeRemainingMS)),
	            delegate() { GameManager.CreatureManager.ReviveImmortal(capturedImmortal.immortal_type, true); },
	            null);
		}
	}

	/// <summary>
	/// Runs the build or upgrade checks in a fixed order and stops at the first failure, which has
	/// already shown its UI. The order is trap fill requirements, general requirements, the
	/// building cap for new buildings, storage capacity, free map space for new buildings outside
	/// the main tutorial, affordability, and a free worker when the type needs an imp. Returns true
	/// to block and false when every check passes.
	/// </summary>
	public static bool NotifyDoesntMeetBuildingRequirements(string buildingType, int buildingTier, Action continueCallback = null, bool isOverridable = false)
	{
		// Fallback, if no player just return never met
		if (GameManager.CurrentPlayer == null)
		{
			return true;
		}
		
		// check upgrade requirements
		TieredBuildingData tieredDataPre = GameManager.CoreData.GetTieredBuildingData(buildingType);
		BuildingData buildingDataPre = GameManager.CoreData.GetBuildingData(buildingType, buildingTier);

		// check trap fill requirements differently than other requirements
		if (buildingType == "trap_fill" && buildingDataPre.requirements.MeetsRequirements(GameManager.CurrentPlayer) == false)
		{
			// show a different message
			CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage.GetValue("REQUIREMENT_NOT_MET_FILL_DIRT"), AudioController.VoiceError.ErrorGeneric, isOverridable);
			return true;
		}

		// basic requirement check
		string buildingName = DkUtil.GetBuildingDisplayName(buildingType);
		if (NotifyRequirementsNotMet(buildingDataPre.requirements, buildingName, isOverridable))
		{
			return true;
		}

		// check building cap here, roll it up for easy functions to follow later
		if (buildingTier == 0 && tieredDataPre.UnlimitedCapacity == false)
		{
			// Extra case to use capacity when needed instead of just caps.
			uint currentCount = (uint) GameManager.DungeonData.GetBuildingCount(buildingType);
			uint currentCap = GameManager.DungeonData.GetBuildingCap(buildingType);

			if (currentCount >= currentCap)
			{
				Dictionary<string, int> adjacentTypes = BuildingsToIncreaseCapacityOf(buildingType);
				uint maxCap = GetMaxBuildingCap(buildingType);

				if (currentCount >= maxCap)
				{
					if (buildingType.ToLower().Contains("trap_"))
					{
						CenterScreenMessage.QueueCenterMessage(StringTables.Store["STORE_MAX_BUILT"], AudioController.VoiceError.CapacityTraps, isOverridable);
					}
					else
					{
						CenterScreenMessage.QueueCenterMessage(StringTables.Store["STORE_MAX_BUILT"], AudioController.VoiceError.CapacityRooms, isOverridable);
					}
				}
				else
				{
					List<string> upgradeableTypes = new List<string>();
					List<string> claimableTypes = new List<string>();

					// Mines and quarries go into upgradeableTypes and are shown with
					// STORE_REQUIRES_CLAIM; other types go into claimableTypes and are shown with
					// STORE_REQUIRES_BUILDING_UPGRADE. dungeon_heart is claimable but matches
					// neither branch, so it is never listed.
					foreach (KeyValuePair<string, int> kvp in adjacentTypes)
					{
						if (kvp.Key != "dungeon_heart" && DkUtil.IsTypeClaimable(kvp.Key))
						{
							upgradeableTypes.Add(DkUtil.GetBuildingDisplayName(kvp.Key));
						}
						else if (!DkUtil.IsTypeClaimable(kvp.Key))
						{
							claimableTypes.Add(DkUtil.GetBuildingDisplayName(kvp.Key));
						}
					}

					if (adjacentTypes.Count == 1)
					{
						if (claimableTypes.Count == 1 || upgradeableTypes.Count == 1)
						{
							// With a single contributing type that made it into a list, the voice
							// event name is built from that type, upper-cased.
							AudioController.PostEvent("PLAY_VO_HORNY_" + new List<string>(adjacentTypes.Keys)[0].ToUpper() + "LOW_01");
						}
						else
						{
							AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
						}
					}
					else
					{
						AudioController.PostEvent(AudioController.VoiceError.ErrorGeneric);
					}

					string claimable = FormatList(claimableTypes);
					string upgrade = FormatList(upgradeableTypes);

					if (string.IsNullOrEmpty(upgrade) && !string.IsNullOrEmpty(claimable))
					{
						CenterScreenMessage.QueueCenterMessage(StringTables.Store["STORE_REQUIRES_BUILDING_UPGRADE", claimable], isOverridable);
					}
					else if (!string.IsNullOrEmpty(upgrade) && string.IsNullOrEmpty(claimable))
					{
						CenterScreenMessage.QueueCenterMessage(StringTables.Store["STORE_REQUIRES_CLAIM", upgrade], isOverridable);
					}
					else if (!string.IsNullOrEmpty(upgrade) && !string.IsNullOrEmpty(claimable))
					{
						CenterScreenMessage.QueueCenterMessage(StringTables.Store["STORE_REQUIRES_BUILDING_UPGRADE_OR_CLAIM", upgrade, claimable], isOverridable);
					}
				}	
					return true;
			}
		}

		// check capacity here because onStart is TOO LATE to revert.
		if (NotifyInsufficientResourceCapacity(buildingDataPre.gold_cost, buildingDataPre.stone_cost, isOverridable))
		{
			return true;
		}

		// is there space for the building on the map?
		if (InMainTutorial == false &&
			buildingTier == 0 &&
			GameManager.Layout.IsSpaceForBuilding(tieredDataPre) == false)
		{
			// Show a recoverable sorta error box which dismisses.
			DialogWindow.DialogButtonParams okButton = new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_CANT_BUY_BUILDING_OK_BUTTON"], null, DialogWindow.YesButtonColor);
			// Traps and doors get the short text; other buildings also get the note.
			string text = StringTables.Ui["DIALOG_CANT_BUY_BUILDING_TEXT"];
			string buildingTypeLow = buildingType.ToLower();
			if (!buildingTypeLow.Contains("trap_")
				&& !buildingTypeLow.Contains("door"))
			{
				text = string.Format("{0}\n\n{1}", text, StringTables.Ui["DIALOG_CANT_BUY_BUILDING_NOTE"]);
			}
			DialogWindow.ShowModal(StringTables.Ui["DIALOG_CANT_BUY_BUILDING"],
			                       text,
			                       okButton);
			AudioController.PostEvent(AudioController.VoiceError.NoSpace);
			return true;
		}
		
		// prompt to purchase extra resources
		if (NotifyPurchaseMoreResources(buildingDataPre.GetCost(), continueCallback))
		{
			return true;
		}

		// prompt to purchase a free worker so we don't down rush
		if ((buildingTier == 0 && tieredDataPre.requires_imp_to_build) ||
		    (buildingTier > 0 && tieredDataPre.requires_imp_to_upgrade))
		{
			if (NotifyNeedsFreeWorker(continueCallback))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Sends a guild server status request and handles the next status response once. The handler
	/// removes itself first, then either shows an unavailable dialog whose button runs
	/// continueCallback or runs the callback directly. It is declared as null first so the delegate
	/// can refer to itself; if no response arrives, it stays subscribed and the callback never
	/// runs.
	/// </summary>
	public static void CheckNotifyTournamentStatus(Action continueCallback = null)
	{
		ClientNet.OnServerStatusResponseHandler onServerStatus = null;
		onServerStatus = delegate(dkprotocol.ServerStatusResponse msg)
		{
			ClientNet.OnServerStatusResponseReceived -= onServerStatus;
			if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.GUILD_TOURNAMENTS))
			{
				DialogWindow.ShowModal(StringTables.Ui["DIALOG_TOURNAMENTS_UNAVAILABLE_TITLE"],
				                       StringTables.Ui["DIALOG_TOURNAMENTS_UNAVAILABLE"],
				                       new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], continueCallback));
			}
			else if (continueCallback != null)
			{
				continueCallback();
			}
		};
		
		ClientNet.OnServerStatusResponseReceived += onServerStatus;
		ClientNet.SendEmptyMessageToUEP(dkprotocol.MessageType.MsgType_GuildServerStatusRequest);
	}

	/// <summary>
	/// Telemetry is logged when the request is sent, not when the challenge data comes back.
	/// </summary>
	public static void RequestChallenge(string name)
	{
		dkprotocol.ChallengePlayerDataRequest challengePlayerDataRequest = new dkprotocol.ChallengePlayerDataRequest();
		challengePlayerDataRequest.challenge_name = name;
		ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_ChallengePlayerDataRequest, challengePlayerDataRequest);
		
		// challenges are strange in that no PvpRaid is made, but we still want to track the initial combat point usage data
		TelemetryManager.LogChallengeStarted(name);
	}

	/// <summary>
	/// Overload for callers that do not need the list of contributing types.
	/// </summary>
	public static uint GetMaxBuildingCap(string buildingType)
	{
		List<string> buildingsContributingToCap;
		return GetMaxBuildingCap(buildingType, out buildingsContributingToCap);
	}

	/// <summary>
	/// Adds up how many of buildingType could exist with every building at its highest tier. Each
	/// type's last tier grants some cap, multiplied by how many of that type can exist: for
	/// claimable types this is the count placed in the layout, otherwise the dungeon heart's
	/// last-tier cap for it, or 1. A type whose last tier grants 2 and whose heart cap is 3 adds 6.
	/// Traps and doors may return 0; other types return at least 1.
	/// </summary>
	public static uint GetMaxBuildingCap(string buildingType, out List<string> buildingsContributingToCap)
	{
		// Root data
		uint totalCap = 0;
		buildingsContributingToCap = new List<string>();

		TieredBuildingData tieredBuildingDataHeart = GameManager.CoreData.GetTieredBuildingData("dungeon_heart");
		BuildingData bLastHeartTier = tieredBuildingDataHeart.GetTier(tieredBuildingDataHeart.tiers.Count - 1);

		// Check inductively the cap increase
		for (int i = 0; i < GameManager.CoreData.BuildingTypes.Count; ++i)
		{
			// Get data asserting non-null for in-between patches
			TieredBuildingData tieredBuildingData = GameManager.CoreData.GetTieredBuildingData(GameManager.CoreData.BuildingTypes[i]);
            if (tieredBuildingData != null)
            {
                BuildingData bLastTier = tieredBuildingData.GetTier(tieredBuildingData.tiers.Count - 1);
                if (bLastTier != null)
                {
                    bool hasContribution = false;

                    uint multiplier = 1;
                    if (DkUtil.IsTypeClaimable(tieredBuildingData.building_name))
                    {
                        multiplier = (uint)GameManager.Layout.GetAllBuildingsOfType(tieredBuildingData.building_name).Count;
                    }
                    else
                    {
                        BuildingData.BuildingCap cap = bLastHeartTier.building_caps.Find(c => c.building_type == tieredBuildingData.building_name);
                        multiplier = (cap != null) ? cap.building_cap : 1;
                    }

                    // Aggregate the cap increase
                    for (int j = 0; j < bLastTier.building_caps.Count; ++j)
                    {
                        if (bLastTier.building_caps[j].building_type == buildingType)
                        {
                            totalCap += (bLastTier.building_caps[j].building_cap * multiplier);
                            hasContribution = true;
                        }
                    }

                    if (hasContribution == true)
                    {
                        buildingsContributingToCap.Add(tieredBuildingData.building_name);
                    }
                }
            }
        }

		if (Building.IsTrapOrDoorByName(buildingType) == true)
		{
			return totalCap;
		}
		else
		{
			return ((totalCap > 0) ? totalCap : 1);
		}
    }


	/// <summary>
	/// Maps each building type present in the dungeon to the lowest next tier that would raise
	/// inquiringBuilding's cap, keeping the smallest tier seen across buildings of the same type.
	/// Types that cannot raise it are left out, and mines and quarries above tier 0 are skipped.
	/// </summary>
	public static Dictionary<string, int> BuildingsToIncreaseCapacityOf(string inquiringBuilding)
	{
		Dictionary<string, int> adjacentBuildings = new Dictionary<string, int>();

		foreach (DungeonData.Building building in GameManager.DungeonData.buildings)
		{
			//  We have to detect claimables, because they would be clobbered by their base tier.
			if (IsMineOrQuarry(building.type) && building.tier > 0)
			{
				continue;
			}

			// Find the lowest tier of this building that increases the inquiring building's cap
			TieredBuildingData dataTiered = GameManager.CoreData.GetTieredBuildingData(building.type);
			int lowestTier = dataTiered.NextTierToIncreaseCapacityOf(inquiringBuilding, building.tier);

			if (lowestTier >= 0)
			{
				if (adjacentBuildings.ContainsKey(building.type))
				{
					if (lowestTier < adjacentBuildings[building.type])
					{
						adjacentBuildings[building.type] = lowestTier;
					}
				}
				else
				{
					adjacentBuildings.Add(building.type, lowestTier);
				}
			}
		}

		return adjacentBuildings;
	}
	
	/// <summary>
	/// Stores the delimiter length, the delimiter and the joined items, so { a, b } with ; is saved
	/// as 1;a;b. The length is read back as one digit, so the delimiter must be 1 to 9 characters,
	/// and empty items or items containing the delimiter do not survive the round trip.
	/// </summary>
	public static void SetPlayerPrefStringArray(string key, string[] array, string delimiter = ";")
	{
		PlayerPrefs.SetString(key, String.Format("{0}{1}{2}", delimiter.Length.ToString(), delimiter, String.Join(delimiter, array)));
	}

	/// <summary>
	/// A missing key or a value too short to hold its delimiter gives an empty array; the first
	/// character must be a digit or Convert.ToInt32 throws.
	/// </summary>
	public static string[] GetPlayerPrefStringArray(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return new string[0];
		}
		
		string temp = PlayerPrefs.GetString(key);
		
		// Sanity check
		if (temp.Length <= 1 || temp.Length <= Convert.ToInt32(temp.ToCharArray()[0].ToString()))
		{
			return new string[0];
		}
		
		string[] delimiter = {temp.Substring(1, Convert.ToInt32(temp.ToCharArray()[0].ToString()))};
		// Splitting from index 1 leaves the delimiter at the front, so the first piece is empty
		// and RemoveEmptyEntries drops it: 1;a;b becomes ;a;b and then a and b.
		return temp.Substring(1, temp.Length - 1).Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Active while the slap start time plus its duration is still ahead of the synced clock.
	/// </summary>
	public static bool IsImpSlapBoostActive()
	{
		return GameManager.CurrentPlayer != null && (GameManager.CurrentPlayer.imp_slap_time + (long)GameManager.CurrentPlayer.imp_slap_duration_ms > SyncClock.Current);
	}

	public static ManifestData.SystemSwitchStatus GetSystemSwitchStatus(dkprotocol.ServerStatus.ServerProcessStatus status)
	{
		switch (status)
		{
			case dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_AVAILABLE:
				return ManifestData.SystemSwitchStatus.AVAILABLE;
				
			case dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_UNAVAILABLE:
				return ManifestData.SystemSwitchStatus.UNAVAILABLE;
				
			case dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_MAINTENANCE:
				return ManifestData.SystemSwitchStatus.MAINTENANCE;
				
			case dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_RESTART_REQUIRED:
				return ManifestData.SystemSwitchStatus.APP_RESTART_REQUIRED;
				
			case dkprotocol.ServerStatus.ServerProcessStatus.PROCESS_STATUS_APP_UPDATE_REQUIRED:
				return ManifestData.SystemSwitchStatus.APP_UPDATE_REQUIRED;
				
			// Unknown statuses count as available.
			default:
				return ManifestData.SystemSwitchStatus.AVAILABLE;
		}
	}

	/// <summary>
	/// Checks against the manifest from the completed login.
	/// </summary>
	public static bool IsSystemEnabled(ManifestData.SystemSwitchType system)
	{
		return IsSystemEnabled(system, LoginController.CompletedManifest);
	}

	/// <summary>
	/// Without a manifest every system counts as enabled, except SWRVE_CLIENT, which uses the value
	/// cached in PlayerPrefs by an earlier manifest check and defaults to on. With a manifest, a
	/// system needs its switch present and true and, if the server lists it, a status of AVAILABLE;
	/// a system missing from system_switches is off.
	/// </summary>
	public static bool IsSystemEnabled(ManifestData.SystemSwitchType system, ManifestData manifestData)
	{
		if (manifestData == null)
		{
			if (system == ManifestData.SystemSwitchType.SWRVE_CLIENT)
			{
				int value = PlayerPrefs.GetInt(s_swrveEnabled, 1);
				return (value != 0);
			}

			return true;
		}
		
		bool isEnabled = false;
		if (manifestData.system_switches.TryGetValue(system, out isEnabled))
		{
			if (system == ManifestData.SystemSwitchType.SWRVE_CLIENT)
			{
				// Only the manifest's own switch is cached here, before the server status is
				// applied.
				PlayerPrefs.SetInt(s_swrveEnabled, (isEnabled ? 1 : 0));
			}
			
			if (manifestData.server_switches.ContainsKey(system))
			{
				isEnabled = isEnabled && manifestData.server_switches[system] == ManifestData.SystemSwitchStatus.AVAILABLE;
			}

			return isEnabled;
		}
		
		return false;
	}

	/// <summary>
	/// Searches the scene for a UIRoot on every call; no root means false.
	/// </summary>
	public static bool IsLargeScreen()
	{
		UIRoot root = (UIRoot) UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
		return root != null ? root.physicalHeight >= 2.8f : false;
	}
	
	public static bool ShouldShowRushCancelTimer(uint gemCost)
	{		
		return !InMainTutorial && gemCost >= GameManager.CoreData.rush_timer_min_gems && GameSettingsWindow.GemNotifications;
	}

	/// <summary>
	/// Parses exactly yyyy-MM-dd HH:mm with invariant culture as UTC and converts the result to
	/// milliseconds since the Unix epoch, so one minute past the epoch gives 60000; text in any
	/// other form gives -1.
	/// </summary>
	public static long ParseTimeToSyncMS(string timeStr)
	{
        DateTime startTime;
		if (DateTime.TryParseExact(timeStr, @"yyyy-MM-dd HH:mm", 
			System.Globalization.DateTimeFormatInfo.InvariantInfo, 
			System.Globalization.DateTimeStyles.AssumeUniversal, 
			out startTime))
		{
			return DateTimeToSyncMS(startTime.ToUniversalTime());
		}
		return -1;
	}
	
	/// <summary>
	/// Times before the Unix epoch clamp to 0. time is not converted to UTC here, so callers pass
	/// UTC values, as ParseTimeToSyncMS does.
	/// </summary>
	public static long DateTimeToSyncMS(DateTime time)
	{
		DateTime rootTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		
		// assert non-negative
		if (time.Ticks < rootTime.Ticks)
		{
			return 0;
		}
		
		// divide by no. ticks per ms
		// there are 10,000 ticks every ms, 
		return (time.Ticks - rootTime.Ticks) / 10000;
	}
	
	/// <summary>
	/// Returns the first behaviour that is a T.
	/// </summary>
	public static T FindBehaviorOfType<T>(List<IBehaviorHack> behaviors) where T : IBehaviorHack
	{
		return (T)behaviors.Find((IBehaviorHack b) => b is T);
	}

	/// <summary>
	/// True when exactly one of the three is true: the xor is true for one or three, and the second
	/// term rules out three.
	/// </summary>
	public static bool TernaryXor(bool a, bool b, bool c)
	{
		return (a ^ b ^ c) && !(a && b && c);
	}
	
	/// <summary>
	/// Drops every UTF-16 surrogate code unit, so each character outside the Basic Multilingual
	/// Plane is removed whole; null or empty input gives an empty string.
	/// </summary>
	public static string SanitizePlayerInput(string name)
	{
		// this removes high/low surrogates (emoji's), which cannot be displayed with the current font
		StringBuilder sb = new StringBuilder();

		if (!string.IsNullOrEmpty(name))
		{
			for (int i = 0; i < name.Length; i++)
			{
                char letter = name[i];
                if (letter >= '\uD800' && letter <= '\uDBFF')
                    continue;
                if (letter >= '\uDC00' && letter <= '\uDFFF')
                    continue;
                sb.Append(letter);
			}
		}
		
		return sb.ToString();
	}

	/// <summary>
	/// Column 3 of a TRS matrix holds the translation.
	/// </summary>
	public static Vector3 GetPositionFromMatrix4x4(Matrix4x4 matrix)
	{
		return matrix.GetColumn(3);
	}
	
	/// <summary>
	/// Builds the rotation from the forward axis (column 2) and the up axis (column 1);
	/// LookRotation treats them as directions, so their scale does not matter.
	/// </summary>
	public static Quaternion GetRotationFromMatrix4x4(Matrix4x4 matrix)
	{
		return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
	}
	
	/// <summary>
	/// Column lengths give the scale on each axis; they are never negative, so a mirrored axis
	/// comes back positive.
	/// </summary>
	public static Vector3 GetScaleFromMatrix4x4(Matrix4x4 matrix)
	{
		return new Vector3(matrix.GetColumn(0).magnitude, 
		                   matrix.GetColumn(1).magnitude,
		                   matrix.GetColumn(2).magnitude);
	}

	/// <summary>
	/// Calls showInGameBrowser on the current Android activity through JNI, and the using blocks
	/// release the Java references. Afterwards SocialController is told to skip one Google
	/// re-authentication on the next resume, since the browser shows in another activity.
	/// </summary>
	public static void GenericWebViewCreateAndOpenURL(string url, string cancelButtonText, string title, string gameObjectName = "")
	{
		using(AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject context = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("showInGameBrowser", url, cancelButtonText, title, gameObjectName);
			}
		}
		
		SocialController.Instance.PreventGoogleReauthOnceOnNextAppResume("webview displaying in another activity on Android");
	}

	// Launches IGB
	public static void ShowWebView(string url, string utf8Title)
	{
		// The cancel label comes from the prepatch strings.
		string cancelButtonText = LoadingScreen.PrepatchStrings["WEBVIEW_CANCEL_BUTTON_TEXT"];
		GenericWebViewCreateAndOpenURL(url, cancelButtonText, utf8Title, string.Empty);
	}

	public static DateTime UnixTimeToDateTime(long unixTime)
	{
		return UnixTimeToDateTime((double) unixTime);
	}
	
	/// <summary>
	/// unixTime is in milliseconds, not seconds: 1000 gives one second past the epoch, in UTC.
	/// </summary>
	public static DateTime UnixTimeToDateTime(double unixTime)
	{
		DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dtDateTime = dtDateTime.AddMilliseconds(unixTime);
		return dtDateTime;
	}

	public static long DateTimeToUnixTime(DateTime time)
	{
		// Truncates the millisecond count toward zero.
		return (long) DateTimeToUnixTimeDouble(time);
	}

	/// <summary>
	/// ToUniversalTime treats an Unspecified kind as local time, so pass Utc or Local values; the
	/// result is in milliseconds.
	/// </summary>
	public static double DateTimeToUnixTimeDouble(DateTime time)
	{
		TimeSpan t = time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return t.TotalMilliseconds;
	}

	public static void NotifyServerClientEvent(dkprotocol.ClientEvent.ActionType actionType)
	{
		dkprotocol.ClientEvent msg = new dkprotocol.ClientEvent();
		msg.action_type = actionType;
		ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_ClientEvent, msg);
	}

	/// <summary>
	/// At least 2; a current scheduled event can raise it but never lower it.
	/// </summary>
	public static uint ImpEfficiency
	{
		get
		{
			uint value = 2;
			
			ScheduledEventData.ScheduledEvent scheduledEvent = GameManager.CoreData.ScheduledEvents.CurrentEvent;
			if (scheduledEvent != null)
			{
				value = Math.Max(value, scheduledEvent.slapped_imp_efficiency);
			}
			
			return value;
		}
	}
	
	/// <summary>
	/// LayerMask.NameToLayer returns -1 for an unknown layer name.
	/// </summary>
	public static void SetLayerRecursively(GameObject gameObject, string layer)
	{
		SetLayerRecursively(gameObject, LayerMask.NameToLayer(layer));
	}
	
	/// <summary>
	/// Sets the layer on the object and then, depth-first, on every descendant.
	/// </summary>
	public static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform transform in gameObject.transform)
		{
			SetLayerRecursively(transform.gameObject, layer);
		}
	}

	/// <summary>
	/// Each PlayhavenRequest_ check sends its content request as a side effect when it applies, so
	/// this else-if chain sends at most one request, tried in this order; the branch bodies are
	/// empty.
	/// </summary>
	public static void PlayhavenRequest_Login(PlayerData player)
	{
		// assert no guild lair
		if (PlayhavenRequest_NoGuildLair(player))
		{
			// continue on!
		}
		else if (PlayhavenRequest_HasLairUnguilded(player))
		{
			// NOTE: Obviously this state can exist for a long time and serves a different purpose that does not need immediate action
			// after being met
		}
		else if (PlayhavenRequest_NoGuardPost(player))
		{
			// not a serious request anymore, don't instantate table so easily
		}
	}

	// NOTE: Each playhaven call can be met multiple times. If they have resolved a prior ad request, don't show them another mini-game
	// according to Playhaven rules.
	public static void PlayhavenRequest_ShopOpen(PlayerData player)
	{
		// obviously no guild lair doesn't count, but let's check them in the store instead of triggering messaging pipeline
		if (PlayhavenRequest_NoGuildLair(player))
		{
			// continue on!
		}
        else if (PlayhavenRequest_NoGuardPost(player))
        {
            // no big marketing plans and will soon be deprecated anyways
        }
		else if (GameManager.JobManager != null && GameManager.CoreData != null &&
				GameManager.JobManager.CountFreeWorkers == 0 && 
				GameManager.JobManager.TotalWorkers < (long)GameManager.CoreData.max_imps)
		{
			// Reached when no worker is free but more imps could still be bought; every other case
			// requests store_enter.
			if (PlayHaven.PlayHavenManager.Instance != null)
			{
				PlayHaven.PlayHavenManager.Instance.ContentRequest("all_imps_busy");
			}
		}
		else
		{
			if (PlayHaven.PlayHavenManager.Instance != null)
			{
				PlayHaven.PlayHavenManager.Instance.ContentRequest("store_enter");
			}
		}
	}

	// Sequential identical format for building requests
	// True = met, unbuilt
	// False = unmet, already built
	private static bool MeetsRequirementsButHasNotBuilt(PlayerData player, string building)
	{
		if (player == null || GameManager.CoreData == null)
		{
			return false;
		}
		
		if (player.Dungeon.HasCompletedBuildingOfType(building))
		{
			return false;
		}
		
		// Only the tier 0 requirements are checked.
		BuildingData buildingData = GameManager.CoreData.GetBuildingData(building, 0);
		if (buildingData != null && buildingData.requirements.MeetsRequirements(player))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Requests no_guild_lair when a lair could be built but none is finished, and reports whether
	/// it did.
	/// </summary>
	public static bool PlayhavenRequest_NoGuildLair(PlayerData player)
	{
		if (MeetsRequirementsButHasNotBuilt(player, "guild_lair"))
		{
			if (PlayHaven.PlayHavenManager.Instance != null)
			{
				PlayHaven.PlayHavenManager.Instance.ContentRequest("no_guild_lair");
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Requests no_guard_post when a guard post could be built but none is finished, and reports
	/// whether it did.
	/// </summary>
	public static bool PlayhavenRequest_NoGuardPost(PlayerData player)
	{
		if (MeetsRequirementsButHasNotBuilt(player, "guard_post"))
		{
			if (PlayHaven.PlayHavenManager.Instance != null)
			{
				PlayHaven.PlayHavenManager.Instance.ContentRequest("no_guard_post");
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Applies when a guild lair is finished but guild_name is empty.
	/// </summary>
	public static bool PlayhavenRequest_HasLairUnguilded(PlayerData player)
	{
		if (player == null)
		{
			return false;
		}
		
		if (!player.Dungeon.HasCompletedBuildingOfType("guild_lair"))
		{
			return false;
		}
		
		if (string.IsNullOrEmpty(player.guild_name))
		{
			if (PlayHaven.PlayHavenManager.Instance != null)
			{
				PlayHaven.PlayHavenManager.Instance.ContentRequest("has_lair_unguilded");
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Scopes a hint flag to the logged-in account, so type intro with account 42 gives intro_42.
	/// </summary>
	public static string GetHintPlayerPrefKey(string type)
	{
		return string.Format("{0}_{1}", type, ClientNet.PlayerAccountId);
	}

	public static string GetHintPlayerPrefKey(TutorialSequenceID sequenceId)
	{
		return GetHintPlayerPrefKey(sequenceId.ToString());
	}
}
