// Stand-in for the analytics plug-in (GoogleAnalyticsV3, EventHitBuilder): prints each hit instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {

    public void StartSession()
    {
        Debug.Log("GA: session started");
    }

    public void StopSession()
    {
        Debug.Log("GA: session stopped");
    }

    public void LogEvent(EventHitBuilder hit)
    {
        Debug.Log("GA: event " + hit.category + "/" + hit.action + "/" + hit.label + "/" + hit.value);
    }
}

public class EventHitBuilder {

    public string category, action, label;
    public long value;

    public EventHitBuilder SetEventCategory(string category)
    {
        this.category = category;
        return this;
    }

    public EventHitBuilder SetEventAction(string action)
    {
        this.action = action;
        return this;
    }

    public EventHitBuilder SetEventLabel(string label)
    {
        this.label = label;
        return this;
    }

    public EventHitBuilder SetEventValue(long value)
    {
        this.value = value;
        return this;
    }
}
