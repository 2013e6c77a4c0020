/*
 * Tracks a task tied to an altar found by name in Params.param[2]. A once-a-second coroutine
 * rebuilds the buttons of levels with uncollected rewards. It pauses while a cell is shown and
 * moves the task between None, New and Done through TasksAssistant.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class TaskLogicAltar : TaskLogicBase
{
	AltarCollector mBuilding;
	List<LevelButton> mLevelsWithItems;
	protected int mCurrentIndex;

	public override void Process() {
		GameObject go = GameObject.Find (Params.param[2]);
		if (go) {
			mBuilding = go.GetComponent<AltarCollector>();

			ParseLevels();

			// Starts at -1; each click advances it and wraps to 0 past the last pending level.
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

			if (State == TasksAssistant.TaskStates.None)
			{
				if(mLevelsWithItems.Count == 0)
					 ParseLevels();	
				
				// The task becomes New once the last opened level reaches the first pending
				// level's RealLevelNumber, where "first" follows the order of
				// LevelMap.main.levelButtons.
				if (mLevelsWithItems.Count > 0 && lastLevel >= mLevelsWithItems[0].RealLevelNumber)
				{
					State = TasksAssistant.TaskStates.New;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}

			if (State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress) {

				ParseLevels();

				// Done depends only on the altar's State value 3, not on how many rewards remain;
				// falling below the first pending level drops the task back to None.
				if (mBuilding.State == 3) {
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
		// mLevelsWithItems was just emptied, so this passes whenever the two reward-level arrays'
		// combined length differs from the collected count.
		if (mBuilding.RewardLevels1.Length + mBuilding.RewardLevels2.Length - collected.Count != mLevelsWithItems.Count) {
			List<LevelNumberInfo> levels = new List<LevelNumberInfo>();
			foreach(var item in rewards) {
				if(!collected.Exists(t => t.Path == item.Path && t.Number == item.Number)) 
					levels.Add(item);
			}
			var buttons = LevelMap.main.levelButtons.FindAll(lb => { return levels.Exists(lvl => lvl.Path == lb.path && lvl.Number == lb.levelNumber); });
			if(buttons != null)
				mLevelsWithItems.AddRange(buttons);
		} 
	}

	protected override void UpdateTaskCell() {
		base.UpdateTaskCell();

		List<LevelNumberInfo> rewards = mBuilding.levelsRewards;

		TextMeshProUGUI titleText = TaskCell.transform.FindDeepChild("Title", true).GetComponent<TextMeshProUGUI>();
		string title = Title.GetText();
		// The title format takes the reward count and the first and last reward level numbers, so
		// levelsRewards must hold at least one entry.
		titleText.text = string.Format(title, rewards.Count, rewards[0].Number, rewards[rewards.Count -1].Number);

		StartCoroutine(SetProgressRoutine(mBuilding.levelsRewards.Count, mLevelsWithItems.Count));
	}

	protected override void OnClick ()
	{
		base.OnClick ();

		mCurrentIndex++;
		if (mCurrentIndex >= mLevelsWithItems.Count)
			mCurrentIndex = 0;

		LevelMap.main.ZoomToValue (LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(mBuilding.transform, -1.0f, (tr) => 
			TasksAssistant.main.HighlightMapObject(mBuilding.gameObject), 
			screenOffsetX: TasksAssistant.main.GetScreenOffsetX());
	}
}
