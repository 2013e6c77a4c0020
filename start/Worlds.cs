// World selection (a card per world, the vouchers page and its pages), the travel timer and the
// worlds list on the map page, and the map tutorials' fog, windows and steps.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Everything built here hangs off pages already under baseUI: the Worlds button, travel timer
    /// and world dropdown go on LevelList/LevelListUI, and BuildMapTutorial at the end also needs
    /// LevelSelectedPopup. The win_UseVouchers page is created before that call because
    /// BuildMapTutorial looks up its FreeTravel button.
    /// </summary>
    static void BuildWorlds(GameObject baseUI, GameObject map)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        var list = baseUI.transform.Find("LevelList").Find("LevelListUI");
        Button(list, "Worlds", "Worlds").onClick.AddPersistentListener(ui, "ShowPage", "SelectMap");
        var timer = Node<WorldTravelTimer>(list, "TravelTimer");
        // This name must equal the clip name registered on the next line.
        timer.ShowAnimationName = "Show";
        timer.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("Show", 0.2f), "Show");
        Node<TextMeshProUGUI>(timer.transform, "Time");
        var dropdown = Node<TMP_Dropdown>(list, "WorldsList");
        dropdown.template = Node<RectTransform>(dropdown.transform, "Template", false);
        var item = Node<WorldsDropDownItem>(dropdown.template, "Item");
        item.dropdown = dropdown;
        // TMP_Dropdown makes each option by cloning the template's item and expects that item to
        // carry a Toggle. itemText is the label it fills with each option's text.
        item.gameObject.AddComponent<Toggle>();
        dropdown.itemText = Node<TextMeshProUGUI>(item.transform, "ItemLabel");
        // Two options, matching the two worlds that get playable cards in the loop below.
        dropdown.AddOptions(new List<string> { "1", "2" });

        var select = Page(baseUI.transform, "SelectMap", false);
        select.AddComponent<SelectMap>();
        var cards = Node(select.transform, "Cards").transform;
        var look = CardLook();
        // Worlds 1 and 2 give cards named World1 and World2. World 3 gives the ComingSoon card
        // with ComingSoonCard set. Every card, ComingSoon included, gets the same children and a
        // MapName key built from its number, so world 3 reads Map3_MapName.
        for (int world = 1; world <= 3; world++)
        {
            var card = Node<SelectMapCard>(cards, world < 3 ? "World" + world : "ComingSoon", false);
            // All cards share the one controller from CardLook, whose states show and hide
            // children by the names Locked, Play and LockedTimer created below.
            card.gameObject.AddComponent<Animator>().runtimeAnimatorController = look;
            card.ComingSoonCard = world == 3;
            var name = Node<TextMeshProUGUI>(card.transform, "MapName").gameObject.AddComponent<DinaLabel>();
            name.key = "Map" + world + "_MapName";
            var locked = Button(card.transform, "Locked", "Locked");
            locked.onClick.AddPersistentListener(card, "LockPressed");
            card.Locked = locked.gameObject;
            card.LockedTimer = Node(card.transform, "LockedTimer");
            Node<TextMeshProUGUI>(card.LockedTimer.transform, "TimerText");
            var play = Button(card.transform, "Play", "Play");
            play.onClick.AddPersistentListener(card, "LoadMap");
            card.Play = play.gameObject;
            card.gameObject.SetActive(true);
        }
        Button(select.transform, "Back", "Back").onClick.AddPersistentListener(ui, "ShowPage", "LevelList");

        var vouchers = Page(baseUI.transform, "win_UseVouchers", false);
        vouchers.AddComponent<UseVouchersPopup>();
        var purchaser = vouchers.AddComponent<BerryStorePurchaserVoucher>();
        var free = Button(vouchers.transform, "FreeTravel", "Travel free");
        free.gameObject.AddComponent<ObjectActiveValue>().ActiveValue = true;
        free.onClick.AddPersistentListener(vouchers.GetComponent<UseVouchersPopup>(), "FreeTraveling");
        // One click on FreeTravel calls both the popup's FreeTraveling and the purchaser's Travel.
        // BuildMapTutorial later adds a third listener, ElementClicked, to the same button.
        free.onClick.AddPersistentListener(purchaser, "Travel");
        var buy = Button(vouchers.transform, "Buy", "Buy travel");
        buy.gameObject.AddComponent<ObjectActiveValue>().ActiveValue = false;
        buy.onClick.AddPersistentListener(purchaser, "Purchase");
        // The only tutorial this popup calls is Tut_FreeTraveling, the first step in
        // BuildMapTutorial's list, whose target name is this page's FreeTravel button.
        Node<CallMapTutorial>(vouchers.transform, "Tutorial").tutorialArray = new[]
        {
            new CallMapTutorial.TutorialItem { tutorialType = MapCutScene.MapTutorialType.Tut_FreeTraveling },
        };
        Button(vouchers.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var blocked = Page(baseUI.transform, "Cloud_BlockMap", true);
        Node<TextMeshProUGUI>(blocked.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "map_blocked";
        Button(blocked.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var finished = Page(baseUI.transform, "MapTravelingFinished", true);
        Node<TextMeshProUGUI>(finished.transform, "DescriptionText").gameObject.AddComponent<DinaLabel>().key = "map_travel_finished";
        Button(finished.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        BuildMapTutorial(baseUI, map);
    }

    // A card's states: Locked while locked, Play while open, the timer while open for a time.
    static RuntimeAnimatorController CardLook()
    {
        // States are picked by their enteredBy string. The three card states use "State=" followed
        // by the MapCardState value as an int; the others use plain names. UnlockedTemporally
        // differs from Unlocked only in leaving LockedTimer untouched, and Unlocking does the
        // same. TimerShow and TimerHide touch nothing but LockedTimer.
        var look = new RuntimeAnimatorController();
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "State=" + (int)MapCardState.Locked, shown = new[] { "Locked" }, hidden = new[] { "Play", "LockedTimer" } });
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "State=" + (int)MapCardState.Unlocked, shown = new[] { "Play" }, hidden = new[] { "Locked", "LockedTimer" } });
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "State=" + (int)MapCardState.UnlockedTemporally, shown = new[] { "Play" }, hidden = new[] { "Locked" } });
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "Unlocking", shown = new[] { "Play" }, hidden = new[] { "Locked" } });
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "TimerShow", shown = new[] { "LockedTimer" } });
        look.states.Add(new RuntimeAnimatorController.State { enteredBy = "TimerHide", hidden = new[] { "LockedTimer" } });
        return look;
    }

    /// <summary>
    /// Builds the cut scene: a 1920 by 1080 Back layer tagged BaseUIBack, the MapCutScene with its
    /// cameras, the fog mask on the map and the fog over the UI, a Continue button, and one hint
    /// window per step. The scene is switched on only at the end, after the popup's Play button,
    /// every start booster and FreeTravel have been wired to ElementClicked.
    /// </summary>
    static void BuildMapTutorial(GameObject baseUI, GameObject map)
    {
        var back = Node(baseUI.transform, "Back");
        back.tag = "BaseUIBack";
        back.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        var cut = Node<MapCutScene>(baseUI.transform, "MapTutorial", false);
        cut.mapCamera = map.GetComponent<LevelMap>().mapCamera;
        // One camera, created here, is given to both the LevelMap and the cut scene.
        cut.fieldCamera = map.GetComponent<LevelMap>().fieldCamera = Node<Camera>(map.transform, "FieldCamera");
        cut.fogMaskCamera = Node<MirrorCamera>(map.transform, "FogMaskCamera").GetComponent<Camera>();
        cut.fogMask = Node(map.transform, "FogMask", false);
        Node<SpriteRenderer>(cut.fogMask.transform, "black").sprite = Sprite.Blank("black");
        Node(cut.fogMask.transform, "FogAlphaSetup");
        cut.mask = Node<MirrorTransform>(cut.fogMask.transform, "Mask").gameObject;
        var quad = GameObject.CreatePrefab("FogQuad");
        quad.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("fog_hole");
        quad.AddComponent<FogOfWarAlphaPositioner>();
        cut.fogAlphaQuadPrefab = quad;
        cut.UIFog = Node<MirrorTransform>(cut.transform, "UIFog", false).gameObject;
        cut.UIFog.AddComponent<MirrorUIToUIScale>();
        Node<Image>(cut.UIFog.transform, "Dim").sprite = Sprite.Blank("fog");
        cut.continueButton = Button(cut.transform, "Continue", "Continue");
        cut.continueButton.onClick.AddPersistentListener(cut, "Continue");
        // Target names match objects built elsewhere: FreeTravel is the vouchers page's button,
        // and Mine and Bridge are the names the tasks use. Tut_SelectSecondMap and
        // Tut_LevSelPopUp_Play have no name; the latter is given its target as a transform below.
        cut.mapTutorDataList = new List<MapCutScene.MapScenarioData>
        {
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_FreeTraveling, MapCutScene.MapTutCameraType.UI, "FreeTravel", "tut_free_travel"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_SelectSecondMap, MapCutScene.MapTutCameraType.UI, "", "tut_second_map"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_FirstLevel, MapCutScene.MapTutCameraType.Map, "Level1", "tut_first_level"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_BonusClick2Get, MapCutScene.MapTutCameraType.Map, "Gift", "tut_bonus"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_MineCollectWorkers, MapCutScene.MapTutCameraType.Map, "Mine", "tut_mine_workers"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_MineClick2Build, MapCutScene.MapTutCameraType.Map, "Mine", "tut_mine_build"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_BuildingClick2Buy, MapCutScene.MapTutCameraType.Map, "Bridge", "tut_building_buy"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_LevSelPopUp_FreezeTime, MapCutScene.MapTutCameraType.UI, "freezeTime", "tut_freeze_time"),
            TutorialStep(cut, MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play, MapCutScene.MapTutCameraType.UI, "", "tut_play"),
        };
        // The level popup's Play and start boosters end their steps when clicked.
        var popup = baseUI.transform.Find("LevelSelectedPopup");
        // Count - 1 picks Tut_LevSelPopUp_Play only while it is the last step in the list. A step
        // added after it would receive the Play transform instead.
        cut.mapTutorDataList[cut.mapTutorDataList.Count - 1].tutorTargetObjTransform = popup.Find("Play");
        popup.Find("Play").GetComponent<Button>().onClick.AddPersistentListener(cut, "ElementClicked");
        // Every prefab in the booster list gets the listener. An empty list adds none, so the
        // popup's boosters must be set up before this runs.
        foreach (var booster in popup.Find("Boosters").GetComponent<SUBoosterList>().boosterPrefabsList)
            booster.GetComponent<Button>().onClick.AddPersistentListener(cut, "ElementClicked");
        baseUI.transform.Find("win_UseVouchers").Find("FreeTravel").GetComponent<Button>().onClick.AddPersistentListener(cut, "ElementClicked");
        cut.gameObject.SetActive(true);
    }

    /// <summary>
    /// Makes one step's hint window: created inactive under the cut scene, named after the step
    /// type with Hint appended, and holding a Text child whose label key is text. For example,
    /// Tut_FirstLevel gives a window Tut_FirstLevelHint labelled tut_first_level. The returned data
    /// ties the type, camera, target name and window together.
    /// </summary>
    static MapCutScene.MapScenarioData TutorialStep(MapCutScene cut, MapCutScene.MapTutorialType type, MapCutScene.MapTutCameraType camera, string target, string text)
    {
        var window = Node<Animator>(cut.transform, type + "Hint", false);
        Node<TextMeshProUGUI>(window.transform, "Text").gameObject.AddComponent<DinaLabel>().key = text;
        return new MapCutScene.MapScenarioData { tutorName = type, tutorCameraType = camera, tutorTargetObjName = target, tutorWind = window.transform };
    }
}
