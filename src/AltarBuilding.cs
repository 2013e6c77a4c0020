using UnityEngine;

/// <summary>
/// A map altar that offers its own level, with rewards and a price.
/// </summary>
public class AltarBuilding : Building
{
    public GameObject QuestRewardForPopup;

    public void ShowOnPopupClose()
    {
    }
}
