/*
 * While alive, this registers itself with ObjectBuffer.main; when hit, it raises hitEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trailer : MonoBehaviour
{
    public UnityEvent hitEvent;
    protected FieldObjectAnimation mFieldObjAnimation;

    private void Awake()
    {
        mFieldObjAnimation = GetComponent<FieldObjectAnimation>();
        ObjectBuffer.main.AddObject(this);
    }
    private void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
    }

    public bool Hit()
    {
        hitEvent.Invoke();
        // Returns true on every call, so every hit counts as handled.
        return true;
    }
}
