/*
 * Plays a teleport sprite's activation clip at once, then queues its flashing clip; the teleporter
 * reads FadeDuration for timing.
 */
using UnityEngine;

public class TeleportSubObject : MonoBehaviour
{
    Animation anim;
    public float FadeDuration = 0.05f;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    public void AnimateTeleport()
    {
        anim.PlayQueued("TeleportActivateSimple", QueueMode.PlayNow);
        anim.PlayQueued("TeleportFlashing");
    }
}
