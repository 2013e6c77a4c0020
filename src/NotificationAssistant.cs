/*
 * Exposes the most recently awakened instance as a static main, holding the store notification
 * counter.
 */
using UnityEngine;
using MEC;
using Berry.Utils;

public class NotificationAssistant : MonoBehaviour {

    public static NotificationAssistant main;
    public NotificationCounter StoreCounter;

    private void Awake()
    {
        main = this;
    }
    void OnEnable()
    {
    }

    public void UpdateCounters()
    {
    }

    
}
