/*
 * Keeps a map building's state, read from RealLocalProfile.buildings under the GameObject's name,
 * and copies it into the animator's "State" integer whenever State is set. Initialize must run
 * first: it reads the state, finds or creates the visual and its animator, then applies the state.
 * The parameterless CheckState refreshes which reward levels are passed before it hands the
 * profile's current and last open level to a subclass's override. Prices are checked and paid
 * against RealLocalProfile, and dialog clouds get their text from the overridable
 * GetMessageForCloud.
 */
using System.Collections.Generic;
using System.Linq;
using GameCoreLogic.Model.Board.Base;
using UnityEngine;

/// <summary>
/// A map building: its state kept in the profile under its name, its visual and animator, the
/// levels whose rewards it waits for, its price, sign and clouds.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Building : MonoBehaviour
{
    /// <summary>
    /// Profile item ids of the three building resources, e.g. BuildingResourceType.Mana reads the
    /// profile's "mana".
    /// </summary>
    public static Dictionary<BuildingResourceType, string> ResourceTypeToItemId = new Dictionary<BuildingResourceType, string>
    {
        { BuildingResourceType.Wood, "wood" },
        { BuildingResourceType.Mana, "mana" },
        { BuildingResourceType.Gem, "gem" },
    };

    public LevelNumberInfo LevelToActivate = new LevelNumberInfo();
    /// <summary>
    /// Subclasses compare its Number with the last open level to decide when a hidden building
    /// appears.
    /// </summary>
    public LevelNumberInfo LevelToVisible = new LevelNumberInfo();
    public InventoryPrefabItemInfo[] RewardItems = new InventoryPrefabItemInfo[0];
    public InventoryItemInfo[] PriceItems = new InventoryItemInfo[0];
    public GameObject PopupImage;
    public LocalizedField PopupTitle;
    public LocalizedField PopupDescription;
    public DialogCloudDirection CloudDirection = DialogCloudDirection.BigRight;
    public LocalizedField CloudMessage_Items;
    public LocalizedField CloudMessage_OneItem;
    public LocalizedField CloudMessage_Levels;
    public LocalizedField CloudMessage_OneLevel;
    public LocalizedField CloudMessage_Unavailable;

    /// <summary>
    /// Filled by ParseRewards; collectedRewardsOnLevels is the subset whose level has a stage above
    /// zero.
    /// </summary>
    [HideInInspector]
    public List<LevelNumberInfo> levelsRewards = new List<LevelNumberInfo>();
    [HideInInspector]
    public List<LevelNumberInfo> collectedRewardsOnLevels = new List<LevelNumberInfo>();

    protected int mState;
    protected Animator mAnimator;
    protected bool mGetRewardPause;

    public bool Initialized { get; private set; }

    public int State
    {
        get { return mState; }
        // Setting State only updates the animator; callers that need the state kept write the
        // profile's buildings entry themselves.
        set
        {
            mState = value;
            ApplyBuildingStateToAnimator();
        }
    }

    /// <summary>
    /// The order matters: CreateVisualObject may replace the animator found here, and the state is
    /// applied last so the final animator gets it.
    /// </summary>
    public virtual void Initialize(bool needCreateObject = true)
    {
        Initialized = true;
        mState = ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].State;
        mAnimator = GetComponentInChildren<Animator>(true);
        CreateVisualObject(needCreateObject);
        ApplyBuildingStateToAnimator();
    }

    protected virtual void CreateVisualObject(bool needCreate)
    {
    }

    /// <summary>
    /// The new visual's animator replaces the one found in Initialize, so later states and triggers
    /// reach it.
    /// </summary>
    protected void InstantiateVisualObject(GameObject prefab)
    {
        var visual = Instantiate(prefab, transform);
        mAnimator = visual.GetComponentInChildren<Animator>(true);
    }

    protected virtual void ApplyBuildingStateToAnimator()
    {
        // Without an animator the state is only kept in mState.
        if (mAnimator)
        {
            mAnimator.SetInteger("State", State);
        }
    }

    protected void SetAnimationTrigger(BuildingStateNames trigger)
    {
        if (mAnimator)
        {
            mAnimator.SetTrigger(trigger.ToString());
        }
    }

    public void CheckState()
    {
        var profile = ProfileAssistant.main.local_profile;
        // Refreshed first so overrides see rewards collected since the last check.
        RefreshCollectedRewards();
        CheckState(profile.current_level, profile.last_open_level);
    }

    public virtual void CheckState(int currentLevel, int lastOpenedLevel)
    {
    }

    public virtual void OnClick()
    {
        ShowDialogCloud();
    }

    public virtual bool CanPurchase
    {
        get { return IsEnoughResources; }
    }

    public bool IsEnoughResources
    {
        // All is true for an empty price list, so a building with no price always counts as
        // affordable.
        get { return PriceItems.All(x => ResourceExists(x.ItemID, x.Count)); }
    }

    public static bool ResourceExists(string itemId, int count)
    {
        return ProfileAssistant.main.RealLocalProfile[itemId] >= count;
    }

    /// <summary>
    /// Pays the price.
    /// </summary>
    public virtual void Purchase()
    {
        // Subtracts without checking funds or saving, so the caller checks IsEnoughResources
        // first, as AltarBuilding.TryGiveReward does.
        foreach (var price in PriceItems)
        {
            ProfileAssistant.main.RealLocalProfile[price.ItemID] -= price.Count;
        }
    }

    public virtual bool TryGiveReward()
    {
        // The base pays and credits nothing; it only reports whether the price could be paid.
        return CanPurchase;
    }

    /// <summary>
    /// The reward levels of the building and, of them, the levels already passed.
    /// </summary>
    protected void ParseRewards(string[] rewardLevels)
    {
        // A null array gives an empty list; each entry is parsed by LevelNumberInfo.Parse.
        levelsRewards = (rewardLevels ?? new string[0]).Select(LevelNumberInfo.Parse).ToList();
        RefreshCollectedRewards();
    }

    void RefreshCollectedRewards()
    {
        collectedRewardsOnLevels = levelsRewards.Where(x => ProfileAssistant.main.RealLocalProfile.levels[x.GetLevel()].Stage > 0).ToList();
    }

    /// <summary>
    /// The path-0 reward levels not yet collected, and the first and last of them.
    /// </summary>
    protected void CanShowItemsMessage(List<LevelNumberInfo> rewards, List<LevelNumberInfo> collected, out List<int> levels, out int start, out int end)
    {
        // Only path-0 rewards count, matched by Path and Number: rewards 3, 5 and 8 with 5
        // collected give levels [3, 8], start 3 and end 8; none left gives start and end 0.
        levels = rewards.Where(x => x.Path == 0 && !collected.Exists(c => c.Path == x.Path && c.Number == x.Number)).Select(x => x.Number).ToList();
        start = levels.Count > 0 ? levels.Min() : 0;
        end = levels.Count > 0 ? levels.Max() : 0;
    }

    public virtual DialogCloudInfo GetMessageForCloud()
    {
        return new DialogCloudInfo();
    }

    public void ShowDialogCloud()
    {
        var cloud = DialogCloudAssistant.main.ShowDialog(CloudDirection, new List<DialogCloudInfo> { GetMessageForCloud() });
        cloud.transform.position = transform.position;
        // The handler unsubscribes itself once the cloud hides, so a later hide doesn't call it
        // again.
        cloud.OnFinishEvent += DialogCloudWasHidden;
    }

    protected virtual void DialogCloudWasHidden(DialogCloud dialog)
    {
        dialog.OnFinishEvent -= DialogCloudWasHidden;
    }

    public virtual void AddEvent_ShowRewardDialogCloud()
    {
        // Queues ShowRewardDialogCloud as a map event rather than showing the cloud at once.
        MapEventAssistant.main.AddEvent(MapEventNames.ShowRewardDialogCloud, ShowRewardDialogCloud, 0, null, true);
    }

    /// <summary>
    /// The reward has arrived: the cloud with the levels still to play; the map event ends when it
    /// hides.
    /// </summary>
    protected void ShowRewardDialogCloud(object param)
    {
        // The building leaves the session's objects to check, and rewards are refreshed before the
        // message is built so it lists only levels still to play.
        SessionAssistant.main.ObjectsToCheck.Remove(name);
        RefreshCollectedRewards();
        var cloud = DialogCloudAssistant.main.ShowDialog(CloudDirection, new List<DialogCloudInfo> { GetMessageForCloud() });
        cloud.transform.position = transform.position;
        cloud.OnFinishEvent += dialog => MapEventAssistant.main.RemoveEvent(MapEventNames.ShowRewardDialogCloud, true);
    }

    public void ShowSign(BuildingSign.SignType type)
    {
        // Found even while inactive, so a hidden sign can be shown.
        var sign = GetComponentInChildren<SignSprite>(true);
        if (sign)
        {
            sign.gameObject.SetActive(true);
            sign.SetImage(type);
        }
    }

    public void ChangeSign(BuildingSign.SignType type)
    {
        ShowSign(type);
    }

    public void HideSign()
    {
        var sign = GetComponentInChildren<SignSprite>(true);
        if (sign)
        {
            sign.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the building's counter of things left to do.
    /// </summary>
    public void ActivateCounter()
    {
        var counter = GetComponentInChildren<WorldNotificationCounterChanger>(true);
        if (counter)
        {
            counter.ActivateCounter();
        }
    }

    public virtual bool TryShowTutorial()
    {
        return false;
    }

    public virtual bool IsBuildingScenarioDone()
    {
        return false;
    }

    /// <summary>
    /// The building's entry in the collection of that key, or null.
    /// </summary>
    public BuildingAttributes GetBuildingAttributes(string collectionKey)
    {
        return GetComponents<BuildingAttributes>().FirstOrDefault(x => x.collectionKey == collectionKey);
    }

    /// <summary>
    /// The item of the collection of that key the building belongs to (its own name if none).
    /// </summary>
    public string GetAttributeName(string collectionKey)
    {
        var attributes = GetBuildingAttributes(collectionKey);
        // With no entry or an empty buildKey the building's own name is the item; two buildings
        // sharing buildKey "Tower" count as one item.
        return attributes != null && !string.IsNullOrEmpty(attributes.buildKey) ? attributes.buildKey : name;
    }

    /// <summary>
    /// Every building of the map's worlds (shown or not) in the collection of that key, of that kind.
    /// </summary>
    public static List<Building> GetBuildingListByAttributeType(string collectionKey, BuildingType type)
    {
        // Passing true includes inactive buildings; buildings without an entry under the key are
        // left out.
        return FindObjectsOfType<Building>(true).Where(x =>
        {
            var attributes = x.GetBuildingAttributes(collectionKey);
            return attributes != null && attributes.buildType == type;
        }).ToList();
    }
}
