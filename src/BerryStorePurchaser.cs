using Stores;
using UnityEngine;

/// <summary>
/// Buys an item pack in the store: paid, the items are credited.
/// </summary>
public class BerryStorePurchaser : MonoBehaviour
{
    public string productId;
    public string itemId = "seed";
    public int count;

    public void Purchase()
    {
        Store.Purchase(productId, paid =>
        {
            if (!paid)
            {
                return;
            }
            ProfileAssistant.main.local_profile[itemId] += count;
            ProfileAssistant.main.SaveUserInventory();
            ItemCounter.RefreshAll();
        });
    }
}
