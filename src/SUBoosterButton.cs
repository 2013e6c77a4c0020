using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pre-level booster the player can take into the level.
/// </summary>
public class SUBoosterButton : MonoBehaviour
{
    // Booster ids chosen for the next level.
    public static List<string> bag = new List<string>();

    public static void Reset()
    {
        bag.Clear();
    }
}
