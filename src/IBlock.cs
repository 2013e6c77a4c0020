/*
 * Abstract base for field blocks that occupy a slot. Assigning a slot restores the old slot's
 * SlotGravity and, for blocks that can hold a chip, disables gravity on the new one.
 * SlotGravity.Reshading is called for each change except during field creation. Freezed maps
 * straight onto the destroying flag.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IBlock : FieldObject
{
    public bool CanItContainChip;

    private string mObjectName;
    protected Slot mSlot;
    protected SlotGravity mSlotGravity;

    public int GetLevels()
    {
        return Levels;
    }

    public Slot slot
    {
        get { return mSlot; }
        set
        {
            // Reassigning the same slot does nothing. The old gravity is restored before mSlot
            // changes, because RestoreSlotGravity reads the previous slot's chip.
            if (mSlot != value)
            {
                RestoreSlotGravity();
                mSlot = value;
                if (mSlot)
                    DisableSlotGravity();
            }
        }
    }

    public override Slot GetSlot()
    {
        return slot;
    }

    public override void SetSlot(Slot s)
    {
        slot = s;
    }

    public override bool Freezed
    {
        get { return destroying; }
        set { destroying = value; }
    }

    public void RestoreSlotGravity()
    {
        if (mSlotGravity)
        {
            // Gravity comes back on when there is no slot or chip, or when the chip's logic uses
            // gravity. The reference is dropped either way.
            if (!mSlot || !mSlot.chip || mSlot.chip.logic.Gravity)
                mSlotGravity.enabled = true;

            mSlotGravity = null;
            if (!FieldAssistant.main.FieldCreation)
                SlotGravity.Reshading();
        }
    }

    public void DisableSlotGravity()
    {
        // Blocks that cannot hold a chip leave the slot's gravity untouched.
        if (CanItContainChip)
        {
            mSlotGravity = slot.slotGravity;
            if (mSlotGravity)
            {
                mSlotGravity.enabled = false;
                if (!FieldAssistant.main.FieldCreation)
                    SlotGravity.Reshading();
            }
        }
    }

    public override string ObjectName
    {
        get
        {
            // Cached on first read, so later renames of the GameObject are not seen.
            if (mObjectName == null)
                mObjectName = base.gameObject.name;
            return mObjectName;
        }
    }

    public override List<Slot> GetDangeredSlots(List<Slot> stack, Slot targetSlot)
    {
        // A null target falls back to the block's own slot. A missing or already listed slot
        // leaves the list unchanged, and the same list is returned.
        if (targetSlot == null)
            targetSlot = slot;
        if (!targetSlot || stack.Contains(targetSlot))
            return stack;

        stack.Add(targetSlot);
        return stack;
    }
}
