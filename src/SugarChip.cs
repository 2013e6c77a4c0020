using System.Collections.Generic;

/// <summary>
/// A piece of sugar: it matches with nothing and falls with the chips toward the field's bottom.
/// </summary>
public class SugarChip : AChipBase
{
    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        if (!stack.Contains(chip))
        {
            stack.Add(chip);
        }
        return stack;
    }
}
