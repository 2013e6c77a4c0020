/*
 * Checks the level map: which level buttons are open, what a tapped level's popup shows and
 * starts, the no-lives and life purchase pages, the priority queue of map events, and reward
 * flyers that cross to a building. OpenMap goes from the main menu to the map and returns the
 * map's dump.
 */
using GameCoreLogic.Model.Board.Base;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : Play
{
    string OpenMap()
    {
        return Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 0.3", "show Map");
    }

    [Fact]
    public void MapShowsTheCurrentWorldsLevelsOpenUpToTheLastOpenLevel()
    {
        ProfileAssistant.main.local_profile.last_open_level = 2;
        var map = OpenMap();
        Assert.Equal(4, LevelMap.main.levelButtons.Count);
        Assert.DoesNotContain("Level5", map);
        // With last_open_level at 2, levels 1 and 2 are open and 3 and 4 locked.
        Assert.Equal(new[] { false, false, true, true }, LevelMap.main.levelButtons.Select(x => x.lockObject.activeSelf));
    }

    [Fact]
    public void TappingALevelOpensItsPopupAndPlayStartsIt()
    {
        OpenMap();
        Run("tap 150 0", "wait 0.3");
        // Tapping the second button leaves the page on LevelList; the first opens level 1's popup
        // with its 10 gold stage reward and a second star score of 1500.
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());

        var popup = Run("tap 0 0", "wait 0.3", "show BaseUI/LevelSelectedPopup");
        Assert.Equal(Level.GenerateLevelID(1, 0, 1), LevelProfile.main.level);
        Assert.Contains("Stage 1\n      Current\n        Gold\n          Amount \"10\"", popup.Replace("\r", ""));
        Assert.Equal(1500, LevelProfile.main.secondStarScore);
        var logs = new System.Collections.Generic.List<string>();
        // The log listener is removed right after Play so only the start of this level is
        // captured.
        Application.LogCallback log = (message, stack, type) => logs.Add(message);
        Application.logMessageReceived += log;
        Run("click BaseUI/LevelSelectedPopup/Play");
        Application.logMessageReceived -= log;
        Assert.Contains("StartLevel 10001001", logs);
    }

    [Fact]
    public void StagePanelShowsPassedStagesAndTheRewardOnItsStage()
    {
        ProfileAssistant.main.local_profile.last_open_level = 3;
        // Stage 1 done marks it passed and makes stage 2 current, with its Bridge reward and a
        // time limit of 80.
        ProfileAssistant.main.local_profile.levels[Level.GenerateLevelID(1, 0, 3)].Stage = 1;
        OpenMap();
        var popup = Run("tap 300 0", "wait 0.3", "show BaseUI/LevelSelectedPopup/Stages").Replace("\r", "");
        Assert.Contains("Stage 1\n    Passed", popup);
        Assert.Contains("Stage 2\n    Current\n      Reward\n        UI(Clone)\n          Icon [Bridge]", popup);
        Assert.Equal(80, LevelProfile.main.limit);
        Assert.Equal(LevelData.UsefulStat.Time, LevelProfile.main.limitation);
    }

    [Fact]
    public void WithoutLivesTheNoLivesPageOpensInstead()
    {
        ProfileAssistant.main.local_profile["life"] = 0;
        OpenMap();
        Run("tap 0 0", "wait 0.3");
        Assert.Equal("NotEnoughLifes", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void LivesEntryShowsTheFullCloudOrTheLifeBuyPage()
    {
        OpenMap();
        // Full lives show a cloud, and a second click is blocked while it is up; at 3 lives the
        // buy page refills to 5 only when the store answers paid, and the flag is reset whatever
        // happens.
        Assert.Contains("\"Your lives are full!\"", Run("click BaseUI/LevelList/LevelListUI/Lives", "show BaseUI/DialogClouds"));
        Assert.StartsWith("blocked", Run("click BaseUI/LevelList/LevelListUI/Lives"));
        Run("wait 3.5");
        ProfileAssistant.main.local_profile["life"] = 3;
        Assert.Contains("Refill (button)", Run("click BaseUI/LevelList/LevelListUI/Lives", "wait 0.3", "show BaseUI/LifeBuy"));
        Run("click BaseUI/LifeBuy/Refill");
        Assert.Equal(3, ProfileAssistant.main.local_profile["life"]);
        Stores.Store.answerPaid = true;
        try
        {
            Run("click BaseUI/LifeBuy/Refill");
        }
        finally
        {
            Stores.Store.answerPaid = false;
        }
        Assert.Equal(5, ProfileAssistant.main.local_profile["life"]);
        ProfileAssistant.main.local_profile["life"] = 3;
        // With 3 lives at a limit of 3 the refill button is off.
        ProfileAssistant.main.local_profile.LifeLimit = 3;
        Run("click BaseUI/LifeBuy/Close", "wait 0.3", "click BaseUI/NotEnoughLifes/Close");
        Assert.Contains("Refill (button off)", Run("wait 0.3", "click BaseUI/LevelList/LevelListUI/Lives", "wait 0.3", "show BaseUI/LifeBuy"));
    }

    [Fact]
    public void MapEventsRunOneAtATimeByPriorityUntilRemoved()
    {
        OpenMap();
        var ran = new System.Collections.Generic.List<string>();
        var events = MapEventAssistant.main;
        // The priority 10 event with its parameter runs first and alone; removing it runs the
        // waiting OpenLevels within the same call, before any wait.
        events.AddEvent(MapEventNames.OpenLevels, () => ran.Add("open"));
        events.AddEvent(MapEventNames.GoToBuilding, param => ran.Add("go " + param), 10, "gate");
        events.AddEvent(MapEventNames.GoToBuilding, param => ran.Add("again"), 10, null, false, true);
        Run("wait 0.1");
        Assert.Equal(new[] { "go gate" }, ran);
        events.RemoveEvent(MapEventNames.GoToBuilding, true);
        Assert.Equal(new[] { "go gate", "open" }, ran);
        // On the main menu the last event run is the one flagged to run on any page.
        UIAssistant.main.ShowPage("MainMenu");
        events.RemoveEvent(MapEventNames.OpenLevels);
        events.AddEvent(MapEventNames.ShowCurrentLevel, () => ran.Add("map only"));
        events.AddEvent(MapEventNames.TimeBombPopup, () => ran.Add("any page"), 0, false, true, true);
        Run("wait 0.5");
        Assert.Equal("any page", ran.Last());
    }

    [Fact]
    public void RewardsFlyFromTheUIAndAcrossTheMapToABuildingThenFinish()
    {
        OpenMap();
        var gift = LevelMap.main.mapBuildings.Find(x => x.name == "Gift");
        var reward = Level.all[Level.GenerateLevelID(1, 0, 3)].RewardPrefab.Prefab.GetComponent<RewardPrefab>().UIPrefab;
        // A UI flyer aimed at the Gift building raises LaunchAwardToBuilding and moves, and by two
        // seconds it is destroyed with the event cleared.
        var flyer = Object.Instantiate(reward, SessionAssistant.main.BaseUI.transform).GetComponent<UIToMapFlyer>();
        flyer.target = gift.transform;
        flyer.AddLaunchEvent();
        Run("wait 0.5");
        Assert.Equal(MapEventNames.LaunchAwardToBuilding, MapEventAssistant.main.current.name);
        Assert.NotEqual(Vector3.zero, flyer.transform.position);
        Run("wait 1.5");
        Assert.True(flyer == null);
        Assert.Null(MapEventAssistant.main.current);

        // A map flyer launched at the building raises no event in flight, then lands on the
        // building's position and raises the reward cloud.
        var hop = MapToMapFlyer.CreateFlyer(reward.gameObject);
        hop.transform.SetParent(gift.transform);
        hop.transform.position = new Vector3(300f, 0f, 0f);
        hop.target = gift.transform;
        hop.Launch();
        Run("wait 0.2");
        Assert.Null(MapEventAssistant.main.current);
        Run("wait 0.5");
        Assert.Equal(gift.transform.position, hop.transform.position);
        Assert.Equal(MapEventNames.ShowRewardDialogCloud, MapEventAssistant.main.current.name);
        Assert.Contains("DialogCloud", Run("show BaseUI/DialogClouds"));
    }
}
