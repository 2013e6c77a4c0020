// The achievements: the player's own (stones destroyed, mine harvests, levels passed, resources
// gained, slot machine plays, boosters) and each world's (every level passed with 1 or 3 stars;
// gates, mines and modern mines), the list page opened from the main menu and the world page with
// its two tabs, opened from the list, the map and the world cards.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Needs MainMenu/Achievements, LevelList/LevelListUI and SelectMap/Cards to exist already
    /// under baseUI, with a UIAssistant on baseUI and an AchievAssistant on assistants.
    /// </summary>
    static void BuildAchievements(GameObject assistants, Transform baseUI)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        var achievs = assistants.GetComponent<AchievAssistant>();
        // Three values, as each Local achievement below also has three aims.
        achievs.localRewards = new[] { 10, 25, 50 };
        // The key gives the texts: "achiev_stone" becomes the title "achiev_stone_title" and the
        // description "achiev_stone_text"; "Stone" goes in as the type parameter.
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.DestroySlotContent, "Stone", "", "achiev_stone", 1, 2, 3);
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.GetMineResources, "", "", "achiev_harvest", 1, 2, 3);
        // Aims need not rise strictly: here they are 3, 3 and 4 levels.
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.PassDiffLevels, "", "", "achiev_levels", 3, 3, 4);
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.CollectResources, "", "", "achiev_resources", 10, 20, 30);
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.UseBandit, "", "", "achiev_bandit", 1, 2, 3);
        Achiev(achievs, achievGlobalTypes.Local, achievTypes.UseBooster, "hammer", "", "achiev_hammer", 1, 2, 3);
        // Worlds 1 and 2 each get five requirements, two for stars and three secondary, so ten
        // world entries join the six Local ones.
        for (int world = 1; world <= 2; world++)
        {
            foreach (var stars in new[] { 1, 3 })
                Achiev(achievs, achievGlobalTypes.WorldPrimary, achievTypes.PassLevelsNTime, stars.ToString(), world.ToString(), "achiev_stars", stars, stars, stars);
            Achiev(achievs, achievGlobalTypes.WorldSecondary, achievTypes.SecBuildAllBuildings, "", world.ToString(), "achiev_gates", 1, 1, 1);
            Achiev(achievs, achievGlobalTypes.WorldSecondary, achievTypes.SecBuildAllMines, "", world.ToString(), "achiev_mines", 1, 1, 1);
            Achiev(achievs, achievGlobalTypes.WorldSecondary, achievTypes.SecModernAllMines, "", world.ToString(), "achiev_modern", 1, 1, 1);
        }

        // The player's list.
        var list = Page(baseUI, "Achievements", true);
        // The popup on the list page is also the target of both World buttons.
        var popup = list.AddComponent<AchievPopUp>();
        popup.ScrollArea = Node(list.transform, "List").transform;
        popup.maskHelper = Node<SpriteAlphaMaskHelper>(list.transform, "Mask", true).gameObject;
        // One cell prefab is built here and reused by the common tab further down.
        popup.AchivCellPrefab = CommonCell();
        Button(list.transform, "World", "World").onClick.AddPersistentListener(popup, "CallMapAchievsWin");
        // ShowPreviousPage does nothing while fewer than two pages are stacked.
        Button(list.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
        Counter(list.transform, "Seeds", "seed", IconFlyer.FlyerType.Gold);
        // The page name here must match the one the list page was made with.
        baseUI.Find("MainMenu").Find("Achievements").GetComponent<Button>().onClick.AddPersistentListener(ui, "ShowPage", "Achievements");

        // A world's page: its own achievements on the first tab, its map's on the second.
        var page = Page(baseUI, "WorldPrimaryAchievements", true);
        var controller = page.AddComponent<AchievPageController>();
        // The controller points at its own page, which gets AchievPageCommonParams on the next
        // line.
        controller.AchievCommonParamsObject = page;
        page.AddComponent<AchievPageCommonParams>();
        var tabs = Node(page.transform, "Tabs");
        controller.buttonsParent = tabs;
        // The group lets only one tab be on at a time.
        var group = tabs.AddComponent<ToggleGroup>();
        var common = TabToggle(tabs.transform, "Common", NotificationCounterNames.AchievementsCommon, group);
        var mapTab = TabToggle(tabs.transform, "Map", NotificationCounterNames.AchievementsMap, group);
        // This is set before the listeners are added, so turning it on here calls no controller
        // method.
        common.isOn = true;
        common.onValueChanged.AddPersistentListener(controller, "AchievCommonButtonPressed");
        mapTab.onValueChanged.AddPersistentListener(controller, "AchievMapButtonPressed");

        var commonPage = Node<Animator>(page.transform, "CommonPage");
        var commonLogic = commonPage.gameObject.AddComponent<AchievCommonTypeLogic>();
        commonLogic.cellParent = Node<GridLayoutGroup>(commonPage.transform, "Grid").transform;
        commonLogic.MaskHelper = Node<SpriteAlphaMaskHelper>(commonPage.transform, "Mask").gameObject;
        // The common tab's cells come from the same prefab as the list's.
        commonLogic.AchivCellPrefab = popup.AchivCellPrefab;
        var mapPage = Node<Animator>(page.transform, "MapPage");
        var mapLogic = mapPage.gameObject.AddComponent<AchievMapTypeLogic>();
        mapLogic.cellParent = Node<GridLayoutGroup>(mapPage.transform, "Grid").transform;
        mapLogic.MaskHelper = Node<SpriteAlphaMaskHelper>(mapPage.transform, "Mask").gameObject;
        // The map tab builds its own cell type, separate from the list cell.
        mapLogic.SubAchivCellPrefab = MapCell();
        Button(page.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var bar = baseUI.Find("LevelList").Find("LevelListUI");
        // The level list bar opens the same world page through the popup's CallMapAchievsWin.
        Button(bar, "WorldAchievements", "Achievements").onClick.AddPersistentListener(popup, "CallMapAchievsWin");
        // Every card is searched, inactive ones included; coming-soon cards get no Info button.
        foreach (var card in baseUI.Find("SelectMap").Find("Cards").GetComponentsInChildren<SelectMapCard>(true))
        {
            if (!card.ComingSoonCard)
                Button(card.transform, "Info", "Info").onClick.AddPersistentListener(card, "InfoPressed");
        }
    }

    static void Achiev(AchievAssistant achievs, achievGlobalTypes global, achievTypes type, string param, string map, string key, params int[] aims)
    {
        // Each call creates its own params array, so no two requirements share an aims array.
        achievs.requirements.Add(new AchievBase.AchieveRequirements
        {
            globalType = global,
            type = type,
            typeParam = param,
            map = map,
            title = key + "_title",
            description = key + "_text",
            aimArray = aims,
        });
    }

    static Toggle TabToggle(Transform parent, string name, NotificationCounterNames badgeName, ToggleGroup group)
    {
        var toggle = Toggle(parent, name);
        toggle.group = group;
        // The label shows the tab's own name, "Common" or "Map".
        Node<TextMeshProUGUI>(toggle.transform, "Label").text = name;
        // WorldNotificationCounter shows the badge's children, here the Dot, only while the world
        // counter of badgeName is 1.
        var badge = Node<WorldNotificationCounter>(toggle.transform, "Badge");
        badge.CounterName = badgeName;
        Node<Image>(badge.transform, "Dot").sprite = Sprite.Blank("badge");
        return toggle;
    }

    /// <summary>A cell of the list: cups of tiers 0 to 3, texts, reward, claim button and progress.</summary>
    static GameObject CommonCell()
    {
        var prefab = GameObject.CreatePrefab("AchievCell", true);
        var cell = prefab.AddComponent<AchieveCommonTypeCell>();
        cell.cupContainer = Node(prefab.transform, "Cups").transform;
        // Four cups, Cup0 to Cup3, one per tier.
        for (int i = 0; i <= 3; i++)
            Node<Image>(cell.cupContainer, "Cup" + i).sprite = Sprite.Blank("cup" + i);
        cell.titleLabel = Node<TextMeshProUGUI>(prefab.transform, "Title");
        cell.descriptionLabel = Node<TextMeshProUGUI>(prefab.transform, "Description");
        cell.rewardPriceBack = Node(prefab.transform, "RewardBack");
        cell.rewardTitleLabel = Node<TextMeshProUGUI>(prefab.transform, "RewardTitle").gameObject;
        // The reward title is the fixed text "Reward".
        cell.rewardTitleLabel.GetComponent<TextMeshProUGUI>().text = "Reward";
        cell.rewardCountLabel = Node<TextMeshProUGUI>(prefab.transform, "Reward").gameObject;
        cell.rewardIcon = Node<Image>(prefab.transform, "RewardIcon").gameObject;
        cell.rewardIcon.GetComponent<Image>().sprite = Sprite.Blank("seed");
        cell.takeRewardBtn = Button(prefab.transform, "Take", "Take");
        cell.completeImage = Node<Image>(prefab.transform, "Complete").gameObject;
        cell.completeImage.GetComponent<Image>().sprite = Sprite.Blank("complete");
        cell.progressBar = Node(prefab.transform, "Progress");
        cell.stem = Node<Image>(cell.progressBar.transform, "Stem").transform;
        // A Filled image lets its fill amount draw part of the bar.
        cell.stem.GetComponent<Image>().type = Image.Type.Filled;
        cell.stemText = Node<TextMeshProUGUI>(cell.progressBar.transform, "StemText");
        return prefab;
    }

    /// <summary>A cell of the map tab: closed, open (tap to claim) or completed, with its progress.</summary>
    static GameObject MapCell()
    {
        var prefab = GameObject.CreatePrefab("AchievMapCell", true);
        // The map cell carries its own Button alongside the AchievMapTypeCell.
        prefab.AddComponent<Button>();
        var cell = prefab.AddComponent<AchievMapTypeCell>();
        cell.Close = Node<Image>(prefab.transform, "Closed").gameObject;
        cell.Close.GetComponent<Image>().sprite = Sprite.Blank("chest_closed");
        cell.Opened = Node<Image>(prefab.transform, "Opened", false).gameObject;
        cell.Opened.GetComponent<Image>().sprite = Sprite.Blank("chest_open");
        cell.Completed = Node<Image>(prefab.transform, "Completed", false).gameObject;
        cell.Completed.GetComponent<Image>().sprite = Sprite.Blank("complete");
        cell.RewardIcon = Node<Image>(prefab.transform, "RewardIcon").gameObject;
        cell.RewardIcon.GetComponent<Image>().sprite = Sprite.Blank("seed");
        cell.stem = Node<Image>(prefab.transform, "Stem").transform;
        // This stem is Filled, like the list cell's, so a fill amount can show progress.
        cell.stem.GetComponent<Image>().type = Image.Type.Filled;
        cell.stemText = Node<TextMeshProUGUI>(prefab.transform, "StemText");
        return prefab;
    }
}
