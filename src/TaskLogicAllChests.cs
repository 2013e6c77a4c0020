/*
 * Tracks a task about altar buildings whose State is 5. Every half second, while the task has no
 * cell, it turns the task New when at least one such building exists and back to None when none
 * remain, reporting each change through ChangeTaskState. Process gathers the building list once,
 * and clicks cycle the camera through the buildings matched by the latest poll.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MEC;
using TMPro;

public class TaskLogicAllChests : TaskLogicBase
{
	List<AltarBuilding> mAllChests = null;
	List<AltarBuilding> mChests = null;
	protected int mCurrentIndex = 0;
	
	public override void Process() {
		FindAllChests();
		StartCoroutine(ProcessCoroutine());
	}

	void FindAllChests() {
		mAllChests = FindObjectsOfType<AltarBuilding>().ToList();
	}

	void FindActiveChests() {
		mChests = mAllChests.FindAll(obj=>obj.State == 5);
	}

	IEnumerator ProcessCoroutine() {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if (mTaskCell) continue;
			if (State == TasksAssistant.TaskStates.None) {
				FindActiveChests();
				if (mChests.Count > 0) {
					State = TasksAssistant.TaskStates.New;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				FindActiveChests();
				if (mChests.Count == 0) {
					State = TasksAssistant.TaskStates.None;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
		}
	}

	protected override void UpdateTaskCell()
	{
		base.UpdateTaskCell();
		var titleText = TaskCell.transform.FindDeepChild("Title").GetComponent<TextMeshProUGUI>();
		var title = Title.GetText();
		titleText.text = title;
	}

	protected override void OnClick()
	{
		base.OnClick();
		// The index moves forward before it is used, so with three matches the clicks visit 1, 2,
		// 0, 1 and so on. The wrap also covers a list that has shrunk since the last click.
		mCurrentIndex++;
		if (mCurrentIndex >= mChests.Count) {
			mCurrentIndex = 0;
		}
		var chest = mChests[mCurrentIndex];
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(chest.transform, -1f, tr=>TasksAssistant.main.HighlightMapObject(chest.gameObject), false, TasksAssistant.main.GetScreenOffsetX());
	}
}
