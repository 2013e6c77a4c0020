using UnityEngine;

/// <summary>
/// A row of item views in a popup, by key ("awards", "resources"): one view an item, at most
/// ItemsMax shown.
/// </summary>
public class ItemUIContainer : MonoBehaviour
{
    public string Key;
    public int ItemsMax = 4;

    public void SetItemValues(InventoryPrefabItemInfo[] items)
    {
        int shown = 0;
        foreach (Transform view in transform)
        {
            view.gameObject.SetActive(shown++ < ItemsMax && System.Array.Exists(items, x => x.ItemID == view.name));
        }
    }
}
