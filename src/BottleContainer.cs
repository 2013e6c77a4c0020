/*
 * Holds the bottle objects that the win popup shows and launches by stage.
 */
using System;
using UnityEngine;

public class BottleContainer : MonoBehaviour
{
    public GameObject[] Bottles;

    [Serializable]
    public class BottleData
    {
        public GameObject BottleObject;
        public float Multiplier;
    }
}
