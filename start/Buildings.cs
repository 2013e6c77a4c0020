// The map's buildings of world 1, each with its box, animator and sign, the item sprites, and the
// pages they open.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] Items = { "seed", "voucher", "wood", "mana", "gem", "life", "goldStage0", "goldStage1", "goldStage2", "goldStage3" };

    static void BuildBuildings(GameObject map, GameObject baseUI, GameObject assistants)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        var sprites = GameObject.CreatePrefab("RewardItemSprites").AddComponent<ItemSprites>();
        sprites.Sprites = System.Array.ConvertAll(Items, item => new ItemSprites.ItemSpriteInfo { ItemID = item, SpriteRef = Sprite.Blank(item) });
        assistants.GetComponent<ContentAssistant>().prefabs.Add(sprites.gameObject);
        var world = map.transform.Find("World1");

        var gift = MapBuilding<BonusBuilding>(world, "Gift", new Vector3(0f, 200f, 0f));
        gift.LevelToActivate.Number = 1;
        gift.itemID = "seed";
        gift.itemCount = 50;
        gift.RewardItems = new[] { new InventoryPrefabItemInfo { ItemID = "seed", Count = 50 } };
        gift.PopupTitle = Fields("gift_title")[0];
        gift.PopupDescription = Fields("gift_text")[0];

        var present = Page(baseUI.transform, "win_Getting_Bonus", true).AddComponent<BonusPresentPopup>();
        Node<TextMeshProUGUI>(present.transform, "TitleText");
        Node<TextMeshProUGUI>(present.transform, "DescriptionText");
        var award = Node(present.transform, "AwardItem").transform;
        Node<Image>(award, "Icon");
        Node<TextMeshProUGUI>(award, "Count");
        Button(present.transform, "Take", "Take").onClick.AddPersistentListener(present, "Purchase");
    }

    static T MapBuilding<T>(Transform location, string name, Vector3 position) where T : Building
    {
        var building = Node<T>(location, name);
        building.transform.position = position;
        building.GetComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
        Node<SpriteRenderer>(building.transform, "Model").sprite = Sprite.Blank(name);
        building.transform.Find("Model").gameObject.AddComponent<Animator>();
        return building;
    }
}
