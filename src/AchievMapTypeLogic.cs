/*
 * Builds the map achievement list for the world in AchievAssistant.main.worldToShow and clears it
 * again on disable. CreateItems creates one cell per matching WorldSecondary achievement while the
 * mask helper is off. It then turns the helper back on and only after that binds each cell to its
 * achievement.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievMapTypeLogic : AchievBaseTypeLogic
{
    public GameObject SubAchivCellPrefab;
    public Transform cellParent;
    
    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Only children that carry an AchievMapTypeCell are destroyed, so any other children of
        // cellParent stay.
        foreach (Transform child in cellParent)
        {
            if (child.GetComponent<AchievMapTypeCell>() != null)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        MaskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = false;
    }

    public void CreateItems()
    {
        MaskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = false;
        Dictionary<AchievMapTypeCell, AchievBase> cells = new Dictionary<AchievMapTypeCell, AchievBase>();

        string mapId = AchievAssistant.main.worldToShow.ToString();
        // Map ids are compared as strings, so worldToShow's ToString output must match
        // requirement.map exactly.
        var achivItems = AchievAssistant.main.achievementDict.Where(x => x.Value.requirement.globalType == achievGlobalTypes.WorldSecondary && x.Value.requirement.map == mapId);
        foreach (var item in achivItems)
        {
            GameObject cellObject = Instantiate(SubAchivCellPrefab, Vector3.zero, Quaternion.identity, cellParent);
            RectTransform rTransform = cellObject.GetComponent<RectTransform>();

            cellObject.transform.localRotation = Quaternion.identity;
            rTransform.localScale = Vector3.one;

            AchievMapTypeCell cell = cellObject.GetComponent<AchievMapTypeCell>();
            cells.Add(cell, item.Value);
        }

        MaskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = true;

        foreach (var item in cells)
        {
            item.Key.SetAchievItem(item.Value);
        }
    }
}
