// Stand-in for FelloPush (local push notifications): keeps and logs what it is asked to schedule.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FelloPush : MonoBehaviour
{
    public readonly List<string> Scheduled = new List<string>();

    public void ScheduleLocalNotification(string message, DateTime date, string tag)
    {
        Scheduled.Add(tag + " " + date.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
        Debug.Log("FelloPush: scheduled " + Scheduled[Scheduled.Count - 1]);
    }
}
