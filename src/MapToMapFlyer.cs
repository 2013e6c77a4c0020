/*
 * Flies a prefab instance with a hop: the root object carries the travel, while the child core
 * made by CreateFlyer rises and falls so the path arcs. Launch flies to the parent's origin, and
 * LaunchToUITarget flies toward a field-camera target and then runs a callback.
 */
using UnityEngine;

public class MapToMapFlyer : ObjectFlyer
{
    public GameObject core;
    public float offsetHeight = 2f;
    public float flyTime = 0.5f;

    public static MapToMapFlyer CreateFlyer(GameObject prefab)
    {
        GameObject flyerObj = new GameObject();
        var coreObj = GameObject.Instantiate(prefab, flyerObj.transform);
        var flyer = flyerObj.AddComponent<MapToMapFlyer>();
        flyer.core = coreObj;

        coreObj.transform.localPosition = Vector3.zero;

        return flyer;
    }

    public override void Launch()
    {
        if (!target)
            return;

        // The core rises offsetHeight in the first quarter and drops the same amount over the
        // rest, ending at its starting local height.
        iTween.MoveBy(core, iTween.Hash("y", offsetHeight, "time", flyTime * 0.25f, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveBy(core, iTween.Hash("y", -offsetHeight, "delay", flyTime * 0.25f, "time", flyTime * 0.75f, "easeType", iTween.EaseType.easeInCubic));
        iTween.ScaleFrom(core, iTween.Hash("scale", Vector3.zero, "time", 0.1f, "easeType", iTween.EaseType.linear));

        // iTween calls Finish when the move ends; the core shrinks over the last 20% of flyTime,
        // which is 0.4 s to 0.5 s by default.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "time", flyTime, "islocal", true, "easeType", iTween.EaseType.easeInOutCubic, "onComplete", "Finish"));
        iTween.ScaleTo(core, iTween.Hash("scale", Vector3.zero, "delay", flyTime * 0.8f, "time", flyTime - flyTime*0.8f, "easeType", iTween.EaseType.linear));
    }

    public void LaunchToUITarget(Transform targ, System.Action action)
    {
        target = targ;
        mFinishAction = action;

        flyTime = 1f;

        
        Camera MapCamera = GameObject.Find("MapCamera").GetComponent<Camera>();
        Camera FieldCamera = GameObject.Find("FieldCamera").GetComponent<Camera>();
        
        // The target point goes to the screen through the field camera and back into the world
        // through the map camera.
        Vector3 currentPos = FieldCamera.WorldToScreenPoint(target.TransformPoint(Vector3.zero));
        Vector3 finishPos = MapCamera.ScreenToWorldPoint(currentPos);
        
        iTween.MoveBy(core, iTween.Hash("y", offsetHeight, "time", flyTime * 0.25f, "easeType", iTween.EaseType.easeOutQuad));
        iTween.MoveBy(core, iTween.Hash("y", -offsetHeight, "delay", flyTime * 0.25f, "time", flyTime * 0.75f, "easeType", iTween.EaseType.easeInCubic));
        iTween.MoveTo(this.gameObject, iTween.Hash("position", finishPos, "time", flyTime, "easeType", iTween.EaseType.easeInOutQuad));
        // After the move, a 0.1 s fade ends in LaunchToUITargetFinished, which runs the stored
        // action and then destroys the flyer.
        iTween.FadeTo(this.gameObject, iTween.Hash("delay", flyTime, "time", 0.1, "alpha", 0d, "onComplete", "LaunchToUITargetFinished"));
    }

    void LaunchToUITargetFinished()
    {
        if (mFinishAction != null)
            mFinishAction();

        CleanUp();
    }
}
