/// <summary>
///  This class is responsible for recording combats so we can replay them without the server running the combat.
///  Each combat event is packed into a binary stream, preceded by the turn it happened on.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

using System;

public class ReplayRecorder
{
    private ReplayData m_replay;
    /// <summary>
    /// MaxValue means no turn has been written yet, so the first event always writes a turn marker.
    /// </summary>
    uint m_lastTurnStart = uint.MaxValue;
    /// <summary>
    /// -1 means the dragon is not firing; otherwise it holds the last turn that got a beam update.
    /// </summary>
    long m_lastDragonFireUpdateTurn = -1;

    public ReplayRecorder()
    {
        m_replay = new ReplayData();
        // Player data is packed first, before any turn or event.
        RecordPlayerData();
    }

    public static ReplayRecorder Instance = null;
    public static void CreateInstance()
    {
        Instance = new ReplayRecorder();
    }

    public static void DestroyInstance()
    {
        Instance = null;
    }

    public void RecordPlayerData()
    {
        m_replay.PackPlayerData(GameManager.PvpPlayerJson);
    }

    /// <summary>
    /// The count and buffer size differ because the buffer size is a multiple of a const size.
    /// Don't depend on the array zero padding the extra bytes.
    /// </summary>
    /// <returns></returns>
    public byte[] GetBufferForWriting()
    {
        return m_replay.GetBufferForWriting();
    }

    /// <summary>
    /// Record minion spawn.
    /// </summary>
    /// <param name="c"></param>
    public void RecordMinionSpawn(Creature c, SpawnType spawnType)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackMinionSpawn(c.CombatId, c.Type, c.Tier, c.Position, c.Team, c.MinionType, spawnType);
    }

    /// <summary>
    /// When a minion moves.
    /// </summary>
    /// <param name="c"></param>
    public void RecordMinionMovement(Creature c)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackMinionMovement(c.CombatId, c.Position, c.PositionDelta);
    }

    public void RecordMinionRangedAttack(Creature c)
    {
        RecordTurnStartIfNeeded();
        // The turn marker is written even when no attack is packed.
        if (c.Target != null)
        {
            m_replay.PackMinionRangedAttack(c.CombatId, c.Target.CombatId);
        }
    }

    public void RecordMinionAttackState(Creature c, int modifier)
    {
        RecordTurnStartIfNeeded();
        // A target id of 0 stands for no target.
        uint targetId = 0;
        if (c.Target != null)
        {
            targetId = c.Target.CombatId;
        }
        m_replay.PackMinionAttackState(c.CombatId, targetId, modifier);
    }

    /// <summary>
    /// When a minion takes damage or is healed.
    /// </summary>
    public void RecordHitPointsChanged(IDungeonObject obj)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackHitPointsChanged(obj.CombatId, obj.HitPoints);
    }

    public void RecordBuildingAttacked(IDungeonObject building, IDungeonObject target)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackBuildingAttacked(building.CombatId, target.CombatId);
    }

    public void RecordBuildingTrapTriggered(IDungeonObject building)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackBuildingTrapTriggered(building.CombatId);
    }

    public void RecordBuildingTrapCountdownTriggered(IDungeonObject building)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackBuildingTrapCountdownTriggered(building.CombatId);
    }

    public void RecordProjectileTrapTriggered(Building owner, List<Creature> targets)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackProjectileTrapTriggered(owner.CombatId, targets);
    }

    public void RecordArcProjectileTrapTriggered(Building owner, List<Creature> targets)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackArcProjectileTrapTriggered(owner.CombatId, targets);
    }

    public void RecordBoulderTrapTriggered(Building owner, Creature target)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackBoulderTrapTriggered(owner.CombatId, target.CombatId);
    }

    /// <summary>
    /// Add status effects to minions.
    /// </summary>
    public void RecordAddStatusEffect(IDungeonObject target, StatusFlag flag, int duration)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackAddStatusEffect(target.CombatId, flag, duration);
    }

    /// <summary>
    /// Remove status effect from minions.
    /// </summary>
    public void RecordRemoveStatusEffect(IDungeonObject target, StatusFlag flag, int count)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackRemoveStatusEffect(target.CombatId, flag, count);
    }

    /// <summary>
    /// Record start of digging action.
    /// </summary>
    public void RecordMinionStartDig(Creature creature)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackMinionStartDig(creature.CombatId);
    }

    /// <summary>
    /// Record cube collapsing after digging.
    /// </summary>
    public void RecordFlattenCube(IntVector2 cubePos)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackFlattenCube(cubePos);
    }

    /// <summary>
    /// Record cube collapsing after digging.  (Bomb wall only.)
    /// </summary>
    public void RecordBombWallVisuals(IntVector2 tile)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackBombWallVisuals(tile);
    }

    /// <summary>
    /// Record when the dragon starts breathing fire.
    /// </summary>
    public void RecordDragonFireStart()
    {
        // A start is recorded only once until its end; a start during firing is ignored.
        if (m_lastDragonFireUpdateTurn != -1)
            return;
        // 0 marks firing as active, separate from any real turn so the first beam update is kept.
        m_lastDragonFireUpdateTurn = 0;

        RecordTurnStartIfNeeded();
        m_replay.PackDragonFireStart();
    }

    public void RecordDragonFireEnd()
    {
        if (m_lastDragonFireUpdateTurn == -1)
            return;
        m_lastDragonFireUpdateTurn = -1;

        RecordTurnStartIfNeeded();
        m_replay.PackDragonFireEnd();
    }

    public void RecordDragonFireBeamUpdate(Vector3 beamEndpoint, bool canDamage)
    {
        // At most one beam update is recorded per turn.
        if (m_lastDragonFireUpdateTurn == GameManager.TurnManager.TurnNum)
            return;
        m_lastDragonFireUpdateTurn = GameManager.TurnManager.TurnNum;

        RecordTurnStartIfNeeded();
        m_replay.PackDragonFireBeamUpdate(beamEndpoint, canDamage);
    }

    public void RecordDragonFireStateUpdate(bool touching)
    {
        // State updates are ignored when the dragon is not firing.
        if (m_lastDragonFireUpdateTurn == -1)
            return;
        RecordTurnStartIfNeeded();
        m_replay.PackDragonFireStateUpdate(touching);
    }

    /// <summary>
    /// When a lightning arc triggers.
    /// </summary>
    public void RecordChainLightningEffect(IDungeonObject obj)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackChainLightningEffect(obj.CombatId);
    }

    /// <summary>
    /// Remove creatures from the creatures list (for end of combat for example).
    /// </summary>
    /// <param name="c"></param>
    public void RecordRemoveCreature(Creature c)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackRemoveCreature(c.CombatId);
    }

    public void RecordMinionFlung(Creature c)
    {
        RecordTurnStartIfNeeded();
        m_replay.PackMinionFlung(c.CombatId);
    }

    /// <summary>
    /// Never record a turn that doesn't have a result in it.
    /// </summary>
    private void RecordTurnStartIfNeeded()
    {
        // Every event is preceded by the turn it happened on, and the turn number is written only
        // once per turn. With no turn manager, events are packed with no marker.
        if (GameManager.TurnManager != null && (GameManager.TurnManager.TurnNum != m_lastTurnStart))
        {
            // Write turn number
            m_lastTurnStart = GameManager.TurnManager.TurnNum;
            m_replay.PackTurnStart(m_lastTurnStart);
        }
    }

    public void SaveReplayLocal()
    {
    }

    public static void LoadLocalReplay()
    {
    }
}
