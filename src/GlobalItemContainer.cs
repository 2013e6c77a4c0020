using System;
using System.Collections.Generic;

/// <summary>
/// Profile records by key; a missing key gets a new record.
/// </summary>
[Serializable]
public class GlobalItemContainer<TKey, TValue> where TValue : new()
{
    public Dictionary<TKey, TValue> container = new Dictionary<TKey, TValue>();

    public TValue this[TKey key]
    {
        get
        {
            TValue value;
            if (!container.TryGetValue(key, out value))
            {
                value = container[key] = new TValue();
            }
            return value;
        }
        set { container[key] = value; }
    }
}
