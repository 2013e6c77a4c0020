using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sprites by item id, kept as a content prefab.
/// </summary>
public class ItemSprites : MonoBehaviour
{
    public ItemSpriteInfo[] Sprites = new ItemSpriteInfo[0];

    /// <summary>
    /// The sprite of an item in the game's item sprites.
    /// </summary>
    public static Sprite FindSprite(string itemId)
    {
        var sprite = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites.FirstOrDefault(x => x.ItemID == itemId);
        return sprite != null ? sprite.SpriteRef : null;
    }

    [Serializable]
    public class ItemSpriteInfo
    {
        public string ItemID;
        public Sprite SpriteRef;
    }
}
