using UnityEngine;

/// <summary>
/// The achievements of each world.
/// </summary>
public class AchievAssistant : MonoBehaviour
{
    public static AchievAssistant main;

    public int worldToShow = 1;

    void Awake()
    {
        main = this;
    }

    public void CreateAndCheckAchievsForWorldById(int world)
    {
        worldToShow = world;
    }
}
