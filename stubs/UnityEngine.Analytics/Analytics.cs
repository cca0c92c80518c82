// Stand-in for Unity Analytics (UnityEngine.Analytics, not rebuilt): CustomEvent sends nothing and prints one "[analytics] name" line.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            System.Console.WriteLine("[analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
