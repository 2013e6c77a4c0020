/*
 * Base for task entries. Subclasses implement Process to watch game state, while this class wires
 * the task cell's button, keeps a single task active in TasksAssistant and sizes a progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class TaskLogicBase : MonoBehaviour {

	public TaskTypes TaskType;
	public LocalizedField Title;
	public GameObject ImagePrefab;
	public Sprite Image;
	[HideInInspector]
	public TaskParameters Params;
	[HideInInspector]
	public TasksAssistant.TaskStates State;

	protected GameObject mTaskCell;

	public abstract void Process();

	public GameObject TaskCell {
		get {
			return mTaskCell;
		}
		set {
			mTaskCell = value;
			// Every assignment refreshes the cell and adds another click listener.
			UpdateTaskCell();
		}
	}

	void OnEnable() {
		// Process runs on enable only once Params carries a nonzero Id.
		if (Params != null && Params.Id != 0)
			Process();
	}

	protected virtual void UpdateTaskCell() {
		Button button = TaskCell.GetComponent<Button>();
		button.onClick.AddListener (OnClick);
	}

	protected virtual void OnClick() {
		// Clicking the already active task does nothing; otherwise the previous task is hidden
		// before this one is shown.
		if (this != TasksAssistant.main.activeTaskLogic) {
			if (TasksAssistant.main.activeTaskLogic != null)
				TasksAssistant.main.activeTaskLogic.Hide ();
			Show ();
		}
	}

	public virtual void Show() {
		Debug.Log ("TaskLogicBase: Show");
		TasksAssistant.main.activeTaskLogic = this;
		Animation animation = TaskCell.transform.GetComponent<Animation> ();
		animation.Play("TaskActivate");
	}

	public virtual void Hide() {
		Debug.Log ("TaskLogicBase: Hide");
		TasksAssistant.main.activeTaskLogic = null;
		// A closed list has destroyed the cell; there is nothing left to play on.
		if (!TaskCell)
			return;
		Animation animation = TaskCell.transform.GetComponent<Animation> ();
		animation.Play("TaskDeactivate");
	}

	protected IEnumerator SetProgressRoutine(int maxCount, int progressCount) {
		yield return new WaitForEndOfFrame ();

		RectTransform progressRect = TaskCell.transform.FindDeepChild ("Progress", true).GetComponent<RectTransform> ();
		progressRect.gameObject.SetActive (true);

		// Example: width 200, maxCount 4, progressCount 1 gives one = 50 and offsetX = -50, so the
		// bar covers three quarters of the rect.
		int progressLevels = maxCount - progressCount;
		float one = progressRect.rect.width / maxCount;
		float offsetX = -(progressRect.rect.width - one * (progressLevels));
		progressRect.offsetMax = new Vector2 (offsetX, 0f);
	}
}
