/*
 * Compares two creatures by the squared offset of their tiles from the position fixed at
 * construction, giving a negative result when the first is nearer.
 */
using System.Collections.Generic;

public class CreatureDistComparer : IComparer<Creature> {

    private IntVector2 m_pos = IntVector2.Zero;

    public CreatureDistComparer(IntVector2 pos) {
        m_pos = pos;
    }

    /// <summary>
    /// This will order the list so that closer objects are first
    /// </summary>
    public int Compare(Creature a, Creature b) {
        // Squared lengths keep the comparison in integers and still rank distances in the same
        // order as true lengths.
        int aMag = (a.Tile - m_pos).sqrMagnitude;
        int bMag = (b.Tile - m_pos).sqrMagnitude;
        if (aMag > bMag) return 1;
        else if (bMag > aMag) return -1;
        else return 0;
    }
}
