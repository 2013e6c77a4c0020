// The Berry library's field coordinate.
using System;

/// <summary>
/// A field coordinate; equal coordinates are one key.
/// </summary>
[Serializable]
public class int2
{
    public int x;
    public int y;

    public int2()
    {
    }

    public int2(int _x, int _y)
    {
        x = _x;
        y = _y;
    }

    public int2 GetClone()
    {
        return new int2(x, y);
    }

    public static int2 operator +(int2 a, int2 b)
    {
        return new int2(a.x + b.x, a.y + b.y);
    }

    public static int2 operator *(int2 a, int b)
    {
        return new int2(a.x * b, a.y * b);
    }

    /// <summary>Whether the point lies in the rectangle, bounds included.</summary>
    public bool IsItHit(int minX, int minY, int maxX, int maxY)
    {
        return x >= minX && x <= maxX && y >= minY && y <= maxY;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }

    public override bool Equals(object obj)
    {
        var other = obj as int2;
        return other != null && other.x == x && other.y == y;
    }

    public override int GetHashCode()
    {
        return x * 1000 + y;
    }
}
