/*
 * Counts the gifts sent of each item per day in the local profile and caps them at giftsADay. The
 * count key carries the date of TrueTime.Now, so each new day starts a fresh count.
 * CanTransmitGift reads the count, and IncrementTransmittedGift raises it and saves the inventory.
 */
using System;
using UnityEngine;

/// <summary>
/// The gifts the player may send a day, by item, and the gift popups.
/// </summary>
public class GiftAssistant : MonoBehaviour
{
    public static GiftAssistant main;

    public int giftsADay = 5;
    public string[] rewardPopups = { "SendGift" };

    void Awake()
    {
        main = this;
    }

    public bool CanTransmitGift(string itemId)
    {
        // With giftsADay at 5, counts 0 to 4 allow a gift; the fifth send raises the count to 5
        // and blocks the rest of that day.
        return Sent(itemId) < giftsADay;
    }

    public void IncrementTransmittedGift(string itemId)
    {
        var profile = ProfileAssistant.main.local_profile;
        profile.giftsSent[Key(itemId)] = Sent(itemId) + 1;
        ProfileAssistant.main.SaveUserInventory();
    }

    static int Sent(string itemId)
    {
        return ProfileAssistant.main.local_profile.giftsSent[Key(itemId)];
    }

    // Counts are kept a day.
    static string Key(string itemId)
    {
        // The yyyyMMdd stamp changes the key at midnight of TrueTime's clock.
        return itemId + "_" + TrueTime.Now.ToString("yyyyMMdd");
    }

    public static void CloseRewardPopups(bool immediate)
    {
        foreach (var page in main.rewardPopups)
        {
            if (UIAssistant.main.GetCurrentPage() == page)
            {
                UIAssistant.main.ShowPreviousPage();
            }
        }
    }
}
