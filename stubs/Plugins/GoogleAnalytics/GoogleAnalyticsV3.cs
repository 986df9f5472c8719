// Stand-in for the Google Analytics V3 plug-in's component: prints each hit instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() { Debug.Log("GoogleAnalyticsV3 hit: session start"); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GoogleAnalyticsV3 hit: event category=" + category + " action=" + action
                  + " label=" + label + " value=" + value);
    }
}
