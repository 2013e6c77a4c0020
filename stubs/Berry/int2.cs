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

    /// <summary>Whether the coordinate lies in the rectangle from (x0, y0) to (x1, y1), edges included.</summary>
    public bool IsItHit(int x0, int y0, int x1, int y1)
    {
        return x >= x0 && x <= x1 && y >= y0 && y <= y1;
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
