/*
 * Abstract base for a chip's logic component. It holds the shared chip flags and forwards slot,
 * destroying and freeze state to the sibling Chip component, which it looks up lazily and caches.
 * Subclasses supply GetDangeredChips and may override Destroying, GetPotencial and IsMatchable. A
 * hit goes to an attached ChipStateController if there is one; otherwise it runs Destroying, sends
 * the finish event and destroys the GameObject if the chip is still marked destroying. Initialize
 * fills TrailerAnchor, ChipObjectCounter and StateController, so these stay unset until it has
 * run.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public abstract class AChipBase : FieldObject
{
	public string ChipType; // This type will be overriden from subclasses

	public Sprite TargetSprite;
	public bool ChipLogicDestroing;

	[HideInInspector]
	public ChipStateController StateController; // This link for simple sprite changing chip states

	protected Chip _chip = null;

	public abstract List<Chip> GetDangeredChips( List<Chip> stack );

	// Public available chip flags
	public bool Matchable = true;
	public bool Swapable = true;
	public bool CanShuffle = true;
	public bool Gravity = true;

	public bool ParentRemoving = false;

	public virtual IEnumerator<float> Destroying()
	{
		yield break;
	}

	void OnEnable()
	{
	}


	public override void Initialize()
	{
		TrailerAnchor = transform.FindDeepChild( "TrailerAnchor" );
		ChipObjectCounter = chip.mObjectCounter;

		StateController = GetComponent<ChipStateController>();
		if( StateController )
		{
			StateController.Initialize( this );
		}
	}

	public void Hit()
	{
		if( StateController ) StateController.Hit(); // Overriden  method
		else // Simple realization
			Timing.RunCoroutine( HitRoutine().CancelWith( gameObject ) );
	}

	IEnumerator<float> HitRoutine()
	{
		yield return Timing.WaitUntilDone( Destroying().CancelWith( gameObject ) );
		SendFinishDestructionEvent();
		if( chip.destroying )
		{
			Destroy( gameObject );
		}
	}

	public override void HideAndDestroy( bool needRemoveFromSlot )
	{
		chip.HideChip( needRemoveFromSlot );
	}

	public virtual string GetChipType()
	{
		return ChipType;
	}

	public override List<Slot> GetDangeredSlots( List<Slot> stack, Slot targetSlot )
	{
		// With no explicit target the chip's own slot is used, and it is appended only once: an
		// empty stack becomes [own slot], and a repeat call returns it unchanged.
		if( targetSlot == null )
			targetSlot = chip.slot;

		if( !targetSlot || stack.Contains( targetSlot ) )
			return stack;

		stack.Add( targetSlot );
		return stack;
	}

	// These units have "Matchable" external flag.
	// But also Block objects maybe matchable ( smokes, candles in our config ).
	// So chooser here
	public virtual bool IsMatchable()
	{
		return Matchable;
	}

	// This object creates bubble on match, but the plus value depends on object's potencial.
	public virtual int GetPotencial()
	{
		return 1;
	}

    public override int GetColorIdForScoreBubble()
    {
        if( chip.IsColored() )
        {
            return chip.id;
        }

        return -1;
    }

	public Chip chip
	{
		get
		{
			// Unity's overloaded equality makes this true for a destroyed component; the error is
			// only logged, and the lookup still goes ahead.
			if( this == null )
				DebugHelper.LogError(DebugName.ChipStates, "AChipBase>> chip>> this == null" );
			if( _chip == null )
				_chip = GetComponent<Chip>();
			return _chip;
		}
	}

	public override string ObjectName
	{
		get
		{
			return ChipType;
		}
	}

	public override Slot GetSlot()
	{
		return chip.slot;
	}

	public override void SetSlot( Slot s )
	{
		chip.slot = s;
	}

	public override bool destroying
	{
		get
		{
			return chip.destroying;
		}
		set
		{
			chip.destroying = value;
		}
	}

	public override bool Freezed
	{
		get
		{
			return !chip.FreeForCatch;
		}
		// Setting is not the inverse of reading. Setting true marks the chip busy and, only if it
		// is destroyable, also destroying. The getter instead reports the negation of
		// FreeForCatch.
		set
		{
			chip.busy = value;
			if( chip.destroyable )
				chip.destroying = value;
		}
	}

	protected IEnumerator<float> ParentRemoveCoroutine()
	{
		// The flag stays true for the configured chip_destroy_delay; after that the chip leaves
		// its slot and is released from busy.
		ParentRemoving = true;

		DebugHelper.LogFormat(DebugName.ChipDestroying, "ParentRemoveCoroutine chipType = {0} ID = {1}", chip.chipType, chip.mObjectCounter);

		yield return Timing.WaitForSeconds( ProjectParameters.main.chip_destroy_delay );

		ParentRemoving = false;

		chip.RemoveFromSlot();
		chip.busy = false;
	}

	public override void Hit( bool force )
	{
		chip.DestroyChip();
	}

	public void PlayMixEffect( string effectKey )
	{
		MixEffect[] mixEffects = GetComponents<MixEffect>();
		foreach( MixEffect me in mixEffects )
		{
			// A null or empty key launches nothing; otherwise every MixEffect whose key matches is
			// launched, not just the first.
			if( me && !string.IsNullOrEmpty( effectKey ) && ( me.key == effectKey ) )
			{
				me.Launch();
			}
		}
	}
}
