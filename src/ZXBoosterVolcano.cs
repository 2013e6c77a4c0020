/*
 * Runs a volcano booster. After activation it waits for the session to settle, then for a mouse or
 * touch release. A tap on the field takes target slots from the selector and may swap the last
 * target for the tapped slot. It then drops a random fireball prefab on each target. When every
 * drop has landed, it charges the profile counter, reports success and hides itself. While a
 * volcano is resolving, busy makes Logic ignore new calls.
 */
using Berry.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class ZXBoosterVolcano : IBoosterLogic
{
	private	bool busy;

	private BoosterButton booster;

	// Префабы возможных шариков, выпадающий из вулкана.
	public List<GameObject> fireballsPrefabs = new List<GameObject>();

	void Awake()
	{
		InitTargetSelector();
	}

	public override IEnumerator Logic()
	{
		// Logic returns right after starting the coroutine, so callers do not wait for the booster
		// to resolve.
		if (busy)
		{
			yield break;
		}
		StartCoroutine( BoosterActivateCoroutine() );
	}

	IEnumerator BoosterActivateCoroutine()
	{
		yield return StartCoroutine( Utils.WaitFor( () => SessionAssistant.main.CanIWait() ) );


		yield return new WaitForEndOfFrame();
		ShowHelpIfCutScenaAllows();

		while( true )
		{
			if( Input.GetMouseButtonUp( 0 ) || Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Ended )
			{
				var someSlot = ControlAssistant.main.GetSlotFromTouch();
				if( someSlot ) // Слот не null, значит куда-то таки было нажатие
				{
					CutScenaGoOn( true );

					SessionAssistant.main.CriticalOperation = true;
					SessionAssistant.main.eventCount++;

					busy = true;
					yield return StartCoroutine( Utils.WaitFor( () => SessionAssistant.main.CanIWait() ) );
					int counterDrop = 0;

					// With no target at all there is none for the tapped cell to replace.
					List<Slot> targets = mTargetSelector.FindSlots();

					var fieldObject = someSlot != null ? someSlot.GetTopFieldObject() : null;

					bool boosterCanNOTBeAppliedToSlot = false;

					// An empty tapped slot counts as applicable. An occupied one is used only if
					// the booster may select its top object and that object's name is not on the
					// ignore list.
					if( fieldObject != null )
					{
						boosterCanNOTBeAppliedToSlot = !TargetSelectorBase.CanSelectObject( this.boosterButton.boosterItemId, fieldObject, true )
													   || mTargetSelector.SearchSettings.IgnoreList.Contains( fieldObject.ObjectName );
					}

					if( !boosterCanNOTBeAppliedToSlot )
					{
						// For example, targets [A, B, C] and a tap on D give [A, B, D], with C
						// unfrozen and D frozen; tapping a slot already in the list changes
						// nothing.
						if( targets.Count > 0 && !targets.Contains( someSlot ) )
						{
							targets[targets.Count - 1].Freezed = false; // Перезаписываем последнюю цель на кликнутый слот:
							targets.Remove( targets[targets.Count - 1] );
							targets.Add( someSlot );
							someSlot.Freezed = true;
						}
					}

					// Проходим выбранные клетки
					foreach( Slot targetSlot in targets )
					{
						DebugHelper.LogFormat( DebugName.MUBoosters, "--volcano----Destr Slot {0}", targetSlot.name );
						StartCoroutine( LaunchDrop( targetSlot, () =>
						{
							--counterDrop;
							FieldAssistant.main.ShakeField();
						} ) );
					}

					// counterDrop starts at 0 and each landed drop decrements it. With three
					// targets the sum falls 3, 2, 1, 0, so the wait ends after the last landing.
					while( ( counterDrop + targets.Count ) != 0 )
					{
						yield return 0;
					}

					if( targets.Count > 0 )
					{
						// Не трогать счетчик бустеров, если они бесплатные главному тутору!!!
						var freeBooster = BoosterList.isFreeBooster( boosterButton.boosterItemId );
						if( !freeBooster )
						{
							ProfileAssistant.main.local_profile["volcano"]--;
						}
					}
					else
					{
						this.boosterButton.UselessBoosterClick();
					}

					BoosterSuccess();
					SessionAssistant.main.CriticalOperation = false;
					ItemCounter.RefreshAll();
					this.busy = false;
					break;
				}
				else // Клик был не по полю - прерываем бустер
				{
					// While a tutorial cut scene for this same booster runs in guided mode,
					// off-field taps are ignored and the loop keeps waiting.
					if( !CutScene.IsPlaying || (CutScene.IsPlaying && ( CutScene.FreeMode || CutScene.main.CurrTutorBoosterId != boosterButton.boosterItemId) ) )
					{
						break;
					}
				}
			}
			yield return 0;
		}
		FinishingBoosterLogic();
	}

	public override void FinishingBoosterLogic()
	{
		boosterButton.HandleBackButtLight( string.Empty );
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine( Dissapearing() );
		}
		UIAssistant.main.SetPanelVisible( "MUBoostersHelp", false );
	}

	IEnumerator Dissapearing()
	{
		// Deactivating the object also stops coroutines running on it, so nothing started here
		// runs on after this point.
		gameObject.SetActive( false );
		yield return 0;
	}


	// Метод запуска шариков, падающих из вулкана
	IEnumerator LaunchDrop( Slot targetSlot, Action onFinish )
	{
		var dropObject = Instantiate( fireballsPrefabs[UnityEngine.Random.Range( 0, fireballsPrefabs.Count )] );
		ThrowSimulationVolcanoFireballs throwScript = dropObject.GetComponent<ThrowSimulationVolcanoFireballs>();
		throwScript.Target = targetSlot.chip != null ? targetSlot.chip.transform : targetSlot.transform; // Определяем, куда будет падать шарик: если в слоте есть фишка, то шарик ее уничтожит, если нет - то упадет на слот.

		yield return throwScript.Launch();

		if( targetSlot.jelly )
		{
			FieldAssistant.main.JellyCrush( targetSlot.coord );
		}

		targetSlot.Freezed = false;
		// A block takes the hit ahead of the chip; the chip is destroyed only when the slot has no
		// block.
		if( targetSlot.block != null )
		{
			FieldAssistant.main.BlockCrush( targetSlot.coord, false, DestroyByWho.BombExplotion );
		}
		else if( targetSlot.chip != null )
		{
			targetSlot.chip.DestroyChip();
		}


		if( onFinish != null )
		{
			onFinish();
		}
	}
}
