/*
 * Tracks a task for collecting a building's level rewards, with the building found by name in
 * Params.param[2]; if it is absent, nothing starts. A once-a-second coroutine, paused while a cell
 * is shown, rebuilds the buttons of levels with uncollected rewards. It sets the task New when the
 * player reaches the first of these levels and Done when none remain. It sets the task back to
 * None when the player is below the first again. Clicks cycle the map through those levels.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class TaskLogicBuildingItems : TaskLogicBase
{
	Building mBuilding;
	List<LevelButton> mLevelsWithItems;
	protected int mCurrentIndex;

	public override void Process() {
		GameObject go = GameObject.Find (Params.param[2]);
		if (go) {
			mBuilding = go.GetComponent<Building>();

			ParseLevels();

			mCurrentIndex = -1;
			StartCoroutine(ProcessCoroutine());
		}
	}

	IEnumerator ProcessCoroutine() {
		while (true) {
			yield return new WaitForSeconds(1.0f);

			if (TaskCell)
				continue;

			int lastLevel = ProfileAssistant.main.local_profile.last_open_level;

			// Example: pending levels with RealLevelNumber 12 and 20 and last_open_level 12 make
			// the task New.
			if (State == TasksAssistant.TaskStates.None && mLevelsWithItems.Count > 0 && lastLevel >= mLevelsWithItems[0].RealLevelNumber)
			{
				State = TasksAssistant.TaskStates.New;
				TasksAssistant.main.ChangeTaskState(Params.Id, State);
			}

			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {
				
				ParseLevels();

				if (mLevelsWithItems.Count == 0) {
					State = TasksAssistant.TaskStates.Done;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
				else if (mLevelsWithItems.Count > 0 && lastLevel < mLevelsWithItems[0].RealLevelNumber) {
					State = TasksAssistant.TaskStates.None;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
		}
	}

	void ParseLevels() {
		mLevelsWithItems = new List<LevelButton>();
		List<LevelNumberInfo> rewards = mBuilding.levelsRewards;
		List<LevelNumberInfo> collected = mBuilding.collectedRewardsOnLevels;
		// The list was just emptied, so this passes whenever rewards.Count differs from
		// collected.Count and is skipped when they match.
		if (rewards.Count - collected.Count != mLevelsWithItems.Count) {
			List<LevelNumberInfo> levels = new List<LevelNumberInfo>();
			foreach(var item in rewards) {
				if(!collected.Exists(t => t.Path == item.Path && t.Number == item.Number)) 
					levels.Add(item);
			}
			// FindAll keeps levelButtons order, so the first match is the earliest such button,
			// and it yields an empty list when nothing matches.
			var buttons = LevelMap.main.levelButtons.FindAll(lb => { return levels.Exists(lvl => lvl.Path == lb.path && lvl.Number == lb.levelNumber); });
			if(buttons != null)
				mLevelsWithItems.AddRange(buttons);
		}
	}

	protected override void UpdateTaskCell() {
		base.UpdateTaskCell();

		TextMeshProUGUI titleText = TaskCell.transform.FindDeepChild("Title", true).GetComponent<TextMeshProUGUI>();
		string title = Title.GetText();
		titleText.text = string.Format(title, mBuilding.levelsRewards.Count, mBuilding.levelsRewards[0].RealLevelNumber, mBuilding.levelsRewards[mBuilding.levelsRewards.Count -1].RealLevelNumber);

		StartCoroutine(SetProgressRoutine(mBuilding.levelsRewards.Count, mLevelsWithItems.Count));
	}

	protected override void OnClick ()
	{
		base.OnClick ();

		// Starting from -1, three pending levels are visited as 0, 1, 2, 0.
		mCurrentIndex++;
		if (mCurrentIndex >= mLevelsWithItems.Count)
			mCurrentIndex = 0;

		// Once every reward is collected no level is left to go to.
		if (mLevelsWithItems.Count == 0)
			return;
		LevelButton levelButton = mLevelsWithItems[mCurrentIndex];
		LevelMap.main.ZoomToValue (LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(levelButton.transform, -1.0f, (tr) => 
			TasksAssistant.main.HighlightMapObject(levelButton.gameObject), 
			screenOffsetX: TasksAssistant.main.GetScreenOffsetX());
	}
}
