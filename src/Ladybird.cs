/*
 * Flies a bird chip from its slot to a slot chosen by its TargetSelectorBase and crushes what it
 * finds there. BirdsInAir is shared by all birds, so no two take the same top field object. A bird
 * joins the list on takeoff and leaves it on landing or destruction.
 */
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

/// <summary>
/// The free bird: set off, it flies from its cell to an object that its selector finds and no
/// other bird has taken, and crushes it.
/// </summary>
[RequireComponent(typeof(Chip), typeof(TargetSelectorBase))]
public class Ladybird : AChipBase
{
    public static List<Ladybird> BirdsInAir = new List<Ladybird>();

    // World units a second.
    public float Speed = 1000f;

    FieldObject mTarget;

    public static bool TargetExists(FieldObject target)
    {
        return BirdsInAir.Any(x => x.mTarget == target);
    }

    void Awake()
    {
        _chip = GetComponent<Chip>();
    }

    void OnDestroy()
    {
        BirdsInAir.Remove(this);
    }

    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        stack.Add(chip);
        return stack;
    }

    public override IEnumerator<float> Destroying()
    {
        var from = chip.slot;
        chip.RemoveFromSlot();
        // Takes the first slot whose top object no flying bird has claimed; if none is left, the
        // coroutine ends with the chip already out of its slot.
        var target = GetComponent<TargetSelectorBase>().FindSlots(from).FirstOrDefault(x => !TargetExists(x.GetTopFieldObject()));
        if (!target)
        {
            yield break;
        }
        mTarget = target.GetTopFieldObject();
        BirdsInAir.Add(this);
        // Counted in CanStopGameCounter for the whole flight and taken off on arrival.
        SessionAssistant.main.CanStopGameCounter++;
        while (transform.position != target.transform.position)
        {
            // At Speed 1000 and 0.02-second frames, the bird moves up to 20 units a frame, and
            // MoveTowards stops it exactly on the target.
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, Speed * Time.deltaTime);
            yield return 0f;
        }
        BirdsInAir.Remove(this);
        SessionAssistant.main.CanStopGameCounter--;
        FieldAssistant.main.CrushBlockAndJelly(target.coord, false, DestroyByWho.Booster);
        // After the crush, only a chip that no block covers is scored and destroyed.
        if (!target.block && target.chip)
        {
            target.chip.logic.SetScoreForShow(DestroyByWho.Booster, 1);
            target.chip.DestroyChip();
        }
    }
}
