/*
 * Flies a UI reward icon in screen space toward a map target, following the target's projected
 * position every frame, then shrinks it into the target and finishes. AddLaunchEvent lets a map
 * event start the flight. Finish plays the finish sound, destroys the flyer and removes that
 * event.
 */
using System.Collections;
using UnityEngine;

public class UIToMapFlyer : ObjectFlyer
{
    public override void Launch()
    {
        // The start sound plays even when no target is set, but the flight needs one.
        base.Launch();
        
        if (!target)
            return;

        StartCoroutine(LaunchCoroutine());
    }

    public void AddLaunchEvent()
    {
        MapEventAssistant.main.AddEvent(MapEventNames.LaunchAwardToBuilding, (param) =>
        {
            Launch();
        }, 0, null, false, true, true);
    }

    private IEnumerator LaunchCoroutine()
    {
        RewardAnimator anim = GetComponent<RewardAnimator>();

        if (anim)
        {
            anim.PlayFlyAnimation();
        }

        Transform targetPoint = target;

		// A target with an anchor component supplies its own aim point.
		var flyerTarget = target.GetComponent<IFlyerTargetAnchor>();

		if (flyerTarget != null)
        {
			targetPoint = flyerTarget.GetTargetAnchor();
        }

        // get destination point
        Vector3 targetPos = LevelMap.main.mapCamera.WorldToScreenPoint(targetPoint.TransformPoint(Vector3.zero));
        float dist = (targetPos - transform.position).magnitude;
        Debug.LogFormat("Distance = {0}", dist);
        // Duration grows with screen distance: 400 px gives 0.8 s, clamped to 0.5–1.5 s.
        float time = Mathf.Clamp(dist * 0.002f, 0.5f, 1.5f);      
        float timer = 0f;

        // start animation
        Vector3 startPos = transform.position;
        Vector3 startScale = transform.localScale;
        Vector3 targetScale = startScale * 2;
        while (timer <= 1f)
        {
            timer += Time.deltaTime / time;

            Vector3 targetPosition = LevelMap.main.mapCamera.WorldToScreenPoint(targetPoint.TransformPoint(Vector3.zero));

            transform.position = Vector3.Lerp(startPos, targetPosition, timer);
            // The endpoints swap at the midpoint, so the scale grows to 1.5× at timer 0.5 and
            // returns to 1× at the end without a jump.
            transform.localScale = Vector3.Lerp(timer < 0.5f ? startScale : targetScale, 
                                                timer < 0.5f ? targetScale : startScale, 
                                                timer);

            yield return null;
        }

        // A 0.3 s tail shrinks the icon to zero while still tracking the target.
        time = 0.3f;
        timer = 0f;

        Vector3 startScale_ = transform.localScale;
        Vector3 destScale_ = Vector3.zero;
        startPos = transform.position;

        while (timer <= 1f)
        {
            timer += Time.deltaTime / time;

            transform.localScale = Vector3.Lerp(startScale_, destScale_, timer);
            Vector3 targetPosition = LevelMap.main.mapCamera.WorldToScreenPoint(targetPoint.TransformPoint(Vector3.zero));

            transform.position = Vector3.Lerp(startPos, targetPosition, timer);

            yield return null;
        }

        Finish();
    }

    protected override void Finish()
    {
        PlayFinishSound();
        
        Destroy(this.gameObject);
		MapEventAssistant.main.RemoveEvent(MapEventNames.LaunchAwardToBuilding, true);
	}

}
