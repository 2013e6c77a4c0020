using UnityEngine;

/// <summary>
/// The map of one world, holding its level buttons.
/// </summary>
public class MapLocation : MonoBehaviour
{
    public int world = 1;
    public Sprite background;
}
