using System;
using UnityEngine;

/// <summary>
/// A booster given for passing a level stage.
/// </summary>
[Serializable]
public class RewardBoosterPrefabInfo
{
    public string BoosterID;
    public Sprite IconSprite;
    public int Stage;
    public int Quantity;
}
