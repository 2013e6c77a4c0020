/*
 * Moves and fades board chips. Explode adds an outward, distance-weighted impulse to the explosion
 * physics of each chip that sits in a slot without a block. TeleportChip starts a MEC coroutine
 * that claims an empty target slot, fades the chip out, repositions it and fades it back in. The
 * static main holds the last instance to run Awake.
 */
using Berry.Utils;
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class AnimationAssistant : MonoBehaviour
{
    public static AnimationAssistant main;

    void Awake()
    {
        main = this;
    }

    // public methods
    public void Explode(Vector3 center, float radius, float force)
    {
        var colorChips = ObjectBuffer.main.GetObjectsOfType<Chip>();

        foreach (Chip chip in colorChips)
        {
            if (!chip.slot)
                continue;

            if (chip.slot.block != null)
                continue;

            if (!chip.explosionPhys)
                continue;

            var dist = (chip.explosionPhys.transform.position - center).magnitude;
            if (dist > radius)
                continue;

            // The push is the unnormalized offset times a squared falloff: radius 2, distance 1
            // and force 1 give 1 × 0.25 = 0.25, while a chip at the exact center gets no push.
            Vector3 force_vect = (chip.explosionPhys.transform.position - center) * force;
            force_vect *= Mathf.Pow((radius - dist) / radius, 2);

            chip.explosionPhys.impulse += force_vect;

            // Impulses accumulate across explosions, so the total is clamped to length 1.5.
            float speed = chip.explosionPhys.impulse.magnitude;

            float speedLimit = 1.5f;
            if (speed > speedLimit)
            {
                chip.explosionPhys.impulse = chip.explosionPhys.impulse.normalized * speedLimit;
            }
        }
    }

    public void TeleportChip(Chip chip, Slot target, float fadeInDuration, float fadeOutDuration)
    {
        Timing.RunCoroutine(TeleportChipRoutine(chip, target, fadeInDuration, fadeOutDuration));
    }

    IEnumerator<float> TeleportChipRoutine(Chip chip, Slot target, float fadeInDuration, float fadeOutDuration)
    {
        if (!chip.slot)
            yield break;

        if (chip.destroying)
            yield break;

        if (target.chip || target.block)
            yield break;

        // The target slot is claimed and the chip stays busy for the whole routine; busy is
        // cleared only after the last fade.
        target.chip = chip;
        chip.busy = true;

        var spriteAlpha = chip.GetComponent<SpriteAlpha>();

        float time = fadeInDuration;
        float timer = 0f;
        if (time > 0f && spriteAlpha)
        {
            // timer advances by deltaTime over the duration; a zero duration or a missing
            // SpriteAlpha skips the phase entirely.
            while (timer <= 1f)
            {
                timer += Time.deltaTime / time;
                spriteAlpha.Alpha = 1f - timer;
                yield return 0f;
            }
        }
        // The chip is placed toward the side opposite the target's gravity direction, with the
        // vertical offset halved and z kept.
        var offset = Utils.SideOffset(Utils.MirrorSide(target.slotGravity.gravityDirection));
        chip.transform.localPosition = new Vector3(offset.x * ProjectParameters.main.slot_offset, offset.y * ProjectParameters.main.slot_offset * 0.5f, chip.transform.localPosition.z);

        time = fadeOutDuration;
        if (time > 0f && spriteAlpha)
        {
            timer = 0f;
            while (timer <= 1f)
            {
                timer += Time.deltaTime / time;
                spriteAlpha.Alpha = timer;
                yield return 0f;
            }
        }
        chip.busy = false;
    }
}
