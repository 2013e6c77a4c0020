/*
 * On arrival, a QuestBuilding target is purchased and the flyer destroyed; the launch event is
 * removed in every case.
 */
using UnityEngine;

public class RewardQuestFlyer : UIToMapFlyer
{
    protected override void Finish()
    {
		QuestBuilding building = target.GetComponent<QuestBuilding>();
		if (building != null)
		{
			building.Purchase();
			CleanUp();
		}

		MapEventAssistant.main.RemoveEvent(MapEventNames.LaunchAwardToBuilding, true);
	}
}
