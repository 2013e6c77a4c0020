/*
 * Reports only its own Chip as endangered, appending it to the given list and returning that same
 * list.
 */
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class SpecialChip : AChipBase, IAnimateChip
{
	public string[] GetClipNames() { return new string[] { "Destroying" }; }
	public override System.Collections.Generic.List<Chip> GetDangeredChips(System.Collections.Generic.List<Chip> stack)
	{
		stack.Add(chip);
		return stack;
	}

	void Awake()
	{
		_chip = GetComponent<Chip>();
	}
}
