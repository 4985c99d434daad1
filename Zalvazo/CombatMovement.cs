/*
 * Moves a creature into attack position each turn. MovementUpdate waits while a queued path
 * request is pending. Once the owner's global cooldown is zero, it calls UpdateTarget and repaths
 * when the target changed or a repath is forced. For buildings the owner surrounds, it walks to
 * the attack position the building gives it inside the footprint. Otherwise it stops once within
 * desired distance with line of sight, and repaths if sight is lost. UpdateTarget keeps a live
 * creature target, searches for creatures only on staggered turns, and otherwise falls back
 * through previous, commanded, aggro and next buildings to a closest-building choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatMovement : BehaviorBase
{
    /// <summary>
    /// The range within which the creature searches for creatures to target.
    /// </summary>
    public int engage_distance = 0;

    /// <summary>
    /// The distance that the creature will try to stay from its target. Basically the ideal attack
    /// range for this creature, so 1 for melee class creatures, and several tiles for rangers and wizards. 
    /// </summary>
    public int desired_distance = 0;

    /// <summary>
    /// If set to True, the creature will move until it hits the desired range, even if it doesn't have
    /// line of sight.
    /// </summary>
    public bool ignore_los = false;

    /// <summary>
    /// How many turns between this creature looking to change its target. Set > 0.
    /// </summary>
    private static int s_TURNS_BETWEEN_CREATURE_SEARCH = 8;

    /// <summary>
    /// True once the owner stopped with range and sight; lets a later loss of sight trigger a
    /// repath even though the owner is standing still, and is reset whenever the target changes.
    /// </summary>
    private bool m_achievedLos = false;

    public CombatMovement()
    {
    }

    public CombatMovement(CombatMovement other)
        : base((BehaviorBase)other)
    {
        this.engage_distance = other.engage_distance;
        this.desired_distance = other.desired_distance;
        this.ignore_los = other.ignore_los;
    }
    public override BehaviorBase Clone()
    {
        return (BehaviorBase)new CombatMovement(this);
    }

    public override BehaviorBase.UpdateResult MovementUpdate(Creature owner, int turnDeltaMS)
    {
        BehaviorBase.UpdateResult result = BehaviorBase.UpdateResult.NoOp;
        // We need to wait for our async path to come through before we can do
        // anything. Once it does, target will be non-null and we'll bail early
        // if we're supposed to be attacking a target.
        if (owner.TargetPending)
            return result;
        // No movement decisions while the global cooldown of an attack runs.
        if (owner.GlobalCooldown == 0)
        {
            // Captured before UpdateTarget so a change of target can be detected by reference.
            IDungeonObject target = owner.Target; // owner's target before updating
            bool forceRepath;
            UpdateTarget(owner, out forceRepath);
            if (owner.Target == null)
                return result;
            //Dont need to travel to same location
            bool repath = (target != owner.Target);
            
            if (repath)
                m_achievedLos = false;
            if (repath || forceRepath)
            {
                // Only an actual change of target releases the old building; a forced repath to
                // the same target keeps the attacker registered.
                if (target is Building && repath)
                {
                    Building b = target as Building;
                    b.RemoveAttacker(owner);
                }
                this.PathToTarget(owner);
                result = BehaviorBase.UpdateResult.Exec;
                // Cleared so the surround branch can issue a fresh PathToAttack toward the new
                // target.
                owner.MovingToAttack = false;
            }
            Building building = owner.Target as Building;
            if (building != null && ! building.IsTrapOrDoor && owner.ShouldSurroundBuildings)
            {
                // Inside the footprint the owner heads for its attack position; outside it, it
                // only repaths to the building when it is idle.
                if (building.IsTileWithinFootprint(owner.Tile))
                {
                    IntVector2 attackPosition = owner.Target.GetAttackPosition(owner);
                    if (attackPosition == owner.Tile)
                    {
                        if (owner.Moving)
                            owner.StopMoving();
                        result = BehaviorBase.UpdateResult.Exec;
                    }
                    else if (!owner.MovingToAttack)
                    {
                        this.PathToAttack(owner, attackPosition);
                        result = BehaviorBase.UpdateResult.Exec;
                    }
                }
                else if (!owner.Moving && !owner.MovingToAttack)
                {
                    this.PathToTarget(owner);
                }
            }
            else
            {
                bool inRange = this.InRange(owner, owner.Target);
                // Line of sight is only checked when in range, because of the short-circuit;
                // ignore_los makes range alone enough.
                bool hasLos = inRange && (this.ignore_los || GameManager.Layout.HasLineOfSight(owner.Position, owner.Target.Position, owner.Target.Tile));
                if (owner.Moving && hasLos)
                {
                    m_achievedLos = true;
                    owner.StopMoving();
                    result = BehaviorBase.UpdateResult.Exec;
                }
                else if (!hasLos && (m_achievedLos || !owner.Moving))
                {
                    m_achievedLos = false;
                    this.PathToTarget(owner);
                    result = BehaviorBase.UpdateResult.Exec;
                }
            }
        }
        return result;
    }

    private bool InRange(Creature owner, IDungeonObject target)
    {
        // A non-negative OverrideDesiredDistance takes precedence, and a negative one falls back
        // to desired_distance.
        if(owner.OverrideDesiredDistance >= 0) {
            return owner.Tile.IsWithinRadiusOf(target.GetClosestAttackableTile(owner), owner.OverrideDesiredDistance);
        }
        return owner.Tile.IsWithinRadiusOf(target.GetClosestAttackableTile(owner), this.desired_distance);
    }

    private void PathToTarget(Creature owner)
    {
        IntVector2 pathingTarget, upperRightPathingTarget;
        owner.Target.GetPathingTarget(out pathingTarget, out upperRightPathingTarget);
        owner.TryPathTo(pathingTarget, upperRightPathingTarget.x, upperRightPathingTarget.y);
    }

    private void PathToAttack(Creature owner, IntVector2 position)
    {
        IntVector2 pathingTarget, upperRightPathingTarget;
        owner.Target.GetPathingTarget(out pathingTarget, out upperRightPathingTarget);
        // attackable is true only when the second pathing vector equals IntVector2.One, which is
        // also the 1 by 1 size passed just below.
        bool attackable = (upperRightPathingTarget == IntVector2.One);
        owner.TryPathTo(position, 1, 1, attackable);
        // Set so MovementUpdate does not reissue this path every turn.
        owner.MovingToAttack = true;
    }

    private void UpdateTarget(Creature owner, out bool forceRepath)
    {
        forceRepath = false;
        if (GameManager.CombatManager == null)
            return;
 
        // A dead commanded target is dropped together with its new-command flag.
        if (owner.CommandedTarget != null && owner.CommandedTarget.Dead)
        {
            owner.NewCommandedTarget = false;
            owner.CommandedTarget = null;
        }
        Creature targetCreature = owner.Target as Creature;
        // A live creature target is kept, and no search runs.
        if (targetCreature != null && !targetCreature.Dead)
            return;

        Building targetBuilding = owner.Target as Building;
        // The target is cleared here; each path below either assigns a new one or leaves it null.
        owner.Target = null;
        // Stagger the looking for targets calls to turns between
        if ((long)owner.CombatId % s_TURNS_BETWEEN_CREATURE_SEARCH == (long)GameManager.TurnManager.TurnNum % s_TURNS_BETWEEN_CREATURE_SEARCH)
        {
            Creature.TeamType targetTeam = owner.Team == Creature.TeamType.Offensive ? Creature.TeamType.Defensive : Creature.TeamType.Offensive;
            List<string> ignore = owner.TieredCreatureData.ignore;
            List<string> threats = owner.TieredCreatureData.threats;
            DungeonLayout.LineOfSight los = ignore_los ? DungeonLayout.LineOfSight.Ignore : DungeonLayout.LineOfSight.Observe;
            Creature closestCreature = null;

            // An immortal owner with a commanded target and a non-empty threats list passes
            // threats to the search. Other owners search within engage_distance, except offensive
            // owners that ignore buildings, which use the overload without distance or sight
            // arguments.
            if ((owner.IsImmortal && owner.CommandedTarget != null) && (threats.Count > 0))
            {
                closestCreature = GameManager.Layout.GetClosestCreature(owner.Position, engage_distance, targetTeam, los, ignore, threats);
            }
            else if(!owner.IgnoreBuildings || (owner.Team == Creature.TeamType.Defensive)) {
                
                closestCreature = GameManager.Layout.GetClosestCreature(owner.Position, engage_distance, targetTeam, los, ignore, null);
            }
            else 
            {
                closestCreature = GameManager.Layout.GetClosestCreature(owner.Position, targetTeam, ignore, null);
            }
            if(closestCreature != null) {
                owner.Target = (IDungeonObject)closestCreature;
                return;
            }
        }
        // The previous building is kept only when no next, commanded or aggro building is waiting
        // to replace it.
        if (targetBuilding != null && !targetBuilding.Dead && owner.NextTargetBuilding == null && !owner.NewCommandedTarget && owner.AggroTargetBuilding == null)
        {
            owner.Target = (IDungeonObject)targetBuilding;
            return;
        }

        if (owner.AggroTargetBuilding != null && owner.AggroTargetBuilding.Dead) {
            owner.AggroTargetBuilding = null;
        }

        // Only offensive creatures choose buildings, so a defensive creature with no creature
        // found ends with a null target.
        if (owner.Team == Creature.TeamType.Offensive)
        {
            if (owner.CommandedTarget != null || owner.AggroTargetBuilding != null)
            {
                owner.NewCommandedTarget = false;
                owner.Target = (owner.CommandedTarget != null ? owner.CommandedTarget : (IDungeonObject)owner.AggroTargetBuilding);
                if (!owner.IsFlying)
                {
                    List<IntVector2> pathTo = owner.GetPathTo(owner.Target.Tile, 1, 1, true, CombatPath.Allowed);
                    // Example: with AggroMaxDistance 10, a path of 14 entries drops the aggro
                    // target and falls back to the previous living building or null; a commanded
                    // target is never dropped this way.
                    if (owner.CommandedTarget != null || (owner.AggroTargetBuilding != null && pathTo.Count <= owner.AggroMaxDistance))
                    {
                        // If a building lies in the way on the path, it becomes the target
                        // instead.
                        Building building = GameManager.Layout.RedirectPathToObstacles(pathTo);
                        if (building != null)
                            owner.Target = (IDungeonObject)building;
                    }
                    else
                    {
                        owner.Target = (targetBuilding != null && !targetBuilding.Dead ? (IDungeonObject)targetBuilding : (IDungeonObject)null);
                        owner.AggroTargetBuilding = null;
                    }
                }
            }
            else if (owner.NextTargetBuilding != null)
            {
                owner.Target = (IDungeonObject)owner.NextTargetBuilding;
                owner.NextTargetBuilding = null;
                // Forced because the next building may equal the previous target, in which case
                // the reference comparison alone would not repath.
                forceRepath = true;
            }
            if (owner.Target == null)
            {
                // Flyers get the closest building at once. Ground creatures queue a path-based
                // search and set TargetPending, so MovementUpdate returns early until that search
                // completes.
                if (owner.IsFlying)
                {
                    owner.Target = (IDungeonObject)GameManager.Layout.GetClosestBuilding(owner, owner.TieredCreatureData.priority_targets, owner.TieredCreatureData.secondary_priority_targets);
                }
                else
                {
                    owner.Target = (IDungeonObject)null;
                    owner.TargetPending = true;
                    GameManager.Layout.QueueClosestBuildingBasedOnPath(owner, owner.TieredCreatureData.priority_targets, owner.TieredCreatureData.secondary_priority_targets, DungeonLayout.PathMode.AttackObstacles);
                }
            }
        }
    }
}
