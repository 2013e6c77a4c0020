using UnityEngine;

/// <summary>
/// Clips the sprites of a scrolled list's cells to the list's visible area while enabled; the
/// lists turn it off while they build their cells and on once the cells stand. Sprites here are
/// drawn by no one, so only its enabled state is kept.
/// </summary>
public class SpriteAlphaMaskHelper : MonoBehaviour
{
}
