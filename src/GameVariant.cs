using UnityEngine;

/// <summary>
/// The settings of this build of the game.
/// </summary>
public class GameVariant : MonoBehaviour
{
    public static GameVariant main;

    public bool InfinityLife;
    // A game of one map: its pages leave out what lists the worlds (the achievement page's tabs).
    public bool OneMapGame;
    public AssetsPathType AssetsBundlesType = AssetsPathType.Local;
    // Seed multipliers of the alchemist's bottles by stage.
    public float[] stageMultipliers = { 1f, 1.5f, 2f, 3f, 4f };

    void Awake()
    {
        main = this;
    }

    public float GetStageMultiplier(int stage)
    {
        return stageMultipliers[Mathf.Clamp(stage, 0, stageMultipliers.Length - 1)];
    }
}
