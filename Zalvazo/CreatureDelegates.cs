/// <summary>
/// Callback signatures for creature events. Most receive the creature; some add a target, the old
/// state, an appearance key, both the dazed and revived creatures, or spawn options with a
/// building. Purchase and refund callbacks receive only a type string.
/// </summary>
public delegate void CreatureAOEBurstHandler(Creature creature, IDungeonObject target);
public delegate void CreatureAppearanceChangedHandler(Creature creature, string appearanceType);
public delegate void CreatureAttackHandler(Creature creature, IDungeonObject target);
public delegate void CreatureDeathHandler(Creature creature);
public delegate void CreaturePurchasedHandler(string creatureType);
public delegate void CreatureRefundedHandler(string creatureType);
public delegate void CreatureRevivedHandler(Creature dazedCreature, Creature revivedCreature);
public delegate void CreatureSpawnHandler(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding);
public delegate void CreatureStateChangedHandler(Creature creature, CreatureState oldState);
