using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// A plain coloured chip: it goes with its destroy clip.
/// </summary>
[RequireComponent(typeof(Chip))]
public class SimpleChip : AChipBase
{
    public override IEnumerator<float> Destroying()
    {
        chip.Play("Destroying");
        yield return Timing.WaitForSeconds(ProjectParameters.main.chip_destroy_delay);
    }

    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        if (!stack.Contains(chip))
        {
            stack.Add(chip);
        }
        return stack;
    }
}
