using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes a chip with layers through its states, one a hit, and to its destroy state after the last;
/// the chip stays in play in them.
/// </summary>
public class ChipStateController : MonoBehaviour
{
    public List<ChipStateBase> States = new List<ChipStateBase>();
    public ChipStateBase DestroyState;

    AChipBase mChip;
    int mIndex;

    public AChipBase Chip
    {
        get { return mChip; }
    }

    public void Initialize(AChipBase chip)
    {
        mChip = chip;
        mIndex = 0;
        if (States.Count > 0)
        {
            States[0].Initialize(this);
        }
    }

    public void Hit()
    {
        mIndex++;
        if (mIndex < States.Count)
        {
            States[mIndex].Initialize(this);
        }
        else if (DestroyState)
        {
            DestroyState.Initialize(this);
        }
        else
        {
            Destroy(mChip.gameObject);
            return;
        }
        // The chip stays in play in its new state.
        mChip.chip.destroying = false;
    }
}
