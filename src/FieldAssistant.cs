using UnityEngine;

/// <summary>
/// Builds and runs the field of the chosen level.
/// </summary>
public class FieldAssistant : MonoBehaviour
{
    public static FieldAssistant main;

    void Awake()
    {
        main = this;
    }

    public void StartLevel()
    {
        Debug.Log("StartLevel " + LevelProfile.main.level);
    }
}
