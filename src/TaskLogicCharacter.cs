/*
 * Reuses the building task's lookup, title and click handling but runs its own half-second
 * coroutine. The task turns New at building State 1 and Done at State 4 or -1, after which the
 * coroutine ends.
 */
using UnityEngine;
using TMPro;
using MEC;
using System.Collections.Generic;

public class TaskLogicCharacter : TaskLogicBuilding
{
	public override void Process() {
		FindBuilding();
		if (mBuilding) {
			Timing.RunCoroutine(ProcessCoroutine().CancelWith(gameObject));
		} else {
			Destroy(gameObject);
		}
	}

	IEnumerator<float> ProcessCoroutine() {
		while (true) {
			yield return Timing.WaitForSeconds(0.5f);

			// A shown cell pauses state changes.
			if (TaskCell)
				continue;

			if (State == TasksAssistant.TaskStates.None && mBuilding.State == 1)
			{
				State = TasksAssistant.TaskStates.New;
				TasksAssistant.main.ChangeTaskState(Params.Id, State);
			}

			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				if (mBuilding.State == 4 || mBuilding.State == -1) {
					State = TasksAssistant.TaskStates.Done;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
					yield break;
				}
			}
		}
	}
}
