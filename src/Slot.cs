using System.Collections.Generic;
using Berry.Utils;
using UnityEngine;

/// <summary>
/// A cell of the field, keyed by its coordinate in all; folder holds the field's slots. It holds a
/// chip and maybe a block over it.
/// </summary>
[RequireComponent(typeof(SlotGravity))]
public class Slot : MonoBehaviour
{
    public static Dictionary<int2, Slot> all = new Dictionary<int2, Slot>();
    public static Transform folder;

    public int2 coord = new int2();
    // New chips come in here.
    public bool generator;
    public SlotTeleport slotTeleport;
    public bool teleportTarget;
    public IBlock block;
    public Jam jam;
    public FieldObject jelly;

    Chip mChip;

    public SlotGravity slotGravity
    {
        get { return GetComponent<SlotGravity>(); }
    }

    public Chip chip
    {
        get { return mChip; }
        set
        {
            if (mChip == value)
            {
                return;
            }
            var old = mChip;
            mChip = value;
            if (old && old.slot == this)
            {
                old.slot = null;
            }
            if (value)
            {
                value.slot = this;
            }
        }
    }

    /// <summary>
    /// Held for a booster that aims at it: what lies on top stays put.
    /// </summary>
    public bool Freezed
    {
        set
        {
            var obj = GetTopFieldObject();
            if (obj)
            {
                obj.Freezed = value;
            }
        }
    }

    public static Slot GetSlot(int2 coord)
    {
        Slot slot;
        return all.TryGetValue(coord, out slot) ? slot : null;
    }

    /// <summary>
    /// The neighbour on that side, or null at the field's edge.
    /// </summary>
    public Slot this[Side side]
    {
        get { return GetSlot(coord + Utils.SideOffset(side)); }
    }

    /// <summary>
    /// The block over the chip, else the chip's logic.
    /// </summary>
    public FieldObject GetTopFieldObject()
    {
        if (block != null)
        {
            return block;
        }
        return mChip ? mChip.logic : null;
    }

    /// <summary>
    /// Puts an object that arrived here into the slot: a chip as its chip, a block as its block.
    /// </summary>
    public void OccupyByObject(FieldObject obj, bool destroyOld)
    {
        var chipLogic = obj as AChipBase;
        if (chipLogic)
        {
            if (destroyOld && mChip && mChip != chipLogic.chip)
            {
                // A chip held for the arrival (already destroying) just goes.
                if (mChip.destroying)
                {
                    mChip.HideChip(true);
                }
                else
                {
                    mChip.DestroyChip();
                }
            }
            chip = chipLogic.chip;
        }
        else
        {
            obj.SetSlot(this);
        }
    }

    void OnDestroy()
    {
        if (GetSlot(coord) == this)
        {
            all.Remove(coord);
        }
    }
}
