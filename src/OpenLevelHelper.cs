using UnityEngine;

/// <summary>
/// Opens the levels behind a bought gate: in the profile at once, on the map when its event runs,
/// which then ends.
/// </summary>
public class OpenLevelHelper : MonoBehaviour
{
    public void OpenLevelsInRealProfile(int openTo, InventoryPrefabItemInfo vouchers)
    {
        var profile = ProfileAssistant.main.RealLocalProfile;
        profile.last_open_level = Mathf.Max(profile.last_open_level, openTo);
        if (vouchers != null)
        {
            profile[vouchers.ItemID] += vouchers.Count;
        }
    }

    public void OpenLevels(int openTo, Animator animator)
    {
        if (animator)
        {
            animator.SetTrigger("OpenLevels");
        }
        LevelMap.main.levelButtons.ForEach(x => x.Refresh());
        // The map is the player's again once the levels stand open.
        ZXInteraction.SetGlobalInteraction(true);
        MapEventAssistant.main.RemoveEvent(MapEventNames.OpenLevels, true);
    }
}
