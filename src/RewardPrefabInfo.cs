using System;
using UnityEngine;

/// <summary>
/// A reward object given for passing a level stage.
/// </summary>
[Serializable]
public class RewardPrefabInfo
{
    public string Name;
    public GameObject Prefab;
    public int Stage;
}
