/*
 * Holds the serializable settings for one stage of a level: grid size, colors, targets, star score
 * thresholds, slot layout, walls and a limit. GetClone makes a copy whose slot, wall and color
 * lists are rebuilt item by item. CopyTo builds on GetClone to put this profile's content into a
 * stage of another level while keeping the destination's identity fields. RefreshColors fills
 * colorItems from the color group chosen by colorGroupIndex. It only does anything once
 * ColorGroupAssistant.main exists, and it expects the index to be set first.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Berry.Utils;

[Serializable]
public class LevelProfile
{
    public static LevelProfile main; //после строительства должен быть нулл

    public int world = 1;
    public int level;
    public const int maxSize = 12;

    public int levelID;

    public int path;
    public int levelNumber = 1; //ссылка на уровень для загрузки контента колов

    public int stageNumber;
    public int colorGroupIndex; //номер группы цветов, которая участввует в этом этапе уровня
    public string groupName;

    public int width = 9;
    public int height = 9;

    public List<ContentColorItem> colorItems = new List<ContentColorItem>(); //!теперь это заполняется при вызове RefreshColors() и формируется по данным группы Цветов из colorGroupIndex

    public int targetColorCount = 30;
    public int targetSugarDropsCount;

    public IntPairContainer FieldTargetCounts = new IntPairContainer();
    public int targetSugarMaxOnField = 1;

    public string questName = "Sugar";
    public int firstStarScore = 10;
    public int secondStarScore = 20;
    public int thirdStarScore = 25;
    public string SubChipGroupName;
    public int percentSubChipsOnField;
    public int starScoreAdditional; //кол-во очкой добавляемых для вычисления третьей звезды

    public float stonePortion;
    public List<FieldObjectPortionInfo> objectsPortions = new List<FieldObjectPortionInfo>();
    public List<SimpleChipPortionInfo> simpleChipPortions = new List<SimpleChipPortionInfo>();

    public int stoneLevel = 1;

    public Sprite backgroundSprite;
    public string backgroundName;
    public string CharacterIcon;
    public string loadingTutorialName;

    public List<FieldTarget> targets = new List<FieldTarget>();
    public Limitation limitation;
    public int limit = 5;

    public float ai_difficult = 0.7f;
    public int[] targetColorIds = new int[6];
    /// <summary>
    /// Indexed by target index through SetTargetCount and GetTargetCount. Both replace an array
    /// whose length is not 100 with a fresh zeroed one before use.
    /// </summary>
    public int[] countOfEachTargetCount = new int[100];
    public List<SlotSettings> slots = new List<SlotSettings>();
    public List<int2> wall_vertical = new List<int2>();
    public List<int2> wall_horizontal = new List<int2>();

    public List<ScenarioAction> scenario;

    public LevelMapType LevelType;
    public string AltarBuildingName;
    public Vector3 LevelButtonPosition;

    public LevelProfile() // все поля принемают значение по умолчанию
    {
    }

    public LevelProfile(int world_) // на каждый новый мир может быть в перспективе своя форма данных
    {
        world = world_;
    }

    public void SetStage(int stage)
    {
    }

    public void SetTargetCount(int index, int target)
    {
        // Replacing the array rather than resizing it drops every count already stored in it. An
        // index outside 0..99 still throws IndexOutOfRangeException.
        if (countOfEachTargetCount.Length != 100)
        {
            countOfEachTargetCount = new int[100];
        }
        countOfEachTargetCount[index] = target;
    }

    public int GetTargetCount(int index)
    {
        if (countOfEachTargetCount.Length != 100)
        {
            countOfEachTargetCount = new int[100];
        }
        return countOfEachTargetCount[index];
    }

    public int GetTrailersPercentOnField()
    {
        // A negative percentSubChipsOnField means "use the global value", while 0 stays an
        // explicit zero. For example, -1 returns TrailerGroupsAssistant's percentOnField and 15
        // returns 15.
        return percentSubChipsOnField >= 0 ? percentSubChipsOnField : TrailerGroupsAssistant.main.percentOnField;
    }

    public LevelProfile GetClone()
    {
        // MemberwiseClone copies field values only, so just the four lists rebuilt below become
        // independent. The targets, objectsPortions, simpleChipPortions and scenario lists and
        // both int arrays stay shared with the source.
        var clone = (LevelProfile)MemberwiseClone();
        // The clone carries no levelID of its own until a caller such as CopyTo assigns one.
        clone.levelID = -1;
        clone.slots = slots.Select(x => x.GetClone()).ToList();
        clone.wall_vertical = wall_vertical.Select(x => x.GetClone()).ToList();
        clone.wall_horizontal = wall_horizontal.Select(x => x.GetClone()).ToList();
        clone.colorItems = colorItems.Select(x => x.Clone()).ToList();
        return clone;
    }

    public void CopyTo(LevelProfile profileTo, Level levelTo, int stageNumberTo)
    {
        // The destination's identity fields are read before cloning and written onto the clone.
        // The stage therefore gets this profile's content but keeps its own levelID, level, world,
        // path and levelNumber. stageNumber and every other field come from this profile.
        var levelIDTo = profileTo.levelID;
        var levelTo_level = profileTo.level;
        var levelTo_world = profileTo.world;
        var pathTo        = profileTo.path;
        var levelNumberTo = profileTo.levelNumber;

        var newProfile = GetClone();
        newProfile.levelID       = levelIDTo;
        newProfile.level         = levelTo_level;
        newProfile.world         = levelTo_world;
        newProfile.path          = pathTo;
        newProfile.levelNumber   = levelNumberTo;
        // profileTo itself is not changed; the new object is handed to levelTo for the given
        // stage.
        levelTo.SetProfile(stageNumberTo, newProfile);
    }

    public string TargetListString()
    {
        List<string> targetStrings = new List<string>();
        targets.ForEach(targ => targetStrings.Add(targ.ToString()));
        // Returns an empty string when there are no targets.
        return string.Join(", ", targetStrings.ToArray());
    }

    public ContentColorItem FindColorItem(int color_id)
    {
        // Returns the first item with this colorId, or the type's default when none matches.
        return colorItems.Find(x => x.colorId == color_id);
    }

    public int FindColorItemIndexByName(string color_name)
    {
        // Names are compared with exact string equality. The first match wins, and -1 means no
        // match.
        return colorItems.FindIndex(x => x.colorName == color_name);
    }

    public ContentColorItem FindColorItemByName(string color_name)
    {
        return colorItems.Find(x => x.colorName == color_name);
    }

    public void RefreshColors()
    {
        // Without the assistant, the current colorItems list is left as it is.
        if (ColorGroupAssistant.main == null) return;
        var groupNames = ColorGroupAssistant.main.ColorGroups.Select(x => x.Name).ToList();
        // An out-of-range colorGroupIndex throws ArgumentOutOfRangeException. If two groups share
        // a name, the name lookup below takes the first of them.
        groupName = groupNames[colorGroupIndex];
        var colorGroupItem = ColorGroupAssistant.main.ColorGroups.FirstOrDefault(x => x.Name == groupName);
        colorItems.Clear();
        colorItems.AddRange(colorGroupItem.NonEmptyItems);
    }

    public void FixChipColorError(Dictionary<string, SessionAssistant.ChipInfo> chipInfos)
    {
        foreach (var slot in slots)
        {
            // A slot's chip missing from chipInfos throws KeyNotFoundException. Only chips flagged
            // as colored with color_id -1 are reset to color 0.
            if (!string.IsNullOrEmpty(slot.chip) && chipInfos[slot.chip].color && slot.color_id == -1)
            {
                Debug.LogFormat("Slot ColorId ERROR fixed. coord {0}, Name {1}, ColorId {2}", slot.position, slot.chip,
                    slot.color_id);
                slot.color_id = 0;
            }
        }
    }

    /// <summary>
    /// Рассчитайте количество очков для звёзд для уровней без точного подсчета очков
    /// для 2 и 3 уровня звезды, добавьте идти от первой звезды
    /// </summary>
    /// <param name="scoreForStage1Star1"></param>
    /// <param name="additional"></param>
    public void CalculateStarScores(int scoreForStage1Star1, int additional)
    {
        // The multiplier is stageNumber + 1, so stage 0 uses the base values. For example, base
        // 10, additional 5 and stageNumber 2 give a multiplier of 3 and star scores of 30, 45 and
        // 60.
        firstStarScore  = scoreForStage1Star1 * (stageNumber + 1);
        secondStarScore = (scoreForStage1Star1 + additional) * (stageNumber + 1);
        thirdStarScore  = (scoreForStage1Star1 + additional*2) * (stageNumber + 1);
    }
}
