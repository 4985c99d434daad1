/*
 * Tracks one combat on the client: counts the creatures and spells the player uses and the damage
 * they deal, sums building hit points to get damage and loot percentages, and sends start,
 * periodic update, spawn, trap and end messages to the server. StartCombat does its one-time setup
 * on the first call. EndCombat or MarkCombatForEnd only raise the ending flag, and
 * UpdateCombatComplete, polled afterwards, finishes the combat exactly once. The result comes
 * either from the network or from a summary built locally, and reaches ReceivedCombatSummary,
 * which credits resources and raises OnCombatResults. RecordStartingHitPoints must run before any
 * percentage is meaningful, because GetDamagePercent returns 0 while its stored totals are still
 * zero. A defense raid swaps the team roles and inverts the victory and loot rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using dkprotocol;
using UnityEngine;

public class CombatManager
{
  /// <summary>
  /// Picks which buildings GetCurrentDungeonHitPoints sums. MAX sums max HP; TOTAL sums current HP
  /// of living buildings only; RESOURCE sums current HP including dead ones; GOLD and STONE sum
  /// current HP of "treasury" and "warehouse" types. Every mode counts only buildings that are both
  /// attackable and scorable.
  /// </summary>
  public enum CalculateDamagePercentMode
  {
    TOTAL,
    RESOURCE,
    MAX,
    GOLD,
    STONE
  }

	/// <summary>
	/// GetNextId pre-increments this counter, so the first id after construction or ResetIdCounter
	/// is 1, never 0.
	/// </summary>
	private uint m_idCounter;
  /// <summary>
  /// Maps scoreboard bonus type strings to short codes that AddDetailText appends to resource
  /// source labels. GetBonusIdentifier returns "UK" for any type not listed here.
  /// </summary>
  private static Dictionary<string, string> m_bonusIdentifiers = new Dictionary<string, string>()
  {
    {"SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM", "DP"},
    {"SCOREBOARD_RESOURCE_BONUS_LEAGUE_OF_EVIL", "LE"},
    {"SCOREBOARD_RESOURCE_BONUS_WIN_STREAK", "WS"},
    {"SCOREBOARD_RESOURCE_BONUS_DAILY_RAID", "DR"},
    {"SCOREBOARD_RESOURCE_BONUS_REVENGE", "RV"},
  };

	/// <summary>
	/// Deploy count per creature type. Its keys also decide which types AddCreatureTypeDamage
	/// credits, and locally built summaries hold this same dictionary instance, not a copy.
	/// </summary>
	private readonly Dictionary<string, uint> m_creaturesDeployed = new Dictionary<string, uint>();
	private readonly Dictionary<string, uint> m_spellsUsed = new Dictionary<string, uint>();
  /// <summary>
  /// Damage per creature type. AddMinionDeployed seeds each type with 0 on its first deploy, so the
  /// += in AddCreatureTypeDamage never meets a missing key.
  /// </summary>
  private Dictionary<string, uint> m_creatureTypeDamage = new Dictionary<string, uint>();
  /// <summary>
  /// Damage per spell type, seeded with 0 by AddSpellUsed. AddSpellTypeDamage ignores types that
  /// were never registered there.
  /// </summary>
  private Dictionary<string, uint> m_spellTypeDamage = new Dictionary<string, uint>();
  /// <summary>
  /// Combat ids of creatures recorded by AddMinionDeployed; only damage from these attackers is
  /// credited.
  /// </summary>
  private List<uint> m_creatureCombatIds = new List<uint>();
  private string m_activeImmortalUsed;
  private string m_capturedImmortalUsed;
  private bool m_usedGuildBanner;

  /// <summary>
  /// Sum of all credited creature and spell damage; the denominator for the per-type percentages in
  /// LogDamagePercentages.
  /// </summary>
  private uint m_totalDamageDealt;

  /// <summary>
  /// Starting hit point totals from RecordStartingHitPoints, used as denominators for the
  /// TOTAL/MAX/RESOURCE, GOLD and STONE modes.
  /// </summary>
  private int m_totalDungeonHP;
  private int m_totalDungeonGoldHP;
  private int m_totalDungeonStoneHP;
  /// <summary>
  /// The opponent's lootable gold split into the part held by treasuries and the remainder spread
  /// over the other buildings; the stone fields below work the same way for warehouses.
  /// </summary>
  private uint m_totalStorageBuildingGold;
  private uint m_totalOtherBuildingGold;
  private uint m_totalCollectorGold;
  private uint m_totalStorageBuildingStone;
  private uint m_totalOtherBuildingStone;
  private uint m_totalCollectorStone;

  /// <summary>
  /// Set by the first StartCombat. It gates session updates and spawn reports, and decides whether
  /// UpdateCombatComplete sends the end message.
  /// </summary>
  private bool m_started;
  private bool musicStarted = false;
  /// <summary>
  /// Latches to true once combat starts for any reason other than TIME, or for any reason in a
  /// defense raid. SendCombatEnd reports a skip while it is still false.
  /// </summary>
  private bool m_userTookAction;
  /// <summary>
  /// m_ending asks for completion; m_complete makes sure UpdateCombatComplete does its work only
  /// once.
  /// </summary>
  private bool m_ending;
  private bool m_complete;
  private bool m_opponentImmortalWasCaptured = false;
  private CombatSummary m_combatSummary;
  private ResupplyData m_resupplyData;
  private Creature m_playerImmortal;
  private string m_playerImmortalStr = string.Empty;
  private string m_opponentImmortalStr = string.Empty;
  /// <summary>
  /// Set only when SendCombatStart actually sends CombatStart. Spawn, trap and update messages are
  /// suppressed while it is false.
  /// </summary>
  private bool m_haveServerSession = false;
  /// <summary>
  /// One list per defense raid wave, filled by spawn job callbacks as each attacker appears;
  /// CheckForWavesBeaten inspects them.
  /// </summary>
  private readonly List<List<Creature>> m_waveAttackers = new List<List<Creature>>();

  public event Action OnCombatStart;
  public event Action OnCombatEnd;
  public event Action OnCombatResults;

	public CombatManager()
	{
	  System.Random random = new System.Random();

	  // System.Random.Next uses an exclusive upper bound, so the choice is 0 or 1.
	  EquidistantPathChoice = random.Next(0, 2);
	}

	public uint GetNextId()
	{
		return ++m_idCounter;
	}

	public void ResetIdCounter()
	{
		m_idCounter = 0;
	}

  public int TotalDungeonHP { get { return m_totalDungeonHP; } }

  /// <summary>
  /// For example, "SCOREBOARD_RESOURCE_BONUS_REVENGE" yields "RV", and an unlisted type yields
  /// "UK".
  /// </summary>
  public static string GetBonusIdentifier(string word)
  {
    string identifier;
    if (m_bonusIdentifiers.TryGetValue(word, out identifier))
    {
      return identifier;
    }
    else
    {
      return "UK";
    }
  }

  public Creature PlayerImmortal { get { return m_playerImmortal; } }
  public bool HaveServerSession { get { return m_haveServerSession; } set { m_haveServerSession = value; } }

  public int EquidistantPathChoice
  {
    get;
    private set;
  }

  public bool Started
  {
    get { return m_started; }
  }

  public bool UserTookAction
  {
    get { return m_userTookAction; }
  }

	public bool IsEnding
	{
    get { return m_ending; }
	}

	/// <summary>
	/// Subscribing and unsubscribing both build new delegates; removal still works because
	/// delegates compare equal when their target and method match.
	/// </summary>
	public void RegisterForEvents(bool register)
	{
	  if (register)
	  {
	    ClientNet.OnCombatResultReceived += new ClientNet.OnCombatResultReceivedHandler(ReceivedCombatSummary);
      GameManager.CreatureManager.CreatureSpawned += new CreatureSpawnHandler(GameManager.CombatManager.OnCreatureSpawned);
	  }
	  else
	  {
      ClientNet.OnCombatResultReceived -= new ClientNet.OnCombatResultReceivedHandler(ReceivedCombatSummary);
      GameManager.CreatureManager.CreatureSpawned -= new CreatureSpawnHandler(GameManager.CombatManager.OnCreatureSpawned);
	  }

    TelemetryManager.RegisterForCombatManagerUpdates(register);
	}

  public void OnCreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding)
  {
    // Remembers the enemy immortal's type for LogEndRaidEarly. Which side counts as the enemy
    // depends on whether a defense raid is running.
    if (creature.IsImmortal && creature.Team == GetEnemyTeamType())
    {
      m_opponentImmortalStr = creature.Type;
    }
  }

  public bool OpponentImmortalWasCaptured
  {
    get { return m_opponentImmortalWasCaptured; }
    set { m_opponentImmortalWasCaptured = value; }
  }

  /// <summary>
  /// Replays send nothing. Tutorial, test and challenge combats never open a server session, so
  /// every later message gated on m_haveServerSession stays silent for them.
  /// </summary>
  public void SendCombatStart()
  {
    if (DkUtil.IsCurrentGameState<PvpReplayState>())
    {
      return;
    }

    if (!DkUtil.InMainTutorial && !GameManager.IsCombatTypeTest() && GameManager.CombatType != CombatType.PVE_CHALLENGE)
    {
      m_haveServerSession = true;

      CombatStart combatStart = new CombatStart();
      ClientNet.SendMessageToUEP(MessageType.MsgType_CombatStart, combatStart,
        ClientNet.Compression.None);
    }
  }

  public void SendCombatEnd()
  {
    if (DkUtil.IsCurrentGameState<PvpReplayState>())
    {
      return;
    }

    if (DkUtil.InMainTutorial || GameManager.IsCombatTypeTest())
    {
      return;
    }

    // A challenge sends only a completion message, and only when it was won; it never sends
    // CombatEnd.
    if (GameManager.CombatType == CombatType.PVE_CHALLENGE)
    {
      if (AchievedVictory())
      {
        var challengeCompleted = new ChallengeCompleted();
        challengeCompleted.challenge_name = GameManager.ChallengeData.challenge_name;
        ClientNet.SendMessageToUEP(MessageType.MsgType_ChallengeCompleted, challengeCompleted, ClientNet.Compression.None);
        TelemetryManager.LogChallengeEnded();
      }
      return;
    }

    CombatEnd combatEnd = new CombatEnd();
    // With no real action the end is reported as a skip and carries no building data.
    if (!m_userTookAction)
    {
      combatEnd.end_type = CombatEndType.COMBAT_END_SKIP;
    }
    else
    {
      combatEnd.end_type = CombatEndType.COMBAT_END_NORMAL;

      // Snapshot of each attackable, scorable building's max and current HP, keyed by its tile
      // coordinates.
      foreach (Building building in GameManager.Layout.Buildings)
      {
        if (building.IsAttackable && building.IsScorable)
        {
          CombatBuildingIdent ident = new CombatBuildingIdent();
          ident.hp_start = (uint)building.MaxHitPoints;
          ident.hp_end = (uint)building.HitPoints;
          ident.loc = new CombatCoord();
          ident.loc.x = building.Tile.x;
          ident.loc.y = building.Tile.y;

          combatEnd.buildings.Add(ident);
        }
      }

      // Attach the replay only if we successfully attacked
      if (GameManager.CombatType == CombatType.PVP_RAID && ReplayRecorder.Instance != null)
      {
        combatEnd.client_replay_version = 4;
        combatEnd.replay = ReplayRecorder.Instance.GetBufferForWriting();
      }

      if (GameManager.CombatType == CombatType.PVE_DEFENSE && GameManager.DefenseRaid != null)
      {
        combatEnd.num_waves_complete = GameManager.DefenseRaid.NumWavesCompleted;
      }

      // Uses TOTAL mode: damage to buildings that are still alive, measured against the starting
      // MAX total.
      combatEnd.percent = (uint)GetDamagePercent();
    }

    // The end message is sent Gzip-compressed, unlike the start, update and spawn messages.
    ClientNet.SendMessageToUEP(MessageType.MsgType_CombatEnd, combatEnd,
      ClientNet.Compression.Gzip);
  }

  /// <summary>
  /// Sends the same building and percent payload as a normal end, marked as not-an-end and without
  /// a replay. It goes out only between the start and the ending request, and only with a server
  /// session.
  /// </summary>
  public void SendCombatUpdate()
  {
    if (m_started && !m_ending && !m_complete && HaveServerSession)
    {
      CombatEnd combatUpdate = new CombatEnd();
      combatUpdate.end_type = CombatEndType.COMBAT_END_UPDATE_NOT_END;

      foreach (Building building in GameManager.Layout.Buildings)
      {
        if (building.IsAttackable && building.IsScorable)
        {
          CombatBuildingIdent ident = new CombatBuildingIdent();
          ident.hp_start = (uint)building.MaxHitPoints;
          ident.hp_end = (uint)building.HitPoints;
          ident.loc = new CombatCoord();
          ident.loc.x = building.Tile.x;
          ident.loc.y = building.Tile.y;

          combatUpdate.buildings.Add(ident);
        }
      }

      if (GameManager.CombatType == CombatType.PVE_DEFENSE && GameManager.DefenseRaid != null)
      {
        combatUpdate.num_waves_complete = GameManager.DefenseRaid.NumWavesCompleted;
      }
      combatUpdate.percent = (uint)GetDamagePercent();

      ClientNet.SendMessageToUEP(MessageType.MsgType_CombatSessionUpdate, combatUpdate,
        ClientNet.Compression.None);
    }
  }

  public enum CombatStartReason
  {
    TIME,
    DEPLOY_MINION,
    CAST_SPELL
  };
  /// <summary>
  /// Safe to call repeatedly. The one-time setup is guarded by m_started, which is set only at the
  /// very end, so every step of the first call still sees it as false.
  /// </summary>
  public void StartCombat(CombatStartReason reason)
  {
    if (!m_userTookAction)
    {
      // For example, a TIME start in a normal attack leaves the flag false, while the same start
      // in a defense raid sets it true.
      m_userTookAction = (CombatStartReason.TIME != reason || GameManager.DefenseRaid != null);
    }

    if (!m_started)
    {
      SendCombatStart();

      // A replay is recorded only for a live PvP raid that has opponent JSON, outside the main
      // tutorial.
      if (DkUtil.IsCurrentGameState<PvpRaidState>()
          && !string.IsNullOrEmpty(GameManager.PvpPlayerJson) && !DkUtil.InMainTutorial)
      {
        ReplayRecorder.CreateInstance();
      }

      if (OnCombatStart != null)
      {
        OnCombatStart();
      }

      if (GameManager.CurrentPlayer != null)
      {
        GameManager.CurrentPlayer.ResetRaidedResources();
      }

      if (GameManager.DefenseRaid != null)
      {
        SpawnDefenseRaidWaves();
      }
    }

    if (!musicStarted)
    {
      // The raid music loop is skipped when the player has exactly one imp, but musicStarted is
      // still set, so the decision is made only once.
      if (GameManager.CurrentPlayer != null
          && GameManager.CurrentPlayer.num_imps != 1)
      {
        AudioController.PostEvent(AudioController.Music.RaidmodeRegularLoop);
      }     

      musicStarted = true;
    }

    m_started = true;
  }

  /// <summary>
  /// Each wave's attackers come in at the dungeon's entrance delay_s after the start; each one
  /// that comes in is kept with its wave.
  /// </summary>
  private void SpawnDefenseRaidWaves()
  {
    // Queues one spawn job per creature count. Every job uses entrances[0] as its spawn building,
    // so at least one valid entrance must exist. The delay is delay_s converted to milliseconds
    // from SyncClock.Current, for example 2.5 s becomes 2500.
    List<Building> entrances = GameManager.Layout.GetValidEntrances();
    for (int wave = 0; wave < GameManager.DefenseRaid.waves.Count; wave++)
    {
      PVEDefenseRaidData.Wave w = GameManager.DefenseRaid.waves[wave];
      // Each wave's list is added before its jobs are queued, so m_waveAttackers index w exists by
      // the time any callback for wave w fires.
      m_waveAttackers.Add(new List<Creature>());
      foreach (ArmyData.ArmyCreature attacker in w.creatures)
      {
        for (uint i = 0; i < attacker.count; i++)
        {
          GameManager.JobManager.AddRaidSpawnJob(attacker.creature, 0, entrances[0], SyncClock.Current, (uint)(w.delay_s * 1000), Creature.TeamType.Offensive,
            (type, team, creature, building, n) => m_waveAttackers[n].Add(creature), index => entrances[index], 0, wave);
        }
      }
    }
  }

  /// <summary>
  /// Only raises the flag; the finishing work runs on the next UpdateCombatComplete.
  /// </summary>
  public void MarkCombatForEnd()
  {
    m_ending = true;
  }

	public void EndCombat()
	{
    // If combat never started, m_userTookAction is still false, so SendCombatEnd reports a skip.
    // Replays, tests and challenges then return straight to build mode.
    if (!m_started)
    {
      SendCombatEnd();
      MarkCombatForEnd();
  
      if (DkUtil.IsCurrentGameState<PvpReplayState>() || GameManager.IsCombatTypeTest() || GameManager.CombatType == CombatType.PVE_CHALLENGE)
      {
        GameStateMachine.GameState = new SyncState(SyncState.SyncType.Build_Mode);
      }
    }
    else
    {
      MarkCombatForEnd();
    }
	}

  public void UpdateCombatComplete()
  {
    // Polled repeatedly; does its work only once, after an ending was requested.
    if (m_ending && !m_complete)
    {
      m_complete = true;

      if (!DkUtil.IsCurrentGameState<PvpReplayState>())
      {
        LogDamagePercentages();

        // End combat if we were actually attacking
        if (m_started && !DkUtil.InMainTutorial && !GameManager.IsCombatTypeTest())
        {
          // A combat that never started already sent its end from EndCombat, so the end is sent
          // here only when m_started is set.
          SendCombatEnd();
        }
        GameStateMachine.GameState = new PvpScoreboardState();
      }

      if (OnCombatEnd != null)
        OnCombatEnd();

      // Immediately set combat results in tutorial
      if (DkUtil.InMainTutorial || GameManager.IsCombatTypeTest() || GameManager.CombatType == CombatType.PVE_CHALLENGE)
      {
        CombatSummary summary = new CombatSummary();

        if (GameManager.IsCombatTypeTest() || GameManager.CombatType == CombatType.PVE_CHALLENGE)
        {
          // Tests and challenges grant no gold or stone.
          summary.gold = summary.stone = 0;
        }
        else if (!MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon)
        {
          // Outside the scouting tutorial dungeon, the rewards are fixed amounts from core data,
          // chosen by attack or defense.
          if (GameManager.DefenseRaid == null)
          {
            summary.gold = (int)GameManager.CoreData.tutorial_attack_raid_reward_gold_amount;
            summary.stone = (int)GameManager.CoreData.tutorial_attack_raid_reward_stone_amount;
          }
          else
          {
            summary.gold = (int)GameManager.CoreData.tutorial_defense_raid_reward_gold_amount;
            summary.stone = (int)GameManager.CoreData.tutorial_defense_raid_reward_stone_amount;
          }
        }
        else
        {
          // The scouting tutorial dungeon grants the opponent's full gold and stone.
          summary.gold = (int)GameManager.PvpPlayer.gold;
          summary.stone = (int)GameManager.PvpPlayer.stone;
        }

        // Victory is forced true for the tutorial; tests and challenges overwrite it below with
        // the real outcome.
        summary.victory = true;
        summary.damage_percent = (uint)GetDamagePercent();
        // The summary refers to the live dictionaries, so later changes to them show up in the
        // summary too.
        summary.creatures = m_creaturesDeployed;
        summary.spells = m_spellsUsed;
        summary.active_immortal_used = m_activeImmortalUsed;
        summary.captured_immortal_used = m_capturedImmortalUsed;
        summary.used_guild_banner = m_usedGuildBanner;

        if (GameManager.IsCombatTypeTest() || GameManager.CombatType == CombatType.PVE_CHALLENGE)
        {
          summary.victory = AchievedVictory();
          summary.destroyed_heart = DestroyedHeart();
        }

        // Delivered with no resupply data, through the same path a server result takes.
        ReceivedCombatSummary(summary, null);
      }
      else if (DkUtil.IsCurrentGameState<PvpReplayState>())
      {
        ReceivedCombatSummary(GameManager.ReplaySummary, null);
      }
    }
  }

  /// <summary>
  /// Which spawns are reported depends on the combat type. Attacks, raids and challenges report
  /// offensive spawns; defense raids report only defensive deploys. The other combat types report
  /// nothing, and nothing is sent before start, after completion or in the tutorial.
  /// </summary>
  public void SendSpawnMinion(string name, Creature.TeamType team, SpawnType spawnType, MinionType minionType)
  {
    if (!m_haveServerSession)
    {
      return;
    }

    bool doSend = false;

    switch(GameManager.CombatType)
    {
      case CombatType.PVE_ATTACK:
      case CombatType.PVP_RAID:
      case CombatType.PVE_CHALLENGE:
        doSend = (team == Creature.TeamType.Offensive);
        break;
      case CombatType.PVE_DEFENSE:
        doSend = (team == Creature.TeamType.Defensive && spawnType == SpawnType.ST_DEPLOY);
        break;
    }

    if (m_started && !m_complete && !DkUtil.InMainTutorial)
    {
      if (doSend)
      {
        SpawnMinion spawnMinion = new SpawnMinion();
        spawnMinion.name = name;
        spawnMinion.minion_type = (uint)minionType;
        spawnMinion.spawn_type = (uint)spawnType;
        ClientNet.SendMessageToUEP(MessageType.MsgType_SpawnMinion, spawnMinion, ClientNet.Compression.None);
      }
    }
  }

  /// <summary>
  /// Only defense raids and PvP raids report consumed traps, identified by the trap building's
  /// tile.
  /// </summary>
  public void SendConsumeTrap(Building building)
  {
    if (!m_haveServerSession)
    {
      return;
    }

    if (!DkUtil.InMainTutorial)
    {
      if (GameManager.CombatType == CombatType.PVE_DEFENSE || GameManager.CombatType == CombatType.PVP_RAID)
      {
        CombatCoord coord = new CombatCoord();
        coord.x = building.Tile.x;
        coord.y = building.Tile.y;

        ConsumeTrap consumeTrap = new ConsumeTrap();
        consumeTrap.loc = coord;
        ClientNet.SendMessageToUEP(MessageType.MsgType_ConsumeTrap, consumeTrap, ClientNet.Compression.None);
      }
    }
  }

  /// <summary>
  /// Handles both server results and locally built summaries. Outside replays, challenges and tests
  /// it credits five resources, each labelled with a source string. The handler then unsubscribes
  /// itself so that later results are ignored, and it raises OnCombatResults directly, which needs
  /// at least one subscriber attached.
  /// </summary>
  private void ReceivedCombatSummary(CombatSummary summary, ResupplyData resupplyData)
  {
    if (!DkUtil.IsCurrentGameState<PvpReplayState>())
    {
      string boardSelection;

      switch (GameManager.CombatType)
      {
        case CombatType.PVP_SELF     : boardSelection = "pvp_self";                 break;
        // Label examples: a guild fight against a dungeon named X gives "pvp_guild: X"; a PvP raid
        // always gives "stolen_in_pvp".
        case CombatType.PVP_GUILD    : boardSelection = "pvp_guild: " + GameManager.PvpPlayer.dungeon_name; break;
        case CombatType.PVP_FRIEND   : boardSelection = "pvp_friend: " + GameManager.PvpPlayer.dungeon_name; break;
        case CombatType.PVE_ATTACK         : boardSelection = GameManager.PvpPlayer.dungeon_name;                   break;
        case CombatType.PVE_DEFENSE : boardSelection = GameManager.DefenseRaid.raid_name;   break;
        case CombatType.PVE_CHALLENGE    : boardSelection = "challenge: " + GameManager.ChallengeData.challenge_name; break;
        case CombatType.PVP_RAID          : boardSelection = "stolen_in_pvp";                   break;
        default:                                   boardSelection = "unknown_combat_type";         break;
      }

      if (GameManager.CombatType != CombatType.PVE_CHALLENGE && !GameManager.IsCombatTypeTest())
      {
        int goldAmount = summary.gold;
        int stoneAmount = summary.stone;
        int combatPoints = (int)summary.battle_points_delta;
        int gemAmount = (int)summary.gems;
        int dreadstoneAmount = (int)summary.dreadstone;

        // Details
        string goldDetail = "";
        string stoneDetail = "";
        string dreadstoneDetail = "";
        string gemDetail = "";
        string combatDetail = "";

        // For example, a revenge bonus of 50 gold appends "|RV:50", so a raid's gold label becomes
        // "stolen_in_pvp|RV:50".
        for (int index = 0; index < summary.resource_bonuses.Count; ++index)
        {
          AddDetailText(summary.resource_bonuses[index], ref goldDetail, ref stoneDetail, ref dreadstoneDetail, ref gemDetail, ref combatDetail);
        }
        
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gold, (uint)goldAmount, boardSelection + goldDetail);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Stone, (uint)stoneAmount, boardSelection + stoneDetail);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Dreadstones, (uint)dreadstoneAmount, boardSelection + dreadstoneDetail);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, (uint)gemAmount, boardSelection + gemDetail);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Battle, (uint)combatPoints, boardSelection + combatDetail);
      }    
    }

    m_combatSummary = summary;
    m_resupplyData = resupplyData;

    ClientNet.OnCombatResultReceived -= new ClientNet.OnCombatResultReceivedHandler(ReceivedCombatSummary);
    OnCombatResults();
  }
  
  private void AddDetailText(CombatSummary.ResourceBonus bonus, ref string goldDetail, ref string stoneDetail, ref string dreadstoneDetail, ref string gemDetail, ref string combatDetail)
  {
    // The premium opt-in bonus type never appears in labels. For other types, only amounts greater
    // than zero are appended.
    if (bonus.type != "SCOREBOARD_RESOURCE_BONUS_DK_PREMIUM_OPT_IN")
    {
      string identifier = GetBonusIdentifier(bonus.type);
      if (bonus.gold > 0)
      {
        goldDetail += "|" + identifier + ":" + bonus.gold;
      }
      if (bonus.stone > 0)
      {
        stoneDetail += "|" + identifier + ":" + bonus.stone;
      }
      if (bonus.dreadstone > 0)
      {
        dreadstoneDetail += "|" + identifier + ":" + bonus.dreadstone;
      }
      if (bonus.gems > 0)
      {
        gemDetail += "|" + identifier + ":" + bonus.gems;
      }
      if (bonus.points > 0)
      {
        combatDetail += "|" + identifier + ":" + bonus.points;
      }
    }
  }

  public CombatSummary GetCombatSummary()
  {
    return m_combatSummary;
  }

  public ResupplyData GetResupplyData()
  {
    return m_resupplyData;
  }

  /// <summary>
  /// A challenge is won by destroying the heart and a defense raid by keeping it alive. Any other
  /// combat is won with at least one star from CalculateStars, given the TOTAL damage percent and
  /// the heart state.
  /// </summary>
  public bool AchievedVictory()
  {
    bool destroyedHeart = DestroyedHeart();
    uint percentage = (uint)GetDamagePercent();

    if( GameManager.CombatType == CombatType.PVE_CHALLENGE )
    {
      return destroyedHeart;
    }
    else if( GameManager.DefenseRaid != null )
    {
      return !destroyedHeart;
    }
    else
    {
      return ( DkUtil.CalculateStars(percentage, destroyedHeart) >= 1 );
    }
  }

  public bool DestroyedHeart()
  {
    // Uses the first building whose type contains "dungeon_heart"; with no such building, the
    // heart counts as not destroyed.
    var heart = GameManager.Layout.Buildings.Find(b => b.Type.Contains("dungeon_heart"));

    if (heart != null)
    {
      return (heart.HitPoints <= 0);
    }
    else
    {
      return false;
    }
  }

  // MINION STUFF

  public void AddMinionDeployed(Creature creature)
  {
    // If several immortals are deployed, the last one deployed becomes the recorded player
    // immortal.
    if (creature.IsImmortal)
    {
      m_playerImmortal = creature;
      m_playerImmortalStr = creature.Type;
    }

    m_creatureCombatIds.Add(creature.CombatId);

    uint currentCount;
    
    // For example, deploying three creatures of one type leaves that type's count at 3, with its
    // damage seeded to 0 on the first deploy.
    if (m_creaturesDeployed.TryGetValue(creature.Type, out currentCount))
    {
      m_creaturesDeployed[creature.Type] = currentCount + 1;
    }
    else
    {
      m_creaturesDeployed[creature.Type] = 1;
      m_creatureTypeDamage[creature.Type] = 0;
    }

    if (creature.MinionType == MinionType.MT_ACTIVE_IMMORTAL)
    {
      m_activeImmortalUsed = creature.Type;
    }
    else if (creature.MinionType == MinionType.MT_CAPTURED_IMMORTAL)
    {
      m_capturedImmortalUsed = creature.Type;
    }
    else if (creature.MinionType == MinionType.MT_GUILD_BANNER_HOLDER)
    {
      m_usedGuildBanner = true;
    }

  }

  public void AddCreatureTypeDamage(uint attackerCombatId, string creatureType, uint damageAmount)
  {
    // Damage is credited only when the attacker's combat id was recorded by AddMinionDeployed and
    // its type was deployed; anything else, such as defender damage, is dropped. Exists scans the
    // id list linearly.
    if (m_creatureCombatIds.Exists(x => x == attackerCombatId)
      && m_creaturesDeployed.ContainsKey(creatureType))
    {
      m_creatureTypeDamage[creatureType] += damageAmount;
      m_totalDamageDealt += damageAmount;
    }
  }

  public void AddSpellTypeDamage(string spellType, uint damageAmount)
  {
    if (m_spellTypeDamage.ContainsKey(spellType))
    {
      m_spellTypeDamage[spellType] += damageAmount;
      m_totalDamageDealt += damageAmount;
    }
  }

	public Dictionary<string, uint> GetMinionsDeployed()
	{
    return m_creaturesDeployed;
	}

	/// <summary>
	/// The first use of a spell type seeds its damage entry, which is what lets AddSpellTypeDamage
	/// credit that type.
	/// </summary>
	public void AddSpellUsed(Spell spell)
  {
    uint currentCount;

    if (m_spellsUsed.TryGetValue(spell.Type, out currentCount))
    {
      m_spellsUsed[spell.Type] = currentCount + 1;
    }
    else
    {
      m_spellsUsed[spell.Type] = 1;
      m_spellTypeDamage[spell.Type] = 0;
    }
  }

  public Dictionary<string, uint> GetSpellsUsed()
  {
    return m_spellsUsed;
  }

  /// <summary>
  /// Returns 0 when there is no layout. Dead buildings are skipped only in TOTAL mode, so RESOURCE
  /// keeps whatever current HP they report.
  /// </summary>
  int GetCurrentDungeonHitPoints(CalculateDamagePercentMode mode)
  {
    int hp = 0;

    if (GameManager.Layout != null)
    {
      foreach (var building in GameManager.Layout.Buildings)
      {        
        if (CalculateDamagePercentMode.MAX == mode)
        {
          if (building.IsAttackable && building.IsScorable)
          {
            hp += building.MaxHitPoints;
          }
        }
        else if (CalculateDamagePercentMode.TOTAL == mode)
        {
          if (building.IsAttackable && building.IsScorable && !building.Dead)
          {
            hp += building.HitPoints;
          }
        }
        else if (CalculateDamagePercentMode.RESOURCE == mode)
        {
          if (building.IsAttackable && building.IsScorable)
          {
            hp += building.HitPoints;
          }
        }
        else if (CalculateDamagePercentMode.GOLD == mode)
        {
          if (building.IsAttackable && building.IsScorable && building.Type.Contains("treasury"))
          {
            hp += building.HitPoints;
          }
        }
        else if (CalculateDamagePercentMode.STONE == mode)
        {
          if (building.IsAttackable && building.IsScorable && building.Type.Contains("warehouse"))
          {
            hp += building.HitPoints;
          }
        }
      }
    }

    return hp;
  }

  public void RecordStartingHitPoints()
  {
    m_totalDungeonHP         = this.GetCurrentDungeonHitPoints(CalculateDamagePercentMode.MAX);
    m_totalDungeonGoldHP     = this.GetCurrentDungeonHitPoints(CalculateDamagePercentMode.GOLD);
    m_totalDungeonStoneHP     = this.GetCurrentDungeonHitPoints(CalculateDamagePercentMode.STONE);

    // Integer math multiplies before dividing. For example, MaxGold 10000 with 60 percent in
    // treasuries gives 6000 storage gold and 4000 other. A dungeon with no treasury HP puts all
    // 10000 in other.
    m_totalStorageBuildingGold = m_totalDungeonGoldHP > 0 ? GameManager.PvpPlayer.MaxGold * GameManager.CoreData.percent_gold_in_treasuries / 100 : 0;
    m_totalOtherBuildingGold = GameManager.PvpPlayer.MaxGold - m_totalStorageBuildingGold;

    m_totalStorageBuildingStone = m_totalDungeonStoneHP > 0 ? GameManager.PvpPlayer.MaxStone * GameManager.CoreData.percent_stone_in_warehouses / 100 : 0;
    m_totalOtherBuildingStone = GameManager.PvpPlayer.MaxStone - m_totalStorageBuildingStone;

    // For a PvP raid with a replay summary, the storage share comes from the summary's max
    // lootable amount, while the other share is still MaxGold minus that storage share.
    if (GameManager.CombatType == CombatType.PVP_RAID && GameManager.ReplaySummary != null)
    {
      m_totalStorageBuildingGold = m_totalDungeonGoldHP > 0 ? GameManager.ReplaySummary.max_lootable_gold * GameManager.CoreData.percent_gold_in_treasuries / 100 : 0;
      m_totalOtherBuildingGold = GameManager.PvpPlayer.MaxGold - m_totalStorageBuildingGold;

      m_totalStorageBuildingStone = m_totalDungeonStoneHP > 0 ? GameManager.ReplaySummary.max_lootable_stone * GameManager.CoreData.percent_stone_in_warehouses / 100 : 0;
      m_totalOtherBuildingStone = GameManager.PvpPlayer.MaxStone - m_totalStorageBuildingStone;
    }
  }

  /// <summary>
  /// TOTAL and RESOURCE both divide by the starting MAX total. Integer division truncates; for
  /// example, max 2000 and current 500 give (1500*100)/2000 = 75. A zero or negative max returns 0.
  /// </summary>
  public int GetDamagePercent(CalculateDamagePercentMode mode = CalculateDamagePercentMode.TOTAL)
  {
    int hp = GetCurrentDungeonHitPoints(mode);
    int maxHp = m_totalDungeonHP;

    if (mode == CalculateDamagePercentMode.GOLD)
    {
      maxHp = m_totalDungeonGoldHP;
    }
    else if (mode == CalculateDamagePercentMode.STONE)
    {
      maxHp = m_totalDungeonStoneHP;
    }

    if (maxHp <= 0)
    {
      return 0;
    }
    return (((maxHp - hp) * 100) / maxHp);
  }

  public bool CheckForArmyDestroyed()
  {
    // Missing managers count as a destroyed army. Any offensive creature that is alive or able to
    // revive keeps the army in play; otherwise the army counts as destroyed only when no troops
    // are left to deploy.
    if (GameManager.CreatureManager == null || GameManager.CurrentPlayer == null)
    {
      return true;
    }

    foreach (Creature creature in GameManager.CreatureManager.Creatures)
    {
      if (creature.Team == Creature.TeamType.Offensive)
      {
        if (!creature.Dead || creature.CanRevive())
        {
          return false;
        }
      }
    }    

    return !GameManager.CurrentPlayer.army.HasAvailableTroops(ArmyType.ARMY_BOTH);
  }

  /// <summary>
  /// Counts, in order, the defense raid's waves whose attackers have all come in and died; true
  /// once every wave is beaten.
  /// </summary>
  public bool CheckForWavesBeaten()
  {
    PVEDefenseRaidData raid = GameManager.DefenseRaid;
    // A wave counts as beaten only when no spawn job tagged with its index is pending and every
    // recorded creature is null or dead. Counting stops at the first wave that is not beaten, so
    // waves complete strictly in order. A DefenseRaid must be present.
    while (raid.NumWavesCompleted < m_waveAttackers.Count
      && !GameManager.CreatureManager.SpawnJobs.Exists(j => j.wave == raid.NumWavesCompleted)
      && m_waveAttackers[(int)raid.NumWavesCompleted].All(c => c == null || c.Dead))
    {
      raid.NumWavesCompleted++;
    }
    // Returns false before StartCombat, even if the counter already equals the wave count.
    return m_started && raid.NumWavesCompleted == raid.waves.Count;
  }

  /// <summary>
  /// Uses TOTAL mode, so this becomes true once every living scorable building's HP reaches zero.
  /// </summary>
  public bool CheckForTotalDestruction()
  {
    return ( GetDamagePercent() >= 100 );
  }

  public void UpdateCollectedResources()
  {
    // Runs only for attacks. The opponent loses the stolen amounts (except in tests), and the
    // player's raided totals are updated.
    if (GameManager.DefenseRaid == null)
    {
      uint gold = (uint)GetCollectedResource(DungeonCubeResourceType.DCRT_GOLD);
      uint stone = (uint)GetCollectedResource(DungeonCubeResourceType.DCRT_STONE);
      uint combat_score = GetCollectedCombatPoints();

      if (GameManager.PvpPlayer != null && !GameManager.IsCombatTypeTest())
      {
        GameManager.PvpPlayer.StealResources(gold, stone);
      }
      if (GameManager.CurrentPlayer != null)
      {
        GameManager.CurrentPlayer.SetRaidedResources(gold, stone, combat_score);
      }
    }
  }

  public uint GetCollectedCombatPoints()
  {
    uint power_rating = GameManager.PvpPlayer.power_rating;
    uint percent = (uint)GetDamagePercent(CalculateDamagePercentMode.RESOURCE);
    // For example, power_rating 5000 at 20 tenths gives raw 100. At 75 percent this gives
    // (100*75)/100 + 0.5 = 75.5, which truncates to 75. The percent is clamped to 100 first.
    uint raw_combat_score = power_rating * GameManager.CoreData.combat_score_variables.combat_score_power_rating_percent_tenths / 1000;
    if (percent > 100)
      percent = 100;
    uint collected_combat_score = (uint)((((float)(raw_combat_score * percent) / 100f) + 0.5f));
    return collected_combat_score;
  }

  /// <summary>
  /// For gold and stone, the two-argument overload recomputes the percent itself, so the value
  /// passed here matters only for other resource types.
  /// </summary>
  public int GetCollectedResource(DungeonCubeResourceType resourceType)
  {
    if (resourceType == DungeonCubeResourceType.DCRT_GOLD)
    {
      return GetCollectedResource(resourceType, GetDamagePercent(CalculateDamagePercentMode.GOLD));
    }
    else if (resourceType == DungeonCubeResourceType.DCRT_STONE)
    {
      return GetCollectedResource(resourceType, GetDamagePercent(CalculateDamagePercentMode.STONE));
    }
    else
    {
      return GetCollectedResource(resourceType, GetDamagePercent(CalculateDamagePercentMode.RESOURCE));
    }
  }

	/// <summary>
	/// Loot is the storage share times the storage-building damage percent, plus the other share
	/// times the percent of non-storage HP destroyed, plus the collector share times the TOTAL
	/// percent. For example, 6000 storage at 50 percent plus 4000 other at 25 percent gives 4000.
	/// </summary>
	public int GetCollectedResource(DungeonCubeResourceType resourceType, int percent)
	{
		long collected = 0;
		uint storageBuildingLoot = 0;
		uint otherBuildingLoot = 0;
    uint collectorLoot = 0;
    int percentCollected = 0;
    int dungeonHPActual = 0;
    int dungeonHPResources = 0;

    dungeonHPResources = GetCurrentDungeonHitPoints(CalculateDamagePercentMode.RESOURCE);

		switch (resourceType)
		{
		case DungeonCubeResourceType.DCRT_GOLD:
			storageBuildingLoot = m_totalStorageBuildingGold;
			otherBuildingLoot = m_totalOtherBuildingGold;
			collectorLoot = m_totalCollectorGold;
        dungeonHPActual = this.GetCurrentDungeonHitPoints(CalculateDamagePercentMode.GOLD);
        percent = GetDamagePercent(CalculateDamagePercentMode.GOLD);
        if (m_totalDungeonHP - m_totalDungeonGoldHP > 0)
        {
          // Non-gold HP is the RESOURCE HP minus the treasury HP. For example, a non-gold max of
          // 1500 with 1200 remaining gives (300*100)/1500 = 20 percent.
          int dungeonHPNonGold = dungeonHPResources - dungeonHPActual;
          int maxDungeonHPNonGold = m_totalDungeonHP - m_totalDungeonGoldHP;
          percentCollected = ((maxDungeonHPNonGold - dungeonHPNonGold) * 100) / maxDungeonHPNonGold;
        }
			break;

		case DungeonCubeResourceType.DCRT_STONE:
			storageBuildingLoot = m_totalStorageBuildingStone;
			otherBuildingLoot = m_totalOtherBuildingStone;
			collectorLoot = m_totalCollectorStone;
        dungeonHPActual = this.GetCurrentDungeonHitPoints(CalculateDamagePercentMode.STONE);
        percent = GetDamagePercent(CalculateDamagePercentMode.STONE);
        if (m_totalDungeonHP - m_totalDungeonStoneHP > 0)
        {
          int dungeonHPNonStone = dungeonHPResources - dungeonHPActual;
          int maxDungeonHPNonStone = m_totalDungeonHP - m_totalDungeonStoneHP;
          percentCollected = ((maxDungeonHPNonStone - dungeonHPNonStone) * 100) / maxDungeonHPNonStone;
        }
			break;
		}

    // In a defense raid the rule inverts: if the storage buildings were not fully destroyed, both
    // percents become 100, so the full shares are credited; at 100 percent destruction both become
    // 0.
    if (GameManager.DefenseRaid != null)
    {
      if (percent < 100)
      {
        percent = 100;
        percentCollected = 100;
      }
      else
      {
        percent = 0;
        percentCollected = 0;
      }
    }

		// When the starting MAX total equals the treasury total, nothing is collected and 0 is
		// returned, whatever the resource type.
		if (m_totalDungeonHP - m_totalDungeonGoldHP != 0)
		{
		  collected = ((long)storageBuildingLoot * percent / 100) + ((long)otherBuildingLoot * percentCollected / 100) + ((long)collectorLoot * GetDamagePercent() / 100);
		}
		return (int)collected;
	}
  /// <summary>
  /// Removing a handler that is not subscribed is a no-op for a C# event, so this can run after
  /// ReceivedCombatSummary has already unsubscribed.
  /// </summary>
  public void ClearDelegates()
  {
    // Called when user navigates away from the state, used in the case where we didn't complete combat without attacking (and didn't unregister)
    ClientNet.OnCombatResultReceived -= new ClientNet.OnCombatResultReceivedHandler(ReceivedCombatSummary);
  }

  public void LogDamagePercentages()
  {
    foreach (KeyValuePair<string, uint> entry in GetMinionsDeployed())
    {
      string name = entry.Key;
      uint count = entry.Value;

      // For an enum, GetHashCode gives its underlying integer value. The tier is shown 1-based and
      // zero-padded, for example tier index 2 becomes "03".
      string unknown = GameManager.CombatType.GetHashCode().ToString();
      unknown += "/" + (GameManager.CurrentPlayer.GetCreatureTier(name) + 1).ToString().PadLeft(2, '0');
      unknown += "/" + name;

      string percentUsed = string.Empty;
      // The percent is left empty when the type has no entry or no damage was credited at all,
      // which also avoids dividing by zero.
      if (m_creatureTypeDamage.ContainsKey(name) && m_totalDamageDealt > 0)
      {
        percentUsed = ((float)m_creatureTypeDamage[name] / (float)m_totalDamageDealt * 100.0).ToString("n0");
      }

      TelemetryManager.LogUnitUsage(unknown, count.ToString(), percentUsed);
    }

    foreach (KeyValuePair<string, uint> entry in GetSpellsUsed())
    {
      string name = entry.Key;
      uint count = entry.Value;
      // Without tier progress, the tier and the experience (padded to four digits) are left out of
      // the logged strings.
      PlayerData.SpellTier spellTier = GameManager.CurrentPlayer.GetSpellTierProgress(name);
      string unknown = GameManager.CombatType.GetHashCode().ToString();
      string spellUseCount = count.ToString().PadLeft(2, '0');

      if (spellTier != null)
      {
        unknown += "/" + (spellTier.tier + 1).ToString().PadLeft(2, '0');
        spellUseCount += "/" + spellTier.experience.ToString().PadLeft(4, '0');
      }

      unknown += "/" + name;

      string percentUsed = string.Empty;
      if (m_spellTypeDamage.ContainsKey(name) && m_totalDamageDealt > 0)
      {
        percentUsed = ((float)m_spellTypeDamage[name] / (float)m_totalDamageDealt * 100.0).ToString("n0");
      }

      TelemetryManager.LogSpellUsage(unknown, spellUseCount, percentUsed);
    }
  }

  public void LogEndRaidEarly()
  {
    // Reports the player's and the opponent's immortal types, which stay empty strings when none
    // was seen, and whether the opponent's immortal was captured.
    TelemetryManager.LogEndRaidEarly(m_playerImmortalStr, m_opponentImmortalStr, m_opponentImmortalWasCaptured);
  }

  protected Creature.TeamType GetEnemyTeamType()
  {   
    // In a defense raid the enemy is the offensive side, so teams swap relative to a normal
    // attack.
    var enemyTeam = (GameManager.DefenseRaid != null) ? Creature.TeamType.Offensive : Creature.TeamType.Defensive;
    return enemyTeam;
  }

  protected Creature.TeamType GetTeamType()
  {
    // The mirror of GetEnemyTeamType: the player defends in a defense raid and attacks otherwise.
    var team = (GameManager.DefenseRaid != null) ? Creature.TeamType.Defensive : Creature.TeamType.Offensive;
    return team;
  }
}
