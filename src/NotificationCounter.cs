using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A badge: its children show while the profile's counter of its name is above zero.
/// </summary>
public class NotificationCounter : MonoBehaviour
{
    static List<NotificationCounter> all = new List<NotificationCounter>();

    public NotificationCounterNames CounterName;

    void OnEnable()
    {
        all.Add(this);
        Refresh();
    }

    void OnDisable()
    {
        all.Remove(this);
    }

    void Update()
    {
        Refresh();
    }

    public void Refresh()
    {
        bool visible = (int)ProfileAssistant.main.local_profile.NotificationCounters[CounterName] > 0;
        foreach (Transform child in transform)
            child.gameObject.SetActive(visible);
    }

    public static void RefreshAll()
    {
        foreach (var counter in all.ToArray())
            counter.Refresh();
    }
}
