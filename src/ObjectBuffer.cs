/*
 * Keeps a shared registry of MonoBehaviour instances grouped by their exact runtime type, reached
 * through the static main set in Awake. Components join and leave with AddObject and RemoveObject,
 * and other code queries a group by type, optionally narrowed to one GameObject name. Lookups
 * match the concrete type only, so a subclass instance is not returned when asking for its base
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectBuffer : MonoBehaviour
{
    public static ObjectBuffer main;
    /// <summary>
    /// One list per concrete type; a list is created on the first add and stays in the map even
    /// after it is emptied.
    /// </summary>
    Dictionary<Type, List<MonoBehaviour>> mContainer = new Dictionary<Type, List<MonoBehaviour>>();

    void Awake()
    {
        main = this;
    }

    public void AddObject(MonoBehaviour obj)
    {
        List<MonoBehaviour> container;
        if (mContainer.TryGetValue(obj.GetType(), out container))
        {
            if (!container.Contains(obj))
                container.Add(obj);
        }
        else
        {
            container = new List<MonoBehaviour>();
            mContainer.Add(obj.GetType(), container);
            container.Add(obj);
        }
    }

    public void RemoveObject(MonoBehaviour obj)
    {
        List<MonoBehaviour> container;
        if (mContainer.TryGetValue(obj.GetType(), out container))
        {
            container.Remove(obj);
        }
    }

    public List<T> GetObjectsOfType<T>(string objname = null)
    {
        List<T> result = new List<T>();
        List<MonoBehaviour> container;
        if (mContainer.TryGetValue(typeof(T), out container))
        {
            if (!string.IsNullOrEmpty(objname))
                result.AddRange(container.Where(x => x.name == objname).Cast<T>());
            else
                result.AddRange(container.Cast<T>());
        }
        return result;
    }

    public List<MonoBehaviour> GetObjectsOfType(Type tp, string objname = null)
    {
        List<MonoBehaviour> result = new List<MonoBehaviour>();
        List<MonoBehaviour> found;
        if (mContainer.TryGetValue(tp, out found))
        {
            if (!string.IsNullOrEmpty(objname))
                return found.Where(x => x.name == objname).ToList();
            // Returns the stored list itself, not a copy, so changes to it alter the registry; the
            // generic overload always builds a new list.
            return found;
        }
        return result;
    }
}
