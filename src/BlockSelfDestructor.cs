/*
 * When the swap countdown ends, this hooks the destroy events and then hits its parent field
 * object with false.
 */
using UnityEngine;
using UnityEngine.Events;

public class BlockSelfDestructor : SelfDestructor
{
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
        mObject.Hit(false);
    }
}
