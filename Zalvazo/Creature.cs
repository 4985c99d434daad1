/*
 * Simulates one dungeon creature: its position in movement units, with 100 units to a tile, its
 * hit points held in the attached stats object, its state, and the list of behaviours that drive
 * it. Each turn the caller runs UpkeepUpdate, MovementUpdate and CombatUpdate. Each of these first
 * checks Dead and Captured, then passes the creature to the behaviours in list order until one
 * returns Halt. During replays, ReplayUpdate applies recorded movement vectors instead. Paths from
 * the path grid are walked by Move, which can stop at burrowable tiles to dig. Damage runs from
 * ReceiveDamage into Kill, which raises DungeonObjectDestroyed. Most state and health changes
 * raise events and are written to ReplayRecorder when an instance exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dkprotocol;

public class Creature : IDungeonObject, IStatusObject, ITurnObject
{
    public enum TeamType
    {
        /// <summary>
        /// All has the value 3, the bitwise OR of Offensive (1) and Defensive (2).
        /// </summary>
        Offensive = 1,
        Defensive = 2,
        All = 3
    }

    /// <summary>
    /// Raised by the DisplayTier setter with the stored display tier, and only for creatures whose
    /// display tier is not pinned to 0.
    /// </summary>
    public event System.Action<int> DisplayTierUpdated;
    public event DungeonObjectDestroyedHandler DungeonObjectDestroyed;
    public event DamageReceivedHandler DamageReceived;
    public event HealingReceivedHandler HealingReceived;
    public event StatusFlagChangedHandler StatusFlagChanged;
    public event ProjectileFiredHandler ProjectileFired;
    public event CreatureAttackHandler Attack;
    public event CreatureAOEBurstHandler AOEBurst;
    public event MoveUpdateHandler PositionChanged;
    public event MoveUpdateHandler TileChanged;
    public event CreatureStateChangedHandler StateChanged;

    /// <summary>
    /// Position is kept in these units; integer division by 100 gives the tile, so tile (3,4) spans
    /// x 300..399 and z 400..499, with its centre at (350, 450).
    /// </summary>
    public const int MOVE_UNITS_PER_TILE = 100;
    /// <summary>
    /// A value of -1 or any negative value means unset; only the ranged, ignore-line-of-sight
    /// branch of GetPathTo reads it, to replace CombatMovement.desired_distance.
    /// </summary>
    public int OverrideDesiredDistance = -1;
    public CreatureController CreatureController { get; set; }

    TieredCreatureData m_cachedTieredCreatureData;
    ArmyData.OwnedImmortal m_cachedActiveImmortalData;

    public CreatureData CreatureData
    {
        // Looked up again on every read with the current Type and Tier, so it follows tier
        // changes, unlike the cached TieredCreatureData.
        get { return GameManager.CoreData.GetCreatureData(Type, Tier); }
    }

    public TieredCreatureData TieredCreatureData
    {
        get
        {
            // Cached on the first read with the Type at that moment; later changes to Type do not
            // refresh this cache or the other caches built from it.
            if (m_cachedTieredCreatureData == null)
            {
                m_cachedTieredCreatureData = GameManager.CoreData.GetTieredCreatureData(Type);
            }
            return m_cachedTieredCreatureData;
        }
    }

    public ArmyData.OwnedImmortal ActiveImmortalData
    {
        get
        {
            PlayerData player = DkUtil.GetPlayerByTeam(this.Team);
            // Caches only for active immortals whose team player has an ActiveImmortal; until then
            // the player lookup is repeated on every read and the result stays null.
            if (m_cachedActiveImmortalData == null &&
                MinionType == global::MinionType.MT_ACTIVE_IMMORTAL &&
                player != null && player.ActiveImmortal != null)
            {
                m_cachedActiveImmortalData = player.ActiveImmortal;
            }
            return m_cachedActiveImmortalData;
        }
    }

    bool? m_cachedIsFlying = null;
    public bool IsFlying
    {
        get
        {
            if (!m_cachedIsFlying.HasValue)
            {
                // Read once from the tiered data and kept for the life of the creature.
                m_cachedIsFlying = TieredCreatureData.flying;
            }
            return m_cachedIsFlying.Value;
        }
    }

    bool? m_cachedIsImmortal = null;
    public bool IsImmortal
    {
        get
        {
            if (!m_cachedIsImmortal.HasValue)
            {
                // The prefix test runs on the stripped name, so any prefab decoration on Type does
                // not hide the immortal_ prefix.
                m_cachedIsImmortal = Creature.IsImmortalByName(StrippedType);
            }
            return m_cachedIsImmortal.Value;
        }
    }

    /// <summary>
    /// Set by TryBurrow when digging starts, and cleared in MovementUpdate when the dig idle timer
    /// runs out and the cube is flattened.
    /// </summary>
    DungeonCube m_burrowTarget;
    public DungeonCube BurrowTarget { get { return m_burrowTarget; } }

    public string Type { get; set; }
    public global::MinionType MinionType {get; set;}
    
    string m_cachedStrippedType = null;
    public string StrippedType
    {
        get
        {
            if (m_cachedStrippedType == null)
            {
                m_cachedStrippedType = DkUtil.StripPrefabName( Type );
            }
            return m_cachedStrippedType;
        }
    }

    string m_cachedBuildingChoiceBucket = null;
    public string BuildingChoiceBucket
    {
        get
        {
            if( m_cachedBuildingChoiceBucket == null )
            {
                // The bucket is currently the same string as StrippedType, computed once and
                // cached.
                m_cachedBuildingChoiceBucket = StrippedType;
            }
            return m_cachedBuildingChoiceBucket;
        }
    }

    int m_tier;
    public int Tier { get { return m_tier; } set { m_tier = value; } }

    /// <summary>
    /// -1 means no explicit display tier, so the getter falls back to the real tier.
    /// </summary>
    int m_displayTier = -1;
    public int DisplayTier
    {
        get
        {
            // Don't ever display the secret tier of the immortals.
            if( IsImmortal )
            {
                return 0;
            }
            else if ( StrippedType == "skeleton_banner" )
            {
                return 0;
            }
            // Example: with Tier 2 and no display tier set, this returns 2; once the setter stores
            // 1, it returns 1 even if Tier later changes.
            return m_displayTier < 0 ? m_tier : m_displayTier;
        }
        set 
        {
            // Immortals and skeleton banners ignore writes as well as reads, so their display tier
            // stays 0 and DisplayTierUpdated is never raised for them.
            if( IsImmortal )
            {
                return;
            }
            else if ( StrippedType == "skeleton_banner" )
            {
                return;
            }
            // A negative value copies the current m_tier at this moment, so the stored tier does
            // not follow later Tier changes.
            m_displayTier = value < 0 ? m_tier : value; 
            if( DisplayTierUpdated != null )
            {
                DisplayTierUpdated( m_displayTier );
            }
        }
    }

    readonly List<BehaviorBase> m_behaviors = new List<BehaviorBase>();
    public List<BehaviorBase> Behaviors { get { return m_behaviors; } }

    bool? m_cachedIsRanged;
    public bool IsRanged
    {
        get
        {
            // Decided on the first read from the behaviours present at that time; a RangedCombat
            // behaviour added later does not change the cached answer.
            if (!m_cachedIsRanged.HasValue)
            {
                m_cachedIsRanged = false;
                for (int count = 0; count < m_behaviors.Count; ++count)
                {
                    if (m_behaviors[count] is RangedCombat)
                    {
                        m_cachedIsRanged = true;
                        break;
                    }
                }
            }
            return m_cachedIsRanged.Value;
        }
    }

    /// <summary>
    /// Only melee ground creatures surround buildings; ranged or flying ones do not.
    /// </summary>
    public bool ShouldSurroundBuildings { get { return !IsRanged && !IsFlying; } }

    CombatMovement m_cachedCombatMovement = null;
    public CombatMovement CombatMovement
    {
        get
        {
            if (m_cachedCombatMovement == null)
            {
                // Only a found behaviour is cached; while none exists, every read searches the
                // list again and returns null.
                m_cachedCombatMovement = m_behaviors.Find((BehaviorBase b) => b is CombatMovement) as CombatMovement;
            }
            return m_cachedCombatMovement;
        }
    }

    IntVector3 m_position = IntVector3.Zero;
	public IntVector3 Position
    {
        get
        {
            return m_position;
        }
		set
		{
			// Writing the same position does nothing, so no events fire and the creature grid is
			// not touched.
			if (m_position != value)
			{
				m_position = value;
				OnPositionChanged();

				IntVector2 lastTile = m_tile;
				// Integer division of the XZ coordinates gives the tile; for example, position
				// (349, 0, 451) maps to tile (3, 4).
				m_tile = new IntVector2(m_position.x, m_position.z) / Creature.MOVE_UNITS_PER_TILE;
				if (m_tile != lastTile)
				{
                    // The creature grid is updated before TileChanged fires, so handlers of that
                    // event already see the creature in its new cell.
                    m_creatureGrid.MoveCreature(this, lastTile, m_tile);
                    OnTileChanged();
				}
			}
		}
    }

    /// <summary>
    /// Snapshot taken at the start of MovementUpdate and ReplayUpdate; it stays null until one of
    /// them first runs.
    /// </summary>
    IntVector3? m_lastPosition;
    public IntVector3 PositionDelta
    {
        get
        {
            if (m_lastPosition.HasValue)
            {
                return m_position - m_lastPosition.Value;
            }
            // Before any update has run, the delta is the absolute position, not zero.
            return m_position;
        }
    }

    IntVector3 m_replayMovementVector = IntVector3.Zero;
    public IntVector3 MovementVector
    {
        get { return m_replayMovementVector; }
        set { m_replayMovementVector = value;  }
    }
    
    public IntBounds Bounds
    {
        get
        {
            // A one-tile square centred on the current XZ position, in movement units.
            return IntBounds.FromCenter(m_position.XZ(), IntVector2.One * MOVE_UNITS_PER_TILE);
        }
    }

    public IntBounds LastTickBounds
    {
        get
        {
            if (m_lastPosition.HasValue)
            {
                // Uses the snapshot from the start of this tick, so it gives the footprint the
                // creature had before this turn's movement.
                return IntBounds.FromCenter(m_lastPosition.Value.XZ(), IntVector2.One * MOVE_UNITS_PER_TILE);
            }
            return IntBounds.FromCenter(m_position.XZ(), IntVector2.One * MOVE_UNITS_PER_TILE);
        }
    }

    public Building WanderBuilding {get; set;}

    int m_idleTimer;
    int m_stationaryTimer;
    List<IntVector2> m_path;
    /// <summary>
    /// Index into m_path of the waypoint being walked toward; m_moveStart is the point where the
    /// current segment began.
    /// </summary>
    int m_moveTargetIndex;
    IntVector3 m_moveStart = IntVector3.Zero;

    int m_jauntDist;    // Used for partial movement.

    IDungeonObject m_target;
    bool m_scared = false;

    Creature.TeamType m_team = Creature.TeamType.Defensive;
    bool m_isFirstBuildingTarget = true;
    bool? m_dropTombstoneOnDeath = null;
    bool m_markedForConvertOnDeath = false;

    CreatureState m_state;
    Worker.WorkState m_workState;
    CreatureReviveState m_reviveState;
    
    /// <summary>
    /// Shared by all creatures and used only by Wander, so wander choices depend on the order in
    /// which creatures call it.
    /// </summary>
    private static Random m_rand = new Random();

    CreatureStats m_stats = null;
    readonly DungeonPathGrid m_pathGrid;
    readonly DungeonCreatureGrid m_creatureGrid;
    Job m_job;
    IntVector2 m_tile = IntVector2.Zero;
    bool m_moveToAttack = false;
    /// <summary>
    /// NegOne marks no wander tile; Wander then centres on the creature's current tile.
    /// </summary>
    IntVector2 m_homeTile = IntVector2.NegOne;
    int m_wanderDistance = 5;
    IDungeonObject m_lastBuildingAttacked = null;

    Building m_commandedTarget = null;

    bool m_workerCheckedCachedJobs = false;

    /// <summary>
    /// Time in ms until ApplyBurrowDamage hits the same building again; MovementUpdate does nothing
    /// while this is above zero.
    /// </summary>
    int m_burrowCooldown = 0;
    public Creature(DungeonPathGrid pathGrid, DungeonCreatureGrid creatureGrid) : this()
    {
        m_pathGrid = pathGrid;
        m_creatureGrid = creatureGrid;
        // -1 is the starting value for RaidEntrance before any other is assigned.
        RaidEntrance = -1;
    }
    
    private Creature()
    {}

    public IntVector2 WanderTile
    {
        get { return m_homeTile; }
        set { m_homeTile = value; }
    }

    public int WanderDistance
    {
        get { return m_wanderDistance; }
        set { m_wanderDistance = value; }
    }

    public int RaidEntrance { get; set; }

    public int MaxHitPoints
    {
        get
        {
            return CreatureStats.MaxHitPoints;
        }
    }

    public int HitPoints
    {
        get
        {
            return CreatureStats.HitPoints;
        }
        set
        {
            // Only real changes are stored and recorded, so writing the same value does not add a
            // replay entry.
            if (CreatureStats.HitPoints != value)
            {
                CreatureStats.HitPoints = value;
                if (ReplayRecorder.Instance != null)
                {
                    ReplayRecorder.Instance.RecordHitPointsChanged(this);
                }
            }
        }
    }

    bool? m_cachedDropTombstoneOnDeath = null;
    public bool DropTombstoneOnDeath
    {
        get
        {
            // An explicit assignment, for example from MarkedForConvertOnDeath, overrides the data
            // default, which is cached on first use.
            if (m_dropTombstoneOnDeath.HasValue)
            {
                return m_dropTombstoneOnDeath.Value;
            }
            if (!m_cachedDropTombstoneOnDeath.HasValue)
            {
                m_cachedDropTombstoneOnDeath = !TieredCreatureData.doesnt_drop_tombstone;
            }
            return m_cachedDropTombstoneOnDeath.Value;
        }
        set
        {
            m_dropTombstoneOnDeath = value;
        }
    }

    public bool Dead
    {
        get
        {
            // A dazed immortal counts as dead, so every update, damage and healing path ignores it
            // until its state leaves Daze.
            return CreatureState == CreatureState.Death || CreatureState == CreatureState.Daze;
        }
    }

    public bool Captured
    {
        get
        {
            // Only active immortals can be captured, because ActiveImmortalData stays null for
            // other creatures.
            return ActiveImmortalData != null && ActiveImmortalData.IsCaptured;
        }
    }

    public bool IsGuildDefender { get; set; }
    public bool IsGuildAttacker { get; set; }

    public IDungeonObject LastBuildingAttacked
    {
        get
        {
            return m_lastBuildingAttacked;
        }
        set
        {
            m_lastBuildingAttacked = value;
        }
    }

    public uint ReceiveDamage(uint damage, IDungeonObject sender, DamageType damageType = DamageType.DMG_NORMAL, string spellCast = "")
    {
        // The sender's building-attack memory is cleared even when this call then deals no damage.
        if (sender != null)
        {
            sender.LastBuildingAttacked = null;
        }

        if (Dead || Captured)
        {
            return 0;
        }
                
        // Stats may raise, lower or zero the damage by type before it is clamped to the remaining
        // health.
        this.Stats.ModifyDamage(ref damage, damageType);

        // Clamped to the remaining health: with 30 HP and 50 damage, realDamage is 30, so combat
        // totals never count overkill.
        uint realDamage = Math.Min(damage, (uint)HitPoints);
        // A fling is recorded only when it is lethal, that is when realDamage reaches the current
        // hit points.
        if (damageType == global::DamageType.DMG_FLING && realDamage >= HitPoints)
        {
            if (ReplayRecorder.Instance != null)
            {
                ReplayRecorder.Instance.RecordMinionFlung(this);
            }
        }

        HitPoints -= (int)realDamage;

        if (realDamage > 0)
        {
            if (GameManager.CombatManager != null)
            {
                // Damage from a named spell is credited to the spell; otherwise it is credited to
                // the sender's creature type, and is not credited at all if there is no sender.
                if (string.IsNullOrEmpty(spellCast))
                {
                    if (sender != null)
                    {
                        GameManager.CombatManager.AddCreatureTypeDamage(sender.CombatId, sender.Type, realDamage);
                    }
                }
                else
                {
                    GameManager.CombatManager.AddSpellTypeDamage(spellCast, realDamage);
                }
            }
            OnDamageReceived(sender, (int)realDamage);
        }

        // Behaviours are told about the hit even when realDamage is 0; the first one that returns
        // Halt stops the rest.
        for (int count = 0; count < m_behaviors.Count; count++)
        {
            BehaviorBase.UpdateResult result = m_behaviors[count].Damaged(this, sender);
            if (result == BehaviorBase.UpdateResult.Halt)
            {
                break;
            }
        }

        if (HitPoints <= 0)
        {
            // Conversion spawns a copy of the same type and tier for the opposite team at this
            // position, in Convert state, with its global cooldown set to the data's convert time,
            // before this creature dies.
            if (this.MarkedForConvertOnDeath)
            {
                // convert into a thrall creature
                var newCreature = GameManager.CreatureManager.SpawnCreature(Type, SpawnType.ST_CONVERTED, Position, DkUtil.GetOppositeTeam(Team), Tier);
                newCreature.GlobalCooldown = (int)newCreature.TieredCreatureData.convert_on_death_time;
                newCreature.CreatureState = CreatureState.Convert;
            }

            // Kill runs after the behaviours have reacted, so they still see the creature alive
            // during Damaged.
            Kill(sender, damageType);
        }
        return realDamage;
    }

    public void Kill(IDungeonObject sender, DamageType damageType = DamageType.DMG_NORMAL)
    {
        // Guarding on Dead makes Kill run once; after the first call the state is Death or Daze.
        if (Dead || Captured)
        {
            return;
        }

        // A creature marked as flung reports fling damage whatever type it was passed.
        if (WasFlung)
        {
            damageType = DamageType.DMG_FLING;
        }

        // Active immortals are knocked down (Daze) with their status effects cleared, instead of
        // dying.
        if (this.MinionType == global::MinionType.MT_ACTIVE_IMMORTAL)
        {
            this.CreatureState = CreatureState.Daze;
            this.Stats.RemoveAllStatusEffects();
            if (ActiveImmortalData != null && Team == DkUtil.GetTeamByPlayer(GameManager.CurrentPlayer))
            {
                // The data gives minutes: for example, 5 becomes 5 * 60 * 1000 = 300000 ms. The
                // timer starts only for the local player's immortal.
                ActiveImmortalData.knockdown_timer.Start(this.CreatureData.knock_down_time_m * 60 * 1000, GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.ImmortalRecovery));
            }

            if (GameManager.CombatManager != null && GameManager.CombatManager.HaveServerSession)
            {
                dkprotocol.CombatImmortalKnockDown knockDownMsg = new dkprotocol.CombatImmortalKnockDown();
                // attacker is true only for the offensive team.
                knockDownMsg.attacker = Team == Creature.TeamType.Offensive;
                knockDownMsg.name = Type;
                knockDownMsg.tier = (uint)Tier;
                ClientNet.SendMessageToUEP<dkprotocol.CombatImmortalKnockDown>(dkprotocol.MessageType.MsgType_CombatImmortalKnockDown, knockDownMsg);
            }
        }
        else
        {
            this.CreatureState = CreatureState.Death;
        }

        // With a server session, guild defenders report their death by type name whether or not
        // they are immortals.
        if( IsGuildDefender && GameManager.CombatManager != null &&
            GameManager.CombatManager.HaveServerSession)
        {
            dkprotocol.GuildDefenderKilled guildDefenderMsg = new dkprotocol.GuildDefenderKilled();
            guildDefenderMsg.name = Type;
            ClientNet.SendMessageToUEP<dkprotocol.GuildDefenderKilled>(dkprotocol.MessageType.MsgType_GuildDefenderKilled, guildDefenderMsg);
        }

        // The creature is removed from the target building's attacker list so that the building no
        // longer counts it.
        if( Target is Building )
        {
            Building buildingTarget = Target as Building;
            buildingTarget.RemoveAttacker(this);
        }

        // Raised after the state change, so handlers see the creature as Dead.
        DungeonObjectDestroyed(this, sender, damageType);
    }

    public uint ReceiveHealing(uint lifeGain, IDungeonObject sender, HealingType healType = HealingType.HEAL_NORMAL)
    {
        if (Dead || Captured)
        {
            return 0;
        }
        // Clamped to missing health: at 80 of 100 HP, a heal of 50 gives 20.
        uint realHealing = Math.Min(lifeGain, (uint)(MaxHitPoints - HitPoints));
        HitPoints += (int)realHealing;

        if (realHealing > 0)
        {
            OnHealingReceived(sender, (int)realHealing);
        }
        return realHealing;
    }

    public IntVector2 GetAttackPosition(IDungeonObject requestor)
    {
        return Tile;
    }

    public IntVector2 GetClosestAttackableTile(IDungeonObject requestor)
    {
        return Tile;
    }

    /// <summary>
    /// A creature always occupies a one-tile area at its own tile, so pathing toward it aims at
    /// that single tile.
    /// </summary>
    public void GetPathingTarget(out IntVector2 targetTile, out IntVector2 targetArea)
    {
        targetTile = Tile;
        targetArea = IntVector2.One;
    }

    public bool TargetPending { get; set; }
    public Building NextTargetBuilding { get; set; }
    public Building AggroTargetBuilding { get; set; }
    public uint AggroMaxDistance { get; set; }
    public bool NewCommandedTarget { get; set; }
    public Building CommandedTarget
    {
        get { return m_commandedTarget; }
        set
        {
            m_commandedTarget = value;
            // Assigning a building sets NewCommandedTarget, but assigning null leaves the flag as
            // it was; readers are expected to clear it.
            if (m_commandedTarget != null)
            {
                NewCommandedTarget = true;
            }
        }
    }
    public IDungeonObject Target
    {
        get
        {
            return m_target;
        }
        set
        {
            m_target = value;
            // Only the first building ever assigned can show the indicator, and only in a PvP raid
            // for the offensive team.
            if (m_target is Building && m_isFirstBuildingTarget)
            {
                if (GameManager.CombatController != null && DkUtil.IsCurrentGameState<global::PvpRaidState>() && Team == Creature.TeamType.Offensive)
                {
                    GameManager.CombatController.DisplayTargetIndicator(m_target as Building);
                }
                // Cleared on the first building target even when the indicator was not shown, so
                // later buildings never show it.
                m_isFirstBuildingTarget = false;
            }
        }
    }

    public int StationaryTimer { get { return m_stationaryTimer; } }

    public bool WorkerCheckedCachedJobs
    {
        get
        {
            return m_workerCheckedCachedJobs;
        }
        set
        {
            m_workerCheckedCachedJobs = value;
        }
    }

    public bool WasFlung { get; set; }
    public uint CombatId { get; set; }

    public IntVector2 Tile
    {
        get
        {
            return m_tile;
        }

        set
        {
            // Places the creature at the tile centre: tile (3,4) becomes position (350, 0, 450).
            Position = new IntVector3(
                (value.x * Creature.MOVE_UNITS_PER_TILE) + 50,
                0,
                (value.y * Creature.MOVE_UNITS_PER_TILE) + 50);
        }
    }

    /// <summary>
    /// A creature's footprint is fixed at one tile, so assignments are ignored.
    /// </summary>
    public IntVector2 TileFootprint
    {
        get
        {
            return IntVector2.One;
        }
        set { }
    }

    public int UnitsPerS
    {
        get { return CreatureStats.MovementUnitsPerSecond; }
    }

    public IntVector2 PathTile
    {
        get
        {   
            // Same formula as the tile cached by the Position setter, but computed from the
            // current position on each read.
            return new IntVector2(m_position.x / Creature.MOVE_UNITS_PER_TILE, m_position.z / Creature.MOVE_UNITS_PER_TILE);
        }
    }

    public DungeonPathGrid PathGrid
    {
        get { return m_pathGrid; }
    }

    public bool Moving
    {
        get
        {
            if (m_path != null)
            {
                return true;
            }

            // In replays there is no path, so movement is inferred from a nonzero recorded
            // movement vector.
            if (DkUtil.IsCurrentGameState<global::PvpReplayState>())
            {
                return m_replayMovementVector != IntVector3.Zero;
            }
            return false;
        }
    }

    public bool MovingToAttack
    {
        get
        {
            return m_moveToAttack;
        }
        set
        {
            m_moveToAttack = value;
        }
    }

    public Creature.TeamType Team
    {
        get { return m_team; }
        set { m_team = value; }
    }

    public bool Scared
    {
        get
        {
            return m_scared;
        }
        set
        {
            m_scared = value;
        }
    }

    int GetTurnDeltaModifiedByAttackSpeed(int turnDeltaMS)
    {
        // Scales the turn by a percentage with rounding: 33 ms at a modifier of 150 gives 49.5 +
        // 0.5, truncated to 50.
        int creatureTurnDeltaMS = (int)(turnDeltaMS * CreatureStats.AttackSpeedModifier / 100.0f + 0.5f);
        return creatureTurnDeltaMS;
    }

    public void UpkeepUpdate(int turnDeltaMS)
    {
        // In build mode, an immortal's state is synced from the player's immortal record: Captured
        // or Daze, or back to None once it is no longer dazed.
        if (DkUtil.IsCurrentGameState<global::BuildModeState>() &&
           IsImmortal && ActiveImmortalData != null)
        {
            if (ActiveImmortalData.IsCaptured)
            {
                CreatureState = CreatureState.Captured;
            }
            else if (ActiveImmortalData.IsDazed)
            {
                CreatureState = CreatureState.Daze;
            }
            else if (CreatureState == CreatureState.Daze)
            {
                CreatureState = CreatureState.None;
            }
        }

        // Runs after the sync above so that an immortal that has just recovered updates in this
        // same tick.
        if (Dead || Captured)
        {
            return;
        }

        this.Stats.UpdateStatusEffects();

        int creatureTurnDeltaMS = GetTurnDeltaModifiedByAttackSpeed(turnDeltaMS);

        // Global cooldown drains by the attack-speed-scaled time and stops at 0.
        GlobalCooldown = System.Math.Max(GlobalCooldown - creatureTurnDeltaMS, 0);

        if (m_burrowCooldown > 0)
        {
            m_burrowCooldown = System.Math.Max(m_burrowCooldown - creatureTurnDeltaMS, 0);
            // Reaching 0 hits the burrowed building again; ApplyBurrowDamage re-arms the cooldown
            // while the building survives, so the hits repeat until it is destroyed.
            if (m_burrowCooldown == 0)
            {
                ApplyBurrowDamage();
            }
        }

        // Behaviours receive the raw turn time, not the scaled one.
        for (int count = 0; count < m_behaviors.Count; count++)
        {
            BehaviorBase.UpdateResult result = m_behaviors[count].UpkeepUpdate(this, turnDeltaMS);
            if (result == BehaviorBase.UpdateResult.Halt)
            {
                break;
            }
        }
    }

    public void MovementUpdate(int turnDeltaMS)
    {
        if (Dead || Captured)
        {
            return;
        }

        if (GameManager.CoreData == null || GameManager.CurrentPlayer == null || GameManager.TurnManager == null)
        {
            return;
        }

        // Taken before any movement so that PositionDelta and LastTickBounds describe this tick's
        // move.
        m_lastPosition = m_position;

        if (m_idleTimer > 0)
        {
            // The idle timer also drains at the attack-speed-scaled rate.
            m_idleTimer -= GetTurnDeltaModifiedByAttackSpeed(turnDeltaMS);
            if (m_idleTimer <= 0)
            {
                m_idleTimer = 0;
                // When a dig's idle wait ends, the burrowed cube is flattened and the burrow
                // target released.
                if (CreatureState == CreatureState.Dig && m_burrowTarget != null)
                {
                    GameManager.Layout.FlattenCube(m_burrowTarget.Position);
                    m_burrowTarget = null;

                    if (!DkUtil.IsCurrentGameState<global::PvpReplayState>() && CreatureController != null)
                    {
                        AudioController.PostEvent(AudioController.Immortals.Flatten, CreatureController.gameObject);
                    }
                    if( CreatureController != null )
                    {
                        AudioController.SetSwitch(AudioController.Groups.Creature, CreatureController.Audio.CreatureSwitch, CreatureController.gameObject);
                        AudioController.PostEvent(AudioController.Creatures.Spawn, this.CreatureController.gameObject);
                    }
                }
            }
        }

        // While idle or waiting on a burrow cooldown, the creature neither runs behaviours nor
        // moves.
        if (m_idleTimer <= 0 && m_burrowCooldown <= 0)
        {
            if (Moving)
            {
                m_stationaryTimer = 0;
            }
            else
            {
                // Counts the ms spent without a path, and resets as soon as the creature moves.
                m_stationaryTimer += turnDeltaMS;
            }
            
            for (int count = 0; count < m_behaviors.Count; count++)
            {
                BehaviorBase.UpdateResult result = m_behaviors[count].MovementUpdate(this, turnDeltaMS);
                if (result == BehaviorBase.UpdateResult.Halt)
                {
                    break;
                }
            }

            if (m_path != null)
            {
                // Distance per tick: 100 ms at 250 units/s moves 25 units, a quarter of a tile.
                int moveDist = turnDeltaMS * UnitsPerS / 1000;
                // A working imp uses the fixed working speed instead, doubled during the player's
                // slap window.
                if (m_workState == Worker.WorkState.PathingAndWorking && "imp" == Type)
                {
                    moveDist = turnDeltaMS * (int)GameManager.CoreData.working_imp_move_speed / 1000;
                    if (SyncClock.Current < GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms)
                    {
                        moveDist *= 2;
                    }
                }
                // Run triples whatever speed was chosen above, including the imp speed.
                if (CreatureState == CreatureState.Run)
                {
                    moveDist *= 3;
                }

                Move(moveDist);
            }
            else if (Job == null && Target == null && !TargetPending)
            {
                // Idle creatures wander outside combat, or in combat only on the defensive team.
                if (GameManager.CombatManager == null || Team == Creature.TeamType.Defensive)
                {
                    Wander();
                }
            }
        }

        // A replay entry is written only when the per-tick delta differs from the last recorded
        // vector, so steady movement is recorded once.
        if (ReplayRecorder.Instance != null && m_lastPosition.HasValue && m_replayMovementVector != this.PositionDelta)
        {
            m_replayMovementVector = this.PositionDelta;
            ReplayRecorder.Instance.RecordMinionMovement(this);
        }
    }

    /// <summary>
    /// Picks a random nearby passable tile and follows a short path there; most calls return at
    /// once.
    /// </summary>
    void Wander()
    {
        if (Dead || Captured)
        {
            return;
        }

        if (DkUtil.IsCurrentGameState<global::PvpReplayState>())
        {
            return;
        }

        // attempts counts blocked tiles as well as path searches; the loop stops after six tries
        // or when a path is found.
        int attempts = 0;
        // Only one call in 30 goes on to look for a destination.
        if (m_rand.Next(30) != 3)
        {
            return;
        }
        IntVector2 center;
        int startWander = 0;
        // Around a wander building the offsets run from 0 to m_wanderDistance - 1 in x and y;
        // otherwise they run from -m_wanderDistance to m_wanderDistance - 1, because Random.Next
        // excludes its upper bound.
        if (WanderBuilding != null)
        {
            center = WanderBuilding.Tile;
        }
        else if (WanderTile != IntVector2.NegOne)
        {
            center = WanderTile;
            startWander = -m_wanderDistance;
        }
        else
        {
            center = m_tile;
            startWander = -m_wanderDistance;
        }

        List<IntVector2> path = null;
        do
        {
            IntVector2 targetTile = new IntVector2(center.x + m_rand.Next(startWander, m_wanderDistance), center.y + m_rand.Next(startWander, m_wanderDistance));

            DungeonCube targetCube = GameManager.Layout[targetTile];
            // Missing, obstructed or impassable tiles use up an attempt without a path search.
            if (targetCube == null || (targetCube.ContainsObstruction || !targetCube.IsPassable))
            {
                attempts++;
                continue;
            }
            else
            {
                // Wander paths never use combat pathing.
                path = GetCreaturePath(targetTile, 1, 1, false, global::CombatPath.Disallowed);
                
                bool targetTileInsideWanderBuilding = WanderBuilding != null && WanderBuilding.IsTileWithinFootprint(targetTile);
                // A path longer than twice the wander distance, for example more than 10 nodes at
                // distance 5, is rejected unless the tile lies inside the wander building.
                if (!targetTileInsideWanderBuilding && path != null && path.Count > 2 * m_wanderDistance)
                {
                    path = null;
                }
                
                attempts++;
            }
        } while (attempts <= 5 && path == null);

        if (path != null)
        {
            FollowPath(path);
        }
    }

    /// <summary>
    /// Sets WanderBuilding to the override, or to the first building of the chosen type, or to null
    /// when the layout has none.
    /// </summary>
    public void UpdateWanderBuilding(Building homeOverride = null)
    {
        if (homeOverride != null)
        {
            WanderBuilding = homeOverride;
        }
        else
        {
            string buildingType;
            // In build mode, the creature type the player is training wanders around the training
            // room.
            if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.train_creature == Type && DkUtil.IsCurrentGameState<global::BuildModeState>())
            {
                buildingType = "training_room";
            }
            else
            {
                TieredCreatureData creatureData = TieredCreatureData;
                // Creatures without a home building type use the dungeon heart's type.
                buildingType = !string.IsNullOrEmpty(creatureData.home_building) ? creatureData.home_building : GameManager.Layout.GetDungeonHeart().Type;
            }

            List<Building> homeBuildings = GameManager.Layout.GetAllBuildingsOfType(buildingType);
            if (homeBuildings != null && homeBuildings.Count > 0)
            {
                WanderBuilding = homeBuildings[0];
            }
            else
            {
                WanderBuilding = null;
            }
        }
    }

    public void CombatUpdate(int turnDeltaMS)
    {
        if (Dead || Captured)
        {
            return;
        }

        // Combat behaviours run in order until one returns Halt.
        for (int count = 0; count < m_behaviors.Count; count++)
        {
            BehaviorBase.UpdateResult result = m_behaviors[count].CombatUpdate(this, turnDeltaMS);
            if (result == BehaviorBase.UpdateResult.Halt)
            {
                break;
            }
        }
    }

    public void ReplayUpdate(int turnDeltaMS)
    {
        if (Dead || Captured)
        {
            return;
        }

        // Status effects still tick during replay, but behaviours do not run.
        this.Stats.UpdateStatusEffects();
        m_lastPosition = m_position;

        if (m_replayMovementVector != IntVector3.Zero)
        {
            CreatureState = CreatureState.Walk;

            IntVector3 newPosition = Position + m_replayMovementVector;
            IntVector2 newTile = new IntVector2(newPosition.x, newPosition.z) / Creature.MOVE_UNITS_PER_TILE;
            // The recorded step is applied only if the destination tile exists in the layout, so a
            // step that would leave the map is dropped while the state still shows Walk.
            if (GameManager.Layout != null && GameManager.Layout[newTile] != null)
            {
                Position = newPosition;
            }
        }
        else if (CreatureState != CreatureState.Dig)
        {
            // A creature that is digging keeps its Dig state while the vector is zero.
            CreatureState = CreatureState.Idle;
        }
    }

    public Stats Stats
    {
        get
        {
            return m_stats;
        }
    }

    public void AddStatusEffect(StatusFlag flag, int durationMS)
    {
        // Applied first and recorded afterwards; removal below records first.
        this.Stats.AddStatusEffect(this, flag, durationMS);
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordAddStatusEffect(this, flag, durationMS);
        }
    }

    public bool RemoveStatusEffect(StatusFlag flag, int count = int.MaxValue)
    {
        if (ReplayRecorder.Instance != null)
        {
            ReplayRecorder.Instance.RecordRemoveStatusEffect(this, flag, count);
        }
        return this.Stats.RemoveStatusEffect(flag, count);
    }


    /// <summary>
    /// Forwards the stats object's flag change as this creature's StatusFlagChanged event.
    /// </summary>
    void OnStatusFlagChanged(StatusFlag flag, bool value)
    {
        if (StatusFlagChanged != null)
        {
            StatusFlagChanged(this, flag, value);
        }
    }

    public CreatureStats CreatureStats
    {
        get
        {
            return m_stats;
        }
        set
        {
            SetStats(value);
        }
    }

    void SetStats(CreatureStats stats)
    {
        // Reassigning the same stats object returns early, so the handler is not subscribed twice.
        if (m_stats == stats)
        {
            return;
        }
        if (m_stats != null)
        {
            // Unsubscribing from the old stats object stops its flag changes from reaching this
            // creature.
            m_stats.StatusFlagChanged -= OnStatusFlagChanged;
        }
        m_stats = stats;
        if (m_stats != null)
        {
            m_stats.StatusFlagChanged += OnStatusFlagChanged;
        }
    }

    public int GlobalCooldown
    {
        get
        {
            // Kept on the stats object, so CreatureStats must be assigned before any update reads
            // or writes the cooldown.
            return m_stats.GlobalCooldown;
        }
        set
        {
            m_stats.GlobalCooldown = value;
        }
    }

    public bool IgnoreBuildings { get; set; }

    public Worker.WorkState WorkState
    {
        get { return m_workState; }
        set { m_workState = value; }
    }

    public Job Job
    {
        get
        {
            return m_job;
        }
        set
        {
            // The end handler is moved to the new job, so only the current job's end sets this
            // creature to Idle.
            if (m_job != null)
            {
                m_job.OnJobEndDelegate -= OnJobFinished;
            }
            m_job = value;
            if (m_job != null)
            {
                m_job.OnJobEndDelegate += OnJobFinished;
            }
        }
    }

    public void FireProjectile(Projectile projectile)
    {
        OnProjectileFired(projectile);
    }

    public bool MarkedForConvertOnDeath
    {
        get { return m_markedForConvertOnDeath; }
        set
        {
            m_markedForConvertOnDeath = value;
            // Conversion turns off the tombstone; clearing the mark later does not turn it back
            // on.
            if (value)
            {
                DropTombstoneOnDeath = false;
            }
        }
    }

    public void OnAttack(IDungeonObject target)
    {
        if (Attack != null)
        {
            Attack(this, target);
        }
    }

    public void OnAOEBurst(IDungeonObject target)
    {
        // Raised only while a CombatManager exists.
        if (AOEBurst != null && GameManager.CombatManager != null)
        {
            AOEBurst(this, target);
        }
    }

    public bool TryPathTo(IntVector2 targetTile, int endWidth = 1, int endHeight = 1, bool removeLastNode = true)
    {
        // Returns false and leaves any current path in place when no path is found.
        List<IntVector2> path = GetCreaturePath(targetTile, endWidth, endHeight, removeLastNode,global::CombatPath.Allowed);
        if (path != null)
        {
            FollowPath(path);
            return true;
        }
        return false;
    }

    List<IntVector2> GetCreaturePath(IntVector2 targetTile, int endWidth = 1, int endHeight = 1, bool removeLastNode = true, CombatPath combatPath = 0)
    {
        List<IntVector2> path = null;

        // Flying creatures ignore the grid and get a single-node path straight to the target.
        if (TieredCreatureData.flying)
        {
            path = new List<IntVector2>();
            path.Add(targetTile);
        }
        else
        {
            path = GetPathTo(targetTile, endWidth, endHeight, removeLastNode, combatPath);
        }

        return path;
    }

    public List<IntVector2> GetPathTo(IntVector2 targetTile, int endWidth = 1, int endHeight = 1, bool removeLastNode = true, CombatPath combatPath = 0)
    {
        // Outside combat, or when combat paths are disallowed, as in Wander, the plain grid path
        // is used.
        if (GameManager.CombatManager == null || combatPath == global::CombatPath.Disallowed)
        {
            return m_pathGrid.GetPath(this.PathTile, targetTile, endWidth, endHeight, removeLastNode, ShouldBurrow());
        }
        else if (Team == Creature.TeamType.Offensive && IsRanged && CombatMovement.ignore_los)
        {
            // Offensive ranged creatures that ignore line of sight stop at a desired distance,
            // with the override taking priority; removeLastNode is forced false here.
            if (OverrideDesiredDistance >= 0)
                return m_pathGrid.GetCombatPath(PathTile, targetTile, endWidth, endHeight, false, ShouldBurrow(), OverrideDesiredDistance);
            else
                return m_pathGrid.GetCombatPath(this.PathTile, targetTile, endWidth, endHeight, false, ShouldBurrow(), CombatMovement.desired_distance);
        }
        else
        {
            return m_pathGrid.GetCombatPath(this.PathTile, targetTile, endWidth, endHeight, removeLastNode, ShouldBurrow());
        }
    }

    public void FollowPath(List<IntVector2> path)
    {
        // A null or empty path is ignored and keeps the current path.
        if (path == null || path.Count == 0)
        {
            return;
        }

        // Starting a path resets the waypoint index, segment start and partial distance.
        m_path = path;
        m_moveTargetIndex = 0;
        m_moveStart = m_position;
        m_jauntDist = 0;
    }

    public void StopMoving(int idle = 0)
    {
        m_path = null;
        // Only Walk and Run fall back to Idle, so states such as Dig or Attack survive a stop.
        if (CreatureState == CreatureState.Walk || CreatureState == CreatureState.Run)
        {
            CreatureState = CreatureState.Idle;
        }
        // A nonzero idle makes MovementUpdate skip behaviours and movement for that many scaled
        // ms.
        m_idleTimer = idle;
        m_moveToAttack = false;
    }

    /// <summary>
    /// Walks dist units along the path, one straight segment from m_moveStart to each waypoint's
    /// tile centre, and carries any leftover distance into the next segment.
    /// </summary>
    void Move(int dist)
    {
        if (m_moveTargetIndex < m_path.Count)
        {
            if (CreatureState != CreatureState.Run)
            {
                CreatureState = CreatureState.Walk;
            }

            // m_jauntDist accumulates across ticks and is reset only at each waypoint, so progress
            // is measured from the segment start.
            m_jauntDist += dist;
            IntVector2 pathTile = m_path[m_moveTargetIndex];
            IntVector3 targetPosition = new IntVector3(pathTile.x * MOVE_UNITS_PER_TILE + (MOVE_UNITS_PER_TILE / 2), 0, pathTile.y * MOVE_UNITS_PER_TILE + (MOVE_UNITS_PER_TILE / 2));
            IntVector3 delta = targetPosition - m_moveStart;
            int targetDist = MathI.Sqrt(delta.sqrMagnitude);

            // Checked before moving, so a burrowable waypoint stops the creature at its current
            // position and starts a dig.
            if (TryBurrow(targetPosition))
            {
                return;
            }

            if (m_jauntDist < targetDist)
            {
                // Example: from (350,0,450) to (550,0,450), the target distance is 200, and after
                // 50 units of accumulated distance the position is (400,0,450).
                IntVector3 moveDelta = new IntVector3(delta.x * m_jauntDist / targetDist, 0, delta.z * m_jauntDist / targetDist);
                Position = m_moveStart + moveDelta;
            }
            else
            {
                // Snaps exactly to the tile centre and starts the next segment from there, so
                // rounding errors do not build up.
                Position = targetPosition;
                m_moveStart = targetPosition;
                m_moveTargetIndex++;
                int remainder = m_jauntDist - targetDist;
                m_jauntDist = 0;
                if (remainder > 0)
                {
                    // The leftover distance, for example 30 after overshooting a 200-unit segment
                    // with 230, moves along the next segment in the same tick.
                    Move(remainder);
                }
            }
        }
        else
        {
            // Passing the last waypoint ends the path and sets the creature to Idle.
            StopMoving(0);
        }
    }

    DungeonPathGrid.CanBurrow ShouldBurrow()
    {
        // Burrowing is allowed only for offensive creatures with nonzero burrow damage, once
        // combat has started.
        if (CreatureData.burrow_damage == 0 || Team != Creature.TeamType.Offensive || GameManager.CombatManager == null || !GameManager.CombatManager.Started)
        {
            return DungeonPathGrid.CanBurrow.DISALLOW_BURROW;
        }
        return DungeonPathGrid.CanBurrow.ALLOW_BURROW;
    }

    bool TryBurrow(IntVector3 newPos)
    {
        if (ShouldBurrow() == DungeonPathGrid.CanBurrow.ALLOW_BURROW)
        {
            IntVector2 newTile = new IntVector2(newPos.x, newPos.z) / MOVE_UNITS_PER_TILE;
            // Only a step into a different tile can start a dig.
            if (m_tile != newTile)
            {
                DungeonCube targetCube = GameManager.Layout[newTile];
                if (targetCube.IsBurrowable)
                {
                    // StopMoving resets the idle timer to 0, and the branches below then set
                    // either an idle timer or a burrow cooldown.
                    StopMoving();
                    CreatureState = CreatureState.Dig;
                    m_burrowTarget = targetCube;
                    if (targetCube.ContainsBuilding)
                    {
                        // A building tile is hit at once, and ApplyBurrowDamage then sets the
                        // cooldown for the next hit.
                        ApplyBurrowDamage();
                    }
                    else
                    {
                        // Dig time is the rock health divided by the damage per cooldown: 300
                        // health, 1000 ms cooldown and 50 damage give 6000 ms.
                        m_idleTimer = (int)(GameManager.CoreData.GetRockHealth(targetCube.TileType) * CreatureData.burrow_cooldown_ms / CreatureData.burrow_damage);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    void ApplyBurrowDamage()
    {
        // Returns when no burrowable building is present, so digging through plain rock never
        // reaches this point.
        if (GameManager.Layout == null || !m_burrowTarget.ContainsBurrowableBuilding)
        {
            return;
        }
        
        Building burrowBuild = GameManager.Layout.GetBuildingAt(m_burrowTarget.Position);
        if (burrowBuild != null)
        {
            burrowBuild.ReceiveDamage(CreatureData.burrow_damage, this, global::DamageType.DMG_BURROW);
            // A destroyed building is removed from the layout and no cooldown is set, so the hits
            // stop.
            if (burrowBuild.HitPoints <= 0)
            {
                GameManager.Layout.RemoveBuilding(burrowBuild);
            }
            else
            {
                // A surviving building re-arms the cooldown, and UpkeepUpdate calls this method
                // again when it reaches 0.
                m_burrowCooldown = (int)CreatureData.burrow_cooldown_ms;
            }
        }
    }

    public bool OnTapped()
    {
        bool result = false;
        // Every behaviour gets the tap, with no Halt short-cut; the result is true if any of them
        // did something.
        for (int i = 0; i < Behaviors.Count; ++i)
        {
            BehaviorBase.UpdateResult behaviorResult = Behaviors[i].Tap(this);
            result |= behaviorResult != BehaviorBase.UpdateResult.NoOp;
        }
        return result;
    }

    public CreatureState CreatureState
    {
        get { return m_state; }
        set
        {
            SetCreatureState(value);
        }
    }

    public int CreatureStateModifier { get; set; }

    public void SetCreatureState(CreatureState state, int modifier = 0)
    {
        // A new modifier with the same state still counts as a change, so repeated attacks with
        // different modifiers are raised and recorded.
        if (m_state != state || CreatureStateModifier != modifier)
        {
            CreatureState oldState = m_state;
            m_state = state;
            CreatureStateModifier = modifier;
            OnStateChanged(oldState);

            if (ReplayRecorder.Instance != null)
            {
                // Only Attack and Dig transitions go to the replay; other states are seen through
                // movement and hit-point records.
                switch (state)
                {
                    case CreatureState.Attack:
                        ReplayRecorder.Instance.RecordMinionAttackState(this, modifier);
                        break;
                    case CreatureState.Dig:
                        ReplayRecorder.Instance.RecordMinionStartDig(this);
                        break;
                }
            }
        }
    }

    public CreatureReviveState ReviveState
    {
        get { return m_reviveState; }
        set
        {
            m_reviveState = value;
        }
    }

    public bool CanRevive()
    {
        if (MinionType != global::MinionType.MT_ACTIVE_IMMORTAL)
        {
            return false;
        }

        // PvE challenges block revival unless the player's challenge overrides allow it.
        if (GameManager.CombatType == dkprotocol.CombatType.PVE_CHALLENGE && 
            !GameManager.CurrentPlayer.challenge_overrides.allow_immortal_revive)
        {
            return false;
        }

        // Only a dazed immortal with no revive already in progress can be revived.
        return m_state == CreatureState.Daze && m_reviveState == CreatureReviveState.None;
    }

    void OnJobFinished()
    {
        // Any job end puts the creature back to Idle, whatever state it was in.
        CreatureState = CreatureState.Idle;
    }

    protected virtual void OnPositionChanged()
    {
        if (PositionChanged != null)
        {
            PositionChanged(this);
        }
    }

    protected virtual void OnTileChanged()
    {
        if (TileChanged != null)
        {
            TileChanged(this);
        }
    }

    protected virtual void OnDamageReceived(IDungeonObject damager, int delta)
    {
        if (DamageReceived != null)
        {
            DamageReceived(this, damager, delta);
        }
    }

    protected virtual void OnHealingReceived(IDungeonObject healer, int delta)
    {
        if (HealingReceived != null)
        {
            HealingReceived(this, healer, delta);
        }
    }

    protected virtual void OnStateChanged(CreatureState oldState)
    {
        if (StateChanged != null)
        {
            StateChanged(this, oldState);
        }
    }

    protected virtual void OnProjectileFired(Projectile projectile)
    {
        if (ProjectileFired != null)
        {
            ProjectileFired(this, projectile);
        }
    }

    public static bool IsImmortalByName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        // The prefix test ignores case, so names such as Immortal_x also match.
        return DkUtil.StripPrefabName(name).StartsWith("immortal_", StringComparison.OrdinalIgnoreCase);
    }
}
