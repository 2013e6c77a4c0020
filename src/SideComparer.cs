/*
 * Compares Side values with == and uses their integer value as hash.
 */
using Berry.Utils;

public struct SideComparer : System.Collections.Generic.IEqualityComparer<Side>
{
    public bool Equals (Side x, Side y)
    {
        return x == y;
    }
    public int GetHashCode (Side obj)
    {
        return (int)obj;
    }
}
