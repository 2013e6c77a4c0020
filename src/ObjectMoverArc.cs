/*
 * Static helpers that fly objects along sideways-bowed arcs. Field moves (MoveToSlot,
 * MoveObjToObj) run in world space. In those, the arc's side offset eases up over the first 60% of
 * the flight and back down over the last 40%, and ArcDirection picks the side facing the border
 * farthest from the path's midpoint. MoveToGORoutine follows a destination supplied by a callback
 * and re-queries it whenever it is missing or inactive. It can first run staged start animations,
 * then arcs in screen space while scaling the flyer. LaunchToTaskPanel spawns a pooled UI flyer
 * and either launches it or defers it until its target exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Berry.Utils;
using MEC;
using UnityEngine;

public class ObjectMoverArc : MonoBehaviour {

    /// <summary>
    /// Returns immediately. Gravity on the target slot's chip is switched off here and switched
    /// back on by the routine just before the slot is occupied.
    /// </summary>
    public static void MoveToSlot(FieldObject obj, Slot targetSlot, float timeScale = 1f, Action<FieldObject, Slot> onFinish = null)
    {

        if (targetSlot.chip && targetSlot.chip.logic.Gravity)
        {
            targetSlot.chip.gravity = false;
        }

        Timing.RunCoroutine(MoveToSlotRoutine(obj, targetSlot, timeScale, onFinish));
    }

    /// <summary>
    /// Flight time comes from distance; onFinish runs after the object has been snapped onto the
    /// destination.
    /// </summary>
    public static void MoveObjToObj(Transform sourceTransform, Transform desTransform, float timeScale = 1f, Action onFinish = null)
    {
        Timing.RunCoroutine(MoveObjToObjRoutine(sourceTransform, desTransform, timeScale, onFinish));
    }

    private static IEnumerator<float> MoveToSlotRoutine(FieldObject obj, Slot targetSlot, float timeScale, Action<FieldObject, Slot> onFinish)
    {
        // Sort order is raised for the flight and lowered again two seconds after landing by
        // RestoreSpriteOrder.
        var orderChanger = obj.GetComponent<SpriteSortOrderChanger>();
        if(orderChanger) orderChanger.IncreaseOrder();

        // For chips, physics is turned off during the flight and turned back on after landing.
        var chip = obj as AChipBase;
        if (chip != null)
        {
            chip.chip.activePhysics = false;
        }

        yield return Timing.WaitUntilDone(MoveObjToObjRoutine(obj.transform, targetSlot.transform, timeScale));

        // The delayed order restore is cancelled with the object, so a destroyed object is never
        // touched.
        if (orderChanger) Timing.RunCoroutine(RestoreSpriteOrder(orderChanger).CancelWith(obj.gameObject));

        var anim = obj.GetComponent<FieldObjectAnimation>();
        if (anim)
        {
            anim.Play("MovingEnd");
        }

        if (obj is AChipBase)
        {
            chip.chip.activePhysics = true;
        }

        if (targetSlot.chip && targetSlot.chip.logic.Gravity)
        {
            targetSlot.chip.gravity = true;
        }
        // The slot is occupied only after gravity has been restored and the landing animation has
        // started.
        targetSlot.OccupyByObject(obj, true);

        if (onFinish != null)
        {
            onFinish(obj, targetSlot);
        }
    }

    private static IEnumerator<float> RestoreSpriteOrder(SpriteSortOrderChanger orderChanger)
    {
        yield return Timing.WaitForSeconds(2f);
        orderChanger.DecreaseOrder();
    }

    /// <summary>
    /// The duration is distance × 0.3 × timeScale; for example, a distance of 4 at timeScale 1
    /// gives 1.2 seconds.
    /// </summary>
    private static IEnumerator<float> MoveObjToObjRoutine(Transform sourceTransform, Transform desTransform, float timeScale, Action onFinish = null)
    {
        float dist = (desTransform.position - sourceTransform.position).magnitude;

        float time = dist * 0.15f * 2f * timeScale;

        FlyParticleBase.CreateAndLaunch<FlyToChipParticle>(sourceTransform.gameObject, time);

        float timer = 0f;
        var startPos = sourceTransform.position;
        var dest = desTransform.position;
        // The peak side offset is a quarter of the distance, so a distance of 4 bows out by 1
        // unit.
        float height = (dest - startPos).magnitude * 0.25f;

        int dir = ArcDirectionField(startPos, dest);

        while (timer <= 1f)
        {
            timer += Time.deltaTime / time;
            // The destination is re-read every frame so a moving target is tracked, while the
            // start point and arc height stay fixed.
            dest = desTransform.position;
            Vector3 linePos = Vector3.LerpUnclamped(startPos, dest, timer);
            // Rotating v by 90° counterclockwise gives a perpendicular. Reversing v for dir > 0
            // flips the arc to the other side, and dir 0 bows to the left of travel.
            Vector3 v = dir > 0 ? startPos - dest : dest - startPos;
            var PlusVert = new Vector3(-v.y, v.x, v.z).normalized;
            // Timer 0.3 gives easeOutCubic(0.5) on the rising side, and timer 0.8 gives
            // easeOutCubic(0.5) on the falling side. At timer 1 the argument is 0.
            float htimer = (timer < 0.6f) 
                ?                       EasingFunctions.easeOutCubic(timer / 0.6f) 
                : EasingFunctions.easeOutCubic((1f - timer) / 0.4f);
                
            Vector3 newV = linePos + PlusVert * Mathf.Lerp(0f, height, htimer);

            sourceTransform.position = newV;
            yield return 0f;
        }

        // resync position
        sourceTransform.position = dest;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    public static void MoveToGameObj(GameObject flyObj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, Vector3 scale = default(Vector3),
        float scalePart = -1, float movingTime = -1f, MoveAnimationParameters[] startAnimationParameters = null)
    {
        // The flight is cancelled with flyObj, so a destroyed flyer never reaches onFinishMoving.
        Timing.RunCoroutine(MoveToGORoutine(flyObj, destFunc, onFinishMoving, lookAtTarget, scale, scalePart, movingTime, startAnimationParameters).CancelWith(flyObj));
    }

    public static void MoveToGameObjWithHanging(GameObject flyObj, Func<Transform> destFunc, Action<GameObject> onFinishMoving, bool lookAtTarget = false, Vector3 scale = default(Vector3),
    float scalePart = -1, float movingTime = -1f)
    {
       // Runs the same routine as MoveToGameObj, only without start animation stages.
       Timing.RunCoroutine(MoveToGORoutine(flyObj, destFunc, onFinishMoving, lookAtTarget, scale, scalePart, movingTime).CancelWith(flyObj));
    }

    /// <summary>
    /// movingTime -1 means it is derived from distance. A negative scalePart interpolates UI
    /// sizeDelta over the whole flight. A positive scalePart lerps localScale to scaleTo over that
    /// fraction of the flight; for example, 0.5 finishes scaling halfway.
    /// </summary>
    public static IEnumerator<float> MoveToGORoutine(GameObject obj, Func<Transform> destFunc, Action<GameObject> onFinishMoving,
         bool lookAtTarget = false, Vector3 scaleTo = default(Vector3), float scalePart = -1,
         float movingTime = -1f, MoveAnimationParameters[] startAnimationParameters = null)
    {
        RectTransform flyRectTransform = obj.GetComponent<RectTransform>();

        Transform destinationObj = destFunc();
        // Nothing starts, not even the particle, until destFunc yields an active transform.
        while (destinationObj == null || destinationObj.gameObject.activeInHierarchy == false)
        {
            destinationObj = destFunc();
            yield return 0f;
        }
        RectTransform destRectTransform = destinationObj.GetComponent<RectTransform>();
        if (movingTime == -1f)
        {
            movingTime = GetMovingTime(destinationObj, obj.transform);
        }
        float allMovingTime = 0f;
        // Each stage gets fresh random values, and the particle's lifetime covers the stage times
        // plus the arc time.
        if (startAnimationParameters != null)
        {
            foreach (var parameters in startAnimationParameters)
            {
                parameters.Init();
            }
            allMovingTime += startAnimationParameters.Sum(x => x.AnimTime);        
        }
        allMovingTime += movingTime;
        FlyParticleBase.CreateAndLaunch(obj, allMovingTime);

        if (startAnimationParameters != null)
        {
            foreach (var animParams in startAnimationParameters)
            {
                // For UI destinations, lengths scale with the longer screen side over 600. On a
                // 1200 px screen this factor is 2, so a MoveLength of 50 moves 100 px. Otherwise
                // the computed point is converted to screen space through the field camera.
                var screenFactor = destRectTransform != null ? Mathf.Max(Screen.width, Screen.height) / 600f : 1f;
                var dest = FlyerHelper.PointOnCircle(obj.transform.position, 
                           animParams.MoveLength * screenFactor, animParams.Angle);
                dest = destRectTransform != null ? dest : SessionAssistant.main.FieldCamera.WorldToScreenPoint(dest);
                var startScale = new Vector3(animParams.StartScale, animParams.StartScale, animParams.StartScale);
                // Each stage eases scale from StartScale back to the object's current scale. It is
                // skipped when the two are already equal.
                var endScale = obj.transform.localScale;
                var animTimer = 0f;
                var startPos = obj.transform.position;
                // Each stage moves linearly from where the previous stage ended, lasting AnimTime
                // seconds.
                while (animTimer <= 1f)
                {
                    animTimer += Time.deltaTime / animParams.AnimTime;
                    obj.transform.position = Vector3.LerpUnclamped(startPos, dest, animTimer);
                    if(startScale != endScale) 
                        obj.transform.localScale = Vector3.LerpUnclamped(startScale, endScale, EasingFunctions.easeOutCubic(animTimer));
                    yield return 0f;
                }
            }
        }
        
        
        
        float timer = 0f;
        var arcStart = obj.transform.position;
        // arcDest is in screen space in both cases: either a UI position or a world position
        // projected by the field camera.
        var arcDest = destRectTransform != null ? destinationObj.position : SessionAssistant.main.FieldCamera.WorldToScreenPoint(destinationObj.position);
        // This is a flatter arc than the field version: 15% of the distance instead of 25%.
        float height = (arcDest - arcStart).magnitude * 0.15f;

        int dir = ArcDirectionScreen(arcStart, arcDest);
        
        var localScale = obj.transform.localScale;
        var localScaleDest = scaleTo;
        
        var startUIScale = flyRectTransform != null ? flyRectTransform.sizeDelta : Vector2.one;
        var destUIScale = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;

        while (timer <= 1f)
        {
            // If the destination disappears mid-flight, the timer stops advancing until destFunc
            // returns an active transform. Its RectTransform and size are then refreshed.
            while (destinationObj == null || 
                destinationObj.gameObject.activeInHierarchy == false)
            {
                destinationObj = destFunc();
                if (destinationObj == null || destinationObj.gameObject.activeInHierarchy == false) 
                {
                    yield return 0f;
                    continue;
                }
                destRectTransform = destinationObj.GetComponent<RectTransform>();
                destUIScale = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;
                yield return 0f;
            }
            
            arcDest = destRectTransform != null ? destinationObj.position : SessionAssistant.main.FieldCamera.WorldToScreenPoint(destinationObj.position);
            timer += Time.deltaTime / movingTime;
            float timerScale = timer / scalePart;
            Vector3 linePos = Vector3.Lerp(arcStart, arcDest, timer);
            if (scalePart < 0 && destRectTransform != null && flyRectTransform) flyRectTransform.sizeDelta = Vector2.Lerp(startUIScale, destUIScale, timer);
            // After timer passes scalePart, the scale simply stays at scaleTo.
            if (timerScale <= 1 && scalePart > 0) obj.transform.localScale = Vector3.Lerp(localScale, localScaleDest, timerScale);
            Vector3 v = dir > 0 ? arcStart - arcDest : arcDest - arcStart;
            var PlusVert = new Vector3(-v.y, v.x, v.z).normalized;
            float htimer = (timer < 0.6f) 
                ?                       EasingFunctions.easeOutCubic(timer / 0.6f) 
                : EasingFunctions.easeOutCubic((1f - timer) / 0.4f);
            Vector3 newV = linePos + PlusVert * Mathf.Lerp(0f, height, htimer);
            
            obj.transform.position = newV;

            if (lookAtTarget)
            {
                Vector3 diff = arcDest - obj.transform.position;
                // Rotation is updated only while both the x and y gaps exceed 10 units. Otherwise
                // the last rotation is kept.
                if (Mathf.Abs(diff.x) > 10 && Mathf.Abs(diff.y) > 10)
                {
                    // Adding 270° turns the object so its local up axis points along diff.
                    float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 270.0f;
                    obj.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                }
            }


            yield return 0f;
        }

        if (onFinishMoving != null)
        {
            onFinishMoving(obj);
        }
    }

    /// <summary>
    /// World-space objects take one second per unit of distance. For UI objects the factor is 1.2
    /// divided by the longer screen side. On a 1200 px screen this gives 0.001, so 600 px takes 0.6
    /// seconds, and crossing the full longer side always takes 1.2 seconds.
    /// </summary>
    public static float GetMovingTime(Transform destTransform, Transform sourceTransform)
    {
        float dist = (destTransform.position - sourceTransform.position).magnitude;
        float screenSpaceFactor = 1f;
        if (sourceTransform.GetComponent<RectTransform>())
        {
            var maxScreenResolution = Mathf.Max(Screen.width, Screen.height);
            screenSpaceFactor = 600f / maxScreenResolution * 0.002f;
        }
        float time = dist * screenSpaceFactor;
        return time;
    }

    // Считаем границы поля в Mover space
    private static int ArcDirectionField(Vector3 startPos, Vector3 endPos)
    {
        // The bounding box is the component-wise min and max of every slot's localPosition.
        var leftBottom = new Vector2(float.MaxValue, float.MaxValue); // Most left bottom point
        var rightTop = new Vector2(float.MinValue, float.MinValue); // MOst right top point
        foreach (var slot in Slot.all.Values)
        {
            leftBottom = Vector2.Min(slot.transform.localPosition, leftBottom);
            rightTop = Vector2.Max(slot.transform.localPosition, rightTop);
        }
        int dir = ArcDirection(startPos, endPos, leftBottom, rightTop);
        return dir;
    }

    private static int ArcDirectionScreen(Vector3 startPos, Vector3 endPos)
    {
        var leftBottom = new Vector2(0f, 0f);// Most left bottom point
        // The screen bounds run from the origin to the current pixel size.
        var rightTop = new Vector2(Screen.width, Screen.height); // MOst right top point
        int dir = ArcDirection(startPos, endPos, leftBottom, rightTop);
        return dir;
    }

    //В какую точку должна выгибаться параболра
    // 1 - вверх
    // -1 - вниз
    private static int ArcDirection(Vector3 startPos, Vector3 endPos, Vector2 leftBottom, Vector2 rightTop)
    {       
        // Summing absolute values gives the extent of a box that spans the origin, or the far edge
        // for a box that starts at zero.
        float width = Mathf.Abs(leftBottom.x) + Mathf.Abs(rightTop.x);
        float height = Mathf.Abs(leftBottom.y) + Mathf.Abs(rightTop.y);

        var midPoint = Vector2.Lerp(startPos, endPos, 0.5f);

        // Keys are each border's distance from the midpoint as a fraction of width or height.
        // Sorted ascending, the last entry is the farthest border point. On equal distances the
        // border added first keeps the key.
        var lengthToBorder = new SortedDictionary<float, Vector2>();

        // On a 1000×500 screen with midpoint (200, 250), left gives 0.2, right 0.8, bottom 0.5 and
        // top 0.5. The right border point (1000, 250) wins.
        float len = (midPoint.x - leftBottom.x)/width;
        lengthToBorder.Add(len, new Vector2(leftBottom.x, midPoint.y));

        len = (rightTop.x - midPoint.x)/width;
        if (!lengthToBorder.ContainsKey(len)) lengthToBorder.Add(len, new Vector2(rightTop.x, midPoint.y));

        len = (midPoint.y - leftBottom.y)/height;
        if(!lengthToBorder.ContainsKey(len)) lengthToBorder.Add(len, new Vector2(midPoint.x, leftBottom.y));
        
        len = (rightTop.y - midPoint.y)/height;
        if(!lengthToBorder.ContainsKey(len)) lengthToBorder.Add(len, new Vector2(midPoint.x, rightTop.y));
        

        var vector = lengthToBorder.Last().Value;
        // The resulting dir makes the movers bow the arc toward this farthest border point, into
        // the side with more room.
        int dir = VectorWhere(startPos, endPos, vector);
        return dir;
    }

    private static int VectorWhere(Vector2 startPoint, Vector2 endPoint, Vector2 point)
    {
        // This is the 2D cross product of (end − start) with (point − start), with z dropped by
        // the Vector2 conversion. With start (0,0), end (1,0) and point (0,1) it is 1, which
        // returns -1.
        float where = (endPoint.x - startPoint.x) * (point.y - startPoint.y) - (endPoint.y - startPoint.y) * (point.x - startPoint.x);
        if (where > 0) {
            return -1;
        }
        if (where < 0) {
            return 1;
        }
        return 0;
        
    }

    /// <summary>
    /// Spawns a pooled flyer at the screen projection of startObjectPosition and hands it the start
    /// animation stages. It launches at once if targetName is found under FieldUISingleton.
    /// Otherwise, including when there is no FieldUISingleton, it waits for the target to appear.
    /// Always returns true.
    /// </summary>
    public static bool LaunchToTaskPanel(string objectName, string targetName, Vector2 startObjectPosition, 
        ImageToSpriteSizeFitter sizeFitter, MoveAnimationParameters[] startAnimationParameters)
    {
        var fieldUiParent = FieldUISingleton.main != null ? FieldUISingleton.main.transform : null;
        bool isShowing = fieldUiParent && fieldUiParent.FindDeepChild(targetName);

        var newFlyObj = PoolManager.main.GetObject(objectName);
        var startPos = SessionAssistant.main.FieldCamera.WorldToScreenPoint(startObjectPosition);
        if (sizeFitter) sizeFitter.FitSize(newFlyObj.GetComponent<RectTransform>());
        newFlyObj.transform.position = startPos;
        var flyer = newFlyObj.GetComponent<FieldObjectUIFlyer>();
        flyer.StartMoveAnimations = startAnimationParameters;
        if (isShowing) flyer.Launch(targetName, fieldUiParent);
        else flyer.ChangeValueWhenTargetAppears(targetName, fieldUiParent);

        return true;
    }
}
