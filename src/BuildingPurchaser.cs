using TMPro;
using UnityEngine;

/// <summary>
/// The buy page of a building: its price; Buy pays and buys it, or sends a short player to the
/// coins page.
/// </summary>
public class BuildingPurchaser : MonoBehaviour
{
    public TextMeshProUGUI priceLabel;
    // Shown when the building must be bought to go on.
    public GameObject required;

    Building mBuilding;

    public void SetBuilding(Building building, bool requiredToBuild)
    {
        mBuilding = building;
        priceLabel.text = string.Join(", ", System.Array.ConvertAll(building.PriceItems, x => x.Count + " " + x.ItemID));
        required.SetActive(requiredToBuild);
    }

    public void Buy()
    {
        if (!mBuilding || CPanel.uiAnimation > 0)
        {
            return;
        }
        if (mBuilding.CanPurchase)
        {
            UIAssistant.main.ShowPreviousPage();
            mBuilding.Purchase();
        }
        else
        {
            GoldEnoughCounter.Price = System.Array.Find(mBuilding.PriceItems, x => x.ItemID == "seed")?.Count ?? 0;
            UIAssistant.main.ShowPage("win_BuyCoins", false, true);
        }
    }
}
