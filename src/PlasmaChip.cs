/*
 * Drives a plasma chip which, when it is destroyed or mixed with a neighbouring chip, leaves a
 * bomb in its own slot and then slides cell by cell away from that neighbour until it leaves the
 * field, placing powerups on the cells it passes. Destroying and the PlasmaMix message both lead
 * into PlasmaMixRoutine. That routine picks the direction, spawns the bomb, walks the path with
 * MoveObject, and calls Freez on each target before placing a powerup there. The birth counter set
 * in Awake lets Destroying refuse a destruction raised in the same session event that created the
 * chip.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Linq;
using MEC;
using Berry.Utils;


public class PlasmaChip : AChipBase, IAnimateChip
{
    /// <summary>
    /// Chip types that make the plasma copy the secondary chip's own type instead of spawning line
    /// bombs.
    /// </summary>
    public string[] swapAndBornSame;

    /// <summary>
    /// Session event counter at creation, compared in Destroying.
    /// </summary>
    private int birth;
    public float MoveSpeed = 2f;

    private void Awake()
    {
        _chip = GetComponent<Chip>();
        birth = SessionAssistant.main.eventCount;

        InitSounds();
        InitTargetSelector();
    }

    private void InitSounds() {
        chip.AddSounds(new Dictionary<string, string>() {
            { "Show", Sound.eSounds.PlasmaCreate.ToString() },
        });
    }
    public override IEnumerator<float> Destroying()
    {
        // A destruction in the same event that spawned this chip is cancelled, so a new plasma is
        // not consumed straight away.
        if(birth == SessionAssistant.main.eventCount) {
            chip.destroying = false;
            yield break;
        }
        ShowScore();
        chip.DestroyChip();
        // A hit plasma travels away from a neighbouring chip.
        Slot near = Utils.allSides.Select(x => chip.slot[x]).FirstOrDefault(x => x && x.chip);
        if (!near) {
            yield break;
        }
        // The neighbour found above acts as the secondary, so the plasma moves away from it. The
        // empty effect key stands for no mix message.
        yield return Timing.WaitUntilDone(PlasmaMixRoutine(near.chip, string.Empty).CancelWith(gameObject));
    }

    public override List<Chip> GetDangeredChips(List<Chip> stack)
    {
        stack.Add(chip);
        return stack;
    }

    void PlasmaMix(MixMessage message) {
        Timing.RunCoroutine(PlasmaMixRoutine(message.Secondary, message.EffectKey));
    }

    IEnumerator<float> PlasmaMixRoutine(Chip secondary, string effectKey)
    {
        // The slot is cached before RemoveFromSlot, because both the path and the bomb are
        // measured from it.
        Slot plasmaSlot = chip.slot;
        chip.RemoveFromSlot();
        chip.busy = true;
        chip.destroyable = false;
        chip.Play("Move");
        GetComponentInChildren<Animation>().Play();
        PlayMixEffect(effectKey);
        AudioAssistant.Shot("PlasmaCrush");

        if (plasmaSlot.jam) {
            chip.jamType = plasmaSlot.jam.type;
        }

        // The side points away from the secondary. For example, a plasma at x=4 with the secondary
        // at x=3 travels Right.
        Side side = Side.Null;
        if (plasmaSlot.coord.x > secondary.slot.coord.x) {
            side = Side.Right;
        } else if (plasmaSlot.coord.x < secondary.slot.coord.x) {
            side = Side.Left;
        } else if (plasmaSlot.coord.y < secondary.slot.coord.y) {
            side = Side.Bottom;
        } else if (plasmaSlot.coord.y > secondary.slot.coord.y) {
            side = Side.Top;
        }
        int2 coord = plasmaSlot.coord;
        // Horizontal travel leaves vertical line bombs, and vertical travel leaves horizontal
        // ones.
        var lineBombType = side == Side.Left || side == Side.Right ? "VLineBomb" : "HLineBomb";
        bool bornSameAsSecondary = swapAndBornSame.Contains(secondary.chipType);
        var newType = bornSameAsSecondary ? secondary.chipType : lineBombType;

        // Colour ids run one above chip ids, so the secondary's colour (id + 1) is dropped and the
        // new bomb never matches it.
        List<ContentColorItem> localColorList = FieldAssistant.main.field.colorItems.Select(item => item.Clone()).ToList();
        foreach (ContentColorItem color in FieldAssistant.main.field.colorItems) {
            if(color.colorId == secondary.id + 1) {
                localColorList.RemoveAll(x => x.colorId == color.colorId);
            }
        }
        int rnd = Random.Range(0, localColorList.Count);
        int newColorId = localColorList[rnd].colorId - 1;

        FieldAssistant.main.GetNewBomb(plasmaSlot.coord, newType, plasmaSlot.transform.position, newColorId);

        int2 coordNext = new int2(0, 0);

        var count = 1;

        SpriteSortOrderChanger orderChanger = gameObject.GetComponent<SpriteSortOrderChanger>();

        if (orderChanger) {
            orderChanger.IncreaseOrder();
        }
        bool stop = false;

        // count starts at 1 and only grows, so the loop ends only when the next coordinate has no
        // slot.
        for(int path = 1; count > 0; path++)
        {
            coordNext = coord + Utils.SideOffset(side) * path;
            Slot s = Slot.GetSlot(coordNext);
            if (!s) {
                break;
            }

            FieldObject f = s != null ? s.GetTopFieldObject() : null;
            List<string> toIgnore = mTargetSelector.SearchSettings.IgnoreList;
            // A cell is skipped when it has no top object, is blocked, is on the ignore list, or
            // cannot be targeted. The plasma still moves over it.
            bool slip = !f || s.block || (f && toIgnore.Contains(s.GetTopFieldObject().ObjectName) || !TargetSelectorBase.CanSelectObject(chip.chipType, f, true));
            yield return Timing.WaitUntilDone(MoveObject(s.transform.position).CancelWith(gameObject));
            if (coordNext != plasmaSlot.coord)
            {
                if (bornSameAsSecondary) {
                    if (!slip) {
                        Freez(coordNext);
                        if (FieldAssistant.main.AddPowerup(coordNext, secondary.chipType)) {
                            count++;
                        }
                    }
                } else {
                    if (!stop) {
                        if (!slip) {
                            Freez(coordNext);
                            Chip powerup = FieldAssistant.main.AddPowerup(coordNext, lineBombType);
                            // With a SimpleChip secondary, placement stops after a powerup lands
                            // once count has reached 2, which allows at most two line bombs along
                            // the path.
                            if (powerup && count >= 2 && secondary.chipType == "SimpleChip") {
                                stop = true;
                            }
                            count++;
                        }
                    }
                }
            }
        }
        FieldAssistant.main.JellyCrush(plasmaSlot.coord);
        chip.Play("Hide");
        // The game object is destroyed only after the Hide clip finishes, so the animation is not
        // cut short.
        while (chip.IsPlaying("Hide")) {
            yield return 0;
        }
        chip.busy = false;
        Destroy(gameObject);
    }

    public string[] GetClipNames() {
        return new string[] { "Destroying", };
    }

    public override int GetPotencial()
    {
        // Integer division, for example 81 slots and 6 colours give 13.
        return (Slot.all.Count / LevelProfile.main.colorItems.Count);
    }

    public static bool Freez(int2 coord)
    {
        Slot slot = Slot.GetSlot(coord);
        // Only an idle, destroyable chip is locked, and only when the slot has no block or its
        // block cannot hold a chip.
        if (slot && slot.chip && !slot.chip.busy && slot.chip.destroyable)
        {
            if (!slot.block || !slot.block.CanItContainChip)
            {
                slot.chip.busy = true;
            }
        }
        // The result is a bounds check on the field (0..width-1, 0..height-1), independent of
        // whether a chip was frozen.
        return coord.IsItHit(0, 0, LevelProfile.main.width - 1, LevelProfile.main.height - 1);
    }

    IEnumerator<float> MoveObject(Vector3 newPosition, float speedKoeff = 0.005f)
    {
        // Duration is distance divided by speed, for example 1 unit at speed 2 takes 0.5 s.
        float time = GetMovingTime(newPosition, transform.position) / MoveSpeed;
        float timer = 0;

        Vector3 startPos = transform.position;

        while (timer <= 1) {
            timer += Time.deltaTime / time;
            // The timer can pass 1 on the last frame, and LerpUnclamped then places the chip
            // slightly beyond the target.
            transform.position = Vector3.LerpUnclamped(startPos, newPosition, timer);

            yield return 0;
        }
    }

    private float GetMovingTime(Vector3 dest, Vector3 source) {
        return (dest - source).magnitude;
    }
}
