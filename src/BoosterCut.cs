/*
 * Runs the hammer booster. Logic waits for a mouse or touch release on a field slot and checks the
 * top object against the booster's target rules and ignore list. A valid tap that the cutscene
 * allows flies the spoon animation to the slot and spends one spoon unless the booster is free. It
 * then crushes the block and jelly there and destroys a chip left without a block.
 * CriticalOperation and CPanel.uiAnimation are raised during the strike and lowered after the
 * spoon finishes. Success and cancellation both end in FinishingBoosterLogic.
 */
using Berry.Utils;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoosterButton))]
public class BoosterCut : IBoosterLogic
{
    public Animation spoon;
    public float DelayTime = 0.2f;

    private Vector3 birthPos;

    void Awake()
    {
        // Sets up mTargetSelector, whose ignore list Logic checks on every tap.
        InitTargetSelector();
    }

    public override IEnumerator Logic()
    {
        // организация устройства логики работы бустера
		AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, achievTypes.UseBooster, "hammer");
        ShowHelpIfCutScenaAllows();
        transform.position = new Vector3(0f, 0f, 0f);        

        // чтоб не убивать бустер во время анимации "неудачное разрушение"
        yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));

        Slot target = null;
        // Waits one frame before polling, so a release in the current frame is not read as the
        // target.
        yield return new WaitForEndOfFrame();
        while (true) // Основной цикл
        {
            if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                target = ControlAssistant.main.GetSlotFromTouch();
                FieldObject obj = target ? target.GetTopFieldObject() : null;
                bool boosterCantBeAppliedToSlot = false;
                if (obj != null)
                    boosterCantBeAppliedToSlot = !TargetSelectorBase.CanSelectObject(boosterButton.boosterItemId, obj, false) || mTargetSelector.SearchSettings.IgnoreList.Contains(obj.ObjectName);
                // A tap is wrong on an empty slot or on an object this booster cannot select; an
                // object already being destroyed is neither struck nor treated as wrong.
                bool WrongClick = obj == null || boosterCantBeAppliedToSlot;
                bool notNow = (obj != null && obj.destroying);

                if (!WrongClick && !notNow)
                {
                    // When the cutscene forbids this slot, the loop just keeps polling.
                    if (DoesCutScenaAllowPressThisSlot(target))
                    {
                        CutScenaGoOn(true);
                        Camera fCamera = LevelMap.main.fieldCamera;
                        spoon.transform.position = boosterButton.transform.position;
                        spoon.gameObject.SetActive(true);
                        SessionAssistant.main.CriticalOperation = true;
                        float timer = 0;
                        spoon.Play();
                        // The spoon heads to the slot's screen position from the field camera; the
                        // lerp factor is the elapsed time, and the move stops after about half a
                        // second or on arrival.
                        Vector3 newPos = fCamera.WorldToScreenPoint(target.transform.TransformPoint(Vector3.zero));
                        while (timer <= 0.5f && spoon.transform.position != newPos)
                        {
                            timer += Time.deltaTime;
                            spoon.transform.position = Vector3.Lerp(spoon.transform.position, newPos, timer);
                            yield return null;
                        }
                        CPanel.uiAnimation = CPanel.uiAnimation + 1;
                        yield return new WaitForSeconds(DelayTime);

                        // The count decreases only for boosters that are not free, always under
                        // the spoon key.
                        bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
                        if (!freeBooster)
                            ProfileAssistant.main.local_profile["spoon"]--;
                        base.BoosterSuccess();

                        ItemCounter.RefreshAll();
                        SessionAssistant.main.EventCounter();
						FieldAssistant.main.CrushBlockAndJelly(target.coord, false, DestroyByWho.Booster);
                        // A chip is destroyed directly only when no block remains on the slot
                        // after the crush.
                        if (!target.block && target.chip)
                        {
                            target.chip.jamType = Jam.GetType(target);
                            target.chip.logic.SetScoreForShow(DestroyByWho.Booster, 1);
                            target.chip.DestroyChip();
                        }
                        while (spoon.isPlaying)
                        {
                            yield return 0;
                        }
                        CPanel.uiAnimation = CPanel.uiAnimation - 1;
                        SessionAssistant.main.CriticalOperation = false;
                        break;
                    }
                }
                else 
                {
                    // A rejected object gets the cannot-apply cloud unless a non-free cutscene is
                    // tutoring this booster; an object being destroyed only logs.
                    if (boosterCantBeAppliedToSlot)
                    if (!CutScene.IsPlaying || (CutScene.IsPlaying && CutScene.FreeMode || CutScene.main.CurrTutorBoosterId != boosterButton.boosterItemId))
                    {
                        if (notNow)
                        {
                            DebugHelper.LogFormat(DebugName.MUBoosters, "notNow situation");
                        }
                        else

                        boosterButton.BoosterCANTBeAppliedToThisSlot();
                    }
                    // Cancels on an empty tap outside cutscenes, or during a free-mode cutscene or
                    // one tutoring another booster; other wrong taps keep the loop waiting.
                    if ((obj == null && !CutScene.IsPlaying)|| (CutScene.IsPlaying && CutScene.FreeMode || (CutScene.IsPlaying && CutScene.main.CurrTutorBoosterId != boosterButton.boosterItemId)))
                        break;
                }
            }
            yield return 0;
        }
        FinishingBoosterLogic();
    }    

    /// <summary>
    /// Passing an empty id lets HandleBackButtLight forward to the list; this object is hidden if
    /// active and the MUBoostersHelp panel is hidden.
    /// </summary>
    public override void FinishingBoosterLogic()
    {
        boosterButton.HandleBackButtLight(string.Empty);
        if(gameObject.activeInHierarchy)
            StartCoroutine(Dissapearing());
        UIAssistant.main.SetPanelVisible("MUBoostersHelp", false, false);
    }

    private IEnumerator Dissapearing()
    {
        spoon.gameObject.SetActive(false);
        gameObject.SetActive(false);
        yield return 0;
    }
}
