using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved state: items, settings, help pages seen and notification counters.
/// </summary>
[Serializable]
public class LocalProfile
{
    public InventoryContainer inventory = new InventoryContainer();
    public bool SystemCursor = true;
    public bool AllowLocalNotifications = true;
    public InventoryContainer helpRunDict = new InventoryContainer();
    public Dictionary<NotificationCounterNames, IntClonable> NotificationCounters = NewCounters();
    public Dictionary<NotificationCounterNames, IntClonable> WorldNotificationCounters = NewCounters();

    public int this[string item]
    {
        get { return inventory[item]; }
        set { inventory[item] = value; }
    }

    static Dictionary<NotificationCounterNames, IntClonable> NewCounters()
    {
        var counters = new Dictionary<NotificationCounterNames, IntClonable>();
        foreach (NotificationCounterNames name in Enum.GetValues(typeof(NotificationCounterNames)))
            counters[name] = 0;
        return counters;
    }
}
