using TMPro;
using UnityEngine;

/// <summary>
/// A level on the map: open up to the profile's last open level, a tap selects it.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class LevelButton : MonoBehaviour
{
    public int path;
    public int levelNumber;
    public int level;
    public GameObject lockObject;

    // The level's number along the levels.
    public int RealLevelNumber
    {
        get { return levelNumber; }
    }

    public bool IsOpen
    {
        get { return levelNumber <= ProfileAssistant.main.local_profile.last_open_level; }
    }

    public void Refresh()
    {
        lockObject.SetActive(!IsOpen);
        GetComponentInChildren<TextMeshProUGUI>(true).text = levelNumber.ToString();
    }

    public void OnClick()
    {
        if (IsOpen)
        {
            Level.LoadLevel(level);
        }
    }
}
