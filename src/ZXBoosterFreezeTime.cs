using System.Collections;
using System.Collections.Generic;
using Berry.Utils;
using Berry;
using MEC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Freezes the level's time for its seconds and spends one "freezeTime"; useless on a level with no clock.
/// </summary>
public class ZXBoosterFreezeTime : IBoosterLogicPrimitive
{
	public static bool busy = false;
	BoosterButton booster;

	public int freezeSeconds = 60;

	public GameObject freezeActionPrefab;
	
	public void BoosterActivate()
	{
		if(busy){ return; }
		StartCoroutine(FreezeTime());
	}

	IEnumerator FreezeTime()
	{
		SessionAssistant.main.CriticalOperation = true;
		busy = true;

		yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));

		// A level with no clock: the click is reported as useless and nothing is spent.
		if(LevelProfile.main.limitation != Limitation.Time){
			boosterButton.UselessBoosterClick();
		}else{
			// As the start booster does: a second one while frozen neither stacks nor extends it.
			if(!SessionAssistant.main.timeIsFreeze){
				SessionAssistant.main.timeIsFreeze = true;
				Timing.RunCoroutine(RunTimerForFreezingCoroutine());
			}
			bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
			if(!freeBooster){
				ProfileAssistant.main.local_profile["freezeTime"]--;
			}
		}

		BoosterSuccess();
		SessionAssistant.main.CriticalOperation = false;
		boosterButton.HandleBackButtLight(string.Empty);
		ItemCounter.RefreshAll();
		busy = false;
	}

	IEnumerator<float> RunTimerForFreezingCoroutine()
	{
		yield return Timing.WaitForSeconds(freezeSeconds);
		SessionAssistant.main.timeIsFreeze = false;
	}
}
