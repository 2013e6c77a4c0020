using System;

/// <summary>
/// An inventory item shown by a content prefab.
/// </summary>
[Serializable]
public class InventoryPrefabItemInfo : InventoryItemInfo
{
    public string ContentName;
}
