/*
 * Relays the given clip name unchanged to the static AudioAssistant.Shot call.
 */
using UnityEngine;

public class AudioEvent : MonoBehaviour
{
    public void SoundShot(string clip)
    {
        AudioAssistant.Shot(clip);
    }
}
