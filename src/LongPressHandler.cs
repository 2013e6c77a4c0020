/*
 * Detects a held press. Pointer-down records the unscaled time, and Update fires onLongPressEv
 * once the hold reaches duration. Pointer-up clears the timer and fires onLongPressFinishedEv only
 * if the long press had fired.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Tells when a press on the object has lasted long enough, and when that long press ends.
/// </summary>
public class LongPressHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [System.Serializable]
    public class BoolEvent : UnityEvent<bool> { }

    public float duration = 0.5f;
    public BoolEvent onLongPressEv = new BoolEvent();
    public BoolEvent onLongPressFinishedEv = new BoolEvent();

    /// <summary>
    /// Minus one means no press is held; Update only times a press while this is zero or more.
    /// </summary>
    float mPressTime = -1f;
    bool mLong;

    public void OnPointerDown(PointerEventData eventData)
    {
        mPressTime = Time.unscaledTime;
        mLong = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mPressTime = -1f;
        if (mLong)
        {
            mLong = false;
            onLongPressFinishedEv.Invoke(true);
        }
    }

    void Update()
    {
        // mLong makes the event fire once per press, and unscaled time keeps counting when
        // timeScale is zero. For example, a press at 3.0 with duration 0.5 fires on the first
        // frame at or after 3.5.
        if (mPressTime >= 0f && !mLong && Time.unscaledTime - mPressTime >= duration)
        {
            mLong = true;
            onLongPressEv.Invoke(true);
        }
    }
}
