/*
 * Fans a batch of reward icons out from a start point and waits until they have all landed.
 * LaunchHangingFromTemplate splits the item count across at most 20 IconUIFlyer instances under a
 * new container and attaches a FlyerHelper, whose Update runs the finish callback and destroys the
 * container once IconFlyer.FlyerCount reaches zero.
 */
using System;
using System.Linq;
using Berry.Utils;
using UnityEngine;

public class FlyerHelper : MonoBehaviour
{
    public Action FinishCallback;
    
	private void Start()
	{
	}

	private void Update()
	{
		// The counter is shared by every flyer in the scene, so this waits for all of them, not
		// only this batch.
		if (IconFlyer.FlyerCount == 0)
		{
			if (FinishCallback != null)
				FinishCallback();

			Destroy(gameObject);
		}
	}

	public static FlyerTarget FindTarget(IconFlyer.FlyerType flyerType)
	{
		return GameObject.FindGameObjectsWithTag("FlyerTarget").Select(x => x.GetComponent<FlyerTarget>()).FirstOrDefault(x => x.flyerType == flyerType);
	}

	public static FlyerTarget FindTarget(string flyerName)
	{
		return GameObject.FindGameObjectsWithTag("FlyerTarget").Select(x => x.GetComponent<FlyerTarget>()).FirstOrDefault(x => x.flyerType.ToString().ToLower() == flyerName);
	}

	/// <summary>
	/// Angle is in degrees, clockwise from straight up: 0 adds the radius to y, 90 adds it to x.
	/// </summary>
	public static Vector3 PointOnCircle(Vector3 center, float radius, float angle)
	{
		var pos = new Vector3(
			center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad), 
			center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad), 
			center.z);

		return pos;
	}

	public static void LaunchHangingFromTemplate(IconFlyerData flyerParams, FlyerTarget flyerTarget = null, FlyerTarget flyerSource = null, Action finishCallback = null)
	{
		if (flyerParams.itemCount == 0)
		{
			if (finishCallback != null)
				finishCallback();

			return;
		}

		var root = GameObject.FindGameObjectWithTag("BaseUI");
		var container = new GameObject("FlyerHelper");
		container.transform.SetParent(root.transform);
		container.transform.localScale = Vector3.one;

		var helper = container.AddComponent<FlyerHelper>();

		// Example: itemCount 50 with itemMultiplyer 1 gives maxCount 20, step 2 and last 12, so
		// nineteen icons carry 2 and the last carries 12, totalling 50.
		var maxCount = Mathf.Clamp(flyerParams.itemCount / flyerParams.itemMultiplyer, 1, 20);
		var step = flyerParams.itemCount / maxCount;
		var last = step + flyerParams.itemCount % maxCount;
		var iconCount = maxCount;

		// For 20 icons the step is 9 degrees and the fan starts 90 degrees before correctAngle, so
		// the arc is centred on it.
		var angleStep = Mathf.Clamp(180f / iconCount, 9f, 40f);
		var angle = flyerParams.correctAngle - angleStep * iconCount * 0.5f;

        for (var i = 0; i < iconCount; i++)
        {
        	var flyer = ContentAssistant.main.GetItem<IconUIFlyer>(IconFlyer.FlayerNames[flyerParams.key]);
        	flyer.transform.position = flyerParams.startPos;
        	flyer.inventoryName = flyerParams.inventoryName;
        	flyer.inventoryValue = i < maxCount - 1 ? step : last;
        	flyer.mediateDelay = flyerParams.hangDelay;
        	flyer.flyerTarget = flyerTarget;
        	flyer.flyerSource = flyerSource;
            flyer.transform.SetParent(container.transform);
            flyer.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
            flyer.ScaleInApproaching = flyerParams.scaleToZero;

        	// Scales the hang radius with screen size, for example 3.2 on a 1920 by 1080 screen.
        	var xMultiplyer = Mathf.Max(Screen.width, Screen.height) / 600.0f;
        	var pos = PointOnCircle(flyerParams.startPos, UnityEngine.Random.Range(flyerParams.radiusMin, flyerParams.radiusMax) * xMultiplyer, angle + i * angleStep);
        	flyer.transform.localScale = Vector2.zero;
        	flyer.LaunchWithHanging3(pos);
        }

        helper.FinishCallback = finishCallback;
	}
}
