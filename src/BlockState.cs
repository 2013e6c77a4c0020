/*
 * Manages a field block's states, each a separate state object. BlockStateController picks the
 * first state to run: the generation state, the show state, or one chosen by the block's remaining
 * levels. It forwards hits to the current state and sends forced or direct destruction to
 * DestroyState. BlockStateShow waits for the field to appear and plays its animation, then asks
 * the controller for the level-based state. BlockStatePause counts swap events in a MEC coroutine
 * until its pause runs out, and its destroy methods stop that coroutine before destroying the
 * block. BlockStateCondition passes a boolean on to one of two UnityEvents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Berry.Utils;
using MEC;

public class BlockStateCondition : BlockStateDefault
{
    public UnityEvent OnSuccessEvent;
    public UnityEvent OnFailEvent;

    protected override void Initialize()
    {
        DebugHelper.Log( DebugName.BlockStates, "BlockStateCondition Initialize" );
        base.Initialize();
    }

    /// <summary>
    /// True invokes OnSuccessEvent and false invokes OnFailEvent, so exactly one of the two fires
    /// per call.
    /// </summary>
    public void OnConditionChanged( bool cond )
    {
        DebugHelper.LogFormat( DebugName.BlockStates, "BlockStateCondition Changed {0}", cond );
        if ( cond )
        {
            OnSuccessEvent.Invoke();
        }
        else
        {
            OnFailEvent.Invoke();
        }
    }
}

public class BlockStateController : StateControllerBase
{
    public BlockStateBase ShowState;
    public BlockStateBase GenerationState;
    public BlockStateBase[] States;
    public BlockStateBase DestroyState;

    /// <summary>
    /// Set by the destroy routine, after which CanHit refuses every hit, forced or not.
    /// </summary>
    [HideInInspector]
    public bool destroying;

    [HideInInspector]
    public IBlock BlockObject;

    protected BlockStateBase mCurrentState;

    /// <summary>
    /// Holds SessionAssistant.main.eventCount from the last unforced hit, so a second unforced hit
    /// during the same event is ignored.
    /// </summary>
    private int mEventCountBorn;

    public void Initialize( IBlock block )
    {
        BlockObject = block;

        // GenerationState is used only for generated blocks and only when assigned; otherwise
        // ShowState if assigned; with neither, the level-based state starts at once.
        if ( BlockObject.CreationType == FieldObject.CreationTypes.Generation && GenerationState )
            GenerationState.Initialize( this );
        else if ( ShowState )
            ShowState.Initialize( this );
        else
            InitCurrentState();
    }
    public void InitCurrentState()
    {
        // A Level of 0 selects States[0]; otherwise the index is GetLevels() - Level, clamped to
        // the array. For example, 3 levels at Level 1 gives States[2] and at Level 3 gives
        // States[0].
        mCurrentState = BlockObject.Level == 0 ?
            States[0] :
                States[ Mathf.Clamp( BlockObject.GetLevels() - BlockObject.Level, 0, States.Length - 1 ) ];
        mCurrentState.Initialize( this );
    }
    /// <summary>
    /// Only swaps the reference and does not initialize the new state.
    /// </summary>
    public void SetState( BlockStateBase state )
    {
        mCurrentState = state;
    }
    protected bool CanHit( bool force )
    {
        DebugHelper.LogFormat( DebugName.BlockStates, "Block {0} CanHit ? destroying {1}, mEventCountBorn {2} == SessionAssistant.main.eventCount {3}", name, destroying, mEventCountBorn, SessionAssistant.main.eventCount );
        if ( destroying )
            return false;
        // An unforced hit is refused if the last unforced hit happened during the current event
        // count.
        if ( mEventCountBorn == SessionAssistant.main.eventCount && 
             force == false )
        {
            return false;
        }

        return true;
    }
    public void HitBlock( bool force )
    {
        if ( CanHit( force ) == false ) return;

        // A forced hit on a block with DestroyState skips the current state and does not update
        // mEventCountBorn.
        if (force && DestroyState)
        {
            DestroyState.Initialize( this );
            DestroyState.Hit();
            return;
        }

        mEventCountBorn = SessionAssistant.main.eventCount;
        if ( States.Length == 0 )
        {
            DebugHelper.LogError( DebugName.BlockStates, "BlockDestroyAnimState[].Lenght == 0" );
        }
        mCurrentState.Hit();
    }

    /// <summary>
    /// Skips CanHit entirely. It returns false when there is no DestroyState, so the caller can
    /// handle that case itself.
    /// </summary>
    public bool TryDestroyObject()
    {
        if (DestroyState)
        {
            DestroyState.Initialize(this);
            DestroyState.Hit();
            return true;
        }
        
        return false;
    }
}

[System.Serializable]
public class MyEvent : UnityEvent<UnityEvent>
{
}

public class BlockStatePause : BlockStateBase
{
    public UnityEvent ReturnEvent;
    public UnityEvent PauseOnEvent;
    public UnityEvent PauseOffEvent;
    /// <summary>
    /// Number of swaps the pause lasts; 0 or less ends the pause without waiting.
    /// </summary>
    public int StepsForPause;
    public GameObject CrushPrefab;
    private int mPauseStepsRemain;
    private CoroutineHandle? mPauseHandle;
    private bool mInPause;

    protected override void Initialize()
    {
        DebugHelper.Log( DebugName.BlockStates, "BlockStatePause Initialize" );
        base.Initialize();
        DebugHelper.LogFormat( DebugName.BlockStates, "BlockStatePause.Initialize Play InitAnimation '{0}'", InitAnimation );
        mAnimation.Play( InitAnimation );
        // The routine is cancelled with this GameObject. Its handle is kept so the destroy methods
        // can kill it.
        mPauseHandle = Timing.RunCoroutine( WaitInPauseRoutine().CancelWith( gameObject ), "WaitInPause" );
    }

    private void CreateCrashEffect()
    {
        if ( CrushPrefab )
        {
            GameObject effect = Instantiate( CrushPrefab, mStateController.BlockObject.transform.parent );
            effect.transform.position = mStateController.BlockObject.transform.position;
        }
    }

    public void DestroyBlock()
    {
        if (!TryDestroy()) return;
        DebugHelper.Log(DebugName.BlockStates, "BlockStatePause DestroyBlock");
        // Initialize must have run first, because mPauseHandle is read with .Value.
        Timing.KillCoroutines(mPauseHandle.Value);
        // AfterDestroingAnim frees the slot only after the destroy animation has finished.
        StartCoroutine( DestroyingWithParamsRoutine( (int)FreeSlotDelayType.AfterDestroingAnim, false ) );
    }

    public void DestroyBlockAndGoToTargetPanel(int freeSlotType)
    {
        bool canDestroy = TryDestroy();
        DebugHelper.Log( DebugName.BlockStates, "1 BlockStatePause DestroyBlockAndGoToTargetPanel" );
        if ( !canDestroy ) return;
        DebugHelper.Log( DebugName.BlockStates, "2 BlockStatePause DestroyBlockAndGoToTargetPanel" );
        Timing.KillCoroutines( mPauseHandle.Value );
        StartCoroutine( DestroyingWithParamsRoutine( freeSlotType, true ) );
    }

    /// <summary>
    /// Flags the controller as destroying before anything else, so hits that arrive during the
    /// animation are refused.
    /// </summary>
    private IEnumerator DestroyingWithParamsRoutine( int freeSlotType, bool goToTarget )
    {
        mStateController.destroying = true;
        ShowScore();

        if ( !string.IsNullOrEmpty( StateSound ) )
        {
            AudioAssistant.Shot( StateSound );
        }

        DebugHelper.LogFormat( DebugName.BlockStates, "BlockStateDefault.DestroyingRoutine Play StateAnimation '{0}'", StateAnimation );
        // Immediately and WithDelay start freeing the slot before the animation plays;
        // AfterDestroingAnim frees it further down.
        if ( freeSlotType == (int)FreeSlotDelayType.Immediately )
        {
            Timing.RunCoroutine( RemoveFromSlotRoutine( 0f ) );
        }
        else if( freeSlotType == (int)FreeSlotDelayType.WithDelay)
        {
            Timing.RunCoroutine( RemoveFromSlotRoutine( ProjectParameters.main.chip_destroy_delay ) );
        }

        if ( goToTarget )
        {
            LaunchToTaskPanel( null );
        }
        mAnimation.Play( StateAnimation );
        while ( mAnimation.IsPlaying( StateAnimation ) )
        {
            yield return null;
        }
        // Waits one more frame after the animation stops, before the slot is freed and the object
        // destroyed.
        yield return null;
        
        if ( freeSlotType == (int)FreeSlotDelayType.AfterDestroingAnim )
        {
            Timing.RunCoroutine( RemoveFromSlotRoutine( 0f ) );
        }
        
        // Destroys the controller's GameObject, which takes down the whole block, not just this
        // state.
        Destroy( mStateController.gameObject );
    }

    public void HitAndPause( BlockStatePause nextState )
    {
        DebugHelper.Log( DebugName.BlockStates, "BlockStatePause HitAndPause" );
        if ( !string.IsNullOrEmpty( StateSound ) )
        {
            AudioAssistant.Shot( StateSound );
        }

        // Hands control to nextState with the same controller.
        nextState.Initialize( mStateController );
    }

    /// <summary>
    /// For example, StepsForPause 3 gives a remainder of 2. Starting from swap 10, swap 11 leaves 1
    /// and swap 12 leaves 0. At swap 13, 13 &gt; 12 ends the pause, so it lasts StepsForPause
    /// swaps. Several swaps between checks are subtracted together.
    /// </summary>
    private IEnumerator<float> WaitInPauseRoutine()
    {
        mInPause = true;
        mPauseStepsRemain = StepsForPause - 1;
        DebugHelper.Log( DebugName.BlockStates, "BlockStatePause Начало паузы" );
        PauseOnEvent.Invoke();
        if ( mPauseStepsRemain >= 0 )
        {
            int lastSwapEvent = SessionAssistant.main.swapEvent;
            while ( true )
            {
                yield return Timing.WaitUntilDone(
                    Utils.WaitForAction( () => SessionAssistant.main.swapEvent > lastSwapEvent, 0.1f )
                        .CancelWith( gameObject ) );
                // Even after a swap, the pause is counted only once SessionAssistant.main.CanIWait
                // has been satisfied.
                yield return Timing.WaitUntilDone(
                    Utils.WaitForAction( SessionAssistant.main.CanIWait, 0.1f ).CancelWith( gameObject ) );

                if ( SessionAssistant.main.swapEvent > lastSwapEvent + mPauseStepsRemain )
                {
                    break;
                }
                mPauseStepsRemain -= SessionAssistant.main.swapEvent - lastSwapEvent;
                lastSwapEvent = SessionAssistant.main.swapEvent;
            }
        }

        DebugHelper.Log( DebugName.BlockStates, "BlockStatePause Конец паузы" );
        // ReturnEvent fires while InPause() still returns true; PauseOffEvent fires after it has
        // become false.
        ReturnEvent.Invoke();
        mInPause = false;
        PauseOffEvent.Invoke();
    }

    public void ReturnToState( BlockStateBase blockState )
    {
        blockState.Initialize( mStateController );
    }

    public bool InPause()
    {
        return mInPause;
    }

    /// <summary>
    /// The loop rereads mPauseStepsRemain on every round, so this lengthens a running pause by
    /// StepsForPause swaps. It has no effect once the loop has ended.
    /// </summary>
    public void ContinuePause()
    {
        mPauseStepsRemain += StepsForPause;
    }
}

public class BlockStateShow : BlockStateBase
{
    protected override void Initialize()
    {
        base.Initialize();

        Timing.RunCoroutine( ShowRoutine() );
    }

    IEnumerator<float> ShowRoutine()
    {
        // Polls once per frame until the field has appeared, then plays the sound and the show
        // animation.
        while (!FieldAssistant.main.FieldAppeared)
        {
            yield return 0;
        }

        if ( !string.IsNullOrEmpty( StateSound ) )
        {
            AudioAssistant.Shot( StateSound );
        }

        mAnimation.Play( StateAnimation );
        
        while (mAnimation.IsPlaying(StateAnimation))
        {
            yield return 0;
        }
        
        NextState();
    }
    
    public void NextState()
    {
        // Lets the controller pick the level-based state and initialize it.
        mStateController.InitCurrentState();
    }
}
