using System;
using UnityEngine;

/// <summary>
/// Sprites by item id, kept as a content prefab.
/// </summary>
public class ItemSprites : MonoBehaviour
{
    public ItemSpriteInfo[] Sprites = new ItemSpriteInfo[0];

    [Serializable]
    public class ItemSpriteInfo
    {
        public string ItemID;
        public Sprite SpriteRef;
    }
}
