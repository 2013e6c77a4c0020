/*
 * Runs a field block: it registers with ObjectBuffer on Awake and unregisters on OnDestroy, and it
 * hands hits and its destroying flag to the BlockStateController on the same object. Initialize
 * must run before destroying or Hit are used, because it is what finds that controller.
 * HideAndDestroy marks the block as destroying, can clear its slot, shrinks it to zero, then calls
 * GetMovementID and destroys the object. A coroutine started in Awake keeps two debug indicators
 * under the block while debug mode is on.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;

[RequireComponent(typeof(BlockStateController))]
public class BlockBase : IBlock
{
    /// <summary>
    /// Assigned only in Initialize. The destroying property reads and writes straight through to
    /// it.
    /// </summary>
    protected BlockStateController mBlockDestroyer;

    /// <summary>
    /// Created on first need by CheckChipStates and then reparented under this block.
    /// </summary>
    private GameObject destroingIndicator;
    private GameObject destroyableIndicator;

    public override bool destroying
    {
        get
        {
            return mBlockDestroyer.destroying;
        }
        set
        {
            mBlockDestroyer.destroying = value;
        }
    }

    private void Awake()
    {
        ObjectBuffer.main.AddObject(this);
        // CancelWith(gameObject) ends this endless loop once the block's object is gone.
        Timing.RunCoroutine(CheckChipStates().CancelWith(gameObject));
    }

    private void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
        // On destruction the slot's gravity is restored through DestroySelf.
        DestroySelf();
    }

    protected void DestroySelf()
    {
        RestoreSlotGravity();
    }

    public override void Initialize()
    {
        TrailerAnchor = transform.FindDeepChild("TrailerAnchor");
        mBlockDestroyer = GetComponent<BlockStateController>();
        mBlockDestroyer.Initialize(this);
    }

    public override void Hit(bool force)
    {
        // If Initialize has not found a controller, Hit does nothing.
        if (mBlockDestroyer)
        {
            mBlockDestroyer.HitBlock(force);
        }
    }

    /// <summary>
    /// Shrink and destroy self, optionally freeing the slot where the block was.
    /// </summary>
    public override void HideAndDestroy(bool needRemoveFromSlot)
    {
        // This guard turns a second call into a no-op, so the hiding coroutine starts only once.
        if (destroying)
        {
            return;            
        }
        destroying = true;
        if (needRemoveFromSlot)
        {
            // Clearing the slot here frees it at once, before the shrink animation has finished.
            slot.block = null;
        }

        Timing.RunCoroutine(HidingRoutine().CancelWith(gameObject));
    }

    private IEnumerator<float> HidingRoutine()
    {
        // Waits for the shrink to finish before destroying the object.
        yield return Timing.WaitUntilDone(MinimizingRoutine().CancelWith(gameObject));
        SessionAssistant.main.GetMovementID();
        Destroy(gameObject);
    }

    public void Minimize()
    {
        Timing.RunCoroutine(MinimizingRoutine().CancelWith(gameObject));
    }

    private IEnumerator<float> MinimizingRoutine()
    {
        Vector3 startScale = transform.localScale;
        float timer = 0.0f;
        while (timer <= 1.0f) {
            // The timer grows 6 units per second, so the shrink takes about 1/6 s. At 60 fps each
            // frame adds 0.1, and the loop ends after about 11 frames. Lerp clamps t, so the last
            // frame sets the scale to exactly zero.
            timer += Time.deltaTime * 6;
            transform.localScale = Vector3.Lerp(startScale, Vector3.zero, timer);
            yield return 0.0f;
        }
    }

    protected IEnumerator<float> CheckChipStates()
    {
        while (true)
        {
            yield return 0;
            if (ProfileAssistant.main.DebugMode)
            {
                // Indicators are fetched only while missing, then reused on every later frame.
                if (!destroingIndicator) destroingIndicator = ContentAssistant.main.GetItem("DebugDestroying");
                if (!destroyableIndicator) destroyableIndicator = ContentAssistant.main.GetItem("DebugDestroyable");
                if (destroingIndicator)
                {
                    destroingIndicator.transform.parent = transform;
                    destroingIndicator.transform.localPosition = new Vector3(-0.03f, -0.25f, 0);
                    destroingIndicator.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                }
                if (destroyableIndicator)
                {
                    destroyableIndicator.transform.parent = transform;
                    destroyableIndicator.transform.localPosition = new Vector3(0.15f, -0.25f, 0);
                    destroyableIndicator.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                }
                // One indicator shows the destroying flag; the other is active while the block is
                // not Destroyable.
                destroingIndicator.SetActive(destroying);
                destroyableIndicator.SetActive(!Destroyable);
            }
        }
    }

}
