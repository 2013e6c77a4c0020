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

    void Awake()
    {
        main = this;
    }
}
