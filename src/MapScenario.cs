/*
 * Map-targeted scenario step that works through the MapCutScene.main singleton. Init resolves the
 * map camera and stores it in targetObjCamera, which AttuneCamera then gives to the fog mask's
 * MirrorCamera, so Init must run first. ChangeClickableZone unlocks the map, turns off UI clicks
 * and marks targetObj as clickable. ReturnClickableZone undoes the clickable entry and the UI
 * change.
 */
using System.Collections.Generic;
using thelab.core;
using UnityEngine;

public abstract class MapScenarioActionBase
{
    public MapCutScene.MapScenarioData data;
    public GameObject targetPoint;
    public GameObject targetObj;
    public GameObject tutorWin;
    public GameObject CustomUIFog;
    public Camera targetObjCamera;
    public abstract void ChangeClickableZone();
    public abstract void ReturnClickableZone();
    public abstract void Init();

    /// <summary>
    /// Uses whatever targetObjCamera holds when called, null if Init has not run.
    /// </summary>
    public void AttuneCamera() =>
        MapCutScene.main.fogMaskCamera.GetComponent<MirrorCamera>().sourceCamera = targetObjCamera;
    public virtual void MoveCameraToTarget(Callback<Transform> onFinished) { }
}

public class MapScenarioActionMap : MapScenarioActionBase
{
    public override void Init()
    {
        // The search by name runs only while no camera is cached, and a found camera is stored so
        // later actions reuse it.
        if (MapCutScene.main.mapCamera == null)
        {
            GameObject mapCameraObj = GameObject.Find("MapCamera");
            if (mapCameraObj)
            {
                MapCutScene.main.mapCamera = mapCameraObj.GetComponent<Camera>();
            }
        }
        targetObjCamera = MapCutScene.main.mapCamera;
    }
    public override void ChangeClickableZone()
    {
        MapCutScene.main.isMapLocked = false;
        MapCutScene.main.UIClickable(false);
        if (targetObj)
        {
            MapCutScene.main.clickableMapObjList.Add(targetObj);
        }
    }
    public override void ReturnClickableZone()
    {
        // If targetObj was null or never added, the list is left unchanged.
        MapCutScene.main.clickableMapObjList.Remove(targetObj);
        MapCutScene.main.UIClickable(true);
    }
    public override void MoveCameraToTarget(Callback<Transform> onFinished)
    {
        LevelMap.main.GoToTarget(targetObj.transform, -1, onFinished, false, 0f, 0f);
    }
}
