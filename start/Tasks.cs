// World 1's tasks, one of each kind, the task list page with its cells, the highlight effect and
// the collector altar the altar task follows.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Places the altar collector on the map, registers nine tasks, adds the highlight prefab to
    /// content and builds the TaskList page, then hangs a Tasks button on the level list. That last
    /// step looks up LevelList/LevelListUI under baseUI, so the level list page must be built
    /// first: if it is missing, Find returns null and the chained Find throws.
    /// </summary>
    static void BuildTasks(GameObject assistants, Transform world, Transform baseUI, ContentAssistant content)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        // The name Totem matches the third parameter given to task 4 below, so a rename must be
        // made in both places.
        var totem = MapBuilding<AltarCollector>(world, "Totem", new Vector3(450f, 600f, 0f));
        totem.LevelToVisible.Number = 1;
        totem.RewardLevels1 = new[] { "1", "2" };
        totem.RewardLevels2 = new[] { "3" };
        Clouds(totem, "totem");

        var tasks = assistants.AddComponent<TasksAssistant>();
        // Each call adds one entry to tasks.tasks, with ids 1 to 9 in call order. Parameters are
        // stored as passed: tasks 1 to 3 carry a name at index 0, while tasks 4 and 7 put theirs
        // at index 2, after two empty strings.
        Task<TaskLogicBuilding>(tasks, 1, TaskTypes.Building, "Bridge");
        Task<TaskLogicCharacter>(tasks, 2, TaskTypes.Character, "Mine");
        Task<TaskLogicMine>(tasks, 3, TaskTypes.Mine, "Mine");
        Task<TaskLogicAltar>(tasks, 4, TaskTypes.Altar, "", "", "Totem");
        Task<TaskLogicAllChests>(tasks, 5, TaskTypes.AllChests);
        Task<TaskLogicAllResidents>(tasks, 6, TaskTypes.AllResidents);
        Task<TaskLogicBuildingItems>(tasks, 7, TaskTypes.BuildingItems, "", "", "Bridge");
        Task<TaskLogicCurrentLevel>(tasks, 8, TaskTypes.CurrentLevel);
        // Task returns the logic component on the prefab, so Hidden is set on that component, not
        // on the TaskParameters entry. This is the only task given a starting state here.
        Task<TaskLogicLevelsCoins>(tasks, 9, TaskTypes.LevelsCoins, "1", "4").State = TasksAssistant.TaskStates.Hidden;

        var effect = GameObject.CreatePrefab("EffectForMap");
        effect.AddComponent<TaskEffect>();
        effect.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("highlight");
        var animation = effect.AddComponent<Animation>();
        animation.AddClip(new AnimationClip("TaskEffectShow", 0.3f), "TaskEffectShow");
        animation.AddClip(new AnimationClip("TaskEffectHide", 0.3f), "TaskEffectHide");
        content.prefabs.Add(effect);

        var page = Page(baseUI, "TaskList", true);
        // The part of the page over an empty stretch of the map.
        var hider = Node<TaskPanelHider>(page.transform, "Map");
        hider.transform.position = new Vector3(-1000f, -1000f, 0f);
        hider.OnPointerDownEvent.AddPersistentListener(ui, "ShowPage", "LevelList");
        var list = Node<TaskList>(page.transform, "Tasks", false);
        list.ScrollArea = Node(list.transform, "Area").transform;
        var cell = GameObject.CreatePrefab("TaskCell", true);
        cell.AddComponent<Button>();
        var cellAnimation = cell.AddComponent<Animation>();
        cellAnimation.AddClip(new AnimationClip("TaskActivate", 0.2f), "TaskActivate");
        cellAnimation.AddClip(new AnimationClip("TaskDeactivate", 0.2f), "TaskDeactivate");
        Node<TextMeshProUGUI>(cell.transform, "Title");
        Node<TextMeshProUGUI>(cell.transform, "LevelCounter");
        Node(cell.transform, "ImageContainer");
        Node(cell.transform, "Progress", false);
        list.TaskCellPrefab = cell;
        list.gameObject.SetActive(true);

        var button = Button(baseUI.Find("LevelList").Find("LevelListUI"), "Tasks", "Tasks");
        button.onClick.AddPersistentListener(ui, "ShowPage", "TaskList");
        var badge = Node<NotificationCounter>(button.transform, "Badge");
        badge.CounterName = NotificationCounterNames.NewTasks;
        Node<Image>(badge.transform, "Dot").sprite = Sprite.Blank("badge");
    }

    /// <summary>
    /// Builds one task: an inactive prefab holding the logic component T, with its type, title and
    /// image set, and a TaskParameters entry fixed to world 1 that points at that prefab. For
    /// TaskTypes.AllChests the prefab is named TaskAllChests, the title is the first entry of
    /// Fields("task_allchests") and the image prefab is TaskImageAllChests.
    /// </summary>
    static T Task<T>(TasksAssistant tasks, int id, TaskTypes type, params string[] parameters) where T : TaskLogicBase
    {
        var prefab = GameObject.CreatePrefab("Task" + type);
        // In Unity a component added to an inactive object gets no Awake or OnEnable until the
        // object is activated, so T does not start up while its fields are still unset.
        prefab.SetActive(false);
        var logic = prefab.AddComponent<T>();
        logic.TaskType = type;
        logic.Title = Fields("task_" + type.ToString().ToLower())[0];
        logic.ImagePrefab = GameObject.CreatePrefab("TaskImage" + type, true);
        logic.ImagePrefab.AddComponent<Image>();
        logic.Image = Sprite.Blank("task_" + type.ToString().ToLower());
        tasks.tasks.Add(new TaskParameters { World = 1, Id = id, TaskType = type, LogicPrefab = prefab, param = parameters });
        return logic;
    }
}
