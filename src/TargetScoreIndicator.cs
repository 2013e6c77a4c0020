/*
 * Score-goal variant: every frame it compares the score with the target parsed from the label. Its
 * Init only resets state and does not check.
 */
using UnityEngine;
using TMPro;

public class TargetScoreIndicator : TargetIndicator
{
	public override void Init()
	{
		mLastEventCounter = SessionAssistant.main.eventCount;

		_completed = false;
		ImageCompleted.SetActive(false);
		if (_targetLabel)
		{
			_targetLabel.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		if (!_completed)
		{
			string text = JalvitoLabel.words[_targetLabel.masks[0].value]();
			int value;
			if (int.TryParse(text, out value))
			{
				// Example: target 1000 with score 1200 gives -200, which completes the goal.
				int remain = value - SessionAssistant.main.score;

				if (remain <= 0)
				{
					_completed = true;
					ImageCompleted.SetActive(true);
					_targetLabel.gameObject.SetActive(false);

					// The sound plays only if an event happened since Init.
					if (mLastEventCounter != SessionAssistant.main.eventCount)
					{
						mLastEventCounter = SessionAssistant.main.eventCount;

						DebugHelper.Log(DebugName.LevelTargets, "Target Score Complete Sound");

						AudioAssistant.Shot("TargetComplete");
					}
				}
			}
		}
	}
}
