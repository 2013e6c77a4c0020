using UnityEngine;

/// <summary>
/// A sound of the game's sound list, played on call.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public string clip;

    public void Play()
    {
        AudioAssistant.Shot(clip);
    }
}
