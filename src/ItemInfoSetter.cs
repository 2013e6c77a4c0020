using UnityEngine;

/// <summary>
/// Marks a view that shows the given item.
/// </summary>
public class ItemInfoSetter : MonoBehaviour
{
    public InventoryItemInfo ItemInfo;
}
