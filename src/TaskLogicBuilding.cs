/*
 * Tracks a task for a building found by name under the current map location. If the building is
 * missing, the task object destroys itself. Otherwise a half-second MEC coroutine tied to this
 * object moves the task from None to New, then to Done, by the building's State value.
 */
using UnityEngine;
using TMPro;
using MEC;
using System.Collections.Generic;

public class TaskLogicBuilding : TaskLogicBase
{
	protected Building mBuilding;

	public override void Process() {
		FindBuilding();
		if (mBuilding) {		
			Timing.RunCoroutine(ProcessCoroutine().CancelWith(gameObject));
		} else {
			Destroy(gameObject);
		}
	}

	protected void FindBuilding() {
		Transform tr = LevelMap.main.CurrentLocation.transform.FindDeepChild (Params.param [0], false);
		if (tr) {
			mBuilding = tr.GetComponent<Building> ();
		} else {
			Debug.LogFormat ("Task Building \"{0}\" не найден. Проверьте имя здания в списке заданий", Params.param [0]);
		}
	}

	IEnumerator<float> ProcessCoroutine() {
		while (true) {
			yield return Timing.WaitForSeconds(0.5f);

			if (TaskCell)
				continue;

			if (State == TasksAssistant.TaskStates.None && mBuilding.State == 4)
			{
				State = TasksAssistant.TaskStates.New;
				TasksAssistant.main.ChangeTaskState(Params.Id, State);
			}

			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				// Done at State 3 or -1 ends the coroutine, so the task never leaves Done here.
				if (mBuilding.State == 3 || mBuilding.State == -1) {
					State = TasksAssistant.TaskStates.Done;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
					yield break;
				}
			}
		}
	}

	protected override void UpdateTaskCell() {
		base.UpdateTaskCell();

		TextMeshProUGUI titleText = TaskCell.transform.FindDeepChild("Title", true).GetComponent<TextMeshProUGUI>();
		string title = Title.GetText();
		// The title format gets the building's popup title as its only argument.
		titleText.text = string.Format(title, mBuilding.PopupTitle.GetText());
	}

	protected override void OnClick ()
	{
		base.OnClick ();
		// Zooms to the middle level, moves the map to the building and highlights it on arrival.
		LevelMap.main.ZoomToValue (LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(mBuilding.transform, -1.0f, (tr) => 
			TasksAssistant.main.HighlightMapObject(mBuilding.gameObject), 
			screenOffsetX: TasksAssistant.main.GetScreenOffsetX());
	}
}
