// Stand-in for UnityEngine.Analytics: a custom event is written to the log.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
