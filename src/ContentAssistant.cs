/*
 * Looks up the inspector-listed prefabs by exact name and instantiates them. The GetItem overloads
 * build on one another: find the prefab, make an instance, place it, then take one component. Each
 * returns null rather than throwing when no prefab has the name or the object lacks the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's content prefabs by name.
/// </summary>
public class ContentAssistant : MonoBehaviour
{
    public static ContentAssistant main;

    public List<GameObject> prefabs = new List<GameObject>();

    void Awake()
    {
        main = this;
    }

    public IEnumerable<string> GetPrefabsNamesByPrefix(string prefix)
    {
        // Matching is lazy and uses culture-sensitive StartsWith, so the prefab list is read only
        // when the result is enumerated.
        return prefabs.Where(x => x.name.StartsWith(prefix)).Select(x => x.name);
    }

    public GameObject GetPrefab(string name)
    {
        // With duplicate names, List.Find returns the first in list order.
        return prefabs.Find(x => x.name == name);
    }

    /// <summary>
    /// A new instance of the prefab.
    /// </summary>
    public GameObject GetItem(string name)
    {
        var prefab = GetPrefab(name);
        return prefab ? Instantiate(prefab) : null;
    }

    public GameObject GetItem(string name, Vector3 position)
    {
        var item = GetItem(name);
        if (item)
        {
            item.transform.position = position;
        }
        return item;
    }

    public T GetItem<T>(string name, Vector3 position) where T : Component
    {
        var item = GetItem(name, position);
        return item ? item.GetComponent<T>() : null;
    }

    public T GetItem<T>(string name) where T : Component
    {
        var item = GetItem(name);
        return item ? item.GetComponent<T>() : null;
    }

    public T GetPrefab<T>(string name) where T : Component
    {
        var prefab = GetPrefab(name);
        return prefab ? prefab.GetComponent<T>() : null;
    }
}
