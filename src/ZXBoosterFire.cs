/*
 * Waits for the board to settle, then for a tap or click. A tap on a slot finds targets through
 * the attached TargetSelectorBase, plays a fire animation at each target, crushes each target's
 * block once the animation ends, and spends one "fire" unless the booster is free. The static busy
 * flag and the session's CriticalOperation mark the run as in progress, and FinishingBoosterLogic
 * hides the object and the help panel afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Berry.Utils;
using Berry;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Booster Activate script.
/// </summary>
public class ZXBoosterFire : IBoosterLogic
{
	/// <summary>
	/// Static, so it is shared by every instance and makes Logic ignore calls while a run is in
	/// progress.
	/// </summary>
	public static bool busy = false;

	public string audioClip;
	BoosterButton booster;
	public GameObject fireLocator;
	GameObject[] animatedObjs;

	void Awake()
	{
		InitTargetSelector();
	}

	List<Slot> mTargets = new List<Slot>();

	override public IEnumerator Logic()
	{
		if(busy){ yield break; }
		// Logic returns at once and leaves the work to this separate coroutine.
		StartCoroutine(BoosterActivateCoroutine());
	}

	IEnumerator BoosterActivateCoroutine()
	{
		yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));
		yield return new WaitForEndOfFrame();
		ShowHelpIfCutScenaAllows();
		while(true)
		{
			// Checked once per frame, so activation waits for a release, not a press.
			if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
			{
				var someSlot = ControlAssistant.main.GetSlotFromTouch();
				if(someSlot)
				{					
					CutScenaGoOn(true);
					SessionAssistant.main.CriticalOperation = true;
					busy = true;
					yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));
					SessionAssistant.main.eventCount++;
					mTargetSelector = GetComponent<TargetSelectorBase>();
					
					mTargets.Clear();
					mTargets = mTargetSelector.FindSlots(null, null);
					
					if (mTargets.Count > 0)
					{
						int i = 0;
						animatedObjs = new GameObject[mTargets.Count];
						AudioAssistant.Shot(audioClip);
						foreach(var item in mTargets)
						{
							animatedObjs[i] = Instantiate(fireLocator);
							animatedObjs[i].transform.position = item.transform.position;
							animatedObjs[i].SetActive(true);
							animatedObjs[i].GetComponent<Animation>().Play();
							i++;
						}
						// Only the last spawned animation is polled before the objects are
						// destroyed.
						while(animatedObjs[animatedObjs.Length-1].GetComponent<Animation>().isPlaying)
						{
							yield return 0;
						}
						var animInd = 0;
						foreach (var item in mTargets) 
						{
							Destroy(animatedObjs[animInd]);
							animInd++;
							DebugHelper.LogFormat(
								DebugName.MUBoosters,
								"--fire----Destr Slot {0}",
								item.name
							);
							item.Freezed = false;
							FieldAssistant.main.BlockCrush(item.coord, false, DestroyByWho.BombExplotion, true);
						}
						if(mTargets.Count > 0){
							bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
							if(!freeBooster){
								ProfileAssistant.main.local_profile["fire"]--;
							}
						}
						
					}
					else
					{
						boosterButton.UselessBoosterClick();
					}
					
					BoosterSuccess();
					SessionAssistant.main.CriticalOperation = false;
					ItemCounter.RefreshAll();
					busy = false;	
					break;
				}else{
					// A tap off the board ends the wait, unless a non-free cutscene's tutorial is
					// on this booster, which keeps the loop waiting.
					if(!(CutScene.IsPlaying==true && !CutScene.FreeMode && CutScene.main.CurrTutorBoosterId == boosterButton.boosterItemId)){
						break;
					}
				}
			}
			
			yield return 0;
			
		}
		
		
		// Reached from both exits of the loop, whether or not the booster fired.
		FinishingBoosterLogic();
	}

	public override void FinishingBoosterLogic()
	{
		boosterButton.HandleBackButtLight(string.Empty);
		
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(Dissapearing());
		}
		UIAssistant.main.SetPanelVisible("MUBoostersHelp", false, false);
	}
	
	IEnumerator Dissapearing()
	{
		gameObject.SetActive(false);
		yield return 0;
	}
}
