using UnityEngine;

/// <summary>
/// Shows its children only while the profile holds some of the item.
/// </summary>
public class ItemMask : MonoBehaviour
{
    public string itemID;

    void OnEnable()
    {
        ItemCounter.refresh += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        ItemCounter.refresh -= Refresh;
    }

    public void Refresh()
    {
        bool visible = ProfileAssistant.main.local_profile[itemID] > 0;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(visible);
        }
    }
}
