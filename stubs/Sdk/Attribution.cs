// Stand-ins for the analytics SDK (AppMetrica) and the attribution SDK (AppsFlyer): each records and
// prints every call and event.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static AppMetrica Instance { get; private set; } = new AppMetrica();
    public List<string> Events = new List<string>();

    public void SetUserProfileID(string id) => Debug.Log("AppMetrica: profile " + id);

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        var text = new List<string>();
        foreach (var p in parameters) text.Add(p.Key + "=" + p.Value);
        Events.Add(message + " {" + string.Join(", ", text) + "}");
        Debug.Log("AppMetrica: " + Events[Events.Count - 1]);
    }
}

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static List<string> Events = new List<string>();

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            var text = new List<string>();
            foreach (var p in eventValues) text.Add(p.Key + "=" + p.Value);
            Events.Add(eventName + " {" + string.Join(", ", text) + "}");
            Debug.Log("AppsFlyer: " + Events[Events.Count - 1]);
        }
    }
}
