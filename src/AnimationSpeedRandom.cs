/*
 * In Awake, picks random values within the From/To ranges for the sibling AnimationSpeed's speed
 * and start offset, before that component applies them in its Start.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationSpeed))]
public class AnimationSpeedRandom : MonoBehaviour
{
    public float SpeedFrom;
    public float DelayFrom;
    public float SpeedTo = 1f;
    public float DelayTo = 1f;

	private void Awake() 
    {
        var anim = GetComponent<AnimationSpeed>();
        anim.speed = Random.Range(SpeedFrom, SpeedTo);
        anim.offset = Random.Range(DelayFrom, DelayTo);
    }
}
