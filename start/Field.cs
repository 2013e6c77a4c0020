// The field: its assistants, the chip prefabs, the field's root where the slots are built, and
// the field page's HUD (moves or time, score, score bar with its star notches, goals, combo
// feedback, pause).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the field in a fixed order: the session camera and assistants, then the chip prefabs
    /// with BuildBlocks before BuildChips, then the Field page's HUD, the pause page and the end
    /// pages. The Field root comes last; its transform becomes FieldAssistant.fieldRoot and the
    /// root is returned. map must carry a LevelMap for its fieldCamera.
    /// </summary>
    static GameObject BuildField(GameObject assistants, GameObject baseUI, GameObject map)
    {
        var session = assistants.GetComponent<SessionAssistant>();
        session.FieldCamera = map.GetComponent<LevelMap>().fieldCamera;
        assistants.AddComponent<ScoreAssistant>();
        // The feedback list is replaced, not appended to, and holds one combo entry.
        assistants.GetComponent<ProjectParameters>().feedbacks = new[]
        {
            new ComboFeedback.Feedback { text = "combo_sweet", audioClipName = "combo_sound", vertexColor = Color.yellow },
        };
        assistants.GetComponent<AudioAssistant>().sounds.Add(AudioClip.Create("Combo", 0.5f));
        assistants.AddComponent<AnimationAssistant>();
        var content = assistants.GetComponent<ContentAssistant>();
        content.prefabs.Add(ChipPrefab<SimpleChip>("SimpleChip"));
        content.prefabs.Add(FlyTrail(ChipPrefab<HLineBomb>("HLineBomb")));
        content.prefabs.Add(FlyTrail(ChipPrefab<VLineBomb>("VLineBomb")));
        // These six types are registered with color = true, unlike the ones BuildChips adds. The
        // TimeBomb and ReduceLimitChip prefabs come from BuildChips even though their infos are
        // registered here.
        foreach (var type in new[] { "SimpleChip", "HLineBomb", "VLineBomb", "FadingChip", "TimeBomb", "ReduceLimitChip" })
            session.chipInfos.Add(new SessionAssistant.ChipInfo { name = type, color = true });
        BuildBlocks(content, assistants.GetComponent<PoolManager>(), assistants.GetComponent<AudioAssistant>());
        BuildChips(assistants);

        var page = Page(baseUI.transform, "Field", false);
        page.AddComponent<FieldUISingleton>();
        var moves = Limit(page.transform, "Moves", LevelData.UsefulStat.Moves, "moves", "Moves: {0}");
        // The moves and time labels are each tagged FlyerTarget and carry the flyer type of their
        // own limitation.
        moves.gameObject.AddComponent<FlyerTarget>().flyerType = IconFlyer.FlyerType.Moves;
        moves.tag = "FlyerTarget";
        FlyerIcon(moves.transform);
        var time = Limit(page.transform, "Time", LevelData.UsefulStat.Time, "time", "Time: {0}");
        time.gameObject.AddComponent<FlyerTarget>().flyerType = IconFlyer.FlyerType.Time;
        time.tag = "FlyerTarget";
        FlyerIcon(time.transform);
        var area = Node<Animation>(time.transform, "TimerArea");
        area.clip = new AnimationClip("TimerArea", 0.3f);
        area.AddClip(area.clip, "TimerArea");
        // time.transform.parent is the TimeLimit mask that Limit built, so the start timer sits
        // beside the Time label rather than on the page.
        var timer = Node<TimerOnStartLevel>(time.transform.parent, "TimerOnStart");
        timer.Launcher = timer.gameObject.AddComponent<TimeLimitationLauncher>();
        timer.flyerUIPrefab = TimerIcon();
        Node<TextMeshProUGUI>(page.transform, "Score").gameObject.AddComponent<ScoreCounter>();
        var bar = Node<Slider>(page.transform, "ScoreBar");
        bar.gameObject.AddComponent<ScoreBar>();
        foreach (var star in new[] { StarType.First, StarType.Second, StarType.Third })
            Node<ScoreBarNotch>(bar.transform, star + "Star").star = star;
        HudGoals(page.transform);
        BuildBoosterBar(page.transform, content, assistants.GetComponent<AudioAssistant>());
        var combo = Node<ComboFeedback>(page.transform, "Combo", false);
        var cheer = combo.gameObject.AddComponent<Animation>();
        cheer.clip = new AnimationClip("Combo", 1f);
        cheer.AddClip(cheer.clip, "Combo");
        Node<TextMeshProUGUI>(combo.transform, "Text");
        // The combo node is turned on only after its animation and text child are in place.
        combo.gameObject.SetActive(true);

        var ui = baseUI.GetComponent<UIAssistant>();
        var pause = assistants.GetComponent<GamePauseController>();
        var pauseButton = Button(page.transform, "Pause", "Pause");
        pauseButton.onClick.AddPersistentListener(pause, "Pause");
        // The pause button both pauses the game and shows the Pause page. Resume undoes both,
        // going back with ShowPreviousPage.
        pauseButton.onClick.AddPersistentListener(ui, "ShowPage", "Pause");
        var paused = Page(baseUI.transform, "Pause", true);
        var resume = Button(paused.transform, "Resume", "Resume");
        resume.onClick.AddPersistentListener(pause, "Resume");
        resume.onClick.AddPersistentListener(ui, "ShowPreviousPage");

        BuildEndPages(baseUI);
        var root = Root("Field");
        root.AddComponent<ControlAssistant>();
        assistants.GetComponent<FieldAssistant>().fieldRoot = root.transform;
        return root;
    }

    /// <summary>
    /// Builds a LimitationMask named after the stat, such as MovesLimit, visible only for that
    /// limitation. It holds a label with the given word and a format like Moves: {0}. The mask is
    /// switched on only after the label is set up, and the label is returned, not the mask.
    /// </summary>
    static JalvitoLabel Limit(Transform parent, string name, LevelData.UsefulStat limitation, string word, string format)
    {
        var mask = Node<LimitationMask>(parent, name + "Limit", false);
        mask.visibleMask = new[] { limitation };
        var label = Node<JalvitoLabel>(mask.transform, name);
        label.masks = new List<JalvitoLabel.Mask> { new JalvitoLabel.Mask { value = word } };
        label.format = format;
        label.update = true;
        mask.gameObject.SetActive(true);
        return label;
    }

    // The icon that a bonus flies to, nodding when it lands.
    static void FlyerIcon(Transform limit)
    {
        var icon = Node<Animation>(limit, "Icon");
        icon.clip = new AnimationClip("Bonus", 0.3f);
        icon.AddClip(icon.clip, "Bonus");
    }

    static GameObject TimerIcon()
    {
        var prefab = GameObject.CreatePrefab("TimerOnStartLevelLimitUI", true);
        prefab.AddComponent<Image>().sprite = Sprite.Blank("timer");
        prefab.AddComponent<PoolObject>();
        return prefab;
    }

    /// <summary>
    /// Every chip prefab gets a Chip and the typed component, with ChipType set to the prefab name.
    /// It also gets a Destroying clip, a Sprite child holding ChipPhysics and the SpriteRenderer,
    /// and a TrailerAnchor child. The ChipType string is what swapAndBornSame, IgnoreList and the
    /// house contents refer to.
    /// </summary>
    static GameObject ChipPrefab<T>(string name) where T : AChipBase
    {
        var prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<Chip>();
        prefab.AddComponent<T>().ChipType = name;
        prefab.AddComponent<Animation>().AddClip(new AnimationClip("Destroying", 0.2f), "Destroying");
        var sprite = Node<ChipPhysics>(prefab.transform, "Sprite");
        sprite.gameObject.AddComponent<SpriteRenderer>();
        Node(prefab.transform, "TrailerAnchor");
        return prefab;
    }
}
