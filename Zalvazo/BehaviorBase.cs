/// <summary>
/// Base for all data-driven behaviours; every hook defaults to NoOp so subclasses override only
/// what they use.
/// </summary>
public class BehaviorBase : IBehaviorHack
{
    public BehaviorBase()
    {
    }

    public BehaviorBase(BehaviorBase other)
    {
    }

    public string func
    {
        get
        {
            // The lowercased type name is the "func" key the converter uses to choose the type
            // when loading.
            return this.GetType().Name.ToLower();
        }
    }

    public virtual BehaviorBase Clone()
    {
        // Subclasses must override this; the base returns null.
        return (BehaviorBase)null;
    }

    public virtual BehaviorBase.UpdateResult UpkeepUpdate(Creature owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult UpkeepUpdate(Building owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult UpkeepUpdate(Spell owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult UpkeepUpdate(Status owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult MovementUpdate(Creature owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult MovementUpdate(Building owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult MovementUpdate(Spell owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult MovementUpdate(Status owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult CombatUpdate(Creature owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult CombatUpdate(Building owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult CombatUpdate(Spell owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult CombatUpdate(Status owner, int turnDeltaMS)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult Damaged(Creature owner, IDungeonObject attacker)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult HarvestBuilding(Building owner, long harvestTime, HarvestController.HarvestReason harvestReason)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult Tap(Creature owner)
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual BehaviorBase.UpdateResult UpgradeBuilding()
    {
        return BehaviorBase.UpdateResult.NoOp;
    }

    public virtual void ApplyBoosts(Creature.TeamType team = Creature.TeamType.Defensive)
    {
    }

    public virtual bool IsBuildingDripMaxedOut(Building owner)
    {
        return false;
    }

    /// <summary>
    /// A return value corresponding to the result of an update call on behavior. Used to
    /// communicate information about what to do with the behavior if other behaviors are 
    /// also being updated.
    /// </summary>
    public enum UpdateResult
    {
        /// <summary>
        /// No operation, return immediately.
        /// </summary>
        NoOp,
        /// <summary>
        /// Execute this behavior immediately (return 1) and check the remaining behaviors after
        /// this behavior is done.
        /// </summary>
        Exec,
        /// <summary>
        /// End the update and skip any remaining behaviors.
        /// </summary>
        Halt
    }
}
