using UnityEngine;

/// <summary>
/// The choice of a new mine's resource: a button a resource the site allows; the choice builds it.
/// Its opening ends the mine's tutorial event.
/// </summary>
public class CreateMinePopup : MonoBehaviour
{
    MineBuilding mBuilding;

    public void SetBuilding(MineBuilding building)
    {
        mBuilding = building;
        // The mine's tutorial that led here is over.
        MapEventAssistant.main.RemoveEvent(MapEventNames.MineTutorial, true);
        foreach (BuildingResourceType type in System.Enum.GetValues(typeof(BuildingResourceType)))
        {
            var choice = transform.Find(type.ToString());
            if (choice)
            {
                choice.gameObject.SetActive(System.Array.IndexOf(building.EvailableMines, type) >= 0);
            }
        }
    }

    public void Build(string type)
    {
        if (!mBuilding || CPanel.uiAnimation > 0)
        {
            return;
        }
        if (!Building.ResourceExists("seed", mBuilding.Prices[0]))
        {
            GoldEnoughCounter.Price = mBuilding.Prices[0];
            UIAssistant.main.ShowPage("win_BuyCoins", false, true);
            return;
        }
        mBuilding.MineType = (BuildingResourceType)System.Enum.Parse(typeof(BuildingResourceType), type);
        UIAssistant.main.ShowPreviousPage();
        mBuilding.Purchase();
        ItemCounter.RefreshAll();
    }
}
