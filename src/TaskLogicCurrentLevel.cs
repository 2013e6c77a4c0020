/*
 * Tracks a task tied to the profile's current level on path 0. Once a second, while the task has
 * no cell, it turns New when that level's Stage is 0 and back to None once Stage rises above 0.
 * Its cell shows the level number. Clicking the cell moves the camera to that level's button, or
 * hides the task if it is already the active one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;
using TMPro;

public class TaskLogicCurrentLevel : TaskLogicBase
{
	public override void Process() {
		// CancelWith ties the coroutine's lifetime to this gameObject.
		Timing.RunCoroutine(ProcessCoroutine().CancelWith(gameObject));
	}

	IEnumerator<float> ProcessCoroutine() {
		while (true) {
			yield return Timing.WaitForSeconds(1f);
			if (mTaskCell) continue;
			int currentLevelId = Level.GenerateLevelID(ProfileAssistant.main.local_profile.CurrentMap, 0, ProfileAssistant.main.local_profile.current_level);
			if (State == TasksAssistant.TaskStates.None && ProfileAssistant.main.local_profile.levels[currentLevelId].Stage == 0) {
				State = TasksAssistant.TaskStates.New;
				TasksAssistant.main.ChangeTaskState(Params.Id, State);
			}
			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				if (ProfileAssistant.main.local_profile.levels[currentLevelId].Stage > 0)
				{
					State = TasksAssistant.TaskStates.None;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
		}
	}

	protected override void UpdateTaskCell()
	{
		base.UpdateTaskCell();
		var currentLevel = ProfileAssistant.main.local_profile.current_level;
		var titleText = TaskCell.transform.FindDeepChild("Title").GetComponent<TextMeshProUGUI>();
		var title = Title.GetText();
		// The title text is used as a format string, so a {0} in it becomes the level number, for
		// example 12.
		titleText.text = string.Format(title, currentLevel);
		var levelCounter = TaskCell.transform.FindDeepChild("LevelCounter").GetComponent<TextMeshProUGUI>();
		levelCounter.text = currentLevel.ToString();
	}

	protected override void OnClick()
	{
		Debug.Log("TaskLogicCurrentLevel OnClick");
		if (this == TasksAssistant.main.activeTaskLogic) {
			Hide();
			TasksAssistant.main.HideTaskEffect();
			return;
		}
		base.OnClick();
        LevelButton levelButton = LevelMap.main.levelButtons.Find(lb => lb.path == 0 && lb.levelNumber == ProfileAssistant.main.local_profile.current_level);
        LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(levelButton.transform, -1f, tr=>TasksAssistant.main.HighlightMapObject(levelButton.gameObject), false, TasksAssistant.main.GetScreenOffsetX());
	}
}
