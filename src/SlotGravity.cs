using UnityEngine;

/// <summary>
/// The direction chips fall in a slot; a disabled gravity (a block) holds them.
/// </summary>
public class SlotGravity : MonoBehaviour
{
    public Side gravityDirection = Side.Bottom;

    // Set when some slot's gravity changed; the session lets chips fall again.
    public static bool changed;

    public static void Reshading()
    {
        changed = true;
    }
}
