/// <summary>
/// Describes a delegate use to respond to a TurnManager tick.
/// </summary>
/// <param name="turnNum">The current turn number of the manager (1, 2, 3...)</param>
/// <param name="turnTick">The current tick within the turn.</param>
public delegate void TurnTickHandler(uint turnNum, int turnTick);


/// <summary>
/// Describes a delegate used for movement update
/// </summary>
/// <param name="creature"></param>
public delegate void MoveUpdateHandler(Creature creature);
/// <summary>
/// Per-move callback for a projectile, matching MoveUpdateHandler for creatures.
/// </summary>
public delegate void ProjectileMoveUpdateHandler(Projectile projectile);

public delegate void ProjectileFiredHandler(Creature creature, Projectile projectile);
public delegate void ProjectileDamagedTargetHandler(Projectile projectile, IDungeonObject target);
/// <summary>
/// timeInMs is a time in milliseconds attached to the destruction.
/// </summary>
public delegate void ProjectileDestroyedHandler(Projectile projectile, int timeInMs);

public delegate void SpellUpdateHandler(Spell spell);
public delegate void SpellbookUpdateHandler(string spellType);

/// <summary>
/// portalIndex identifies which portal raised the event. The start and cancel events carry only a
/// creature type because no creature exists yet.
/// </summary>
public delegate void PortalStartedSpawningHandler(string creatureType, uint portalIndex);
/// <summary>
/// Raised once a creature has actually been spawned at the portal.
/// </summary>
public delegate void PortalSpawnedHandler(Creature creature, uint portalIndex);
public delegate void PortalCanceledHandler(string creatureType, uint portalIndex);

/// <summary>
/// amount is signed, so a negative value can be passed.
/// </summary>
public delegate void RewardResourceHandler(DungeonCubeResourceType resource, int amount);

/// <summary>
/// SERROR_SUCCESS is 0, the default value. The others follow in declaration order, so reordering
/// changes their numbers.
/// </summary>
public enum ServerErrorType
{
	SERROR_SUCCESS,
	SERROR_DUNGEON_NAME_TAKEN,
	SERROR_DUNGEON_NAME_LENGTH_INVALID,
	SERROR_DUNGEON_NAME_INVALID,
	SERROR_NOT_ENOUGH_GEMS
}

/// <summary>
/// Separate sources of time scaling. NumTimeScaleSources is a count, not a source, and it must stay
/// last.
/// </summary>
public enum TimeScaleSource
{
	Trap = 0,
	Spell = 1,
	FastForward = 2,
	NumTimeScaleSources = 3
}

/// <summary>
/// Numbers are fixed explicitly, so reordering the entries does not change stored or compared
/// values.
/// </summary>
public enum TrapAnimationState
{
	None = 0,
	Spawn = 1,
	Selected = 2,
	Idle = 3,
	ReadyTransition = 4,
	Ready = 5,
	CountdownTriggered = 6,
	Triggered = 7,
	Dead = 8,
	Consumed = 9
}
