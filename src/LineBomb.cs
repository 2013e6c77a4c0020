/*
 * Destroys the top field object in every slot of the bomb's row or column, as the subclass's
 * Horizontal chooses. Line gathers those slots from Slot.all. The same list drives the hits in
 * Destroying, the chips in GetDangeredChips and the count in GetPotencial.
 */
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;

/// <summary>
/// A bomb that destroys the whole row (horizontal) or column of its slot.
/// </summary>
[RequireComponent(typeof(Chip))]
public abstract class LineBomb : IRealBomb
{
    protected abstract bool Horizontal { get; }

    // The line's slots, the bomb's own among them.
    List<Slot> Line()
    {
        var own = chip.slot;
        // A bomb outside any slot has no line: the list is empty and the potential is 0.
        return own ? Slot.all.Values.Where(x => Horizontal ? x.coord.y == own.coord.y : x.coord.x == own.coord.x).ToList() : new List<Slot>();
    }

    public override IEnumerator<float> Destroying()
    {
        chip.Play("Destroying");
        foreach (var slot in Line())
        {
            FieldObject target = slot.GetTopFieldObject();
            // Skips the bomb itself and any object already being destroyed, so that object is not
            // hit again.
            if (target && target != this && !target.destroying)
            {
                target.SetScoreForShow(DestroyByWho.BombExplotion);
                target.Hit(false);
            }
        }
        yield return Timing.WaitForSeconds(ProjectParameters.main.chip_destroy_delay);
    }

    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        foreach (var slot in Line())
        {
            if (slot.chip && !stack.Contains(slot.chip))
            {
                stack.Add(slot.chip);
            }
        }
        return stack;
    }

    public override int GetPotencial()
    {
        // On an 8-slot row, a horizontal bomb's potential is 8, counting its own slot and any
        // empty ones.
        return Line().Count;
    }
}
