using Stores;
using UnityEngine;

/// <summary>
/// Buys an item pack in the store: paid, the items are credited (lives up to their limit).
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
            var profile = ProfileAssistant.main.local_profile;
            // A life refill fills the lives up to the limit.
            profile[itemId] += itemId == "life" ? profile.LifeLimit - profile["life"] : count;
            ProfileAssistant.main.SaveUserInventory();
            ItemCounter.RefreshAll();
        });
    }
}
