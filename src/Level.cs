using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Представляет в игре только начальные параметры, из которых создаётся LevelProfile
/// </summary>
public class Level : MonoBehaviour
{
    public static Dictionary<int, Level> all = new Dictionary<int, Level>();

    //начальные параметры уровня, без фишек. Используются как шаблоны для создания LevelProfile
    public LevelProfile[] profiles;

    /// <summary>
    /// Часть уровня, доступная игроку
    /// </summary>
    [System.NonSerialized]
    public int CurrentStage;
    public RewardPrefabInfo RewardPrefab;
    public RewardBoosterPrefabInfo RewardBoosterPrefab;

    /// <summary>
    /// Always keeps exactly three stage slots; an array of any other length is replaced whole.
    /// Index is clamped, so 5 reads stage 2. A missing stage is cloned from stage 0 with levelID 0,
    /// and stageNumber is set on every return.
    /// </summary>
    public LevelProfile GetProfile(int index)
    {
        if (profiles == null || profiles.Length != 3)
        {
            profiles = new LevelProfile[3];
        }

        if (profiles[0] == null)
        {
            profiles[0] = new LevelProfile();
        }
        index = Mathf.Clamp(index, 0, 2);
        LevelProfile p = profiles[index];
        if (p == null)
        {
            p = profiles[index] = profiles[0].GetClone();
            p.levelID = 0;
        }
        p.stageNumber = index;
        return p;
    }

    // первая часть уровня
    public LevelProfile FirstStageProfile { get { return GetProfile(0); } }

    public void SetProfile(int index, LevelProfile profile)
    {
        // CurrentStage is updated even when the index is out of range and nothing is stored.
        CurrentStage = index;
        GetProfile(0); // у первого элемента всегда дефолтное значение не null
        if (index >= 0 && index < profiles.Length)
        {
            profiles[index] = profile;
            profiles[index].stageNumber = index;
        }
    }

    private void Awake()
    {
        // Registered under the first stage's level id. If two objects share an id, the first to
        // wake wins and later ones are not registered.
        if (!all.ContainsKey(profiles[0].level))
        {
            all.Add(profiles[0].level, this);
        }
        var scenarioList = GetComponent<ScenarioList>();
        // The scenario moves into stage 0 and its component is removed; without one the scenario
        // is cleared.
        if (scenarioList)
        {
            profiles[0].scenario = scenarioList.actions;
            Destroy(scenarioList);
        }
        else
        {
            profiles[0].scenario = null;
        }
    }

    public static bool LoadLevel(int key, bool withPopup = true)
    {
        // With a popup, loading is refused while panels are still animating.
        if (withPopup && CPanel.uiAnimation > 0)// панели скрываются
        {
            return false;
        }
        if (all.ContainsKey(key))
        {
            int stage = ProfileAssistant.main.RealLocalProfile.levels[key].Stage;
            // получить параметры уровня в соответствии с текущей частью
            Level level = all[key];

            // The profile for the saved stage becomes current before lives are checked, even when
            // the no-lives page follows.
            LevelProfile.main = level.GetProfile(stage);
            if (GameVariant.main.InfinityLife || ProfileAssistant.main.RealLocalProfile["life"] > 0)
            {
                // окно выбора количества бустеров
                if (LevelProfile.main.LevelType == LevelMapType.Altar)
                {
                    // The altar is matched by GameObject name against the profile's building name.
                    AltarBuilding altar = FindObjectsOfType<AltarBuilding>().FirstOrDefault(x => x.name == LevelProfile.main.AltarBuildingName);
                    if (altar)
                    {
                        UIAssistant.main.ShowPage("AltarPlayLevel", false, true);
                        GameObject charactersLevels = GameObject.Find("CharactersLevels");
                        if (charactersLevels)
                        {
                            AltarPlayLevelPopup altarPlay = charactersLevels.GetComponent<AltarPlayLevelPopup>();
                            if (altarPlay)
                            {
                                altarPlay.SetBuilding(altar);
                            }
                            LevelProfile.main.LevelButtonPosition = altar.transform.position;
                        }
                    }
                }
                else if (withPopup)
                {
                    UIAssistant.main.ShowPage("LevelSelectedPopup");
                }
            }
            else
            {
                UIAssistant.main.ShowPage("NotEnoughLifes");
            }
            // True means the level was found and selected, not that play started.
            return true;
        }
        return false;
    }

    public void SetRewardPrefab(string gameObjectName, GameObject prefab, int stage)
    {
        RewardPrefab = new RewardPrefabInfo
        {
            Name = gameObjectName,
            Prefab = prefab,
            Stage = stage
        };
    }

    public void SetRewardBoosterPrefab(string gameObjectName, Sprite icon, int stage, int q)
    {
        RewardBoosterPrefab = new RewardBoosterPrefabInfo
        {
            BoosterID = gameObjectName,
            IconSprite = icon,
            Stage = stage,
            Quantity = q
        };
    }

    public void CalculateStarScores()
    {
        // All three stages use stage 0's first-star score and step. The step falls back to the
        // project setting when it is 0 or less.
        LevelProfile firstStage = GetProfile(0); //Первая часть уровня всегда зашита в Level.profiles, default данные , и нужна для вычисления вторых частей уровня
        var starScoreAdditional = firstStage.starScoreAdditional > 0 ? firstStage.starScoreAdditional : ProjectParameters.main.score_additional;
        firstStage.CalculateStarScores(firstStage.firstStarScore, starScoreAdditional);

        LevelProfile secondStage = GetProfile(1);
        secondStage.CalculateStarScores(firstStage.firstStarScore, starScoreAdditional);

        LevelProfile thirdStage = GetProfile(2);
        thirdStage.CalculateStarScores(firstStage.firstStarScore, starScoreAdditional);
    }

    /// <summary>
    /// Уровни текущего мира, который в данный момент игрок кеширует
    /// </summary>
    public static Dictionary<int, List<LevelProfile>> GetCurrentWorldLevels()
    {
        return GetLevelsByWorld(ProfileAssistant.main.local_profile.CurrentMap);
    }

    public static Dictionary<int, List<LevelProfile>> GetLevelsByWorld(int world)
    {
        var result = new Dictionary<int, List<LevelProfile>>();
        // Only first-stage profiles of the given world are grouped by path. The order inside each
        // path follows dictionary enumeration.
        var list = all.Where(x => x.Value.FirstStageProfile.world == world).Select(x => x.Value.FirstStageProfile).ToList();

        foreach (var item in list)
        {
            var p = item.path;
            if (!result.ContainsKey(p))
            {
                result.Add(p, new List<LevelProfile>());
            }
            // перемещаем уровни по путям, префабы уровней на сцене должны быть разложены именно так (путь->уровни)
            result[p].Add(item);
        }

        return result;
    }

    /// <summary>
    /// Есть ли на сцене уровень с заданным номером
    /// </summary>
    /// <param name="lvl"></param>
    public static Level FindLevelOnScene(int lvl)
    {
        Level level = null;

        // найдём префаб уровня со своим id
        GameObject worldLevels = GameObject.Find("WorldLevels");
        if (worldLevels)
        {
            // уровни на префабы должны называются 11, 12, 13,... и иметь id во второй части уровня
            var levels = worldLevels.GetComponentsInChildren<Level>();
            // Returns the first child level with the matching id, or null when "WorldLevels" is
            // absent.
            level = levels.FirstOrDefault(x => x.FirstStageProfile.level == lvl);
        }
        return level;
    }

    public static int GenerateLevelID(int world, int path, int levelNumber)
    {
        // Decimal layout: world, then path + 1 in thousands, then level number. For example, world
        // 2, path 0, level 15 gives 20001015. The level number must stay below 1000 to parse back,
        // and a world above 214 overflows int.
        int id = world * 10000000 + (path + 1) * 1000 + levelNumber;
        return id;
    }

    public static void ParseLevelID(int levelID, out int world, out int path, out int levelNumber)
    {
        // Inverse of GenerateLevelID: 20001015 gives world 2, path 0, level 15.
        world = Mathf.FloorToInt(levelID / 10000000.0f);
        path = Mathf.FloorToInt((levelID - world * 10000000) / 1000.0f) - 1;
        levelNumber = levelID - world * 10000000 - (path + 1) * 1000;
    }

    /// <summary>
    /// Returns identificator for level by path and level number. It is not LevelID
    /// </summary>
    /// <param name="path">path which level is in</param>
    /// <param name="levelNumber">level number in returned path</param>
    public static int GetLevelId(int path, int levelNumber)
    {
        // Returns 0 when the path or level number is not in the current world; otherwise it
        // returns that level's id.
        var worldLevels = GetCurrentWorldLevels();
        List<LevelProfile> levels;
        if (worldLevels.TryGetValue(path, out levels))
        {
            var resProfile = levels.Find(x => x.levelNumber == levelNumber);
            if (resProfile != null)
            {
                return resProfile.level;
            }
        }
        return 0;
    }

    public void MoveOldStonePortionSettings()
    {
    }

    public void DestroyScenarioList()
    {
        DestroyImmediate(GetComponent<ScenarioList>());
    }
}
