using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the profile's count of an item; every counter and listener refreshes on RefreshAll.
/// </summary>
public class ItemCounter : MonoBehaviour
{
    public static event Action refresh = delegate { };

    public string itemID;

    void OnEnable()
    {
        refresh += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        refresh -= Refresh;
    }

    public void Refresh()
    {
        GetComponent<TextMeshProUGUI>().text = ProfileAssistant.main.local_profile[itemID].ToString();
    }

    public static void RefreshAll()
    {
        refresh();
    }
}
