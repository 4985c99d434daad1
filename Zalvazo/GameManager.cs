/*
 * Holds the game's shared state in static fields: the scene controllers and managers, the data
 * loaded at login, guild data, the current raid, replay and PvP opponent, and the active combat
 * type. States and controllers set these fields as they start and read them from anywhere. All
 * setters are plain assignments except CurrentPlayer, which clears the delegates of the outgoing
 * player and raises PlayerDataSet. Wipe returns most fields to their empty values.
 */
using UnityEngine;
using dkprotocol;


public static class GameManager
{
    /// <summary>
    /// Raised by the CurrentPlayer setter each time a different, non-null player is assigned.
    /// </summary>
    public static event System.Action PlayerDataSet;

    /// <summary>
    /// LoginState assigns the parsed core JSON here first, then adds creatures, buildings, spells
    /// and the other sections to this same object.
    /// </summary>
    private static CoreData s_coreData;
    public static CoreData CoreData
    {
        get { return s_coreData; }
        set { s_coreData = value; }
    }

    private static DungeonLayout s_layout;
    public static DungeonLayout Layout
    {
        get { return s_layout; }
        set { s_layout = value; }
    }

    /// <summary>
    /// BuildModeState and LoginState read this to reach the dungeon mesh GameObject and send it
    /// Reinit and Teardown messages.
    /// </summary>
    private static DungeonMeshController s_dungeonMeshController;
    public static DungeonMeshController DungeonMeshController
    {
        get { return s_dungeonMeshController; }
        set { s_dungeonMeshController = value; }
    }

    private static DigController s_digController;
    public static DigController DigController
    {
        get { return s_digController; }
        set { s_digController = value; }
    }

    private static BuildController s_buildController;
    public static BuildController BuildController
    {
        get { return s_buildController; }
        set { s_buildController = value; }
    }

    private static TurnManager s_turnManager;
    public static TurnManager TurnManager
    {
        get { return s_turnManager; }
        set { s_turnManager = value; }
    }

    private static JobManager s_jobManager;
    public static JobManager JobManager
    {
        get { return s_jobManager; }
        set { s_jobManager = value; }
    }

    private static CreatureManager s_creatureManager;
    public static CreatureManager CreatureManager
    {
        get { return s_creatureManager; }
        set { s_creatureManager = value; }
    }

    private static BuildManager s_buildManager;
    public static BuildManager BuildManager
    {
        get { return s_buildManager; }
        set { s_buildManager = value; }
    }

    private static Spellbook s_spellbook;
    public static Spellbook Spellbook
    {
        get { return s_spellbook; }
        set { s_spellbook = value; }
    }

    private static CombatManager s_combatManager;
    public static CombatManager CombatManager
    {
        get { return s_combatManager; }
        set { s_combatManager = value; }
    }

    private static CombatController s_combatController;
    public static CombatController CombatController
    {
        get { return s_combatController; }
        set { s_combatController = value; }
    }

    private static ProjectileSpawnController s_projectileSpawnController;
    public static ProjectileSpawnController ProjectileSpawnController
    {
        get { return s_projectileSpawnController; }
        set { s_projectileSpawnController = value; }
    }

    /// <summary>
    /// GuildData, PendingGuildData, GuildArmy and GuildTournamentData start as empty instances
    /// rather than null, so reads made before any assignment get an object.
    /// </summary>
    private static GuildData s_guildData = new GuildData();
    public static GuildData GuildData
    {
        get { return s_guildData; }
        set { s_guildData = value; }
    }

    private static GuildData s_pendingGuildData = new GuildData();
    public static GuildData PendingGuildData
    {
        get { return s_pendingGuildData; }
        set { s_pendingGuildData = value; }
    }

    private static GuildArmy s_guildArmy = new GuildArmy();
    public static GuildArmy GuildArmy
    {
        get { return s_guildArmy; }
        set { s_guildArmy = value; }
    }

    private static GuildClientData s_guildClientData;
    public static GuildClientData GuildClientData
    {
        get { return s_guildClientData; }
        set { s_guildClientData = value; }
    }

    private static GuildTournamentData s_guildTournamentData = new GuildTournamentData();
    public static GuildTournamentData GuildTournamentData
    {
        get { return s_guildTournamentData; }
        set { s_guildTournamentData = value; }
    }

    /// <summary>
    /// Loads GuildClientData only while the field is null, so repeated calls reuse the loaded
    /// object; after Wipe clears the field, the next call loads it again.
    /// </summary>
    public static void LoadGuildClientDataIfNeeded()
    {
        if( GuildClientData == null )
        {
            GuildClientData = global::GuildClientData.Load();
        }
    }

    //Begin Raid data
    private static ShopData s_shopData;
    public static ShopData ShopData
    {
        get { return s_shopData; }
        set { s_shopData = value; }
    }

    private static PVEDefenseRaidData s_defenseRaid;
    public static PVEDefenseRaidData DefenseRaid
    {
        get { return s_defenseRaid; }
        set { s_defenseRaid = value; }
    }

    private static ChallengeData s_challengeData;
    public static ChallengeData ChallengeData
    {
        get { return s_challengeData; }
        set { s_challengeData = value; }
    }

    /// <summary>
    /// BuildModeState clears Replay on entry; PvpReplayState sets it on entry and clears it on
    /// exit.
    /// </summary>
    private static ReplayData s_replay;
    public static ReplayData Replay
    {
        get { return s_replay; }
        set { s_replay = value; }
    }

    /// <summary>
    /// When this is set, PvpReplayState sets the replayed player's maximum resources to its current
    /// amounts.
    /// </summary>
    private static CombatSummary s_replaySummary;
    public static CombatSummary ReplaySummary
    {
        get { return s_replaySummary; }
        set { s_replaySummary = value; }
    }

    private static long s_pvpAttackTime;

    private static PVEAttackRaidSummary s_attackRaid;
    public static PVEAttackRaidSummary AttackRaid
    {
        get { return s_attackRaid; }
        set { s_attackRaid = value; }
    }

    private static PlayerData.CompletedPVERaidRecord s_completedPveRecord;
    public static PlayerData.CompletedPVERaidRecord CompletedPveRecord
    {
        get { return s_completedPveRecord; }
        set { s_completedPveRecord = value; }
    }

    private static ScheduledRaidData s_dailyRaid;
    public static ScheduledRaidData DailyRaid
    {
        get { return s_dailyRaid; }
        set { s_dailyRaid = value; }
    }
    //End Raid data

    private static PlayerData s_currentPlayer;
    /// <summary>
    /// Assigning the same reference does nothing. On a change, the outgoing player's delegates are
    /// cleared, the new value is stored, and only then is PlayerDataSet raised, so handlers read
    /// the new player through this property. Assigning null clears the old player without raising
    /// the event.
    /// </summary>
    public static PlayerData CurrentPlayer
    {
        get { return s_currentPlayer; }
        set
        {
            if( s_currentPlayer != value )
            {
                if( s_currentPlayer != null )
                {
                    s_currentPlayer.ClearDelegates();
                }

                s_currentPlayer = value;

                if( s_currentPlayer != null && PlayerDataSet != null )
                {
                    PlayerDataSet();
                }
            }
        }
    }

    /// <summary>
    /// Derived from CurrentPlayer on every read, so it follows player changes and is null while no
    /// player is set.
    /// </summary>
    public static DungeonData DungeonData
    {
        get { return s_currentPlayer != null ? s_currentPlayer.Dungeon : null; }
    }

    //Begin PVP specific
    private static PlayerData s_pvpPlayer;
    public static PlayerData PvpPlayer
    {
        get { return s_pvpPlayer; }
        set { s_pvpPlayer = value; }
    }

    /// <summary>
    /// Kept beside PvpPlayer; nothing in this class keeps the two values in step.
    /// </summary>
    private static string s_pvpPlayerJson;
    public static string PvpPlayerJson
    {
        get { return s_pvpPlayerJson; }
        set { s_pvpPlayerJson = value; }
    }

    /// <summary>
    /// Same derivation as DungeonData, but from the PvP opponent.
    /// </summary>
    public static DungeonData PvpDungeonData
    {
        get { return s_pvpPlayer != null ? s_pvpPlayer.Dungeon : null; }
    }

    private static uint s_pvpTrophyGain;
    public static uint PvpTrophyGain
    {
        get { return s_pvpTrophyGain; }
        set { s_pvpTrophyGain = value; }
    }

    private static int s_pvpTrophyLoss;
    public static int PvpTrophyLoss
    {
        get { return s_pvpTrophyLoss; }
        set { s_pvpTrophyLoss = value; }
    }
    //End PVP specific

    public static CombatType s_combatType = CombatType.COMBAT_TYPE_NONE;
    /// <summary>
    /// The backing field is also public, so code can change the combat type without going through
    /// this property.
    /// </summary>
    public static CombatType CombatType
    {
        get { return s_combatType; }
        set { s_combatType = value; }
    }

    /// <summary>
    /// True for the time, keyboard and controller test types; false for every other value,
    /// including CombatType_None.
    /// </summary>
    public static bool IsCombatTypeTest()
    {
        return s_combatType == CombatType.PVP_SELF
            || s_combatType == CombatType.PVP_GUILD
            || s_combatType == CombatType.PVP_FRIEND;
    }

    private static NotificationData s_csNotifications;

    public static NotificationData CsNotifications
    {
        get { return s_csNotifications; }
        set { s_csNotifications = value; }
    }

    /// <summary>
    /// Sets fields back to null, zero or CombatType_None. s_currentPlayer is cleared directly, not
    /// through the setter, so the old player's delegates are not cleared and PlayerDataSet is not
    /// raised. GuildData, PendingGuildData, GuildArmy, GuildTournamentData and s_pvpAttackTime keep
    /// their values.
    /// </summary>
    public static void Wipe()
    {
        s_coreData = null;
        s_layout = null;
        s_turnManager = null;
        s_jobManager = null;
        s_creatureManager = null;
        s_buildManager = null;
        s_spellbook = null;
        s_combatManager = null;
        s_shopData = null;
        s_defenseRaid = null;
        s_challengeData = null;
        s_replay = null;
        s_replaySummary = null;
        s_attackRaid = null;
        s_completedPveRecord = null;
        s_dailyRaid = null;
        s_guildClientData = null;
        s_currentPlayer = null;
        s_pvpPlayer = null;
        s_pvpPlayerJson = null;
        s_pvpTrophyGain = 0;
        s_pvpTrophyLoss = 0;
        s_dungeonMeshController = null;
        s_digController = null;
        s_buildController = null;
        s_combatController = null;
        s_projectileSpawnController = null;
		s_combatType = CombatType.COMBAT_TYPE_NONE;
        s_csNotifications = null;
    }
}
