/*
 * Drives a backlight through Animator triggers and destroys its own game object once the hide
 * animation has finished, first calling FinishHidingCallback if one is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BoosterBacklight : MonoBehaviour {

    private Animator mAnimator;

    public string boosterID;

    public Action FinishHidingCallback;

    private void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void Show()
    {
        mAnimator.SetTrigger("Show");
    }

    public void Hide()
    {
        mAnimator.SetTrigger("Hide");
        // Coroutines can't start on an inactive object, so an inactive backlight only gets the
        // trigger and is neither destroyed nor reported.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(HideRoutine());
        }
    }

    private IEnumerator HideRoutine()
    {
        AnimatorStateInfo animationStatus = mAnimator.GetCurrentAnimatorStateInfo(0);
        while (animationStatus.IsTag("Hide") || animationStatus.IsTag("Idle"))
        {
            yield return null;
            animationStatus = mAnimator.GetCurrentAnimatorStateInfo(0);
        }
        if (FinishHidingCallback != null)
            FinishHidingCallback();
        Destroy(this.gameObject);
    }
}
