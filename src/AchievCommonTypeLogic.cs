/*
 * Fills the tab with a cell per world-primary achievement of the shown world, under cellParent,
 * and turns the mask helper's sprite mask off when disabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The first tab of the world achievements page: a cell per world-primary achievement of the
/// world in AchievAssistant.main.worldToShow.
/// </summary>
public class AchievCommonTypeLogic : AchievBaseTypeLogic
{
    public GameObject AchivCellPrefab;
    public Transform cellParent;

    void OnDisable()
    {
        MaskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = false;
    }

    public void CreateItems()
    {
        HandleMask(false);
        // Maps are compared as strings, so world 3 matches achievements whose map is "3".
        string mapId = AchievAssistant.main.worldToShow.ToString();
        var cells = new Dictionary<AchieveCommonTypeCell, AchievBase>();
        foreach (var item in AchievAssistant.main.achievementDict.Values.Where(x => x.requirement.globalType == achievGlobalTypes.WorldPrimary && x.requirement.map == mapId))
        {
            var cell = Instantiate(AchivCellPrefab, Vector3.zero, Quaternion.identity, cellParent);
            // Local rotation and scale are reset so each cell sits in cellParent's frame.
            cell.transform.localRotation = Quaternion.identity;
            cell.transform.localScale = Vector3.one;
            cells.Add(cell.GetComponent<AchieveCommonTypeCell>(), item);
        }
        // All cells exist before any is given its achievement.
        foreach (var pair in cells)
            pair.Key.SetAchievItem(pair.Value);
    }
}
