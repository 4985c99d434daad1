/// <summary>
/// Callback signatures for building events. Each receives the building, and some add context: an
/// attack target, the previous grid position, a selection or moving flag, the fired projectile, or
/// whether a cancel also removes the building.
/// </summary>
public delegate void BuildingAddedHandler(Building building);
public delegate void BuildingAttackHandler(Building building, IDungeonObject target);
public delegate void BuildingCanceledHandler(Building building, bool removeBuilding);
public delegate void BuildingEventHandler(Building building);
public delegate void BuildingMovedHandler(Building building, IntVector2 previousPos);
public delegate void BuildingMovingHandler(Building building, bool isMoving);
public delegate void BuildingProjectileFiredHandler(Building building, Projectile projectile);
public delegate void BuildingRemovedHandler(Building building);
public delegate void BuildingSelectedHandler(Building building, bool selected);
public delegate void BuildingStateChangedHandler(Building building);
public delegate void BuildingUpgradedHandler(Building building);
