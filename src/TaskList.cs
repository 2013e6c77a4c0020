/*
 * Shows the task list. Enabling the panel blocks camera control and builds one cell for each task
 * whose state is not None. Disabling it restores camera control and destroys those cells, so every
 * opening rebuilds the list from the current states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MEC;


public class TaskList : MonoBehaviour
{
	public Transform ScrollArea;
	public GameObject TaskCellPrefab;

	void Awake() {
		TasksAssistant.main.TaskListPanel = this;
	}
	
	void OnEnable() {
		ZXInteraction.ControlCameraEnabled = false;
		CreateItems();
	}
	void OnDisable() {
		ZXInteraction.ControlCameraEnabled = true;
		foreach (Transform t in ScrollArea) {
			Destroy(t.gameObject);
		}
	}
	
	void CreateItems() {
		// New-task marks are reset before the cells are built.
		TasksAssistant.main.ResetNewTasks();
		
		List<TaskLogicBase> TaskObject = TasksAssistant.main.TaskLogicList.FindAll(t=> t.State != TasksAssistant.TaskStates.None);

		foreach (var task in TaskObject) {
			var taskCell = Instantiate(TaskCellPrefab, Vector3.zero, Quaternion.identity, ScrollArea);
			var taskCellRT = taskCell.GetComponent<RectTransform>();
			taskCell.transform.localRotation = Quaternion.identity;
			taskCellRT.localScale = Vector3.one;
			var imageContainer = taskCell.transform.FindDeepChild("ImageContainer");
			if (imageContainer) {
				var image = Instantiate(task.ImagePrefab, imageContainer);
				var imageRT = image.GetComponent<RectTransform>();
				// The offsets are saved before the position reset and restored after it, because
				// setting localPosition on a RectTransform also shifts offsetMin and offsetMax.
				Vector2 offsetMin = imageRT.offsetMin;
				Vector2 offsetMax = imageRT.offsetMax;
				image.transform.localScale = Vector3.one;
				image.transform.localPosition = Vector3.zero;
				imageRT.offsetMin = offsetMin;
				imageRT.offsetMax = offsetMax;
				image.GetComponent<Image>().sprite = task.Image;
			}
			task.TaskCell = taskCell;
		}
	}
}
