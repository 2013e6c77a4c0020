using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The world map: the location of the current world, its level buttons and the map camera.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public static LevelMap main;

    public Camera mapCamera;
    public Camera fieldCamera;
    public float ZoomMiddle = 5f;

    public List<LevelButton> levelButtons = new List<LevelButton>();

    public MapLocation CurrentLocation { get; private set; }

    void Awake()
    {
        main = this;
    }

    public void Refresh()
    {
        int world = ProfileAssistant.main.local_profile.CurrentMap;
        foreach (var location in GetComponentsInChildren<MapLocation>(true))
        {
            location.gameObject.SetActive(location.world == world);
            if (location.world == world)
            {
                CurrentLocation = location;
            }
        }
        levelButtons = CurrentLocation.GetComponentsInChildren<LevelButton>(true).ToList();
        levelButtons.ForEach(x => x.Refresh());
    }

    void Update()
    {
        if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended)
        {
            return;
        }
        if (!SessionAssistant.main.BaseUI.GetComponent<CanvasGroup>().blocksRaycasts || CPanel.uiAnimation > 0 || UIAssistant.main.GetCurrentPage() != "LevelList")
        {
            return;
        }
        ProcessClick(mapCamera.ScreenToWorldPoint(Input.GetTouch(0).position));
    }

    /// <summary>
    /// Clicks the map object under the point.
    /// </summary>
    public void ProcessClick(Vector2 point)
    {
        var button = levelButtons.FirstOrDefault(x => x.gameObject.activeInHierarchy && x.GetComponent<BoxCollider2D>().bounds.Contains(point));
        if (button)
        {
            button.OnClick();
        }
    }
}
