/*
 * Moves a block by teleporting it to a slot rather than sliding it there. One frame after the move
 * starts, the coroutine asks the target selector for slots relative to the current slot and uses
 * only the first one. If there is none, it invokes onError and stops. Otherwise it freezes the
 * field object and suspends gravity on any chip already in the target slot while the start
 * animation plays. It then restores gravity, calls ChangeSlot, unfreezes, and plays the end and
 * idle animations before invoking onFinish.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.Events;

public class BlockMovingTeleport : BlockMoving
{
    public string StartAnimation;
    public string EndAnimation;

    protected override void StartMoving(UnityEvent onFinish, UnityEvent onError)
    {
        // The routine is cancelled with this game object, so destroying the block mid-teleport
        // stops it and neither onFinish nor onError fires.
        Timing.RunCoroutine(MoveRoutine(onFinish, onError).CancelWith(gameObject));
    }
    IEnumerator<float> MoveRoutine(UnityEvent onFinish, UnityEvent onError)
    {
        yield return Timing.WaitForOneFrame;
        DebugHelper.Log(DebugName.BlockMover, "BlockMovingTeleport.MoveRoutine Search slot");
        Slot targetSlot = null;
        var targetSlots = mTargetSelector.FindSlots(mFieldObject.GetSlot(), null);

        if(targetSlots.Count > 0)
        {
            // Only the first returned slot is used; any further candidates are ignored.
            targetSlot = targetSlots[0];
            DebugHelper.LogFormat(DebugName.BlockMover, "MovingTeleport Teleport Target slot {0}", targetSlot.coord);
        }
        else
        {
            DebugHelper.Log(DebugName.BlockMover, "MovingTeleport TargetSlot not found");
            if (onError != null)
            {
                onError.Invoke();
            }
            yield break;
        }

        // Делаем чип статичным
        mFieldObject.Freezed = true;
        // отключаем гравитацию над нужной ячейкой
        var targetChip = targetSlot.chip;
        // The target slot may be empty, so the chip is checked before its gravity is touched; the
        // same check guards re-enabling it below.
        if (targetChip)
        {
            targetChip.DisableGravity();
        }

        if (!string.IsNullOrEmpty(StartSound))
        {
            AudioAssistant.Shot(StartSound);
        }

        DebugHelper.Log(DebugName.BlockMover, "BlockMovingTeleport.MoveRoutine BEGIN");
        if (!string.IsNullOrEmpty(StartAnimation))
        {
            mAnimation.Play(StartAnimation);
            // Polls every frame until the named animation stops, so the move into the new slot
            // waits for the start animation to finish.
            while (mAnimation.IsPlaying(StartAnimation))
            {
                yield return 0f;
            }
        }

        // включаем
        if (targetChip)
        {
            targetChip.EnableGravity();
        }

        // Gravity is restored on the target chip before the slot change, so the chip is no longer
        // held while the block takes the slot.
        ChangeSlot(targetSlot, StartMoveEvent);

        mFieldObject.Freezed = false;
        if (!string.IsNullOrEmpty(FinishSound))
        {
            AudioAssistant.Shot(FinishSound);
        }

        if (!string.IsNullOrEmpty(EndAnimation))
        {
            DebugHelper.Log(DebugName.BlockMover, "BlockMovingTeleport.MoveRoutine Play EndAnimation");
            mAnimation.Play(EndAnimation);
            while (mAnimation.IsPlaying(EndAnimation))
            {
                yield return 0f;
            }

        }

        DebugHelper.Log(DebugName.BlockMover, "BlockMovingTeleport.MoveRoutine PlayQueued IdleAnimation");
        if (!string.IsNullOrEmpty(IdleAnimation))
        {
            // PlayQueued starts the idle animation after whatever is still playing, rather than
            // cutting it off.
            mAnimation.PlayQueued(IdleAnimation);
        }

        SessionAssistant.main.GetMovementID();

        if (onFinish != null)
        {
            onFinish.Invoke();
        }
        DebugHelper.Log(DebugName.BlockMover, "BlockMovingTeleport.MoveRoutine END");
    }
}
