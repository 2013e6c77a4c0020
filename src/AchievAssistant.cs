using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements: made from their requirements (the player's own at start, a world's when the
/// world is shown), fed by the game's calls, restored from and saved to the profile; claims a
/// reached tier's seeds and raises the badges and the jumping cup when a tier is reached.
/// </summary>
public class AchievAssistant : MonoBehaviour
{
    public static AchievAssistant main;

    /// <summary>The requirements of every achievement; a world's carry its number as map.</summary>
    public List<AchievBase.AchieveRequirements> requirements = new List<AchievBase.AchieveRequirements>();
    /// <summary>Seeds paid for the first, second and third tier.</summary>
    public int[] localRewards = { 10, 25, 50 };
    /// <summary>The achievements made, by their string id.</summary>
    public Dictionary<string, AchievBase> achievementDict = new Dictionary<string, AchievBase>();
    /// <summary>The world whose achievements the world achievements page shows.</summary>
    public int worldToShow = 1;
    /// <summary>The cup of a reached tier was seen / waits to be seen.</summary>
    public bool jumpingCupShowed;
    public bool jumpingCupNeedToShow;
    /// <summary>Seconds between two looks at the profile's levels and resources.</summary>
    public float checkPeriod = 0.5f;

    static readonly string[] ResourceIds = { "wood", "mana", "gem" };

    // Ids of the achievements whose reached tier was already announced.
    readonly HashSet<string> mAnnounced = new HashSet<string>();
    readonly Dictionary<string, int> mResources = new Dictionary<string, int>();
    readonly HashSet<int> mWorlds = new HashSet<int>();
    bool mStarted;
    float mNextCheck;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        var profile = ProfileAssistant.main.local_profile;
        jumpingCupShowed = profile.jumpingCupShowed;
        jumpingCupNeedToShow = profile.jumpingCupNeedToShow;
        foreach (var requirement in requirements.Where(x => x.globalType == achievGlobalTypes.Local))
            Create(requirement);
        CreateWorld(profile.CurrentMap);
        foreach (var resource in ResourceIds)
            mResources[resource] = profile[resource];
        foreach (var achievement in achievementDict.Values.Where(x => x.NeedTakeCup > 0))
            mAnnounced.Add(achievement.requirement.stringID);
        mStarted = true;
    }

    void Update()
    {
        if (!mStarted || Time.unscaledTime < mNextCheck)
            return;
        mNextCheck = Time.unscaledTime + checkPeriod;
        var profile = ProfileAssistant.main.local_profile;
        CreateWorld(profile.CurrentMap);

        // Resources gained since the last look, from mines, levels, altars or gifts alike.
        var gained = new Dictionary<string, int>();
        foreach (var resource in ResourceIds)
        {
            int now = profile[resource];
            if (now > mResources[resource])
                gained[resource] = now - mResources[resource];
            mResources[resource] = now;
        }
        if (gained.Count > 0)
            Feed(achievGlobalTypes.Local, achievTypes.CollectResources, string.Empty, string.Empty, gained);

        // Levels passed count by themselves: their achievements look at the profile.
        bool changed = false;
        foreach (var achievement in achievementDict.Values.ToList())
        {
            var type = achievement.requirement.type;
            if (type != achievTypes.PassDiffLevels && type != achievTypes.PassLevelsNTime)
                continue;
            object before = achievement.currState;
            achievement.SetNewData(0);
            changed |= !Equals(before, achievement.currState);
        }
        if (changed)
            Announce();
    }

    /// <summary>
    /// Makes the achievements of that world (once) and checks them; the world achievements page
    /// then shows that world.
    /// </summary>
    public void CreateAndCheckAchievsForWorldById(int world)
    {
        worldToShow = world;
        CreateWorld(world);
        string map = world.ToString();
        foreach (var achievement in achievementDict.Values.Where(x => x.requirement.map == map))
            achievement.Check();
        Announce();
    }

    /// <summary>
    /// Adds to the progress of the achievement of that kind, if there is one.
    /// </summary>
    public void ChangeAchievState(achievGlobalTypes global, achievTypes type, string typeParam, string map = "", int value = 1)
    {
        Feed(global, type, typeParam, map, value);
    }

    void Feed(achievGlobalTypes global, achievTypes type, string typeParam, string map, object value)
    {
        AchievBase achievement;
        if (!achievementDict.TryGetValue(Id(global, type, typeParam, map), out achievement))
            return;
        achievement.SetNewData(value);
        Announce();
        SaveToDevice();
    }

    /// <summary>
    /// Claims the reached tier of that achievement: its seeds fly from the reward icon to the seed
    /// counter, the page's close button waits for them. A tier is claimed once.
    /// </summary>
    public void TakeReward(achievGlobalTypes global, achievTypes type, string typeParam, string map, GameObject rewardIcon, int rewardValue)
    {
        AchievBase achievement;
        if (!achievementDict.TryGetValue(Id(global, type, typeParam, map), out achievement) || achievement.NeedTakeCup <= 0)
            return;
        // The world's own cells show the tier's reward, and pay it when they give none.
        if (global == achievGlobalTypes.WorldPrimary && rewardValue == 0)
            rewardValue = localRewards[achievement.NeedTakeCup - 1];
        achievement.TakeReward(rewardIcon, CloseButton(), rewardValue);
        mAnnounced.Remove(achievement.requirement.stringID);
        // A next tier already reached becomes the one to claim.
        achievement.Check();
        Announce();
        SaveToDevice();
    }

    /// <summary>
    /// Writes every achievement's progress and claimed tiers, and the cup's flags, to the profile.
    /// </summary>
    public void SaveToDevice()
    {
        var profile = ProfileAssistant.main.local_profile;
        foreach (var achievement in achievementDict.Values)
        {
            var record = profile.achievements.Find(x => x.Id == achievement.requirement.stringID);
            if (record == null)
            {
                record = new AchievSaveData { Id = achievement.requirement.stringID };
                profile.achievements.Add(record);
            }
            record.CurrState = achievement.currState;
            record.IsRewardToken = (bool[])achievement.isRewardToken.Clone();
        }
        profile.jumpingCupShowed = jumpingCupShowed;
        profile.jumpingCupNeedToShow = jumpingCupNeedToShow;
        // The main menu's badge goes once the cup was seen.
        if (jumpingCupShowed && !jumpingCupNeedToShow && (int)profile.NotificationCounters[NotificationCounterNames.AchievementsCommon] == 1)
            profile.NotificationCounters[NotificationCounterNames.AchievementsCommon] = -1;
        UserProfileUtils.WriteLocalProfileOnDevice();
    }

    static string Id(achievGlobalTypes global, achievTypes type, string typeParam, string map)
    {
        return string.Format("{0}_{1}_{2}_{3}", global, type, typeParam ?? string.Empty, map ?? string.Empty);
    }

    void CreateWorld(int world)
    {
        if (!mWorlds.Add(world))
            return;
        string map = world.ToString();
        foreach (var requirement in requirements.Where(x => x.globalType != achievGlobalTypes.Local && x.map == map))
            Create(requirement);
    }

    /// <summary>
    /// The achievement of a requirement, with its saved progress and claimed tiers.
    /// </summary>
    void Create(AchievBase.AchieveRequirements requirement)
    {
        requirement.CreateStringId();
        if (achievementDict.ContainsKey(requirement.stringID))
            return;
        var achievement = New(requirement);
        achievement.requirement = requirement;
        var saved = ProfileAssistant.main.local_profile.achievements.Find(x => x.Id == requirement.stringID);
        if (saved != null)
        {
            achievement.isRewardToken = (bool[])saved.IsRewardToken.Clone();
            achievement.initFromJsonObj(saved.CurrState);
        }
        achievement.SetNewData(achievement is AchievCollectResources ? (object)new Dictionary<string, int>() : 0);
        achievementDict.Add(requirement.stringID, achievement);
        if (!mStarted && achievement.NeedTakeCup > 0)
            mAnnounced.Add(requirement.stringID);
    }

    static AchievBase New(AchievBase.AchieveRequirements requirement)
    {
        switch (requirement.type)
        {
            case achievTypes.DestroySlotContent:
                return new AchievDestroySlotContent();
            case achievTypes.GetMineResources:
                return new AchievGetMineResources();
            case achievTypes.UseBandit:
                return new AchievBandit();
            case achievTypes.CollectResources:
                return new AchievCollectResources();
            case achievTypes.PassDiffLevels:
                return new AchievPassDiffLevels();
            case achievTypes.PassLevelsNTime:
                int stars;
                return new PrimPassLevelsNTime(int.TryParse(requirement.typeParam, out stars) ? stars : 1);
            default:
                return new AchievCount();
        }
    }

    /// <summary>
    /// A tier newly reached raises the cup and the badge of the achievement's list.
    /// </summary>
    void Announce()
    {
        var profile = ProfileAssistant.main.local_profile;
        bool any = false;
        foreach (var achievement in achievementDict.Values)
        {
            if (achievement.NeedTakeCup <= 0 || !mAnnounced.Add(achievement.requirement.stringID))
                continue;
            any = true;
            switch (achievement.requirement.globalType)
            {
                case achievGlobalTypes.Local:
                    profile.NotificationCounters[NotificationCounterNames.AchievementsCommon] = 1;
                    break;
                case achievGlobalTypes.WorldPrimary:
                    profile.WorldNotificationCounters[NotificationCounterNames.AchievementsCommon] = 1;
                    break;
                case achievGlobalTypes.WorldSecondary:
                    profile.WorldNotificationCounters[NotificationCounterNames.AchievementsMap] = 1;
                    break;
            }
        }
        if (any)
        {
            jumpingCupNeedToShow = true;
            jumpingCupShowed = false;
            SaveToDevice();
        }
    }

    /// <summary>
    /// The close button of the page shown, which waits for the seeds to land.
    /// </summary>
    Button CloseButton()
    {
        var page = UIAssistant.main.GetCPanelByName(UIAssistant.main.GetCurrentPage());
        return page ? page.GetComponentsInChildren<Button>().FirstOrDefault(x => x.name == "Close") : null;
    }
}
