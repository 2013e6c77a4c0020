/*
 * Invokes EveryStepEvent after each observed rise in SessionAssistant.main.swapEvent, once the
 * session reports via CanIWait that it can wait. Pausing kills the polling coroutine. Unpausing
 * invokes PauseEndedEvent and then starts a new one with a fresh baseline and a one-second delay.
 */
using MEC;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class SwapListener : MonoBehaviour
{
    public UnityEvent EveryStepEvent;

    public bool MoveAfterActions = false;
    public UnityEvent PauseEndedEvent;

    bool mInPause = false;

    private CoroutineHandle? mMovingHandle;

    private void Start()
    {
        StartSwapListening();
    }

    private void StartSwapListening()
    {
        mMovingHandle = Timing.RunCoroutine(MovingRoutine().CancelWith(gameObject));
    }

    IEnumerator<float> MovingRoutine()
    {
        // The baseline is captured before the one-second delay, so swaps during that second still
        // trigger a step.
        int last_swapEvent = SessionAssistant.main.swapEvent;
        yield return Timing.WaitForSeconds(1f);

        while (true) 
        {
            // Polls every 0.1 seconds. Several swaps between polls collapse into one event,
            // because the baseline then jumps to the current count.
            yield return Timing.WaitUntilDone(Berry.Utils.Utils.WaitForAction(() => SessionAssistant.main.swapEvent > last_swapEvent, 0.1f).CancelWith(gameObject));
            last_swapEvent = SessionAssistant.main.swapEvent;

            yield return Timing.WaitUntilDone(Berry.Utils.Utils.WaitForAction(SessionAssistant.main.CanIWait, 0.1f).CancelWith(gameObject));

            EveryStepEvent.Invoke();
        }
    }

    /// <summary>
    /// При паузе перестаем проверять кадаждый кадр
    /// </summary>
    public void PauseMoving(bool pause)
    {
        // Repeating the current pause state does nothing, so the coroutine is neither killed twice
        // nor started twice.
        if (mInPause != pause)
        {
            mInPause = pause;
            if (mInPause)
            {
                Timing.KillCoroutines(mMovingHandle.Value);
            }
            else
            {
                PauseEndedEvent.Invoke();
                StartSwapListening();
            }
        }
    }
}
