/*
 * Plays the idle or fly clip named in its fields on the required Animation component; a null or
 * empty name makes the call do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RewardAnimator : MonoBehaviour
{
    public string IdleAnimationName;
    public string FlyAnimationName;

    public void PlayIdleAnimation()
    {
        if (!string.IsNullOrEmpty(IdleAnimationName))
            GetComponent<Animation>().Play(IdleAnimationName);
    }

    public void PlayFlyAnimation()
    {
        if (!string.IsNullOrEmpty(FlyAnimationName))
            GetComponent<Animation>().Play(FlyAnimationName);
    }
}
