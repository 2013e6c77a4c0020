/*
 * Tracks a task about altar buildings whose State is 2. Every half second, while the task has no
 * cell, it turns New when such a building exists. It turns Done when every building gathered in
 * Process has a State above 2 or equal to -1, and back to None when none has State 2. Clicks cycle
 * the camera through the State 2 buildings from the latest poll.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MEC;
using TMPro;

public class TaskLogicAllResidents : TaskLogicBase
{
	List<AltarBuilding> mAllCharacters = null;
	List<AltarBuilding> mCharacters = null;
	protected int mCurrentIndex = 0;
	
	public override void Process() {
		FindAllCharacters();
		StartCoroutine(ProcessCoroutine());
	}

	void FindAllCharacters() {
		mAllCharacters = FindObjectsOfType<AltarBuilding>().ToList();
	}

	void FindActiveCharacters() {
		mCharacters = mAllCharacters.FindAll(obj=>obj.State == 2);
	}

	IEnumerator ProcessCoroutine() {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if (mTaskCell) continue;
			if (State == TasksAssistant.TaskStates.None) {
				FindActiveCharacters();
				if (mCharacters.Count > 0) {
					State = TasksAssistant.TaskStates.New;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				// The Done check runs before the None check, so a finished set ends as Done. For
				// example, with four buildings in states 3, 3, -1 and 5, all four count as done.
				var doneCharacters = mAllCharacters.FindAll(obj=>obj.State > 2 || obj.State == -1);
				if (doneCharacters.Count == mAllCharacters.Count) {
					State = TasksAssistant.TaskStates.Done;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
					// Polling stops for good once the task is Done.
					yield break;
				}
				FindActiveCharacters();
				if (mCharacters.Count == 0) {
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
		// A task restored as done has looked for no character, and a done one may find none.
		if (mCharacters == null || mCharacters.Count == 0) return;
		mCurrentIndex++;
		if (mCurrentIndex >= mCharacters.Count) {
			mCurrentIndex = 0;
		}
		var character = mCharacters[mCurrentIndex];
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(character.transform, -1f, tr=>TasksAssistant.main.HighlightMapObject(character.gameObject), false, TasksAssistant.main.GetScreenOffsetX());
	}
}
