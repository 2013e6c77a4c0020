using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cell of the field, keyed by its coordinate in all; folder holds the field's slots.
/// </summary>
public class Slot : MonoBehaviour
{
    public static Dictionary<int2, Slot> all = new Dictionary<int2, Slot>();
    public static Transform folder;
}
