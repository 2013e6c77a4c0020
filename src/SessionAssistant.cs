using System;
using UnityEngine;

/// <summary>
/// The session of play: the level list it returns to and the UI it runs over.
/// </summary>
public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;

    public GameObject BaseUI;
    public LevelList levelList;

    [Serializable]
    public class ChipInfo
    {
        public string name;
        public bool color;
    }

    void Awake()
    {
        main = this;
    }
}
