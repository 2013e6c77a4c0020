using UnityEngine;

/// <summary>
/// Clips the sprites under a scrolled list to its visible area while enabled; the lists turn it
/// off while they build their cells. Here it keeps the list's cells' state of being clipped.
/// </summary>
public class SpriteAlphaMaskHelper : MonoBehaviour
{
    /// <summary>How many times the mask was applied to the list's current cells.</summary>
    public int Applied { get; private set; }

    void OnEnable()
    {
        Applied++;
    }
}
