/*
 * Records combat events into a DataSerializeBuffer and later replays them against the live game.
 * Recording starts with the parameterless constructor, which writes the two version words, then
 * Pack methods each append one event type byte followed by fixed fields, and GetBufferForWriting
 * gzips the whole buffer. Playback uses the byte[] constructor to unzip and read the header,
 * VersionAllowed to vet it, then ParseAndExecuteNextEvent once per event until BufferExhausted.
 * Events carry no length, so each Pack method and its parse case must write and read the same
 * fields in the same order and sizes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;
using Zalvazo.TcpNet;
using Newtonsoft.Json;

//
// This class desdribes the serializable structure for replay binary files.
// The data format is described below.
//
//    -------------------------------------
//    | c_CLIENT_REPLAY_VERSION (4 bytes) |
//    -------------------------------------
//
//    ------------------------------
//    | Server Replay Version (32) |
//    ------------------------------
//
//    ---------------
//    | Events (0+) |
//    ---------------
//
//



public class ReplayData
{
   /// <summary>
   /// Each value is written as a single byte ahead of its event's fields, so values must stay below
   /// 256, and renumbering one would make saved recordings decode as different events.
   /// </summary>
   public enum EventType
   {
      PlayerData = (int)0,
      TurnStart = (int)1,
      MinionSpawn = (int)2,
      MinionMovement = (int)3,
      MinionRangedAttack = (int)4,
      MinionAttackState = (int)5,
      HitPointsChanged = (int)6,
      BuildingAttacked = (int)7,
      BuildingTrapTriggered = (int)8,
      BuildingTrapCountdownTriggered = (int)9,
      ProjectileTrapTriggered = (int)10,
      ArcProjectileTrapTriggered = (int)11,
      AddStatusEffect = (int)12,
      RemoveStatusEffect = (int)13,
      MinionStartDig = (int)14,
      FlattenCube = (int)15,
      BombWallVisuals = (int)16,
      DragonFireStart = (int)17,
      DragonFireEnd = (int)18,
      DragonFireBeamUpdate = (int)19,
      DragonFireStateUpdate = (int)20,
      ChainLightningEffect = (int)21,
      RemoveCreature = (int)22,
      BoulderTrapTriggered = (int)23,
      MinionFlung = (int)24
   }

   /// <summary>
   /// Written as the first header word; VersionAllowed rejects any replay whose first word differs
   /// from this value.
   /// </summary>
   public const uint c_CLIENT_REPLAY_VERSION = 4;
   /// <summary>
   /// Starting capacity in bytes for the buffer made by both constructors.
   /// </summary>
   private const int c_DEFAULT_BUFFER_SIZE = 102400;
   /// <summary>
   /// Fixed action time passed to RangedCombat.TriggerAttack during playback, since ranged attack
   /// events store no timing of their own.
   /// </summary>
   private const int c_DEFAULT_CREATURE_ACTION_TIME = 250;
   /// <summary>
   /// Fixed time passed to the projectile, arc projectile and boulder trap Trigger calls during
   /// playback.
   /// </summary>
   private const int c_DEFAULT_TRAP_REPLAY_TIME = 250;

   /// <summary>
   /// The same buffer is written while recording and parsed during playback.
   /// </summary>
   private DataSerializeBuffer m_buffer = null;
   /// <summary>
   /// Set only by TurnStart events during playback; it stays 0 while recording.
   /// </summary>
   private uint m_currentTurn = 0;
   /// <summary>
   /// Live only between DragonFireStart and DragonFireEnd; while null, beam and state update events
   /// are read and then ignored.
   /// </summary>
   private DragonFireEffectController m_dragonFireEffect = null;
   /// <summary>
   /// Both header values are set only by the byte[] constructor, so on a recording buffer they stay
   /// 0 and VersionAllowed returns false.
   /// </summary>
   private uint m_clientReplayVersion = 0;
   private uint m_serverReplayVersion = 0;

	/// <summary>
	/// Starts a recording: the buffer begins with the client version and the server replay version,
	/// and events are appended after them.
	/// </summary>
	public ReplayData()
	{
      // Create a new recording object with some default sizing.
      m_buffer = new DataSerializeBuffer(ReplayData.c_DEFAULT_BUFFER_SIZE);

      uint srvRepVersion = 0;
      // Without core data the server version is recorded as 0, which later passes VersionAllowed
      // only against core data whose replay_version is also 0.
      if(GameManager.CoreData != null)
      {
         srvRepVersion = GameManager.CoreData.replay_version;
      }

      // Pack in the versions.
      m_buffer.PackUInt32(ReplayData.c_CLIENT_REPLAY_VERSION);
      m_buffer.PackUInt32(srvRepVersion);
	}

	/// <summary>
	/// Loads a gzip-compressed replay into a new buffer and reads the two header words, leaving the
	/// parse position on the first event.
	/// </summary>
	public ReplayData(byte[] data)
	{
      m_buffer = new DataSerializeBuffer(ReplayData.c_DEFAULT_BUFFER_SIZE);
      using (MemoryStream ms = new MemoryStream(data))
      {
         using (GZipStream inputStream = new GZipStream(ms, CompressionMode.Decompress))
         {
            // Blocks are read until Read returns 0, and only the count actually read is appended,
            // so a short final block adds no extra bytes.
            const int blocksize = 4096;

            byte[] blockBuffer = new byte[blocksize];
  
            int count = 0;
            do {
               count = inputStream.Read(blockBuffer, 0, blocksize);
               if(count > 0)
               {
                  m_buffer.Write(blockBuffer, 0, count);
               }
            }while (count > 0);
         }
      }

      // Parsing must restart from the beginning because the writes above moved through the whole
      // buffer.
      m_buffer.ResetParse();
      m_clientReplayVersion = m_buffer.ParseUInt32();
      m_serverReplayVersion = m_buffer.ParseUInt32();
   }

   // Can this client accept this replay?
   public bool VersionAllowed()
   {
      // Check that the locally typed version is allowed on the client.
      if(m_clientReplayVersion != ReplayData.c_CLIENT_REPLAY_VERSION)
      {
         // The client version must match exactly; a replay with first word 3 is refused by a
         // client whose version is 4.
         return false;
      }

      // If we don't have server data, we can't check the replay version.
      if(GameManager.CoreData == null)
      {
         // Missing core data counts as a failure, so this never accepts a replay without checking
         // its server version.
         return false;
      }
      else if(m_serverReplayVersion != GameManager.CoreData.replay_version)
      {
         return false;
      }
 
      // Example: a header of 4 then 7 passes only while core data reports replay_version 7.
      return true;
   }

   /// <summary>
   /// Compresses everything packed so far, header included, into a new byte array; the buffer is
   /// left as it is, so recording can continue and this can be called again.
   /// </summary>
   public byte[] GetBufferForWriting()
   {
      byte[] retVal = null;
      using(MemoryStream ms = new MemoryStream())
      {
         // The true argument keeps ms open, so disposing the gzip stream at the end of this block
         // flushes its remaining compressed data into ms without closing it.
         using(GZipStream outStream = new GZipStream(ms, CompressionMode.Compress, true))
         {
            outStream.Write(m_buffer.Buffer, 0, m_buffer.Length);
         }
         // Read after the inner using ends, because the compressed data in ms is complete only
         // once the gzip stream has been disposed.
         retVal = ms.ToArray();
      }
     return retVal;
   }

   public uint GetCurrentTurn()
   {
      return m_currentTurn;
   }

   public bool BufferExhausted()
   {
      // Callers stop calling ParseAndExecuteNextEvent once this is true, because the stream holds
      // no event count.
      return(m_buffer.ReadPos >= m_buffer.Length);
   }

   /// <summary>
   /// Writes the JSON with no event type byte in front, so ParsePlayerData has to be called at the
   /// same point in the stream where this was packed.
   /// </summary>
   public void PackPlayerData(string playerJson)
   {
      m_buffer.PackVarString(playerJson);
   }

   public PlayerData ParsePlayerData()
   {
      // Any exception, whether raised while reading the string or by the JSON conversion, yields
      // null instead of propagating to the caller.
      try
      {
         string playerJson = m_buffer.ParseVarString();
         return JsonConvert.DeserializeObject<PlayerData>(playerJson);
      }
      catch (Exception)
      {
         return null;
      }
   }

   public void PackTurnStart(uint turnNum)
   {
      m_buffer.PackUInt8((byte)EventType.TurnStart);
      // The turn number is cut to 16 bits, so turn 65536 would replay as turn 0.
      m_buffer.PackUInt16((UInt16)turnNum);
   }

   /// <summary>
   /// Layout: type byte, 16-bit combat id, the type string, a tier byte, x and z, then team, minion
   /// type and spawn type bytes. The y coordinate is not stored and replays as 0.
   /// </summary>
   public void PackMinionSpawn(uint combatId, string minionType, int minionTier, IntVector3 position, 
                               Creature.TeamType team, MinionType mt, SpawnType spawnType)
   {
      m_buffer.PackUInt8((byte)EventType.MinionSpawn);
      // Combat ids are cut to 16 bits here and in every event below, and playback looks objects up
      // by that shortened id.
      m_buffer.PackUInt16((UInt16)combatId);
      m_buffer.PackVarString(minionType);
      // The tier must lie between 0 and 255; for example, a tier of -1 would replay as 255.
      m_buffer.PackUInt8((byte)minionTier);
      PackPosition2d(ref position);
      m_buffer.PackUInt8((byte)team);
      m_buffer.PackUInt8((byte)mt);
      m_buffer.PackUInt8((byte)spawnType);
   }

   public void PackMinionMovement(uint combatId, IntVector3 position, IntVector3 motionVector)
   {
      m_buffer.PackUInt8((byte)EventType.MinionMovement);
      m_buffer.PackUInt16((UInt16)combatId);
      PackPosition2d(ref position);
      // The motion vector also loses its y component and replays with y of 0.
      PackPosition2d(ref motionVector);
   }

   public void PackMinionRangedAttack(uint ownerCombatId, uint targetCombatId)
   {
      m_buffer.PackUInt8((byte)EventType.MinionRangedAttack);
      m_buffer.PackUInt16((UInt16)ownerCombatId);
      m_buffer.PackUInt16((UInt16)targetCombatId);
   }

   public void PackMinionAttackState(uint attackerCombatId, uint targetCombatId, int modifier)
   {
      m_buffer.PackUInt8((byte)EventType.MinionAttackState);
      m_buffer.PackUInt16((UInt16)attackerCombatId);
      m_buffer.PackUInt16((UInt16)targetCombatId);
      // Stored as a byte and parsed as one, so a modifier of -1 reaches SetCreatureState as 255.
      m_buffer.PackUInt8((byte)modifier);
   }

   public void PackHitPointsChanged(uint combatId, int hp)
   {
      m_buffer.PackUInt8((byte)EventType.HitPointsChanged);
      m_buffer.PackUInt16((UInt16)combatId);
      // The absolute hit point value is stored; playback turns it into healing or damage by
      // comparing it with the object's current hit points.
      m_buffer.PackInt32(hp);
   }

   public void PackBuildingAttacked(uint buildingCombatId, uint targetCombatId)
   {
      m_buffer.PackUInt8((byte)EventType.BuildingAttacked);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
      m_buffer.PackUInt16((UInt16)targetCombatId);
   }

   public void PackBuildingTrapTriggered(uint buildingCombatId)
   {
      m_buffer.PackUInt8((byte)EventType.BuildingTrapTriggered);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
   }

   public void PackBuildingTrapCountdownTriggered(uint buildingCombatId)
   {
      m_buffer.PackUInt8((byte)EventType.BuildingTrapCountdownTriggered);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
   }

   public void PackProjectileTrapTriggered(uint buildingCombatId, List<Creature> targets)
   {
      m_buffer.PackUInt8((byte)EventType.ProjectileTrapTriggered);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
      // The count is a single byte, so lists must hold at most 255 creatures for the reader to
      // consume the same number of ids that were written.
      m_buffer.PackUInt8((byte)targets.Count);
      foreach(Creature target in targets)
      {
         m_buffer.PackUInt16((UInt16)target.CombatId);
      }
   }

   public void PackArcProjectileTrapTriggered(uint buildingCombatId, List<Creature> targets)
   {
      m_buffer.PackUInt8((byte)EventType.ArcProjectileTrapTriggered);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
      // This count has the same 255 limit as the one in PackProjectileTrapTriggered.
      m_buffer.PackUInt8((byte)targets.Count);
      foreach(Creature target in targets)
      {
         m_buffer.PackUInt16((UInt16)target.CombatId);
      }
   }

   /// <summary>
   /// The boulder trap records exactly one target, and playback wraps it in a one-item list.
   /// </summary>
   public void PackBoulderTrapTriggered(uint buildingCombatId, uint targetCombatId)
   {
      m_buffer.PackUInt8((byte)EventType.BoulderTrapTriggered);
      m_buffer.PackUInt16((UInt16)buildingCombatId);
      m_buffer.PackUInt16((UInt16)targetCombatId);
   }

   public void PackAddStatusEffect(uint combatId, StatusFlag flag, int durationMS)
   {
      m_buffer.PackUInt8((byte)EventType.AddStatusEffect);
      m_buffer.PackUInt16((UInt16)combatId);
      m_buffer.PackUInt8((byte)flag);
      m_buffer.PackInt32(durationMS);
   }

   public void PackRemoveStatusEffect(uint combatId, StatusFlag flag, int count)
   {
      m_buffer.PackUInt8((byte)EventType.RemoveStatusEffect);
      m_buffer.PackUInt16((UInt16)combatId);
      m_buffer.PackUInt8((byte)flag);
      // The count is stored as a byte, so it must lie between 0 and 255.
      m_buffer.PackUInt8((byte)count);
   }

   public void PackMinionStartDig(uint combatId)
   {
      m_buffer.PackUInt8((byte)EventType.MinionStartDig);
      m_buffer.PackUInt16((UInt16)combatId);
   }

   public void PackFlattenCube(IntVector2 cubePos)
   {
      m_buffer.PackUInt8((byte)EventType.FlattenCube);
      // Both components of the IntVector2 are kept, unlike PackPosition2d, which drops y.
      PackIntVector2(ref cubePos);
   }

   public void PackBombWallVisuals(IntVector2 tile)
   {
      m_buffer.PackUInt8((byte)EventType.BombWallVisuals);
      PackIntVector2(ref tile);
   }

   public void PackDragonFireStart()
   {
      // Only the type byte is written; beam and state updates recorded afterward apply to the
      // controller this event creates during playback.
      m_buffer.PackUInt8((byte)EventType.DragonFireStart);
   }

   public void PackDragonFireEnd()
   {
      m_buffer.PackUInt8((byte)EventType.DragonFireEnd);
   }

   public void PackDragonFireBeamUpdate(Vector3 beamEndpoint, bool canDamage)
   {
      m_buffer.PackUInt8((byte)EventType.DragonFireBeamUpdate);
      PackVector3(ref beamEndpoint);
      // The endpoint takes three floats, followed by a byte that is 1 or 0.
      PackBool(canDamage);
   }

   public void PackDragonFireStateUpdate(bool touching)
   {
      m_buffer.PackUInt8((byte)EventType.DragonFireStateUpdate);
      PackBool(touching);
   }

   public void PackChainLightningEffect(uint combatId)
   {
      m_buffer.PackUInt8((byte)EventType.ChainLightningEffect);
      m_buffer.PackUInt16((UInt16)combatId);
   }

   public void PackRemoveCreature(uint combatId)
   {
      m_buffer.PackUInt8((byte)EventType.RemoveCreature);
      m_buffer.PackUInt16((UInt16)combatId);
   }

   public void PackMinionFlung(uint combatId)
   {
      m_buffer.PackUInt8((byte)EventType.MinionFlung);
      m_buffer.PackUInt16((UInt16)combatId);
   }

   /// <summary>
   /// Reads one type byte and then exactly the fields that its Pack method wrote. Missing managers
   /// or objects only skip the effect; the fields are still read, so the stream stays aligned for
   /// the next call. A type byte that matches no case, such as PlayerData, reads nothing more, so
   /// whatever follows would be taken as a new event.
   /// </summary>
   public void ParseAndExecuteNextEvent()
   {
      EventType evType = (EventType)m_buffer.ParseUInt8();
      switch(evType)
      {
      case EventType.TurnStart:
         m_currentTurn = m_buffer.ParseUInt16();
         break;
      case EventType.MinionSpawn:
         {
            // Read minion spawn info and spawn the creature.
            UInt16 combatId = m_buffer.ParseUInt16();
            string minionType = m_buffer.ParseVarString();
            byte minionTier = m_buffer.ParseUInt8();
            IntVector3 position = ParsePosition2d();
            byte ttype = m_buffer.ParseUInt8();
            byte mtype = m_buffer.ParseUInt8();
            byte sptype = m_buffer.ParseUInt8();
            // Without a creature manager the spawn is read but not performed; the tombstone step
            // below still runs.
            if(GameManager.CreatureManager != null)
            {
               Creature cr = GameManager.CreatureManager.SpawnCreature(minionType, (SpawnType)sptype, position, 
                                                                       (Creature.TeamType)ttype, 
                                                                       (int)minionTier, null, ((MinionType)mtype));
               // Assigns the recorded id so that later events naming this id resolve to this
               // creature.
               cr.CombatId = combatId;
            }

            // If this spawn was created by digging from a tombstone, then swap out the tombstone.
            {
               // For a raised spawn, the first tombstone returned by an area query of size 100
               // around the spawn point is destroyed, and any others are left in place.
               if(sptype == (byte)SpawnType.ST_RAISED)
               {
                  if(GameManager.Layout != null && GameManager.Layout.TombstoneGrid != null)
                  {
                     List<Tombstone> tombstonesInArea = GameManager.Layout.TombstoneGrid.GetTombstonesInArea(position, 100);
                     if(tombstonesInArea.Count > 0)
                     {
                        GameManager.Layout.TombstoneGrid.DestroyTombstone(tombstonesInArea[0]);
                     }
                  }
               }
            }
         }
         break;

      case EventType.MinionMovement:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            IntVector3 position = ParsePosition2d();
            IntVector3 motionVector = ParsePosition2d();

            if(GameManager.CreatureManager != null)
            {
               Creature cr = GameManager.CreatureManager.FindCreatureWithCombatId(combatId);
               if(cr != null)
               {
                  cr.Position = position;
                  cr.MovementVector = motionVector;
               }
            }
         }
         break;

      case EventType.MinionRangedAttack:
         {
            UInt16 ownerCombatId = m_buffer.ParseUInt16();
            UInt16 targetCombatId = m_buffer.ParseUInt16();
            // Lookups can return a building; the cast then gives null, and the event is dropped.
            Creature owner = GetDungeonObject(ownerCombatId) as Creature;
            IDungeonObject target = GetDungeonObject(targetCombatId);
            if(owner != null && target != null)
            {
               owner.Target = target;
               // Every RangedCombat behavior on the owner is triggered, not only the first one.
               foreach(BehaviorBase bb in owner.Behaviors)
               {
                  RangedCombat rcom = bb as RangedCombat;
                  if(rcom != null)
                  {
                     rcom.TriggerAttack(owner, ReplayData.c_DEFAULT_CREATURE_ACTION_TIME);
                  }
               }
            }
         }
         break;

      case EventType.MinionAttackState:
         {
            UInt16 attackerCombatId = m_buffer.ParseUInt16();
            UInt16 targetCombatId = m_buffer.ParseUInt16();
            byte modifier = m_buffer.ParseUInt8();
            Creature attacker = GetDungeonObject(attackerCombatId) as Creature;
            if(attacker != null)
            {
               // An id of 0 keeps the attacker's current target, so this event never assigns an
               // object whose combat id is 0.
               if(targetCombatId != 0)
               {
                  attacker.Target = GetDungeonObject(targetCombatId);
               }
               attacker.SetCreatureState(CreatureState.Attack, modifier);
            }
         }
         break;

      case EventType.HitPointsChanged:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            int hp = m_buffer.ParseInt32();
            IDungeonObject dobj = GetDungeonObject(combatId);
            if(dobj != null)
            {
               // Example: with current hit points of 80, a recorded 95 gives a delta of -15 and
               // heals 15, while a recorded 50 deals 30 damage. Equal values pass 0 to
               // ReceiveDamage.
               int hpDelta = dobj.HitPoints - hp;
               if(hpDelta < 0)
               {
                  // Health increased.
                  dobj.ReceiveHealing((uint)(-hpDelta));
               }
               else
               {
                  dobj.ReceiveDamage((uint)hpDelta);

                  // If this was a building and it just died, then remove it from
                  // the layout.
                  Building bld = dobj as Building;
                  // After the damage is applied, only a bombable building at or below 0 hit points
                  // is taken out of the layout.
                  if(bld != null && bld.HitPoints <= 0 && bld.IsBombable)
                  {
                     GameManager.Layout.RemoveBuilding(bld);
                  }
               }
            }
         }
         break;

      case EventType.BuildingAttacked:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            UInt16 targetCombatId = m_buffer.ParseUInt16();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            IDungeonObject target = GetDungeonObject(targetCombatId);
            if(building != null && target != null)
            {
               building.OnAttack(target);
            }
         }
         break;

      case EventType.BuildingTrapTriggered:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            if(building != null)
            {
               building.OnTrapTriggered();
            }
         }
         break;
      case EventType.BuildingTrapCountdownTriggered:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            if(building != null)
            {
               building.OnTrapCountDownTriggered();
            }
         }
         break;

      case EventType.ProjectileTrapTriggered:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            byte targetCount = m_buffer.ParseUInt8();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            List<Creature> targets = new List<Creature>();
            // All targetCount ids are read even when lookups fail, which keeps the stream aligned;
            // ids that resolve to no creature are left out of the list.
            for(byte i = 0;i < targetCount; ++i)
            {
               UInt16 targetCombatId = m_buffer.ParseUInt16();
               Creature targetCreature = GetDungeonObject(targetCombatId) as Creature;
               if(targetCreature != null)
               {
                  targets.Add(targetCreature);
               }
            }

            if(building != null)
            {
               // Every Projectile_Trap behavior fires with the rebuilt list, which can be empty if
               // no target was found.
               foreach(BehaviorBase bb in building.Behaviors)
               {
                  Projectile_Trap pj = bb as Projectile_Trap;
                  if(pj != null)
                  {
                     pj.Trigger(building, targets, ReplayData.c_DEFAULT_TRAP_REPLAY_TIME);
                  }
               }
            }
         }
         break;

      case EventType.ArcProjectileTrapTriggered:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            byte targetCount = m_buffer.ParseUInt8();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            List<Creature> targets = new List<Creature>();
            for(byte i = 0;i < targetCount; ++i)
            {
               UInt16 targetCombatId = m_buffer.ParseUInt16();
               Creature targetCreature = GetDungeonObject(targetCombatId) as Creature;
               if(targetCreature != null)
               {
                  targets.Add(targetCreature);
               }
            }

            if(building != null)
            {
               // Every Arc_Projectile_Trap behavior fires with the rebuilt list, which can be
               // empty if no target was found.
               foreach(BehaviorBase bb in building.Behaviors)
               {
                  Arc_Projectile_Trap pj = bb as Arc_Projectile_Trap;
                  if(pj != null)
                  {
                     pj.Trigger(building, targets, ReplayData.c_DEFAULT_TRAP_REPLAY_TIME);
                  }
               }
            }
         }
         break;

      case EventType.BoulderTrapTriggered:
         {
            UInt16 buildingCombatId = m_buffer.ParseUInt16();
            UInt16 targetCombatId = m_buffer.ParseUInt16();
            Building building = GetDungeonObject(buildingCombatId) as Building;
            Creature targetCreature = GetDungeonObject(targetCombatId) as Creature;
            // Unlike the other trap events, the boulder trap fires only when its target creature
            // is found.
            if(building != null && targetCreature != null)
            {
               foreach(BehaviorBase bb in building.Behaviors)
               {
                  Boulder_Trap pj = bb as Boulder_Trap;
                  if(pj != null)
                  {
                     pj.Trigger(building, new List<Creature>(){targetCreature}, ReplayData.c_DEFAULT_TRAP_REPLAY_TIME);
                  }
               }
            }
         }
         break;

      case EventType.AddStatusEffect:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            byte flag = m_buffer.ParseUInt8();
            int durationMs = m_buffer.ParseInt32();
            // Objects that do not implement IStatusObject, including ids that match nothing,
            // ignore the effect.
            IStatusObject so = GetDungeonObject(combatId) as IStatusObject;
            if(so != null)
            {
               so.AddStatusEffect((StatusFlag)flag, durationMs);
            }
         }
         break;
      case EventType.RemoveStatusEffect:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            byte flag = m_buffer.ParseUInt8();
            byte count = m_buffer.ParseUInt8();
            IStatusObject so = GetDungeonObject(combatId) as IStatusObject;
            if(so != null)
            {
               so.RemoveStatusEffect((StatusFlag)flag, count);
            }
         }
         break;
      case EventType.MinionStartDig:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            Creature creature = GetDungeonObject(combatId) as Creature;
            if(creature != null)
            {
               // The dig state is set with a modifier of 0, since dig events record no modifier.
               creature.SetCreatureState(CreatureState.Dig, 0);
            }
         }
         break;
      case EventType.FlattenCube:
         {
            IntVector2 position = ParseIntVector2();
            if(GameManager.Layout != null)
            {
               GameManager.Layout.FlattenCube(position);
            }
         }
         break;

      case EventType.BombWallVisuals:
         {
            IntVector2 tile = ParseIntVector2();
            Bomb_Wall.TriggerVisuals(tile);
         }
         break;

      case EventType.DragonFireStart:
      {
         // Stored so that the later beam updates, state updates and DragonFireEnd reach this same
         // controller.
         m_dragonFireEffect = Dragon_Fire.CreateDragonFireEffectController();
         if (m_dragonFireEffect != null)
         {
            // Only animate the dragon fire in, because we don't do any
            // combat in the replay.
            m_dragonFireEffect.AnimateInReplay();
         }
      }
      break;

      case EventType.DragonFireEnd:
         {
            if (m_dragonFireEffect != null)
            {
               // After Elapsed the field is cleared, so beam and state updates are ignored until
               // the next DragonFireStart.
               m_dragonFireEffect.Elapsed();
               m_dragonFireEffect = null;
            }
         }
         break;

      case EventType.DragonFireBeamUpdate:
         {
            // The fields are read even when no controller is live, which keeps the stream aligned.
            Vector3 beamEndpoint = ParseVector3();
            bool canDamage = ParseBool();
            if (m_dragonFireEffect != null)
            {
               m_dragonFireEffect.BeamEndpointChanged(beamEndpoint, canDamage);
            }
         }
         break;

      case EventType.DragonFireStateUpdate:
         {
            bool touching = ParseBool();
            if (m_dragonFireEffect != null)
            {
               m_dragonFireEffect.BeamStateChanged(touching);
            }
         }
         break;

      case EventType.ChainLightningEffect:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            // Any dungeon object, whether creature or building, can show the chain lightning
            // effect.
            IDungeonObject creature = GetDungeonObject(combatId);
            if(creature != null)
            {
               Chain_Lightning.PlayDamageEffect(creature);
            }
         }
         break;
      case EventType.RemoveCreature:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            Creature creature = GetDungeonObject(combatId) as Creature;
            // Only creatures are removed; an id that resolves to a building does nothing here.
            if(creature != null && GameManager.CreatureManager != null)
            {
               GameManager.CreatureManager.RemoveCreature(creature);
            }
         }
         break;

      case EventType.MinionFlung:
         {
            UInt16 combatId = m_buffer.ParseUInt16();
            Creature creature = GetDungeonObject(combatId) as Creature;
            if(creature != null)
            {
               creature.WasFlung = true;
            }
         }
         break;
      }
   }

   public void DumpReplayMetrics()
   {
   }

   /// <summary>
   /// Writes x and z as 32-bit ints and drops y.
   /// </summary>
   private void PackPosition2d(ref IntVector3 pos)
   {
      m_buffer.PackInt32(pos.x);
      m_buffer.PackInt32(pos.z);
   }

   /// <summary>
   /// Starts from IntVector3.Zero, so the y component is always 0 on the way back.
   /// </summary>
   private IntVector3 ParsePosition2d()
   {
      IntVector3 retVal = IntVector3.Zero;
      retVal.x = m_buffer.ParseInt32();
      retVal.z = m_buffer.ParseInt32();
      return retVal;
   }

   private void PackIntVector2(ref IntVector2 intVec)
   {
      m_buffer.PackInt32(intVec.x);
      m_buffer.PackInt32(intVec.y);
   }

   private IntVector2 ParseIntVector2()
   {
      IntVector2 retVal = IntVector2.Zero;
      retVal.x = m_buffer.ParseInt32();
      retVal.y = m_buffer.ParseInt32();
      return retVal;
   }
	
	private void PackVector3(ref Vector3 vec)
	{
      m_buffer.PackFloat(vec.x);
      m_buffer.PackFloat(vec.y);
      m_buffer.PackFloat(vec.z);
	}
	
	private Vector3 ParseVector3()
	{
		Vector3 retVal = new Vector3();
      retVal.x = m_buffer.ParseFloat();
      retVal.y = m_buffer.ParseFloat();
      retVal.z = m_buffer.ParseFloat();
      return retVal;
	}
	
	private void PackBool(bool b)
	{
      // True is written as 1 and false as 0.
      m_buffer.PackUInt8((byte)(b ? 1 : 0));
	}
	
	private bool ParseBool()
	{
      // Only a byte of exactly 1 reads as true; any other value, such as 2, reads as false.
      return (m_buffer.ParseUInt8() == 1);
	}

   /// <summary>
   /// Creatures are searched before buildings, so a creature and a building that share an id
   /// resolve to the creature. The result is null whenever either the creature manager or the
   /// layout is missing, even if the other one could answer.
   /// </summary>
   private IDungeonObject GetDungeonObject(UInt16 combatId)
   {
      if(GameManager.CreatureManager != null && GameManager.Layout != null)
      {
         Creature cr = GameManager.CreatureManager.FindCreatureWithCombatId(combatId);
         if(cr != null)
         {
            return cr;
         }
         else
         {
            return GameManager.Layout.FindBuildingWithCombatId(combatId);
         }
      }
      return null;
   }
}
