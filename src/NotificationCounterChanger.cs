/*
 * Sets a named notification counter in the local profile to 1 or -1 and writes element states
 * right after each change.
 */
using UnityEngine;

public class NotificationCounterChanger : MonoBehaviour {

	public NotificationCounterNames CounterName;

    public void ActivateCounter()
    {

        ProfileAssistant.main.local_profile.NotificationCounters[CounterName] = 1;
        UserProfileUtils.WriteElementStates(true);

    }

    public void DeactivateCounter()
    {
        ProfileAssistant.main.local_profile.NotificationCounters[CounterName] = -1;
        UserProfileUtils.WriteElementStates(true);
    }
}
