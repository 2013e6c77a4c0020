using System;

/// <summary>
/// An int kept by reference in the profile's dictionaries.
/// </summary>
[Serializable]
public class IntClonable
{
    public int value;

    public static implicit operator IntClonable(int value)
    {
        return new IntClonable { value = value };
    }

    public static explicit operator int(IntClonable item)
    {
        return item.value;
    }
}
