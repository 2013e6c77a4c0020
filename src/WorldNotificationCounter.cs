using UnityEngine;

/// <summary>
/// A tab's badge: its children show while the profile's world counter of its name is 1 (set by
/// a WorldNotificationCounterChanger, cleared to -1 when the tab is seen).
/// </summary>
public class WorldNotificationCounter : MonoBehaviour
{
    public NotificationCounterNames CounterName;

    void OnEnable()
    {
        UpdateCounter();
    }

    public void UpdateCounter()
    {
        bool visible = (int)ProfileAssistant.main.local_profile.WorldNotificationCounters[CounterName] == 1;
        foreach (Transform child in transform)
            child.gameObject.SetActive(visible);
    }
}
