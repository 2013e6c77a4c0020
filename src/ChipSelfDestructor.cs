/*
 * When the swap countdown ends, this hooks the destroy events, optionally starts a chip state,
 * then hits the parent field object.
 */
using UnityEngine;
using UnityEngine.Events;

public class ChipSelfDestructor : SelfDestructor
{
    public ChipStateBase DestroyState;
    private void Awake()
    {
        Initialize();
    }
    void Start()
    {

    }

    protected override void Destruction()
    {
        base.Destruction();
        // DestroyState is optional; when set, it is initialized with the field object's
        // ChipStateController before the hit.
        if (DestroyState)
        {
            var controller = mObject.GetComponent<ChipStateController>();
            DestroyState.Initialize(controller);
        }
        mObject.Hit(false);
    }
}
