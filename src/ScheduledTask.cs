/*
 * Holds one pending timed action for a task run by TrueTime: Initialize asks the subclass's
 * OnStart for the first call, and each Update fires that call once it is due. Actions re-arm the
 * task through SetNextCall, and a task left without a call is unscheduled on its next Update. The
 * serialization hooks do nothing or return an empty dictionary unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public abstract class ScheduledTask
{
    public string uniqueID;
    protected NextCall nextCall;

    public abstract NextCall OnStart(DateTime time);

    protected ScheduledTask()
    {
    }

    public void Initialize(DateTime dateTime)
    {
        nextCall = OnStart(dateTime);
    }

    /// <summary>
    /// The action fires once when due; unless it sets a new next call, the task then leaves the
    /// schedule. A null nextCall removes the task from the schedule.
    /// </summary>
    public void Update(DateTime currentTime)
    {
        if (nextCall == null)
        {
            TrueTime.Unschedule(this);
            return;
        }

        if (nextCall.time <= currentTime)
        {
            var action = nextCall.action;
            // Cleared before invoking so the action itself can call SetNextCall to reschedule;
            // otherwise the next Update unschedules the task.
            nextCall = null;
            try
            {
                action.Invoke();

            }
            catch (Exception e)
            {
                // Exceptions from the action are logged and swallowed, so Update still returns
                // normally.
                Debug.LogException(e);
            }
        }
    }

    public virtual void Serialize(XElement xml)
    {

    }

    public virtual void Deserialize(XElement xml)
    {

    }

    public virtual Dictionary<string, object> Serialize()
    {
        return new Dictionary<string, object>();
    }

    public virtual void Deserialize(Dictionary<string, object> json)
    {

    }

    public void SetNextCall(Action action, DateTime time)
    {
        nextCall = new NextCall(action, time);
    }

    public void SetNextCall(Action action, TimeSpan span)
    {
        nextCall = new NextCall(action, span);
    }

    public void SetNextCall(Action action, float spanSeconds)
    {
        nextCall = new NextCall(action, spanSeconds);
    }

    public class NextCall
    {
        public DateTime time;
        public Action action;

        public NextCall(Action action, DateTime time)
        {
            this.action = action;
            this.time = time;
        }

        /// <summary>
        /// Runs the action immediately; the call's time is the default DateTime, which any later
        /// Update treats as already due.
        /// </summary>
        public NextCall(Action action) : this(action, new DateTime())
        {
            action.Invoke();
        }

        public NextCall(Action action, TimeSpan span) : this(action, TrueTime.Now + span)
        {
        }

        /// <summary>
        /// Seconds are rounded to whole milliseconds, e.g. 1.5 becomes 1500 ms past TrueTime.Now.
        /// </summary>
        public NextCall(Action action, float spanSeconds) : this(action,
            new TimeSpan(0, 0, 0, 0, Mathf.RoundToInt(spanSeconds * 1000)))
        {
        }
    }
}
