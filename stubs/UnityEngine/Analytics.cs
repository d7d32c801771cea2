// Part of the plain stand-in of the Unity engine: Analytics, whose events are only logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] " + customEventName + " {" + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
