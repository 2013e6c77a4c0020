/*
 * Waits until the session is playing, then marks a critical operation. For each slot found by the
 * sibling TargetSelectorBase, it flies the NuclearBombUI to the TimeBomb there. On arrival the
 * bomb's sectors blink, the chip is destroyed and the slot's block is crushed. Meanwhile it clears
 * the flag, refreshes counters, reports success and destroys itself without waiting for the
 * flights.
 */
using System;
using MEC;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ZXSUBoosterNuclearBomb : SUBoosterBase
{
    List<Slot> mTargets = new List<Slot>();

    protected override void BoosterActivation()
    {
        Timing.RunCoroutine( BoosterRoutine().CancelWith( gameObject ) );
    }

    private IEnumerator<float> BoosterRoutine()
    {
        while( !SessionAssistant.main.isPlaying )
        {
            yield return 0f;
        }

        SessionAssistant.main.CriticalOperation = true;

        // Выбираем вычисляем клетки поражения
        var targetSelector = GetComponent<TargetSelectorBase>();
        mTargets.Clear();
        mTargets = targetSelector.FindSlots();

        foreach( Slot targetSlot in mTargets )
        {
            if( Launcher != null )
            {
                targetSlot.Freezed = false;
                // Each found slot must hold a chip whose logic is a TimeBomb, or this cast throws.
                var timeBomb = (TimeBomb)targetSlot.chip.logic;
                Launcher.MoveUIToFieldObject( "NuclearBombUI", timeBomb, () =>
                {
                    // Both coroutines are cancelled with the bomb's GameObject, not this one, so
                    // they outlive the booster that is destroyed below.
                    Timing.RunCoroutine( SafeDeactivation( timeBomb ).CancelWith( timeBomb.gameObject ) );
                    FieldAssistant.main.BlockCrush( targetSlot.coord, false, DestroyByWho.Booster );
                } );
            }
        }


        SessionAssistant.main.CriticalOperation = false;
        ItemCounter.RefreshAll();
        BoosterSuccess();

        Destroy( gameObject );
    }

    private IEnumerator<float> SafeDeactivation( TimeBomb chipItem )
    {
        yield return Timing.WaitUntilDone( TurnOffTimeBomb( chipItem ).CancelWith( chipItem.gameObject ) );
        chipItem.GetComponent<Chip>().DestroyChip();
    }

    private IEnumerator<float> TurnOffTimeBomb( TimeBomb timeBomb )
    {
        Transform sectors = timeBomb.transform.FindDeepChild( "BombSectors", true );
        bool trigger = true;
        // Five 0.2 s steps set the sectors on, off, on, off, on, so the blink lasts about one
        // second and ends with them visible.
        for( int i = 0; i <= 4; i++ )
        {
            foreach( Transform child in sectors )
            {
                child.gameObject.SetActive( trigger );
            }
            trigger = !trigger;

            yield return Timing.WaitForSeconds( 0.2f );
        }

        yield return 0f;
    }
}
