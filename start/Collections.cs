// The collections album: world 1's residents as characters, its gate and well as buildings and a
// boulder as an obstacle, each with its picture; the album page with a tab of cards for each kind,
// opened from the map, and the page of one item.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Tags world 1's buildings for the collection, builds the album and item pages, and puts the
    /// album's button on the map's LevelListUI. The world must already hold children named Shrine,
    /// Quest, Chest, Trader, Hermit, Bridge and Well, each with a Building, and baseUI must hold
    /// LevelList/LevelListUI. If one is missing, Find returns null and the chained call throws.
    /// </summary>
    static void BuildCollections(Transform world, Transform baseUI)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        foreach (var name in new[] { "Shrine", "Quest", "Chest", "Trader", "Hermit" })
            Collectable(world.Find(name).GetComponent<Building>(), BuildingType.Character, NotificationCounterNames.CollectionsCharactersPanel);
        foreach (var name in new[] { "Bridge", "Well" })
            Collectable(world.Find(name).GetComponent<Building>(), BuildingType.Building, NotificationCounterNames.CollectionsBuildingsPanel);
        // The boulder is the one collectable created here rather than found, placed by MapBuilding
        // at 900, 900.
        var boulder = MapBuilding<Building>(world, "Boulder", new Vector3(900f, 900f, 0f));
        boulder.PopupTitle = Fields("boulder_title")[0];
        Collectable(boulder, BuildingType.Obstacle, NotificationCounterNames.CollectionsObstaclesPanel);

        var page = Page(baseUI, "Collections", true);
        var tabs = Node(page.transform, "Tabs");
        var controller = page.AddComponent<CollectionsPageController>();
        controller.buttonsParent = tabs;
        controller.CollectionsCommonParamsObject = page;
        controller.ItemPrefab = CollectionCard();
        var tabController = page.AddComponent<TabController>();
        // kinds and badges are parallel arrays: index i ties a tab button, its badge, its page and
        // the ShowTab argument together. For i = 1 the button is Buildings, it calls ShowTab with
        // 1, the page is BuildingsPage, and that page calls BuildingsOnPrepare and BuildingsOnShow
        // on the controller. The controller must have methods with exactly those names.
        var kinds = new[] { "Characters", "Buildings", "Obstacles" };
        var badges = new[] { NotificationCounterNames.CollectionsCharactersPanel, NotificationCounterNames.CollectionsBuildingsPanel, NotificationCounterNames.CollectionsObstaclesPanel };
        for (int i = 0; i < kinds.Length; i++)
        {
            var button = Button(tabs.transform, kinds[i], kinds[i]);
            button.onClick.AddPersistentListener(tabController, "ShowTab", i.ToString());
            var badge = Node<WorldNotificationCounter>(button.transform, "Badge");
            badge.CounterName = badges[i];
            Node<Image>(badge.transform, "Dot").sprite = Sprite.Blank("badge");
            var tab = Node<TabPage>(page.transform, kinds[i] + "Page");
            tab.NotificationName = badges[i];
            tab.TabButton = button.gameObject;
            Node<GridLayoutGroup>(tab.transform, "Grid");
            tab.OnPrepare.AddPersistentListener(controller, kinds[i] + "OnPrepare");
            tab.OnShow.AddPersistentListener(controller, kinds[i] + "OnShow");
            // Pages are added in the same order as the ShowTab indices that the buttons pass.
            tabController.Pages.Add(tab);
        }
        Button(page.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
        // The map button opens the page by the name Collections, the same name Page was given
        // above.
        Button(baseUI.Find("LevelList").Find("LevelListUI"), "Collections", "Collections").onClick.AddPersistentListener(ui, "ShowPage", "Collections");

        var item = Page(baseUI, "win_CollectionItem", true);
        var itemPopup = item.AddComponent<WinCollectionItemPopup>();
        itemPopup.Title = Node<TextMeshProUGUI>(item.transform, "Title");
        itemPopup.Description = Node<TextMeshProUGUI>(item.transform, "Description");
        itemPopup.ImageContainer = Node(item.transform, "Image").transform;
        Button(item.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
    }

    /// <summary>The building in the common collection, with its picture; its badge rises when it unlocks.</summary>
    static void Collectable(Building building, BuildingType type, NotificationCounterNames badge)
    {
        var attributes = building.gameObject.AddComponent<BuildingAttributes>();
        // Every collectable shares CollectionsPageController.CollectionKey. buildKey is the
        // GameObject's name, so renaming an object in the world changes its key.
        attributes.collectionKey = CollectionsPageController.CollectionKey;
        attributes.buildKey = building.name;
        attributes.buildType = type;
        building.gameObject.AddComponent<WorldNotifCountChangerCollect>().CounterName = badge;
        var picture = GameObject.CreatePrefab(building.name + "Picture", true);
        picture.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f);
        var image = Node<Image>(picture.transform, "Image");
        // The sprite name uses the building name in lowercase: Well gives picture_well.
        image.sprite = Sprite.Blank("picture_" + building.name.ToLower());
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f);
        building.PopupImage = picture;
    }

    /// <summary>A card: title, picture frame, the lock that plays its unlock, and the lock's cloud text.</summary>
    static GameObject CollectionCard()
    {
        var prefab = GameObject.CreatePrefab("CollectionCard", true);
        var card = prefab.AddComponent<CollectionOnPageItem>();
        var animation = prefab.AddComponent<Animation>();
        // The clips are stored on the card and added to the Animation under their own names, so
        // the card can play them by name.
        card.UnlockingAnim = new AnimationClip("Unlocking", 0.5f);
        card.LockedClickAnim = new AnimationClip("LockedClick", 0.2f);
        animation.AddClip(card.UnlockingAnim, card.UnlockingAnim.name);
        animation.AddClip(card.LockedClickAnim, card.LockedClickAnim.name);
        prefab.AddComponent<Button>().onClick.AddPersistentListener(card, "OnClick");
        Node<TextMeshProUGUI>(prefab.transform, "Title");
        var frame = Node(prefab.transform, "Picture");
        frame.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        card.imageContainer = frame.transform;
        // The Locked overlay has its own Button routed to OnLockClick, separate from the card-wide
        // OnClick above.
        var locked = Node<Button>(prefab.transform, "Locked", false);
        locked.onClick.AddPersistentListener(card, "OnLockClick");
        Node<Image>(locked.transform, "Lock").sprite = Sprite.Blank("lock");
        card.LockText = Node<DinaLabel>(locked.transform, "LockText", false);
        card.LockText.key = "collection_locked";
        Node(prefab.transform, "Anchor");
        return prefab;
    }
}
