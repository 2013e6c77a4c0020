using UnityEngine;

/// <summary>
/// The background of the field for the level about to start.
/// </summary>
public class FieldBackground : MonoBehaviour
{
    public static Sprite background;
}
