using TMPro;
using UnityEngine;

/// <summary>
/// On the buy-coins page: the seeds still needed for the price that sent the player there.
/// </summary>
public class GoldEnoughCounter : MonoBehaviour
{
    public static int Price;

    public int YouNeed
    {
        get { return Mathf.Max(0, Price - ProfileAssistant.main.local_profile["seed"]); }
    }

    void OnEnable()
    {
        var label = GetComponent<TextMeshProUGUI>();
        if (label)
        {
            label.text = YouNeed.ToString();
        }
    }
}
