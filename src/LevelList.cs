using UnityEngine;

/// <summary>
/// The map page: shows the level map of the current world.
/// </summary>
public class LevelList : MonoBehaviour
{
    void OnEnable()
    {
        LevelMap.main.Refresh();
    }

    public static void ShowPage(bool immediate = false)
    {
        UIAssistant.main.ShowPage("LevelList", immediate, false);
    }

    public void LoadMap(int world)
    {
        ProfileAssistant.main.local_profile.CurrentMap = world;
        ProfileAssistant.main.SaveUserInventory();
        LevelMap.main.Refresh();
        ShowPage();
    }
}
