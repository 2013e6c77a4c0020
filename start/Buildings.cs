// The map's buildings of world 1, each with its box, animator and sign, the item sprites, and the
// pages they open.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each item id gets a sprite entry of the same name in the content prefab "RewardItemSprites".
    /// </summary>
    static readonly string[] Items = { "seed", "voucher", "wood", "mana", "gem", "life", "goldStage0", "goldStage1", "goldStage2", "goldStage3" };

    static void BuildBuildings(GameObject map, GameObject baseUI, GameObject assistants)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        var sprites = GameObject.CreatePrefab("RewardItemSprites").AddComponent<ItemSprites>();
        sprites.Sprites = System.Array.ConvertAll(Items, item => new ItemSprites.ItemSpriteInfo { ItemID = item, SpriteRef = Sprite.Blank(item) });
        assistants.GetComponent<ContentAssistant>().prefabs.Add(sprites.gameObject);
        // The world transform found here is passed to BuildAltars and BuildTasks. If the map lacks
        // "World1", it is null.
        var world = map.transform.Find("World1");

        // The gift activates at level 1 and gives 50 seed. The seed appears both as itemID and
        // itemCount and as a reward item.
        var gift = MapBuilding<BonusBuilding>(world, "Gift", new Vector3(0f, 200f, 0f));
        gift.LevelToActivate.Number = 1;
        gift.itemID = "seed";
        gift.itemCount = 50;
        gift.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "seed", Count = 50 } };
        gift.PopupTitle = Fields("gift_title")[0];
        gift.PopupDescription = Fields("gift_text")[0];

        // The bridge is visible at level 1 and active at level 4. It costs 100 seed and gives 2
        // vouchers, with RewardLevels "3" and OpenLevelsTo 5.
        var bridge = MapBuilding<OpenLevelBuilding>(world, "Bridge", new Vector3(450f, 200f, 0f));
        bridge.LevelToVisible.Number = 1;
        bridge.LevelToActivate.Number = 4;
        bridge.RewardLevels = new[] { "3" };
        bridge.OpenLevelsTo = 5;
        bridge.PriceItems = new[] { new InventoryItemInfo { ItemID = "seed", Count = 100 } };
        bridge.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "voucher", Count = 2 } };
        Clouds(bridge, "bridge");
        bridge.PopupTitle = Fields("bridge_title")[0];
        Node<SignSprite>(bridge.transform, "Sign", false).gameObject.AddComponent<SpriteRenderer>();
        Node<SpriteRenderer>(bridge.transform.Find("Sign"), "SignImage");
        // Passing true lets the search find the sign even while it is inactive.
        var sign = bridge.GetComponentInChildren<SignSprite>(true);
        sign.SuccessSprite = Sprite.Blank("sign_green");
        sign.WarningSprite = Sprite.Blank("sign_red");

        // The mine skips the Model child. Its models are the content prefabs "MineDefault" and one
        // per resource type, for example "MineWood_New".
        var mine = MapBuilding<MineBuilding>(world, "Mine", new Vector3(150f, 200f, 0f), false);
        mine.LevelToVisible.Number = 2;
        mine.RewardLevels = new[] { "2" };
        mine.EvailableMines = new[] { BuildingResourceType.Wood, BuildingResourceType.Mana };
        Clouds(mine, "mine");
        mine.PopupTitle = Fields("mine_title")[0];
        var content = assistants.GetComponent<ContentAssistant>();
        content.prefabs.Add(MinePrefab("MineDefault"));
        foreach (BuildingResourceType type in System.Enum.GetValues(typeof(BuildingResourceType)))
            content.prefabs.Add(MinePrefab("Mine" + type + "_New"));

        var well = MapBuilding<QuestBuilding>(world, "Well", new Vector3(300f, 200f, 0f));
        well.LevelToVisible.Number = 4;
        well.PopupTitle = Fields("well_title")[0];
        // The well sets only its one-item cloud text itself, while the tower sets only its
        // one-level text.
        well.CloudMessage_OneItem = Fields("well_wanted")[0];
        well.PopupDescription = Fields("well_done")[0];

        var tower = MapBuilding<TravelBuilding>(world, "Traveling", new Vector3(600f, 200f, 0f));
        tower.LevelToVisible.Number = 1;
        tower.LevelToActivate.Number = 1;
        tower.PriceItems = new[] { new InventoryItemInfo { ItemID = "seed", Count = 50 } };
        tower.PopupTitle = Fields("tower_title")[0];
        tower.PopupDescription = Fields("tower_built")[0];
        tower.CloudMessage_OneLevel = Fields("tower_one_level")[0];

        MapTutorials(gift, MapCutScene.MapTutorialType.Tut_BonusClick2Get);
        MapTutorials(mine, MapCutScene.MapTutorialType.Tut_MineCollectWorkers, MapCutScene.MapTutorialType.Tut_MineClick2Build);
        MapTutorials(bridge, MapCutScene.MapTutorialType.Tut_BuildingClick2Buy);

        // These builders share the content assistant and pages. BuildCounters skips flyer prefabs
        // that are already registered, so what it adds depends on what ran before it.
        BuildBuildingPages(baseUI.transform, ui);
        BuildCounters(baseUI.transform, content);
        BuildAltars(world, baseUI.transform, content);
        BuildDailyBonus(baseUI.transform, assistants);
        BuildTasks(assistants, world, baseUI.transform, content);

        // The gift's popup page is "win_Getting_Bonus", with one award icon and count.
        var present = Page(baseUI.transform, "win_Getting_Bonus", true).AddComponent<BonusPresentPopup>();
        Node<TextMeshProUGUI>(present.transform, "TitleText");
        Node<TextMeshProUGUI>(present.transform, "DescriptionText");
        var award = Node(present.transform, "AwardItem").transform;
        Node<Image>(award, "Icon");
        Node<TextMeshProUGUI>(award, "Count");
        Button(present.transform, "Take", "Take").onClick.AddPersistentListener(present, "Purchase");
    }

    static void MapTutorials(Component owner, params MapCutScene.MapTutorialType[] types)
    {
        // Each tutorial type becomes one item, in the order it was passed.
        owner.gameObject.AddComponent<CallMapTutorial>().tutorialArray = System.Array.ConvertAll(types, type => new CallMapTutorial.TutorialItem { tutorialType = type });
    }

    // The building's cloud texts, by keys named after it.
    static void Clouds(Building building, string key)
    {
        // For example, "bridge" yields "bridge_items", "bridge_one_item", "bridge_levels",
        // "bridge_one_level" and "bridge_unavailable".
        building.CloudMessage_Items = Fields(key + "_items")[0];
        building.CloudMessage_OneItem = Fields(key + "_one_item")[0];
        building.CloudMessage_Levels = Fields(key + "_levels")[0];
        building.CloudMessage_OneLevel = Fields(key + "_one_level")[0];
        building.CloudMessage_Unavailable = Fields(key + "_unavailable")[0];
    }

    // A mine's model: its animator and signs.
    static GameObject MinePrefab(string name)
    {
        // The model's sprite takes the prefab's name. The upgrade sign and resource sign are
        // animators of its own.
        var prefab = GameObject.CreatePrefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
        prefab.AddComponent<Animator>();
        Node<Animator>(prefab.transform, "UpgradeSign");
        Node<Animator>(prefab.transform, "ResourceSign");
        return prefab;
    }

    static void BuildBuildingPages(Transform parent, UIAssistant ui)
    {
        // Every page here closes through ui.ShowPreviousPage.
        var buy = Page(parent, "BuyBuilding", true);
        var purchaser = Node<BuildingPurchaser>(buy.transform, "BuyBuildings");
        purchaser.priceLabel = Node<TextMeshProUGUI>(purchaser.transform, "Price");
        purchaser.required = Node(purchaser.transform, "Required", false);
        Node<TextMeshProUGUI>(purchaser.required.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "building_required";
        Button(purchaser.transform, "Buy", "Buy").onClick.AddPersistentListener(purchaser, "Buy");
        Button(buy.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var select = Page(parent, "SelectMine", true);
        var create = select.AddComponent<CreateMinePopup>();
        foreach (BuildingResourceType type in System.Enum.GetValues(typeof(BuildingResourceType)))
            Button(select.transform, type.ToString(), type + " mine").onClick.AddPersistentListener(create, "Build", type.ToString());
        Button(select.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var upgrade = Page(parent, "UpgradeMine", true);
        var upgrader = upgrade.AddComponent<UpgradeMinePopup>();
        foreach (BuildingResourceType type in System.Enum.GetValues(typeof(BuildingResourceType)))
        {
            var models = Node(Node(upgrade.transform, "Upgrade" + type).transform, "Building").transform;
            // Three level images per type, with sprites named, for example, "Wood_mine_1" to
            // "Wood_mine_3".
            for (int level = 1; level <= 3; level++)
                Node<Image>(models, "Level" + level).sprite = Sprite.Blank(type + "_mine_" + level);
        }
        foreach (var label in new[] { "CountFromLabel", "CountToLabel", "PriceLabel" })
            Node<TextMeshProUGUI>(upgrade.transform, label);
        Button(upgrade.transform, "Upgrade", "Upgrade").onClick.AddPersistentListener(upgrader, "UpgradeMine");
        Button(upgrade.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var coins = Page(parent, "win_BuyCoins", true);
        // The "YouNeed" label gets a GoldEnoughCounter.
        Node<TextMeshProUGUI>(coins.transform, "YouNeed").gameObject.AddComponent<GoldEnoughCounter>();
        Button(coins.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var finished = Page(parent, "GameFinished", true);
        Node<TextMeshProUGUI>(finished.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "game_finished";
        Button(finished.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
    }

    static T MapBuilding<T>(Transform location, string name, Vector3 position, bool model = true) where T : Building
    {
        var building = Node<T>(location, name);
        // The position is set in world space. Every building gets a 150 by 150 box collider.
        building.transform.position = position;
        building.GetComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
        if (model)
        {
            // The model is a child named "Model" with the building's name as its sprite, plus an
            // Animator. It is skipped when model is false.
            Node<SpriteRenderer>(building.transform, "Model").sprite = Sprite.Blank(name);
            building.transform.Find("Model").gameObject.AddComponent<Animator>();
        }
        return building;
    }

    /// <summary>The map's item counters, where item icons land, and the icons' prefabs.</summary>
    static void BuildCounters(Transform baseUI, ContentAssistant content)
    {
        // This assumes baseUI already contains "LevelList/LevelListUI"; otherwise Find returns
        // null and the next call throws.
        var bar = baseUI.Find("LevelList").Find("LevelListUI");
        Counter(bar, "Seeds", "seed", IconFlyer.FlyerType.Gold);
        foreach (var resource in new[] { "Wood", "Mana", "Gem" })
            Counter(bar, resource, resource.ToLower(), (IconFlyer.FlyerType)System.Enum.Parse(typeof(IconFlyer.FlyerType), resource));
        var vouchers = Page(baseUI, "LevelListUIVouchers", true);
        Counter(vouchers.transform, "Vouchers", "voucher", IconFlyer.FlyerType.Voucher);
        foreach (var flyer in IconFlyer.FlayerNames)
        {
            // Flyer prefabs already in content are left alone, so each flyer name gets at most one
            // prefab.
            if (content.GetPrefab(flyer.Value))
                continue;
            var prefab = GameObject.CreatePrefab(flyer.Value, true);
            var icon = prefab.AddComponent<IconUIFlyer>();
            icon.SetFlyerType(flyer.Key);
            icon.core = Node<Image>(prefab.transform, "Icon").gameObject;
            icon.core.GetComponent<Image>().sprite = Sprite.Blank(flyer.Key);
            content.prefabs.Add(prefab);
        }
    }

    /// <summary>
    /// The target is tagged "FlyerTarget". Its icon shows the item's sprite, and its count label
    /// gets an ItemCounter for the item and a CounterIncrementer.
    /// </summary>
    static void Counter(Transform parent, string name, string item, IconFlyer.FlyerType type)
    {
        var target = Node<FlyerTarget>(parent, name);
        target.tag = "FlyerTarget";
        target.flyerType = type;
        target.Icon = Node<Image>(target.transform, "Icon").gameObject;
        target.Icon.GetComponent<Image>().sprite = Sprite.Blank(item);
        var label = Node<TextMeshProUGUI>(target.transform, "Count");
        label.gameObject.AddComponent<ItemCounter>().itemID = item;
        label.gameObject.AddComponent<CounterIncrementer>();
        target.Label = label.gameObject;
    }
}
