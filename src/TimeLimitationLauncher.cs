using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// Flies the timer icon from here to the time counter as a timed level starts.
/// </summary>
public class TimeLimitationLauncher : MonoBehaviour
{
    public float flyTime = 0.5f;

    public void MoveToTargetUI(GameObject target, Func<Transform> findTarget, GameObject flyer, Action onFinish)
    {
        flyer.transform.position = transform.position;
        Timing.RunCoroutine(MoveRoutine(findTarget, flyer, onFinish));
    }

    IEnumerator<float> MoveRoutine(Func<Transform> findTarget, GameObject flyer, Action onFinish)
    {
        Vector3 start = flyer.transform.position;
        for (float t = 0f; t < 1f; t += Time.deltaTime / flyTime)
        {
            // The counter is found again each frame, so the icon follows it.
            flyer.transform.position = Vector3.Lerp(start, findTarget().position, t);
            yield return Timing.WaitForOneFrame;
        }
        flyer.transform.position = findTarget().position;
        onFinish();
    }
}
