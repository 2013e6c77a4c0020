using UnityEngine;

/// <summary>
/// A map altar that offers its own level, with rewards and a price.
/// </summary>
public class AltarBuilding : MonoBehaviour
{
    public InventoryPrefabItemInfo[] RewardItems = new InventoryPrefabItemInfo[0];
    public InventoryItemInfo[] PriceItems = new InventoryItemInfo[0];
    public GameObject PopupImage;
    public GameObject QuestRewardForPopup;
    public LocalizedField PopupTitle;
    public LocalizedField PopupDescription;

    public void ShowOnPopupClose()
    {
    }
}
