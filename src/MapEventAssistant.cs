using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The queue of map events: one runs at a time, highest priority first, while the map is shown,
/// until its owner removes it.
/// </summary>
public class MapEventAssistant : MonoBehaviour
{
    public static MapEventAssistant main;

    public class MapEvent
    {
        public MapEventNames name;
        public Action<object> action;
        public int priority;
        public object param;
        // Runs on any page, not only on the map.
        public bool anyPage;
    }

    public List<MapEvent> queue = new List<MapEvent>();
    public MapEvent current;

    void Awake()
    {
        main = this;
    }

    /// <param name="runNow">try to run the queue at once instead of on the next frame</param>
    /// <param name="unique">not added when an event of this name is queued or running</param>
    /// <param name="anyPage">runs on any page, not only on the map</param>
    public void AddEvent(MapEventNames name, Action<object> action, int priority = 0, object param = null, bool runNow = false, bool unique = false, bool anyPage = false)
    {
        if (unique && (queue.Exists(x => x.name == name) || (current != null && current.name == name)))
        {
            return;
        }
        var mapEvent = new MapEvent { name = name, action = action, priority = priority, param = param, anyPage = anyPage };
        // Later events of equal priority wait behind earlier ones.
        int index = queue.FindIndex(x => x.priority < priority);
        queue.Insert(index < 0 ? queue.Count : index, mapEvent);
        if (runNow)
        {
            TryRunNext();
        }
    }

    public void AddEvent(MapEventNames name, Action action, int priority = 0, bool runNow = false, bool unique = false, bool anyPage = false)
    {
        AddEvent(name, param => action(), priority, null, runNow, unique, anyPage);
    }

    /// <summary>
    /// Ends the running event of this name and drops queued ones; with runNext the next starts at once.
    /// </summary>
    public void RemoveEvent(MapEventNames name, bool runNext = false)
    {
        queue.RemoveAll(x => x.name == name);
        if (current != null && current.name == name)
        {
            current = null;
            if (runNext)
            {
                TryRunNext();
            }
        }
    }

    void Update()
    {
        TryRunNext();
    }

    // The first queued event that may run on the current page starts.
    void TryRunNext()
    {
        if (current != null || queue.Count == 0 || CPanel.uiAnimation > 0)
        {
            return;
        }
        bool onMap = UIAssistant.main.GetCurrentPage() == "LevelList";
        var next = queue.Find(x => onMap || x.anyPage);
        if (next == null)
        {
            return;
        }
        queue.Remove(next);
        current = next;
        Debug.Log("Map event " + next.name);
        next.action(next.param);
    }
}
