using thelab.core;
using UnityEngine;

/// <summary>
/// A map tutorial step on a UI element: the map is locked and only the UI takes the tap.
/// </summary>
public class MapScenarioActionUI : MapScenarioActionBase
{
    public override void Init()
    {
        targetObjCamera = MapCutScene.main.fieldCamera;
    }

    public override void ChangeClickableZone()
    {
        MapCutScene.main.isMapLocked = true;
        MapCutScene.main.UIClickable(true);
    }

    public override void ReturnClickableZone()
    {
        MapCutScene.main.isMapLocked = false;
    }

    // The UI does not move: the step goes on at once.
    public override void MoveCameraToTarget(Callback<Transform> onFinished)
    {
        onFinished(targetObj.transform);
    }
}
