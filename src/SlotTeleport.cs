/*
 * Moves a chip from this slot to one of several target slots, choosing targets in round-robin
 * order. Initialize turns the stored grid positions into slots and marks them as teleport targets.
 * If none resolve, it removes the component; otherwise it creates an entry sprite on this slot and
 * one exit sprite per target. Each frame, Update waits for a settled chip, picks the next free
 * target, plays both sprites' animations and passes the chip to the animation helper with their
 * fade durations.
 */
using UnityEngine;
using System.Collections.Generic;
using Berry.Utils;

public class SlotTeleport : MonoBehaviour
{
    float lastTime = -10f;
    float delay = 0.15f;

    public List<Slot> targets = new List<Slot>();
    public List<int2> targets_postions;
    /// <summary>
    /// Index into targets, and into the parallel teleportSpriteOutArr, of the most recently chosen
    /// target; Update advances it before testing each candidate.
    /// </summary>
    private int lastActiveTarget;

    public Slot slot;

    // Links to the object
    public GameObject teleportSpriteIn;
    public List<GameObject> teleportSpriteOutArr;

    void Awake()
    {
        ObjectBuffer.main.AddObject(this);
    }

    void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
    }

    // Use this for initialization
    void Start()
    {
        slot = GetComponent<Slot>();
        slot.slotTeleport = this;
        lastActiveTarget = 0;
    }

    public void Initialize()
    {
        if (!enabled) return;

        targets.Clear();

        foreach (int2 t in targets_postions)
        {
            Slot found = Slot.GetSlot(t);
            if (found)
            {
                found.teleportTarget = true;
                targets.Add(found);
            }
        }

        // With no resolved target the component destroys itself, so no sprites are created and
        // Update never runs a search.
        if (targets.Count == 0) { Destroy(this); return; }

        CreateSubObjects();
    }

    public Slot GetLastActiveTarget()
    {
        // An empty targets list makes this index out of range, because index 0 is returned until
        // Update advances it.
        return targets[lastActiveTarget];
    }

    void CreateSubObjects()
    {
        Vector3 offset = new Vector3(0f, 0f, 0f);
        Vector3 offsetTarget = new Vector3(0f, 0f, 0f);
        GameObject item = ContentAssistant.main.GetItem("TeleportIn");
        item.name = "TeleportIn";
        item.transform.parent = slot.transform;
        item.transform.localPosition = offset;
        item.transform.Rotate(0f, 0f, Utils.SideToAngle(slot.slotGravity.gravityDirection) + 90);
        slot.slotTeleport.teleportSpriteIn = item;

        slot.slotTeleport.teleportSpriteOutArr = new List<GameObject>();
        // Exit sprites are added in the same order as targets, so one index selects both a target
        // and its sprite.
        for (int i = 0; i < targets.Count; ++i)
        {
            // Sloty do ktorych chipy bida przechodzic 
            Slot target = targets[i];

            item = ContentAssistant.main.GetItem("TeleportOut");
            item.name = "TeleportOut";
            item.transform.parent = target.transform;
            item.transform.localPosition = offsetTarget;
            item.transform.Rotate(0f, 0f, Utils.SideToAngle(target.slotGravity.gravityDirection) + 90);
            slot.slotTeleport.teleportSpriteOutArr.Add(item);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Check for problems
        if (targets.Count == 0) return;
        if (!slot.chip) return;
        if (slot.chip.busy) return;
        if (slot.block) return;
        // Waits while the chip is still travelling toward this slot's position.
        if (slot.chip.transform.position != slot.transform.position) return;

        lastTime = Time.time;

        bool allSlotsAreBusy = true;

        int startingPoint = lastActiveTarget;
        // With 3 targets and lastActiveTarget at 2, this checks 0, then 1, then 2, stopping at the
        // first target with neither a chip nor a block; if all are busy, the index ends where it
        // started.
        for (int j = 0; j < targets.Count; j++)
        {
            lastActiveTarget++;
            if (lastActiveTarget >= targets.Count)
            {
                lastActiveTarget = 0;
            }
            if (!targets[lastActiveTarget].chip && !targets[lastActiveTarget].block)
            {
                allSlotsAreBusy = false;
                break;
            }
            if (lastActiveTarget == startingPoint)
            {
                break;
            }
        }

        if (allSlotsAreBusy)
        {
            return;
        }

        // Fallback durations, used when the matching sprite is missing.
        float durationTeleportIn = 0.05f;
        float durationTeleportOut = 0.05f;

        if (teleportSpriteIn != null)
        {
            TeleportSubObject teleportAnim = teleportSpriteIn.GetComponentInChildren<TeleportSubObject>();
            durationTeleportIn = teleportAnim.FadeDuration;
            teleportAnim.AnimateTeleport();
        }
        if (teleportSpriteOutArr[lastActiveTarget] != null)
        {
            TeleportSubObject teleportAnim2 = teleportSpriteOutArr[lastActiveTarget].GetComponentInChildren<TeleportSubObject>();
            durationTeleportOut = teleportAnim2.FadeDuration;
            teleportAnim2.AnimateTeleport();
        }

        AnimationAssistant.main.TeleportChip(slot.chip, targets[lastActiveTarget], durationTeleportIn, durationTeleportOut);
    }
}
