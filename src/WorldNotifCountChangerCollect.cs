using System.Linq;
using Berry.Utils;
using UnityEngine;

public class WorldNotifCountChangerCollect : WorldNotificationCounterChanger
{
    public override void ActivateCounter()
    {

        Building building = GetComponent<Building>();
        BuildingAttributes targetAttributes = building.GetBuildingAttributes(CollectionsPageController.CollectionKey);

        // Counts buildings on the current location with the same type and key as this one whose
        // collection state has reached Unlocked. This building is included if it qualifies.
        int myCollectableCount = LevelMap.main.CurrentLocation // current island
            .GetComponentsInChildren<Building>() // get all buildings
            .Count(buildItem => // search all buildings
            {
                BuildingAttributes attributes = buildItem.GetBuildingAttributes(CollectionsPageController.CollectionKey);

                if (attributes != null && attributes.buildKey == "Warehouse")
                {
                    Debug.LogFormat("Building {0}, Type {1}, Collection State = {2}. battr.buildingKey {3}, battr.buildingType {4}",
                        attributes.buildKey,
                        attributes.buildType,
                        CollectionsPageController.GetCollectionState(buildItem),
                        targetAttributes.buildKey,
                        targetAttributes.buildType);
                }



                return (attributes != null && // building has attributes
                        attributes.buildType == targetAttributes.buildType && // type is the same
                        attributes.buildKey == targetAttributes.buildKey && // and key
                        CollectionsPageController.GetCollectionState(buildItem) >= CollectionItemCardState.Unlocked);
            });

        // Only an exact count of 1 activates the counter, so the second and later collectables of
        // this kind leave it unchanged.
        if (myCollectableCount == 1)
        {
            ProfileAssistant.main.RealLocalProfile.WorldNotificationCounters[CounterName] = 1;
            UserProfileUtils.WriteElementStates(true);
        }
    }
}
