using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

/// <summary>
/// The session of a level: swaps, matches and cascades, falling and new chips, the limit, score,
/// goals and the level's end; the level list it returns to and the UI it runs over.
/// </summary>
public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;

    // Below this a colour is no goal.
    public const int NoTarget = -1000000;

    public GameObject BaseUI;
    public LevelList levelList;
    public Camera FieldCamera;
    public List<ChipInfo> chipInfos = new List<ChipInfo>();
    // Seconds between the end of a level and the map.
    public float endDelay = 1f;
    // The page that shows a win's award: the common one or the alchemist's.
    public string winAwardPage = "WinAward";

    [Serializable]
    public class ChipInfo
    {
        public string name;
        // The chip's content item; a coloured one's name goes on with its colour's name.
        public string contentName;
        public bool color;
    }

    public bool isPlaying;
    // The player may swap.
    public bool interaction;
    public int swapEvent;
    public int eventCount;
    public int matchCount;
    // Cascades of the current move.
    public int combo;
    public int movesCount;
    public float timeLeft;
    public int score;
    public int stars;
    // Colour goals left, by colour.
    public int[] countOfEachTargetCount = new int[6];
    // Field goals left, by FieldTarget.
    public IntPairContainer FieldTargetCounts = new IntPairContainer();
    public bool reachedTheTarget;
    public bool limitationRoutineIsOver;
    public bool targetRoutineIsOver;
    // Flyers still on their way; the level waits for them.
    public int CanStopGameCounter;
    // Items earned in the level, credited when the win page closes.
    public InventoryContainer buildingInventory = new InventoryContainer();
    public RewardPrefabInfo collectedReward;
    // Buildings a reward is still flying to: they wait for it before they change.
    public List<string> ObjectsToCheck = new List<string>();
    public RewardBoosterPrefabInfo collectedBoosterReward;
    // Moves or seconds a continue adds.
    public int extraMoves = 5;
    public int extraTime = 15;
    // A booster or the level's start boosters are at work: no swap and no other booster meanwhile.
    public bool CriticalOperation;
    // Holds the level's tutorial while the start boosters fly in.
    public bool NeedDelayCutScene;
    // The time limit stands still.
    public bool timeIsFreeze;

    int mMovementId;
    bool mSwapping;
    bool mMoved;

    void Awake()
    {
        main = this;
        JalvitoLabel.words["moves"] = () => movesCount.ToString();
        JalvitoLabel.words["time"] = () => TimeSpan.FromSeconds(Mathf.CeilToInt(Mathf.Max(0f, timeLeft))).ToString(@"m\:ss");
        JalvitoLabel.words["score"] = () => score.ToString();
        JalvitoLabel.words["target_score"] = () => LevelProfile.main.firstStarScore.ToString();
        for (int i = 0; i < 6; i++)
        {
            int color = i;
            JalvitoLabel.words["color_left_" + i] = () => countOfEachTargetCount[color].ToString();
            JalvitoLabel.words["color_target_" + i] = () => LevelProfile.main.GetTargetCount(color).ToString();
        }
        foreach (FieldTarget target in Enum.GetValues(typeof(FieldTarget)))
        {
            int key = (int)target;
            JalvitoLabel.words["left_" + target] = () => FieldTargetCounts[key].ToString();
            JalvitoLabel.words["target_" + target] = () => LevelProfile.main.FieldTargetCounts[key].ToString();
        }
    }

    /// <summary>
    /// The counts of a new level: its limit, goals and earnings.
    /// </summary>
    public void StartSession()
    {
        var profile = LevelProfile.main;
        swapEvent = eventCount = matchCount = combo = score = stars = CanStopGameCounter = 0;
        buildingInventory = new InventoryContainer();
        collectedReward = null;
        collectedBoosterReward = null;
        reachedTheTarget = limitationRoutineIsOver = targetRoutineIsOver = false;
        movesCount = profile.limit;
        timeLeft = profile.limit;
        countOfEachTargetCount = new int[6];
        for (int i = 0; i < countOfEachTargetCount.Length; i++)
        {
            int count = profile.GetTargetCount(i);
            countOfEachTargetCount[i] = profile.targets.Contains(FieldTarget.Color) && count > 0 ? count : NoTarget;
        }
        FieldTargetCounts = new IntPairContainer();
        foreach (var target in profile.FieldTargetCounts.container)
        {
            FieldTargetCounts[target.Key] = target.Value;
        }
    }

    /// <summary>
    /// Play starts on the field that has appeared.
    /// </summary>
    public void BeginPlay()
    {
        var profile = LevelProfile.main;
        isPlaying = true;
        // The field's making was an event of its own: what it made can be hit from now on.
        EventCounter();
        StartCoroutine(SessionRoutine());
        if (profile.limitation == Limitation.Time)
        {
            Timing.RunCoroutine(TimeRoutine());
        }
    }

    /// <summary>
    /// Whether the board rests: no chip moves, falls or goes, no slot waits for a chip.
    /// </summary>
    public bool CanIWait()
    {
        return !mMoved && !mSwapping && CanStopGameCounter == 0
            && Slot.all.Values.All(x => !x.chip || (x.chip.IsResting && x.chip.FreeForCatch));
    }

    /// <summary>
    /// A change on the board: the session lets chips fall again.
    /// </summary>
    public int GetMovementID()
    {
        mMoved = true;
        return ++mMovementId;
    }

    public void EventCounter()
    {
        eventCount++;
    }

    public List<SugarChip> FindSugar()
    {
        return ObjectBuffer.main.GetObjectsOfType<Chip>().Select(x => x.logic as SugarChip).Where(x => x).ToList();
    }

    public List<Chip> FindTimeBombs()
    {
        return ObjectBuffer.main.GetObjectsOfType<Chip>().FindAll(x => x.chipType == "TimeBomb" && !x.destroying);
    }

    public List<Chip> FindPowerups()
    {
        return ObjectBuffer.main.GetObjectsOfType<Chip>().FindAll(x => x.logic is IBomb);
    }

    public void OnChipDestroyed(Chip chip)
    {
        if (chip.IsColored() && chip.id < countOfEachTargetCount.Length && countOfEachTargetCount[chip.id] > 0)
        {
            countOfEachTargetCount[chip.id]--;
            foreach (var mask in FindObjectsOfType<TargetColorMask>())
            {
                if (mask.ColorItem.colorId == chip.id + 1)
                {
                    mask.ChangeOrUpdateCounter(1);
                }
            }
        }
    }

    public bool IsLimitReached()
    {
        return LevelProfile.main.limitation == Limitation.Moves ? movesCount <= 0 : timeLeft <= 0f;
    }

    /// <summary>
    /// The player's swap of two neighbouring chips; false when it can't be made now.
    /// </summary>
    public bool SwapByPlayer(Slot a, Slot b)
    {
        if (!isPlaying || !interaction || CriticalOperation || !a.chip || !b.chip || a.block || b.block || FieldAssistant.main.IsWall(a, b)
            || !a.chip.logic.Swapable || !b.chip.logic.Swapable || !CanIWait())
        {
            return false;
        }
        StartCoroutine(SwapRoutine(a, b));
        return true;
    }

    IEnumerator SwapRoutine(Slot a, Slot b)
    {
        mSwapping = true;
        interaction = false;
        Chip first = a.chip;
        Chip second = b.chip;
        Swap(a, b);
        while (InPlay(first) && InPlay(second) && (!first.IsResting || !second.IsResting))
        {
            yield return null;
        }
        if (!InPlay(first) || !InPlay(second))
        {
            // A chip taken on its way: the swap ends where it stands.
            mSwapping = false;
            yield break;
        }
        var matched = FindMatches();
        var plasma = first.logic is PlasmaChip ? first : second.logic is PlasmaChip ? second : null;
        if (plasma)
        {
            // A plasma mixes with the chip it is swapped with.
            plasma.SendMessage("PlasmaMix", new MixMessage { Secondary = plasma == first ? second : first, ChipFrom = first, ChipTo = second });
        }
        if (!plasma && !matched.Contains(first) && !matched.Contains(second))
        {
            Swap(a, b);
            while (!first.IsResting || !second.IsResting)
            {
                yield return null;
            }
            interaction = true;
        }
        else
        {
            movesCount--;
            swapEvent++;
            Messenger.Broadcast("MovesCounterWasChanged");
            Messenger.Broadcast("CanDecreaseTimeBombCounter");
        }
        mSwapping = false;
    }

    static bool InPlay(Chip chip)
    {
        return chip && !chip.destroying;
    }

    static void Swap(Slot a, Slot b)
    {
        Chip first = a.chip;
        Chip second = b.chip;
        first.slot = null;
        second.slot = a;
        first.slot = b;
    }

    /// <summary>
    /// Every resting chip in a line of three or more of one colour, across and down.
    /// </summary>
    public List<Chip> FindMatches()
    {
        int lines;
        return FindMatches(out lines);
    }

    List<Chip> FindMatches(out int lines)
    {
        var matched = new HashSet<Chip>();
        lines = 0;
        foreach (var start in Slot.all.Values)
        {
            foreach (var step in new[] { new int2(1, 0), new int2(0, 1) })
            {
                var run = new List<Chip>();
                // Only the first slot of a run starts it.
                if (Matches(Slot.GetSlot(new int2(start.coord.x - step.x, start.coord.y - step.y)), start))
                {
                    continue;
                }
                for (var slot = start; slot && Matches(start, slot); slot = Slot.GetSlot(slot.coord + step))
                {
                    run.Add(slot.chip);
                }
                if (run.Count >= 3)
                {
                    lines++;
                    matched.UnionWith(run);
                }
            }
        }
        return matched.ToList();
    }

    static bool Matchable(Slot slot)
    {
        return slot && slot.chip && !slot.block && slot.chip.IsColored() && slot.chip.IsResting
            && slot.chip.FreeForCatch && slot.chip.logic.IsMatchable();
    }

    static bool Matches(Slot a, Slot b)
    {
        return Matchable(a) && Matchable(b) && a.chip.id == b.chip.id;
    }

    /// <summary>
    /// Sets off the given power-ups, and the session goes on with what they leave.
    /// </summary>
    public void CollapsePowerupsAndContinue(List<Chip> powerups, bool byPlayer)
    {
        EventCounter();
        foreach (var chip in powerups)
        {
            chip.logic.SetScoreForShow(byPlayer ? DestroyByWho.Booster : DestroyByWho.BombExplotion);
            chip.DestroyChip();
        }
        GetMovementID();
    }

    /// <summary>
    /// A burst of item icons from a map object to their counter, crediting nothing.
    /// </summary>
    public void CreateFlyer(Transform from, string itemId, int count)
    {
        var data = new IconFlyerData { key = itemId, itemCount = count, startPos = LevelMap.main.mapCamera.WorldToScreenPoint(from.position) };
        FlyerHelper.LaunchHangingFromTemplate(data);
    }

    public void TimeBombFinishGame()
    {
        MapEventAssistant.main.RemoveEvent(MapEventNames.TimeBombPopup);
        UIAssistant.main.ShowPage("LevelLose");
        EndLevel(false);
    }

    void Update()
    {
        if (isPlaying)
        {
            mMoved = Fall() || SlotGravity.changed;
            SlotGravity.changed = false;
        }
    }

    /// <summary>
    /// Each empty slot takes the chip above it, or a new chip at a generator; true if any moved.
    /// </summary>
    bool Fall()
    {
        bool moved = false;
        foreach (var slot in Slot.all.Values.OrderBy(x => x.coord.y))
        {
            if (slot.chip || slot.block || !slot.slotGravity.enabled)
            {
                continue;
            }
            var above = slot[Berry.Utils.Utils.MirrorSide(slot.slotGravity.gravityDirection)];
            if (above && !FieldAssistant.main.IsWall(slot, above))
            {
                var chip = above.chip;
                if (chip && !above.block && chip.FreeForCatch && chip.gravity && chip.logic.Gravity)
                {
                    slot.chip = chip;
                    moved = true;
                }
            }
            else if (slot.generator)
            {
                FieldAssistant.main.GetNewChip(slot, "SimpleChip", -1, true);
                moved = true;
            }
        }
        return moved;
    }

    IEnumerator SessionRoutine()
    {
        while (isPlaying)
        {
            yield return null;
            if (!CanIWait())
            {
                continue;
            }
            int lines;
            var matched = FindMatches(out lines);
            if (matched.Count > 0)
            {
                combo++;
                matchCount += lines;
                EventCounter();
                foreach (var chip in matched)
                {
                    HitNearBlocks(chip.slot);
                    chip.logic.SetScoreForShow(DestroyByWho.Match, combo);
                    chip.DestroyChip();
                }
                continue;
            }
            combo = 0;
            reachedTheTarget = IsTargetReached();
            if (reachedTheTarget)
            {
                EndLevel(true);
                yield break;
            }
            if (IsLimitReached())
            {
                yield return StartCoroutine(ContinueOfferRoutine());
                if (!isPlaying)
                {
                    yield break;
                }
            }
            interaction = true;
        }
    }

    /// <summary>
    /// The "no more moves" page: taken, play goes on once its moves or time arrive; left for
    /// another page, the level is lost.
    /// </summary>
    IEnumerator ContinueOfferRoutine()
    {
        isPlaying = false;
        interaction = false;
        UIAssistant.main.ShowPage("NoMoreMoves");
        while (UIAssistant.main.GetCurrentPage() == "NoMoreMoves")
        {
            yield return null;
        }
        if (!isPlaying)
        {
            EndLevel(false);
            yield break;
        }
        while (IsLimitReached())
        {
            yield return null;
        }
    }

    public void AddExtraMoves()
    {
        movesCount += extraMoves;
    }

    public void AddExtraTime()
    {
        timeLeft += extraTime;
    }

    // A match next to a block that breaks so hits it, once a block an event.
    void HitNearBlocks(Slot slot)
    {
        foreach (var side in Berry.Utils.Utils.allSides)
        {
            var near = slot[side];
            if (near && near.block && near.block.CanBeCrushedByNearSlot)
            {
                near.block.SetScoreForShow(DestroyByWho.Match, combo);
                near.block.Hit(false);
            }
        }
    }

    /// <summary>
    /// A destroyed field object of a goal's kind counts it down.
    /// </summary>
    public void OnObjectDestroyed(FieldObject obj)
    {
        FieldTarget target;
        if (Enum.TryParse(obj.ObjectName, out target))
        {
            Timing.RunCoroutine(CountDownRoutine((int)target));
        }
    }

    // A frame later, so that the last one of a goal still flies to it.
    IEnumerator<float> CountDownRoutine(int target)
    {
        yield return Timing.WaitForOneFrame;
        if (FieldTargetCounts[target] > 0)
        {
            FieldTargetCounts[target]--;
        }
    }

    bool IsTargetReached()
    {
        foreach (var target in LevelProfile.main.targets)
        {
            bool reached = target == FieldTarget.Color ? countOfEachTargetCount.All(x => x <= 0)
                : target == FieldTarget.None ? score >= LevelProfile.main.firstStarScore
                : FieldTargetCounts[(int)target] <= 0;
            if (!reached)
            {
                return false;
            }
        }
        return true;
    }

    IEnumerator<float> TimeRoutine()
    {
        while (!limitationRoutineIsOver && !targetRoutineIsOver)
        {
            yield return Timing.WaitForOneFrame;
            if (isPlaying && !reachedTheTarget && !timeIsFreeze && timeLeft > 0f)
            {
                timeLeft -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Won: the stage, stars and the next level are kept, the stage's reward (or its gold) earned,
    /// and the map shows the award pages. Lost: a life goes and the lost page stays until left.
    /// </summary>
    void EndLevel(bool win)
    {
        isPlaying = false;
        interaction = false;
        var profile = ProfileAssistant.main.local_profile;
        var level = LevelProfile.main;
        if (win)
        {
            targetRoutineIsOver = true;
            var info = profile.levels[level.level];
            info.Stage = Mathf.Max(info.Stage, level.stageNumber + 1);
            info.Stars = Mathf.Max(info.Stars, stars);
            info.Score = Mathf.Max(info.Score, score);
            // Levels behind an unbought gate stay closed until it is bought.
            if (!LevelMap.main.mapBuildings.OfType<OpenLevelBuilding>().Any(x => !x.IsBuildingScenarioDone() && x.LevelToActivate.Number <= level.levelNumber && level.levelNumber < x.OpenLevelsTo))
            {
                profile.last_open_level = Mathf.Max(profile.last_open_level, level.levelNumber + 1);
            }
            profile.current_level = Mathf.Max(profile.current_level, level.levelNumber + 1);
            var source = Level.all[level.level];
            if (source.RewardPrefab != null && source.RewardPrefab.Prefab && source.RewardPrefab.Stage == level.stageNumber + 1)
            {
                collectedReward = source.RewardPrefab;
                ObjectsToCheck.Add(collectedReward.Name);
            }
            else
            {
                buildingInventory["seed"] += ProjectParameters.main.levelStagesGoldRewards[Mathf.Min(level.stageNumber, 2)];
            }
            if (source.RewardBoosterPrefab != null && !string.IsNullOrEmpty(source.RewardBoosterPrefab.BoosterID) && source.RewardBoosterPrefab.Stage == level.stageNumber)
            {
                collectedBoosterReward = source.RewardBoosterPrefab;
            }
        }
        else
        {
            limitationRoutineIsOver = true;
            if (!GameVariant.main.InfinityLife)
            {
                profile["life"]--;
            }
        }
        ProfileAssistant.main.SaveUserInventory();
        Debug.Log((win ? "Level won " : "Level lost ") + level.level);
        StartCoroutine(win ? WinRoutine() : LostRoutine());
    }

    IEnumerator LostRoutine()
    {
        while (UIAssistant.main.GetCurrentPage() == "LevelLose")
        {
            yield return null;
        }
        FieldAssistant.main.ClearField();
    }

    IEnumerator WinRoutine()
    {
        yield return new WaitForSeconds(endDelay);
        FieldAssistant.main.ClearField();
        MapEventAssistant.main.AddEvent(MapEventNames.RewardLevelCommonWindow, () => StartCoroutine(AwardRoutine(MapEventNames.RewardLevelCommonWindow, winAwardPage, () =>
        {
            foreach (var item in buildingInventory.items)
            {
                ProfileAssistant.main.local_profile[item.Key] += item.Value;
            }
        })), 1);
        LevelList.ShowPage();
        if (collectedBoosterReward != null)
        {
            MapEventAssistant.main.AddEvent(MapEventNames.RewardLevelBoosterWindow, () => StartCoroutine(AwardRoutine(MapEventNames.RewardLevelBoosterWindow, "WinAwardBooster", () =>
            {
                ProfileAssistant.main.local_profile[collectedBoosterReward.BoosterID] += collectedBoosterReward.Quantity;
            })));
        }
    }

    /// <summary>
    /// Shows an award page; the award is credited when the page's OK ends its map event.
    /// </summary>
    IEnumerator AwardRoutine(MapEventNames name, string page, Action credit)
    {
        UIAssistant.main.ShowPage(page, false, true);
        UIAssistant.main.GetCPanelByName(page).SendMessage("UpdateContent");
        // The next frame, once the page's parts have started, they refresh (the best score).
        yield return new WaitForEndOfFrame();
        yield return null;
        ItemCounter.RefreshAll();
        while (MapEventAssistant.main.current != null && MapEventAssistant.main.current.name == name)
        {
            yield return null;
        }
        credit();
        ProfileAssistant.main.SaveUserInventory();
        ItemCounter.RefreshAll();
        if (UIAssistant.main.GetCurrentPage() == page)
        {
            UIAssistant.main.ShowPage("LevelList");
        }
    }
}
