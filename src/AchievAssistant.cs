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

    /// <summary>
    /// Adds to the progress of the achievements of that kind, kept in the profile.
    /// </summary>
    public void ChangeAchievState(achievGlobalTypes global, achievTypes type, string typeParam, string map = "", int add = 1)
    {
        ProfileAssistant.main.local_profile.achievProgress[string.Format("{0}_{1}_{2}_{3}", global, type, typeParam, map)] += add;
    }
}
