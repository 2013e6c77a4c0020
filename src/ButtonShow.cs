/*
 * Drives a button's Animator. PlayShow clears Active, fires Show, and then a MEC coroutine sets
 * Active once the base layer leaves any state tagged Show. HideImmediately fires Hidden instead.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class ButtonShow : MonoBehaviour
{
    private Animator mAnimator;

    private void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void PlayShow()
    {
        mAnimator.SetBool("Active", false);
        mAnimator.SetTrigger("Show");
        Timing.RunCoroutine(ShowRoutine());
    }

    private IEnumerator<float> ShowRoutine()
    {
        yield return Timing.WaitForOneFrame; // wait for trigger processing
        var state = mAnimator.GetCurrentAnimatorStateInfo(0);
        // Polls once per frame. If the state is not tagged Show on the first check, Active is set
        // at once.
        while (state.IsTag("Show"))
        {
            yield return 0;
            state = mAnimator.GetCurrentAnimatorStateInfo(0);
        }
        mAnimator.SetBool("Active", true);
    }
		
    public void SetActiveAnim()
    {
        mAnimator.SetBool("Active", true);

    }

    public void HideImmediately()
    {
        mAnimator.SetBool("Active", false);
		mAnimator.SetTrigger("Hidden");
    }
}
