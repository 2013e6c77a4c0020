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
    public GlobalItemContainer<int, LevelInfo> levels = new GlobalItemContainer<int, LevelInfo>();
    public int current_level = 1;
    public int last_open_level = 1;
    public int CurrentMap = 1;
    public GlobalItemContainer<int, MapCardData> worlds = FirstWorldOpen();
    public int LifeLimit = 5;
    public int AdsStartLevelLoseCount;
    public bool FirstTraveling = true;
    public BuildingsContainer buildings = new BuildingsContainer();
    // When the next daily reward may be taken, and how many were taken.
    public DateTime daily_raward;
    public int daily_day;
    public InventoryItemsActivator inventoryItemsActivator = new InventoryItemsActivator();
    // Task states by task id.
    public InventoryContainer taskStates = new InventoryContainer();
    // Gifts sent by "item_day".
    public InventoryContainer giftsSent = new InventoryContainer();
    // Achievements' progress and claimed tiers, and whether the cup of a claimable tier waits to be seen.
    public List<AchievSaveData> achievements = new List<AchievSaveData>();
    public bool jumpingCupShowed;
    public bool jumpingCupNeedToShow;
    // Collection cards' seen states by collection item, and by chest building.
    public GlobalItemContainer<string, CollectionItemData> collections = new GlobalItemContainer<string, CollectionItemData>();
    public GlobalItemContainer<string, CollectionItemData> collectionsChest = new GlobalItemContainer<string, CollectionItemData>();
    public Dictionary<MapCutScene.MapTutorialType, int> mapTutorShows = new Dictionary<MapCutScene.MapTutorialType, int>();

    public int this[string item]
    {
        get { return inventory[item]; }
        set { inventory[item] = value; }
    }

    public int GetMapTutorShows(MapCutScene.MapTutorialType type)
    {
        int shows;
        return mapTutorShows.TryGetValue(type, out shows) ? shows : 0;
    }

    public void SetMapTutShows(MapCutScene.MapTutorialType type, int shows)
    {
        mapTutorShows[type] = shows;
    }

    static GlobalItemContainer<int, MapCardData> FirstWorldOpen()
    {
        var worlds = new GlobalItemContainer<int, MapCardData>();
        worlds[1].State = MapCardState.Unlocked;
        return worlds;
    }

    static Dictionary<NotificationCounterNames, IntClonable> NewCounters()
    {
        var counters = new Dictionary<NotificationCounterNames, IntClonable>();
        foreach (NotificationCounterNames name in Enum.GetValues(typeof(NotificationCounterNames)))
            counters[name] = 0;
        return counters;
    }
}
