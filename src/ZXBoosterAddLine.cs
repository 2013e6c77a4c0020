/*
 * Turns one simple chip into a horizontal or vertical line bomb, chosen by drag direction. Logic
 * waits until the session allows waiting, then polls input once per frame. A press selects the
 * slot under the touch and, for a SimpleChip, raises CriticalOperation and plays the direction
 * prompt there. A drag past neccessaryDelta places the bomb, spends one addLine unless the booster
 * is free, and ends the loop. After the loop it waits out the prompt animation, clears
 * CriticalOperation and calls FinishingBoosterLogic.
 */
using UnityEngine;
using System.Collections;
using Berry.Utils;
using System.Collections.Generic;

public class ZXBoosterAddLine: IBoosterLogic
{
	public Animation directionQuestionAnim;
	/// <summary>
	/// Minimum drag on either axis, in the units GetVectorFromTouch returns, before a direction
	/// counts.
	/// </summary>
	private float neccessaryDelta = 0.2f;

	public override IEnumerator Logic()
	{
		ShowHelpIfCutScenaAllows();
		directionQuestionAnim.gameObject.SetActive(false);
		yield return StartCoroutine(Berry.Utils.Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));

		Slot target = null;
		Vector2 startPosition = Vector2.zero;
		while (true)
		{
			if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				target = ControlAssistant.main.GetSlotFromTouch();
				if (DoesCutScenaAllowPressThisSlot(target))
				{
					startPosition = ControlAssistant.main.GetVectorFromTouch();
					// A zero start vector is treated as no usable touch, so the last branch drops
					// the target.
					if (startPosition != Vector2.zero && target && target.chip && target.chip.chipType == "SimpleChip")
					{
						SessionAssistant.main.CriticalOperation = true;
						AudioAssistant.Shot("AddLineHit");
						directionQuestionAnim.gameObject.SetActive(true);
						directionQuestionAnim.transform.position = target.transform.position;
						directionQuestionAnim.Play();
					}
					else if (startPosition != Vector2.zero && target && (target.chip && target.chip.chipType != "SimpleChip" || target.block))
                    {
                        boosterButton.BoosterCANTBeAppliedToThisSlot();
                    }
                    else if (startPosition == Vector2.zero)
                        target = null;
                }
                else target = null;
			}

			if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
                // Release ends the booster unless a non-free cut scene is teaching this same
                // booster; in that case input keeps being polled.
                if (!CutScene.IsPlaying || (CutScene.IsPlaying && CutScene.FreeMode || CutScene.main.CurrTutorBoosterId != boosterButton.boosterItemId))
                    break;
			}

			if (target && target.chip && target.chip.chipType == "SimpleChip")
			{

				if (Input.GetMouseButton(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					if(DoesCutScenaAllowPressThisSlot(target))
					{
						CutScenaGoOn(true);
						Vector2 deltaPosition = ControlAssistant.main.GetVectorFromTouch() - startPosition;
						if (Mathf.Abs(deltaPosition.x) > neccessaryDelta || Mathf.Abs(deltaPosition.y) > neccessaryDelta)
						{
							// x is tested first, so a drag past the threshold on both axes gives a
							// horizontal bomb: delta (0.3, 0.5) yields HLineBomb, while delta
							// (0.1, 0.4) yields VLineBomb.
							if (Mathf.Abs(deltaPosition.x) > neccessaryDelta)
							{
								FieldAssistant.main.AddPowerup(target.coord, "HLineBomb");
							}
							else
							{
								FieldAssistant.main.AddPowerup(target.coord, "VLineBomb");
							}
							yield return new  WaitForSeconds(0.1f);
							bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
                            if (!freeBooster)
                            {
                                ProfileAssistant.main.local_profile["addLine"]--;

                            }
							ItemCounter.RefreshAll();
							SessionAssistant.main.EventCounter();
       						BoosterSuccess();
							break;
						}
					}
				}
			}

			yield return 0;
		}
        boosterButton.HandleBackButtLight(string.Empty);
		// Lets the direction prompt finish before the object is deactivated.
		while (directionQuestionAnim.isPlaying)
		{
			yield return 0;
		}
		SessionAssistant.main.CriticalOperation = false;
		FinishingBoosterLogic();
	}

	public override void FinishingBoosterLogic()
	{
		directionQuestionAnim.gameObject.SetActive(false);
		gameObject.SetActive(false);
        UIAssistant.main.SetPanelVisible("MUBoostersHelp", false, false);
    }

}
