/*
 * Exposes an inspector-serializable event whose listeners receive a UnityEvent<bool>, plus an
 * invert flag.
 */
using UnityEngine;

public class CallbackMask : MonoBehaviour
{
    public CallbackMaskUnityEvent CallbackEvent;

    public bool MaskInvert = false;

    public void Callback(bool val)
    {
    }

    /// <summary>
    /// Serializable so Unity can show and save this generic event subclass in the inspector.
    /// </summary>
    [System.Serializable]
    public class CallbackMaskUnityEvent : UnityEngine.Events.UnityEvent<UnityEngine.Events.UnityEvent<bool>> { }

    void OnEnable()
    {
    }
}
