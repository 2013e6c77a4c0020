using System.Collections;
using System.Collections.Generic;
using Berry.Utils;
using Berry;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Booster Activate script.
/// </summary>
public class ZXBoosterNuclearBomb : IBoosterLogicPrimitive
{
	public static bool busy = false;
	BoosterButton booster;

	public void BoosterActivate()
	{
		if(busy){ return; }
		StartCoroutine(BoosterRoutine());
	}

	IEnumerator BoosterRoutine()
	{

		// Set before the wait so the board stays locked while bombs are removed.
		SessionAssistant.main.CriticalOperation = true;
		busy = true;

		yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));

		var bombs = SessionAssistant.main.FindTimeBombs();
		foreach (var item in bombs)
		{
			item.GetComponent<Chip>().DestroyChip();
		}

		// Stock is spent only if there were bombs to destroy; otherwise the click is reported as
		// useless and nothing is spent.
		if(bombs.Count > 0){
			bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
			if(!freeBooster){
				ProfileAssistant.main.local_profile["nuclearBomb"]--;
			}
		}else{
			boosterButton.UselessBoosterClick();
		}
		
		BoosterSuccess();
		SessionAssistant.main.CriticalOperation = false;
		boosterButton.HandleBackButtLight(string.Empty);
		ItemCounter.RefreshAll();
		busy = false;
	}
}
