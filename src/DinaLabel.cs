using TMPro;
using UnityEngine;

/// <summary>
/// A label whose text comes from the localization by key.
/// </summary>
public class DinaLabel : MonoBehaviour
{
    public string key;
    public bool update = true;

    void OnEnable()
    {
        if (update)
        {
            UpdateLabel();
        }
    }

    public string GetText()
    {
        return LocalizationAssistant.main[key];
    }

    public void UpdateLabel()
    {
        var label = GetComponent<TextMeshProUGUI>();
        if (label)
        {
            label.text = GetText();
        }
    }
}
