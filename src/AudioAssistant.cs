using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name through its AudioSource; mute silences them and is saved.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioAssistant : MonoBehaviour
{
    public static AudioAssistant main;

    public List<AudioClip> sounds = new List<AudioClip>();
    AudioSource sfx;

    void Awake()
    {
        main = this;
        sfx = GetComponent<AudioSource>();
    }

    void Start()
    {
        mute = PlayerPrefs.GetInt("Mute") == 1;
    }

    public bool mute
    {
        get { return sfx.mute; }
        set
        {
            sfx.mute = value;
            PlayerPrefs.SetInt("Mute", value ? 1 : 0);
            foreach (var icon in FindObjectsOfType<MuteIcon>(true))
                icon.UpdateIcon();
        }
    }

    public static void Shot(string clip)
    {
        if (main == null)
            return;
        var sound = main.sounds.FirstOrDefault(x => x.name == clip);
        if (sound != null)
            main.sfx.PlayOneShot(sound);
    }
}
