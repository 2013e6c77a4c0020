/*
 * Sets a named world notification counter to 1 in the real local profile, then writes element
 * states; subclasses can override this.
 */
using UnityEngine;

public class WorldNotificationCounterChanger : MonoBehaviour
{
    public NotificationCounterNames CounterName;

    public virtual void ActivateCounter()
    {
        ProfileAssistant.main.RealLocalProfile.WorldNotificationCounters[CounterName] = 1;
        UserProfileUtils.WriteElementStates(true);
    }
}
