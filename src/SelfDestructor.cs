/*
 * Counts swaps down from StepsToDestruction. At zero, it subscribes to the parent FieldObject's
 * start and end destroy events so that they raise this component's UnityEvents. Subclasses
 * override Destruction to call the base and then hit the object. Initialize must run before
 * HandleSwap, because it finds mObject and loads the counter.
 */
using ZXSettingsManager;
using UnityEngine;
using UnityEngine.Events;
public class SelfDestructor : MonoBehaviour
{
    public int StepsToDestruction; //Количество шагов до разрушения блока
    public UnityEvent StartDestructionEvent;
    public UnityEvent FinishDestructionEvent;
    public UnityEvent FailDestructionEvent;
    public string DestructAnimation;
    protected int mStepsToDestruction;
    protected FieldObject mObject;

    public void Initialize()
    {
        mObject = GetComponentInParent<FieldObject>();
        mStepsToDestruction = StepsToDestruction;
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    /// <summary>
    /// Each handler unsubscribes itself after invoking, so its UnityEvent fires once for each
    /// Destruction subscription.
    /// </summary>
    private void SendStartDestructionEvent()
    {
        StartDestructionEvent.Invoke();
        mObject.OnStartDestroy -= SendStartDestructionEvent;
    }
    private void SendFinishDestructionEvent()
    {
        FinishDestructionEvent.Invoke();
        mObject.OnEndDestroy -= SendFinishDestructionEvent;
    }
    virtual protected void Destruction()
    {
        mObject.OnStartDestroy += SendStartDestructionEvent;
        mObject.OnEndDestroy += SendFinishDestructionEvent;
    }
   
    public void HandleSwap()
    {
        // Example: with StepsToDestruction 3, the third swap triggers Destruction and the counter
        // resets to 3; a value of 0 or less triggers on every swap.
        mStepsToDestruction--;
        if (mStepsToDestruction <= 0)
        {
            Destruction();
            mStepsToDestruction = StepsToDestruction;
        }
    }
}
