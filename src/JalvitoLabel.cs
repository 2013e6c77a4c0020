using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// A label that shows named game values (words) through its format, kept up to date.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class JalvitoLabel : MonoBehaviour
{
    // Value sources by name; their owners register them.
    public static Dictionary<string, Func<string>> words = new Dictionary<string, Func<string>>();

    [Serializable]
    public class Mask
    {
        public string value;
    }

    public List<Mask> masks = new List<Mask>();
    public string format = "{0}";
    // Refreshed every frame; else only on Init and UpdateLabel.
    public bool update;

    public void Init()
    {
        UpdateLabel();
    }

    void OnEnable()
    {
        UpdateLabel();
    }

    void Update()
    {
        if (update)
        {
            UpdateLabel();
        }
    }

    public void UpdateLabel()
    {
        if (masks.All(x => words.ContainsKey(x.value)))
        {
            GetComponent<TextMeshProUGUI>().text = string.Format(format, masks.Select(x => (object)words[x.value]()).ToArray());
        }
    }
}
