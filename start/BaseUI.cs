// The UI root: the loading screen with its tips and the debug panel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject BuildBaseUI()
    {
        // The root is tagged "BaseUI" and gets a Canvas and a CanvasGroup. The loading screen and
        // debug panel are built as its children.
        var root = Root("BaseUI");
        root.tag = "BaseUI";
        root.AddComponent<Canvas>();
        root.AddComponent<CanvasGroup>();
        BuildLoadingScreen(root.transform);
        Node<UIPrefabReference>(root.transform, "DebugPanel").UIPrefab = DebugPanel();
        return root;
    }

    static void BuildLoadingScreen(Transform parent)
    {
        var go = Node(parent, "LoadingScreen", false);
        var screen = go.AddComponent<LoadingScreen>();
        // The default object holds the spinner. The progress bar and tips are siblings of it under
        // the loading screen.
        screen.DefaultObj = Node(go.transform, "Default");
        Node<Image>(screen.DefaultObj.transform, "Spinner").sprite = Sprite.Blank("spinner");
        var spinner = screen.DefaultObj.transform.Find("Spinner").gameObject;
        // The spinner plays a 1 s clip named "spin", and AnimationSpeedRandom is added next to it.
        spinner.AddComponent<Animation>().clip = new AnimationClip("spin", 1f);
        spinner.AddComponent<AnimationSpeedRandom>();
        screen.ProgressBar = Node<Slider>(go.transform, "ProgressBar");
        var tips = Node(go.transform, "Tutorials").transform;
        // Each tip's Text shows its own node name, which gives three tips: TipMap, TipField and
        // TipBoosters.
        foreach (var tip in new[] { "TipMap", "TipField", "TipBoosters" })
            Node<Text>(tips, tip, false).text = tip;
    }

    static GameObject DebugPanel()
    {
        // The panel is a prefab referenced through UIPrefabReference. It is not a child of the
        // root, and its three labels are wired into the panel's fields.
        var prefab = GameObject.CreatePrefab("DebugPanelSimple", true);
        var panel = prefab.AddComponent<DebugPanelSimple>();
        panel._debugLabel = Node<Text>(prefab.transform, "Debug");
        panel._outputLabel = Node<Text>(prefab.transform, "Output");
        panel._stackLabel = Node<Text>(prefab.transform, "Stack", false);
        return prefab;
    }
}
