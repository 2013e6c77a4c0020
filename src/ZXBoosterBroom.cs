/*
 * Clears every slot returned by the attached TargetSelectorBase once the player taps any board
 * slot. Logic returns at once while the static busy flag is set, and that flag is shared by all
 * instances. Otherwise Logic starts BoosterActivateCoroutine, which polls for a release each
 * frame. A release on a slot raises CriticalOperation and busy, unfreezes and crushes each target,
 * and charges one broom only when targets exist and the booster is not free. It then plays the
 * broom effect to its end, and FinishingBoosterLogic hides the booster and the help panel.
 */
using UnityEngine;
using System.Collections;
using Berry.Utils;
using System.Collections.Generic;

public class ZXBoosterBroom: IBoosterLogic 
{
	void Awake()
	{
		InitTargetSelector();
	}

	public GameObject broomLocator;
	public static bool busy=false;
	BoosterButton booster;
	private List<Slot> mTargets = new List<Slot>();

	public override IEnumerator Logic()
	{
        // Logic itself ends right after starting the coroutine; the work runs in
        // BoosterActivateCoroutine on this object.
        if (busy) yield break;
		StartCoroutine(BoosterActivateCoroutine());
    }

	IEnumerator BoosterActivateCoroutine()
	{
		yield return StartCoroutine(Berry.Utils.Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));
		yield return new WaitForEndOfFrame();
		ShowHelpIfCutScenaAllows();
		while (true)
		{
			if(	Input.GetMouseButtonUp(0) || 
				Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
                Slot someSlot = ControlAssistant.main.GetSlotFromTouch();
				if (someSlot)
                {
                    CutScenaGoOn(true);
                    SessionAssistant.main.CriticalOperation = true;
                    busy = true;
                    yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));

                    mTargetSelector = GetComponent<TargetSelectorBase>();

                    mTargets.Clear();
                    mTargets = mTargetSelector.FindSlots(null, null);
                    foreach (Slot slot in mTargets)
                    {
                        // Each target is unfrozen first, then crushed as destroyed by a booster.
                        slot.Freezed = false;
                        FieldAssistant.main.BlockCrush(slot.coord, false, DestroyByWho.Booster, false);
                    }
                    if (mTargets.Count > 0)
                    {
                        bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
                        if (!freeBooster)
                        {
                            ProfileAssistant.main.local_profile["broom"]--;
                        }
                        GameObject broomEffect = Instantiate<GameObject>(broomLocator);
                        broomEffect.transform.position = Vector3.zero;
                        broomEffect.SetActive(true);
                        Animation animBroom = broomEffect.GetComponent<Animation>();
                        animBroom.Play();
                        while (animBroom.isPlaying) { yield return 0; }
                        DestroyImmediate(broomEffect, true);
                    }
                    else
                    {
                        // No targets means nothing is charged; the button is told the click was
                        // useless, yet BoosterSuccess still follows.
                        boosterButton.UselessBoosterClick();
                    }
                    BoosterSuccess();
                    ItemCounter.RefreshAll();
                    SessionAssistant.main.CriticalOperation = false;
                    busy = false;
					break;
				}
				else
                    if (!CutScene.IsPlaying ||
                       (CutScene.IsPlaying && CutScene.FreeMode ||
                       CutScene.main.CurrTutorBoosterId != boosterButton.boosterItemId))
					break;
			}
			yield return 0;
		}
        FinishingBoosterLogic();
	}

	public override void FinishingBoosterLogic()
	{
		boosterButton.HandleBackButtLight(string.Empty);
		// StartCoroutine needs an active object, so an already hidden booster skips Dissapearing.
		if (gameObject.activeInHierarchy)
			StartCoroutine(Dissapearing());

		UIAssistant.main.SetPanelVisible("MUBoostersHelp", false, false);
	}

	IEnumerator Dissapearing()
	{
		gameObject.SetActive(false);
		yield return 0;
	}
}
