/*
 * Watches a JalvitoLabel's numeric value and marks the goal complete once it drops to zero or
 * less, swapping the label for the completed image. Init resets the state and checks at once.
 * Update rechecks every tenth frame while NeedUpdate is set.
 */
using UnityEngine;
using TMPro;
using MEC;

public class TargetIndicator : MonoBehaviour
{
	public bool NeedUpdate = true;

	public GameObject ImageCompleted;
	public Animation IconFinalAnim;

	protected bool _completed;
	protected JalvitoLabel _targetLabel;
	protected int mLastEventCounter;

	public bool Completed
	{
		get
		{
			return _completed;
		}
	}

	void Start()
	{
		_targetLabel = GetComponentInChildren<JalvitoLabel>();
	}

	public virtual void Init()
	{
		mLastEventCounter = SessionAssistant.main.eventCount;

		_completed = false;
		ImageCompleted.SetActive(false);
		if (_targetLabel)
		{
			_targetLabel.gameObject.SetActive(true);
			_targetLabel.UpdateLabel();
		}

		UpdateContent();
	}

	void Update()
	{
		// Example: it checks at frame 30, skips frames 31 to 39, and checks again at frame 40.
		if (NeedUpdate && Time.frameCount % 10 == 0)
		{
			UpdateContent();
		}
	}

	void UpdateContent()
	{
		if (!_targetLabel ) { return; }

		if (!_completed)
		{
			string text = JalvitoLabel.words[_targetLabel.masks[0].value]();
			int value;
			if (int.TryParse(text, out value))
			{
				int remain = value;

				if (remain <= 0)
				{
					_completed = true;
					ImageCompleted.SetActive(true);
					_targetLabel.gameObject.SetActive(false);

					// Sound and animation play only if an event happened since Init, so a goal
					// already met at Init just shows the image.
					if (mLastEventCounter != SessionAssistant.main.eventCount)
					{
						mLastEventCounter = SessionAssistant.main.eventCount;

						DebugHelper.Log(DebugName.Sound, "TargetIndicator Complete Sound");

						AudioAssistant.Shot("TargetComplete");
						if (IconFinalAnim)
						{
							IconFinalAnim.Play();
						}
					}
				}
			}
		}
	}

	public void ForceUpdate()
	{
		UpdateContent();
	}
}
