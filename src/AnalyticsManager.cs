using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
    public void SendAnalyticsEvent(AnalyticsEventType analyticsEventType)
    {
        Analytics.CustomEvent(analyticsEventType.ToString());
    }
}
