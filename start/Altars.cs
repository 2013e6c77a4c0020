// World 1's altars (a gift, a quest whose deal sends a stone to the stone altar, a chest, a trader
// and a hermit with a level of its own) and their pages.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds five altars on the given world transform and a page for each. Every altar except the
    /// hermit passes Altar a popup name that equals the name of the Page built right after it (for
    /// example "AltarPresent"). The hermit passes null, and its page is "AltarPlayLevel".
    /// </summary>
    static void BuildAltars(Transform world, Transform baseUI, ContentAssistant content)
    {
        // The shrine's rewards refer to this prefab by its ContentName "AwardItem", and the chest
        // page takes it directly as ItemPrefab. Registering it in content.prefabs is what lets the
        // name-based lookup reach it.
        var item = GameObject.CreatePrefab("AwardItem", true);
        Node<Image>(item.transform, "Icon");
        Node<TextMeshProUGUI>(item.transform, "Count");
        content.prefabs.Add(item);

        // visibleFrom 1 becomes LevelToVisible.Number = 1. The title and text keys come out as
        // "shrine_title" and "shrine_text".
        var shrine = Altar(world, "Shrine", new Vector3(0f, 400f, 0f), "AltarPresent", 1);
        shrine.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "mana", Count = 20, ContentName = "AwardItem" } };
        var present = Page(baseUI, "AltarPresent", true).AddComponent<AltarPresentPopup>();
        AltarTexts(present.transform);
        // The awards container is a child of "AwardContainer" and carries the key "awards". The
        // chest's grid uses the key "resources" instead.
        var awards = Node<ItemUIContainer>(Node(present.transform, "AwardContainer").transform, "Awards");
        awards.Key = "awards";
        // The handler is named by a string, so renaming Purchase or ClosePopup on the popup class
        // is not caught by the compiler.
        Button(present.transform, "Take", "Take").onClick.AddPersistentListener(present, "Purchase");
        Button(present.transform, "Close", "Close").onClick.AddPersistentListener(present, "ClosePopup");

        // MapBuilding gives the stone altar a 150 by 150 box collider and a Model child, the same
        // as the other altars.
        var altarStones = MapBuilding<AltarTeleport>(world, "StoneAltar", new Vector3(450f, 400f, 0f));
        // Fields(...)[0] takes the first entry returned for the key, so the key must yield at
        // least one entry or this indexing throws.
        altarStones.StoneCloud = Fields("stone_arrived")[0];
        var sockets = Node(altarStones.transform, "Sockets").transform;
        Node(Node(sockets, "MoonStone").transform, "Placed", false);
        // The stone is a direct child of the world, not of the altar. It sits 5 units left of and
        // 5 units below the altar at (450, 400), so it is about 7.07 units away.
        var stone = Node<TeleportStone>(world, "MoonStone");
        // The stone's flight grows with distance a tenth of a unit away, so it waits close by.
        stone.transform.position = new Vector3(445f, 395f, 0f);
        stone.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("moon_stone");

        // The quest becomes visible at level 2. Its price is 30 wood, and it has no reward items.
        var quest = Altar(world, "Quest", new Vector3(150f, 400f, 0f), "AltarQuest", 2);
        quest.PriceItems = new[] { new InventoryItemInfo { ItemID = "wood", Count = 30 } };
        // The quest's UnlockModeEvent is the only link from the deal to the stone. It calls the
        // stone's Launch by name.
        quest.UnlockModeEvent.AddPersistentListener(stone, "Launch");
        var questPage = Page(baseUI, "AltarQuest", true).AddComponent<AltarQuestPopup>();
        AltarTexts(questPage.transform);
        var price = Node(questPage.transform, "PriceItem").transform;
        Node<Image>(price, "Icon");
        Node<TextMeshProUGUI>(price, "Count");
        Button(questPage.transform, "Take", "Give").onClick.AddPersistentListener(questPage, "Purchase");
        Button(questPage.transform, "Close", "Close").onClick.AddPersistentListener(questPage, "ClosePopup");

        var chest = Altar(world, "Chest", new Vector3(300f, 600f, 0f), "AltarChest", 2);
        chest.activeState = 5;
        chest.PriceItems = new[] { new InventoryItemInfo { ItemID = "seed", Count = 50 } };
        // Unlike the shrine's reward, these rewards leave ContentName unset. The chest page gets
        // its item prefab through ItemPrefab instead.
        chest.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "gem", Count = 5 }, new InventoryPrefabItemInfo { ItemID = "mana", Count = 10 } };
        // The chest page does not call AltarTexts. It builds its own PriceText, Chest animator and
        // three buttons.
        var chestPage = Page(baseUI, "AltarChest", true).AddComponent<AltarChestPopup>();
        chestPage.ItemPrefab = item;
        var grid = Node<GridLayoutGroup>(chestPage.transform, "Items");
        grid.gameObject.AddComponent<ItemUIContainer>().Key = "resources";
        Node<TextMeshProUGUI>(chestPage.transform, "PriceText");
        Node<Animator>(chestPage.transform, "Chest");
        Button(chestPage.transform, "Open", "Open").onClick.AddPersistentListener(chestPage, "Purchase");
        Button(chestPage.transform, "OK", "OK").onClick.AddPersistentListener(chestPage, "OKButtonPressed");
        Button(chestPage.transform, "Close", "Close").onClick.AddPersistentListener(chestPage, "ClosePopup");

        var trader = Altar(world, "Trader", new Vector3(0f, 600f, 0f), "AltarTrading", 2);
        trader.PriceItems = new[] { new InventoryItemInfo { ItemID = "wood", Count = 20 } };
        trader.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "gem", Count = 3 } };
        var trading = Page(baseUI, "AltarTrading", true).AddComponent<AltarTradingPopup>();
        // The hint is a DinaLabel whose text comes from the key "trader_hint".
        trading.hintText = Node<DinaLabel>(trading.transform, "Hint", false);
        trading.hintText.key = "trader_hint";
        AltarTexts(trading.transform);
        // Both sides get the same three item views, so the loops build 2 × 3 = 6 FlyerTargets.
        // Each view's flyer type is taken from IconFlyer.GetFlyerType for its id.
        foreach (var side in new[] { "AwardContainer", "PriceContainer" })
        {
            var container = Node(trading.transform, side).transform;
            foreach (var id in new[] { "wood", "mana", "gem" })
            {
                var view = Node<FlyerTarget>(container, id);
                view.flyerType = IconFlyer.GetFlyerType(id);
                Node<Image>(view.transform, "Icon").sprite = Sprite.Blank(id);
                Node<TextMeshProUGUI>(view.transform, "Count");
            }
        }
        Node(trading.transform, "NotEnoughResources");
        Node(trading.transform, "TraiderAnchor");
        Button(trading.transform, "Buy", "Trade").onClick.AddPersistentListener(trading, "Purchase");
        Button(trading.transform, "Close", "Close").onClick.AddPersistentListener(trading, "ClosePopup");

        // The hermit passes null as its page. Its popup is built separately under "AltarPlayLevel"
        // below. It becomes visible at level 3 and rewards 40 seed.
        var hermit = Altar(world, "Hermit", new Vector3(150f, 600f, 0f), null, 3);
        hermit.levelNumber = 101;
        hermit.LevelToActivate.Path = 1;
        hermit.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "seed", Count = 40 } };
        // Unlike the other altars, the popup component sits on a child "CharactersLevels" of the
        // page rather than on the page itself. Its texts, containers and buttons are therefore
        // children of that child.
        var play = Node<AltarPlayLevelPopup>(Page(baseUI, "AltarPlayLevel", true).transform, "CharactersLevels");
        AltarTexts(play.transform);
        var award = Node(play.transform, "Award").transform;
        Node(award, "AwardRedChest");
        Node(Node(award, "AwardQuest").transform, "PrefabContainer");
        foreach (var side in new[] { "AwardContainer", "PriceContainer" })
        {
            var container = Node(play.transform, side).transform;
            // The title reads "Reward" for AwardContainer and "Price" for PriceContainer.
            Node<TextMeshProUGUI>(container, "Title").text = side == "AwardContainer" ? "Reward" : "Price";
            // Four setters per side gives 8 in all. Each ItemInfo sets only ItemID, so Count keeps
            // its default.
            foreach (var id in new[] { "seed", "wood", "mana", "gem" })
            {
                var setter = Node<ItemInfoSetter>(container, id);
                setter.ItemInfo = new InventoryItemInfo { ItemID = id };
                Node<TextMeshProUGUI>(setter.transform, "Count");
            }
        }
        Button(play.transform, "Play", "Play").onClick.AddPersistentListener(play, "StartLevel");
        // This page closes through "ClosePage", while the other altar pages use "ClosePopup".
        Button(play.transform, "Close", "Close").onClick.AddPersistentListener(play, "ClosePage");
    }

    /// <summary>
    /// Each altar gets an OpenLevelHelper, the popup page name, and the level from which it is
    /// visible. It also gets title and text keys built from its lowercased name; for example,
    /// "Trader" gives "trader_title" and "trader_text".
    /// </summary>
    static AltarBuilding Altar(Transform world, string name, Vector3 position, string page, int visibleFrom)
    {
        var altar = MapBuilding<AltarBuilding>(world, name, position);
        altar.gameObject.AddComponent<OpenLevelHelper>();
        altar.popupPage = page;
        altar.LevelToVisible.Number = visibleFrom;
        altar.PopupTitle = Fields(name.ToLower() + "_title")[0];
        altar.PopupDescription = Fields(name.ToLower() + "_text")[0];
        return altar;
    }

    /// <summary>
    /// Adds the image parent and the two text labels. These are called on the present, quest,
    /// trader and play pages, but not on the chest page.
    /// </summary>
    static void AltarTexts(Transform page)
    {
        Node(page, "ImageParent");
        Node<TextMeshProUGUI>(page, "TitleText");
        Node<TextMeshProUGUI>(page, "DescriptionText");
    }
}
