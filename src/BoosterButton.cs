/*
 * Drives one booster button in the booster bar. It builds the button's visual from a prefab and
 * shows either a lock overlay or the icon and counters, depending on whether the booster is
 * unlocked, then swaps the Button's click listeners to match. An unlocked tap runs OnClickRoutine,
 * which either opens a purchase page (zero stock, not free) or hands this button to a logic
 * component (Message type) or to a spawned logic object (Page type). A long press shows a
 * description cloud. DefineDirectionAndOffset sets cloudOffset, which SetDialogPosition reads
 * afterwards. boosterSelectedId is static and shared by every button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BoosterButton : MonoBehaviour
{
    public enum BoosterButtonType { Page, Message };

    public GameObject visualPart;
    public Sprite visualPartIcon;
    public string logic_content;
    public string boosterItemId;
    public BoosterButtonType type;
    public string value;
    public Limitation[] limitationMask;
    private Button button;

    [HideInInspector]
    public GameObject boosterObj;

    static public string boosterSelectedId = string.Empty;

    [HideInInspector]
    public BoosterList boosterList;

    [HideInInspector]
    private List<GameObject> counters = new List<GameObject>();
    private float cloudOffset = 0;
    private DialogCloud hintDialog;
    [HideInInspector]
    public Transform icon;
    private GameObject locker;

    void Awake()
    {
        // CreateVisualPart runs first so the instantiated prefab's ItemCounter and ItemMask
        // children are found by the loops below, and so locker, icon and counters exist before
        // LockBoosterButton uses them.
        CreateVisualPart();
        button = GetComponent<Button>();
        // The true argument includes inactive counters, so counters hidden under the lock still
        // get the item id; the ItemMask loop below reaches only active ones.
        foreach (ItemCounter counter in GetComponentsInChildren<ItemCounter>(true))
        {
            counter.itemID = boosterItemId;
            counter.Refresh();   
        }

        foreach (ItemMask mask in GetComponentsInChildren<ItemMask>())
        {
            mask.itemID = boosterItemId;
            mask.Refresh();
        }
        // The button starts locked here; Unity then calls OnEnable, whose SetActivity unlocks it
        // if the profile allows.
        LockBoosterButton();
    }

    private void OnEnable()
    {
        SetActivity();
        RefreshFreeBooster();
    }  

    public void SetActivity()
    {
        // This only logs; the method still continues.
        if (!gameObject.activeInHierarchy)
            Debug.LogError("boosterButton is inactive! SetActivity shouldn't be called ");
        // Unlocked when all boosters are globally unlocked or the profile has activated this item.
        // The unlock steps run only while the locker shows, so repeated calls do not stack
        // listeners.
        if (ProfileAssistant.main.UnlockAllBoosters || ProfileAssistant.main.local_profile.inventoryItemsActivator.IsItemActivated(boosterItemId))
        {
            if (locker.activeInHierarchy)
            {
                locker.SetActive(false);
                icon.gameObject.SetActive(true);
                foreach (GameObject counter in counters)
                {
                    counter.SetActive(true);
                }
                // Removing first drops the OnLockClick handler added by LockBoosterButton, so a
                // tap no longer shows the lock message.
                RemoveClickListener();
                AddClickListener();
                AddLongClickListener();
                DebugHelper.LogFormat(DebugName.MUBoosters, "!!!!! bb SetActivity {0} AddClickListener  ();", boosterItemId);
            }
        }
        else
        {
            // Relocks only when currently unlocked, which avoids adding a second lock-click
            // listener.
            if (!locker.activeInHierarchy)
                LockBoosterButton();
        }
    }

    /// <summary>
    /// Hides the icon and counters behind the locker, removes long-press hints, and leaves
    /// OnLockClick as the only click handler.
    /// </summary>
    private void LockBoosterButton()
    {
        locker.SetActive(true);
        icon.gameObject.SetActive(false);
        foreach (GameObject counter in counters)
        {
            counter.SetActive(false);                
        }

        RemoveClickListener();
        RemoveLongClickListener();
        AddClickListenerOnLockClick();
    }

    /// <summary>
    /// A booster that is neither globally unlocked nor activated is moved last among its siblings.
    /// </summary>
    public void SortingLockedBooster()
    {
        if (!(ProfileAssistant.main.UnlockAllBoosters || ProfileAssistant.main.local_profile.inventoryItemsActivator.IsItemActivated(boosterItemId)))
            transform.SetAsLastSibling();
    }

    public void SortingInactiveBooster()
    {
        if(!gameObject.activeInHierarchy)
            transform.SetAsLastSibling();
    }

    /// <summary>
    /// Pushes the free status from BoosterList into each CounterFreeControl in the children and has
    /// it redraw.
    /// </summary>
    public void RefreshFreeBooster()
    {
        bool freebooster = BoosterList.isFreeBooster(boosterItemId);
        foreach (CounterFreeControl counter in GetComponentsInChildren<CounterFreeControl>())
        {
            counter.FreeBooster = freebooster;
            counter.Refresh();
        }
    }

    /// <summary>
    /// Instantiates visualPart as a child and resets rotation, scale and local position so it sits
    /// centred on the button. A child named Icon is looked up directly; bg_locked is searched
    /// deeply, and locker is only assigned when it is found.
    /// </summary>
    private void CreateVisualPart()
    {
        GameObject visualInstance = Instantiate(visualPart, Vector3.zero, Quaternion.identity, transform);
        RectTransform visualInstanceRectTransform = visualInstance.GetComponent<RectTransform>();
        visualInstance.transform.localRotation = Quaternion.identity;
        visualInstanceRectTransform.localScale = new Vector3(1, 1, 1);
        visualInstanceRectTransform.localPosition = new Vector3(0, 0, 0);

        icon = visualInstance.transform.Find("Icon");
        if (visualPartIcon)
            icon.GetComponent<Image>().sprite = visualPartIcon;
        Transform locker_trans = visualInstance.transform.FindDeepChild("bg_locked", true);
        if (locker_trans)
        {
            locker = locker_trans.gameObject;
            locker_trans.localPosition = new Vector3(0, 0, 0);
        }
        // counters is rebuilt from this instance's CounterFreeControl objects, so lock and unlock
        // toggle exactly those.
        counters.Clear();
        foreach (CounterFreeControl c_counter in visualInstance.GetComponentsInChildren<CounterFreeControl>())
        {
            counters.Add(c_counter.gameObject);
        }
    }

    /// <summary>
    /// Uses the LongPressHandler on this object: pressing opens the hint through OnLongClick, and
    /// finishing the press closes it through CloseBoosterHint.
    /// </summary>
    public void AddLongClickListener()
    {
        LongPressHandler longPress = GetComponent<LongPressHandler>();
        longPress.onLongPressEv.AddListener(OnLongClick);
        longPress.onLongPressFinishedEv.AddListener(CloseBoosterHint);
    }

    public void RemoveLongClickListener()
    {
        LongPressHandler longPress = GetComponent<LongPressHandler>();
        longPress.onLongPressEv.RemoveListener(OnLongClick);
        longPress.onLongPressFinishedEv.RemoveListener(CloseBoosterHint);
    }

    public void AddClickListener()
    {
        // A new lambda is added on each call, so it can only be taken off by RemoveAllListeners in
        // RemoveClickListener.
        button.onClick.AddListener(() => { OnClick(); });
    }

    public void RemoveClickListener()
    {
        // Drops every listener added from code, both the OnClick and the OnLockClick lambdas.
        button.onClick.RemoveAllListeners();
    }

    public void AddClickListenerOnLockClick()
    {
        button.onClick.AddListener(() => { OnLockClick(); });
    }

    /// <summary>
    /// Ignored while interaction is off, a critical operation runs or the session limit is reached.
    /// Clicks are removed while the cloud is up; FinishLongClick restores them after
    /// CloseBoosterHint. The text key comes from the id, e.g. spoon gives item_spoon_description.
    /// </summary>
    public void OnLongClick(bool param)
    {
        if (!SessionAssistant.main.interaction || SessionAssistant.main.CriticalOperation || SessionAssistant.main.IsLimitReached())
            return;

        RemoveClickListener();

        List<DialogCloudInfo> messages = new List<DialogCloudInfo>();
        DialogCloudInfo info = new DialogCloudInfo()
        {
            Message = LocalizationAssistant.main["item_" + boosterItemId + "_description"],
            ImageSprite = icon.gameObject
        };
        messages.Add(info);
        hintDialog = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(), messages);
        hintDialog.OnFinishEvent += DialogCloudWasHidden;
        hintDialog.ShowDialog();
        // Positioned after the cloud is shown, using the cloudOffset that DefineDirectionAndOffset
        // set for this call.
        SetDialogPosition(hintDialog);
    }

    /// <summary>
    /// Shows the text of the locker's lockDialogText label in an auto-closing cloud and turns
    /// global interaction off; DialogCloudWasHidden turns it on again. The dialog is local, so
    /// CloseBoosterHint never closes it, and no cloudOffset is applied.
    /// </summary>
    private void OnLockClick()
    {
        if (!SessionAssistant.main.interaction || SessionAssistant.main.CriticalOperation || SessionAssistant.main.IsLimitReached())
            return;

        var lockText = locker.transform.FindDeepChild("lockDialogText", true).GetComponent<DinaLabel>();
        ZXInteraction.SetGlobalInteraction(false);
        List<DialogCloudInfo> messages = new List<DialogCloudInfo>();
        DialogCloudInfo info = new DialogCloudInfo()
        {
            Message = lockText.GetText()
        };
        messages.Add(info);
        DialogCloud hintDialog = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(), messages);
        hintDialog.OnFinishEvent += DialogCloudWasHidden;
        hintDialog.AutoClose = true;
        hintDialog.ShowDialog();
        Transform anchor = transform.FindDeepChild("Anchor", false);
        hintDialog.transform.position = anchor ? anchor.position : transform.position;
    }

    private void OnClick()
    {
        // boosterList is taken from the parent only when it was not assigned beforehand.
        if (!boosterList)
            boosterList = transform.parent.GetComponent<BoosterList>();

        DebugHelper.Log(DebugName.MUBoosters, "# OnClick SessionAssistant.main.CriticalOperation = ?" + SessionAssistant.main.CriticalOperation);
        
        if (SessionAssistant.main.interaction && !SessionAssistant.main.CriticalOperation && !SessionAssistant.main.IsLimitReached())
        {
            StartCoroutine(OnClickRoutine());
        }
    }
    /// <summary>
    /// Clears any active booster in the list before this one is handled.
    /// </summary>
    private IEnumerator OnClickRoutine()
    {
        SessionAssistant.main.EventCounter();
        boosterList.DeactivateAnyBooster();
        DebugHelper.Log(DebugName.MUBoosters, "OnClickRoutine***begin");
        // During a cutscene that is not in free mode the tutorial advances and UI clicks are
        // disabled; raycast mode is restored for this button unless the tutorial is about this
        // very booster.
        if (CutScene.IsPlaying && !CutScene.FreeMode)
        {
            CutScene.main.Continue();
            CutScene.main.UIClickable(false);
            DebugHelper.Log(DebugName.MUBoosters, "OnClickRoutine***CutScene.isPlaying***UIClickable (false)");
            if (CutScene.main.CurrTutorBoosterId == boosterItemId)
            {
                DebugHelper.LogFormat(DebugName.MUBoosters, "OnClickRoutine***находимся в туториале этого бустера {0}", boosterItemId);
            }
            else
            {
                CutScene.main.ReturnToOriginalRaycastMode(gameObject);
                DebugHelper.Log(DebugName.MUBoosters, "OnClickRoutine***CutScene.isPlaying***ReturnToOriginalRaycastMode (this.gameObject)");
            }
        }

        // Ends the routine when SessionAssistant.main.CanIWait returns false.
        if (!SessionAssistant.main.CanIWait()) yield break;

        DebugHelper.LogFormat(DebugName.MUBoosters, "ProfileAssistant.main.local_profile {0} = {1}",
            boosterItemId, ProfileAssistant.main.local_profile[boosterItemId]);
        // With a count of zero or less and no free use, opens the page win_<id> instead, e.g.
        // win_spoon, and records the id in boosterSelectedId.
        if (ProfileAssistant.main.local_profile[boosterItemId] <= 0 && !BoosterList.isFreeBooster(boosterItemId))
        {
            DebugHelper.LogFormat(DebugName.MUBoosters, "MUBB 1");
            boosterSelectedId = boosterItemId;
            UIAssistant.main.ShowPage(string.Format("win_{0}", boosterItemId));
            yield break;
        }

        // Message boosters run on this object: the logic component gets this button, and value is
        // sent as a method name through SendMessage, with no error if nothing handles it.
        if (type == BoosterButtonType.Message)
        {
            DebugHelper.LogFormat(DebugName.MUBoosters, "MUBB 2");
            SetMessageButtonLink();
            DebugHelper.Log(DebugName.MUBoosters, "OnClickRoutine***Message***HandleBackButtLight");            
            boosterList.HandleBackButtLight(boosterItemId);
            SendMessage(value, SendMessageOptions.DontRequireReceiver);
        }

        // Page boosters spawn the logic_content object, which takes over the booster's work;
        // boosterSelectedId marks this booster as chosen.
        if (type == BoosterButtonType.Page)
        {
            DebugHelper.LogFormat(DebugName.MUBoosters, "MUBB 3");
            DebugHelper.Log(DebugName.MUBoosters, "OnClickRoutine***Page***HandleBackButtLight");

            boosterSelectedId = boosterItemId;

            
            SetPageButtonLink();            
            boosterList.HandleBackButtLight(boosterItemId);
        }
    }

    private void SetMessageButtonLink()
    {
        IBoosterLogicPrimitive boosterLogic = GetComponent<IBoosterLogicPrimitive>();
        if (boosterLogic != null)
        {
            boosterLogic.boosterButton = this;
        }
    }

    /// <summary>
    /// Objects with a RectTransform go under the session's BaseUI, others under Slot.folder. The
    /// spawned object is expected to carry an IBoosterLogicPrimitive. Clicks and long presses are
    /// removed whether or not an object was created.
    /// </summary>
    private void SetPageButtonLink()
    {
        // Создаём объект
        boosterObj = ContentAssistant.main.GetItem(logic_content, Vector3.zero);

        if (boosterObj)
        {
            RectTransform rectTransform = boosterObj.GetComponent<RectTransform>();

            if (rectTransform != null)
            {
                boosterObj.transform.parent = SessionAssistant.main.BaseUI.transform;
            }
            else
            {
                boosterObj.transform.parent = Slot.folder;
            }

            IBoosterLogicPrimitive boosterLogic = boosterObj.GetComponent<IBoosterLogicPrimitive>();
            boosterLogic.boosterButton = this;
        }

        RemoveClickListener();
        RemoveLongClickListener();        
    }


    /// <summary>
    /// Forwards to the list only when id is null or empty; a non-empty id only logs.
    /// </summary>
    public void HandleBackButtLight(string id = "")
    {
        DebugHelper.Log(DebugName.MUBoosters, "***HandleBackButtLight**********HandleBackButtLight");
        if (string.IsNullOrEmpty(id))
        {
            boosterList.HandleBackButtLight(id);
        }
    }

    /// <summary>
    /// Shows an auto-closing cloud joining the can_not_be_used text with this booster's own useless
    /// text.
    /// </summary>
    public void UselessBoosterClick()
    {
        List<DialogCloudInfo> messages = new List<DialogCloudInfo>();
        DialogCloudInfo info = new DialogCloudInfo()
        {
            Message = LocalizationAssistant.main["can_not_be_used"] + " " + LocalizationAssistant.main["item_" + boosterItemId + "_useless"],
            ImageSprite = icon.gameObject
        };
        messages.Add(info);
        hintDialog = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(), messages);
        hintDialog.OnFinishEvent += DialogCloudWasHidden;
        hintDialog.AutoClose = true;
        hintDialog.ShowDialog();
        SetDialogPosition(hintDialog);
    }

    /// <summary>
    /// Shows an auto-closing cloud with the booster's name followed by the
    /// can_not_be_applied_to_this_slot text.
    /// </summary>
    public void BoosterCANTBeAppliedToThisSlot()
    {
        List<DialogCloudInfo> messages = new List<DialogCloudInfo>();
        DialogCloudInfo info = new DialogCloudInfo()
        {
            Message = LocalizationAssistant.main["item_" + boosterItemId + "_name"] + " " + LocalizationAssistant.main["can_not_be_applied_to_this_slot"],
            ImageSprite = icon.gameObject
        };
        messages.Add(info);
        hintDialog = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(), messages);
        hintDialog.OnFinishEvent += DialogCloudWasHidden;
        hintDialog.AutoClose = true;
        hintDialog.ShowDialog();
        SetDialogPosition(hintDialog);
    }

    /// <summary>
    /// Places the cloud at the Anchor child if there is one, else on the button, then shifts x by
    /// cloudOffset in world units.
    /// </summary>
    private void SetDialogPosition(DialogCloud dialog)
    {
        var anchor = transform.FindDeepChild("Anchor", false);
        dialog.transform.position = (anchor) ? anchor.position : transform.position;
        dialog.transform.position = new Vector3(dialog.transform.position.x + cloudOffset, dialog.transform.position.y, dialog.transform.position.z);
    }

    /// <summary>
    /// With a null camera the world position is read directly as a screen point. Landscape uses
    /// BigLeftDown and leaves cloudOffset unchanged. In portrait, with width 1080 (half 540,
    /// threshold 60): x=40 gives BigRight and 0.2; x=300 gives BigRight and 0; x=580 gives
    /// BigLeftUp and 0.3; x=900 gives BigLeftUp and 0.
    /// </summary>
    DialogCloudDirection DefineDirectionAndOffset()
    {
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(null, transform.position);
        float half_width = Screen.width * 0.5f;
        float threshold = 60;
        bool landscape = (Screen.width > Screen.height);
        if (landscape)
        {
            return DialogCloudDirection.BigLeftDown;
        }
        else
        {
            if (screenPoint.x < half_width)
            {
                if (screenPoint.x < threshold)
                {
                    cloudOffset = 0.2f;
                }
                else
                {
                    cloudOffset = 0f;
                }
                return DialogCloudDirection.BigRight;
            }
            else
            {
                if (screenPoint.x < half_width + threshold)
                {
                    cloudOffset = 0.3f;
                }
                else
                {
                    cloudOffset = 0;
                }
                return DialogCloudDirection.BigLeftUp;
            }
        }        
    }


    /// <summary>
    /// Does nothing when no hint cloud was opened. Otherwise it closes the cloud and subscribes
    /// FinishLongClick so clicks return once the cloud finishes.
    /// </summary>
    public void CloseBoosterHint(bool param)
    {
        if (hintDialog)
        {
            hintDialog.CloseButtonPressed();
            hintDialog.OnFinishEvent += this.FinishLongClick;
        }
    }

    /// <summary>
    /// Re-adds the normal click listener and unsubscribes itself, so it runs once per close.
    /// </summary>
    private void FinishLongClick(DialogCloud dialog)
    {
        AddClickListener();
        hintDialog.OnFinishEvent -= this.FinishLongClick;
    }

    /// <summary>
    /// Turns global interaction back on and unsubscribes; every cloud this button opens is hooked
    /// to it.
    /// </summary>
    protected void DialogCloudWasHidden(DialogCloud dialog)
    {
        ZXInteraction.SetGlobalInteraction(true);
        dialog.OnFinishEvent -= DialogCloudWasHidden;
    }

    /// <summary>
    /// Activates the button, lowers the list's BoosterCountMax by one and refreshes the lock state;
    /// SetActivity expects the object to be active in the hierarchy.
    /// </summary>
    public void ShowBoosterAdditionaly()
    {
        gameObject.SetActive(true);
        boosterList.BoosterCountMax -= 1;
        SetActivity();
    }
}
