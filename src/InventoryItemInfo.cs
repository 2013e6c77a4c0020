using System;

/// <summary>
/// A count of one inventory item.
/// </summary>
[Serializable]
public class InventoryItemInfo
{
    public string ItemID;
    public int Count;
}
