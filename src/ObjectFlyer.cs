/*
 * Base for objects that fly to a target: Launch plays the optional start sound, and subclasses
 * call Finish on arrival and CleanUp to destroy the whole GameObject.
 */
using UnityEngine;
using System;

public class ObjectFlyer : MonoBehaviour 
{
    public Transform    target;
    public PlaySound    StartSound;
    public PlaySound    FinishSound;

    protected System.Action mFinishAction;

    protected void CleanUp()
    {
        Destroy(this.gameObject);
    }

    virtual public void Launch()
    {
        if (StartSound != null)
            StartSound.Play();
    }

    protected virtual void Finish()
    {
        // Queues the reward dialog cloud of a Building target.
        var building = target.GetComponent<Building>();
        if(building != null)
        {
            building.AddEvent_ShowRewardDialogCloud();
        }
    }

    protected void PlayFinishSound()
    {
        if (FinishSound != null)
            FinishSound.Play();
    }
}
