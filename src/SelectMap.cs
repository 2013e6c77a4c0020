using System.Linq;
using UnityEngine;

/// <summary>
/// The world-select page: a card per world, in world order.
/// </summary>
public class SelectMap : MonoBehaviour
{
    public static SelectMap main;

    // The world 1 building whose state allows travel by vouchers.
    public string TravelingBuildingId = "Traveling";

    void Awake()
    {
        main = this;
    }

    void OnEnable()
    {
        foreach (var card in GetComponentsInChildren<SelectMapCard>())
        {
            card.Init();
        }
    }

    /// <summary>
    /// Makes the nearest open world below the current one current.
    /// </summary>
    public void SetPreviousCurrentMap()
    {
        var profile = ProfileAssistant.main.local_profile;
        profile.CurrentMap = Enumerable.Range(1, profile.CurrentMap - 1).LastOrDefault(x => x == 1 || profile.worlds[x].State == MapCardState.Unlocked);
        profile.CurrentMap = Mathf.Max(1, profile.CurrentMap);
        LevelMap.main.Refresh();
    }

    public void UnlockMap(SelectMapCard card)
    {
        ProfileAssistant.main.local_profile.worlds[card.MapIndex].NewOpen = true;
        card.Init();
        UserProfileUtils.WriteLocalProfileOnDevice();
    }
}
