// Stand-ins for the analytics SDK (AppMetrica) and the attribution SDK (AppsFlyer): each records and
// prints every call and event.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();
    public List<string> Events = new List<string>();

    public void SetUserProfileID(string id) => Debug.Log("AppMetrica: profile " + id);

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Events.Add(message);
        var text = new List<string>();
        foreach (var p in parameters) text.Add(p.Key + "=" + p.Value);
        Debug.Log("AppMetrica: " + message + " {" + string.Join(", ", text) + "}");
    }
}

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static List<string> Events = new List<string>();

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            Events.Add(eventName);
            var text = new List<string>();
            foreach (var p in eventValues) text.Add(p.Key + "=" + p.Value);
            Debug.Log("AppsFlyer: " + eventName + " {" + string.Join(", ", text) + "}");
        }
    }
}
