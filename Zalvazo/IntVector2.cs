using System;
using UnityEngine;

/// <summary>
/// Integer grid coordinate of the dungeon: x runs east, y runs north (Up is +y). It maps to the
/// world's x/z plane, one unit per tile.
/// </summary>
[Serializable]
public struct IntVector2
{
    public int x;
    public int y;

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static IntVector2 Zero { get { return new IntVector2(0, 0); } }
    public static IntVector2 One { get { return new IntVector2(1, 1); } }
    public static IntVector2 NegOne { get { return new IntVector2(-1, -1); } }
    public static IntVector2 Up { get { return new IntVector2(0, 1); } }
    public static IntVector2 Down { get { return new IntVector2(0, -1); } }
    public static IntVector2 Left { get { return new IntVector2(-1, 0); } }
    public static IntVector2 Right { get { return new IntVector2(1, 0); } }

    public int sqrMagnitude
    {
        get { return x * x + y * y; }
    }

    /// <summary>
    /// The tile on the ground plane, or at a height above it: (x, height, y).
    /// </summary>
    public Vector3 ToVector3(float height = 0f)
    {
        return new Vector3(x, height, y);
    }

    public IntVector3 ToIntVector3()
    {
        return new IntVector3(x, 0, y);
    }

    /// <summary>
    /// Clamps this vector in place to the inclusive box min..max.
    /// </summary>
    public void Clamp(IntVector2 min, IntVector2 max)
    {
        x = Math.Min(Math.Max(x, min.x), max.x);
        y = Math.Min(Math.Max(y, min.y), max.y);
    }

    /// <summary>
    /// True when the point lies in the inclusive box min..max.
    /// </summary>
    public bool IsWithin(IntVector2 min, IntVector2 max)
    {
        return x >= min.x && x <= max.x && y >= min.y && y <= max.y;
    }

    /// <summary>
    /// Straight-line distance test: the squared distance to the tile is at most radius squared.
    /// </summary>
    public bool IsWithinRadiusOf(IntVector2 tile, int radius)
    {
        return (this - tile).sqrMagnitude <= radius * radius;
    }

    /// <summary>
    /// Same test against the nearest tile of the inclusive box min..max.
    /// </summary>
    public bool IsWithinRadiusOf(IntVector2 min, IntVector2 max, int radius)
    {
        IntVector2 nearest = this;
        nearest.Clamp(min, max);
        return IsWithinRadiusOf(nearest, radius);
    }

    public static int ManhattanDistance(IntVector2 a, IntVector2 b)
    {
        return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y);
    }

    /// <summary>
    /// Manhattan distance from a point to the nearest tile of an area that starts at areaPosition
    /// and covers areaSize tiles; 0 inside the area.
    /// </summary>
    public static int ManhattanDistanceToArea(IntVector2 point, IntVector2 areaPosition, IntVector2 areaSize)
    {
        IntVector2 nearest = point;
        nearest.Clamp(areaPosition, areaPosition + areaSize - One);
        return ManhattanDistance(point, nearest);
    }

    public static IntVector2 operator +(IntVector2 a, IntVector2 b)
    {
        return new IntVector2(a.x + b.x, a.y + b.y);
    }

    public static IntVector2 operator -(IntVector2 a, IntVector2 b)
    {
        return new IntVector2(a.x - b.x, a.y - b.y);
    }

    public static IntVector2 operator *(IntVector2 a, int d)
    {
        return new IntVector2(a.x * d, a.y * d);
    }

    public static IntVector2 operator *(int d, IntVector2 a)
    {
        return new IntVector2(a.x * d, a.y * d);
    }

    /// <summary>
    /// Integer division, truncating toward zero.
    /// </summary>
    public static IntVector2 operator /(IntVector2 a, int d)
    {
        return new IntVector2(a.x / d, a.y / d);
    }

    public static bool operator ==(IntVector2 a, IntVector2 b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(IntVector2 a, IntVector2 b)
    {
        return !(a == b);
    }

    public override bool Equals(object other)
    {
        return other is IntVector2 && this == (IntVector2)other;
    }

    public override int GetHashCode()
    {
        return x * 73856093 ^ y * 19349663;
    }

    public override string ToString()
    {
        return string.Format("{0}, {1}", x, y);
    }
}
