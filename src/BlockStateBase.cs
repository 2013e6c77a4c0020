/*
 * Base behaviour for the states of a block. Initialize stores the controller, caches its
 * FieldObjectAnimation, then calls the virtual Initialize, which by default makes this state the
 * controller's current one. Hit raises StateChanged. Subclasses use three helpers: TryDestroy
 * decides whether destruction may go on, LaunchToTaskPanel sends a pooled UI flyer from the block
 * to a target in the field UI, and RemoveFromSlotRoutine clears the slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MEC;
using Berry.Utils;
using GameCoreLogic.Model.Levels;

/// <summary>
/// Base class for block states in BlockDestroyer.
/// </summary>
public class BlockStateBase : MonoBehaviour
{
    #region Animations
    public string InitAnimation;
    public string StateAnimation;
    public string StateSound;
    #endregion

    /// <summary>
    /// Raised on every Hit that reaches the base implementation.
    /// </summary>
    public UnityEvent StateChanged;

    /// <summary>
    /// Block destroyer that controls states
    /// </summary>
    protected BlockStateController mStateController;
    protected FieldObjectAnimation mAnimation;

    /// <summary>
    /// Sets when a destroyed block frees its slot: at the start, after chip_destroy_delay, or after
    /// the state animation. Callers pass it as an int.
    /// </summary>
    [Serializable]
    public enum FreeSlotDelayType
    {
        Immediately,
        WithDelay,
        AfterDestroingAnim
    }

    public void Initialize(BlockStateController stateController)
    {
        mStateController = stateController;
        // The ?? keeps an animation that was already cached when a state is initialized again.
        mAnimation = mAnimation ?? mStateController.GetComponent<FieldObjectAnimation>();
        Initialize();
    }

    protected virtual void Initialize()
    {
        // Registers this state as the controller's current state; overrides should call base to
        // keep this.
        mStateController.SetState(this);        
    }

    public virtual void Hit()
    {
        DebugHelper.Log(DebugName.BlockStates, "BlockStateBase Hit");
        if (StateChanged != null) StateChanged.Invoke();
    }

    protected void ShowScore()
    {
        mStateController.BlockObject.ShowScore();
    }

    public void LaunchToTaskPanel(string targetName = null)
    {
        // Nothing flies while the Mole goal count is zero or less.
        if (SessionAssistant.main.FieldTargetCounts[(int)FieldTarget.Mole] <= 0) return;

        if (String.IsNullOrEmpty(targetName))
        {
            // With no name given, the target is "Target" plus the object name, so an object named
            // "Box" flies to "TargetBox".
            targetName = "Target" + mStateController.BlockObject.ObjectName;
        }

        FieldUISingleton ui = FieldUISingleton.main;
        Transform fieldUI = ui != null ? ui.transform : null;
        // If the field UI or the target is missing, the method returns quietly and spawns no
        // flyer.
        if (!fieldUI || ! fieldUI.FindDeepChild(targetName))
            return;

        // The flyer is fetched from the pool by the object name plus "UI", so "Box" gives "BoxUI".
        string flyerName = string.Format("{0}UI", mStateController.BlockObject.ObjectName);
        Transform fromTransform = PoolManager.main.GetObject(flyerName).transform;

        // The flyer is placed at the block's screen position as seen by the field camera.
        Vector3 screenPos = SessionAssistant.main.FieldCamera.WorldToScreenPoint(transform.position);

        ImageToSpriteSizeFitter fitter = mStateController.BlockObject.GetComponent<ImageToSpriteSizeFitter>();
        if (fitter)
        {
            fitter.FitSize(fromTransform.GetComponent<RectTransform>());
        }

        fromTransform.position = screenPos;
        FieldObjectUIFlyer flyer = fromTransform.GetComponent<FieldObjectUIFlyer>();
        flyer.Launch(targetName, fieldUI);
    }

    /// <summary>
    /// Check whether this state may destroy the controlled object
    /// </summary>
    protected bool TryDestroy()
    {
        // A frozen block is never destroyed.
        if(mStateController.BlockObject.Freezed)
        {
            return false;
        }
        // When a different state is set as the destroy state, the controller's TryDestroyObject is
        // called instead and false stops the caller.
        if (mStateController.DestroyState && mStateController.DestroyState != this)
        {
            mStateController.TryDestroyObject();
            return false;
        }

        return true;
    }


    protected IEnumerator<float> RemoveFromSlotRoutine(float delay)
    {
        // With a delay of zero or less, the slot is cleared on the frame the coroutine starts.
        if (delay > 0)
        {
            yield return Timing.WaitForSeconds(delay);
        }
        IBlock block = mStateController.BlockObject;
        block.slot.block = null;
    }
}
