/*
 * Animates a reward icon in screen space from its source to a UI target in two phases. First it
 * pops out beside the source, then it flies to the target while fading, and then it calls Finish.
 * Both phases re-read the source and target positions every frame, so the icon follows them if
 * they move.
 */
using System.Collections.Generic;
using Berry.Utils;
using MEC;
using UnityEngine;

public class IconUIFlyer : IconFlyer
{
    protected override void SetTargetPosition()
    {
        Transform targetTransform = flyerTarget.Icon != null ? flyerTarget.Icon.transform : flyerTarget.transform;
        mTargetPosition = targetTransform.position;
    }
    public override Vector3 GetStartPosition()
    {
        // The order of preference is the source's UI transform, then the source projected through
        // the map camera, then the stored start position.
        Vector3 pos = mStartPosition;

        if (mFlyerSourceUITransform)
            pos = mFlyerSourceUITransform.position;
        else if (flyerSource)
            pos = LevelMap.main.mapCamera.WorldToScreenPoint(flyerSource.transform.TransformPoint(Vector3.zero));

        return pos;
    }

    protected override IEnumerator<float> StartLaunchWithHangingRoutine(Vector3 hangPos)
    {
        DecrementSourceLabel();
        transform.localScale = Vector3.zero;

        yield return Timing.WaitForSeconds(Random.Range(0f, 0.5f));

        Animation anim = core.GetComponent<Animation>();
        if (anim)
            anim.Play("flyer_present");

        // Hang phase: easeBackOut overshoots the hang offset before settling, while the scale
        // grows from zero to one.
        float time = flyTime1; // hanging
        float timer = 0f;
        while (timer <= 1f)
        {
            timer += Time.deltaTime / time;
            var start = GetStartPosition();
            var dest = start + mHangPosDelta;
            transform.position = Vector3.LerpUnclamped(start, dest, EasingFunctions.easeBackOut(timer));
            transform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, EasingFunctions.easeOutCubic(timer));

            yield return 0f;
        }

        float waitDelay = mediateDelay;
        SpriteRenderer sr = core.GetComponent<SpriteRenderer>();


        SetTargetPosition();
        var target = mTargetPosition;
        time = ObjectMoverArc.GetMovingTime(flyerTarget.transform, transform); // fly

        timer = 0.0f;
        // The offset reached while hanging is kept relative to the source during the flight.
        Vector3 startPosDelta = transform.position - GetStartPosition();
        Vector3 startScale = transform.localScale;
        Vector3 endScale = Vector3.zero;

        RectTransform targetRectTransfom = flyerTarget.GetComponent<RectTransform>();
        RectTransform thisRectTransform = this.GetComponent<RectTransform>();

        if(targetRectTransfom && thisRectTransform)
        {
            endScale = startScale * Mathf.Min((targetRectTransfom.sizeDelta.x / thisRectTransform.sizeDelta.x),
                (targetRectTransfom.sizeDelta.y / thisRectTransform.sizeDelta.y));
        }
               

        float waitTimer = 0f;
        while (timer <= 1f)
        {
            // waitTimer and timer both advance in fractions of the flight time, so waitDelay uses
            // those units: with a 0.8 s flight and a waitDelay of 0.5, the icon holds for 0.4 s
            // before moving.
            waitTimer += Time.deltaTime / time;
            if (waitTimer > waitDelay)
                timer += Time.deltaTime / time;

            SetTargetPosition();
            target = mTargetPosition;
            var start = GetStartPosition() + startPosDelta;

            transform.position = Vector3.Lerp(start, target, timer);

            if (sr)
            {
                // Alpha is 1.5 × the distance to the target, clamped to 0–1, so a distance of 0.4
                // units gives 0.6.
                float alpha = Mathf.Clamp((target - transform.position).magnitude * 1.5f, 0f, 1.0f);
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
            }

            yield return 0f;
        }

        Finish();
    }
}
