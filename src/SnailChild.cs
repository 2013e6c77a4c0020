/*
 * Runs a chip's destruction as a MEC coroutine: sound, animation and effect play, and the object
 * is destroyed only once the animation ends and the chip has no slot.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class SnailChild : AChipBase, IAnimateChip
{
	public string[] GetClipNames() { return new string[] { "Destroying" }; }
	public override List<Chip> GetDangeredChips(List<Chip> stack)
	{
		stack.Add(chip);
		return stack;
	}

	void Awake()
	{
		_chip = GetComponent<Chip>();
	}

	public override IEnumerator<float> Destroying()
	{
		chip.busy = true;

		AudioAssistant.Shot("StoneCrush");
		chip.Play("Destroying");

		yield return Timing.WaitForSeconds(0.1f);
		Timing.RunCoroutine(ParentRemoveCoroutine());

		GameObject crushEffect = ContentAssistant.main.GetItem("StoneCrush");
		crushEffect.transform.position = transform.position;

		while (chip.IsPlaying("Destroying")) { yield return 0; }
		// Destroying earlier would leave a slot still pointing at a destroyed object.
		while (chip.slot != null) { yield return 0; }
		Destroy( gameObject );
	}
}
