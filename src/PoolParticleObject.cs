/*
 * Pooled particle effect that plays on Launch and returns itself to the pool afterwards, either
 * through a MEC timer covering duration plus particle lifetime or through Stop. Awake caches the
 * ParticleSystem and applies the sorting layer and order to its renderer. Update keeps the effect
 * on ParentObject when one is set.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolParticleObject : PoolObject
{
    private ParticleSystem mParticleSystem;
    private float mDefaultDuration;
    private CoroutineHandle? mKillRoutineHandle;

    public string sortingLayer;
    public int sortingOrder;
    public bool HideAfterLifetime = true;
    [HideInInspector]
    public Transform ParentObject;

    void Awake()
    {
        mParticleSystem = GetComponent<ParticleSystem>();
        mParticleSystem.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        mParticleSystem.GetComponent<Renderer>().sortingOrder = sortingOrder;
        mDefaultDuration = mParticleSystem.main.duration;
    }

    public void Launch(float duration)
    {
        if(duration > 0)
        {
            SetDuration(duration);
        }
        mParticleSystem.Play();
        if (HideAfterLifetime)
        {
            // Cancels a timer left over from an earlier Launch, so a relaunched effect is not
            // hidden early.
            if (mKillRoutineHandle != null)
                Timing.KillCoroutines(mKillRoutineHandle.Value);
            mKillRoutineHandle = Timing.RunCoroutine(Kill().CancelWith(() => this != null));
        }
    }

    IEnumerator<float> Kill()
    {
        // Example: a duration of 1.5 s and a start lifetime of 0.5 s wait 2 s, so the last
        // particles can finish.
        yield return Timing.WaitForSeconds(mParticleSystem.main.duration + mParticleSystem.startLifetime);
        if (gameObject)
            ReturnToPool();
        mKillRoutineHandle = null;
    }

    public void Stop(float delay = -1)
    {
        StartCoroutine(StopRoutine(delay));
    }

    IEnumerator StopRoutine(float delay)
    {
        // With no positive delay, the stop and the return happen before StartCoroutine returns.
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        mParticleSystem.Stop();
        if (gameObject)
            ReturnToPool();
    }

    void Update()
    {
        if (ParentObject)
        {
            transform.position = ParentObject.position;
        }
    }

    public void ChangeDuration(float dur)
    {
        // Only acts while a kill timer runs. The timer is not restarted, so the object stays
        // active until Launch or Stop.
        if(mKillRoutineHandle != null)
        {
            Timing.KillCoroutines(mKillRoutineHandle.Value);
            mKillRoutineHandle = null;
            SetDuration(dur);
        }
    }

    public void SetDuration(float dur)
    {
        if (mParticleSystem)
        {
            var m = mParticleSystem.main;
            m.duration = dur;
        }
    }
}
