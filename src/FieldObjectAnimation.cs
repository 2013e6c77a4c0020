/*
 * Manages named clips on the sibling Animation component: on Awake the serialized name/clip pairs
 * are copied into the Clips dictionary and registered with the Animation under those names, and
 * every later call is keyed by that name. Playback goes straight to the Animation, while Complete
 * and CompleteAndPlay run MEC coroutines tagged with this object's instance id and tied to the
 * gameObject. These coroutines let a looping clip reach the end of its current cycle before it
 * stops or the next clip starts.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class FieldObjectAnimation : MonoBehaviour
{
    public List<Clip> ClipsSerialized =  new List<Clip>();
    /// <summary>
    /// Filled only by Initialize; a repeated name in ClipsSerialized makes Add throw, and entries
    /// with a null clip are skipped.
    /// </summary>
    public Dictionary<string, AnimationClip> Clips = new Dictionary<string, AnimationClip>();

    private Animation mAnimation;
    private MEC.CoroutineHandle? mCompleteHandle;

    public FieldObjectAnimation()
    {
    }

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        mAnimation = GetComponent<Animation>();

        foreach (var clip in ClipsSerialized)
        {
            if (clip.clip != null)
            {
                Clips.Add(clip.name, clip.clip);
            }
        }

        foreach(var clip in Clips)
        {
            if (clip.Value != null)
            {
                mAnimation.AddClip(clip.Value, clip.Key);
            }
        }
    }

    public void Play(string clip_name)
    {
        if (Clips.ContainsKey(clip_name))
        {
            // Cancels a pending CompleteAndPlay for this object so its delayed Play cannot
            // override this call; coroutines started by Complete carry the tag "CompletePlay" and
            // keep running.
            MEC.Timing.KillCoroutines(gameObject.GetInstanceID(), "CompleteAndPlay");
            if (mCompleteHandle != null)
                mCompleteHandle = null;

            DebugHelper.LogFormat(DebugName.FieldObjectAnimation, "PlayAnimation {0}", clip_name);

            mAnimation.Play(clip_name);
        }
    }

    public bool PlayQueued(string clip_name)
    {
        if (Clips.ContainsKey(clip_name))
        {
            DebugHelper.LogFormat(DebugName.FieldObjectAnimation, "PlayQueuedAnimation {0}", clip_name);

            mAnimation.PlayQueued(clip_name);

            return true;
        }

        return false;
    }

    public void Stop(string clip_name)
    {
        if (ContainsClip(clip_name))
            mAnimation.Stop(clip_name);
    }

    public void Stop()
    {
        mAnimation.Stop();
    }

    public void Complete(string clip_name)
    {
        if (ContainsClip(clip_name))
            MEC.Timing.RunCoroutine(CompleteRoutine(clip_name).CancelWith(gameObject), gameObject.GetInstanceID(), "CompletePlay");
    }

    public void CompleteAndPlay(string clip_prev, string clip_next)
    {
        if (ContainsClip(clip_prev))
            MEC.Timing.RunCoroutine(CompleteAndPlayRoutine(clip_prev, clip_next).CancelWith(gameObject), gameObject.GetInstanceID(), "CompleteAndPlay");
        else	
            Play(clip_next);
    }

    public bool IsPlaying(string clip_name)
    {
        if (ContainsClip(clip_name))
            return mAnimation.IsPlaying(clip_name);
        else
            return false;
    }

    public bool IsPlaying()
    {
        return mAnimation.isPlaying;
    }

    public bool ContainsClip(string clipName)
	{
		if (!Clips.ContainsKey(clipName))
			return false;

		return true;
    }

    IEnumerator<float> CompleteRoutine(string clip_name)
    {
        // Waits frame by frame until the clip is within 0.01 s of a cycle boundary; for example,
        // with length 2, time 3.5 gives 1.5 and keeps waiting, while 4.005 gives 0.005 and stops.
        // A zero length yields NaN, so the loop exits at once.
        while(mAnimation[clip_name].time % mAnimation[clip_name].length > .01f)
            yield return 0f;

        mAnimation[clip_name].time = 0f;
        // The clip is rewound and held for one frame before Stop.
        yield return 0f;

        mAnimation.Stop(clip_name);
    }

    IEnumerator<float> CompleteAndPlayRoutine(string clip_prev, string clip_next)
    {
        // Runs the completion as a nested coroutine, so clip_next starts only after clip_prev has
        // stopped.
        yield return MEC.Timing.WaitUntilDone(CompleteRoutine(clip_prev).CancelWith(gameObject));
        mCompleteHandle = null;
        Play(clip_next);
    }

    public void ChangeAnimationSpeed(string clipName, float speed)
    {
        // These accessors use the Animation indexer directly and skip the ContainsClip check.
        mAnimation[clipName].speed = speed;
    }

    public float GetAnimationLength(string clip_name)
    {
        return mAnimation[clip_name].length;
    }

    public float GetAnimationSpeed(string clip_name)
    {
        return mAnimation[clip_name].speed;
    }

    public void DeleteAnimByKey(string clip_name)
    {
        if (Clips.ContainsKey(clip_name))
        {
            Clips.Remove(clip_name);
            // Removes the clip from both the dictionary and the Animation, so the two stay in
            // step.
            mAnimation.RemoveClip(clip_name);
        }
    }
}
