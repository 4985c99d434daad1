using System;
using UnityEngine;

/// <summary>
/// Integer position on the movement grid (x and z on the ground, y up), used where creatures and
/// projectiles move in fixed steps.
/// </summary>
[Serializable]
public struct IntVector3
{
    public int x;
    public int y;
    public int z;

    public IntVector3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static IntVector3 Zero { get { return new IntVector3(0, 0, 0); } }

    public int sqrMagnitude
    {
        get { return x * x + y * y + z * z; }
    }

    /// <summary>
    /// The ground-plane part as a grid vector: (x, z).
    /// </summary>
    public IntVector2 XZ()
    {
        return new IntVector2(x, z);
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static implicit operator IntVector2(IntVector3 v)
    {
        return v.XZ();
    }

    public static IntVector3 operator +(IntVector3 a, IntVector3 b)
    {
        return new IntVector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static IntVector3 operator -(IntVector3 a, IntVector3 b)
    {
        return new IntVector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static IntVector3 operator *(IntVector3 a, int d)
    {
        return new IntVector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// Integer division, truncating toward zero.
    /// </summary>
    public static IntVector3 operator /(IntVector3 a, int d)
    {
        return new IntVector3(a.x / d, a.y / d, a.z / d);
    }

    public static bool operator ==(IntVector3 a, IntVector3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(IntVector3 a, IntVector3 b)
    {
        return !(a == b);
    }

    public override bool Equals(object other)
    {
        return other is IntVector3 && this == (IntVector3)other;
    }

    public override int GetHashCode()
    {
        return x * 73856093 ^ y * 19349663 ^ z * 83492791;
    }

    public override string ToString()
    {
        return string.Format("{0}, {1}, {2}", x, y, z);
    }
}
