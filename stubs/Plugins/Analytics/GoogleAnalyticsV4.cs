// Stand-in for the Google Analytics v4 Unity plug-in (GoogleAnalyticsV4, EventHitBuilder,
// AppViewHitBuilder): keeps every hit as a line in GoogleAnalyticsV4.Hits, readable by the host
// (an event's label and value only where they add to its action).
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static List<string> Hits = new List<string>();

    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string productName;
    public string bundleIdentifier;

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Hits.Add("event " + eventCategory + " / " + eventAction + (eventLabel != "" && eventLabel != eventAction ? " / " + eventLabel : "") + (value != 0 ? " / " + value : ""));
    }

    public void LogEvent(EventHitBuilder builder)
    {
        LogEvent(builder.category, builder.action, "", 0);
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Hits.Add("screen " + builder.screenName);
    }
}

public class EventHitBuilder
{
    internal string category, action;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}

public class AppViewHitBuilder
{
    internal string screenName;

    public AppViewHitBuilder SetScreenName(string name) { screenName = name; return this; }
}
