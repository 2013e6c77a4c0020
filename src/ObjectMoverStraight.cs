/*
 * Flies an object in a straight line to a destination given by a callback. Static methods hide the
 * arc versions through `new`, so calls through this class use these signatures. The routine waits
 * until the destination exists and is active, and it holds the timer while the destination is
 * gone. It also lerps the flyer's UI size toward the destination's when both have RectTransforms.
 * Each frame it either faces the target or resets rotation, then invokes onFinishMoving at the
 * end.
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class ObjectMoverStraight : ObjectMoverArc
{
    public new static void MoveToGameObj(GameObject flyObj, Func<Transform> destFunc, Action<GameObject> onFinishMoving,
        bool lookAtTarget = false, float movingTime = -1f)
    {
        // This CancelWith overload keeps the routine running only while flyObj is non-null. A
        // destroyed flyer compares equal to null under Unity's overloaded equality, so that also
        // stops it.
        Timing.RunCoroutine(
            MoveToGORoutine(flyObj, destFunc, onFinishMoving, lookAtTarget, movingTime)
                .CancelWith(() => flyObj != null));
    }

    public new static IEnumerator<float> MoveToGORoutine(GameObject obj, Func<Transform> destFunc,
        Action<GameObject> onFinishMoving, bool lookAtTarget = false, float movingTime = -1f)
    {
        Transform destinationObj = destFunc();
        while (destinationObj == null || destinationObj.gameObject.activeInHierarchy == false)
        {
            destinationObj = destFunc();
            yield return 0f;
        }

        if (movingTime == -1f)
        {
            movingTime = GetMovingTime(destinationObj, obj.transform);
        }

        FlyParticleBase.CreateAndLaunch(obj, movingTime);
        // Size interpolation is decided once, from the flyer and the first destination found; both
        // must have a RectTransform.
        bool needUIScale = false;
        var finishSize = Vector2.one;
        var startSize = Vector2.one;
        var flyRectTransform = obj.GetComponent<RectTransform>();
        var destRectTransform = destinationObj.GetComponent<RectTransform>();
        if (flyRectTransform && destRectTransform)
        {
            needUIScale = true;
            startSize = flyRectTransform.sizeDelta;
            finishSize = destRectTransform.sizeDelta;
        }

        float timer = 0f;
        var startPos = obj.transform.position;

        while (timer <= 1f)
        {
            // While the destination is missing, the timer is frozen. A replacement's size becomes
            // the new finish size.
            while (destinationObj == null || destinationObj.gameObject.activeInHierarchy == false)
            {
                destinationObj = destFunc();
                if (destinationObj != null && destinationObj.gameObject.activeInHierarchy)
                {
                    destRectTransform = destinationObj.GetComponent<RectTransform>();
                    finishSize = destRectTransform != null ? destRectTransform.sizeDelta : Vector2.one;
                }

                yield return 0f;
            }

            // The destination is re-read each frame while startPos stays fixed, so the path bends
            // toward a moving target.
            Vector3 dest = destinationObj.position;
            timer += Time.deltaTime / movingTime;
            var linePos = Vector3.Lerp(startPos, dest, timer);

            if (lookAtTarget)
            {
                var diff = dest - linePos;
                // Adding 270° points the object's local up axis at the target.
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 270.0f;
                obj.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                Debug.Log($"--------- Look at target");
            }
            else
            {
                obj.transform.rotation = Quaternion.Euler(Vector3.zero);
            }

            if (needUIScale)
            {
                flyRectTransform.sizeDelta = Vector2.Lerp(startSize, finishSize, timer);
            }

            // Lerp clamps timer at 1, so the last frame lands exactly on the destination without a
            // separate snap.
            obj.transform.position = linePos;
            yield return 0f;
        }

        if (onFinishMoving != null)
        {
            onFinishMoving(obj);
        }
    }
}
