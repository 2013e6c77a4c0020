/*
 * Plays one-shots on a single AudioSource by clip name; the mute and volume setters write back to
 * PlayerPrefs, so Start's restore also re-saves them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game's sounds by name through its AudioSource; mute silences them and volume sets
/// their loudness, both saved.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioAssistant : MonoBehaviour
{
    public static AudioAssistant main;

    public List<AudioClip> sounds = new List<AudioClip>();
    // The settings' toggle that shows mute.
    public Toggle muteToggle;
    AudioSource sfx;

    void Awake()
    {
        main = this;
        sfx = GetComponent<AudioSource>();
    }

    void Start()
    {
        // A missing key reads as 0, so a new player starts unmuted at full volume.
        mute = PlayerPrefs.GetInt("Mute") == 1;
        volume = PlayerPrefs.GetFloat("Volume", 1f);
    }

    public bool mute
    {
        get { return sfx.mute; }
        set
        {
            sfx.mute = value;
            PlayerPrefs.SetInt("Mute", value ? 1 : 0);
            if (muteToggle)
                muteToggle.isOn = value;
            // Passing true also finds inactive icons, so hidden ones are updated too.
            foreach (var icon in FindObjectsOfType<MuteIcon>(true))
                icon.UpdateIcon();
        }
    }

    public float volume
    {
        get { return sfx.volume; }
        set
        {
            sfx.volume = value;
            PlayerPrefs.SetFloat("Volume", value);
        }
    }

    public static void Shot(string clip)
    {
        // Before Awake, or for a name that matches no clip, nothing plays.
        if (main == null)
            return;
        var sound = main.sounds.FirstOrDefault(x => x.name == clip);
        if (sound != null)
            main.sfx.PlayOneShot(sound);
    }
}
