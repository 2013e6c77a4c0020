/*
 * Fills and refreshes the tabbed collections window through tab callbacks. The prepare callbacks
 * build a grid of CollectionOnPageItem cards from buildings of one type that have the
 * CollectionKey attribute, with one card per collection name. The show callbacks clear that tab's
 * notification counter and make every card on the page recheck its saved state. OnDisable destroys
 * every card in every grid, so the prepare callbacks must run again before cards exist after the
 * window reopens.
 */
using System.Collections.Generic;
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class CollectionsPageController : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all instances; it is passed to each card, which reads the common
    /// collection table when the value is CollectionCommon.
    /// </summary>
    public static string CollectionKey = "CollectionCommon";
    public GameObject CollectionsCommonParamsObject;
    public GameObject buttonsParent;
    public GameObject ItemPrefab;

    [HideInInspector]
    public int mCurrTab = 0;

    public string buttonSound = "UIButton";

    private void Awake()
    {
    }

    private void Init()
    {
    }

    private void OnEnable()
    {
        Debug.Log("CollectionsPageController>> OnEnable");
    }

    private void OnDisable()
    {
        // The true argument includes inactive grids, so hidden tabs are cleared as well.
        var grids = GetComponentsInChildren<GridLayoutGroup>(true);
        foreach (var grid in grids)
        {
            foreach (Transform item in grid.transform)
            {
                Destroy(item.gameObject);
            }
        }
    }

    private void ChangePage(TabPage page)
    {
        // The show callbacks clear the same counter just before this; the second call finds it
        // already at -1 and does nothing.
        ClearNotificationCounter(page.NotificationName);
        var itemsCollection = page.GetComponentsInChildren<CollectionOnPageItem>();
        foreach (var item in itemsCollection)
        {
            if (item)
                item.CheckCardState(CollectionKey);
        }
    }

    /// <summary>
    /// Keeps the first building met for each collection name, e.g. A and B in X and C in Y give
    /// {X:A, Y:C}; a later duplicate replaces the stored one only when its state is Done.
    /// </summary>
    private Dictionary<string, Building> CreateUniqueItems(List<Building> buildings)
    {
        var uniqueBuildings = new Dictionary<string, Building>();
        foreach (var building in buildings)
        {
            var collectionName = building.GetAttributeName(CollectionKey);
            Building buildObj;
            if (!uniqueBuildings.TryGetValue(collectionName, out buildObj))
            {
                uniqueBuildings.Add(collectionName, building);
                Debug.LogFormat("character.BuildingCollectionNameProp {0}", collectionName);
            }
            else
            {
                var buildingCollectionState = GetCollectionState(building);
                if (buildingCollectionState == CollectionItemCardState.Done)
                {
                    uniqueBuildings[collectionName] = building;
                }
            }
        }

        return uniqueBuildings;
    }

    private void CreateContent(TabPage page)
    {
        // Uses the first grid found in the page.
        var grid = page.GetComponentInChildren<GridLayoutGroup>().transform;
       
        // Each panel loads one building type; any other notification name creates no cards.
        switch (page.NotificationName)
        {
            case NotificationCounterNames.CollectionsCharactersPanel:

                List<Building> charData = Building.GetBuildingListByAttributeType(CollectionKey, BuildingType.Character);
                var collectionCharacter = CreateUniqueItems(charData);
                foreach (var character in collectionCharacter.Values)
                {
                    var charState = GetCollectionState(character);
                    CreateCollectionItem(grid, character, charState);
                }
                break;
            case NotificationCounterNames.CollectionsBuildingsPanel:
                List<Building> buildData = Building.GetBuildingListByAttributeType(CollectionKey, BuildingType.Building);
                var collectionBuild = CreateUniqueItems(buildData);
                foreach (var build in collectionBuild.Values)
                {
                    var buildState = GetCollectionState(build);
                    CreateCollectionItem(grid, build, buildState);
                }
                break;
            case NotificationCounterNames.CollectionsObstaclesPanel:
                List<Building> obstData = Building.GetBuildingListByAttributeType(CollectionKey, BuildingType.Obstacle);
                var collectionObstacle = CreateUniqueItems(obstData);
                foreach (var obstacle in collectionObstacle.Values)
                {
                    var obstacleState = GetCollectionState(obstacle);
                    CreateCollectionItem(grid, obstacle, obstacleState);
                }
                break;
            default:
                break;
        }
    }

    public static CollectionItemCardState GetCollectionState(Building building)
    {
        // Returns Unlocked when the building's scenario is done and Locked otherwise.
        CollectionItemCardState state = building.IsBuildingScenarioDone()
                                      ? CollectionItemCardState.Unlocked 
                                      : CollectionItemCardState.Locked;
      
        return state;
    }

    private void CreateCollectionItem(Transform parentGrid, Building baseObj, CollectionItemCardState state)
    {
        if (baseObj == null)
            Debug.Log("CreateCollectionItem>> baseObj NULL!!!!!!!!!!!!!");
        // The card is parented to the grid so the layout group places it; Create does the rest of
        // the setup.
        var item = Instantiate(ItemPrefab, 
                                Vector3.zero, 
                                Quaternion.identity, 
                                parentGrid);
        var pageItem = item.GetComponent<CollectionOnPageItem>();
        pageItem.Create(CollectionKey, baseObj, state);
    }

    #region Callbacks by Tabs

    /// <summary>
    /// Вызывается при подготовке таба <see cref="TabController>>
    /// </summary>
    /// <param name="page"></param>
    public void CharactersOnPrepare(TabPage page)
    {
        CreateContent(page);
    }

    public void CharactersOnShow(TabPage page)
    {
        Debug.Log("CollectionPageController CharactersOnShow");
        ClearNotificationCounter(NotificationCounterNames.CollectionsCharactersPanel);
        ChangePage(page);
    }

    /// <summary>
    /// Вызывается при подготовке таба <see cref="TabController>>
    /// </summary>
    /// <param name="page"></param>
    public void BuildingsOnPrepare(TabPage page)
    {
        CreateContent(page);
    }

    public void BuildingsOnShow(TabPage page)
    {
        ClearNotificationCounter(NotificationCounterNames.CollectionsBuildingsPanel);
        ChangePage(page);
    }

    public void ObstaclesOnPrepare(TabPage page)
    {
        var obstacles = Building.GetBuildingListByAttributeType(CollectionKey, BuildingType.Obstacle);
        // A tab with no obstacles is switched off instead of being filled.
        if (obstacles.Count > 0)
        {
            CreateContent(page);
        }
        else
        {
            page.Active = false;
        }
    }

    public void ObstaclesOnShow(TabPage page)
    {
        ClearNotificationCounter(NotificationCounterNames.CollectionsObstaclesPanel);
        ChangePage(page);
    }

    #endregion


    private void ClearNotificationCounter(NotificationCounterNames notifName)
    {
        // Only a value of 1 is reset to -1, saved and redrawn, e.g. 1 becomes -1 while 0 or 3 stay
        // as they are.
        var valueCounter = (int)ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName];
        if (valueCounter == 1)
        {
            ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName] = -1;
            UserProfileUtils.WriteElementStates();
            UpdateNotificationCounters();
        }
    }

    /// <summary>
    /// Пересчитать и обновить счетчики
    /// </summary>
    private void UpdateNotificationCounters()
    {
        // Only active counters under the tab buttons are found and refreshed.
        var counters = buttonsParent.GetComponentsInChildren<WorldNotificationCounter>();
        foreach (var counter in counters)
        {
            counter.UpdateCounter();
        }
    }


    private void ChangePosition(int direction)
    {
    }
}
