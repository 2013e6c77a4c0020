using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A block that moves to another slot when told (Move, from its events): the target comes from
/// its target selector; FinishMoveEvent or ErrorMoveEvent follows.
/// </summary>
[RequireComponent(typeof(TargetSelectorBase))]
public abstract class BlockMoving : MonoBehaviour
{
    public string StartSound;
    public string FinishSound;
    public string IdleAnimation;
    // Fired as the block takes its new slot.
    public UnityEvent StartMoveEvent;
    public UnityEvent FinishMoveEvent;
    public UnityEvent ErrorMoveEvent;

    protected TargetSelectorBase mTargetSelector;
    protected FieldObject mFieldObject;
    protected FieldObjectAnimation mAnimation;

    void Awake()
    {
        mTargetSelector = GetComponent<TargetSelectorBase>();
        mFieldObject = GetComponent<FieldObject>();
        mAnimation = GetComponentInChildren<FieldObjectAnimation>();
    }

    public void Move()
    {
        StartMoving(FinishMoveEvent, ErrorMoveEvent);
    }

    protected abstract void StartMoving(UnityEvent onFinish, UnityEvent onError);

    /// <summary>
    /// The block leaves its slot for the target and stands there.
    /// </summary>
    protected void ChangeSlot(Slot target, UnityEvent onMoved)
    {
        var old = mFieldObject.GetSlot();
        if (old && old.block == mFieldObject)
        {
            old.block = null;
        }
        target.block = (IBlock)mFieldObject;
        mFieldObject.SetSlot(target);
        transform.SetParent(target.transform, false);
        transform.localPosition = Vector3.zero;
        if (onMoved != null)
        {
            onMoved.Invoke();
        }
    }
}
