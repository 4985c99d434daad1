/*
 * Collects traps and doors that damage the owner creature and hands them out later as forced
 * targets. Damaged pushes each distinct living, attackable trap or door attacker onto a stack.
 * UpkeepUpdate, whenever the owner has no aggro building, pops the most recent one and sets it
 * together with a path-length limit.
 */
using System.Collections.Generic;

public class AggroTrapOnHit : BehaviorBase
{
    private const int s_maxNumAggroTargets = 5;
    /// <summary>
    /// Copied to owner.AggroMaxDistance; CombatMovement drops the aggro target when the path to it
    /// has more entries than this.
    /// </summary>
    public uint max_path_dist = 10;
    private Stack<Building> m_aggroList = new Stack<Building>();

    public AggroTrapOnHit()
    {
    }

    public AggroTrapOnHit(AggroTrapOnHit other)
        : base((BehaviorBase)other)
    {
        this.max_path_dist = other.max_path_dist;
    }
    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new AggroTrapOnHit(this);
    }

    public override BehaviorBase.UpdateResult UpkeepUpdate(Creature owner, int turnDeltaMS)
    {
        if (owner.AggroTargetBuilding == null)
        {
            Building nextAggroTarget = GetNextAggroTarget();
            if (nextAggroTarget != null)
            {
                owner.AggroTargetBuilding = nextAggroTarget;
                owner.AggroMaxDistance = max_path_dist;
                // Cleared so CombatMovement stops returning early while it waits for a queued
                // path.
                owner.TargetPending = false;
            }
            return BehaviorBase.UpdateResult.Exec;
        }
        return BehaviorBase.UpdateResult.NoOp;
    }

    public override BehaviorBase.UpdateResult Damaged(Creature owner, IDungeonObject attacker)
    {
        // The Contains check keeps the stack free of duplicates, but a building that was already
        // popped can be pushed again by a later hit.
        if (attacker is Building && (attacker as Building).IsAttackable && ((attacker as Building).Dead == false && (attacker as Building).IsTrapOrDoor && !m_aggroList.Contains((attacker as Building))))
        {
            m_aggroList.Push((attacker as Building));
        }
        return BehaviorBase.UpdateResult.Exec;
    }

    private Building GetNextAggroTarget()
    {
        if (m_aggroList.Count == 0)
            return null;
        return m_aggroList.Pop();
    }
}
