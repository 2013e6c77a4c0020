/*
 * Shows the session's remaining count for one color goal. It animates the count through a
 * CounterIncrementer when one is present, and plays the completion sound and icon animation once
 * the count reaches zero.
 */
using UnityEngine;
using TMPro;

public class TargetColorMask : TargetMaskBase
{
	public ContentColorItem ColorItem;
	public TextMeshProUGUI counter;
	public GameObject ImageCompleted;
	public Animation IconFinalAnim;

	CounterIncrementer mIncrementer;

	void Awake()
	{
		mIncrementer = GetComponent<CounterIncrementer>();
	}

	void OnEnable()
	{
		mCompleted = false;
		UpdateCounter();
	}

	void Update()
	{

	}

	public override void ChangeOrUpdateCounter(int val)
	{
		UpdateCounter();
	}

	public void UpdateCounter(bool withAnimation = true)
	{
		int value = SessionAssistant.main.countOfEachTargetCount[ColorItem.colorId - 1];

		if (withAnimation && mIncrementer)
		{
			mIncrementer.SetValue(value);

			// ImageCompleted becomes active below once value is zero or less, so this branch fires
			// only on the first such update.
			if (!ImageCompleted.activeSelf && value <= 0)
			{
				mCompleted = true;

				DebugHelper.Log(DebugName.LevelTargets, "Target Color Complete Sound");
				AudioAssistant.Shot("TargetComplete");
				if (IconFinalAnim)
				{
					IconFinalAnim.Play();
				}
			}
		}
		else
		{
			counter.text = value.ToString();
		}

		ImageCompleted.SetActive(value <= 0);
		counter.gameObject.SetActive(value > 0);
		this.gameObject.SetActive(value > SessionAssistant.NoTarget);
	}
}
