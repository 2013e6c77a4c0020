using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameCoreLogic.Model.Board.Base;
using thelab.core;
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
    // Seconds of a camera move or zoom when the caller gives none.
    public float moveTime = 0.5f;

    public List<LevelButton> levelButtons = new List<LevelButton>();
    public List<Building> mapBuildings = new List<Building>();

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
            // Every world of the map gets its record, locked until opened.
            var record = ProfileAssistant.main.local_profile.worlds[location.world];
            location.gameObject.SetActive(location.world == world);
            if (location.world == world)
            {
                CurrentLocation = location;
            }
        }
        levelButtons = CurrentLocation.GetComponentsInChildren<LevelButton>(true).ToList();
        levelButtons.ForEach(x => x.Refresh());
        mapBuildings = CurrentLocation.GetComponentsInChildren<Building>(true).ToList();
        if (TasksAssistant.main)
        {
            TasksAssistant.main.CreateTasks();
        }
        // A won level's buildings are checked when its win page closes.
        bool winPageWaits = MapEventAssistant.main.queue.Exists(x => x.name == MapEventNames.RewardLevelCommonWindow);
        foreach (var building in mapBuildings)
        {
            if (!building.Initialized)
            {
                building.Initialize();
            }
            if (!winPageWaits)
            {
                building.CheckState();
            }
        }
    }

    void Update()
    {
        if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended)
        {
            return;
        }
        if (!ZXInteraction.GlobalInteraction || CPanel.uiAnimation > 0 || UIAssistant.main.GetCurrentPage() != "LevelList")
        {
            return;
        }
        ProcessClick(mapCamera.ScreenToWorldPoint(Input.GetTouch(0).position));
    }

    /// <summary>
    /// Moves the map camera over the target (offset in screen parts), then calls onArrive.
    /// </summary>
    public void GoToTarget(Transform target, float time = -1, Callback<Transform> onArrive = null, bool instantly = false, float screenOffsetX = 0f, float screenOffsetY = 0f)
    {
        Vector3 size = new Vector3(Screen.width, Screen.height, 0f);
        Vector3 to = target.position - Vector3.Scale(new Vector3(screenOffsetX, screenOffsetY, 0f), size);
        to.z = mapCamera.transform.position.z;
        StartCoroutine(Move(instantly ? 0f : time, t =>
        {
            mapCamera.transform.position = Vector3.Lerp(mapCamera.transform.position, to, t);
        }, () =>
        {
            if (onArrive != null)
            {
                onArrive(target);
            }
        }));
    }

    // Stops the camera's moves and zooms.
    public void DisableMovingToTarget()
    {
        StopAllCoroutines();
    }

    public void ZoomToValue(float zoom, Action onDone = null, float time = -1)
    {
        StartCoroutine(Move(time, t => mapCamera.orthographicSize = Mathf.Lerp(mapCamera.orthographicSize, zoom, t), onDone));
    }

    // Steps toward the end each frame; step(1) lands on it.
    IEnumerator Move(float time, Action<float> step, Action onDone)
    {
        float left = time < 0 ? moveTime : time;
        while (left > Time.deltaTime)
        {
            step(Time.deltaTime / left);
            left -= Time.deltaTime;
            yield return null;
        }
        step(1f);
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// Clicks the level button or building under the point.
    /// </summary>
    public void ProcessClick(Vector2 point)
    {
        var hit = CurrentLocation.GetComponentsInChildren<BoxCollider2D>().FirstOrDefault(x => x.bounds.Contains(point));
        if (!hit || (MapCutScene.main && !MapCutScene.main.CanClickMapObj(hit.gameObject)))
        {
            return;
        }
        var building = hit.GetComponent<Building>();
        Action<Transform> click = x =>
        {
            if (building)
            {
                building.OnClick();
            }
            else
            {
                hit.GetComponent<LevelButton>().OnClick();
            }
        };
        if (MapCutScene.isPlaying)
        {
            MapCutScene.main.ElementClicked(hit.transform, click);
        }
        else
        {
            click(hit.transform);
        }
    }
}
