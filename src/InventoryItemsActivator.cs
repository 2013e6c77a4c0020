using System;
using System.Collections.Generic;

/// <summary>
/// The items the player has ever had, which their views show from then on.
/// </summary>
[Serializable]
public class InventoryItemsActivator
{
    public List<string> activated = new List<string>();

    public void ActivateExistanceItem(string itemId)
    {
        if (!activated.Contains(itemId))
        {
            activated.Add(itemId);
        }
    }

    public bool IsItemActivated(string itemId)
    {
        return activated.Contains(itemId);
    }
}
