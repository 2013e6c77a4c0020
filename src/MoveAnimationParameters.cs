/*
 * Serializable settings for one stage of a flyer's opening animation. Init draws a random duration
 * and move length from the two ranges, and Clone returns a memberwise copy whose randomized fields
 * can change without touching the original.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveAnimationParameters
{
    public Vector2 AnimTimeRange;
    public Vector2 MoveLengthRange;

    public float StartScale;
    public float FinishScale;
    [Tooltip("Начальный угол - центр конуса")]
    public float StartAngle; // Center of animation
    [Tooltip("Угол конуса, в котором будут распределяться направления")]
    public float AngleRange; // Range for random add

    [HideInInspector] public float Angle;
    [HideInInspector] public float AnimTime;
    [HideInInspector] public float MoveLength;

    public void Init()
    {
        // For example, AnimTimeRange (0.2, 0.4) yields a stage lasting between 0.2 and 0.4
        // seconds.
        AnimTime = UnityEngine.Random.Range(AnimTimeRange.x, AnimTimeRange.y);
        MoveLength = UnityEngine.Random.Range(MoveLengthRange.x, MoveLengthRange.y);
    }

    public MoveAnimationParameters Clone()
    {
        return (MoveAnimationParameters) MemberwiseClone();
    }
}
