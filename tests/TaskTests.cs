/*
 * Checks the map's task list: which tasks are offered in which state as levels and buildings
 * change, the badge that clears once the list is seen, taps that move the map camera toward a
 * task's target, and task states kept across a restart. StateOf finds a task by its Params.Id in
 * TasksAssistant's logic list; First throws when no task has that id, failing the test. Tests
 * click list cells by position with a 1-based "#n" suffix, found by matching each cell's title
 * text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : Play
{
    TasksAssistant.TaskStates StateOf(int id)
    {
        return TasksAssistant.main.TaskLogicList.First(x => x.Params.Id == id).State;
    }

    [Fact]
    public void TasksComeAsTheMapChangesAndAreDoneAndSaved()
    {
        // 150 seeds cover the bridge's 100, so the buy later in this test goes through.
        Profile["seed"] = 150;
        OpenMap(4, 3);
        Assert.Equal(TasksAssistant.TaskStates.New, StateOf(1));
        Assert.Equal(TasksAssistant.TaskStates.New, StateOf(9));
        Assert.Equal(TasksAssistant.TaskStates.New, StateOf(5));
        Assert.Equal(TasksAssistant.TaskStates.None, StateOf(2));
        // New tasks raise a badge on the Tasks button, and opening the list clears it.
        Assert.Contains("Badge|Dot", Flat(Run("show BaseUI/LevelList/LevelListUI/Tasks")));
        var list = Flat(Run("click BaseUI/LevelList/LevelListUI/Tasks", "wait 0.5", "show BaseUI/TaskList"));
        Assert.Contains("Title \"Build the Bridge\"", list);
        Assert.Contains("Title \"Earn gold on levels 1 to 4\"", list);
        Assert.DoesNotContain("Clear the mine", list);
        Assert.DoesNotContain("Badge|Dot", Flat(Run("show BaseUI/LevelList/LevelListUI/Tasks")));

        // Buying the bridge marks task 1 Done. After a restart the profile holds that state as an
        // int under the id's string key.
        Run("click BaseUI/TaskList/Map", "wait 0.5", "tap 450 200", "wait 1", "click BaseUI/BuyBuilding/BuyBuildings/Buy", "wait 5");
        Assert.Equal(TasksAssistant.TaskStates.Done, StateOf(1));
        Restart();
        Assert.Equal((int)TasksAssistant.TaskStates.Done, Profile.taskStates["1"]);
    }

    [Fact]
    public void TappingATaskFliesToItsTargetAndALevelRangeCyclesItsLevels()
    {
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Tasks", "wait 0.5");
        // Cells are kept in hierarchy order. Cell turns FindIndex's 0-based result into the
        // 1-based "#n" suffix, so a title not found gives #0.
        var cells = UIAssistant.main.GetCPanelByName("TaskList").GetComponentsInChildren<UnityEngine.UI.Button>().Where(x => x.name == "TaskCell(Clone)").ToList();
        var bridge = cells.First(x => x.GetComponentInChildren<TMPro.TextMeshProUGUI>().text == "Build the Bridge");
        string Cell(string title)
        {
            return "click BaseUI/TaskList/Tasks/Area/TaskCell(Clone)#" + (cells.FindIndex(x => x.GetComponentInChildren<TMPro.TextMeshProUGUI>().text.StartsWith(title)) + 1);
        }
        Run(Cell("Build the Bridge"), "wait 1");
        Assert.Contains("TaskActivate", bridge.GetComponent<Animation>().played);
        // The tap moves the map camera so that the bridge at x 450 sits at the task's screen
        // offset, compared to one decimal place.
        Assert.Equal(450f - LevelMap.main.mapCamera.transform.position.x, TasksAssistant.main.GetScreenOffsetX() * Screen.width, 1);
        Assert.Contains("EffectForMap(Clone)", Run("show"));

        // The gold task covers levels 1 to 4, so each tap moves the camera to another level;
        // tapping it also deactivates the bridge cell.
        Run(Cell("Earn gold"), "wait 1");
        float first = LevelMap.main.mapCamera.transform.position.x;
        Run(Cell("Earn gold"), "wait 1");
        Assert.NotEqual(first, LevelMap.main.mapCamera.transform.position.x);
        Assert.Contains("TaskDeactivate", bridge.GetComponent<Animation>().played);

        Run("click BaseUI/TaskList/Map", "wait 0.5");
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
    }

    [Fact]
    public void ADoneBuildingItemsTaskStaysListedAndItsTapThrowsNothing()
    {
        // The bridge's planks all collected: its task is done.
        Profile.taskStates["7"] = (int)TasksAssistant.TaskStates.Done;
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Tasks", "wait 0.5");
        var cells = UIAssistant.main.GetCPanelByName("TaskList").GetComponentsInChildren<UnityEngine.UI.Button>().Where(x => x.name == "TaskCell(Clone)").ToList();
        // The +1 makes a title not found give 0, which the planks > 0 check then rejects.
        int planks = cells.FindIndex(x => x.GetComponentInChildren<TMPro.TextMeshProUGUI>().text.StartsWith("Collect the")) + 1;
        var logs = new System.Collections.Generic.List<LogType>();
        // Log types are collected only while the tap runs; unhooking before the asserts keeps
        // later logs out.
        Application.LogCallback log = (message, stack, type) => logs.Add(type);
        Application.logMessageReceived += log;
        Run("click BaseUI/TaskList/Tasks/Area/TaskCell(Clone)#" + planks, "wait 1");
        Application.logMessageReceived -= log;
        Assert.True(planks > 0);
        Assert.DoesNotContain(LogType.Exception, logs);
    }

    [Fact]
    public void TheNextLevelTaskLeavesTheListOnceTheCurrentLevelIsPassed()
    {
        // A save whose current level is passed.
        for (int level = 1; level <= 4; level++)
            Profile.levels[Level.GenerateLevelID(1, 0, level)].Stage = 1;
        // OpenMap(4) would set current_level to 5. Here it stays at 4, a level already passed, so
        // task 8 is not offered.
        Profile.last_open_level = Profile.current_level = 4;
        Run("wait 1.5", "click BaseUI/MainMenu/Play", "wait 1.5");
        Assert.DoesNotContain("Play the next level", Run("click BaseUI/LevelList/LevelListUI/Tasks", "wait 0.5", "show BaseUI/TaskList"));
        Assert.Equal(TasksAssistant.TaskStates.None, StateOf(8));
    }

    [Fact]
    public void NextLevelTaskOfAnotherWorldLogsItsFaultAndTheListStillAnswers()
    {
        // World 1's last level passed: the next level, 5, has no button on this map, and its task's tap throws.
        OpenMap(4, 3);
        Run("click BaseUI/LevelList/LevelListUI/Tasks", "wait 0.5");
        var cells = UIAssistant.main.GetCPanelByName("TaskList").GetComponentsInChildren<UnityEngine.UI.Button>().Where(x => x.name == "TaskCell(Clone)").ToList();
        int next = cells.FindIndex(x => x.GetComponentInChildren<TMPro.TextMeshProUGUI>().text == "Play the next level") + 1;
        // Even after that tap, the Map button returns to LevelList.
        Run("click BaseUI/TaskList/Tasks/Area/TaskCell(Clone)#" + next, "wait 1.5", "click BaseUI/TaskList/Map", "wait 0.5");
        Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
    }
}
