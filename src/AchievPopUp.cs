/*
 * Fills a scroll list with one cell per achievement whose global type is Local when the popup is
 * enabled, and destroys those cells when it is disabled. All cells are instantiated inactive
 * first, then activated and bound through SetAchievItem in a second pass. The mask helper stays
 * off while the list is rebuilt and is switched on only after it is filled. Enabling also marks
 * the jumping cup as shown and saves that to the device.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievPopUp : MonoBehaviour
{
    public Transform ScrollArea;
    public GameObject AchivCellPrefab;
    public GameObject maskHelper;

    void OnEnable()
    {
        maskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = false;
        CreateItems();
        AchievAssistant.main.jumpingCupShowed = true;
        AchievAssistant.main.jumpingCupNeedToShow = false;
        AchievAssistant.main.SaveToDevice();//cup is not shown, write it to device
    }

    private void OnDisable() {
        foreach (Transform child in ScrollArea) {
            AchieveCommonTypeCell ach_cell = child.GetComponent<AchieveCommonTypeCell>();
            // Only children carrying an achievement cell are destroyed, so other objects under the
            // scroll area stay.
            if (ach_cell != null)
                Destroy(child.gameObject);
        }
        maskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = false;
    }

    void CreateItems()
    {
        Dictionary<AchieveCommonTypeCell, AchievBase> commonTypeCellAchievDict = new Dictionary<AchieveCommonTypeCell, AchievBase>(); // cell reference to achiv
        var localAchievs = AchievAssistant.main.achievementDict.Where(x => x.Value.requirement.globalType == achievGlobalTypes.Local);
        foreach (var achiev in localAchievs){
            GameObject cell = Instantiate(AchivCellPrefab, Vector3.zero, Quaternion.identity, ScrollArea);
            var cellTransform = cell.GetComponent<RectTransform>();
            // Local rotation and scale are reset so cells parented under ScrollArea keep an
            // identity transform relative to it.
            cell.transform.localRotation = Quaternion.identity;
            cellTransform.localScale = Vector3.one;
            AchieveCommonTypeCell commonCell = cell.GetComponent<AchieveCommonTypeCell>();
            commonTypeCellAchievDict.Add(commonCell, achiev.Value);
            cell.SetActive(false);
        }

        foreach (var pair in commonTypeCellAchievDict){
            pair.Key.gameObject.SetActive(true);
            pair.Key.SetAchievItem(pair.Value);
        }

        maskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = true;
    }

    public void CallMapAchievsWin()
    {
        // The current map is recorded before the page opens so the world achievements page knows
        // which world to list.
        AchievAssistant.main.worldToShow = ProfileAssistant.main.local_profile.CurrentMap;
        UIAssistant.main.ShowPage("WorldPrimaryAchievements");
    }

}
