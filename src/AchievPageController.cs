/*
 * Switches between two achievement tabs, common (0) and map (1), animating the pages and clearing
 * their notification badges. Init collects each child page that has an Animator, plus its grid,
 * into parallel lists indexed by tab. OnEnable rebuilds both item lists, reopens the page stored
 * in AchievPageCommonParams, and marks the jumping cup as shown and saved. The toggle handlers
 * call ButtonClicked to animate and remember the tab, then ChangePage to sync the toggles, clear
 * the badge and enable the page mask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievPageController : MonoBehaviour
{
    public GameObject AchievCommonParamsObject;
    public GameObject buttonsParent;

    [HideInInspector] public int mCurrTab = 0;

    private List<Animator> mPageAnimators = new List<Animator>();
    private List<GameObject> mGrids = new List<GameObject>();
    /// <summary>
    /// Maps each tab index to the notification counter that tab clears. Only keys 0 and 1 exist, so
    /// ChangePage throws for any other id.
    /// </summary>
    private Dictionary<int, NotificationCounterNames> tabPageAssosiation = new Dictionary<int, NotificationCounterNames>();

    void Awake()
    {
        Init();

        if (GameVariant.main.OneMapGame)
        {
            InitOneMapGameAchiev();
        }
    }

    void Init()
    {
        foreach (Transform page in transform)
        {
            Animator animator = page.GetComponent<Animator>();
            if (animator)
            {
                mPageAnimators.Add(animator);
                // Takes the first GridLayoutGroup under the page, inactive ones included, so
                // mGrids stays aligned with mPageAnimators.
                mGrids.Add(animator.gameObject.GetComponentInChildren<GridLayoutGroup>(true).gameObject);
            }
        }

        tabPageAssosiation.Add(0, NotificationCounterNames.AchievementsCommon);
        tabPageAssosiation.Add(1, NotificationCounterNames.AchievementsMap);
    }
    void InitOneMapGameAchiev()
    {
        buttonsParent.SetActive(false);
    }

    void OnEnable()
    {
        Debug.Log("AchievementPageController>> OnEnable");

        int currPage = AchievCommonParamsObject.GetComponent<AchievPageCommonParams>().currentPage;
        
        // Rebuilds content for each grid index; CreateContent acts only on 0 and 1.
        for (int i = 0; i < mGrids.Count; i++)
        {
            //Lets recreate content coz it easer to get player prog
            CreateContent(i);
        }

        ChangePage(currPage);

        AchievAssistant.main.jumpingCupShowed = true;
        AchievAssistant.main.jumpingCupNeedToShow = false;
        AchievAssistant.main.SaveToDevice();
    }

    void OnDisable()
    {
        foreach (GameObject grid in mGrids)
        {
            foreach (Transform achiev in grid.transform)
            {
                Destroy(achiev.gameObject);
            }
        }
    }

    /// <summary>
    /// The new page gets Direction 2 when moving to a higher index or -2 when moving to a lower
    /// one, and the old page gets -1 or 1. Going from tab 0 to 1, page 1 gets 2 and page 0 gets -1.
    /// Clicking the current tab changes no animator and plays no sound.
    /// </summary>
    public void ButtonClicked(int buttonId)
    {
        for (int i = 0; i < mPageAnimators.Count; i++)
        {
            if (i == buttonId)
            {
                if (buttonId > mCurrTab)
                {
                    mPageAnimators[buttonId].SetInteger("Direction", 2);
                }
                else if (buttonId < mCurrTab)
                {
                    mPageAnimators[buttonId].SetInteger("Direction", -2);
                }
            }
            else if (i == mCurrTab)
            {
                if (i < buttonId)
                {
                    mPageAnimators[i].SetInteger("Direction", -1);
                }
                if (i > buttonId)
                {
                    mPageAnimators[i].SetInteger("Direction", 1);
                }
            }
        }

        if (mCurrTab != buttonId)
        {
            AudioAssistant.Shot("TabChanged");
        }

        mCurrTab = buttonId;
        AchievCommonParamsObject.GetComponent<AchievPageCommonParams>().currentPage = mCurrTab;
    }

    void ChangePage(int id)
    {
        if (id != mCurrTab)
        {
            Toggle[] headerToggles = buttonsParent.GetComponentsInChildren<Toggle>();

            for (int i = 0; i < headerToggles.Length; i++)
            {
                // Exactly one toggle ends up on, the one at index id, following the order of the
                // toggles under buttonsParent.
                headerToggles[i].isOn = (i == id);
            }
        }

        ClearNotificationCounter(tabPageAssosiation[id]);
        AchievBaseTypeLogic pageLogic = mPageAnimators[id].GetComponent<AchievBaseTypeLogic>();
        pageLogic.HandleMask(true);
    }

    void CreateContent(int tab)
    {
        switch (tab)
        {
            case 0:
                AchievCommonTypeLogic commonLogic = GetComponentInChildren<AchievCommonTypeLogic>();
                commonLogic.CreateItems();
                break;
            case 1:
                AchievMapTypeLogic mapLogic = GetComponentInChildren<AchievMapTypeLogic>();
                mapLogic.CreateItems();

                break;
        }
    }

    /// <summary>
    /// Reacts only to a toggle turning on, so the off event from the other toggle is ignored.
    /// </summary>
    public void AchievCommonButtonPressed(bool active)
    {
        if (active)
        {
            ButtonClicked(0);
            ClearNotificationCounter(NotificationCounterNames.AchievementsCommon);
            ChangePage(0);
        }
    }

    public void AchievMapButtonPressed(bool active)
    {
        if (active)
        {
            ButtonClicked(1);
            ClearNotificationCounter(NotificationCounterNames.AchievementsMap);
            ChangePage(1);
        }
    }
    private void ClearNotificationCounter(NotificationCounterNames notifName)
    {
        int counterState = (int)ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName];

        // Only state 1 is cleared, to -1; it is then written with WriteElementStates and the
        // header counters are refreshed. Other states are left alone.
        if (counterState == 1)
        {
            ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName] = -1;
            UserProfileUtils.WriteElementStates(true);
            UpdateNotificationCounters();
        }
    }

    void UpdateNotificationCounters()
    {
        WorldNotificationCounter[] counters = buttonsParent.GetComponentsInChildren<WorldNotificationCounter>();

        foreach(WorldNotificationCounter counter in counters)
        {
           counter.UpdateCounter();
        }
    }
}
