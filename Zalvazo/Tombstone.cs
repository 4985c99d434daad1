using UnityEngine;
using System;

// =============================================================================
/// <summary>
/// A special type of World Object that notifies listeners when it is destroyed.
/// </summary>
public class Tombstone
{
    public Action<Tombstone> TombstoneDestroyed;

    // ---- Properties --------------------------------------------------------

    public IntVector3 Position { get; set; }
    public IntVector2 Tile
    {
        // Converts world position to a tile index by integer division, so each tile spans 100
        // units; for example x = 250, z = 99 gives tile (2, 0). Negative coordinates truncate
        // toward zero.
        get { return new IntVector2(Position.x / 100, Position.z / 100); }
    }
    // ---- Methods -----------------------------------------------------------
    public void OnDestroyed()
    {
        // The null check avoids an exception when nobody has subscribed to the destruction event.
        if (TombstoneDestroyed != null)
        {
            TombstoneDestroyed(this);
        }
    }
}
