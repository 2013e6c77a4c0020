using UnityEngine;

/// <summary>
/// The root of a trailer prefab: the resource it carries, flown to its goal on the field panel.
/// </summary>
public class TrailerGenerator : MonoBehaviour
{
    public string ItemID;

    public void LaunchToTaskPanel()
    {
        ObjectMoverArc.LaunchToTaskPanel(ItemID + "UI", "Target" + ItemID, transform.position, null, null);
    }
}
