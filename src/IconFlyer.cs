/*
 * Animates one reward icon from a source to a target and credits its value on arrival. A flyer
 * either flies straight (LaunchStraight) or pops out to a hang point and then homes in
 * (LaunchWithHanging3). Both resolve a FlyerTarget, take its screen position, subtract the value
 * from the source counter at takeoff, and end in Finish, which adds the value to the profile,
 * bumps the target's label and icon, runs the callback and destroys the flyer. The static
 * FlyerCount rises at launch and falls in CleanUp; Launch builds a whole batch from an item key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Berry.Utils;
using MEC;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class IconFlyer : MonoBehaviour
{
	public enum FlyerType
	{
		Character,
		Gold,
		Wood,
		Mana,
		Gem,
		Life,
		Moves,
		Voucher,
		Time,
		Unknown = 100,
	}

    public FlyerType flyerType;

    [HideInInspector]
    public string inventoryName;

    [HideInInspector]
    public int inventoryValue;

	public GameObject core;

    public FlyerTarget flyerTarget;
    public FlyerTarget flyerSource;

    protected Vector3 mTargetPosition;
    protected Vector3 mStartPosition;

    protected RectTransform mFlyerSourceUITransform;

    protected Vector3 mHangPosDelta;

    private Action mFinishCallback;

    private CanvasGroup mCanvasGroup;

    /// <summary>
    /// Rises by one per launch and falls by one in CleanUp; FlyerHelper polls it for zero to know a
    /// batch is done.
    /// </summary>
    public static int FlyerCount = 0;

	public float flyTime1 = 0.1f;

	public float flyTime2 = 0.3f;

	public float mediateDelay = 0.5f;

    /// <summary>
    /// Divides the distance in the straight flight's fade; with 2, the icon stays fully opaque
    /// beyond 80 units from the target.
    /// </summary>
    public float distanceForHiding = 2.0f;

    /// <summary>
    /// In the straight flight, true shrinks the icon as it nears the target; false scales it toward
    /// the source's ScaleOnFinish.
    /// </summary>
    public bool ScaleInApproaching = true;

    /// <summary>
    /// Maps an item key to the prefab name requested from ContentAssistant; "seed" and "gold" share
    /// one prefab, and the indexer throws KeyNotFoundException for a key missing here.
    /// </summary>
    public static Dictionary<string, string> FlayerNames = new Dictionary<string, string>()
    {
    	{ "seed", "CoinsFlyer" }, 
    	{ "gold", "CoinsFlyer" }, 
    	{ "wood", "WoodFlyer" }, 
    	{ "mana", "ManaFlyer" },
    	{ "gem", "GemFlyer" },
    	{ "voucher", "VoucherFlyer" }
    };

    /// <summary>
    /// Has no "gold" entry, so GetFlyerType("gold") gives Unknown and GetInventoryName maps Gold
    /// back to "seed".
    /// </summary>
    private static Dictionary<string, FlyerType> FlayerTypes = new Dictionary<string, FlyerType>()
    {
        { "seed", FlyerType.Gold }, 
        { "wood", FlyerType.Wood }, 
        { "mana", FlyerType.Mana }, 
        { "gem", FlyerType.Gem },
        { "voucher", FlyerType.Voucher }
    };

    public static FlyerType GetFlyerType(string flyerName)
    {
        FlyerType type = FlyerType.Unknown;

        if (FlayerTypes.ContainsKey(flyerName))
            type = FlayerTypes[flyerName];

        return type;
    }

    public string GetInventoryName()
    {
        // With no matching entry, the default pair is returned and its Key is null.
        return FlayerTypes.FirstOrDefault(pair => pair.Value == flyerType).Key;
    }

    public void SetFlyerType(string itemID)
    {
        if (FlayerTypes.ContainsKey(itemID))
            flyerType = FlayerTypes[itemID];
    }

	private void Awake()
	{
	}

	private void Start()
	{
	}

    /// <summary>
    /// If no target is found, the flyer becomes its own target and lands where it is.
    /// </summary>
    private void FindTarget()
    {
        if (!flyerTarget)
        {
            FlyerTarget target = FlyerHelper.FindTarget(flyerType);

            if (!target)
                target = gameObject.AddComponent<FlyerTarget>();

            flyerTarget = target;
        }

        SetTargetPosition();
    }

    protected virtual void SetTargetPosition()
    {
        // Prefers the target's Icon so the flyer lands on the icon rather than on the target
        // object's pivot.
        var targetTransform = flyerTarget.Icon != null ? flyerTarget.Icon.transform : flyerTarget.transform;

        var worldPos = targetTransform.TransformPoint(Vector3.zero);
        // mTargetPosition ends up as a pixel position from the map camera with z dropped, and both
        // flights lerp transform.position toward it.
        var screenPos = LevelMap.main.mapCamera.WorldToScreenPoint(worldPos);

        mTargetPosition = screenPos;
        mTargetPosition.z = 0;
    }

    private void SetStartPosition()
    {
        mStartPosition = transform.position;
        if (flyerSource != null)
        	mFlyerSourceUITransform = flyerSource.GetComponent<RectTransform>();
    }

    public virtual Vector3 GetStartPosition()
    {
        var startPosition = mStartPosition;

        // A UI source is converted from screen to world space through the map camera, a plain
        // source uses its transform, and otherwise the recorded start is kept.
        if (mFlyerSourceUITransform)
        {
        	startPosition = LevelMap.main.mapCamera.ScreenToWorldPoint(mFlyerSourceUITransform.position);
        }
        else if (flyerSource)
        {
        	startPosition = flyerSource.transform.position;
        }

        return startPosition;
    }

    protected virtual void SetHangPosition(Vector3 hangPos)
    {
        mHangPosDelta = hangPos - mStartPosition;
    }

    private void CleanUp()
    {
		FlyerCount--;
        Destroy(gameObject);
    }

    public void LaunchStraight(float delay = 0f, Action finishCallback = null)
    {
        mFinishCallback = finishCallback;
        StartCoroutine(LaunchCoroutine(delay, Simulate1));
    }

    private IEnumerator LaunchCoroutine(float delay, Action act)
    {
        // StartCoroutine runs this part synchronously, so the count rises before LaunchStraight
        // returns, ahead of the delay.
        FlyerCount++;
        yield return new WaitForSeconds(delay);

        FindTarget();

        if (act != null)
            act();
    }

    private void Simulate1()
    {
        StartCoroutine(Simulate1Coroutine());
    }

    private IEnumerator Simulate1Coroutine()
    {
    	DecrementSourceLabel();

        var dest = mTargetPosition;
        var dist = (dest - transform.position).magnitude;
        // Duration grows with distance and is capped at 0.7 s: 2 units take 0.4 s, and anything
        // from 3.5 units up takes 0.7 s.
        var time = Mathf.Clamp(dist * 0.2f, 0f, 0.7f);
        var timer = 0f;
        var startPos = transform.position;

        var scaleOnFinish = flyerSource != null ? flyerSource.ScaleOnFinish : 1.0f;
        var startScale = transform.localScale;
        var endScale = startScale * scaleOnFinish;

        // The timer can pass 1 on the last frame; Lerp clamps it, so the icon ends exactly on
        // dest.
        while (timer <= 1f)
        {
            dest = mTargetPosition;

            timer += Time.deltaTime / time;
            transform.position = Vector3.Lerp(startPos, dest, timer);
            
            dist = (dest - transform.position).magnitude;

            ChangeAlpha(Mathf.Clamp(dist * 0.025f / distanceForHiding, 0f, 1f));

            if (ScaleInApproaching)
            {
                // Full size while 100 or more units away, then shrinking linearly to zero at the
                // target.
                transform.localScale = startScale * Mathf.Min(1f, dist * 0.01f);
            }
            else
            {
                transform.localScale = Vector3.Lerp(startScale, endScale, timer);
            }

            yield return null;
        }

        Finish();
    }

    // START PARABOLA v3

    public void LaunchWithHanging3(Vector3 hangPos)
    {
        // Counted at once, before the staggered start, so a FlyerHelper polling in the same frame
        // already sees the batch.
        FlyerCount++;

        FindTarget();
        // The start must be recorded before SetHangPosition takes its offset from it.
        SetStartPosition();
        SetHangPosition(hangPos);

        StartLaunchWithHanging(hangPos);
    }

    private void StartLaunchWithHanging(Vector3 hangPos)
    {
        // Runs on MEC's Timing rather than StartCoroutine, with CancelWith tied to whether this
        // component still exists.
        Timing.RunCoroutine(StartLaunchWithHangingRoutine(hangPos).CancelWith(() => this != null));
    }

    protected virtual IEnumerator<float> StartLaunchWithHangingRoutine(Vector3 hangPos)
    {
    	DecrementSourceLabel();

    	// Hidden during the random 0 to 0.5 s stagger so the batch pops out unevenly.
    	transform.localScale = Vector3.zero;

    	yield return Timing.WaitForSeconds(Random.Range(0.0f, 0.5f));

        var anim = core.GetComponent<Animation>();

        if (anim)
        {
        	anim.Play("flyer_present");
        }

        var time = flyTime1;
        var timer = 0f;
        var startPos = transform.position;

        var dest = hangPos;
        
        while (timer <= 1f)
        {   
            timer += Time.deltaTime / time;
            // LerpUnclamped lets easeBackOut overshoot the hang point and settle back, while
            // easeOutCubic grows the scale from zero to one over flyTime1.
            transform.position = Vector3.LerpUnclamped(startPos, dest, EasingFunctions.easeBackOut(timer));
            transform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, EasingFunctions.easeOutCubic(timer));
            
            yield return 0;
        }

        var waitDelay = mediateDelay;

        if (waitDelay > 0f)
            yield return Timing.WaitForSeconds(waitDelay);

        var sr = core.GetComponent<SpriteRenderer>();

        // The target is read again after the hang, since it may have moved during the wait.
        SetTargetPosition();
        dest = mTargetPosition;

        var dist = (dest - transform.position).magnitude;
        time = Mathf.Clamp(dist * 0.2f, 0f, 0.7f);
        timer = 0f;

        startPos = transform.position;

        var startScale = transform.localScale;

        var targetRectTransfom = flyerTarget.GetComponent<RectTransform>();
        var thisRectTransform = GetComponent<RectTransform>();
        var endScale = Vector3.zero;
        if (targetRectTransfom && thisRectTransform)
        {
            endScale = startScale * Mathf.Min(targetRectTransfom.sizeDelta.x / thisRectTransform.sizeDelta.x, targetRectTransfom.sizeDelta.y / thisRectTransform.sizeDelta.y);
        }

        while (timer <= 1f)
        {
            // Updated every frame so the flyer follows a target that moves during the flight.
            SetTargetPosition();
            dest = mTargetPosition;

            timer += Time.deltaTime / time;
            transform.position = Vector3.Lerp(startPos, dest, timer);
            
            if (sr)
            {
                // Opaque while more than about 0.67 units away, fading to clear at the target.
                var alpha = Mathf.Clamp((dest - transform.position).magnitude * 1.5f, 0f, 1f);
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
            }

            yield return 0;
        }

        Finish();
    }

    protected void Finish()
    {
        // Credits the profile field named by inventoryName before any visuals; an empty name skips
        // the credit.
        if (!string.IsNullOrEmpty(inventoryName))
            ProfileAssistant.main.RealLocalProfile[inventoryName] += inventoryValue;
		
        var targetObject = flyerTarget.Icon != null ? flyerTarget.Icon : flyerTarget.gameObject;

        var startScale = targetObject.transform.localScale;

        // When the target has an Icon and a factor above 1, the icon pulses up to IconScaleFactor
        // over 0.2 s, then back to Vector3.one after a 0.2 s delay.
        if (flyerTarget.Icon != null && flyerTarget.IconScaleFactor > 1.0f)
        {
            iTween.ScaleTo(targetObject, iTween.Hash(
                "x", flyerTarget.IconScaleFactor, 
                "y", flyerTarget.IconScaleFactor,
                "time", 0.2f,
                "easeType", iTween.EaseType.linear
                ));

            iTween.ScaleTo(targetObject, iTween.Hash(
                "scale", Vector3.one,
                "delay", 0.2f,
                "time", 0.2f,
                "easeType", iTween.EaseType.linear
                ));
        }

        if (flyerTarget.Label)
        {
        	var counter = flyerTarget.Label.GetComponent<CounterIncrementer>();
        	if (counter)
        		counter.Increment(inventoryValue);

            if (flyerTarget.LabelScaleFactor > 1.0f)
            {
                iTween.ScaleTo(flyerTarget.Label, iTween.Hash(
                    "x", flyerTarget.LabelScaleFactor, 
                    "y", flyerTarget.LabelScaleFactor,
                    "time", 0.2f,
                    "easeType", iTween.EaseType.linear
                    ));

                iTween.ScaleTo(flyerTarget.Label, iTween.Hash(
                    "scale", Vector3.one,
                    "delay", 0.2f,
                    "time", 0.2f,
                    "easeType", iTween.EaseType.linear
                    ));
            }
        }

        if (mFinishCallback != null)
            mFinishCallback();

        // Cleared before CleanUp so the callback runs only once.
        mFinishCallback = null;

        CleanUp();
    }

    private IEnumerator<float> DisableUbdateInDinaLabelRoutine(DinaLabel lbl, float duration)
    {
    	lbl.update = false;
    	yield return Timing.WaitForSeconds(duration);
    }

    protected void DecrementSourceLabel()
    {
    	// Subtracts at takeoff while the target adds in Finish, so the number appears to move from
    	// source to target.
    	if (flyerSource && flyerSource.Label)
    	{
        	var counter = flyerSource.Label.GetComponent<CounterIncrementer>();
        	if (counter)
        		counter.Increment(-inventoryValue);
    	}
    }

    protected virtual void ChangeAlpha(float alpha)
    {
    	if (!mCanvasGroup)
    	{
    		mCanvasGroup = gameObject.AddComponent<CanvasGroup>();
    	}

    	mCanvasGroup.alpha = alpha;
    }

    private Vector3 RandomCircle(Vector3 center, float radius)
    {
        float ang = Random.value * 360;
        var pos = new Vector3(
            center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad), 
            center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad), 
            center.z);

        return pos;
    }

    private static Vector3 PointOnCircle(Vector3 center, float radius, float angle)
    {
        var pos = new Vector3(
            center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad), 
            center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad), 
            center.z);

        return pos;
    }

    public static void Launch(string key, Vector3 startPos, int itemCount, int iconMultyplyer = 1, float hangDelay = 0.5f)
    {
    	// Same split as FlyerHelper: itemCount 7 with multiplier 2 gives maxCount 3, step 2 and
    	// last 3, so the icons carry 2, 2 and 3.
    	var maxCount = Mathf.Clamp(itemCount / iconMultyplyer, 1, 20);
    	var step = itemCount / maxCount;
    	var last = step + itemCount % maxCount;
    	var iconCount = maxCount;

    	Debug.Log(string.Format("Icon Launch: itemCount {0}, maxCount {1}, step {2}, last {3}, iconCount {4}", 
    		itemCount,
    		maxCount, 
    		step,
    		last,
    		iconCount));

    	var angleStep = Mathf.Clamp(180f / iconCount, 20f, 40f);
        for (var i = 0; i < iconCount; i++)
        {
        	// No flyerTarget is set, so each flyer finds one by its prefab's flyerType when
        	// launched.
        	var flyer = ContentAssistant.main.GetItem<IconFlyer>(IconFlyer.FlayerNames[key]);
        	flyer.transform.position = startPos;
        	flyer.inventoryName = key;
        	flyer.inventoryValue = i < maxCount - 1 ? step : last;
        	flyer.mediateDelay = hangDelay;

        	// The int overload of Random.Range picks a whole angle from -70 to 69, and the radius
        	// of 1 to 1.5 is not scaled by screen size as it is in FlyerHelper.
        	var pos = PointOnCircle(startPos, Random.Range(1f, 1.5f), Random.Range(-70, 70));
        	flyer.LaunchWithHanging3(pos);
        }
    }

    // END PARABOLA v3
}
