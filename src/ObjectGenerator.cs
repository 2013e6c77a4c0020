using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A field object that makes other objects (ContentForGeneration) from its slot.
/// </summary>
[RequireComponent(typeof(FieldObject))]
public abstract class ObjectGenerator : ObjectGeneratorBase
{
    public string ContentForGeneration;
    public string StartAnimation;
    public string IdleAnimation;
    // Played while the generator waits for the board to settle.
    public string waitBusyListAnimation;
    public UnityEvent FinishGenerationEvent;

    protected FieldObject mFieldObject;

    protected virtual void Awake()
    {
        mFieldObject = GetComponent<FieldObject>();
    }

    public abstract void Generate(Slot sourceSlot, bool destroyTarget, Action<FieldObject, Slot> onFinish = null);
}
