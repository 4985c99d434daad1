/// <summary>
/// Callback signature raised with the dungeon cube whose state changed.
/// </summary>
public delegate void CubeStateChangedHandler(DungeonCube cube);
