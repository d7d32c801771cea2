/*
 * Records the start time of a debug measurement in MyLibDebug.D_time. Because of the Conditional
 * attributes, calls to these methods are compiled away, arguments included, unless
 * DEVELOPMENT_BUILD or UNITY_EDITOR is defined.
 */
using UnityEngine;
using System;

namespace MyDebug
{
    public static class DebugExamine {

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Start(string mLogText = "Debug")
        {
            MyLibDebug.D_time = DateTime.Now;
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void End(string mLogText = "Debug")
        {
        }

    }
}
