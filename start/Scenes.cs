// The scene in code: its root objects with the game's assistants, and the views the code looks up,
// in their plainest working form.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A fresh start of the program: the engine forgets everything and the main scene is built.</summary>
    public static void Start()
    {
        Engine.Reset();
        Build("Main");
        Engine.Step();
    }

    /// <summary>Builds the roots inactive and wakes them once all their fields are set, as a loaded scene does.</summary>
    public static void Build(string name)
    {
        var assistants = BuildAssistants();
        BuildShellAssistants(assistants);
        var ui = BuildBaseUI();
        BuildShellUI(ui, assistants);
        BuildMapAssistants(assistants, ui);
        BuildMapUI(ui.transform, ui.GetComponent<UIAssistant>(), assistants);
        var levels = BuildLevels();
        var map = BuildMap(levels);
        BuildWorlds(ui, map);
        BuildBuildings(map, ui, assistants);
        BuildAchievements(assistants, ui.transform);
        BuildCollections(map.transform.Find("World1"), ui.transform);
        var field = BuildField(assistants, ui, map);
        BuildSocial(assistants, ui.transform);
        var roots = new[] { assistants, ui, levels, map, field };
        foreach (var root in roots)
            root.SetActive(true);
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        return go;
    }

    /// <summary>A child under parent, made before its components so that they wake in place.</summary>
    public static GameObject Node(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Node<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }
}
