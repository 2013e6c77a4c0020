/*
 * Spends one booster from the local profile and the bag, then places each listed powerup. A
 * powerup is flown by its launcher when the booster has one; otherwise it is put straight on a
 * free uncolored chip once the session lets it wait. Afterwards the booster destroys itself and
 * records itself as used, and subclasses may replace the activation step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Berry.Utils;

public class SUBoosterBase : MonoBehaviour
{
	public string[] powerups;
	public string id;

	[HideInInspector]
	public bool WithFly;

	public SUBoosterLauncher Launcher;
	
	void Start ()
	{
		if (!string.IsNullOrEmpty(id))
		{
			ProfileAssistant.main.local_profile[id]--;
			SUBoosterButton.bag.Remove(id);
			BoosterActivation();
		}
	}

	// Its launch is done once it is gone: every flight it sent is counted on its own.
	void OnDestroy ()
	{
		if (Launcher != null)
			SUBoosterLauncher.FlyerCount--;
	}

	protected virtual void BoosterActivation()
	{
		StartCoroutine (AddSomePowerups ());
	}

	protected void BoosterSuccess()
	{
		if ((AnalyticsAssistant.main) && (AnalyticsAssistant.main.CurrentLevelInfo != null))
		{
			AnalyticsAssistant.main.CurrentLevelInfo.SetBonusesUsed(id);
		}
	}

	IEnumerator AddSomePowerups ()
	{
		int total = 1;
		int count = total;
		int indexErr = 0;
		while (count > 0) 
		{
			foreach (string powerup in powerups) 
			{
				indexErr++;
				if (Launcher != null) 
				{
					Launcher.LaunchToSlot (powerup, null);
				} 
				else 
				{
					yield return StartCoroutine (Utils.WaitFor(() => SessionAssistant.main.CanIWait(), .3f));
					FieldAssistant.main.AddPowerupToUncoloredChip(powerup, true);
				}
			}
			count--;
		}
		// Destroy only takes effect at the end of the frame, so BoosterSuccess below still runs.
		Destroy (gameObject);
		BoosterSuccess ();
	}
}
