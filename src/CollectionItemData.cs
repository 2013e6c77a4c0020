using System;

/// <summary>
/// A collection card's record in the profile: the state the player has seen it in (Locked at
/// first).
/// </summary>
[Serializable]
public class CollectionItemData
{
    public CollectionItemCardState State { get; set; }
}
