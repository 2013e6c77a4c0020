/*
 * Drives one map card on the map-selection screen. It reads the card's world data from the local
 * profile, feeds the card's state into an Animator, and handles taps on the lock, info and play
 * controls. Init must run before State, OpenDate or GetData are meaningful, because mMapData is
 * only assigned there. A temporarily unlocked card counts down to OpenDate; when the countdown
 * ends, the card is relocked, the current map steps back and the profile is saved. Several
 * coroutines wait for CPanel.uiAnimation to reach zero and switch global interaction off and back
 * on around animations and page changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using TMPro;

public class SelectMapCard : MonoBehaviour
{
    /// <summary>
    /// When set, Awake removes the Animator and hides every control, and Init returns at once, so
    /// mMapData is never assigned for this card.
    /// </summary>
    public bool ComingSoonCard;
    /// <summary>
    /// Assigned in Init as sibling index plus one and used as the key into the profile's worlds.
    /// </summary>
    public int MapIndex { get; set; }
    private MapCardData mMapData;

    public MapCardState State
    {
        get
        {
            return mMapData.State;
        }
    }

    public DateTime OpenDate
    {
        get { return mMapData.OpenDate; }
    }

    public GameObject Locked;
    public GameObject LockedTimer;
    public GameObject Play;
    public Button MapInfoBtn;

    public GameObject DoneGameObject;

    private Animator mAnimator;

    /// <summary>
    /// Lazily looks up and caches the Animator on first use.
    /// </summary>
    private Animator animator
    {
        get
        {
            if (!mAnimator)
            {
                mAnimator = GetComponent<Animator>();
            }

            return mAnimator;
        }
    }

    /// <summary>
    /// Only State and OpenDate are copied into a new MapCardData; every other field keeps the value
    /// a fresh MapCardData has.
    /// </summary>
    public MapCardData GetData()
    {
        MapCardData result = new MapCardData();
        result.State = State;
        result.OpenDate = OpenDate;
        return result;
    }

    /// <summary>
    /// Кнопка с информацией о достижениях мира
    /// </summary>
    public void InfoPressed()
    {
        AchievAssistant.main.CreateAndCheckAchievsForWorldById(MapIndex);
        UIAssistant.main.ShowPage("WorldPrimaryAchievements");
    }

    private void Awake()
    {
        if (ComingSoonCard)
        {
            Destroy(gameObject.GetComponent<Animator>());
            if (Locked)
            {
                Locked.SetActive(false);
            }
            if (LockedTimer)
            {
                LockedTimer.SetActive(false);
            }
            if (Play)
            {
                Play.SetActive(false);
            }
            if (MapInfoBtn)
            {
                MapInfoBtn.gameObject.SetActive(false);
            }
            if (DoneGameObject)
            {
                DoneGameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Hides Play for one frame and shows it again, and only if it is already visible; it is a MEC
    /// coroutine, so it runs through Timing rather than StartCoroutine.
    /// </summary>
    IEnumerator<float> PlayRedrawRoutine()
    {
        if (Play.activeInHierarchy)
        {
            Play.SetActive(false);

            yield return 0f;

            Play.SetActive(true);
        }
    }

    public void Init()
    {
        if (ComingSoonCard)
        {
            return;
        }
        // The first child becomes world 1, so the card order in the hierarchy must match the world
        // keys in the profile.
        MapIndex = transform.GetSiblingIndex() + 1;
        mMapData = ProfileAssistant.main.local_profile.worlds[MapIndex];
        // World 1 is never left Locked; it is promoted before the animator reads State.
        if (MapIndex == 1)
        {
            if (State == MapCardState.Locked)
            {
                mMapData.State = MapCardState.Unlocked;
            }
        }

        // The Animator's "State" integer receives the enum's numeric value.
        animator.SetInteger("State", (int)State);

        // NewOpen is cleared so the unlock plays only once. For example, with OpenDate two hours
        // ahead the card becomes UnlockedTemporally and gets a timer below; with OpenDate in the
        // past it becomes Unlocked.
        if (mMapData.NewOpen)
        {
            mMapData.NewOpen = false;

            if (mMapData.OpenDate.Subtract(DateTime.Now).TotalSeconds > 0)
            {
                mMapData.State = MapCardState.UnlockedTemporally;
            }
            else
            {
                mMapData.State = MapCardState.Unlocked;
            }

            Unlock();
        }

        // Covers both a card opened just now and one that was already temporary when the screen
        // loaded.
        if (mMapData.State == MapCardState.UnlockedTemporally)
        {
            TryShowTimer();
        }

        if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
        {
            animator.SetTrigger("Current");
        }
        else
        {
            animator.SetTrigger("NotCurrent");
        }
    }

    public void LockPressed()
    {
        // Taps are ignored while any UI animation is running.
        if (CPanel.uiAnimation == 0)
        {
            Debug.Log("LockPressed");
            // Interaction stays off until LockPressedCoroutine has finished the animation and the
            // pending UI animations.
            ZXInteraction.SetGlobalInteraction(false, true);
            StartCoroutine(LockPressedCoroutine()); 
        }
    }

    IEnumerator LockPressedCoroutine()
    {
        animator.SetTrigger("LockPressed");

        // Waiting until the end of the frame lets the trigger move the animator into the
        // LockPressed-tagged state before the tag check.
        yield return new WaitForEndOfFrame();

        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        while (state.IsTag("LockPressed"))
        { 
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }

        while (CPanel.uiAnimation > 0)
        { 
            yield return 0; 
        }

        ZXInteraction.SetGlobalInteraction(true, true);

        // If world 1's traveling building is in this state, the vouchers popup opens, and each
        // BerryStorePurchaserVoucher on it is told which map to target. Otherwise the
        // Cloud_BlockMap page is shown.
        if (ProfileAssistant.main.local_profile.buildings.GetItemForWorld(1, SelectMap.main.TravelingBuildingId).State == BuildingState.CONSTRUCTION_MATERIALS_SPENT_STORAGE_TOUCH_SCROLL)
        {
            UIAssistant.main.ShowPage("win_UseVouchers");
            UseVouchersPopup popup = GameObject.FindObjectOfType<UseVouchersPopup>();
            if (popup)
            {
                var ambassadors = popup.GetComponents<BerryStorePurchaserVoucher>();
                foreach (var ambassador in ambassadors)
                {
                    ambassador.MapIndex = MapIndex;
                }
            }
            yield break;
        }

        UIAssistant.main.ShowPage("Cloud_BlockMap");
    }

    void TryShowTimer()
    {
        // If OpenDate is still ahead, the countdown starts. Otherwise the time ran out while the
        // screen was closed: the card is relocked, the current map steps back if it was this card,
        // and interaction stays blocked until ShowTravelFinishPopupCoroutine re-enables it.
        if (mMapData.OpenDate.Subtract(DateTime.Now).TotalSeconds > 0)
        {
            animator.SetTrigger("TimerShow");

            StartCoroutine(ShowTimerCoroutine());
        }
        else
        {
            mMapData.State = MapCardState.Locked;
            animator.SetInteger("State", (int)State);

            if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
            {
                SelectMap.main.SetPreviousCurrentMap();
            }

            ZXInteraction.SetGlobalInteraction(false, false);

            StartCoroutine(ShowTravelFinishPopupCoroutine());
        }
    }

    IEnumerator ShowTimerCoroutine()
    {
        // The TextMeshPro label is tried first; the legacy Text on the same child is used only
        // when there is none.
        TextMeshProUGUI timerLabelTMP = transform.FindDeepChild("TimerText", true).GetComponent<TextMeshProUGUI>();
        Text timerLabelSimpleText = null;

        if (!timerLabelTMP)
        {
            timerLabelSimpleText = transform.FindDeepChild("TimerText", true).GetComponent<Text>();
        }

        while (true)
        {
            string text = string.Empty;

            TimeSpan span = mMapData.OpenDate.Subtract(DateTime.Now);
            // On expiry the label is cleared, the card is relocked, hidden and marked not current,
            // and the profile is written before the loop ends.
            if (span.TotalSeconds <= 0)
            {
                if (timerLabelTMP)
                {
                    timerLabelTMP.text = text;
                }
                else
                {
                    timerLabelSimpleText.text = text;
                }

                if (mMapData.State == MapCardState.UnlockedTemporally)
                {
                    mMapData.State = MapCardState.Locked;
                    animator.SetInteger("State", (int)State);
                }

                animator.SetTrigger("TimerHide");
                animator.SetTrigger("NotCurrent");

                if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
                {
                    SelectMap.main.SetPreviousCurrentMap();
                }

                UserProfileUtils.WriteLocalProfileOnDevice();

                break;
            }
            else
            {
                // Worked cases: 2 days 5 h 30 min gives TotalHours 53.5, which is over 24, so "2d
                // 5h". 3 h 20 min gives "3h 20m". 45 min 10 s gives "45m 10s". Exactly one hour is
                // not over 1 hour, so it gives "60m 0s". Under a minute, only seconds are shown,
                // such as "7s".
                if (span.TotalHours > 24)
                {
                    text = string.Format("{0:##}d {1:#0}h", Mathf.FloorToInt((float)span.TotalDays), span.Hours);
                }
                else if (span.TotalHours > 1)
                {
                    text = string.Format("{0:##}h {1:#0}m", Mathf.FloorToInt((float)span.TotalHours), span.Minutes);
                }
                else if (span.TotalMinutes >= 1)
                {
                    text = string.Format("{0:##}m {1:#0}s", Mathf.FloorToInt((float)span.TotalMinutes), span.Seconds);
                }
                else
                {
                    text = string.Format("{0:#0}s", span.Seconds);
                }
            }

            if (timerLabelTMP)
            {
                timerLabelTMP.text = text;
            }
            else
            {
                timerLabelSimpleText.text = text;
            }

            // The label refreshes once per second of scaled game time.
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator ShowTravelFinishPopupCoroutine()
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }

        UIAssistant.main.ShowPage("MapTravelingFinished");
        // The page is found by object name after ShowPage. Its DescriptionText is filled by
        // formatting the DinaLabel's text with this card's MapName.
        GameObject page = GameObject.Find("MapTravelingFinished");
        if (page)
        {
            Transform descriptionTextBoxTransform = page.transform.FindDeepChild("DescriptionText", false);
            TextMeshProUGUI descriptionTextBoxTMP = descriptionTextBoxTransform.GetComponent<TextMeshProUGUI>();
            DinaLabel descriptionTextBoxLabel = descriptionTextBoxTransform.GetComponent<DinaLabel>();

            TextMeshProUGUI mapNameTMP = transform.FindDeepChild("MapName", false).GetComponent<TextMeshProUGUI>();

            // If MapName has no TextMeshPro component, the name is read from a legacy Text
            // instead.
            if (mapNameTMP != null)
            {
                descriptionTextBoxTMP.text = string.Format(descriptionTextBoxLabel.GetText(), mapNameTMP.text);
            }
            else
            {
                string mapName = transform.FindDeepChild("MapName", false).GetComponent<Text>().text;
                descriptionTextBoxTMP.text = string.Format(descriptionTextBoxLabel.GetText(), mapName);
            }
        }

        ZXInteraction.SetGlobalInteraction(true, false);
    }

    /// <summary>
    /// Waits for UI animations to finish, plays Done, then calls finishCallback once; the callback
    /// may be null.
    /// </summary>
    public void Done(Action finishCallback)
    {
        StartCoroutine(DoneCoroutine(finishCallback));
    }

    IEnumerator DoneCoroutine(Action finishCallback)
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0;
        }
        animator.SetTrigger("Done");
        while (true)
        {
            // Yielding before the check gives the animator a frame to enter the Done-tagged state;
            // otherwise the callback would fire at once.
            yield return 0;

            AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
            if (!currentBaseState.IsTag("Done"))
            {
                if (finishCallback != null)
                {
                    finishCallback();
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Plays the Unlocking animation and, through MEC, blocks interaction until the Play control
    /// becomes active in the hierarchy.
    /// </summary>
    public void Unlock()
    {
        animator.SetTrigger("Unlocking");

        Timing.RunCoroutine(UnlockCardLocksInteraction());
    }

    private IEnumerator<float> UnlockCardLocksInteraction()
    {
        ZXInteraction.SetGlobalInteraction(false, false);

        // wait while the unlock animation is playing, until the play button appears
        while (true)
        {
            if (Play.gameObject.activeInHierarchy)
            {
                break;
            }

            yield return 0f;
        }

        ZXInteraction.SetGlobalInteraction(true, false);
    }
    /// <summary>
    /// Waits one second, then waits while the base layer's state is named UnlockingMap, and then
    /// calls LoadMap.
    /// </summary>
    IEnumerator UnlockAndLoadCoroutine()
    {
        yield return new WaitForSeconds(1);
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        while (state.IsName("UnlockingMap"))
        {
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }

        LoadMap();
    }

    public void LoadMap()
    {
        // Does nothing while a UI animation is running.
        if (CPanel.uiAnimation == 0)
        {
            SessionAssistant.main.levelList.LoadMap(MapIndex);
        }
    }

    /// <summary>
    /// Writes Unlocked straight into the profile's world entry and passes this card to
    /// SelectMap.main.UnlockMap.
    /// </summary>
    public void TestUnlock()
    {
        ProfileAssistant.main.local_profile.worlds[MapIndex].State = MapCardState.Unlocked;
        SelectMap.main.UnlockMap(this);
    }
}
