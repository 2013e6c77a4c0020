using UnityEngine;

/// <summary>
/// A booster's logic started by its button, which it reports back to.
/// </summary>
public class IBoosterLogicPrimitive : MonoBehaviour
{
    [HideInInspector]
    public BoosterButton boosterButton;

    /// <summary>
    /// The booster was used in the level.
    /// </summary>
    protected void BoosterSuccess()
    {
        if (AnalyticsAssistant.main && AnalyticsAssistant.main.CurrentLevelInfo != null)
        {
            AnalyticsAssistant.main.CurrentLevelInfo.SetBonusesUsed(boosterButton.boosterItemId);
        }
    }
}
