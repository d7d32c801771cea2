using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// FelloPush (local notification)
public class FelloPush : UnityEngine.MonoBehaviour
{
    public void ScheduleLocalNotification(string message, DateTime date, string tag) { }
}
