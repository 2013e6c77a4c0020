// The level's goals as the HUD, the level popup's preview and the lost page show them, and the
// pages at a level's end: the continue offer, the lost page and the award pages.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using FieldTarget = GameCoreLogic.Model.Levels.FieldTarget;

public static partial class Scenes
{
    /// <summary>
    /// FieldGoals and ResourceNames drive the HUD goals, the popup preview, the lost page and the
    /// win pages, so adding an entry adds a prefab or row in each of them.
    /// </summary>
    static readonly FieldTarget[] FieldGoals = { FieldTarget.Block, FieldTarget.Jelly, FieldTarget.Mole };
    /// <summary>
    /// Names are capitalised here and lowercased where they become item ids: Wood gives wood,
    /// matching the trailer resources wood and mana in BuildChips.
    /// </summary>
    static readonly string[] ResourceNames = { "Wood", "Mana", "Gem" };

    /// <summary>The HUD's goals: a colour bar whose items count down, and one goal a target.</summary>
    static void HudGoals(Transform page)
    {
        // The layout and the goal bar are switched on only once their children and prefabs are
        // set, the same pattern PreviewGoals and BuildEndPages follow.
        var layout = Node<TargetLayout>(page, "Targets", false);
        var goals = Node(layout.transform, "Goals", false);
        // The colour bar is masked to FieldTarget.Color, like the Colors prefab in PreviewGoals
        // and on the lost page.
        goals.AddComponent<ModeMask>().visibleMask = new[] { FieldTarget.Color };
        var colors = goals.AddComponent<ColorTargetBar>();
        colors.items = new Transform[6];
        colors.counters = new TextMeshProUGUI[6];
        // The six colour slots use colorId 1 to 6, that is i + 1, so slot 0 shows colour 1. Each
        // counter is stored in the bar's array and on its mask in one assignment.
        for (int i = 0; i < 6; i++)
        {
            var mask = Node<TargetColorMask>(goals.transform, "Color" + i);
            mask.ColorItem = new ContentColorItem { colorId = i + 1 };
            mask.counter = colors.counters[i] = Node<TextMeshProUGUI>(mask.transform, "Count");
            mask.ImageCompleted = Node(mask.transform, "Tick", false);
            colors.items[i] = mask.transform;
        }
        goals.SetActive(true);
        // targetsOnScena shares the bar's items array itself.
        layout.targetsOnScena = colors.items;
        // The prefab list runs score first, then the three FieldGoals, then the three resources:
        // seven prefabs in that order.
        var prefabs = new List<GameObject> { HudScoreGoal() };
        foreach (var target in FieldGoals)
        {
            var goal = Goal(target.ToString(), target);
            var indicator = Node<TargetIndicator>(goal.transform, "Target" + target);
            indicator.ImageCompleted = Node(indicator.transform, "Tick", false);
            Node(indicator.transform, "Icon");
            // The word key joins the target name, so Block gives left_Block. Of the HUD goal
            // words, only this label sets update.
            Word(indicator.transform, "Left", "left_" + target).update = true;
            prefabs.Add(goal);
        }
        foreach (var resource in ResourceNames)
        {
            // The goal's target is parsed from Resource plus the name, so Wood needs a FieldTarget
            // member named ResourceWood. A name without such a member makes Enum.Parse throw.
            var goal = Goal(resource, (FieldTarget)System.Enum.Parse(typeof(FieldTarget), "Resource" + resource));
            var mask = Node<ResourceTargetMask>(goal.transform, "Target" + resource.ToLower());
            mask.ItemID = resource.ToLower();
            mask.Counter = Node<TextMeshProUGUI>(mask.transform, "Count");
            mask.Counter.gameObject.AddComponent<CounterIncrementer>();
            prefabs.Add(goal);
        }
        layout.targetPrefabs = prefabs.ToArray();
        layout.gameObject.SetActive(true);
    }

    static GameObject HudScoreGoal()
    {
        // The score goal is masked to FieldTarget.None.
        var goal = Goal("Score", FieldTarget.None);
        var indicator = Node<TargetScoreIndicator>(goal.transform, "Goal");
        indicator.ImageCompleted = Node(indicator.transform, "Tick", false);
        Word(indicator.transform, "Target", "target_score");
        return goal;
    }

    // A goal's prefab, shown for its target.
    static GameObject Goal(string name, FieldTarget target)
    {
        var goal = GameObject.CreatePrefab(name, true);
        goal.AddComponent<ModeMask>().visibleMask = new[] { target };
        return goal;
    }

    static JalvitoLabel Word(Transform parent, string name, string word)
    {
        // Word builds a label with a single mask whose value is the word. Callers that want live
        // updates set update themselves.
        var label = Node<JalvitoLabel>(parent, name);
        label.masks = new List<JalvitoLabel.Mask> { new JalvitoLabel.Mask { value = word } };
        return label;
    }

    /// <summary>The level popup's preview of the goals, the level's colours and its trailer resources.</summary>
    static void PreviewGoals(Transform popup)
    {
        var layout = Node<SUTargetLayout>(popup, "Targets", false);
        // The popup keeps two score indicators, OnlyScore and Score in the list, each with the
        // target_score word.
        layout.onlyScoreTarget = Node<SUTargetScoreIndicator>(layout.transform, "OnlyScore").gameObject;
        Word(layout.onlyScoreTarget.transform, "Target", "target_score");
        layout.scoreTargetInList = Node<SUTargetScoreIndicator>(layout.transform, "Score").gameObject;
        Word(layout.scoreTargetInList.transform, "Target", "target_score");
        var colors = Goal("Colors", FieldTarget.Color);
        // The preview's colour prefab has six masks with colorId 1 to 6, the same ids as the HUD
        // bar, but no completion tick.
        for (int i = 0; i < 6; i++)
        {
            var mask = Node<SUTargetColorMask>(colors.transform, "Color" + i);
            mask.ColorItem = new ContentColorItem { colorId = i + 1 };
            mask.counter = Node<TextMeshProUGUI>(mask.transform, "Count");
        }
        var prefabs = new List<GameObject> { colors };
        // Each field goal's mask stores its own target and a count label.
        foreach (var target in FieldGoals)
        {
            var goal = Goal(target.ToString(), target);
            var mask = Node<SUFieldTargetMask>(goal.transform, "Goal");
            mask.Target = target;
            mask.CounterLabel = Node<TextMeshProUGUI>(mask.transform, "Count");
            prefabs.Add(goal);
        }
        layout.targetPrefabs = prefabs.ToArray();
        layout.gameObject.SetActive(true);

        var row = Node<SUTargetResourcesBack>(popup, "Colors", false);
        var colorItems = Node(row.transform, "Items").transform;
        // The colour row lists five colour names, and each mask is drawn with the sprite of that
        // name.
        foreach (var color in new[] { "Red", "Green", "Blue", "Yellow", "Purple" })
        {
            var mask = Node<SUTargetResourceMask>(colorItems, color);
            mask.colorName = color;
            mask.gameObject.AddComponent<Image>().sprite = Sprite.Blank(color);
        }
        row.gameObject.SetActive(true);
        var trailers = Node<TrailerResourcesLayout>(popup, "Resources", false);
        var resourceItems = Node(trailers.transform, "Items").transform;
        // Resource masks use the lowercased name, such as wood, for both ResourceName and the
        // sprite.
        foreach (var resource in ResourceNames)
        {
            var mask = Node<TrailerResourceMask>(resourceItems, resource);
            mask.ResourceName = resource.ToLower();
            mask.gameObject.AddComponent<Image>().sprite = Sprite.Blank(resource.ToLower());
        }
        trailers.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the end-of-level pages: the NoMoreMoves offer, the LevelLose page, the two award
    /// pages from WinPage, and WinAwardBooster. Page names double as the strings ShowPage receives,
    /// so No, thanks leads to LevelLose, and OK there leads to LevelList.
    /// </summary>
    static void BuildEndPages(GameObject baseUI)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        var offer = Page(baseUI.transform, "NoMoreMoves", true);
        var popup = offer.AddComponent<NoMoreMovesPopup>();
        // Both offers are built on one page, and each sits under a LimitationMask for its own
        // stat.
        ContinueOffer(offer.transform, popup, "Moves", LevelData.UsefulStat.Moves, IconFlyer.FlyerType.Moves, "no_more_moves");
        ContinueOffer(offer.transform, popup, "Time", LevelData.UsefulStat.Time, IconFlyer.FlyerType.Time, "no_more_time");
        Button(offer.transform, "Close", "No, thanks").onClick.AddPersistentListener(ui, "ShowPage", "LevelLose");

        var lost = Page(baseUI.transform, "LevelLose", false);
        lost.AddComponent<LifeLosePopup>();
        var layout = Node<LoseTargetLayout>(lost.transform, "Targets", false);
        var score = Node<LoseTargetScoreIndicator>(layout.transform, "Score");
        score.ImageCompleted = Node(score.transform, "Tick", false);
        score.ImageUncompleted = Node(score.transform, "Cross", false);
        score.targetLabel = Word(score.transform, "Target", "target_score").GetComponent<TextMeshProUGUI>();
        layout.scoreTargetInList = score.gameObject;
        var colors = Goal("Colors", FieldTarget.Color);
        for (int i = 0; i < 6; i++)
        {
            var mask = Node<LoseTargetColorMask>(colors.transform, "Color" + i);
            mask.ColorItem = new ContentColorItem { colorId = i + 1 };
            // The lose page's colour keys carry the slot index: slot 0 uses color_left_0 and
            // color_target_0.
            LoseIndicator(mask.transform, "color_left_" + i, "color_target_" + i);
        }
        var prefabs = new List<GameObject> { colors };
        foreach (var target in FieldGoals)
        {
            var goal = Goal(target.ToString(), target);
            // Field goals use left_ and target_ plus the target name, such as left_Mole and
            // target_Mole.
            LoseIndicator(goal.transform, "left_" + target, "target_" + target);
            prefabs.Add(goal);
        }
        layout.targetPrefabs = prefabs.ToArray();
        layout.gameObject.SetActive(true);
        Button(lost.transform, "OK", "OK").onClick.AddPersistentListener(ui, "ShowPage", "LevelList");

        WinPage<WinAwardPopup>(baseUI.transform, "WinAward");
        var alchemist = WinPage<AlchemistWinAwardPopup>(baseUI.transform, "WinAwardAlchemist");
        var bottles = Node<BottleContainer>(alchemist.transform, "Bottles");
        // The bottle array has five slots. Each is filled with a Bottle child that carries the
        // bottle_fly and bottle_crash clips and the Empty and Full images.
        bottles.Bottles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var bottle = Node<Animation>(bottles.transform, "Bottle" + i);
            bottle.AddClip(new AnimationClip("bottle_fly", 0.5f), "bottle_fly");
            bottle.AddClip(new AnimationClip("bottle_crash", 0.3f), "bottle_crash");
            Node<Image>(bottle.transform, "Empty").sprite = Sprite.Blank("bottle_empty");
            Node<Image>(bottle.transform, "Full").sprite = Sprite.Blank("bottle_full");
            bottles.Bottles[i] = bottle.gameObject;
        }
        // Coins is found by name under the alchemist page. It is the node WinPage builds under
        // Items/GoldAndObject, and its Count child is the label WinPage made there, so renaming
        // either in WinPage breaks this lookup.
        var coins = alchemist.transform.FindDeepChild("Coins", true);
        coins.gameObject.AddComponent<CounterIncrementer>().Label = coins.Find("Count").GetComponent<TextMeshProUGUI>();

        var booster = Page(baseUI.transform, "WinAwardBooster", true);
        var boosterPopup = booster.AddComponent<WinAwardBoosterPopup>();
        // The booster page is not built through WinPage and carries its own award item and
        // description.
        var award = Node(booster.transform, "AwardItem").transform;
        Node(award, "BoosterObject");
        Node<Image>(award, "Icon");
        Node<TextMeshProUGUI>(award, "Text");
        Node<TextMeshProUGUI>(booster.transform, "DescriptionText");
        Button(booster.transform, "OK", "OK").onClick.AddPersistentListener(boosterPopup, "OkButtonPressed");
    }

    // The offer's text, its button and the icon that flies to the HUD's counter, shown for their limitation.
    static void ContinueOffer(Transform page, NoMoreMovesPopup popup, string name, LevelData.UsefulStat limitation, IconFlyer.FlyerType type, string text)
    {
        var mask = Node<LimitationMask>(page, name + "Offer", false);
        mask.visibleMask = new[] { limitation };
        Node<TextMeshProUGUI>(mask.transform, "Text").gameObject.AddComponent<DinaLabel>().key = text;
        // The button calls AddExtra plus the name, AddExtraMoves or AddExtraTime, which
        // NoMoreMovesPopup must define under that string.
        Button(mask.transform, "Add" + name, "+" + name).onClick.AddPersistentListener(popup, "AddExtra" + name);
        var flyer = Node<IconUIFlyer>(mask.transform, name + "Flyer");
        flyer.flyerType = type;
        flyer.core = Node<Image>(flyer.transform, "Icon").gameObject;
        // The icon sprite is the lowercased name, moves or time.
        flyer.core.GetComponent<Image>().sprite = Sprite.Blank(name.ToLower());
        // The flyer is also a FlyerTarget of its own type.
        flyer.gameObject.AddComponent<FlyerTarget>().flyerType = type;
        mask.gameObject.SetActive(true);
    }

    /// <summary>
    /// The indicator reads as gained / target: a Gained label with the left key, a literal slash,
    /// and a Target label with the target key, plus Tick and Cross images.
    /// </summary>
    static void LoseIndicator(Transform parent, string left, string target)
    {
        var indicator = Node<LoseTargetIndicator>(parent, "Goal");
        indicator.ImageCompleted = Node(indicator.transform, "Tick", false);
        indicator.ImageUncompleted = Node(indicator.transform, "Cross", false);
        indicator.gainedLabel = Word(indicator.transform, "Gained", left).GetComponent<TextMeshProUGUI>();
        indicator.slashLabel = Node<TextMeshProUGUI>(indicator.transform, "Slash");
        indicator.slashLabel.text = "/";
        indicator.targetLabel = Word(indicator.transform, "Target", target).GetComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Builds a win page with popup T. Items holds GoldAndObject, which has a quest container and
    /// Coins with its Image and Count. Resources holds a Count label for each ResourceNames entry.
    /// T is returned so a caller can add to its page, as the alchemist page does.
    /// </summary>
    static T WinPage<T>(Transform parent, string name) where T : WinAwardPopup
    {
        var page = Page(parent, name, true);
        var popup = page.AddComponent<T>();
        var items = Node(page.transform, "Items").transform;
        var gold = Node(items, "GoldAndObject").transform;
        Node(Node(gold, "QuestObject").transform, "QuestContainer");
        var coins = Node(gold, "Coins").transform;
        Node<Image>(coins, "Image");
        Node<TextMeshProUGUI>(coins, "Count");
        var resources = Node(items, "Resources").transform;
        foreach (var resource in ResourceNames)
            Node<TextMeshProUGUI>(Node(resources, resource).transform, "Count");
        Word(page.transform, "Score", "score");
        // OK calls OkButtonPressed on the typed popup.
        Button(page.transform, "OK", "OK").onClick.AddPersistentListener(popup, "OkButtonPressed");
        return popup;
    }
}
