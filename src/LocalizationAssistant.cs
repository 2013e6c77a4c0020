using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from the "Localization" text asset; a missing key reads as itself.
/// </summary>
public class LocalizationAssistant : MonoBehaviour
{
    public static LocalizationAssistant main;

    public TextAsset texts;
    Dictionary<string, string> values = new Dictionary<string, string>();

    void Awake()
    {
        main = this;
        if (texts != null)
            values = JsonConvert.DeserializeObject<Dictionary<string, string>>(texts.text);
    }

    public string this[string key]
    {
        get
        {
            string value;
            return values.TryGetValue(key, out value) ? value : key;
        }
    }
}
