/*
 * A concrete block state with a sprite, a crush effect, a sound and animations. Initialize sets
 * the sprite and queues the init animation. HitAndNextState plays the feedback, initializes
 * nextState (which by default makes it current), shows the score and lowers the block's Level. The
 * destroy methods pass through TryDestroy and then run one Unity coroutine. It marks the block as
 * destroyed, frees the slot according to FreeSlotDelayType, may launch a UI flyer, waits for the
 * state animation and destroys the controller's object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MEC;
using System.Linq;
using Berry.Utils;

/// <summary>
/// Default block state object.
/// Has sprite and simple animation states.
/// </summary>
public class BlockStateDefault : BlockStateBase
{
    public Sprite BlockSprite;

    /// <summary>
    /// Taken from the pool by prefab name; if the pool returns null, a new copy is made under the
    /// block's parent.
    /// </summary>
    public GameObject CrushPrefab;

    SpriteRenderer mSpriteRenderer;

    protected override void Initialize()
    {
        base.Initialize();

        // Must be cached before ChangeSprite, which writes to it.
        mSpriteRenderer = mStateController.GetComponent<SpriteRenderer>();
        DebugHelper.LogFormat(DebugName.BlockStates, "BlockStateDefault.Initialize Play InitAnimation '{0}'", InitAnimation);
        // PlayQueued lets the init animation wait until the current one has finished.
        mAnimation.PlayQueued(InitAnimation);

        ChangeSprite();
    }

    private void CreateCrashEffect()
    {
        if (CrushPrefab)
        {
            GameObject effect = PoolManager.main.GetObject(CrushPrefab.name);
            if (effect == null) effect = Instantiate(CrushPrefab, mStateController.BlockObject.transform.parent);
            effect.transform.position = mStateController.BlockObject.transform.position;
            ZXParticleColorSetter[] colorSetters = effect.GetComponentsInChildren<ZXParticleColorSetter>();
            ZXColorGetter colorGetter = mStateController.BlockObject.GetComponent<ZXColorGetter>();
            // Particle colors change only when the effect has setters and the block has a
            // ZXColorGetter.
            if (colorSetters.Count() > 0 && colorGetter != null)
            {
                foreach (var cs in colorSetters)
                {
                    cs.SetColor(colorGetter.StartColor, colorGetter.FinishColor);
                }
            }
        }        
    }

    public void HitAndNextState(BlockStateBase nextState)
    {
        DebugHelper.Log(DebugName.BlockStates, "BlockStateDefault.HitAndNextState");
        if (!string.IsNullOrEmpty(StateSound)) AudioAssistant.Shot(StateSound);
        ChangeSprite();
        CreateCrashEffect();
        DebugHelper.LogFormat(DebugName.BlockStates, "BlockStateDefault.HitAndNextState Play StateAnimation '{0}'", StateAnimation);
        mAnimation.Play(StateAnimation);
        // Runs the next state's Initialize; the base version makes that state the controller's
        // current state.
        nextState.Initialize(mStateController);
        ShowScore();
        // Level drops by one on each transition through this method.
        mStateController.BlockObject.Level--;
    }

    public override void Hit()
    {
        DebugHelper.Log(DebugName.BlockStates, "BlockStateBase Hit");
        CreateCrashEffect();
        base.Hit();
    }

    public void WaitAndHitAndNextState(BlockStateBase nextState)
    {
        Timing.RunCoroutine(WaitAndHitAndNextStateRoutine(nextState));
    }

    IEnumerator<float> WaitAndHitAndNextStateRoutine(BlockStateBase nextState)
    {
        // The inner wait is cancelled with this object, so a destroyed block never runs
        // HitAndNextState.
        yield return Timing.WaitUntilDone(
            Berry.Utils.Utils.WaitForAction(SessionAssistant.main.CanIWait, 0.1f).CancelWith(gameObject)
            );
        HitAndNextState(nextState);
    }

    private void ChangeSprite()
    {
        if (BlockSprite)
        {
            mSpriteRenderer.sprite = BlockSprite;
        }
    }

    /// <summary>
    /// Destroy block with destroy animation with freeSlottingType and without goToTarget
    /// </summary>
    public void DestroyBlock()
    {
        if (!TryDestroy()) return;

        CreateCrashEffect();

        var achievParam = mStateController.BlockObject.GetComponent<AchievParamDestroySlotContent>();
        if (achievParam != null)
            AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, achievTypes.DestroySlotContent, achievParam.TypeAddition, string.Empty, 1);
        // Here the slot is freed only after the state animation. This is the only destroy entry
        // point that also spawns the crush effect.
        StartCoroutine(DestroyingWithParamsRoutine((int)FreeSlotDelayType.AfterDestroingAnim, false));
    }

    /// <summary>
    /// Destroy block with destroy animation with freeSlottingType (int) and without goToTarget
    /// </summary>
    public void DestroyBlockWithFreeSlotTypeParam(int freeSlotType)
    {
        if (!TryDestroy()) return;

        var achievParam = mStateController.BlockObject.GetComponent<AchievParamDestroySlotContent>();
        if (achievParam != null)
            AchievAssistant.main.ChangeAchievState(achievGlobalTypes.Local, achievTypes.DestroySlotContent, achievParam.TypeAddition, string.Empty, 1);
        // The int is compared against the enum values; any other number never frees the slot
        // inside the routine.
        StartCoroutine(DestroyingWithParamsRoutine(freeSlotType, false));
    }

    public void DestroyBlockAndGoToTargetPanel(int freeSlotType)
    {
        bool canDestroy = TryDestroy();
        DebugHelper.Log(DebugName.BlockStates, "1 BlockStateDefault DestroyBlockAndGoToTargetPanel");
        if (!canDestroy) return;
        DebugHelper.Log(DebugName.BlockStates, "2 BlockStateDefault DestroyBlockAndGoToTargetPanel");
        StartCoroutine(DestroyingWithParamsRoutine(freeSlotType, true));
    }

    /// <summary>
    /// A Unity coroutine, not MEC, so it stops if this component's object is disabled or destroyed.
    /// </summary>
    IEnumerator DestroyingWithParamsRoutine(int freeSlotType, bool goToTarget)
    {
        // The flags are set first so other code sees the block as destroying while the animation
        // plays.
        mStateController.destroying = true;
        mStateController.BlockObject.destroyed = true;

        ShowScore();
        if (!string.IsNullOrEmpty(StateSound)) AudioAssistant.Shot(StateSound);
        DebugHelper.LogFormat(DebugName.BlockStates, "BlockStateDefault.DestroyingWithParamsRoutine Play StateAnimation '{0}'", StateAnimation);

        if (freeSlotType == (int)FreeSlotDelayType.Immediately)
        {
            Timing.RunCoroutine(RemoveFromSlotRoutine(0));
        }
        else if (freeSlotType == (int)FreeSlotDelayType.WithDelay)
        {
            Timing.RunCoroutine(RemoveFromSlotRoutine(ProjectParameters.main.chip_destroy_delay));
        }

        if (goToTarget)
        {
            LaunchToTaskPanel();
        }

        mAnimation.Play(StateAnimation);
        // Polls every frame until the state animation stops, then waits one more frame before
        // freeing and destroying.
        while (mAnimation.IsPlaying(StateAnimation))
        {
            yield return null;
        }
        yield return null;

        // AfterDestroingAnim frees the slot only now, after the animation has finished.
        if (freeSlotType == (int)FreeSlotDelayType.AfterDestroingAnim)
        {
            Timing.RunCoroutine(RemoveFromSlotRoutine(0));
        }
        SessionAssistant.main.GetMovementID();
        // Destroys the controller's object, which removes the whole block and not only this state.
        Destroy(mStateController.gameObject);
    }
}
