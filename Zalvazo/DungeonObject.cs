/// <summary>
/// Dungeon object callbacks: one for destruction, with the destroyer and damage type, and one
/// taking only the object.
/// </summary>
public delegate void DungeonObjectDestroyedHandler(IDungeonObject obj, IDungeonObject destroyer, DamageType damageType);
public delegate void DungeonObjectHandler(IDungeonObject obj);
