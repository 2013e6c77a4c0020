using UnityEngine;

/// <summary>
/// Reports the game's events to analytics; here they go to the log.
/// </summary>
public class AnalyticsAssistant : MonoBehaviour
{
    public static AnalyticsAssistant main;

    /// <summary>
    /// What the player did in the level played.
    /// </summary>
    public class LevelInfo
    {
        public void SetBonusesUsed(string id)
        {
            Debug.LogFormat("Analytics: level {0} bonus used {1}", LevelProfile.main.level, id);
        }
    }

    public LevelInfo CurrentLevelInfo = new LevelInfo();

    void Awake()
    {
        main = this;
    }

    public void SetWorldResourceEarnedInMines(string itemId, int amount)
    {
        Debug.LogFormat("Analytics: world {0} mines earned {1} {2}", ProfileAssistant.main.local_profile.CurrentMap, amount, itemId);
    }
}
