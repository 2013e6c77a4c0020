/*
 * Task covering a range of main-path levels, where remaining levels are buttons in range whose
 * profile Stage is below 3. Every half second while no task cell exists, a coroutine moves the
 * task from Hidden to New once the last open level reaches the first remaining button. It moves
 * New or Progress to Done when nothing remains. Clicks cycle the map through the remaining levels.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using TMPro;

public class TaskLogicLevelsCoins : TaskLogicBase
{
	protected int mLevelStart = -1;
	protected int mLevelEnd;
	protected List<LevelButton> mLevelButtons;
	
	protected int mCurrentIndex;
	
	public TaskLogicLevelsCoins() : base()
	{
	}
	
	public override void Process()
	{
		ParseLevels();

		mCurrentIndex = -1;

		StartCoroutine(ProcessCoroutine());
	}
	
	
	IEnumerator ProcessCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);

			// Polling is skipped while a task cell exists.
			if(mTaskCell)
			{
				continue;
			}
			
			int lastLevel = ProfileAssistant.main.local_profile.last_open_level;

			if(State == TasksAssistant.TaskStates.Hidden && mLevelButtons.Count > 0 && lastLevel >= mLevelButtons[0].levelNumber)
			{
				State = TasksAssistant.TaskStates.New;
				TasksAssistant.main.ChangeTaskState(Params.Id, State);
			}
			
			if(State == TasksAssistant.TaskStates.New || State == TasksAssistant.TaskStates.Progress)
			{
				ParseLevels();
				
				if(mLevelButtons.Count == 0)
				{
					State = TasksAssistant.TaskStates.Done;
					TasksAssistant.main.ChangeTaskState(Params.Id, State);
				}
			}
		}
	}
	
	void ParseLevels()
	{
		// The range is parsed only once, with -1 marking "not yet parsed"; params {"3","7"} give
		// levels 3 to 7, and unparsable entries fall back to 1 and 2.
		if(mLevelStart == -1)
		{
			int start = 1;
			int end = 2;
			
			int value;
			if(int.TryParse(Params.param[0], out value))
			{
				start = value;
			}
			
			if(int.TryParse(Params.param[1], out value))
			{
				end = value;
			}
			
			mLevelStart = start;
			mLevelEnd = end;
		}

		mLevelButtons = new List<LevelButton>();
		
		// The list is rebuilt on every call, so levels that reach Stage 3 drop out of the count.
		var items = LevelMap.main.levelButtons.FindAll(lb => lb.path == 0 && lb.levelNumber >= mLevelStart && lb.levelNumber <= mLevelEnd && ProfileAssistant.main.local_profile.levels[lb.level].Stage < 3);

		if(items != null)
		{
			mLevelButtons.AddRange(items);
		}
	}
	
	
	protected override void UpdateTaskCell()
	{	
		base.UpdateTaskCell();
		
		var titleText = TaskCell.transform.FindDeepChild("Title", true).GetComponent<TextMeshProUGUI>();
		
		string title = Title.GetText();
		titleText.text = string.Format(title, mLevelStart, mLevelEnd);

		// For levels 3 to 7 with two still below Stage 3, this passes a total of 5 and a remaining
		// count of 2.
		StartCoroutine(SetProgressRoutine(mLevelEnd - mLevelStart + 1, mLevelButtons.Count));
	}
	
	protected override void OnClick()
	{
		base.OnClick();

		// The index advances before the empty check; with three levels left, clicks visit 0, 1, 2,
		// 0.
		if (++mCurrentIndex >= mLevelButtons.Count)
		{
			mCurrentIndex = 0;
		}

		// Once the task is done no level is left to go to.
		if (mLevelButtons.Count == 0)
		{
			return;
		}

		LevelButton button = mLevelButtons[mCurrentIndex];

		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle, null, -1f);
		LevelMap.main.GoToTarget(button.transform, -1f, delegate (Transform tr)
		{
			TasksAssistant.main.HighlightMapObject(button.gameObject);
		}, false, TasksAssistant.main.GetScreenOffsetX(), 0f);
	}
	
	public override void Hide()
	{
		LevelMap.main.DisableMovingToTarget();
		base.Hide();
		
		// Reset so the first click after reopening goes to the first remaining level.
		mCurrentIndex = -1;
	}
}
