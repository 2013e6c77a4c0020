using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map's tasks: made from their parameters for the current world, their states kept in the
/// profile, the new-task badge, and the highlight of a chosen task's target.
/// </summary>
public class TasksAssistant : MonoBehaviour
{
    public static TasksAssistant main;

    public enum TaskStates
    {
        None,
        New,
        Progress,
        Done,
        Hidden
    }

    public List<TaskParameters> tasks = new List<TaskParameters>();
    // The share of the screen's width the task panel covers, kept clear of targets.
    public float panelWidth = 0.25f;
    public float highlightTime = 2f;
    public NotificationCounterNames newTasksCounter = NotificationCounterNames.NewTasks;

    [HideInInspector]
    public List<TaskLogicBase> TaskLogicList = new List<TaskLogicBase>();
    public TaskList TaskListPanel { get; set; }
    public TaskLogicBase activeTaskLogic { get; set; }

    int mWorld;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// The tasks of the current world, in their saved states; made again when the world changes.
    /// </summary>
    public void CreateTasks()
    {
        int world = ProfileAssistant.main.local_profile.CurrentMap;
        if (world == mWorld)
        {
            return;
        }
        mWorld = world;
        TaskLogicList.ForEach(x => Destroy(x.gameObject));
        TaskLogicList.Clear();
        foreach (var parameters in tasks.Where(x => x.World == world))
        {
            var logic = Instantiate(parameters.LogicPrefab, transform).GetComponent<TaskLogicBase>();
            logic.Params = parameters;
            // A task not yet saved starts in its prefab's state.
            var saved = ProfileAssistant.main.local_profile.taskStates.items;
            if (saved.ContainsKey(parameters.Id.ToString()))
            {
                logic.State = (TaskStates)saved[parameters.Id.ToString()];
            }
            TaskLogicList.Add(logic);
            logic.gameObject.SetActive(true);
        }
    }

    public void ChangeTaskState(int id, TaskStates state)
    {
        ProfileAssistant.main.local_profile.taskStates[id.ToString()] = (int)state;
        if (state == TaskStates.New)
        {
            ProfileAssistant.main.local_profile.NotificationCounters[newTasksCounter] = 1;
            NotificationCounter.RefreshAll();
        }
        ProfileAssistant.main.SaveUserInventory();
    }

    public void ResetNewTasks()
    {
        ProfileAssistant.main.local_profile.NotificationCounters[newTasksCounter] = -1;
        NotificationCounter.RefreshAll();
        ProfileAssistant.main.SaveUserInventory();
    }

    public void HighlightMapObject(GameObject target)
    {
        TaskEffect.ShowMapEffect(target.transform.position, highlightTime);
    }

    public void HideTaskEffect()
    {
        foreach (var effect in FindObjectsOfType<TaskEffect>())
        {
            Destroy(effect.gameObject);
        }
    }

    // Targets stand right of the panel on the left.
    public float GetScreenOffsetX()
    {
        return panelWidth / 2f;
    }
}
