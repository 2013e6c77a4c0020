using System;
using System.Collections.Generic;

/// <summary>
/// Counts by key; a missing key reads 0.
/// </summary>
[Serializable]
public class InventoryContainer
{
    public Dictionary<string, int> items = new Dictionary<string, int>();

    public int this[string key]
    {
        get
        {
            int value;
            return items.TryGetValue(key, out value) ? value : 0;
        }
        set { items[key] = value; }
    }
}
