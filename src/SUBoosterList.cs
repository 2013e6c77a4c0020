/*
 * Builds the pre-level booster buttons from prefabs each time the panel is enabled, runs a
 * one-time map tutorial that can grant and mark a free booster, and plays the start-of-level
 * booster flight. OnEnable instantiates the buttons, links each one back to this list, and then
 * checks for a tutorial. OnDisable destroys the buttons again, so they exist only while the panel
 * is shown. The tutorial check picks a tutorial entry by level number, finds the target button's
 * name in MapCutScene data, and then marks that button free or clears the mark. Show and its
 * coroutine are static and work from SUBoosterButton.bag, keeping session interaction off until
 * the launched flyers have finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;


public class SUBoosterList : MonoBehaviour
{
    [HideInInspector]
    public GameObject[] boosterPrefabsList;
    /// <summary>
    /// Each entry ties a booster id to the level where its tutorial runs, and only the first match
    /// for a level is used.
    /// </summary>
    public List<SUTutorData> tutorials;
    [HideInInspector]
    public List<GameObject> boosterRealObjList = new List<GameObject>();
    [HideInInspector]
    public bool isItLevelForBoosterTutor;
    [HideInInspector]
    public string CurrTutorBoosterId;
    private CallMapTutorial currCMT;

    private void OnEnable()
    {
        currCMT = null;

        // Reset on every enable so state from an earlier showing is not reused.
        boosterRealObjList.Clear();
        CurrTutorBoosterId = string.Empty;

        foreach (GameObject prefab in boosterPrefabsList)
        {
            GameObject booster = Instantiate(prefab, Vector3.zero, Quaternion.identity, this.transform);
            // Strips the Instantiate suffix so the child keeps the prefab's name, which
            // FindDeepChild later matches against the tutorial target name.
            booster.name = booster.name.Replace("(Clone)", string.Empty);

            RectTransform boosterRect = booster.GetComponent<RectTransform>();
            booster.transform.localRotation = Quaternion.identity;
            boosterRect.localScale = new Vector3(1, 1, 1);

            SUBoosterButton boosterButton = booster.GetComponent<SUBoosterButton>();
            boosterButton.boosterList = this;
            // The back-reference is assigned first so that DefferedAwake runs with the list
            // already set.
            boosterButton.DefferedAwake();
        }

        // Runs only after all buttons exist, because the tutorial looks up its target by name
        // under this transform.
        CheckIfNeedAndCallTutotial();
    }

    private void OnDisable()
    {
        var onLevelSelectedPage = UIAssistant.main.GetCurrentPage() == "LevelSelectedPopup";
        // A running tutorial cut-scene is discarded when the panel closes, unless the current page
        // is the level-selected popup.
        if (MapCutScene.isPlaying && !onLevelSelectedPage)
            MapCutScene.main.DiscardTutorial();

        // Pairs with the instantiation in OnEnable so that enabling the panel again does not
        // duplicate buttons.
        foreach (Transform child in transform)
            Destroy(child.gameObject);
    }

    public void CheckIfNeedAndCallTutotial()
    {
        var tutortodisplay = tutorials.Where(x => x.tutorLevel == LevelProfile.main.levelNumber);
        // Tutorials run only on world 1, path 0, stage 0. For example, on world 2 nothing happens
        // even if an entry lists the current level.
        bool firstpathforthisworld = (LevelProfile.main.world == 1) && (LevelProfile.main.path == 0) && (LevelProfile.main.stageNumber == 0);

        if (tutortodisplay.Count() > 0 && firstpathforthisworld)
        {
            SUTutorData tutorial = tutortodisplay.FirstOrDefault();
            CurrTutorBoosterId = tutorial == null ? string.Empty : tutorial.boosterID;
            MapCutScene.MapTutorialType typeTut = tutorial == null ? MapCutScene.MapTutorialType.None : tutorial.tutorType;
            string targetName = string.Empty;

            if (typeTut != MapCutScene.MapTutorialType.None)
            {
                var mapdata = MapCutScene.main.mapTutorDataList.Find(x => x.tutorName == typeTut);
                targetName = mapdata.tutorTargetObjName;
            }

            // firstpathforthisworld is already true at this point, so in practice this only tests
            // whether the entry has a booster id.
            bool NeedPrepareTutDisplay = firstpathforthisworld && !string.IsNullOrEmpty(CurrTutorBoosterId);
            if (NeedPrepareTutDisplay)
            {
                var callMapTutorial = GetComponent<CallMapTutorial>();
                currCMT = callMapTutorial;
                // Looks up two steps in the tutorial array, the booster step and the level-select
                // play step, which are then played in that order. FindIndex gives -1 when no step
                // matches.
                int indexBTutorPass = System.Array.FindIndex(callMapTutorial.tutorialArray, x => x.tutorialType == typeTut);

                int indexPLevSel = System.Array.FindIndex(callMapTutorial.tutorialArray, x => x.tutorialType == MapCutScene.MapTutorialType.Tut_LevSelPopUp_Play);

                if (callMapTutorial && callMapTutorial.CanShowTutorial(indexBTutorPass))
                {
                    // Grants one unit of the booster, activates it in the inventory if needed, and
                    // saves, all before the button is refreshed.
                    ProfileAssistant.main.local_profile[CurrTutorBoosterId] += 1;
                    if (!ProfileAssistant.main.local_profile.inventoryItemsActivator.IsItemActivated(CurrTutorBoosterId))
                        ProfileAssistant.main.local_profile.inventoryItemsActivator.ActivateExistanceItem(CurrTutorBoosterId);
                    ProfileAssistant.main.SaveUserInventory();

                    ActivateFreeBoosterObject(CurrTutorBoosterId, targetName);

                    List<int> tutorialOrder = new List<int> {
                    indexBTutorPass, indexPLevSel
                };

                    callMapTutorial.OpenMapObjTutorCustomSequence(tutorialOrder);
                }
                else
                {
                    // When the tutorial cannot be shown, the button is still marked free, but no
                    // extra unit is granted.
                    ActivateFreeBoosterObject(CurrTutorBoosterId, targetName);
                }
            }
            else
            {
                // The level has a tutorial entry but no booster id, so the target button's free
                // mark is cleared.
                DeactivateFreeBombsObject(CurrTutorBoosterId, targetName);
            }
        }
    }

    void ActivateFreeBoosterObject(string itemID, string targetName)
    {
        // Searches the whole hierarchy under this list, not only its direct children.
        Transform target = targetName == null ? null : transform.FindDeepChild(targetName, true);

        foreach (var boosterObj in boosterRealObjList)
        {
            SUBoosterButton button = boosterObj.GetComponent<SUBoosterButton>();

            if (button != null && button.boosterItemId == itemID)
            {
                button.SetActivity();
                button.ShowingLogic();
            }
        }

        if (target)
        {
            SUBoosterButton button = target.GetComponent<SUBoosterButton>();
            button.FreeBooster = true;
            button.RefreshFreeSUBooster();

            // Passes the free button's id and icon to the current level's reward setup.
            var levelclass = Level.all[LevelProfile.main.level];
            var icon = button.visualPartIcon;
            levelclass.SetRewardBoosterPrefab(button.boosterItemId, icon, 0, 3);
        }
    }

    void DeactivateFreeBombsObject(string itemID, string targetName)
    {
        Transform target = transform.FindDeepChild(targetName, true);

        if (target)
        {
            SUBoosterButton button = target.GetComponent<SUBoosterButton>();
            button.FreeBooster = false;
            button.RefreshFreeSUBooster();
        }
    }

    public static void Show()
    {
        // bag holds the ids of the boosters chosen for the level. With an empty bag nothing
        // launches and the cut-scene delay flag is left unchanged.
        if (SUBoosterButton.bag.Count > 0)
        {
            Timing.RunCoroutine(LaunchBoostersRoutine());
            SessionAssistant.main.NeedDelayCutScene = true;
        }
    }

    private static IEnumerator<float> LaunchBoostersRoutine()
    {
        // Blocks input and marks a critical operation while the boosters fly. All three flags are
        // restored at the end of the routine.
        SessionAssistant.main.CriticalOperation = true;
        SessionAssistant.main.interaction = false;
        // Waits until panel animations are over and the field has appeared before the page is
        // shown.
        while (CPanel.uiAnimation > 0 || !FieldAssistant.main.FieldAppeared)
            yield return 0f;

        string pageName = "SUBoostersOnStartLevel";
        UIAssistant.main.ShowPage(pageName, false, true);
        GameObject page = GameObject.Find(pageName);
        if (!page)
            yield break;

        SUBoosterLauncher[] flyers = page.GetComponentsInChildren<SUBoosterLauncher>(true);
        var flyersForLaunch = new List<SUBoosterLauncher>();

        foreach (var flyer in flyers)
        {
            // Only flyers whose id is in the bag are shown and launched, and the others are
            // hidden.
            if (SUBoosterButton.bag.Contains(flyer.BoosterId))
            {
                flyer.gameObject.SetActive(true);
                flyersForLaunch.Add(flyer);
            }
            else
            {
                flyer.gameObject.SetActive(false);
            }
        }

        while (CPanel.uiAnimation > 0)
            yield return 0f;

        yield return Timing.WaitForSeconds(1f);

        // The loop below polls this static counter until it returns to zero, so it is reset before
        // the launches start.
        SUBoosterLauncher.FlyerCount = 0;
        foreach (SUBoosterLauncher flyer in flyersForLaunch)
            flyer.Launch();

        UIAssistant.main.SetPanelVisible(pageName, false, false);

        while (SUBoosterLauncher.FlyerCount > 0)
            yield return 0f;

        SessionAssistant.main.interaction = true;
        SessionAssistant.main.NeedDelayCutScene = false;
        SessionAssistant.main.CriticalOperation = false;
        DebugHelper.Log(DebugName.SUBooster, $"конец работы су-бустеров. разрешили interaction.");
    }
}

/// <summary>
/// Serializable so that the tutorials list can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class SUTutorData
{
    public string boosterID;
    public int tutorLevel;
    public MapCutScene.MapTutorialType tutorType;
}
