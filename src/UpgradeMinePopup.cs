/*
 * Popup for a mine building's next upgrade. Awake maps the wood, mana and gem panels found among
 * its children. SetBuilding then shows the panel for the mine's resource type with the current
 * level's model and fills the count and price labels. UpgradeMine either upgrades the mine and
 * returns to the previous page, or opens the coin page when the upgrade isn't possible. Awake must
 * run before SetBuilding, and UpgradeMine does nothing until a building is set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UpgradeMinePopup : MonoBehaviour
{
	/// <summary>
	/// Entry 0 covers level 1 to 2 and entry 1 covers level 2 to 3; both are indexed by
	/// UpgradeLevel - 1.
	/// </summary>
	List<UpgradeMineInfo> UpgradeInfo;
	Dictionary<BuildingResourceType,GameObject> MineTypeUI;
	protected MineBuilding mBuilding;
	void Awake()
	{
		// A panel whose child isn't found is left out, so SetBuilding never shows or hides it.
		MineTypeUI = new Dictionary<BuildingResourceType, GameObject>();
		var uiObjWood = transform.FindDeepChild("UpgradeWood");
		if (uiObjWood)
		{
			MineTypeUI.Add(BuildingResourceType.Wood, uiObjWood.gameObject);
		}
		var uiObjMana = transform.FindDeepChild("UpgradeMana");
		if (uiObjMana)
		{
			MineTypeUI.Add(BuildingResourceType.Mana, uiObjMana.gameObject);
		}
		var uiObjGem = transform.FindDeepChild("UpgradeGem");
		if (uiObjGem)
		{
			MineTypeUI.Add(BuildingResourceType.Gem, uiObjGem.gameObject);
		}
	}

	void OnEnable()
	{
    }

    public void SetBuilding(MineBuilding building)
    {
        mBuilding = building;
        if (building)
        {
			// UpgradeLevel must be 1 or 2 here; at level 1, entry 0 gives price Prices[1] and
			// counts ItemCounts[0] to ItemCounts[1].
			UpgradeInfo = new List<UpgradeMineInfo>
			{
				new UpgradeMineInfo{Price = mBuilding.Prices[1], ItemCountFrom = mBuilding.ItemCounts[0], ItemCountTo = mBuilding.ItemCounts[1]},
				new UpgradeMineInfo{Price = mBuilding.Prices[2], ItemCountFrom = mBuilding.ItemCounts[1], ItemCountTo = mBuilding.ItemCounts[2]}
			};
			foreach (var ui in MineTypeUI)
			{
				if(ui.Key == building.MineType)
				{
					ui.Value.SetActive(true);
					var buildingObj = ui.Value.transform.Find("Building");
					// Hides every level model, then shows only the child at UpgradeLevel - 1, so
					// level 2 shows the second child.
					foreach (Transform child in buildingObj)
					{
						child.gameObject.SetActive(false);
					}
					buildingObj.GetChild(mBuilding.UpgradeLevel - 1).gameObject.SetActive(true);
				}  
				else
				{
					ui.Value.SetActive(false);
				}
			}

			var countFrom = transform.FindDeepChild("CountFromLabel", false).GetComponent<TextMeshProUGUI>();
			var countTo = transform.FindDeepChild("CountToLabel", false).GetComponent<TextMeshProUGUI>();
			var price = transform.FindDeepChild("PriceLabel", false).GetComponent<TextMeshProUGUI>();

			countFrom.text = UpgradeInfo[mBuilding.UpgradeLevel - 1].ItemCountFrom.ToString();
			countTo.text = UpgradeInfo[mBuilding.UpgradeLevel - 1].ItemCountTo.ToString();
			price.text = UpgradeInfo[mBuilding.UpgradeLevel - 1].Price.ToString();
		}
	}

    public void UpgradeMine()
	{
        // Ignored when no building is set and while a UI animation is running (uiAnimation above
        // zero).
        if (!mBuilding || CPanel.uiAnimation > 0)
            return;
        // Only a mine in the working state reacts.
        if (mBuilding.State == (int)eBuildingState.STATE_WORK)
        {
            if (mBuilding.CanUpgrade())
            {
                mBuilding.IncreaseUpgradingLevel();
                UIAssistant.main.ShowPreviousPage();
            }
            else
            {
                // Prices[UpgradeLevel] is the same next-level price the popup's price label shows.
                GoldEnoughCounter.Price = mBuilding.Prices[mBuilding.UpgradeLevel];
                UIAssistant.main.ShowPage("win_BuyCoins", false, true);
            }
        }
	}
}

/// <summary>
/// One upgrade step: its price and the item count before and after.
/// </summary>
public class UpgradeMineInfo
{
	public int Price;
	public int ItemCountFrom;
	public int ItemCountTo;
}
