/*
 * Crushes the slots below every sugar chip on the board, up to three steps deep.
 * BoosterDownActivation waits for a release on a board slot, raises CriticalOperation and busy,
 * and creates one effect object per sugar, parked at a far-off position. CheckNecessity only
 * decides whether the down count is charged. A DoDownEffect coroutine per sugar does the crushing
 * through Crush, and each is tracked by mDoDownEffectCount so the activation waits for all of them
 * before clearing CriticalOperation. sides, reset in Logic to Bottom alone, is the only direction
 * the paths follow.
 */
using UnityEngine;
using System.Collections;
using Berry.Utils;
using System.Collections.Generic;
using DebugHelper = UnityEngine.DebugHelper;


public class ZXBoosterDown: IBoosterLogic 
{
	void Awake()
	{
		InitTargetSelector();
	}

	public GameObject downLocator;

	public static bool busy=false;
	private Animation boosterDownAnim;

	private GameObject[] animatedObjs;
	private Side[] sides;

	BoosterButton booster;

	/// <summary>
	/// Set when at least one sugar has an in-board active slot below it; only then is one down
	/// spent.
	/// </summary>
	private bool mNeedDownEffect;
	/// <summary>
	/// Number of DoDownEffect coroutines still running; each adds one on entry, before its first
	/// yield.
	/// </summary>
	private int mDoDownEffectCount;

	public override IEnumerator Logic()
	{
		if (busy)yield break;
		sides = new Side[]{Side.Bottom};
		mNeedDownEffect = false;

		StartCoroutine(BoosterDownActivation());
	}

	IEnumerator BoosterDownActivation()
	{
		yield return StartCoroutine(Berry.Utils.Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));
		yield return new WaitForEndOfFrame();
		ShowHelpIfCutScenaAllows();
		while (true)
		{
			if(Input.GetMouseButtonUp(0) || Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
                Slot someSlot = ControlAssistant.main.GetSlotFromTouch();
				if (someSlot)
				{

                    CutScenaGoOn(true);
					SessionAssistant.main.CriticalOperation = true;
					DebugHelper.Log(DebugName.MUBoosters, "  **BoosterDown** SessionAssistant.main.CriticalOperation = true");
					busy = true;
                    yield return StartCoroutine(Berry.Utils.Utils.WaitFor(SessionAssistant.main.CanIWait, 0.1f));
					List<SugarChip> sugarAll = SessionAssistant.main.FindSugar();
					animatedObjs = new GameObject[sugarAll.Count];
					for (int i = 0; i < sugarAll.Count; i++)
					{
						animatedObjs[i] = Instantiate<GameObject>(downLocator);
						animatedObjs[i].transform.position = new Vector3(-10000f, -10000f, -10000f);
					}

					if (sugarAll.Count > 0)
					{
						int index = 0;
						CPanel.uiAnimation++;
						AudioAssistant.Shot("BDownHit");
						foreach (SugarChip sugar in sugarAll)
						{
							if (CheckNecessity(sugar, index))
								mNeedDownEffect = true;
						}
						foreach (SugarChip sugar in sugarAll)
						{
							// StartCoroutine runs each DoDownEffect up to its first yield right
							// away, so the counter is raised before the wait loop below reads it.
							StartCoroutine(DoDownEffect(sugar, index));
							index++;
						}
						CPanel.uiAnimation--;

						if (mNeedDownEffect)
						{
							bool freeBooster = BoosterList.isFreeBooster(boosterButton.boosterItemId);
                            if (!freeBooster)
                            {
                                ProfileAssistant.main.local_profile["down"]--;
                            }
						}
						BoosterSuccess();
					}
					else
                    {
                        boosterButton.UselessBoosterClick();

					}
					yield return 0;
					ItemCounter.RefreshAll();
					busy = false;
					// Holds CriticalOperation until every per-sugar effect has finished crushing
					// and animating.
					while (mDoDownEffectCount > 0)
                    {
                        yield return 0;
                    }
					SessionAssistant.main.CriticalOperation = false;
						DebugHelper.Log(DebugName.MUBoosters, " *BoosterDown* SessionAssistant.main.CriticalOperation = false");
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
		if (gameObject.activeInHierarchy)
			StartCoroutine(Dissapearing());

		UIAssistant.main.SetPanelVisible("MUBoostersHelp", false, false);
	}

	IEnumerator Dissapearing()
	{
		gameObject.SetActive(false);
		yield return 0;
	}


	/// <summary>
	/// Marks a destroyable, idle chip busy when the slot has no block or has a block that cannot
	/// hold a chip, and returns whether the coordinate lies within 0..width-1 by 0..height-1.
	/// </summary>
	public bool Freez(int2 coord)
	{
		Slot slot = Slot.GetSlot(coord);
		if (slot && slot.chip && !slot.chip.busy && slot.chip.destroyable)
		{
			if (!slot.block || !slot.block.CanItContainChip)
				slot.chip.busy = true;
		}

		return coord.IsItHit(0, 0, LevelProfile.main.width - 1, LevelProfile.main.height - 1);
	}

	/// <summary>
	/// Crushes the top object of a slot when the booster's selector accepts it and its name is not
	/// ignored, jamming and destroying the chip if no block remains. The return value tells
	/// DoDownEffect whether to keep going: true only for an in-board active slot after a crush,
	/// otherwise just the bounds check.
	/// </summary>
	public bool Crush(int2 coord, string jamType = "")
	{
		Slot slot = Slot.GetSlot(coord);
		FieldObject obj = slot ? slot.GetTopFieldObject() : null;

		List<string> ignoreList = mTargetSelector.SearchSettings.IgnoreList;

		if (slot && obj && TargetSelectorBase.CanSelectObject(boosterButton.boosterItemId, obj, true) && !ignoreList.Contains(obj.ObjectName))
		{
			FieldAssistant.main.CrushBlockAndJelly(coord,false, DestroyByWho.BombExplotion, false);
			if (slot && !slot.block && slot.chip)
			{
				Jam.JamIt(slot, jamType);
				Chip chip = slot.chip;
				chip.logic.SetScoreForShow(DestroyByWho.Booster, 1);
				chip.jamType = jamType;
				chip.DestroyChip();
				AnimationAssistant.main.Explode(slot.transform.position, 3f, 20f);
			}

			bool isHit = coord.IsItHit(0, 0, LevelProfile.main.width - 1, LevelProfile.main.height - 1);
			bool isActive = slot && slot.isActiveAndEnabled;

			return isHit && isActive;
		}

		return coord.IsItHit(0, 0, LevelProfile.main.width - 1, LevelProfile.main.height - 1);
	}

	/// <summary>
	/// Returns true on the first in-board active slot one to three steps along sides from the
	/// sugar; it crushes nothing.
	/// </summary>
	bool CheckNecessity(SugarChip item, int ind)
	{
		Slot target = item.chip.slot;
		if (target != null && target.chip.chipType == "Sugar")
		{
			int2 coord = target.coord;
			int count = 4;
			for (int path = 1; count > 0 && path <= 3; path++)
			{
				count = 0;
				{
					foreach (Side side in sides)
					{
						int2 pCoord = coord + Utils.SideOffset(side) * path;
						if (pCoord != target.coord)
						{
							Slot pathSlot = Slot.GetSlot(pCoord);
							bool isHit = pCoord.IsItHit(0, 0, LevelProfile.main.width - 1, LevelProfile.main.height - 1);
							bool isActive = pathSlot && pathSlot.isActiveAndEnabled;

							if (isHit && isActive)
							{
								count++;
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	IEnumerator DoDownEffect(SugarChip item, int ind)
	{
		mDoDownEffectCount++;
		DebugHelper.Log(DebugName.MUBoosters, " **BoosterDown** mDoDownEffectCount++ => " + mDoDownEffectCount);

		// Each coroutine owns animatedObjs[ind], the effect object created for its sugar.
		Slot target = item.chip.slot;

		if (target != null && target.chip.chipType == "Sugar")
		{
			if (target.chip)
			{
				target.chip.busy = true;
			}

			yield return new  WaitForSeconds(0.91f);
			SessionAssistant.main.EventCounter();

			int2 coord = target.coord;

			// The sugar's jam type is passed to every crushed chip; if it is empty, the first
			// crushed slot's type is taken and reused for later steps.
			string targChJamType = Jam.GetType(target);

			int count = 4;
			// count is reset each step and grows only when Crush returns true, so the path stops
			// at the first failed step: if step 1 succeeds and step 2 fails, step 3 is never
			// tried.
			for (int path = 1; count > 0 && path <= 3; path++)
			{
				count = 0;
				yield return new WaitForSeconds(0.02f);
				foreach (Side side in sides)
				{
					int2 pCoord = coord + Utils.SideOffset(side) * path;
					if (pCoord != target.coord && Crush(pCoord, targChJamType))
					{
						if (string.IsNullOrEmpty(targChJamType))
						{
							Slot slot = Slot.GetSlot(pCoord);
							if (slot)
							{
								targChJamType = Jam.GetType(slot);
							}
						}

						count++;
						animatedObjs[ind].transform.position = target.transform.position;
						animatedObjs[ind].SetActive(true);
						Animation effectAnim = animatedObjs[ind].GetComponent<Animation>();
						effectAnim.Play();
					}
				}
			}


			// Releases the busy mark set before the delay.
			if (target.chip)
			{
				target.chip.busy = false;
			}

			while (animatedObjs[ind].GetComponent<Animation>().isPlaying)
			{
				yield return 0;
			}
			animatedObjs[ind].SetActive(false);
			Destroy(animatedObjs[ind]);
			mDoDownEffectCount--;
			DebugHelper.Log(DebugName.MUBoosters, " *BoosterDown* mDoDownEffectCount-- => " + mDoDownEffectCount);
		}
		else
		{
			Destroy(animatedObjs[ind]);
			mDoDownEffectCount--;
		}
	}
}
