/*
 * Flies an object from where it stands to a target found by name, either anywhere in the scene or
 * under a given parent, and applies a counter change to that target on arrival. Launch and GoOn
 * store the name and parent and start LaunchRoutine, which resolves the target (polling while it
 * is missing or inactive), plays an optional start animation, then hands the object to an arc or
 * straight mover. The mover's completion callback runs TargetHandle and returns the object to its
 * pool. ChangeValueWhenTargetAppears skips the flight and only runs TargetHandle once the target
 * exists. FindTarget writes mTarget and mTargetMask, and both are read later on arrival.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MEC;

public class FieldObjectUIFlyer : MonoBehaviour
{
    /// <summary>
    /// When set, the flight ends on the target's "Icon" child if it has one, and arrival changes
    /// the target's counter and plays its animation.
    /// </summary>
    public bool isTarget;
    /// <summary>
    /// The random speed from this range divides the base flight time.
    /// </summary>
    public Vector2 speedRange;        // в сек 
    public Vector2 StartAnimaSpeedRange;
    [Tooltip("такое значение изменится в таргете (-1 - забирает одно), а в ресурсах увеличивает на эту величину")]
    public int ChangeValue = 0;
    public FieldTarget TargetType;
    public string TargetName;
    public bool LookAtTarget = false;
    [Obsolete("This type has been deprecated. Use StartAnimNames array instead")]
    public string StartAnimName;
    [Obsolete("This type has been deprecated. Use FinishAnimNames array instead")]
    public string FinishAnimName;
    [Tooltip("Список стартовых анимаций. Берется по передаваемому индексу")]
    public string[] StartAnimNames;
    public string[] FinishAnimNames;
    [HideInInspector]
    public MoveAnimationParameters[] StartMoveAnimations;

    FieldObjectAnimation mMovingAnim;
    Transform mTargetParent = null;
    Transform mTarget;
    TargetMaskBase mTargetMask;
    public bool NeedArcMoving = true;
    //------------------------------------------------------------------------------
    public void GoOn(Transform destinationObject)
    {
        // LaunchRoutine finds the target again by name under its parent.
        TargetName = destinationObject.name;
        mTargetParent = destinationObject.parent;
        Timing.RunCoroutine(LaunchRoutine());
    }
    //------------------------------------------------------------------------------
    public void Launch(string targetName, Transform targetParent = null)
    {
        TargetName = targetName;
        mTargetParent = targetParent;
        if (string.IsNullOrEmpty(TargetName)) {
            Debug.LogError("TargetName не должен быть пустым");
        }
        // The coroutine is bound to this component through MEC's CancelWith condition.
        Timing.RunCoroutine(LaunchRoutine().CancelWith(() => this != null));
    }
    //------------------------------------------------------------------------------
    public void Launch(Transform targetParent = null)
    {
        if (string.IsNullOrEmpty(TargetName)) {
            Debug.LogError("TargetName не должен быть пустым");
        }
        mTargetParent = targetParent;
        Timing.RunCoroutine(LaunchRoutine().CancelWith(() => this != null));
    }
    //------------------------------------------------------------------------------
    Transform FindTarget()
    {
        mTarget = null;
        if (mTargetParent)
        {
            // A parent narrows the search to its children; without one the whole scene is searched
            // by name.
            mTarget = mTargetParent.FindDeepChild(TargetName, false);
        }
        else
        {
            GameObject targetObject = GameObject.Find(TargetName);
            if (targetObject)
            {
                mTarget = targetObject.transform;
            }
        }
        // если цель задана как иконка, летим в нее
        if (mTarget)
        {
            // The mask is read from the named object before any swap to its Icon child, so the
            // counter change goes to the named object.
            mTargetMask = mTarget.GetComponent<TargetMaskBase>();
            if (isTarget)
            {
                Transform icon = mTarget.Find("Icon");
                if (icon)
                    mTarget = icon;
            }
        }
        return mTarget;
    }
    //------------------------------------------------------------------------------
    IEnumerator<float> FindTargetRoutine()
    {
        mTarget = null;
        // Polls every 0.2 seconds and stops as soon as a match is found, whether or not it is
        // active.
        while (!mTarget)
        {
            FindTarget();
            yield return Timing.WaitForSeconds(0.2f);
        }
    }
    //------------------------------------------------------------------------------
    IEnumerator<float> LaunchRoutine()
    {
        FindTarget();
        if (!mTarget || !mTarget.gameObject.activeInHierarchy)
        {
            yield return Timing.WaitUntilDone(FindTargetRoutine().CancelWith(() => this != null));
        }

        float startAnimTime = 0;
        float flyTime = ObjectMoverArc.GetMovingTime(mTarget, transform);
        float speed = UnityEngine.Random.Range(speedRange.x, speedRange.y);
        // For example, a base time of 2 seconds at speed 1.5 gives about 1.33 seconds.
        flyTime /= speed;

        if (!string.IsNullOrEmpty(StartAnimName))
        {
            startAnimTime = UnityEngine.Random.Range(StartAnimaSpeedRange.x, StartAnimaSpeedRange.y);
            mMovingAnim = GetComponent<FieldObjectAnimation>();
            mMovingAnim.Play(StartAnimName);
            // The random value is used as playback speed, so the next line turns it into a
            // duration: a 1 second clip at speed 2 takes 0.5 seconds.
            mMovingAnim.ChangeAnimationSpeed(StartAnimName, startAnimTime);
            startAnimTime = mMovingAnim.GetAnimationLength(StartAnimName) / startAnimTime;

            var particles = GetComponentsInChildren<FlyParticleBase>().ToList();
            // Particles get the whole lifetime, start animation plus flight.
            particles.ForEach(x => x.Launch(flyTime + startAnimTime));

            // Flight waits until the start animation has finished.
            while (mMovingAnim.IsPlaying())
                yield return 0;
        }

        // пока стартует анимация, цель может появиться
        if (!mTarget || !mTarget.gameObject.activeInHierarchy)
        {
            yield return Timing.WaitUntilDone(FindTargetRoutine().CancelWith(() => this != null));
        }
        MoveToDestination(flyTime);
    }
    //------------------------------------------------------------------------------
    void MoveToDestination(float flyTime)
    {
        if (NeedArcMoving)
        {
            PlayFinishAnimation(gameObject, flyTime);
            // Raised before the move and lowered in the completion callback, so it counts the
            // flights in progress.
            ++SessionAssistant.main.CanStopGameCounter;
            // The mover gets FindTarget as a delegate rather than a fixed transform, so it can
            // look the target up again.
            ObjectMoverArc.MoveToGameObj(gameObject, ()=> FindTarget(), (newObject) =>
            {
                TargetHandle();
                var poolObject = gameObject.GetComponent<PoolObject>();
                --SessionAssistant.main.CanStopGameCounter;
                // Returning to the pool is the last step, after the counter has been lowered.
                poolObject.ReturnToPool();
            }, LookAtTarget, Vector3.one, -1, flyTime, StartMoveAnimations);
        }
        else
        {
            PlayFinishAnimation(gameObject, flyTime);
            ++SessionAssistant.main.CanStopGameCounter;
            ObjectMoverStraight.MoveToGameObj(gameObject, FindTarget, (newObject) =>
            {
                TargetHandle();
                var poolObject = gameObject.GetComponent<PoolObject>();
                --SessionAssistant.main.CanStopGameCounter;
                poolObject.ReturnToPool();
            }, LookAtTarget, flyTime);
        }
    }
    //------------------------------------------------------------------------------
    void PlayFinishAnimation(GameObject obj, float time)
    {
        if (mMovingAnim == null)
            mMovingAnim = obj.GetComponent<FieldObjectAnimation>();
        // Skipped when the object has no animation component or lacks the finish clip.
        if (mMovingAnim && mMovingAnim.ContainsClip(FinishAnimName))
        {
            // Scales the finish clip to the flight time: a 0.5 second flight gives speed 2.
            float animSpeed = 1.0f / time;
            mMovingAnim.ChangeAnimationSpeed(FinishAnimName, animSpeed);
            mMovingAnim.Play(FinishAnimName);
        }
    }
    //------------------------------------------------------------------------------
    void TargetHandle()
    {
        DebugHelper.Log(DebugName.LevelTargets, "1 FlyerObjUIFlyer TargetHandle");
        if (isTarget)
        {            
            // A ChangeValue of zero leaves the counter untouched; per the tooltip, -1 takes one
            // away.
            if (mTargetMask != null && ChangeValue != 0)
            {
                mTargetMask.ChangeOrUpdateCounter(ChangeValue);
                DebugHelper.Log(DebugName.LevelTargets, "2 FlyerObjUIFlyer TargetHandle");
            }
            // mTarget may be the Icon child at this point, so the animation played is the icon's.
            Animation anim = mTarget.GetComponent<Animation>();
            if (anim)
                anim.Play();
        }
    }
    //------------------------------------------------------------------------------
    public void ChangeValueWhenTargetAppears(string targetName, Transform targetParent = null)
    {
        // Moves the object far along x while keeping its z, since this path never flies it.
        transform.position = new Vector3(100000, 0, transform.position.z);
        TargetName = targetName;
        mTargetParent = targetParent;
        if (string.IsNullOrEmpty(TargetName)) {
            Debug.LogError("TargetName не должен быть пустым");
        }
        Timing.RunCoroutine(ChangeValueWhenTargetAppearsRoutine().CancelWith(() => this != null));
    }
    //------------------------------------------------------------------------------
    IEnumerator<float> ChangeValueWhenTargetAppearsRoutine()
    {
        FindTarget();
        if (!mTarget || !mTarget.gameObject.activeInHierarchy)
        {
            yield return Timing.WaitUntilDone(FindTargetRoutine().CancelWith(() => this != null));
        }
        TargetHandle();
    }
    //------------------------------------------------------------------------------
}
