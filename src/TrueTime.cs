using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's clock (the device's) and its scheduled tasks, run when their time comes.
/// </summary>
public class TrueTime : MonoBehaviour
{
    static readonly List<ScheduledTask> tasks = new List<ScheduledTask>();

    public static DateTime Now
    {
        get { return DateTime.Now; }
    }

    public static void Schedule(ScheduledTask task)
    {
        task.Initialize(Now);
        tasks.Add(task);
    }

    public static void Unschedule(ScheduledTask task)
    {
        tasks.Remove(task);
    }

    void Update()
    {
        foreach (var task in tasks.ToArray())
        {
            task.Update(Now);
        }
    }
}
