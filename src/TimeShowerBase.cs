/*
 * Runs a countdown to NextTime on a label. Enabling calls StartTimer, which runs Initialize,
 * switches off this object's notification counters and starts a per-frame coroutine. When time
 * runs out, the coroutine writes 00:00, switches the counters back on and stops. Subclasses set
 * NextTime in Initialize, which runs before the coroutine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MEC;
using System;

public abstract class TimeShowerBase : MonoBehaviour
{
	public TextMeshProUGUI TimeLabel;

	protected JalvitoLabel mJalvitoLabel;
	protected DateTime NextTime;

	void OnEnable()
	{
		StartTimer();
	}

	protected virtual void Initialize()
	{
		if (!TimeLabel)
		{
			TimeLabel = GetComponent<TextMeshProUGUI>();
		}

		if (TimeLabel)
		{
			mJalvitoLabel = TimeLabel.GetComponent<JalvitoLabel>();
		}
	}

	protected virtual void StartTimer()
	{
		Initialize();

		NotificationCounterChanger[] counterScripts = GetComponents<NotificationCounterChanger>();
		foreach (var script in counterScripts)
		{
			script.DeactivateCounter();
		}
		NotificationCounter.RefreshAll();

		// Without a label no routine starts, and the counters stay off.
		if (TimeLabel)
		{
			// The routine ends when the object is disabled; the next enable starts a new one.
			Timing.RunCoroutine(ProcessRoutine().CancelWith(gameObject));
		}
	}

	IEnumerator<float> ProcessRoutine()
	{
		while (true)
		{
			// Uses local time; a NextTime that is now or already past ends the countdown on the
			// next frame.
			TimeSpan remaining = NextTime.Subtract(DateTime.Now);

			if (remaining.TotalSeconds <= 0)
			{
				yield return Timing.WaitForOneFrame;

				TimeLabel.text = "00:00";
				if (mJalvitoLabel)
				{
					mJalvitoLabel.UpdateLabel();
				}

				NotificationCounterChanger[] counterScripts = GetComponents<NotificationCounterChanger>();
				foreach (var script in counterScripts)
				{
					script.ActivateCounter();
				}
				NotificationCounter.RefreshAll();

				yield break;
			}
			else
			{
				TimeLabel.text = remaining.ToShortString();
			}
			yield return Timing.WaitForOneFrame;
		}
	}
}
