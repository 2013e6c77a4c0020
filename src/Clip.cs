using System;
using UnityEngine;

/// <summary>
/// An animation clip under the name the code plays it by.
/// </summary>
[Serializable]
public class Clip
{
    public string name;
    public AnimationClip clip;
}
