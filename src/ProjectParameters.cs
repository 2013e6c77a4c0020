using UnityEngine;

/// <summary>
/// The game's tuning values.
/// </summary>
public class ProjectParameters : MonoBehaviour
{
    public static ProjectParameters main;

    public int lifes_limit_max = 5;
    public int score_additional = 1000;
    public int[] levelStagesGoldRewards = { 10, 20, 30 };
    // Seconds a destroyed chip stays before its slot is free.
    public float chip_destroy_delay = 0.2f;
    // World units between the centres of two slots.
    public float slot_offset = 100f;
    public ComboFeedback.Feedback[] feedbacks = new ComboFeedback.Feedback[0];
    // A mine's full store and the minutes it takes to fill, by mine level.
    public int[] mineLevelRewardCounts = { 180, 250, 350 };
    public float[] mineTimesFilling = { 60f, 50f, 40f };

    void Awake()
    {
        main = this;
    }
}
