using System;
using Stores;
using UnityEngine;

/// <summary>
/// Buys travel to a world in the store: paid, the world opens for travelHours.
/// </summary>
public class BerryStorePurchaserVoucher : MonoBehaviour
{
    public string productId = "world_travel";
    public float travelHours = 24f;
    public int MapIndex { get; set; }

    public void Purchase()
    {
        Store.Purchase(productId, paid =>
        {
            if (paid)
            {
                Travel();
            }
        });
    }

    /// <summary>
    /// Opens the world for travelHours; the free travel comes here without the store.
    /// </summary>
    public void Travel()
    {
        MapCardData world = ProfileAssistant.main.local_profile.worlds[MapIndex];
        world.NewOpen = true;
        world.OpenDate = DateTime.Now.AddHours(travelHours);
        UserProfileUtils.WriteLocalProfileOnDevice();
        UIAssistant.main.ShowPreviousPage();
    }
}
