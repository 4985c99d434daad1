/// <summary>
/// An axis-aligned integer rectangle stored as a corner position plus extents. Min is that corner
/// and Max is position + extents. Contains and Intersects both treat Max as inside, and FromCenter
/// builds the box so that its corner sits half the extents back from the given center.
/// </summary>
public class IntBounds
{
    public IntBounds()
    {
    }
    
    public IntBounds(IntVector2 position, IntVector2 extents)
    {
        this.position = position;
        this.extents = extents;
    }
    
    public IntVector2 Min { get { return position; } }
    
    public IntVector2 Max { get { return position + extents; }}
    
    public IntVector2 Center { get { return position + extents / 2; }}
    
    /// <summary>
    /// Both edges are inclusive: bounds at (0,0) with extents (2,2) contain (2,2) as well as (0,0).
    /// </summary>
    public bool Contains(IntVector2 point)
    {
        IntVector2 max = Max;
        return point.x >= position.x && point.x <= max.x && point.y >= position.y && point.y <= max.y;
    }
    
    public bool Intersects(IntBounds other)
    {
        // Uses strict comparisons, so boxes that only share an edge or a corner still count as
        // intersecting.
        return !(Max.x < other.Min.x || Min.x > other.Max.x || Max.y < other.Min.y || Min.y > other.Max.y );
    }
    
    public static IntBounds FromCenter ( IntVector2 center, IntVector2 extents )
    {
        return new IntBounds(center - extents / 2, extents);
    }
    
    public override string ToString ()
    {
        return string.Format("[ ({0}), ({1}) ]", position, extents);
    }
    
    public IntVector2 position;
    public IntVector2 extents;
}
