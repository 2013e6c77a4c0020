// The boosters: the bar under the field with a button a booster, the logic objects its buttons
// make, their light, help panel and shop pages; the sugar the down booster works on; the level
// popup's start boosters, their effects and the page they fly in from.
using System.Collections.Generic;
using RandomchaosLtd.SAUIM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each of the eight ids gets a bar button and a "win_" shop page. Six of them also get a
    /// "Booster_" logic prefab.
    /// </summary>
    static readonly string[] FieldBoosters = { "spoon", "addLine", "broom", "down", "fire", "volcano", "nuclearBomb", "freezeTime" };
    /// <summary>
    /// The three ids map to the "SU_" effect prefabs and the launchers built in BuildStartBoosters.
    /// </summary>
    static readonly string[] StartBoosters = { "lineBombs", "freezeTime", "nuclearBomb" };
    // Every field object but the time bomb, for the start nuclear bomb's selector.
    static readonly string[] NotTimeBombs = { "SimpleChip", "HLineBomb", "VLineBomb", "FadingChip", "ReduceLimitChip", "SnailChild", "SpecialChip",
        "Plasma", "Ladybird", "BirdHouse", "BombHouse", "Sugar", "Mole", "Stone", "Shell", "Bubble", "Ghost" };

    static void BuildBoosterBar(Transform page, ContentAssistant content, AudioAssistant audio)
    {
        // The session assistant is read from the same object as the content assistant.
        var session = content.GetComponent<SessionAssistant>();
        // Every existing chip info gets a contentName equal to its name. Sugar is added after this
        // loop, so it sets its contentName itself.
        foreach (var info in session.chipInfos)
            info.contentName = info.name;
        // The power-ups fly in as content items named with their colour.
        for (int color = 0; color < Chip.chipTypes.Length; color++)
        {
            // Each colour gets two prefabs named type plus colour name, so there are 2 ×
            // chipTypes.Length prefabs. Each one's chipType on both Chip and AChipBase is the
            // plain type name, and its id is the colour index.
            foreach (var type in new[] { "HLineBomb", "VLineBomb" })
            {
                var prefab = type == "HLineBomb" ? ChipPrefab<HLineBomb>(type + Chip.chipTypes[color]) : ChipPrefab<VLineBomb>(type + Chip.chipTypes[color]);
                var chip = prefab.GetComponent<Chip>();
                chip.chipType = prefab.GetComponent<AChipBase>().ChipType = type;
                chip.id = color;
                content.prefabs.Add(prefab);
            }
        }
        var sugar = ChipPrefab<SugarChip>("Sugar");
        // Sugar is registered both as content and as a chip info. It cannot be matched.
        sugar.GetComponent<SugarChip>().Matchable = false;
        content.prefabs.Add(sugar);
        session.chipInfos.Add(new SessionAssistant.ChipInfo { name = "Sugar", contentName = "Sugar" });
        foreach (var sound in new[] { "AddLineHit", "BDownHit", "FireHit" })
            audio.sounds.Add(AudioClip.Create(sound, 0.2f));

        var list = Node<BoosterList>(page, "Boosters");
        var light = GameObject.CreatePrefab("Backlight", true);
        light.AddComponent<Animator>();
        list.backlightPrefab = light.AddComponent<BoosterBacklight>();
        // One visual prefab is shared by every bar button and by the spoon's logic.
        var visual = BoosterVisual();
        var cut = BoosterLogic<BoosterCut>(content, "spoon");
        cut.spoon = Effect(cut.transform, "Spoon");
        cut.GetComponent<BoosterButton>().visualPart = visual;
        cut.GetComponent<BoosterButton>().boosterItemId = "spoon";
        cut.gameObject.AddComponent<LongPressHandler>();
        // The spoon's selector skips "Stone".
        cut.GetComponent<TargetSelectorBase>().SearchSettings.IgnoreList.Add("Stone");
        var addLine = BoosterLogic<ZXBoosterAddLine>(content, "addLine");
        addLine.directionQuestionAnim = Effect(addLine.transform, "Direction");
        var broom = BoosterLogic<ZXBoosterBroom>(content, "broom");
        // With a null parent, Effect makes a standalone prefab, which the broom, down and fire
        // logic keep as locators.
        broom.broomLocator = Effect(null, "Broom").gameObject;
        // The broom skips the chips and sugar.
        broom.GetComponent<TargetSelectorBase>().SearchSettings.IgnoreList.AddRange(new[] { "SimpleChip", "HLineBomb", "VLineBomb", "FadingChip", "Sugar" });
        BoosterLogic<ZXBoosterDown>(content, "down").downLocator = Effect(null, "Down").gameObject;
        var fire = BoosterLogic<ZXBoosterFire>(content, "fire");
        fire.fireLocator = Effect(null, "Fire").gameObject;
        fire.audioClip = "FireHit";
        // Fire targets at most five objects and volcano at most three.
        fire.GetComponent<TargetSelectorBase>().SearchSettings.MaxCount = 5;
        var volcano = BoosterLogic<ZXBoosterVolcano>(content, "volcano");
        var fireball = GameObject.CreatePrefab("Fireball");
        fireball.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("fireball");
        volcano.fireballsPrefabs.Add(fireball.AddComponent<ThrowSimulationVolcanoFireballs>().gameObject);
        volcano.GetComponent<TargetSelectorBase>().SearchSettings.MaxCount = 3;

        foreach (var id in FieldBoosters)
        {
            var button = Node<Button>(list.transform, id);
            button.gameObject.AddComponent<LongPressHandler>();
            var booster = button.gameObject.AddComponent<BoosterButton>();
            booster.visualPart = visual;
            booster.visualPartIcon = Sprite.Blank("booster_" + id);
            booster.boosterItemId = id;
            // logic_content matches the "Booster_" prefab names that BoosterLogic registers for
            // the six logic boosters. nuclearBomb and freezeTime get no such prefab.
            booster.logic_content = "Booster_" + id;
            Node(button.transform, "Anchor");
        }
        // These two buttons send the "BoosterActivate" message instead. Their logic components are
        // added to the buttons themselves just below.
        foreach (var id in new[] { "nuclearBomb", "freezeTime" })
        {
            var booster = list.transform.Find(id).GetComponent<BoosterButton>();
            booster.type = BoosterButton.BoosterButtonType.Message;
            booster.value = "BoosterActivate";
        }
        list.transform.Find("nuclearBomb").gameObject.AddComponent<ZXBoosterNuclearBomb>();
        list.transform.Find("freezeTime").gameObject.AddComponent<ZXBoosterFreezeTime>();

        var help = Page(page.parent, "MUBoostersHelp", true);
        Node<TextMeshProUGUI>(help.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "boosters_help";
        // The UI assistant is taken from the bar page's parent, which also holds every shop and
        // help page built here.
        var ui = page.parent.GetComponent<UIAssistant>();
        foreach (var id in FieldBoosters)
        {
            var shop = Page(page.parent, "win_" + id, true);
            var icon = Node<SelectedBoosterIcon>(shop.transform, "Icon");
            // Both arrays follow FieldBoosters' order, so entry n of names and entry n of icons
            // belong to the same booster.
            icon.names = FieldBoosters;
            icon.icons = System.Array.ConvertAll(FieldBoosters, x => Sprite.Blank("booster_" + x));
            Node<TextMeshProUGUI>(shop.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "booster_shop";
            Button(shop.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
        }
    }

    // The button's look: icon, lock with its text, and the counter that says Free in a tutorial.
    static GameObject BoosterVisual()
    {
        // The lock's dialog text comes from the key "booster_locked".
        var visual = GameObject.CreatePrefab("BoosterVisual", true);
        Node<Image>(visual.transform, "Icon");
        var locker = Node<Image>(visual.transform, "bg_locked");
        locker.sprite = Sprite.Blank("booster_locked");
        Node<DinaLabel>(locker.transform, "lockDialogText", false).key = "booster_locked";
        Counter(visual.transform);
        return visual;
    }

    static void Counter(Transform parent)
    {
        // This overload builds a button's item counter and the "Free" text. It is used by both
        // BoosterVisual and StartBoosterButton.
        var counter = Node<CounterFreeControl>(parent, "Counter");
        var mask = Node<ItemMask>(counter.transform, "Count");
        mask.itemID = "";
        Node<TextMeshProUGUI>(mask.transform, "Number").gameObject.AddComponent<ItemCounter>().itemID = "";
        Node<TextMeshProUGUI>(counter.transform, "Free", false).text = "Free";
    }

    static T BoosterLogic<T>(ContentAssistant content, string id) where T : IBoosterLogic
    {
        // Each logic prefab is named "Booster_" plus id, has a target selector, and is registered
        // in content before T is added.
        var prefab = GameObject.CreatePrefab("Booster_" + id);
        prefab.AddComponent<TargetSelectorBase>();
        content.prefabs.Add(prefab);
        return prefab.AddComponent<T>();
    }

    static Animation Effect(Transform parent, string name)
    {
        // With a parent, the effect is a child node made with the false flag; without one, it is a
        // standalone prefab. In both cases the clip takes the effect's name and lasts 0.3 s.
        var effect = parent ? Node<Animation>(parent, name, false) : GameObject.CreatePrefab(name).AddComponent<Animation>();
        effect.clip = new AnimationClip(name, 0.3f);
        // AddClip stores the clip under the same name, so it can be played by name.
        effect.AddClip(effect.clip, name);
        return effect;
    }

    static void BuildStartBoosters(Transform popup, Transform baseUI, ContentAssistant content, PoolManager pools)
    {
        // The list is activated only after its tutorials and prefab list are filled in, and the
        // frame likewise after its mask.
        var list = Node<SUBoosterList>(popup, "Boosters", false);
        MapTutorials(list, MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime, MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play);
        // Level 3, played against the clock, gives its first Freeze Time.
        list.tutorials = new List<SUTutorData> { new SUTutorData { boosterID = "freezeTime", tutorLevel = 3, tutorType = MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime } };
        // Each start booster id becomes a button prefab, in StartBoosters order.
        list.boosterPrefabsList = System.Array.ConvertAll(StartBoosters, StartBoosterButton);
        list.gameObject.SetActive(true);
        var frame = Node<TestPrepareMask>(popup, "BoostersFrame", false);
        Node<SoftMaskScript>(frame.transform, "Mask");
        frame.gameObject.SetActive(true);

        var page = Page(baseUI, "SUBoostersOnStartLevel", true);
        var lines = Node<SUBoosterLauncher>(page.transform, "lineBombs");
        lines.BoosterId = "lineBombs";
        // Its flights to the slots take 0.3 s a field unit times this, and a slot is 100 units.
        lines.LaunchTime = 0.01f;
        Node<SUBoosterFreezeTimeLauncher>(page.transform, "freezeTime").BoosterId = "freezeTime";
        var nuclear = Node<SUBoosterLauncher>(page.transform, "nuclearBomb");
        nuclear.BoosterId = "nuclearBomb";
        // The nuclear bomb launcher uses the same launch time as the line bombs.
        nuclear.LaunchTime = 0.01f;
        // The search includes inactive children. Each launcher's prefab name is "SU_" plus its
        // BoosterId, for example "SU_lineBombs", so BoosterId must be set before this loop.
        foreach (var launcher in page.GetComponentsInChildren<SUBoosterLauncher>(true))
        {
            launcher.SUBoosterPrefabName = "SU_" + launcher.BoosterId;
            launcher.gameObject.AddComponent<Image>().sprite = Sprite.Blank("booster_" + launcher.BoosterId);
        }

        var effect = GameObject.CreatePrefab("SU_lineBombs").AddComponent<SUBoosterBase>();
        effect.id = "lineBombs";
        // These names are the chipType strings that BuildBoosterBar gives the line bomb prefabs.
        effect.powerups = new[] { "HLineBomb", "VLineBomb" };
        content.prefabs.Add(effect.gameObject);
        var freeze = GameObject.CreatePrefab("SU_freezeTime").AddComponent<ZXSUBoosterFreezeTime>();
        freeze.id = "freezeTime";
        // The freeze flyer is held by the booster as a prefab with a PoolObject. The nuclear
        // bomb's flyer, by contrast, is added to the pools.
        freeze.flyerUIPrefab = GameObject.CreatePrefab("FreezeTimeUI", true);
        freeze.flyerUIPrefab.AddComponent<Image>().sprite = Sprite.Blank("freeze");
        freeze.flyerUIPrefab.AddComponent<PoolObject>();
        content.prefabs.Add(freeze.gameObject);
        var defuse = GameObject.CreatePrefab("SU_nuclearBomb").AddComponent<ZXSUBoosterNuclearBomb>();
        defuse.id = "nuclearBomb";
        // The selector ignores every listed field object, which leaves the time bomb as its only
        // target.
        defuse.gameObject.AddComponent<TargetSelectorBase>().SearchSettings.IgnoreList.AddRange(NotTimeBombs);
        content.prefabs.Add(defuse.gameObject);
        var flyer = GameObject.CreatePrefab("NuclearBombUI", true);
        flyer.AddComponent<Image>().sprite = Sprite.Blank("nuclearBomb");
        pools.Pools.Add(new PoolManager.PoolPart { Prefab = flyer.AddComponent<PoolObject>(), ObjectCount = 1, AutoCreateTag = PoolManager.PoolType.Game });
    }

    static GameObject StartBoosterButton(string id)
    {
        // The button prefab takes the booster id as its name. Its "Selected" image is made with
        // the false flag.
        var prefab = GameObject.CreatePrefab(id, true);
        prefab.AddComponent<Button>();
        var button = prefab.AddComponent<SUBoosterButton>();
        button.boosterItemId = id;
        button.visualPartIcon = Sprite.Blank("booster_" + id);
        Node<Image>(prefab.transform, "Icon");
        Node<Image>(prefab.transform, "Locked").sprite = Sprite.Blank("booster_locked");
        Node<Image>(prefab.transform, "Selected", false).sprite = Sprite.Blank("booster_selected");
        Counter(prefab.transform);
        return prefab;
    }
}
