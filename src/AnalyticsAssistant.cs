using UnityEngine;

/// <summary>
/// Reports the game's events to analytics; here they go to the log.
/// </summary>
public class AnalyticsAssistant : MonoBehaviour
{
    public static AnalyticsAssistant main;

    void Awake()
    {
        main = this;
    }

    public void SetWorldResourceEarnedInMines(string itemId, int amount)
    {
        Debug.LogFormat("Analytics: world {0} mines earned {1} {2}", ProfileAssistant.main.local_profile.CurrentMap, amount, itemId);
    }
}
